/*
 * Hosts a track menu and a track editor stacked on top of each other, both docked to fill this
 * control, and shows one or the other by changing their z-order and the editor's Active flag. The
 * editor is created on the first EditTrack call and then reused, so each member that reaches it
 * checks it for null first. The exited flag records whether the editor was closed, and Activate
 * reads it to decide which view to raise. Menu and editor events are re-raised as this control's
 * own events, with this control as sender and null arguments.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using Data.Track;
using SelraNia.UI.TrackEditorUI;
using SelraNia.UI.AppWizzards;


namespace SelraNia.UI.TrackEditorUI
{
    public class TrackEditorControl : GraphicControl
    {
        /// <summary>
        /// Stays null until EditTrack first runs and is reused after that.
        /// </summary>
        private TrackEditorEditControl editControl;
        private TrackEditorMenu editMenu;

           public event EventHandler OnImportClick = null;
           public event EventHandler OnVideoImportClick = null;
           public event EventHandler OnExit = null;

           /// <summary>
           /// Makes the main form come forward at most once per instance, on the first edit while
           /// the wizard setting is on.
           /// </summary>
           private bool wizzardVideoDisplayed = false;

        private System.ComponentModel.IContainer components = null;

        public bool EditActive
        {
            get
            {
                return  editControl != null && editControl.Active;
            }
        }

        /// <summary>
        /// Does nothing when no track has been edited yet, because the editor does not exist.
        /// </summary>
        public void ShowMenu()
        {
            if (editControl != null)
                editControl.CloseEdit();
        }

        public TrackEditorEditControl EditorControler
        {
            get { return editControl; }
        }

        public TrackEditorControl()
        {
            InitializeComponent();

            editMenu = new TrackEditorMenu();
            Controls.Add(editMenu);
            editMenu.Dock = DockStyle.Fill;
            editMenu.BringToFront();

            editMenu.OnNewTrackClick += editMenu_OnNewTrackClick;
            editMenu.OnImportClick += editMenu_OnImportClick;
            editMenu.OnVideoClick += editMenu_OnVideoClick;
        }

        void editMenu_OnVideoClick(object sender, EventArgs e)
        {
            if (OnVideoImportClick != null)
                OnVideoImportClick(this, null);
        }

        /// <summary>
        /// With no editor there is nothing to save, so the result counts as success.
        /// </summary>
        public bool SaveTrack()
        {
            return (editControl == null || editControl.Save());
        }

        public void SaveTrackUs()
        {
            if (editControl != null)
                editControl.SaveUs();
        }

        void editMenu_OnImportClick(object sender, EventArgs e)
        {
            if (OnImportClick != null)
                OnImportClick(this, null);
        }

        void editMenu_OnNewTrackClick(object sender, EventArgs e)
        {
            exited = false;
            EditTrack(null);
        }

        /// <summary>
        /// For example, after an import or exit has cleared the editor's track and set exited, the
        /// editor is pushed behind the menu and deactivated. In every case this control itself is
        /// brought to front.
        /// </summary>
        public void Activate()
        {
            if (editControl != null)
            {
                if (editControl.Track != null && !exited)
                {
                    editControl.BringToFront();
                    editControl.Active = true;
                }
                else
                {
                    editControl.SendToBack();
                    editControl.Active = false;
                }
            }
            BringToFront();
        }

        public Track EditedTrack
        {
            get
            {
                if (editControl == null)
                    return null;
                return editControl.OriginalTrack;
            }
        }

        public bool TrackModified
        {
            get 
            {
                if (editControl == null)
                    return false;
                return editControl.Modified; 
            }
        }

        public bool IgnoreCheckUpload
        {
            get
            {
                if (editControl == null)
                    return false;
                return editControl.IgnoreCheckUpload;
            }
            set
            {
                if (editControl == null)
                    return;
                editControl.IgnoreCheckUpload = value;
            }
        }

        /// <summary>
        /// A null track is accepted, and the editor is still brought forward as active.
        /// </summary>
        public void EditTrack(Track track)
        {
            // Handlers are attached only here, when the editor is first built, so repeated calls
            // do not subscribe them twice.
            if (editControl == null)
            {
                editControl = new TrackEditorEditControl();
                Controls.Add(editControl);
                editControl.Dock = DockStyle.Fill;
                editControl.BackColor = Color.FromArgb(85, 85, 85);
                

                editControl.OnExit += editControl_OnExit;
                editControl.OnEditorExit += editControl_OnEditorExit;
                editControl.OnImport += new EventHandler(editControl_OnImport);
                editControl.OnUpload += new EventHandler(editControl_OnUpload);
            }

            editControl.Track = track;
            exited = false;
            editControl.BringToFront();
            editControl.Active = true;
            BringToFront();

            if (!wizzardVideoDisplayed && AppWizzards.Settings.Default.ShowTrackEditor)
            {
                wizzardVideoDisplayed = true;

                Program.MainForm.BringToFront();
                Program.MainForm.Focus();
                Program.MainForm.Activate();
            }
        }

        /// <summary>
        /// Passes the editor's OriginalTrack, the same value EditedTrack returns.
        /// </summary>
        void editControl_OnUpload(object sender, EventArgs e)
        {
            if (OnUploadNow != null)
                OnUploadNow(editControl.OriginalTrack);
        }

        /// <summary>
        /// Applies the same reset as editControl_OnExit. It then reuses the menu's import handler,
        /// so OnImportClick listeners get the same event whether the import began in the menu or in
        /// the editor.
        /// </summary>
        void editControl_OnImport(object sender, EventArgs e)
        {
            exited = true;
            editControl.Track = null;
            editControl.SendToBack();
            editControl.Active = false;

            editMenu_OnImportClick(null, null);
        }

        /// <summary>
        /// Applies the same reset as editControl_OnExit but also raises OnExit. The plain OnExit
        /// from the editor only hides it and raises nothing.
        /// </summary>
        void editControl_OnEditorExit(object sender, EventArgs e)
        {
            exited = true;
            editControl.Track = null;
            editControl.SendToBack();
            editControl.Active = false;
            if (OnExit != null)
                OnExit(this, null);
        }
        
        void editControl_OnExit(object sender, EventArgs e)
        {
            exited = true;
            editControl.Track = null;
            editControl.SendToBack();
            editControl.Active = false;
        }

        /// <summary>
        /// Starts true, so Activate keeps an existing editor hidden until EditTrack or a new-track
        /// click clears it.
        /// </summary>
        private bool exited = true;

        public event TrackEvent OnUploadNow = null;

        /// <summary>
        /// Releases the designer container. The base call then disposes the control and its
        /// children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.BackColor = Color.FromArgb(85, 85, 85);
            this.Name = "TrackEditorControl";
            this.Size = new Size(867, 563);
            this.ResumeLayout(false);
        }
    }        
}
