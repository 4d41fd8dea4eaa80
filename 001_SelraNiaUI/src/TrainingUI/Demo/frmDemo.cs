/*
 * Shows a modal offer dialog whose buttons store a choice in Result and close the form, so the
 * caller reads Result, and DemoTrack for a demo training, after ShowDialog returns. The demo
 * button first looks up the demo route locally and on the network; it may instead show an info
 * dialog, offer a download or report a running transfer, and the form then stays open. The web
 * button opens a language-specific page for the same route, and the three Dialog* properties fill
 * the labels on the gray panel.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;
using SelraNia.UI.Tracks.Download;
using NetSync;
using Data.Track;
using SelraNia.UI.Dialog;

namespace SelraNia.UI.TrainingUI.Demo
{
    /// <summary>
    /// Dialog nabízející demo trénink, koupi, aktivaci nebo prezentaci
    /// </summary>
    public class frmDemo : Form
    {
        #region AuxilliaryVariables

        /// <summary>
        /// Shared route id: looked up as a local GID and as a network ID in btnDemo_Click, and
        /// appended to the web page path in btnDemoWeb_Click.
        /// </summary>
        private const int DEMO_ROUTE_ID=1368;
        /// <summary>
        /// Set on every demo click, even when that click then returns early, so DemoTrack holds the
        /// last lookup and may be null.
        /// </summary>
        private Data.Track.Track track;

        #endregion

        #region UI Components

        private IContainer components = null;
        private GraphicPanel pnlFail;
        protected GraphicPanel imgHelp;
        protected System.Windows.Forms.Label lbTitle;
        protected System.Windows.Forms.Label lbText;
        protected System.Windows.Forms.Label lbHelp;
        private GraphicPanel pnlBuy;
        private Button btnBuy;
        private GraphicLabel lbBuy;
        private GraphicPanel pnlActivation;
        private Button btnActivation;
        private GraphicLabel lbActivation;
        private Button btnClose;
        private GraphicPanel pnlDemo;
        private Button btnDemo;
        private GraphicLabel lbDemo;
        private Button btnDemoWeb;
        private GraphicPanel pnlPresentation;
        private Button btnPresentation;
        private GraphicLabel lbPresentation;

        #endregion

        #region Construction

        /// <summary>
        /// Konstruktor
        /// Constructor
        /// </summary>
        public frmDemo()
            : base()
        {
            InitializeComponent();
            this.Icon = SelraNia.Resource.univetsystem3;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Stays None unless an offer button sets it, so closing through btnClose or the window
        /// frame reports None.
        /// </summary>
        public DemoDialogresult Result
        {
            get
            {
                return res;
            }
        }

        public Data.Track.Track DemoTrack
        {
            get
            {
                return track;
            }
        }

        public enum DemoDialogresult
        {
            /// <summary>
            /// Values after None continue implicitly, so DemoTraining is 2, Buy 3 and Interval 4;
            /// the presentation button reports Interval.
            /// </summary>
            Activation = 0, None = 1, DemoTraining, Buy, Interval
        }

        private DemoDialogresult res=DemoDialogresult.None;

        /// <summary>
        /// The fail panel's title, text and help: why the training did not start.
        /// </summary>
        public string DialogTitle
        {
            get { return this.lbTitle.Text; }
            set { this.lbTitle.Text = value; }
        }

        /// <summary>
        /// The setters write straight into the labels, so text set before ShowDialog is what the
        /// user sees.
        /// </summary>
        public string DialogText
        {
            get { return this.lbText.Text; }
            set { this.lbText.Text = value; }
        }

        public string DialogHelpText
        {
            get { return this.lbHelp.Text; }
            set { this.lbHelp.Text = value; }
        }

        #endregion

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnDemo_Click(object sender, EventArgs e)
        {
            // Both sources are queried before branching: a local track wins, and the network info
            // is needed only to start a download.
            track = Program.LocalTracks.GetTrackByGID(DEMO_ROUTE_ID);
            TrackNetInfo trinf = Program.InternetTracks.GetTrackByID(DEMO_ROUTE_ID);
            // Neither source knows the route, so only an info dialog is shown and the form stays
            // open with Result unchanged.
            if (trinf == null && track == null)
            {
                RENVEVIADialogInfo info = new RENVEVIADialogInfo();
                info.DialogTitle = Resource.TrackNoNetInfoTitle;
                info.Text = Resource.TrackNoNetInfoTitle;
                info.DialogText = Resource.TrackNoNetInfoText;
                info.DialogHelpText = Resource.TrackNoNetInfoHelp;
                info.ShowDialog(this);
                BringToFront();
                Activate();
                return;
            }

            if (track == null)
            {
                RENVEVIADialog dlg = new RENVEVIADialog();
                dlg.DialogTitle = Resource.TrackNotDownloadedTitle;
                dlg.Text = Resource.TrackNotDownloadedTitle;
                dlg.DialogText = Resource.TrackNotDownloadedText;
                dlg.DialogHelpText = Resource.TrackNotDownloadedHelp;
                dlg.DialogButtonsFormat = RENVEVIADialogButton.Yes | RENVEVIADialogButton.No | RENVEVIADialogButton.Cancel;
                dlg.ShowDialog(this);
                // Any answer other than Yes, including No and Cancel, returns without downloading.
                if (dlg.DialogResult != System.Windows.Forms.DialogResult.Yes)
                {
                    BringToFront();
                    Activate();
                    return;
                }

                // trinf is non-null here, because the case where both lookups are null returned
                // above. After the download dialog the method still returns without a result, so
                // the user must press the demo button again.
                frmDownloadTrack trdwn = new frmDownloadTrack(trinf);
                trdwn.ShowDialog(this);
                BringToFront();
                Activate();
                return;
            }

            NetTrackTransfareControl transfare = Program.NetTransfares.GetTrackTransfare(track);
            // A track with an unfinished transfer is not started; a null or completed transfer
            // lets the training go ahead.
            if (transfare != null && !transfare.IsCompleted)
            {
                RENVEVIADialogInfo info = new RENVEVIADialogInfo();
                info.DialogTitle = Resource.TrackDownloadingTitle;
                info.Text = Resource.TrackDownloadingTitle;
                // Progress is a fraction scaled to percent, so 0.42 becomes 42.0, and both sizes
                // are shown in human-readable form.
                info.DialogText = string.Format(Resource.TrackDownloadingText,
                    transfare.TransfareProgress * 100.0,
                    Data.Utils.FileSizeHuman(transfare.TransfaredSize),
                    Data.Utils.FileSizeHuman(transfare.TotalSize));
                info.DialogHelpText = Resource.TrackDownloadingHelp;
                info.ShowDialog(this);
                BringToFront();
                Activate();
                return;
            }

            // Reached only with a local track and no pending transfer; the caller then reads
            // DemoTrack.
            res = DemoDialogresult.DemoTraining;
            Close();
        }

        private void btnActivation_Click(object sender, EventArgs e)
        {
            res = DemoDialogresult.Activation;
            Close();
        }

        private void btnDemoWeb_Click(object sender, EventArgs e)
        {
            
            try
            {
                System.Diagnostics.Process dmo = new System.Diagnostics.Process();
                // Shell execution lets the system's default handler open a URL rather than an
                // executable.
                dmo.StartInfo.UseShellExecute = true;
                // The page path follows the two-letter UI language: cs and de have their own
                // paths, and every other language falls back to the en path.
                if (ProgramSettings.Default.LangCode.TwoLetterISOLanguageName.ToLower().CompareTo("cs") == 0)
                {
                    dmo.StartInfo.FileName = Program.EvriNiaURL+"/virtualni-trasy/detail/"+DEMO_ROUTE_ID.ToString();
                }
                else if (ProgramSettings.Default.LangCode.TwoLetterISOLanguageName.ToLower().CompareTo("de") == 0)
                {
                    dmo.StartInfo.FileName = Program.EvriNiaURL+"/de/virtuelle-strecken/detail/"+DEMO_ROUTE_ID.ToString();
                }
                else
                {
                    dmo.StartInfo.FileName = Program.EvriNiaURL+"/en/virtual-routes/detail/"+DEMO_ROUTE_ID.ToString();
                }
                dmo.Start();
            }
            catch (Exception ex)
            {
                // Failures are reported and swallowed; the form stays open and Result is not
                // changed.
                Program.ProgramError(ex);
            }
        }

        private void btnBuy_Click(object sender, EventArgs e)
        {
            res = DemoDialogresult.Buy;
            Close();
        }


        private void btnPresentation_Click(object sender, EventArgs e)
        {
            res = DemoDialogresult.Interval;
            Close();
        }

        #region Designer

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmDemo));
            this.pnlFail = new GraphicPanel();
            this.pnlPresentation = new GraphicPanel();
            this.btnPresentation = new Button();
            this.lbPresentation = new GraphicLabel();
            this.pnlDemo = new GraphicPanel();
            this.btnDemoWeb = new Button();
            this.btnDemo = new Button();
            this.lbDemo = new GraphicLabel();
            this.btnClose = new Button();
            this.pnlBuy = new GraphicPanel();
            this.btnBuy = new Button();
            this.lbBuy = new GraphicLabel();
            this.pnlActivation = new GraphicPanel();
            this.btnActivation = new Button();
            this.lbActivation = new GraphicLabel();
            this.imgHelp = new GraphicPanel();
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbText = new System.Windows.Forms.Label();
            this.lbHelp = new System.Windows.Forms.Label();
            this.pnlFail.SuspendLayout();
            this.pnlPresentation.SuspendLayout();
            this.pnlDemo.SuspendLayout();
            this.pnlBuy.SuspendLayout();
            this.pnlActivation.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlFail
            // 
            resources.ApplyResources(this.pnlFail, "pnlFail");
            this.pnlFail.BackColor = Color.Gray;
            this.pnlFail.Controls.Add(this.pnlPresentation);
            this.pnlFail.Controls.Add(this.pnlDemo);
            this.pnlFail.Controls.Add(this.btnClose);
            this.pnlFail.Controls.Add(this.pnlBuy);
            this.pnlFail.Controls.Add(this.pnlActivation);
            this.pnlFail.Controls.Add(this.imgHelp);
            this.pnlFail.Controls.Add(this.lbTitle);
            this.pnlFail.Controls.Add(this.lbText);
            this.pnlFail.Controls.Add(this.lbHelp);
            this.pnlFail.Name = "pnlFail";
            // 
            // pnlPresentation
            // 
            resources.ApplyResources(this.pnlPresentation, "pnlPresentation");
            this.pnlPresentation.Controls.Add(this.btnPresentation);
            this.pnlPresentation.Controls.Add(this.lbPresentation);
            this.pnlPresentation.Name = "pnlPresentation";
            // 
            // btnPresentation
            // 
            resources.ApplyResources(this.btnPresentation, "btnPresentation");
            this.btnPresentation.BackColor = Color.WhiteSmoke;
            this.btnPresentation.ForeColor = Color.Black;
            this.btnPresentation.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnPresentation.Name = "btnPresentation";
            this.btnPresentation.UseVisualStyleBackColor = false;
            this.btnPresentation.Click += new EventHandler(this.btnPresentation_Click);
            // 
            // lbPresentation
            // 
            resources.ApplyResources(this.lbPresentation, "lbPresentation");
            this.lbPresentation.BackColor = Color.Transparent;
            this.lbPresentation.ForeColor = Color.Gold;
            this.lbPresentation.HorizontalTextAligment = StringAlignment.Center;
            this.lbPresentation.Name = "lbPresentation";
            this.lbPresentation.TextBackColor = Color.Black;
            this.lbPresentation.TextBackColoring = true;
            this.lbPresentation.TextBackDown = true;
            this.lbPresentation.TextBackLeft = true;
            this.lbPresentation.TextBackRight = true;
            this.lbPresentation.TextBackTop = true;
            this.lbPresentation.VerticalStringAligment = StringAlignment.Center;
            // 
            // pnlDemo
            // 
            resources.ApplyResources(this.pnlDemo, "pnlDemo");
            this.pnlDemo.Controls.Add(this.btnDemoWeb);
            this.pnlDemo.Controls.Add(this.btnDemo);
            this.pnlDemo.Controls.Add(this.lbDemo);
            this.pnlDemo.Name = "pnlDemo";
            // 
            // btnDemoWeb
            // 
            resources.ApplyResources(this.btnDemoWeb, "btnDemoWeb");
            this.btnDemoWeb.BackColor = Color.WhiteSmoke;
            this.btnDemoWeb.ForeColor = Color.Black;
            this.btnDemoWeb.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnDemoWeb.Name = "btnDemoWeb";
            this.btnDemoWeb.UseVisualStyleBackColor = false;
            this.btnDemoWeb.Click += new EventHandler(this.btnDemoWeb_Click);
            // 
            // btnDemo
            // 
            resources.ApplyResources(this.btnDemo, "btnDemo");
            this.btnDemo.BackColor = Color.WhiteSmoke;
            this.btnDemo.ForeColor = Color.Black;
            this.btnDemo.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnDemo.Name = "btnDemo";
            this.btnDemo.UseVisualStyleBackColor = false;
            this.btnDemo.Click += new EventHandler(this.btnDemo_Click);
            // 
            // lbDemo
            // 
            resources.ApplyResources(this.lbDemo, "lbDemo");
            this.lbDemo.BackColor = Color.Transparent;
            this.lbDemo.ForeColor = Color.Gold;
            this.lbDemo.HorizontalTextAligment = StringAlignment.Center;
            this.lbDemo.Name = "lbDemo";
            this.lbDemo.TextBackColor = Color.Black;
            this.lbDemo.TextBackColoring = true;
            this.lbDemo.TextBackDown = true;
            this.lbDemo.TextBackLeft = true;
            this.lbDemo.TextBackRight = true;
            this.lbDemo.TextBackTop = true;
            this.lbDemo.VerticalStringAligment = StringAlignment.Center;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackColor = Color.WhiteSmoke;
            this.btnClose.ForeColor = Color.Black;
            this.btnClose.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // pnlBuy
            // 
            resources.ApplyResources(this.pnlBuy, "pnlBuy");
            this.pnlBuy.Controls.Add(this.btnBuy);
            this.pnlBuy.Controls.Add(this.lbBuy);
            this.pnlBuy.Name = "pnlBuy";
            // 
            // btnBuy
            // 
            resources.ApplyResources(this.btnBuy, "btnBuy");
            this.btnBuy.BackColor = Color.WhiteSmoke;
            this.btnBuy.ForeColor = Color.Black;
            this.btnBuy.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.UseVisualStyleBackColor = false;
            this.btnBuy.Click += new EventHandler(this.btnBuy_Click);
            // 
            // lbBuy
            // 
            resources.ApplyResources(this.lbBuy, "lbBuy");
            this.lbBuy.BackColor = Color.Transparent;
            this.lbBuy.ForeColor = Color.Gold;
            this.lbBuy.HorizontalTextAligment = StringAlignment.Center;
            this.lbBuy.Name = "lbBuy";
            this.lbBuy.TextBackColor = Color.Black;
            this.lbBuy.TextBackColoring = true;
            this.lbBuy.TextBackDown = true;
            this.lbBuy.TextBackLeft = true;
            this.lbBuy.TextBackRight = true;
            this.lbBuy.TextBackTop = true;
            this.lbBuy.VerticalStringAligment = StringAlignment.Center;
            // 
            // pnlActivation
            // 
            resources.ApplyResources(this.pnlActivation, "pnlActivation");
            this.pnlActivation.Controls.Add(this.btnActivation);
            this.pnlActivation.Controls.Add(this.lbActivation);
            this.pnlActivation.Name = "pnlActivation";
            // 
            // btnActivation
            // 
            resources.ApplyResources(this.btnActivation, "btnActivation");
            this.btnActivation.BackColor = Color.WhiteSmoke;
            this.btnActivation.ForeColor = Color.Black;
            this.btnActivation.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnActivation.Name = "btnActivation";
            this.btnActivation.UseVisualStyleBackColor = false;
            this.btnActivation.Click += new EventHandler(this.btnActivation_Click);
            // 
            // lbActivation
            // 
            resources.ApplyResources(this.lbActivation, "lbActivation");
            this.lbActivation.BackColor = Color.Transparent;
            this.lbActivation.ForeColor = Color.Gold;
            this.lbActivation.HorizontalTextAligment = StringAlignment.Center;
            this.lbActivation.Name = "lbActivation";
            this.lbActivation.TextBackColor = Color.Black;
            this.lbActivation.TextBackColoring = true;
            this.lbActivation.TextBackDown = true;
            this.lbActivation.TextBackLeft = true;
            this.lbActivation.TextBackRight = true;
            this.lbActivation.TextBackTop = true;
            this.lbActivation.VerticalStringAligment = StringAlignment.Center;
            // 
            // imgHelp
            // 
            resources.ApplyResources(this.imgHelp, "imgHelp");
            this.imgHelp.Name = "imgHelp";
            // 
            // lbTitle
            // 
            resources.ApplyResources(this.lbTitle, "lbTitle");
            this.lbTitle.ForeColor = Color.White;
            this.lbTitle.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbTitle.Name = "lbTitle";
            // 
            // lbText
            // 
            resources.ApplyResources(this.lbText, "lbText");
            this.lbText.ForeColor = Color.White;
            this.lbText.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbText.Name = "lbText";
            // 
            // lbHelp
            // 
            resources.ApplyResources(this.lbHelp, "lbHelp");
            this.lbHelp.ForeColor = Color.White;
            this.lbHelp.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbHelp.Name = "lbHelp";
            // 
            // frmDemo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Controls.Add(this.pnlFail);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDemo";
            this.pnlFail.ResumeLayout(false);
            this.pnlPresentation.ResumeLayout(false);
            this.pnlDemo.ResumeLayout(false);
            this.pnlBuy.ResumeLayout(false);
            this.pnlActivation.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
