/*
 * Builds the main window: a top row of buttons, a body panel that holds one docked screen at a
 * time, and a status line refreshed once a second. The constructor builds the controls, then lets
 * each area's Init method add its button and screen. ShowScreen puts a screen in front and
 * remembers the first screen shown as home. Certification results from Program.NetControl refresh
 * the status and warn once about an expired licence. On closing, the training part and then the
 * editor part may hold the window open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NetSync;
using SelraNia.UI.Dialog;

namespace SelraNia.UI
{
    /// <summary>
    /// The main window. The buttons in the top row open the program's screens, each docked in the
    /// body; the status line shows the connection to the web service and the transfers in
    /// progress. The screens of each area are joined in frmMain.&lt;Area&gt;.cs: each adds its button
    /// and screen in its Init method and may hold the window open in its Check...Close method.
    /// </summary>
    public partial class frmMain : Form
    {
        private FlowLayoutPanel pnlMenu;
        private Panel pnlBody;
        private StatusStrip statusBar;
        private ToolStripStatusLabel lbConnect;
        private ToolStripStatusLabel lbTransfare;
        private ToolStripStatusLabel lbLicence;
        private Timer tmrStatus;
        /// <summary>
        /// activeScreen is the screen last brought to front; CloseScreen clears it when that screen
        /// is closed.
        /// </summary>
        private Control activeScreen = null;
        /// <summary>
        /// homeScreen is set by the first ShowScreen call and is not changed after that.
        /// </summary>
        private Control homeScreen = null;
        /// <summary>
        /// Limits the expired-licence message to one showing for each window.
        /// </summary>
        private bool licenceWarned = false;

        public frmMain()
        {
            // This call must come first, because the Init methods add buttons to pnlMenu and the
            // status code uses the labels and timer created here.
            InitializeComponent();
            this.Icon = SelraNia.Resource.univetsystem3;
            this.Text = Application.ProductName;

            // Each Init appends its button to the flow panel, so the buttons appear in the order
            // of these calls.
            InitTraining();
            InitTracks();
            InitEditor();
            InitUsers();
            InitDevices();
            InitRecords();
            InitLicence();

            // Success and failure share one handler, which decides what to do from the sender's
            // state.
            Program.NetControl.CertificationSuccess += new NetSynchronizationAction(NetControl_CertificationFinished);
            Program.NetControl.CertificationFailed += new NetSynchronizationAction(NetControl_CertificationFinished);
            // The status is filled once now, so the labels are not empty during the second before
            // the timer's first tick.
            UpdateStatus();
            this.tmrStatus.Enabled = true;
        }

        partial void InitTraining();
        partial void InitTracks();
        partial void InitEditor();
        partial void InitUsers();
        partial void InitDevices();
        partial void InitRecords();
        partial void InitLicence();
        partial void ShowFirstRun();
        partial void CheckTrainingClose(ref bool cancel);
        partial void CheckEditorClose(ref bool cancel);

        /// <summary>
        /// Adds a button to the top row.
        /// </summary>
        private Button AddScreenButton(string text, EventHandler click)
        {
            Button btn = new Button();
            btn.AutoSize = true;
            btn.FlatStyle = FlatStyle.Flat;
            btn.ForeColor = Color.White;
            btn.Text = text;
            btn.Click += click;
            this.pnlMenu.Controls.Add(btn);
            return btn;
        }

        /// <summary>
        /// Shows a screen in the body, in front of the others.
        /// </summary>
        private void ShowScreen(Control screen)
        {
            // A screen is added to the body only once. Later calls only make it visible and bring
            // it to front, so it keeps its state between visits.
            if (!this.pnlBody.Controls.Contains(screen))
            {
                screen.Dock = DockStyle.Fill;
                this.pnlBody.Controls.Add(screen);
            }
            screen.Visible = true;
            screen.BringToFront();
            this.activeScreen = screen;
            // Only the very first screen shown becomes home.
            if (this.homeScreen == null)
                this.homeScreen = screen;
        }

        /// <summary>
        /// Back to the first screen of the window.
        /// </summary>
        private void ShowHome()
        {
            // Before any screen has been shown, this does nothing.
            if (this.homeScreen != null)
                ShowScreen(this.homeScreen);
        }

        /// <summary>
        /// Takes a screen out of the body and disposes of it.
        /// </summary>
        private void CloseScreen(Control screen)
        {
            if (screen == null)
                return;
            // The screen is taken out of the body and activeScreen is cleared before Dispose, so
            // neither keeps the disposed control.
            this.pnlBody.Controls.Remove(screen);
            if (this.activeScreen == screen)
                this.activeScreen = null;
            screen.Dispose();
        }

        private DialogResult ShowMessage(string title, string text, string help, RENVEVIADialogButton buttons)
        {
            // The dialog is disposed once it closes, and its result is returned to the caller.
            using (RENVEVIADialog dlg = new RENVEVIADialog())
            {
                dlg.DialogTitle = title;
                dlg.DialogText = text;
                dlg.DialogHelpText = help;
                dlg.DialogButtonsFormat = buttons;
                return dlg.ShowDialog(this);
            }
        }

        #region Status

        private void tmrStatus_Tick(object sender, EventArgs e)
        {
            UpdateStatus();
        }

        private void UpdateStatus()
        {
            this.lbConnect.Text = GetConnectStatus();
            this.lbTransfare.Text = GetTransfareStatus();

            // The remaining demo days are shown only when certified. Otherwise the label shows an
            // expired licence if there is one, and stays empty if not.
            if (Program.NetControl.Certificated && Program.NetControl.DemoFreeDays > 0)
                this.lbLicence.Text = Resource.DemoFreeDays + ": " + Program.NetControl.DemoFreeDays;
            else if (Program.NetControl.LicenceExpired)
                this.lbLicence.Text = Resource.DemoExpired;
            else
                this.lbLicence.Text = "";
        }

        /// <summary>
        /// The checks run in this order and the first true one wins. So a certified connection
        /// reads as finished even if a later flag is also set. When no flag is set, the text is the
        /// error message.
        /// </summary>
        internal static string GetConnectStatus()
        {
            NetSynchronization net = Program.NetControl;
            if (net.Certificated)
                return Resource.ConnectStatusFinished;
            if (net.Banned)
                return Resource.ConnectStatusBaned;
            if (net.LicenceExpired)
                return Resource.ConnectStatusLicenceExpired;
            if (net.ActivationFailed)
                return Resource.ConnectStatusBadLicence;
            if (net.CriticalUpdateNeed)
                return Resource.ConnectStatusUpdateNeed;
            if (net.OutOfService)
                return Resource.ConnectStatusOutOfService;
            if (net.CertificationInProgress)
                return Resource.ConnectStatusProgress;
            return Resource.ConnectStatusError;
        }

        private string GetTransfareStatus()
        {
            // Every record transfer counts as an upload, while track transfers are split by
            // direction.
            int recordsUp = Program.NetTransfares.RecordsTransfares.Length;
            int routesUp = 0;
            int routesDown = 0;
            foreach (NetTrackTransfareControl t in Program.NetTransfares.TracksTransfares)
            {
                if (t.Direction == TransfareDirection.download)
                    routesDown++;
                else
                    routesUp++;
            }

            string status = "";
            // Example: one record upload, no route uploads and two route downloads give the send
            // label with the record text, two spaces, then the download label with the route text.
            // With no transfers at all, the text is empty.
            if (recordsUp > 0 || routesUp > 0)
            {
                status = Resource.MnuTranfareProgressLabelSend + " ";
                if (recordsUp > 0 && routesUp > 0)
                    status += Resource.MnuTransfareProgressLabelValRouteAndRecord;
                else if (recordsUp > 0)
                    status += Resource.MnuTransfareProgressLabelValRecord;
                else
                    status += Resource.MnuTransfareProgressLabelValRoute;
            }
            if (routesDown > 0)
            {
                if (status.Length > 0)
                    status += "  ";
                status += Resource.MnuTranfareProgressLabelDownload + " " + Resource.MnuTransfareProgressLabelValRoute;
            }
            return status;
        }

        /// <summary>
        /// Once the certification has answered, an expired licence is told once.
        /// </summary>
        private void NetControl_CertificationFinished(NetSynchronization sender)
        {
            // When the event comes from another thread, the call is posted to the UI thread and
            // returns at once; the posted call does the rest of the work.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NetSynchronizationAction(NetControl_CertificationFinished), new object[] { sender });
                return;
            }
            UpdateStatus();
            // After the first warning, or when the licence is not expired, only the status refresh
            // happens.
            if (this.licenceWarned || !sender.LicenceExpired)
                return;
            this.licenceWarned = true;
            ShowMessage(Resource.LicenceExpireWarningTitle, Resource.LicenceExpireWarningText, Resource.LicenceExpireWarningHelp, RENVEVIADialogButton.OK);
        }

        #endregion

        /// <summary>
        /// At the first showing: the warnings of the Google Earth version, the first-run wizard at
        /// the program's first start and the warning of a start with no device searching on.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // An old Google Earth version shows the update text when an update version is known,
            // and the plain text otherwise. When the version is not old but not Updated, the
            // need-update message is shown.
            if (GESetup.GESetup.OldGoogleEathVersion)
            {
                if (!String.IsNullOrEmpty(GESetup.GESetup.UpdateVersion))
                    ShowMessage(Resource.GoogleLowVersionUpdateTitle, Resource.GoogleLowVersionUpdateText, Resource.GoogleLowVersionUpdateHelp, RENVEVIADialogButton.OK);
                else
                    ShowMessage(Resource.GoogleLowVersionTitle, Resource.GoogleLowVersionText, Resource.GoogleLowVersionHelp, RENVEVIADialogButton.OK);
            }
            else if (!GESetup.GESetup.Updated)
            {
                ShowMessage(Resource.GoogleNeedUpdateTitle, Resource.GoogleNeedUpdateText, Resource.GoogleNeedUpdateHelp, RENVEVIADialogButton.OK);
            }

            ShowFirstRun();

            // The message appears only when every device search setting listed here is off.
            if (!ProgramSettings.Default.DevFindTalroDor && !ProgramSettings.Default.DevFindANT && !ProgramSettings.Default.DevLowEnd
                && !ProgramSettings.Default.DevFindElnerio && !ProgramSettings.Default.DaltaniaFinding && !ProgramSettings.Default.Cyclus2Finding
                && !ProgramSettings.Default.AirStreemEnabled && !ProgramSettings.Default.EliteEnabled && !ProgramSettings.Default.ErgoLineFindEnabled)
            {
                ShowMessage(Resource.NoDeviceToFindTitle, Resource.NoDeviceToFindText, Resource.NoDeviceToFindHelp, RENVEVIADialogButton.OK);
            }
        }

        /// <summary>
        /// A running training or an edited route that is not saved asks before the window closes.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The editor is asked only when the training part did not cancel, so once training
            // holds the window the editor is not consulted.
            bool cancel = false;
            CheckTrainingClose(ref cancel);
            if (!cancel)
                CheckEditorClose(ref cancel);
            e.Cancel = cancel;
            // The status timer stops only when the close goes ahead; after a cancelled close it
            // keeps ticking.
            if (!cancel)
                this.tmrStatus.Enabled = false;
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.tmrStatus.Dispose();
                // Removing a new delegate for the same method and target detaches the handlers
                // added in the constructor, so later certification events no longer reach this
                // window.
                Program.NetControl.CertificationSuccess -= new NetSynchronizationAction(NetControl_CertificationFinished);
                Program.NetControl.CertificationFailed -= new NetSynchronizationAction(NetControl_CertificationFinished);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The body is added before the menu and the status strip. Docking lays out the later-added
        /// controls first, so the menu takes the top, the status strip the bottom, and the body
        /// fills the rest. The 1000 ms timer interval sets how often the status refreshes.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMenu = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.lbConnect = new System.Windows.Forms.ToolStripStatusLabel();
            this.lbTransfare = new System.Windows.Forms.ToolStripStatusLabel();
            this.lbLicence = new System.Windows.Forms.ToolStripStatusLabel();
            this.tmrStatus = new System.Windows.Forms.Timer();
            this.statusBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMenu
            // 
            this.pnlMenu.AutoSize = true;
            this.pnlMenu.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.pnlMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMenu.Name = "pnlMenu";
            this.pnlMenu.Padding = new System.Windows.Forms.Padding(4);
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.FromArgb(85, 85, 85);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Name = "pnlBody";
            // 
            // statusBar
            // 
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lbConnect, this.lbTransfare, this.lbLicence });
            this.statusBar.Name = "statusBar";
            // 
            // lbTransfare
            // 
            this.lbTransfare.Spring = true;
            this.lbTransfare.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tmrStatus
            // 
            this.tmrStatus.Interval = 1000;
            this.tmrStatus.Tick += new System.EventHandler(this.tmrStatus_Tick);
            // 
            // frmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(85, 85, 85);
            this.ClientSize = new System.Drawing.Size(1024, 700);
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlMenu);
            this.Controls.Add(this.statusBar);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
