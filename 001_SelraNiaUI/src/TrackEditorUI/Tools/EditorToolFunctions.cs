/*
 * A tool panel in the track editor holds a strip of buttons that edit the current track's altitude
 * points or drive the editor's undo history. Hovering over a button writes its resource text into
 * a label and enlarges the panel to show it. Leaving the strip shrinks the panel again. Changes to
 * points are wrapped in BeginEdit/EndEdit on the altitude point list and, when it exists, on the
 * GPS tool, and are then recorded as an EditStep with the editor. Through the Editor property the
 * panel listens to EditStepsChange and keeps the undo and redo buttons in step with the history.
 * Longer operations disable the main form behind a dialog shown on another thread, then bring the
 * main form back to the front.
 */
namespace SelraNia.UI.TrackEditorUI.Tools
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Data;
    using Data.Track;
    using SelraNia.UI.Dialog;
    using SelraNia.UI.TrackEditorUI.RouteOptimalize;
    using TrackEditor;
    using SelraNia.UI.TrackEditorUI.InitialSync;
    using SelraNia.UI.Panels;
    using GoogleEarth.UI;
    using Program = SelraNia.Program;

    /// <summary>
    /// Panel editoru dráhy obsahující tlačítka nástrojů.
    /// </summary>
    public class EditorToolFunctions : EditorToolPanel
    {
        /// <summary>
        /// Kept in a field so that the same delegate instance can be removed from the old editor's
        /// EditStepsChange event when Editor is reassigned.
        /// </summary>
        private TrackEditorController.TrackEdiorControllerAction handlerStep;
        private IContainer components;
        private GraphicLabel lbTitle;
        private ToolStrip toolRoad;
        private ToolStripButton toolVyhladit;
        private GraphicLabel lbAction;
        private ToolStripButton toolZoom;
        private ToolStripButton toolRevert;
        private ToolStripButton toolUndo;
        private ToolStripButton toolReset;
        private ToolStripButton toolToStart;
        private ToolStripButton toolLap;
        private ToolStripButton toolRedo;
        private ToolStripSeparator toolSplitter;
        private ToolStripButton toolVSync;

        /// <summary>
        /// Vytvoření nové instance objektu <see cref="EditorToolFunctions"/> třídy <see cref="EditorToolFunctions"/>.
        /// </summary>
        public EditorToolFunctions()
        {
            InitializeComponent();
            handlerStep = new TrackEditorController.TrackEdiorControllerAction(editor_EditStepsChange);
            // Collapsing is tied to leaving the whole strip rather than each button, so moving
            // between buttons keeps the label expanded. A button's own MouseLeave only clears the
            // text.
            toolRoad.MouseLeave += new EventHandler(toolRoad_MouseLeave);
            // The expanded panel reaches below the strip to the label. Moving the pointer down
            // onto the label therefore collapses the panel, just as leaving the strip does.
            lbAction.MouseEnter += new EventHandler(lbAction_MouseEnter);
        }

        private void toolRoad_MouseLeave(object sender, EventArgs e)
        {
            // Collapses the panel to two pixels above the strip's bottom edge and hides the hint
            // label. Refresh repaints at once.
            this.Height = toolRoad.Bottom - 2;
            lbAction.Visible = false;
            this.Refresh();
        }

        private void lbAction_MouseEnter(object sender, EventArgs e)
        {
            // Reuses the collapse logic. The arguments are not read.
            toolRoad_MouseLeave(null, null);
        }

        /// <inheritdoc/>
        protected override void splitter_onMinimalize(object sender, EventArgs e)
        {
            base.splitter_onMinimalize(sender, e);
            // Reads minimalized after the base handler has run and hides the button strip while
            // the panel is minimalized.
            toolRoad.Visible = !minimalized;
        }

        /// <summary>
        /// Opens the route optimalize dialog on the track. On OK it replaces every altitude point
        /// with those of the dialog's trackToOptimize. The edit brackets are opened before the
        /// dialog and closed on both the OK and cancel paths, and an undo step is added only when
        /// points were replaced.
        /// </summary>
        private void toolVyhladit_Click(object sender, EventArgs e)
        {
            bool opDone = false;

            if (editor.GPSTool != null)
                editor.GPSTool.BeginPointEdit();

            track.AltitudePoints.BeginEdit();

            frmRouteOptimalizeDialog frmOpt = new frmRouteOptimalizeDialog(track);
            
            if (frmOpt.ShowDialog() == DialogResult.OK)
            {
                RENVEVIADialogWait dlgWait = RENVEVIADialogWait.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle, Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);

                // Clear followed by AddRange refills the existing collection, so
                // track.AltitudePoints remains the same list object.
                track.AltitudePoints.Clear();
                track.AltitudePoints.AddRange(frmOpt.trackToOptimize.AltitudePoints);

                opDone = true;

                RENVEVIADialogWait.DisposeInDifferentThread(dlgWait);
            }
   
            track.AltitudePoints.EndEdit();

            if (editor.GPSTool != null)
                editor.GPSTool.EndEdit();

            if (opDone)
            {
                editor.EditAddStep(new EditStep(editor, Resource.FunctionsFlating));
            }
        }

        /// <summary>
        /// Matches the hovered button by reference against each field and shows its resource text.
        /// With no editor attached it returns early, so the panel does not expand. A sender that
        /// matches no button keeps the previous text but still expands the panel.
        /// </summary>
        private void toolButton_MouseEnter(object sender, EventArgs e)
        {
            if (editor == null)
                return;

            if (sender == toolVyhladit)
                lbAction.LabelText = Resource.FunctionsFlating;
            else
                if (sender == toolZoom)
                    lbAction.LabelText = Resource.FunctionsZoom;
                else
                    if (sender == toolRevert)
                        lbAction.LabelText = Resource.FunctionsReverse;
                    else
                        if (sender == toolReset)
                            lbAction.LabelText = Resource.FunctionsReset;
                        else
                            if (sender == toolRedo)
                                lbAction.LabelText = string.Format("{0}", Resource.FunctionsRedo);
                            else
                                if (sender == toolUndo)
                                    lbAction.LabelText = string.Format("{0}", Resource.FunctionsUndo);
                                else
                                    if (sender == toolToStart)
                                        lbAction.LabelText = Resource.FunctionsToStart;
                                    else
                                        if (sender == toolLap)
                                            lbAction.LabelText = Resource.FunctionsLap;
                                        else
                                            if (sender == toolVSync)
                                                lbAction.LabelText = Resource.FunctionsVideoAutoSync;

            // Expands the panel to five pixels below the label and shows the label.
            this.Height = lbAction.Bottom + 5;
            lbAction.Visible = true;
            this.Refresh();
        }

        private void toolButton_MouseLeave(object sender, EventArgs e)
        {
            // Clears only the text. Collapsing is done by toolRoad's MouseLeave or by entering
            // lbAction.
            lbAction.LabelText = "";
        }

        /// <summary>
        /// The Google Earth camera is moved only when that control exists and is initialized. The
        /// Google Maps control is zoomed unconditionally.
        /// </summary>
        private void toolZoom_Click(object sender, EventArgs e)
        {
            // Zoom v Google Earth
            if (editor != null && editor.Google != null && editor.Google.IsInitialized)
                editor.Google.PositionControl.CreateCameraFromRectangle(track.LeftUpLatitude, track.LeftUpLongitude, track.RightDownLatitude, track.RightDownLongitude);

            // Zoom v Google maps
            GooglePlug.MainInstance.GoogleMapsControl.ZoomToRoute();
        }

        /// <inheritdoc/>
        public override TrackEditorController Editor
        {
            get { return base.Editor; }
            set
            {
                // Reassigning the same editor does nothing, which avoids subscribing the handler
                // twice.
                if (editor == value)
                    return;

                // The handler is unsubscribed from the old editor before base.Editor replaces it,
                // so that editor no longer updates these buttons.
                if (editor != null)
                    editor.EditStepsChange -= handlerStep;

                base.Editor = value;
                if (editor != null)
                {
                    editor.EditStepsChange += handlerStep;
                    // Called once right away, so the buttons match the new editor's history
                    // without waiting for the next change. Setting null leaves the buttons as they
                    // were.
                    editor_EditStepsChange(editor);
                }
            }
        }

        /// <summary>
        /// Ignores its parameter and reads the editor field. It swaps each button's image between
        /// its normal and _disable variant and sets Enabled to the same flag.
        /// </summary>
        void editor_EditStepsChange(TrackEditorController e)
        {
            if (editor == null)
                return;

            if (editor.EditUndoEnabled)
                toolUndo.BackgroundImage = Resource.toolUndo;
            else
                toolUndo.BackgroundImage = Resource.toolUndo_disable;

            if (editor.EditRedoEnabled)
                toolRedo.BackgroundImage = Resource.toolRedo;
            else
                toolRedo.BackgroundImage = Resource.toolRedo_disable;

            toolRedo.Enabled = editor.EditRedoEnabled;
            toolUndo.Enabled = editor.EditUndoEnabled;
        }

        /// <summary>
        /// Reverses the track's direction by remapping each point's distance to track.Distance
        /// minus its distance. For example, with a Distance of 1000, a point at 250 becomes 750 and
        /// the start point at 0 becomes 1000. The order of the list is not changed here. All video
        /// points are removed first, and an undo step is recorded at the end.
        /// </summary>
        private void toolRevert_Click(object sender, EventArgs e)
        {
            RENVEVIADialogProgress dlgProg = null;
            // A snapshot of the points is taken before editing, and the loop runs over it.
            AltitudePoint[] pts = new AltitudePoint[track.AltitudePoints.Count];
            track.AltitudePoints.CopyTo(pts, 0);

            Program.MainForm.Enabled = false;
            dlgProg = RENVEVIADialogProgress.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle,
                Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);

            VideoPoint[] vidpts = new VideoPoint[track.VideoPoints.Count];
            track.VideoPoints.CopyTo(vidpts, 0);

            // Smazání všech bodů videa
            foreach (VideoPoint pt in vidpts)
                track.VideoPoints.Remove(pt);

            Track.AltitudePoints.BeginEdit();

            if (editor.GPSTool != null)
                editor.GPSTool.BeginPointEdit();

            // Obrácení trati a přepočet vzdáleností bodů
            double currdist = track.Distance;

            int i = 0;
            foreach (AltitudePoint pt in pts)
            {
                pt.Distance = currdist - pt.Distance;
                i++;

                // Reports the fraction done. For example, after 3 of 12 points it reports 0.25.
                // The division runs only inside the loop, so pts.Length is at least 1.
                if (dlgProg != null)
                    RENVEVIADialogProgress.SetProgressValueInDifferentThread(dlgProg, (float) i / pts.Length);
            }

            if (editor.GPSTool != null)
                editor.GPSTool.EndEdit();

            Track.AltitudePoints.EndEdit();

            // TopMost is set before the dialog is disposed so the main form stays in front as the
            // dialog closes. The form is then re-enabled and focused, and TopMost is cleared.
            // Reset, Lap, Undo and Redo use the same sequence.
            Program.MainForm.TopMost = true;
            RENVEVIADialogProgress.DisposeInDifferentThread(dlgProg);
            Program.MainForm.Enabled = true;
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
            Program.MainForm.TopMost = false;

            editor.EditAddStep(new EditStep(editor, Resource.FunctionsReverse));
        }

        /// <summary>
        /// Delegates the whole reset to editor.EditReset behind a wait dialog. No EditStep is added
        /// here.
        /// </summary>
        private void toolReset_Click(object sender, EventArgs e)
        {
            Program.MainForm.Enabled = false;
            RENVEVIADialogWait dlgWait = RENVEVIADialogWait.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle,
                Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);

            editor.EditReset();

            Program.MainForm.TopMost = true;
            RENVEVIADialogWait.DisposeInDifferentThread(dlgWait);
            Program.MainForm.Enabled = true;
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
            Program.MainForm.TopMost = false;
        }

        /// <summary>
        /// Closes the loop by appending a copy of the first point's latitude, longitude and
        /// altitude. It returns without change when the track is empty or when the last point
        /// already matches the first point's coordinates exactly.
        /// </summary>
        private void toolToStart_Click(object sender, EventArgs e)
        {
            if (track.AltitudePoints.Count == 0)
                return;

            if (track.AltitudePoints[0].Latitude == track.AltitudePoints[track.AltitudePoints.Count - 1].Latitude &&
                track.AltitudePoints[0].Longitude == track.AltitudePoints[track.AltitudePoints.Count - 1].Longitude)
                return;

            AltitudePoint newPt = new AltitudePoint();
            AltitudePoint lastpt = track.AltitudePoints[track.AltitudePoints.Count - 1];

            newPt.Latitude = track.AltitudePoints[0].Latitude;
            newPt.Longitude = track.AltitudePoints[0].Longitude;
            newPt.Altitude = track.AltitudePoints[0].Altitude;
            // The new distance continues from the last point. For example, with the last point at
            // 5000 and GetDistance returning 0.3, the new point gets 5000 + 300 = 5300.
            newPt.Distance = lastpt.Distance + GPSCalc.GetDistance(lastpt.Latitude, lastpt.Longitude,
                newPt.Latitude, newPt.Longitude) * 1000;

            track.AltitudePoints.Add(newPt);

            editor.EditAddStep(new EditStep(editor, Resource.FunctionsToStart));
        }

        /// <summary>
        /// Appends a second pass of the whole track by cloning every point in order. Distances are
        /// chained from the current last point, so each clone gets the previous appended point's
        /// distance plus the scaled GetDistance between them. For example, points A(0) and B(400)
        /// give a clone of A at 400 + d(B,A)×1000, then a clone of B after that. The point count
        /// doubles, and an empty track returns before any dialog is shown.
        /// </summary>
        private void toolLap_Click(object sender, EventArgs e)
        {
            if (track.AltitudePoints.Count == 0)
                return;

            RENVEVIADialogProgress dlgProg = null;
            Program.MainForm.Enabled = false;

            dlgProg = RENVEVIADialogProgress.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle,
                Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);

            Track.AltitudePoints.BeginEdit();

            if (editor.GPSTool != null)
                editor.GPSTool.BeginPointEdit();

            int i = 0;
            // The original count is the progress denominator, so the value reaches 1 on the last
            // clone.
            int j = (int) track.AltitudePoints.Count;

            AltitudePoint[] copy = new AltitudePoint[track.AltitudePoints.Count];
            // The loop runs over a copy because the list grows with every Add inside it.
            track.AltitudePoints.CopyTo(copy, 0);

            AltitudePoint lastpt = track.AltitudePoints[track.AltitudePoints.Count - 1];
            foreach (AltitudePoint pt in copy)
            {
                // Clones are added instead of the same objects, so the second lap can carry its
                // own Distance values.
                AltitudePoint newPt = (AltitudePoint) pt.Clone();
                newPt.Distance = lastpt.Distance + GPSCalc.GetDistance(newPt.Latitude, newPt.Longitude,
                    lastpt.Latitude, lastpt.Longitude) * 1000;

                lastpt = newPt;
                track.AltitudePoints.Add(newPt);
                i++;

                RENVEVIADialogProgress.SetProgressValueInDifferentThread(dlgProg, (float) i / j);
            }

            track.AltitudePoints.EndEdit();

            if (editor.GPSTool != null)
                editor.GPSTool.EndEdit();

            // Ukončení zpracovací dialogu
            Program.MainForm.TopMost = true;
            RENVEVIADialogProgress.DisposeInDifferentThread(dlgProg);
            Program.MainForm.Enabled = true;
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
            Program.MainForm.TopMost = false;
            // Activate is called in addition to the focus steps that Undo, Redo and Reset use.
            Program.MainForm.Activate();

            editor.EditAddStep(new EditStep(editor, Resource.FunctionsLap));
        }

        /// <summary>
        /// Runs the editor's undo behind a wait dialog with the main form disabled. Redo below
        /// follows the same pattern.
        /// </summary>
        private void toolUndo_Click(object sender, EventArgs e)
        {
            Program.MainForm.Enabled = false;
            RENVEVIADialogWait dlgWait = RENVEVIADialogWait.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle,
                Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);

            editor.EditUndo();
            
            Program.MainForm.TopMost = true;
            RENVEVIADialogWait.DisposeInDifferentThread(dlgWait);
            Program.MainForm.Enabled = true;
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
            Program.MainForm.TopMost = false;
        }

        private void toolRedo_Click(object sender, EventArgs e)
        {
            Program.MainForm.Enabled = false;
            RENVEVIADialogWait dlgWait = RENVEVIADialogWait.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle,
                Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);

            editor.EditRedo();

            Program.MainForm.TopMost = true;
            RENVEVIADialogWait.DisposeInDifferentThread(dlgWait);
            Program.MainForm.Enabled = true;
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
            Program.MainForm.TopMost = false;

        }

        /// <summary>
        /// Finds the editor control through the main form's PanelEditor rather than the editor
        /// field. The local Editor hides the property of the same name.
        /// </summary>
        private void toolVSync_Click(object sender, EventArgs e)
        {
            // Nastavení videa bodů
            TrackEditorEditControl Editor = ((Program.MainForm as frmMain).PanelEditor.EditorControler as TrackEditorEditControl);

            // With no video on the track it first tries to load one. If there is still none
            // afterwards, it returns without opening the sync dialog.
            if (string.IsNullOrEmpty(Editor.Track.Video))
            {
                // Pokud dráha není přiřazena s videem, je načíst
                Editor.PanelView.LoadVideo();

                // Pokud video není přiřazeno ani po pokusu o přiřazení k dráze,
                // pak synchronizace není možná
                if (string.IsNullOrEmpty(Editor.Track.Video))
                {
                    return;
                }
            }

            frmInitialSync frmInit = new frmInitialSync(Editor);
            // Opens modally with the main form as owner, then activates and focuses the main form
            // again.
            frmInit.ShowDialog(Program.MainForm);

            Program.MainForm.Activate();
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // The component container is disposed only on an explicit Dispose call, not from a
            // finalizer.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the panel's layout. Positions and images come from the resource manager, and
        /// every button except toolSplitter is wired to its Click handler and to the shared hover
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EditorToolFunctions));
            this.lbTitle = new GraphicLabel();
            this.toolRoad = new ToolStrip();
            this.toolUndo = new ToolStripButton();
            this.toolRedo = new ToolStripButton();
            this.toolReset = new ToolStripButton();
            this.toolSplitter = new ToolStripSeparator();
            this.toolVyhladit = new ToolStripButton();
            this.toolZoom = new ToolStripButton();
            this.toolRevert = new ToolStripButton();
            this.toolToStart = new ToolStripButton();
            this.toolLap = new ToolStripButton();
            this.toolVSync = new ToolStripButton();
            this.lbAction = new GraphicLabel();
            this.pnlUsers.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.toolRoad.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUsers
            // 
            this.pnlUsers.Controls.Add(this.lbAction);
            this.pnlUsers.Controls.Add(this.toolRoad);
            this.pnlUsers.Controls.SetChildIndex(this.pnlTop, 0);
            this.pnlUsers.Controls.SetChildIndex(this.toolRoad, 0);
            this.pnlUsers.Controls.SetChildIndex(this.lbAction, 0);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lbTitle);
            this.pnlTop.Controls.SetChildIndex(this.splitter, 0);
            this.pnlTop.Controls.SetChildIndex(this.lbTitle, 0);
            // 
            // lbTitle
            // 
            this.lbTitle.BackColor = Color.Transparent;
            resources.ApplyResources(this.lbTitle, "lbTitle");
            this.lbTitle.ForeColor = Color.White;
            this.lbTitle.HorizontalTextAligment = StringAlignment.Near;
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.TextBackColor = Color.Black;
            this.lbTitle.TextBackColoring = true;
            this.lbTitle.TextBackDown = true;
            this.lbTitle.TextBackLeft = true;
            this.lbTitle.TextBackRight = true;
            this.lbTitle.TextBackTop = true;
            this.lbTitle.VerticalStringAligment = StringAlignment.Center;
            // 
            // toolRoad
            // 
            this.toolRoad.BackColor = Color.Transparent;
            this.toolRoad.GripStyle = ToolStripGripStyle.Hidden;
            this.toolRoad.Items.AddRange(new ToolStripItem[] {
                this.toolUndo,
                this.toolRedo,
                this.toolReset,
                this.toolSplitter,
                this.toolVyhladit,
                this.toolZoom,
                this.toolRevert,
                this.toolToStart,
                this.toolLap,
                this.toolVSync});
            this.toolRoad.LayoutStyle = ToolStripLayoutStyle.Flow;
            resources.ApplyResources(this.toolRoad, "toolRoad");
            this.toolRoad.Name = "toolRoad";
            this.toolRoad.RenderMode = ToolStripRenderMode.System;
            // 
            // toolUndo
            // 
            resources.ApplyResources(this.toolUndo, "toolUndo");
            this.toolUndo.ForeColor = Color.White;
            this.toolUndo.Margin = new Padding(1, 1, 0, 2);
            this.toolUndo.Name = "toolUndo";
            this.toolUndo.Click += new EventHandler(this.toolUndo_Click);
            this.toolUndo.MouseEnter += new EventHandler(this.toolButton_MouseEnter);
            this.toolUndo.MouseLeave += new EventHandler(this.toolButton_MouseLeave);
            // 
            // toolRedo
            // 
            resources.ApplyResources(this.toolRedo, "toolRedo");
            this.toolRedo.ForeColor = Color.White;
            this.toolRedo.Margin = new Padding(1, 1, 0, 2);
            this.toolRedo.Name = "toolRedo";
            this.toolRedo.Click += new EventHandler(this.toolRedo_Click);
            this.toolRedo.MouseEnter += new EventHandler(this.toolButton_MouseEnter);
            this.toolRedo.MouseLeave += new EventHandler(this.toolButton_MouseLeave);
            // 
            // toolReset
            // 
            resources.ApplyResources(this.toolReset, "toolReset");
            this.toolReset.ForeColor = Color.White;
            this.toolReset.Margin = new Padding(1, 1, 0, 2);
            this.toolReset.Name = "toolReset";
            this.toolReset.Click += new EventHandler(this.toolReset_Click);
            this.toolReset.MouseEnter += new EventHandler(this.toolButton_MouseEnter);
            this.toolReset.MouseLeave += new EventHandler(this.toolButton_MouseLeave);
            // 
            // toolSplitter
            // 
            resources.ApplyResources(this.toolSplitter, "toolSplitter");
            this.toolSplitter.Name = "toolSplitter";
            // 
            // toolVyhladit
            // 
            resources.ApplyResources(this.toolVyhladit, "toolVyhladit");
            this.toolVyhladit.ForeColor = Color.White;
            this.toolVyhladit.Margin = new Padding(1, 1, 0, 2);
            this.toolVyhladit.Name = "toolVyhladit";
            this.toolVyhladit.Click += new EventHandler(this.toolVyhladit_Click);
            this.toolVyhladit.MouseEnter += new EventHandler(this.toolButton_MouseEnter);
            this.toolVyhladit.MouseLeave += new EventHandler(this.toolButton_MouseLeave);
            // 
            // toolZoom
            // 
            resources.ApplyResources(this.toolZoom, "toolZoom");
            this.toolZoom.ForeColor = Color.White;
            this.toolZoom.Margin = new Padding(1, 1, 0, 2);
            this.toolZoom.Name = "toolZoom";
            this.toolZoom.Click += new EventHandler(this.toolZoom_Click);
            this.toolZoom.MouseEnter += new EventHandler(this.toolButton_MouseEnter);
            this.toolZoom.MouseLeave += new EventHandler(this.toolButton_MouseLeave);
            // 
            // toolRevert
            // 
            resources.ApplyResources(this.toolRevert, "toolRevert");
            this.toolRevert.ForeColor = Color.White;
            this.toolRevert.Margin = new Padding(1, 1, 0, 2);
            this.toolRevert.Name = "toolRevert";
            this.toolRevert.Click += new EventHandler(this.toolRevert_Click);
            this.toolRevert.MouseEnter += new EventHandler(this.toolButton_MouseEnter);
            this.toolRevert.MouseLeave += new EventHandler(this.toolButton_MouseLeave);
            // 
            // toolToStart
            // 
            resources.ApplyResources(this.toolToStart, "toolToStart");
            this.toolToStart.ForeColor = Color.White;
            this.toolToStart.Margin = new Padding(1, 1, 0, 2);
            this.toolToStart.Name = "toolToStart";
            this.toolToStart.Click += new EventHandler(this.toolToStart_Click);
            this.toolToStart.MouseEnter += new EventHandler(this.toolButton_MouseEnter);
            this.toolToStart.MouseLeave += new EventHandler(this.toolButton_MouseLeave);
            // 
            // toolLap
            // 
            resources.ApplyResources(this.toolLap, "toolLap");
            this.toolLap.ForeColor = Color.White;
            this.toolLap.Margin = new Padding(1, 1, 0, 2);
            this.toolLap.Name = "toolLap";
            this.toolLap.Click += new EventHandler(this.toolLap_Click);
            this.toolLap.MouseEnter += new EventHandler(this.toolButton_MouseEnter);
            this.toolLap.MouseLeave += new EventHandler(this.toolButton_MouseLeave);
            // 
            // toolVSync
            // 
            resources.ApplyResources(this.toolVSync, "toolVSync");
            this.toolVSync.ForeColor = Color.White;
            this.toolVSync.Margin = new Padding(1, 1, 0, 2);
            this.toolVSync.Name = "toolVSync";
            this.toolVSync.Click += new EventHandler(this.toolVSync_Click);
            this.toolVSync.MouseEnter += new EventHandler(this.toolButton_MouseEnter);
            this.toolVSync.MouseLeave += new EventHandler(this.toolButton_MouseLeave);
            // 
            // lbAction
            // 
            this.lbAction.BackColor = Color.Transparent;
            resources.ApplyResources(this.lbAction, "lbAction");
            this.lbAction.ForeColor = Color.White;
            this.lbAction.HorizontalTextAligment = StringAlignment.Near;
            this.lbAction.Name = "lbAction";
            this.lbAction.TextBackColor = Color.Black;
            this.lbAction.TextBackColoring = true;
            this.lbAction.TextBackDown = true;
            this.lbAction.TextBackLeft = true;
            this.lbAction.TextBackRight = true;
            this.lbAction.TextBackTop = true;
            this.lbAction.VerticalStringAligment = StringAlignment.Center;
            // 
            // EditorToolFunctions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "EditorToolFunctions";
            this.pnlUsers.ResumeLayout(false);
            this.pnlUsers.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.toolRoad.ResumeLayout(false);
            this.toolRoad.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
