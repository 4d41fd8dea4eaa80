/*
 * A tool panel for the track editor that runs bulk operations on the altitude points currently
 * selected in the editor's track. A selection-change handler is subscribed to the current track
 * when Editor is set, and it shows the panel only while one or more points are selected. Most
 * operations follow one pattern. When the selection passes a size threshold, the main form is
 * disabled, an RENVEVIADialogProgress is shown on another thread, and the point changes are
 * bracketed by AltitudePoints.BeginEdit/EndEdit (and GPSTool.BeginPointEdit/EndEdit where that
 * tool is not null). The main form is then restored, and most operations record an EditStep with
 * the editor. Hovering a tool button grows the panel to show a help label, and leaving the tool
 * strip shrinks it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Data;
using Data.Track;
using TrackEditor;

using SelraNia.UI.Dialog;
using GoogleEarth.UI;


namespace SelraNia.UI.TrackEditorUI.Tools
{
    public class EditorPointsMenu : EditorToolPanel
    {
        /// <summary>
        /// Created once in the constructor and reused for every subscribe and unsubscribe on
        /// PointSelectChange, in the Editor setter and in Dispose.
        /// </summary>
        TrackPoint.TrackPointAction handlerGpsSelect;

        /// <summary>
        /// Disposed in Dispose when disposing is true and it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ToolStrip toolRoad;
        private ToolStripButton toolDelete;
        private ToolStripButton toolInserting;
        private ToolStripButton toolKey;
        private ToolStripButton toolUnKey;
        private ToolStripButton toolLockAlt;
        private ToolStripButton toolUnLockAlt;
        private ToolStripButton toolGoogleAlt;
        private ToolStripButton toolCopy;
        private SelraNia.UI.Panels.GraphicLabel lbTitle;
        private ToolStripButton toolDeselect;
        /// <summary>
        /// Help label below the tool strip; the panel's Height is changed to reveal or hide it as
        /// the mouse moves over the buttons.
        /// </summary>
        private SelraNia.UI.Panels.GraphicLabel lbAction;
        private ToolStripButton toolReduction;


        public EditorPointsMenu()
        {
            // Must run first, because toolRoad and lbAction are created there and are wired to
            // handlers on the next lines.
            InitializeComponent();

            handlerGpsSelect = new TrackPoint.TrackPointAction(AltitudePoints_PointSelectChange);

            // Leaving the tool strip collapses the help label; the buttons' own MouseEnter handler
            // expands it again.
            toolRoad.MouseLeave += new EventHandler(toolRoad_MouseLeave);
            lbAction.MouseEnter += new EventHandler(lbAction_MouseEnter);
        }

        /// <summary>
        /// Entering the label itself also collapses it, so moving the mouse down from the strip
        /// onto the label does not keep the panel expanded.
        /// </summary>
        void lbAction_MouseEnter(object sender, EventArgs e)
        {
            toolRoad_MouseLeave(null, null);
        }

        void toolRoad_MouseLeave(object sender, EventArgs e)
        {
            // Height ends two pixels above toolRoad's bottom, which cuts off lbAction below it;
            // Refresh repaints at once instead of waiting for the next paint cycle.
            this.Height = toolRoad.Bottom - 2;
            lbAction.Visible = false;
            this.Refresh();
        }



        /// <summary>
        /// Moves the selection-change subscription from the old editor's track to the new one, then
        /// syncs visibility with the new selection.
        /// </summary>
        public override TrackEditorController Editor
        {
            get
            {
                return base.Editor;
            }
            set
            {
                // Setting the same editor again is a no-op, so the handler is never subscribed
                // twice to one track.
                if (editor == value) return;

                // Unsubscribing must happen before base.Editor is assigned, because afterwards
                // editor refers to the new value and the old track could no longer be reached.
                if (editor != null && editor.Track != null)
                    editor.Track.AltitudePoints.PointSelectChange -= handlerGpsSelect;

                base.Editor = value;

                if (editor != null && editor.Track != null)
                {
                    editor.Track.AltitudePoints.PointSelectChange += handlerGpsSelect;
                }

                // Called with null to sync Visible with the new editor's selection at once; if the
                // new editor or its track is null, Visible is left as it was.
                AltitudePoints_PointSelectChange(null);
            }
        }

        /// <summary>
        /// Ignores the point argument and counts the whole selection instead. For example, 0
        /// selected points hide the panel and 3 show it.
        /// </summary>
        void AltitudePoints_PointSelectChange(TrackPoint p)
        {
            if (editor != null && editor.Track != null)
            {
                int cc = editor.Track.AltitudePoints.GetSelectedPoints().Length;
                Visible = cc > 0;
            }

        }



        #region Altitude points edit funcions

        /// <summary>
        /// Removes every selected point, then shifts all remaining distances so the first point
        /// sits at 0. Called from the Delete button.
        /// </summary>
        public void AltSetDeleting()
        {
            RENVEVIADialogProgress form = null;

            AltitudePoint[] points = Track.AltitudePoints.GetSelectedPoints();

            // A progress dialog is used for more than two selected points, or for any deletion in
            // a track of over 1000 points. For example, 3 selected out of 50 shows it, while 2
            // selected out of 500 does not.
            if (points.Length > 2 || Track.AltitudePoints.Count > 1000)
            {
                Program.MainForm.Enabled = false;
                form = RENVEVIADialogProgress.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle, Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);
                Track.AltitudePoints.BeginEdit();

                if (editor.GPSTool != null)
                    editor.GPSTool.BeginPointEdit();
            }

            int count = 0;

            foreach (AltitudePoint point in points)
            {
                Track.AltitudePoints.Remove(point);
                count++;

                // Fraction done is count over selected count; for example, the 2nd of 4 removals
                // reports 0.5.
                if (form != null)
                    RENVEVIADialogProgress.SetProgressValueInDifferentThread(form, count / (float)points.Length);
            }

            // Rebases distances after a deletion at the start: if the first remaining point now
            // has Distance 120, every point loses 120, so 120 becomes 0 and 350 becomes 230.
            if (Track.AltitudePoints.Count > 0 && Track.AltitudePoints[0].Distance != 0)
            {
                double dlt = Track.AltitudePoints[0].Distance;

                foreach (AltitudePoint point in Track.AltitudePoints)
                    point.Distance -= dlt;
            }

            if (form != null)
            {
                // Ends the GPS tool's edit before the track's EndEdit, which is the reverse of the
                // order in which they were begun.
                if (editor.GPSTool != null)
                    editor.GPSTool.EndEdit();

                Track.AltitudePoints.EndEdit();
                // TopMost is raised and lowered around closing the dialog and refocusing, so the
                // main form returns in front of other windows without staying topmost.
                Program.MainForm.TopMost = true;
                RENVEVIADialogProgress.DisposeInDifferentThread(form);
                Program.MainForm.Enabled = true;
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                Program.MainForm.TopMost = false;
            }

            // Hides the panel directly, since the points that were selected no longer exist in the
            // track.
            Visible = false;

            // The EditStep is recorded on every call, including when nothing was selected.
            editor.EditAddStep(new EditStep(editor, Resource.AltPointsActionDelete));
        }

        /// <summary>
        /// Adds one midpoint between each consecutive pair of selected points, in the order
        /// GetSelectedPoints returns them. Each midpoint gets its altitude from the Google find
        /// control before being added to the track.
        /// </summary>
        public void AltSetInserting()
        {
            RENVEVIADialogProgress form = null;

            AltitudePoint[] points = Track.AltitudePoints.GetSelectedPoints();

            // Fewer than two selected points give no pair, so the method returns without changes
            // and without an EditStep.
            if (points.Length < 2) return;

            // A progress dialog is used only for more than 10 selected points.
            if (points.Length > 10)
            {
                Program.MainForm.Enabled = false;
                form = RENVEVIADialogProgress.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle, Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);
                Track.AltitudePoints.BeginEdit();

                if (editor.GPSTool != null)
                    editor.GPSTool.BeginPointEdit();
            }

            List<AltitudePoint> newPoints = new List<AltitudePoint>();

            for (int i = 1; i < points.Length; i++)
            {
                AltitudePoint pe = points[i];
                AltitudePoint p = points[i - 1];
                // Plain average of the two coordinates; for example, latitudes 46.0 and 46.2 give
                // 46.1.
                double lat = p.Latitude + (pe.Latitude - p.Latitude) / 2.0;
                double lon = p.Longitude + (pe.Longitude - p.Longitude) / 2.0;

                // Distance is the average too, so 100 and 300 give 200; the altitude starts at 0
                // until the lookup below.
                AltitudePoint n = new AltitudePoint(p.Distance + (pe.Distance - p.Distance) / 2.0, 0);
                n.SetLanLon(lat, lon, 0);
                newPoints.Add(n);
            }

            // Altitudes are looked up for the whole batch before any point joins the track.
            editor.Google.FindControl.SetGoogleAltitudeToPoints(newPoints.ToArray());

            int count = 1;
            foreach (AltitudePoint n in newPoints)
            {
                Track.AltitudePoints.Add(n);
                if (form != null)
                    RENVEVIADialogProgress.SetProgressValueInDifferentThread(form, count / (float)(newPoints.Count - 1));

                count++;
            }

            if (form != null)
            {
                Track.AltitudePoints.EndEdit();
                if (editor.GPSTool != null)
                    editor.GPSTool.EndEdit();
                Program.MainForm.TopMost = true;
                RENVEVIADialogProgress.DisposeInDifferentThread(form);
                Program.MainForm.Enabled = true;
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                Program.MainForm.TopMost = false;
            }

            editor.EditAddStep(new EditStep(editor, Resource.AltPointsActionInserting));
        }

        /// <summary>
        /// Sets AltitudeLocked on each selected point, with a progress dialog for more than 20
        /// points. Unlike the key operations, this does not bracket the GPS tool's edit.
        /// </summary>
        public void AltSetLock()
        {
            RENVEVIADialogProgress form = null;

            AltitudePoint[] points = Track.AltitudePoints.GetSelectedPoints();

            if (points.Length > 20)
            {
                Program.MainForm.Enabled = false;
                form = RENVEVIADialogProgress.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle, Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);
                Track.AltitudePoints.BeginEdit();
            }

            int count = 0;

            foreach (AltitudePoint point in points)
            {
                point.AltitudeLocked = true;
                count++;

                if (form != null)
                    RENVEVIADialogProgress.SetProgressValueInDifferentThread(form, count / (float)points.Length);
            }

            if (form != null)
            {
                Track.AltitudePoints.EndEdit();
                Program.MainForm.TopMost = true;
                RENVEVIADialogProgress.DisposeInDifferentThread(form);
                Program.MainForm.Enabled = true;
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                Program.MainForm.TopMost = false;
            }

            editor.EditAddStep(new EditStep(editor, Resource.AltPointsActionLock));
        }

        /// <summary>
        /// Keeps the selected points and removes every unselected point whose distance lies between
        /// the lowest and highest selected distance. For example, in points at 0, 100, 200, 300,
        /// 500 and 600 with 100 and 500 selected, the method removes 200 and 300.
        /// </summary>
        public void DeleteSubPoints()
        {
            RENVEVIADialogProgress form = null;

            List<AltitudePoint> points = new List<AltitudePoint>();
            points.AddRange(Track.AltitudePoints.GetSelectedPoints());

            // At least two selected points are needed to form a range; otherwise it returns with
            // no dialog and no EditStep.
            if (points.Count < 2) return;

            // Unlike the other operations, this one always shows the progress dialog once it
            // proceeds.
            Program.MainForm.Enabled = false;
            form = RENVEVIADialogProgress.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle, Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);
            Track.AltitudePoints.BeginEdit();
            if (editor.GPSTool != null)
                editor.GPSTool.BeginPointEdit();

            AltitudePoint first = null;
            AltitudePoint end = null;

            foreach (AltitudePoint point in points)
            {
                // The comparisons are strict, so among points with equal distance the first one
                // met is kept as first or end.
                if (first == null || first.Distance > point.Distance)
                {
                    first = point;
                }

                if (end == null || end.Distance < point.Distance)
                {
                    end = point;
                }
            }

            // Points are collected first and removed in a separate pass, so the collection is not
            // changed while the foreach enumerates it.
            List<AltitudePoint> deletePoints = new List<AltitudePoint>();

            foreach (AltitudePoint point in track.AltitudePoints)
            {
                if (points.Contains(point))
                    continue;

                // Bounds are inclusive; an unselected point at exactly the first or end distance
                // is also removed.
                if (first.Distance > point.Distance || end.Distance < point.Distance )
                    continue;

                deletePoints.Add(point);
            }

            for (int i = 0; i < deletePoints.Count; i++ )
            {
                AltitudePoint point = deletePoints[i];
                track.AltitudePoints.Remove(point);

                if (form != null)
                    RENVEVIADialogProgress.SetProgressValueInDifferentThread(form, (i + 1) / (float)deletePoints.Count);
            }

            Track.AltitudePoints.EndEdit();
            if (editor.GPSTool != null)
                editor.GPSTool.EndEdit();
            Program.MainForm.TopMost = true;
            RENVEVIADialogProgress.DisposeInDifferentThread(form);
            Program.MainForm.Enabled = true;
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
            Program.MainForm.TopMost = false;

            editor.EditAddStep(new EditStep(editor, Resource.AltPointsActionReduction));
        }

        /// <summary>
        /// Mirror of AltSetLock that clears AltitudeLocked, with the same threshold of 20 and the
        /// same bracketing.
        /// </summary>
        public void AltSetUnLock()
        {
            RENVEVIADialogProgress form = null;

            AltitudePoint[] points = Track.AltitudePoints.GetSelectedPoints();

            if (points.Length > 20)
            {
                Program.MainForm.Enabled = false;
                form = RENVEVIADialogProgress.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle, Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);
                Track.AltitudePoints.BeginEdit();
            }

            int count = 0;

            foreach (AltitudePoint point in points)
            {
                point.AltitudeLocked = false;
                count++;

                if (form != null)
                    RENVEVIADialogProgress.SetProgressValueInDifferentThread(form, count / (float)points.Length);
            }

            if (form != null)
            {
                Track.AltitudePoints.EndEdit();
                Program.MainForm.TopMost = true;
                RENVEVIADialogProgress.DisposeInDifferentThread(form);
                Program.MainForm.Enabled = true;
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                Program.MainForm.TopMost = false;
            }

            editor.EditAddStep(new EditStep(editor, Resource.AltPointsActionUnLock));

        }

        /// <summary>
        /// Appends copies of a contiguous selection right after its last point. It gives the copies
        /// chained distances and shifts every later point by the distance that the copies add.
        /// </summary>
        public void AltSetCopy()
        {
            RENVEVIADialogProgress form = null;

            List<AltitudePoint> points = new List<AltitudePoint>();
            points.AddRange(Track.AltitudePoints.GetSelectedPoints());

            // Sorted with AltitudePointsListSorter before the contiguity check, so that the check
            // walks the selection in that sorter's order.
            points.Sort(new AltitudePointsListSorter());

            // Returns early on an empty selection, with no dialog or EditStep.
            if (points.Count == 0) return;

            int lastIndex = this.track.AltitudePoints.IndexOf(points[0]);

            for (int i = 1; i < points.Count; i++)
            {
                AltitudePoint p = points[i];
                int index = this.track.AltitudePoints.IndexOf(p);
                // Each next point must sit at the same track index as the previous one or exactly
                // one after it. Indices 4, 5, 6 pass; 4, 6 or 5, 4 show the info dialog and abort
                // before anything changes.
                if (index < lastIndex || (index > lastIndex + 1))
                {
                    RENVEVIADialogInfo dlg = new RENVEVIADialogInfo();
                    dlg.DialogTitle = Resource.PointCopyNotConnectedPointsTitle;
                    dlg.Text = Resource.PointCopyNotConnectedPointsTitle;
                    dlg.DialogText = Resource.PointCopyNotConnectedPointsText;
                    dlg.DialogHelpText = Resource.PointCopyNotConnectedPointsHelp;

                    dlg.ShowDialog(Program.MainForm);
                    Program.MainForm.Focus();
                    Program.MainForm.BringToFront();
                    Program.MainForm.Activate();

                    return;
                }
                lastIndex = index;
            }

            // Reset to the track index of the last sorted point; copies are placed after it and
            // distances chain from it.
            lastIndex = this.track.AltitudePoints.IndexOf(points[points.Count - 1]);

            Program.MainForm.Enabled = false;
            form = RENVEVIADialogProgress.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle, Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);
            Track.AltitudePoints.BeginEdit();
            if (editor.GPSTool != null)
                editor.GPSTool.BeginPointEdit();


            // Points after the last selected one; their distances are shifted so they continue
            // after the copies.
            List<AltitudePoint> followingPoints = new List<AltitudePoint>();

            for (int i = lastIndex + 1; i < track.AltitudePoints.Count; i++)
                followingPoints.Add(track.AltitudePoints[i]);

            // Total progress units: one per following point plus one per copy.
            int steps = followingPoints.Count + points.Count;
            int step = 0;

            List<AltitudePoint> newPoints = new List<AltitudePoint>();

            AltitudePoint lastPoint = track.AltitudePoints[lastIndex];
            foreach (AltitudePoint point in points)
            {
                AltitudePoint newPoint = new AltitudePoint();
                newPoint.SetLanLon(point.Latitude, point.Longitude, point.Altitude);
                // Each copy's distance is the previous point's distance plus GPSCalc.GetDistance
                // times 1000. For example, a last selected point at 800 and a first copy 0.05 away
                // by GetDistance gives 850. Latitude, longitude and altitude are copied unchanged.
                newPoint.Distance = lastPoint.Distance + Data.GPSCalc.GetDistance(lastPoint.Latitude, lastPoint.Longitude, newPoint.Latitude, newPoint.Longitude) * 1000;
                newPoints.Add(newPoint);
                lastPoint = newPoint;
            }

            if (followingPoints.Count > 0)
            {
                double olddist = followingPoints[0].Distance;
                // The first following point is re-measured from the last copy, and d is how far it
                // moved. For example, if it goes from 900 to 1700, d is 800.
                followingPoints[0].Distance = lastPoint.Distance + Data.GPSCalc.GetDistance(lastPoint.Latitude, lastPoint.Longitude, followingPoints[0].Latitude, followingPoints[0].Longitude) * 1000;
                double d = followingPoints[0].Distance - olddist;

                step++;
                RENVEVIADialogProgress.SetProgressValueInDifferentThread(form, step / (float)steps); 

                // Adding the same d to the rest keeps their spacing; a point at 1000 becomes 1800
                // in that example.
                for (int i = 1; i < followingPoints.Count; i++)
                {
                    AltitudePoint point = followingPoints[i];
                    point.Distance = point.Distance + d;
                    step++;
                    RENVEVIADialogProgress.SetProgressValueInDifferentThread(form, step / (float)steps);
                }
            }

            // Copies are added only after all distances are computed, so the adjustments above
            // work on the track as it was.
            foreach (AltitudePoint newPoint in newPoints)
            {
                track.AltitudePoints.Add(newPoint);
                step++;
                RENVEVIADialogProgress.SetProgressValueInDifferentThread(form, step / (float)steps);
            }

            Track.AltitudePoints.EndEdit();
            if (editor.GPSTool != null)
                editor.GPSTool.EndEdit();
            Program.MainForm.TopMost = true;
            RENVEVIADialogProgress.DisposeInDifferentThread(form);
            Program.MainForm.Enabled = true;
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
            Program.MainForm.TopMost = false;
            Program.MainForm.Activate();

            editor.EditAddStep(new EditStep(editor, Resource.AltPointsActionCopy));
        }

        /// <summary>
        /// Sets KeyPoint on each selected point, using the progress dialog and both edit brackets
        /// for more than 20 points.
        /// </summary>
        public void AltSetKey()
        {
            RENVEVIADialogProgress form = null;

            AltitudePoint[] points = Track.AltitudePoints.GetSelectedPoints();

            if (points.Length > 20)
            {
                Program.MainForm.Enabled = false;
                form = RENVEVIADialogProgress.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle, Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);
                Track.AltitudePoints.BeginEdit();
                if (editor.GPSTool != null)
                    editor.GPSTool.BeginPointEdit();
            }

            int count = 0;

            foreach (AltitudePoint point in points)
            {
                point.KeyPoint = true;
                count++;

                if (form != null)
                    RENVEVIADialogProgress.SetProgressValueInDifferentThread(form, count / (float)points.Length);
            }

            if (form != null)
            {
                if (editor.GPSTool != null)
                    editor.GPSTool.EndEdit();
                Track.AltitudePoints.EndEdit();
                Program.MainForm.TopMost = true;
                RENVEVIADialogProgress.DisposeInDifferentThread(form);
                Program.MainForm.Enabled = true;
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                Program.MainForm.TopMost = false;
            }

            editor.EditAddStep(new EditStep(editor, Resource.AltPointsActionKey));
        }

        /// <summary>
        /// Mirror of AltSetKey that clears KeyPoint, with the same threshold and bracketing.
        /// </summary>
        public void AltSetNonKey()
        {
            RENVEVIADialogProgress form = null;

            AltitudePoint[] points = Track.AltitudePoints.GetSelectedPoints();

            if (points.Length > 20)
            {
                Program.MainForm.Enabled = false;
                form = RENVEVIADialogProgress.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle, Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);
                Track.AltitudePoints.BeginEdit();
                if (editor.GPSTool != null)
                    editor.GPSTool.BeginPointEdit();
            }

            int count = 0;

            foreach (AltitudePoint point in points)
            {
                point.KeyPoint = false;
                count++;

                if (form != null)
                    RENVEVIADialogProgress.SetProgressValueInDifferentThread(form, count / (float)points.Length);
            }

            if (form != null)
            {
                if (editor.GPSTool != null)
                    editor.GPSTool.EndEdit();
                Track.AltitudePoints.EndEdit();
                Program.MainForm.TopMost = true;
                RENVEVIADialogProgress.DisposeInDifferentThread(form);
                Program.MainForm.Enabled = true;
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                Program.MainForm.TopMost = false;
            }

            editor.EditAddStep(new EditStep(editor, Resource.AltPointsActionUnkey));
        }

        /// <summary>
        /// Only queues each selected point in the Google maps control's altitude-set list; it
        /// changes no altitude itself, shows no dialog and records no EditStep.
        /// </summary>
        public void AltSetGoogleAltitude()
        {
            AltitudePoint[] points = Track.AltitudePoints.GetSelectedPoints();

            foreach (AltitudePoint point in points)
            {
                GooglePlug.MainInstance.GoogleMapsControl.AddPointToAltitudeSetList(point);
            }
        }

        /// <summary>
        /// Selects every point not yet selected, with a dialog when more than 100 are unselected.
        /// Progress is newly selected over initially unselected; for example, 50 of 200 gives 0.25.
        /// No EditStep is recorded.
        /// </summary>
        public void AltSelectall()
        {
            RENVEVIADialogProgress form = null;

            AltitudePoint[] selectedPoints = Track.AltitudePoints.GetSelectedPoints();

            if (track.AltitudePoints.Count - selectedPoints.Length > 100)
            {
                Program.MainForm.Enabled = false;
                form = RENVEVIADialogProgress.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle, Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);
                Track.AltitudePoints.BeginEdit();
                if (editor.GPSTool != null)
                    editor.GPSTool.BeginPointEdit();
            }

            int count = 0;
            foreach (AltitudePoint point in track.AltitudePoints)
            {
                if (!point.Selected)
                {
                    point.Selected = true;
                    count++;
                }

                if (form != null)
                    RENVEVIADialogProgress.SetProgressValueInDifferentThread(form, count / (float)(track.AltitudePoints.Count - selectedPoints.Length)); 
            }

            if (form != null)
            {
                if (editor.GPSTool != null)
                    editor.GPSTool.EndEdit();
                Track.AltitudePoints.EndEdit();
                Program.MainForm.TopMost = true;
                RENVEVIADialogProgress.DisposeInDifferentThread(form);
                Program.MainForm.Enabled = true;
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                Program.MainForm.TopMost = false;
            }
        }

        /// <summary>
        /// Clears Selected on each selected point, with a dialog above 100 points. No EditStep is
        /// recorded.
        /// </summary>
        public void AltSetDeselect()
        {
            RENVEVIADialogProgress form = null;

            AltitudePoint[] points = Track.AltitudePoints.GetSelectedPoints();

            if (points.Length > 100)
            {
                Program.MainForm.Enabled = false;
                form = RENVEVIADialogProgress.ShowInDifferentThread(Resource.AltitudeOperationProcessTitle, Resource.AltitudeOperationProcessText, Resource.AltitudeOperationProcessHelp);
                Track.AltitudePoints.BeginEdit();
                if (editor.GPSTool != null)
                    editor.GPSTool.BeginPointEdit();
            }

            int count = 0;
            foreach (AltitudePoint point in points)
            {
                point.Selected = false;
                count++;

                if (form != null)
                    RENVEVIADialogProgress.SetProgressValueInDifferentThread(form, count / (float)points.Length);
            }

            if (form != null)
            {
                if (editor.GPSTool != null)
                    editor.GPSTool.EndEdit();
                Track.AltitudePoints.EndEdit();
                Program.MainForm.TopMost = true;
                RENVEVIADialogProgress.DisposeInDifferentThread(form);
                Program.MainForm.Enabled = true;
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                Program.MainForm.TopMost = false;
            }
        }

        #endregion



        #region Events

        /// <summary>
        /// Each Click handler forwards to one operation above; toolReduction's handler sits at the
        /// end of this region and calls DeleteSubPoints.
        /// </summary>
        private void toolDelete_Click(object sender, EventArgs e)
        {
            AltSetDeleting();
        }

        private void toolInserting_Click(object sender, EventArgs e)
        {
            AltSetInserting();
        }

        private void toolKey_Click(object sender, EventArgs e)
        {
            AltSetKey();
        }

        private void toolUnKey_Click(object sender, EventArgs e)
        {
            AltSetNonKey();
        }

        private void toolLockAlt_Click(object sender, EventArgs e)
        {
            AltSetLock();
        }

        private void toolUnLockAlt_Click(object sender, EventArgs e)
        {
            AltSetUnLock();
        }

        private void toolCopy_Click(object sender, EventArgs e)
        {
            AltSetCopy();
        }

        private void toolGoogleAlt_Click(object sender, EventArgs e)
        {
            AltSetGoogleAltitude();
        }

        private void toolDeselect_Click(object sender, EventArgs e)
        {
            AltSetDeselect();
        }


        /// <summary>
        /// When the base panel is minimized, the tool strip is hidden, and it is shown again when
        /// the panel is restored.
        /// </summary>
        protected override void splitter_onMinimalize(object sender, EventArgs e)
        {
            base.splitter_onMinimalize(sender, e);
            toolRoad.Visible = !minimalized;

       }

        /// <summary>
        /// Shared MouseEnter handler for all ten buttons: it picks the help text by sender, then
        /// grows the panel to 5 pixels below lbAction and shows the label.
        /// </summary>
        private void toolButton_MouseEnter(object sender, EventArgs e)
        {
            if (sender == toolDelete)
            {
                lbAction.LabelText = Resource.AltPointsActionDelete;
            }
            else if (sender == toolDeselect)
            {
                lbAction.LabelText = Resource.AltPointsActionDeselect;
            }
            else if (sender == toolGoogleAlt)
            {
                lbAction.LabelText = Resource.AltPointsActionGoogleAlt;
            }
            else if (sender == toolInserting)
            {
                lbAction.LabelText = Resource.AltPointsActionInserting;
            }
            else if (sender == toolKey)
            {
                lbAction.LabelText = Resource.AltPointsActionKey;
            }
            else if (sender == toolLockAlt)
            {
                lbAction.LabelText = Resource.AltPointsActionLock;
            }
            else if (sender == toolCopy)
            {
                lbAction.LabelText = Resource.AltPointsActionCopy;
            }
            else if (sender == toolUnLockAlt)
            {
                lbAction.LabelText = Resource.AltPointsActionUnLock;
            }
            else if (sender == toolUnKey)
            {
                lbAction.LabelText = Resource.AltPointsActionUnkey;
            }
            else if (sender == toolReduction)
            {
                lbAction.LabelText = Resource.AltPointsActionReduction;
            }

            this.Height = lbAction.Bottom + 5;
            lbAction.Visible = true;
            this.Refresh();
        }

        private void toolButton_MouseLeave(object sender, EventArgs e)
        {
            // Only clears the text; the panel stays expanded until the mouse leaves the tool strip
            // or enters the label.
            lbAction.LabelText = "";
        }

        private void toolReduction_Click(object sender, EventArgs e)
        {
            DeleteSubPoints();
        }

        #endregion

        /// <summary>
        /// Unsubscribes from the current editor's track whatever the value of disposing. Nulling
        /// the handler makes a second Dispose skip this step.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (editor != null && handlerGpsSelect != null && editor.Track != null)
            {
                editor.Track.AltitudePoints.PointSelectChange -= handlerGpsSelect;
                handlerGpsSelect = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorPointsMenu));
            this.toolRoad = new System.Windows.Forms.ToolStrip();
            this.toolDelete = new System.Windows.Forms.ToolStripButton();
            this.toolInserting = new System.Windows.Forms.ToolStripButton();
            this.toolKey = new System.Windows.Forms.ToolStripButton();
            this.toolUnKey = new System.Windows.Forms.ToolStripButton();
            this.toolLockAlt = new System.Windows.Forms.ToolStripButton();
            this.toolUnLockAlt = new System.Windows.Forms.ToolStripButton();
            this.toolGoogleAlt = new System.Windows.Forms.ToolStripButton();
            this.toolCopy = new System.Windows.Forms.ToolStripButton();
            this.toolReduction = new System.Windows.Forms.ToolStripButton();
            this.toolDeselect = new System.Windows.Forms.ToolStripButton();
            this.lbTitle = new SelraNia.UI.Panels.GraphicLabel();
            this.lbAction = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlUsers.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.toolRoad.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUsers
            // 
            this.pnlUsers.Controls.Add(this.lbAction);
            this.pnlUsers.Controls.Add(this.toolRoad);
            resources.ApplyResources(this.pnlUsers, "pnlUsers");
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
            // toolRoad
            // 
            this.toolRoad.BackColor = System.Drawing.Color.Transparent;
            this.toolRoad.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolRoad.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolDelete,
            this.toolInserting,
            this.toolKey,
            this.toolUnKey,
            this.toolLockAlt,
            this.toolUnLockAlt,
            this.toolGoogleAlt,
            this.toolCopy,
            this.toolReduction,
            this.toolDeselect});
            this.toolRoad.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            resources.ApplyResources(this.toolRoad, "toolRoad");
            this.toolRoad.Name = "toolRoad";
            this.toolRoad.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolDelete
            // 
            resources.ApplyResources(this.toolDelete, "toolDelete");
            this.toolDelete.ForeColor = System.Drawing.Color.White;
            this.toolDelete.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.toolDelete.Name = "toolDelete";
            this.toolDelete.Click += new System.EventHandler(this.toolDelete_Click);
            this.toolDelete.MouseEnter += new System.EventHandler(this.toolButton_MouseEnter);
            this.toolDelete.MouseLeave += new System.EventHandler(this.toolButton_MouseLeave);
            // 
            // toolInserting
            // 
            resources.ApplyResources(this.toolInserting, "toolInserting");
            this.toolInserting.ForeColor = System.Drawing.Color.White;
            this.toolInserting.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.toolInserting.Name = "toolInserting";
            this.toolInserting.Click += new System.EventHandler(this.toolInserting_Click);
            this.toolInserting.MouseEnter += new System.EventHandler(this.toolButton_MouseEnter);
            this.toolInserting.MouseLeave += new System.EventHandler(this.toolButton_MouseLeave);
            // 
            // toolKey
            // 
            resources.ApplyResources(this.toolKey, "toolKey");
            this.toolKey.ForeColor = System.Drawing.Color.White;
            this.toolKey.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.toolKey.Name = "toolKey";
            this.toolKey.Click += new System.EventHandler(this.toolKey_Click);
            this.toolKey.MouseEnter += new System.EventHandler(this.toolButton_MouseEnter);
            this.toolKey.MouseLeave += new System.EventHandler(this.toolButton_MouseLeave);
            // 
            // toolUnKey
            // 
            resources.ApplyResources(this.toolUnKey, "toolUnKey");
            this.toolUnKey.ForeColor = System.Drawing.Color.White;
            this.toolUnKey.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.toolUnKey.Name = "toolUnKey";
            this.toolUnKey.Click += new System.EventHandler(this.toolUnKey_Click);
            this.toolUnKey.MouseEnter += new System.EventHandler(this.toolButton_MouseEnter);
            this.toolUnKey.MouseLeave += new System.EventHandler(this.toolButton_MouseLeave);
            // 
            // toolLockAlt
            // 
            resources.ApplyResources(this.toolLockAlt, "toolLockAlt");
            this.toolLockAlt.ForeColor = System.Drawing.Color.White;
            this.toolLockAlt.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.toolLockAlt.Name = "toolLockAlt";
            this.toolLockAlt.Click += new System.EventHandler(this.toolLockAlt_Click);
            this.toolLockAlt.MouseEnter += new System.EventHandler(this.toolButton_MouseEnter);
            this.toolLockAlt.MouseLeave += new System.EventHandler(this.toolButton_MouseLeave);
            // 
            // toolUnLockAlt
            // 
            resources.ApplyResources(this.toolUnLockAlt, "toolUnLockAlt");
            this.toolUnLockAlt.ForeColor = System.Drawing.Color.White;
            this.toolUnLockAlt.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.toolUnLockAlt.Name = "toolUnLockAlt";
            this.toolUnLockAlt.Click += new System.EventHandler(this.toolUnLockAlt_Click);
            this.toolUnLockAlt.MouseEnter += new System.EventHandler(this.toolButton_MouseEnter);
            this.toolUnLockAlt.MouseLeave += new System.EventHandler(this.toolButton_MouseLeave);
            // 
            // toolGoogleAlt
            // 
            resources.ApplyResources(this.toolGoogleAlt, "toolGoogleAlt");
            this.toolGoogleAlt.ForeColor = System.Drawing.Color.White;
            this.toolGoogleAlt.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.toolGoogleAlt.Name = "toolGoogleAlt";
            this.toolGoogleAlt.Click += new System.EventHandler(this.toolGoogleAlt_Click);
            this.toolGoogleAlt.MouseEnter += new System.EventHandler(this.toolButton_MouseEnter);
            this.toolGoogleAlt.MouseLeave += new System.EventHandler(this.toolButton_MouseLeave);
            // 
            // toolCopy
            // 
            resources.ApplyResources(this.toolCopy, "toolCopy");
            this.toolCopy.ForeColor = System.Drawing.Color.White;
            this.toolCopy.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.toolCopy.Name = "toolCopy";
            this.toolCopy.Click += new System.EventHandler(this.toolCopy_Click);
            this.toolCopy.MouseEnter += new System.EventHandler(this.toolButton_MouseEnter);
            this.toolCopy.MouseLeave += new System.EventHandler(this.toolButton_MouseLeave);
            // 
            // toolReduction
            // 
            resources.ApplyResources(this.toolReduction, "toolReduction");
            this.toolReduction.ForeColor = System.Drawing.Color.White;
            this.toolReduction.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.toolReduction.Name = "toolReduction";
            this.toolReduction.Click += new System.EventHandler(this.toolReduction_Click);
            this.toolReduction.MouseEnter += new System.EventHandler(this.toolButton_MouseEnter);
            this.toolReduction.MouseLeave += new System.EventHandler(this.toolButton_MouseLeave);
            // 
            // toolDeselect
            // 
            resources.ApplyResources(this.toolDeselect, "toolDeselect");
            this.toolDeselect.ForeColor = System.Drawing.Color.White;
            this.toolDeselect.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.toolDeselect.Name = "toolDeselect";
            this.toolDeselect.Click += new System.EventHandler(this.toolDeselect_Click);
            this.toolDeselect.MouseEnter += new System.EventHandler(this.toolButton_MouseEnter);
            this.toolDeselect.MouseLeave += new System.EventHandler(this.toolButton_MouseLeave);
            // 
            // lbTitle
            // 
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbTitle, "lbTitle");
            this.lbTitle.ForeColor = System.Drawing.Color.White;
            this.lbTitle.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.TextBackColor = System.Drawing.Color.Black;
            this.lbTitle.TextBackColoring = true;
            this.lbTitle.TextBackDown = true;
            this.lbTitle.TextBackLeft = true;
            this.lbTitle.TextBackRight = true;
            this.lbTitle.TextBackTop = true;
            this.lbTitle.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbAction
            // 
            this.lbAction.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbAction, "lbAction");
            this.lbAction.ForeColor = System.Drawing.Color.White;
            this.lbAction.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbAction.LabelText = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbAction.Name = "lbAction";
            this.lbAction.TextBackColor = System.Drawing.Color.Black;
            this.lbAction.TextBackColoring = true;
            this.lbAction.TextBackDown = true;
            this.lbAction.TextBackLeft = true;
            this.lbAction.TextBackRight = true;
            this.lbAction.TextBackTop = true;
            this.lbAction.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // EditorPointsMenu
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "EditorPointsMenu";
            this.pnlUsers.ResumeLayout(false);
            this.pnlUsers.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.toolRoad.ResumeLayout(false);
            this.toolRoad.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion



    }
}
