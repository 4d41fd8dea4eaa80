/*
 * A save-progress window that runs on its own thread and fills its bar by comparing the current
 * length of a file with an expected size. ShowInDifferentThread stores the path and size in
 * statics, starts a thread with the caller's UI culture and polls until Init publishes the dialog.
 * Init creates the window handle first, so the caller can Invoke on the dialog as soon as it is
 * returned. While ShowDialog runs, the timer ticks on the dialog's thread, re-reads the file
 * length and resizes the slider. DisposeInDifferentThread runs Dispose on that thread and waits
 * until it is done.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace SelraNia.UI.Dialog
{
    public class RENVEVIADialogTrackSave : Form
    {
        #region Controls
        private System.ComponentModel.IContainer components = null;
        protected SelraNia.UI.Panels.ImagePanel pnlTabBody;
        private SelraNia.UI.Panels.ImagePanel pnlBack;
        private System.Windows.Forms.Panel slider;
        protected SelraNia.UI.Panels.GraphicPanel imgHelp;
        protected System.Windows.Forms.Label lbTitle;
        protected System.Windows.Forms.Label lbText;
        protected System.Windows.Forms.Label lbHelp;
        private System.Windows.Forms.Timer tmrSave;
       #endregion

        #region Public Properties
        /// <summary>
        /// Stays null until Init publishes the dialog; ShowInDifferentThread polls it.
        /// </summary>
        private static RENVEVIADialogTrackSave retDialog;
        /// <summary>
        /// Shared by all instances and read on every timer tick, so one save dialog at a time works
        /// from these values.
        /// </summary>
        private static string videoFile;
        private static long videoSize;
        #endregion

        public RENVEVIADialogTrackSave()
        {
            InitializeComponent();
        }

        #region Event
        private static void DisposeCall(object sender, EventArgs e)
        {
            ((RENVEVIADialogTrackSave)sender).Dispose();
        }
       #endregion

        private static void Init()
        {
            RENVEVIADialogTrackSave Dialog = new RENVEVIADialogTrackSave();
            Dialog.TopMost = true;
            // Create the window handle before publishing the dialog so Invoke works at once.
            IntPtr handle = Dialog.Handle;
            retDialog = Dialog;
            Dialog.ShowDialog();
        }

        public static void DisposeInDifferentThread(RENVEVIADialogTrackSave dialog)
        {
            dialog.Invoke(new EventHandler(DisposeCall), new object[] { dialog, null });
        }

        public static RENVEVIADialogTrackSave ShowInDifferentThread( string file, long size )
        {
            videoFile = file;
            videoSize = size;
            retDialog = null;
            Thread Tr = new System.Threading.Thread(Init);
            // Gives the new thread the caller's UI culture, so the resource lookups in
            // InitializeComponent pick the caller's language.
            Tr.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            Tr.Start();
            while (retDialog == null) Thread.Sleep(10);
            return retDialog;
        }

        /// <summary>
        /// Not clamped, and it truncates. For example, a pnlBack 204 pixels wide at 0.25 gives 50.
        /// </summary>
        private void SetProgress( float perc)
        {
            slider.Width= (int)((pnlBack.Width-4) * perc);
        }

        private void tmrSave_Tick( object sender, EventArgs e )
        {
            // With no path set, the bar keeps its current width.
            if (string.IsNullOrEmpty( videoFile )) return;
            FileInfo fi = new FileInfo(videoFile);
            if (fi.Exists)
            {
                // For example, 30,000,000 bytes written of an expected 120,000,000 gives 0.25.
                this.SetProgress((float)((double)fi.Length / (double)videoSize));
            }
            else 
            {
                // A file that does not exist yet shows an empty bar.
                this.SetProgress(0.0f);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() 
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( RENVEVIADialogTrackSave ) );
            this.pnlTabBody = new SelraNia.UI.Panels.ImagePanel();
            this.pnlBack = new SelraNia.UI.Panels.ImagePanel();
            this.slider = new System.Windows.Forms.Panel();
            this.imgHelp = new SelraNia.UI.Panels.GraphicPanel();
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbText = new System.Windows.Forms.Label();
            this.lbHelp = new System.Windows.Forms.Label();
            this.tmrSave = new System.Windows.Forms.Timer( this.components );
            this.pnlTabBody.SuspendLayout();
            this.pnlBack.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTabBody
            // 
            this.pnlTabBody.BackColor = System.Drawing.Color.Transparent;
            this.pnlTabBody.Controls.Add( this.pnlBack );
            this.pnlTabBody.Controls.Add( this.imgHelp );
            this.pnlTabBody.Controls.Add( this.lbTitle );
            this.pnlTabBody.Controls.Add( this.lbText );
            this.pnlTabBody.Controls.Add( this.lbHelp );
            resources.ApplyResources( this.pnlTabBody, "pnlTabBody" );
            this.pnlTabBody.ImageDown = null;
            this.pnlTabBody.ImageFill = ( (System.Drawing.Image)( resources.GetObject( "pnlTabBody.ImageFill" ) ) );
            this.pnlTabBody.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlTabBody.ImageLeft = null;
            this.pnlTabBody.ImageLeftDownCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlTabBody.ImageLeftDownCorner" ) ) );
            this.pnlTabBody.ImageLeftTopCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlTabBody.ImageLeftTopCorner" ) ) );
            this.pnlTabBody.ImageRight = null;
            this.pnlTabBody.ImageRightDownCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlTabBody.ImageRightDownCorner" ) ) );
            this.pnlTabBody.ImageRightTopCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlTabBody.ImageRightTopCorner" ) ) );
            this.pnlTabBody.ImageTop = null;
            this.pnlTabBody.Name = "pnlTabBody";
            // 
            // pnlBack
            // 
            resources.ApplyResources( this.pnlBack, "pnlBack" );
            this.pnlBack.Controls.Add( this.slider );
            this.pnlBack.ImageDown = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageDown" ) ) );
            this.pnlBack.ImageFill = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageFill" ) ) );
            this.pnlBack.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlBack.ImageLeft = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageLeft" ) ) );
            this.pnlBack.ImageLeftDownCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageLeftDownCorner" ) ) );
            this.pnlBack.ImageLeftTopCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageLeftTopCorner" ) ) );
            this.pnlBack.ImageRight = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageRight" ) ) );
            this.pnlBack.ImageRightDownCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageRightDownCorner" ) ) );
            this.pnlBack.ImageRightTopCorner = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageRightTopCorner" ) ) );
            this.pnlBack.ImageTop = ( (System.Drawing.Image)( resources.GetObject( "pnlBack.ImageTop" ) ) );
            this.pnlBack.Name = "pnlBack";
            // 
            // slider
            // 
            this.slider.BackColor = System.Drawing.Color.Firebrick;
            this.slider.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources( this.slider, "slider" );
            this.slider.Name = "slider";
            // 
            // imgHelp
            // 
            resources.ApplyResources( this.imgHelp, "imgHelp" );
            this.imgHelp.Name = "imgHelp";
            // 
            // lbTitle
            // 
            resources.ApplyResources( this.lbTitle, "lbTitle" );
            this.lbTitle.ForeColor = System.Drawing.Color.White;
            this.lbTitle.Name = "lbTitle";
            // 
            // lbText
            // 
            resources.ApplyResources( this.lbText, "lbText" );
            this.lbText.ForeColor = System.Drawing.Color.White;
            this.lbText.Name = "lbText";
            // 
            // lbHelp
            // 
            resources.ApplyResources( this.lbHelp, "lbHelp" );
            this.lbHelp.ForeColor = System.Drawing.Color.White;
            this.lbHelp.Name = "lbHelp";
            // 
            // tmrSave
            // 
            this.tmrSave.Enabled = true;
            this.tmrSave.Tick += new System.EventHandler( this.tmrSave_Tick );
            // 
            // RENVEVIADialogTrackSave
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = new System.Drawing.Font( "Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel );
            this.ControlBox = false;
            this.Controls.Add( this.pnlTabBody );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RENVEVIADialogTrackSave";
            this.ShowInTaskbar = false;
            this.pnlTabBody.ResumeLayout( false );
            this.pnlBack.ResumeLayout( false );
            this.ResumeLayout( false );

        }
        #endregion
    }
}
