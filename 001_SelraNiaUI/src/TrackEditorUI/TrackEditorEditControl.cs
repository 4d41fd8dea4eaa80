using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Data.Track;
using GoogleEarth.UI;
using SelraNia.UI.Dialog;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicRegionList;
using SelraNia.UI.Panels;
using SelraNia.UI.TrackEditorUI.PointList;
using SelraNia.UI.TrackEditorUI.Tools;
using TrackEditor;

namespace SelraNia.UI.TrackEditorUI
{
    /// <summary>
    /// The route editor: edits a copy of a route (the route itself changes only when it is
    /// saved) on the globe and in the lists of its points, with the tool panels, undo and redo
    /// (TrackEditorController), save, save as, upload, import and video.
    /// </summary>
    public class TrackEditorEditControl : GraphicControl
    {
        private static TrackEditorController mainEditorInstance;

        public event EventHandler OnExit = null;
        public event EventHandler OnEditorExit = null;
        public event EventHandler OnImport = null;
        public event EventHandler OnUpload = null;

        private Track originalTrack;
        private Track track;
        private TrackEditorController editor;
        private TrackEditorController.TrackEdiorControllerAction handlerSteps;
        private bool active;
        private bool modified;
        private bool ignoreCheckUpload;

        private GraphicFlowPanel pnlButtons;
        private Button btnSave;
        private Button btnSaveAs;
        private Button btnUpload;
        private Button btnImport;
        private Button btnVideo;
        private Button btnExit;
        private Panel pnlLeft;
        private EditorToolFunctions toolFunctions;
        private EditorPointsMenu toolPoints;
        private TabControl tabLists;
        private GraphicList.GraphicList lstPoints;
        private GraphicList.GraphicList lstInterest;
        private GraphicList.GraphicList lstVideo;
        private PointListPainter pointsPainter;
        private ContextMenuStrip pointsMenu;
        private TrackEditorView view;

        /// <summary>
        /// The editor of the route being edited (read by the point list and the dialogs it opens).
        /// </summary>
        public static TrackEditorController MainEditorInstance
        {
            get { return mainEditorInstance; }
        }

        public TrackEditorEditControl()
        {
            handlerSteps = new TrackEditorController.TrackEdiorControllerAction(editor_EditStepsChange);
            InitializeComponent();
        }

        public TrackEditorView PanelView
        {
            get { return view; }
        }

        public TrackEditorController Editor
        {
            get { return editor; }
        }

        /// <summary>
        /// While active, the globe is shown in the editor's view and the position tool edits on it.
        /// </summary>
        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
                if (active)
                    view.ActivateGoogle();
                if (editor != null && editor.GPSTool != null)
                    editor.GPSTool.Active = active;
            }
        }

        /// <summary>
        /// The route being edited: a copy of the route given (a new empty route for null), with a
        /// new editor whose first step is the route as given.
        /// </summary>
        public Track Track
        {
            get { return track; }
            set
            {
                ReleaseEditor();
                originalTrack = value;
                track = value == null ? new Track() : CopyOf(value);

                editor = new TrackEditorController(GooglePlug.MainInstance, track, Program.Units, pointsMenu);
                mainEditorInstance = editor;
                editor.EditStepsChange += handlerSteps;
                editor.GPSTool.Active = active;
                modified = false;

                toolFunctions.Editor = editor;
                toolPoints.Editor = editor;
                pointsPainter.Editor = editor;
                FillLists();
            }
        }

        /// <summary>
        /// The route as it was given or as it was last saved (null for a new route not saved yet).
        /// </summary>
        public Track OriginalTrack
        {
            get { return originalTrack; }
        }

        /// <summary>
        /// Changed since it was opened or last saved.
        /// </summary>
        public bool Modified
        {
            get { return modified; }
        }

        /// <summary>
        /// Saving does not ask whether to upload the route.
        /// </summary>
        public bool IgnoreCheckUpload
        {
            get { return ignoreCheckUpload; }
            set { ignoreCheckUpload = value; }
        }

        /// <summary>
        /// Leaves the route; changes not saved are saved first if the user wants them.
        /// </summary>
        public void CloseEdit()
        {
            if (!CheckSaved())
                return;
            if (OnExit != null)
                OnExit(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks about changes not saved: true when the route may be left (saved or given up).
        /// </summary>
        private bool CheckSaved()
        {
            if (!modified)
                return true;
            DialogResult r = ShowDialog(Resource.TrackExitWithoutSaveTitle, Resource.TrackExitWithoutSaveText, Resource.TrackExitWithoutSaveHelp,
                RENVEVIADialogButton.Yes | RENVEVIADialogButton.No | RENVEVIADialogButton.Cancel);
            if (r == DialogResult.Cancel)
                return false;
            if (r == DialogResult.Yes)
                return Save();
            return true;
        }

        /// <summary>
        /// Saves the route into its folder (a new folder in the routes folder for a new route) and
        /// puts it in the local routes in place of the route it was; then asks whether to upload it.
        /// </summary>
        public bool Save()
        {
            if (string.IsNullOrEmpty(track.Name) &&
                !AskName(Resource.TrackSaveNoNameTitle, Resource.TrackSaveNoNameText, Resource.TrackSaveNoNameHelp))
                return false;

            bool created = originalTrack == null || originalTrack.Dir == null;
            string dir = created ? NewTrackDir() : originalTrack.Dir;
            if (!SaveTo(dir))
                return false;

            ShowDialog(created ? Resource.TrackCreatedTitle : Resource.TrackUpdatedTitle,
                created ? Resource.TrackCreatedText : Resource.TrackUpdatedText,
                created ? Resource.TrackCreatedHelp : Resource.TrackUpdatedHelp, RENVEVIADialogButton.OK);

            if (!ignoreCheckUpload &&
                ShowDialog(Resource.TrackUploadNowQTitle, Resource.TrackUploadNowQText, Resource.TrackUploadNowQHelp,
                    RENVEVIADialogButton.Yes | RENVEVIADialogButton.No) == DialogResult.Yes)
            {
                if (OnUpload != null)
                    OnUpload(this, EventArgs.Empty);
            }
            return true;
        }

        /// <summary>
        /// Saves the route under a new name as a new local route; the route it was stays as it is.
        /// </summary>
        public void SaveUs()
        {
            if (!AskName(Resource.TrackSaveAsTitle, Resource.TrackSaveAsText, Resource.TrackSaveAsHelp))
                return;
            originalTrack = null;
            track.GID = -1;
            Save();
        }

        private bool AskName(string title, string text, string help)
        {
            using (RENVEVIADialogTextInput dlg = new RENVEVIADialogTextInput())
            {
                dlg.DialogTitle = title;
                dlg.DialogText = text;
                dlg.DialogHelpText = help;
                dlg.DialogButtonsFormat = RENVEVIADialogButton.OK | RENVEVIADialogButton.Cancel;
                dlg.DialogInputText = track.Name;
                if (dlg.ShowDialog(FindForm()) != DialogResult.OK || string.IsNullOrEmpty(dlg.DialogInputText))
                    return false;
                track.Name = dlg.DialogInputText;
                return true;
            }
        }

        private string NewTrackDir()
        {
            string name = track.Name;
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            string root = Data.Utils.GetTracksPath() + Path.DirectorySeparatorChar;
            string dir = root + name;
            for (int i = 2; Directory.Exists(dir); i++)
                dir = root + name + " " + i;
            return dir + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Writes the route (and the video chosen for it) into dir and replaces the route it was in
        /// the local routes by the saved one.
        /// </summary>
        internal bool SaveTo(string dir)
        {
            if (track.AltitudePoints.Count < 2)
            {
                ShowDialog(Resource.TrackSaveLowPointsCountTitle, Resource.TrackSaveLowPointsCountText, Resource.TrackSaveLowPointsCountHelp, RENVEVIADialogButton.OK);
                return false;
            }

            Directory.CreateDirectory(dir);
            track.Dir = dir;
            if (!string.IsNullOrEmpty(track.VideoEditFile) && File.Exists(track.VideoEditFile))
            {
                Directory.CreateDirectory(track.VideoDir);
                string target = track.VideoDir + Path.GetFileName(track.VideoEditFile);
                long free = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(dir))).AvailableFreeSpace;
                if (new FileInfo(track.VideoEditFile).Length > free)
                {
                    ShowDialog(Resource.TrackSaveLowDiskPlaceTitle, Resource.TrackSaveLowDiskPlaceText, Resource.TrackSaveLowDiskPlaceHelp, RENVEVIADialogButton.OK);
                    return false;
                }
                if (!Data.Utils.PathsAreEquivalent(track.VideoEditFile, target))
                    File.Copy(track.VideoEditFile, target, true);
                track.VideoEditFile = null;
            }

            Track saved = CopyOf(track);
            if (!Track.Save(saved, dir))
                return false;

            if (originalTrack != null)
                Program.LocalTracks.Remove(originalTrack);
            Program.LocalTracks.Add(saved);
            originalTrack = saved;
            modified = false;
            return true;
        }

        private DialogResult ShowDialog(string title, string text, string help, RENVEVIADialogButton buttons)
        {
            using (RENVEVIADialog dlg = new RENVEVIADialog())
            {
                dlg.DialogTitle = title;
                dlg.DialogText = text;
                dlg.DialogHelpText = help;
                dlg.DialogButtonsFormat = buttons;
                return dlg.ShowDialog(FindForm());
            }
        }

        /// <summary>
        /// A copy of the route with its own points (the route's folder and the video chosen for it
        /// go with it).
        /// </summary>
        private static Track CopyOf(Track t)
        {
            Track c = Track.LoadFromString(t.SaveToString(), false);
            c.Dir = t.Dir;
            c.VideoEditFile = t.VideoEditFile;
            return c;
        }

        private void ReleaseEditor()
        {
            if (editor == null)
                return;
            editor.EditStepsChange -= handlerSteps;
            if (editor.GPSTool != null)
            {
                editor.GPSTool.Active = false;
                editor.GPSTool.Dispose();
            }
            toolFunctions.Editor = null;
            toolPoints.Editor = null;
            pointsPainter.Editor = null;
            if (mainEditorInstance == editor)
                mainEditorInstance = null;
            editor = null;
        }

        void editor_EditStepsChange(TrackEditorController e)
        {
            modified = true;
            FillLists();
        }

        /// <summary>
        /// Fills the lists of the route points, the interest points and the video points.
        /// </summary>
        private void FillLists()
        {
            Clear(lstPoints);
            foreach (AltitudePoint p in track.AltitudePoints)
                lstPoints.Items.Add(new AltitudePointListItem(lstPoints, track, p));
            Clear(lstInterest);
            foreach (InterestingPoint p in track.InterestingPoints)
                lstInterest.Items.Add(new InterestPointListItem(p));
            Clear(lstVideo);
            foreach (VideoPoint p in track.VideoPoints)
                lstVideo.Items.Add(new VideoPointsListItem(p));
            lstPoints.Invalidate(true);
            lstInterest.Invalidate(true);
            lstVideo.Invalidate(true);
        }

        private static void Clear(GraphicList.GraphicList lst)
        {
            foreach (GraphicListItem i in lst.Items)
            {
                if (i is AltitudePointListItem) ((AltitudePointListItem)i).Dispose();
                else if (i is InterestPointListItem) ((InterestPointListItem)i).Dispose();
                else if (i is VideoPointsListItem) ((VideoPointsListItem)i).Dispose();
            }
            lst.Items.Clear();
        }

        private static GraphicList.GraphicList NewList(params string[] columns)
        {
            GraphicList.GraphicList lst = new GraphicList.GraphicList();
            lst.Dock = DockStyle.Fill;
            for (int i = 0; i < columns.Length; i++)
            {
                GraphicListColumn c = new GraphicListColumn();
                c.ColumnIndex = i;
                c.ColumnText = columns[i];
                c.PercentSize = 100F / columns.Length;
                lst.Columns.Add(c);
            }
            return lst;
        }

        private Button NewButton(string text, EventHandler click)
        {
            Button b = new Button();
            b.Text = text;
            b.AutoSize = true;
            b.FlatStyle = FlatStyle.Flat;
            b.ForeColor = Color.White;
            b.Click += click;
            pnlButtons.Controls.Add(b);
            return b;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            pnlButtons = new GraphicFlowPanel();
            pnlButtons.Dock = DockStyle.Top;
            pnlButtons.Height = 34;
            pnlButtons.BackColor = Color.Transparent;
            btnSave = NewButton(EditorResource.ButtonSave, delegate { Save(); });
            btnSaveAs = NewButton(EditorResource.ButtonSaveAs, delegate { SaveUs(); });
            btnUpload = NewButton(EditorResource.ButtonUpload, delegate
            {
                if ((!modified && originalTrack != null) || Save())
                    if (OnUpload != null) OnUpload(this, EventArgs.Empty);
            });
            btnImport = NewButton(EditorResource.ButtonImport, delegate
            {
                if (CheckSaved() && OnImport != null)
                    OnImport(this, EventArgs.Empty);
            });
            btnVideo = NewButton(EditorResource.ButtonLoadVideo, delegate { view.LoadVideo(); });
            btnExit = NewButton(EditorResource.ButtonExit, delegate
            {
                if (CheckSaved() && OnEditorExit != null)
                    OnEditorExit(this, EventArgs.Empty);
            });

            pointsMenu = new ContextMenuStrip();
            toolFunctions = new EditorToolFunctions();
            toolFunctions.Dock = DockStyle.Top;
            toolPoints = new EditorPointsMenu();
            toolPoints.Dock = DockStyle.Top;
            toolPoints.Visible = false;

            lstPoints = NewList("km", "m", "%");
            pointsPainter = new PointListPainter(lstPoints, null);
            lstInterest = NewList("");
            new GraphicRegionListPainter(lstInterest).ItemHeight = 80;
            lstVideo = NewList("km", "t");

            tabLists = new TabControl();
            tabLists.Dock = DockStyle.Fill;
            AddTab(EditorResource.ListAltitudePoints, lstPoints);
            AddTab(EditorResource.ListInterestPoints, lstInterest);
            AddTab(EditorResource.ListVideoPoints, lstVideo);

            pnlLeft = new Panel();
            pnlLeft.Dock = DockStyle.Left;
            pnlLeft.Width = 320;
            pnlLeft.Controls.Add(tabLists);
            pnlLeft.Controls.Add(toolPoints);
            pnlLeft.Controls.Add(toolFunctions);

            view = new TrackEditorView(this);
            view.Dock = DockStyle.Fill;

            Controls.Add(view);
            Controls.Add(pnlLeft);
            Controls.Add(pnlButtons);
            AutoScaleMode = AutoScaleMode.None;
            Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            BackColor = Color.FromArgb(85, 85, 85);
            Name = "TrackEditorEditControl";
            Size = new Size(867, 563);
            ResumeLayout(false);
        }

        private void AddTab(string title, Control c)
        {
            TabPage p = new TabPage(title);
            p.BackColor = Color.FromArgb(85, 85, 85);
            p.Controls.Add(c);
            tabLists.TabPages.Add(p);
        }
    }
}
