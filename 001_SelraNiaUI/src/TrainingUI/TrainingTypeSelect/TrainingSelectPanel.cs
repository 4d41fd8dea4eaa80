/*
 * A WinForms control that shows five training choices as tiles, each with a button, and turns a
 * button click into a matching public event for the hosting code to handle. Outside the Lite
 * distribution, the free-ride, FTP and net-training buttons first check subscription and licence
 * state. They may show a modal upgrade dialog instead of raising their event. The profile and
 * section buttons raise their events with no check. Each event is backed by a private delegate
 * field that the click handlers invoke directly, and InitializeComponent must run first so the
 * buttons exist and are wired to those handlers.
 */
namespace SelraNia.UI.TrainingUI.TrainingTypeSelect {
    using SelraNia.UI.ExpirationWarning.UpgradeDialog;
    using SelraNia.UI.Panels;
    using SelraNia.UI.TrainingUI.Profile;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// A GraphicControl that raises events only; it starts no training itself, and every event is
    /// sent with this panel as sender and null EventArgs.
    /// </summary>
    public class TrainingSelectPanel : GraphicControl {
        /// <summary>
        /// Backing delegates for the five public events. A null field means nobody is subscribed,
        /// which is why each click handler tests for null before invoking.
        /// </summary>
        private EventHandler onProfileTrainingEventHandler;
        private EventHandler onProfileNetTrainingEventHandler;
        private EventHandler onSectionTrainingEventHandler;
        private EventHandler onFTPTestEventHandler;
        private EventHandler onFreeRideEventHandler;
        private IContainer components;
        /// <summary>
        /// Root container added directly to this control; it holds the table panel that lays out
        /// the five tiles.
        /// </summary>
        protected ImagePanel pnlTabBody;
        private GraphicTablePanel graphicTablePanel1;
        private GraphicPanel pnlNetTraining;
        private GraphicPanel pnlProfileTraining;
        private GraphicPanel pnlSectionTraining;
        private GraphicPanel pnlImgBackCectionTraining;
        private GraphicPanel imgSectionTraining;
        private GraphicLabel lbTitSectionTraining;
        private Button btnSectionTraining;
        private GraphicLabel lbSectionTraining;
        private Button btnNetTraining;
        private GraphicLabel lbNetTraining;
        private GraphicPanel pnlImgBackNetTraining;
        private GraphicPanel imgNetTraining;
        private GraphicLabel lbTitNetTraining;
        private Button btnProfileTraining;
        private GraphicLabel lbProfileTraining;
        private GraphicPanel graphicPanel9;
        private GraphicPanel imgProfileTraining;
        private GraphicLabel lbTitleProfileTraining;
        private GraphicPanel pnlFTP;
        private Button btnFTP;
        private GraphicLabel lbFTP;
        private GraphicPanel graphicPanel5;
        private GraphicPanel imgFTP;
        private GraphicLabel lbTitFTP;
        private GraphicPanel pnlFreeRide;
        private Button btnFreeRide;
        private GraphicLabel lbFreeRide;
        private GraphicPanel graphicPanel2;
        private GraphicPanel imgFreeRide;
        private GraphicLabel lbTitFREERIDE;

        /// <summary>
        /// Lock-free subscribe. It reads the current delegate, builds a combined one, and swaps it
        /// in with CompareExchange only if the field still holds what was read. If another thread
        /// changed it in between, CompareExchange returns the newer delegate, the comparison fails,
        /// and the loop retries from it, so no concurrent subscription is lost.
        /// </summary>
        public event EventHandler onProfileTraining {
            add {
                EventHandler handler2;
                EventHandler onProfileTrainingEventHandler = this.onProfileTrainingEventHandler;
                do {
                    handler2 = onProfileTrainingEventHandler;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    onProfileTrainingEventHandler = Interlocked.CompareExchange<EventHandler>(ref this.onProfileTrainingEventHandler, handler3, handler2);
                }
                while (onProfileTrainingEventHandler != handler2);
            }
            // Same retry loop with Delegate.Remove. Removing a handler that was never added yields
            // the same delegate, so the swap succeeds and the loop ends after one pass.
            remove {
                EventHandler handler2;
                EventHandler onProfileTrainingEventHandler = this.onProfileTrainingEventHandler;
                do {
                    handler2 = onProfileTrainingEventHandler;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    onProfileTrainingEventHandler = Interlocked.CompareExchange<EventHandler>(ref this.onProfileTrainingEventHandler, handler3, handler2);
                }
                while (onProfileTrainingEventHandler != handler2);
            }
        }

        /// <summary>
        /// Same compare-and-swap add/remove pattern as onProfileTraining, over the net-training
        /// delegate.
        /// </summary>
        public event EventHandler onProfileNetTraining {
            add {
                EventHandler handler2;
                EventHandler onProfileNetTrainingEventHandler = this.onProfileNetTrainingEventHandler;
                do {
                    handler2 = onProfileNetTrainingEventHandler;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    onProfileNetTrainingEventHandler = Interlocked.CompareExchange<EventHandler>(ref this.onProfileNetTrainingEventHandler, handler3, handler2);
                }
                while (onProfileNetTrainingEventHandler != handler2);
            }
            remove {
                EventHandler handler2;
                EventHandler onProfileNetTrainingEventHandler = this.onProfileNetTrainingEventHandler;
                do {
                    handler2 = onProfileNetTrainingEventHandler;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    onProfileNetTrainingEventHandler = Interlocked.CompareExchange<EventHandler>(ref this.onProfileNetTrainingEventHandler, handler3, handler2);
                }
                while (onProfileNetTrainingEventHandler != handler2);
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern, over the section-training delegate.
        /// </summary>
        public event EventHandler onSectionTraining {
            add {
                EventHandler handler2;
                EventHandler onSectionTrainingEventHandler = this.onSectionTrainingEventHandler;
                do {
                    handler2 = onSectionTrainingEventHandler;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    onSectionTrainingEventHandler = Interlocked.CompareExchange<EventHandler>(ref this.onSectionTrainingEventHandler, handler3, handler2);
                }
                while (onSectionTrainingEventHandler != handler2);
            }
            remove {
                EventHandler handler2;
                EventHandler onSectionTrainingEventHandler = this.onSectionTrainingEventHandler;
                do {
                    handler2 = onSectionTrainingEventHandler;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    onSectionTrainingEventHandler = Interlocked.CompareExchange<EventHandler>(ref this.onSectionTrainingEventHandler, handler3, handler2);
                }
                while (onSectionTrainingEventHandler != handler2);
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern, over the FTP-test delegate.
        /// </summary>
        public event EventHandler onFTPTest {
            add {
                EventHandler handler2;
                EventHandler onFTPTestEventHandler = this.onFTPTestEventHandler;
                do {
                    handler2 = onFTPTestEventHandler;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    onFTPTestEventHandler = Interlocked.CompareExchange<EventHandler>(ref this.onFTPTestEventHandler, handler3, handler2);
                }
                while (onFTPTestEventHandler != handler2);
            }
            remove {
                EventHandler handler2;
                EventHandler onFTPTestEventHandler = this.onFTPTestEventHandler;
                do {
                    handler2 = onFTPTestEventHandler;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    onFTPTestEventHandler = Interlocked.CompareExchange<EventHandler>(ref this.onFTPTestEventHandler, handler3, handler2);
                }
                while (onFTPTestEventHandler != handler2);
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern, over the free-ride delegate.
        /// </summary>
        public event EventHandler onFreeRide {
            add {
                EventHandler handler2;
                EventHandler onFreeRideEventHandler = this.onFreeRideEventHandler;
                do {
                    handler2 = onFreeRideEventHandler;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    onFreeRideEventHandler = Interlocked.CompareExchange<EventHandler>(ref this.onFreeRideEventHandler, handler3, handler2);
                }
                while (onFreeRideEventHandler != handler2);
            }
            remove {
                EventHandler handler2;
                EventHandler onFreeRideEventHandler = this.onFreeRideEventHandler;
                do {
                    handler2 = onFreeRideEventHandler;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    onFreeRideEventHandler = Interlocked.CompareExchange<EventHandler>(ref this.onFreeRideEventHandler, handler3, handler2);
                }
                while (onFreeRideEventHandler != handler2);
            }
        }

        /// <summary>
        /// Controls must be built before anything touches them. The net-training tile is then made
        /// visible after the resources are applied, overriding whatever visibility they set.
        /// </summary>
        public TrainingSelectPanel() {
            this.InitializeComponent();
            this.pnlNetTraining.Visible = true;
        }

        /// <summary>
        /// Gate before raising onFreeRide. In the Lite distribution the check is skipped and the
        /// event always fires. Otherwise, with SubscriptionActive false and no licence info, flag
        /// is true and the upgrade dialog is shown instead. With SubscriptionActive false but
        /// IsExpiredAble true, flag is false and the event still fires.
        /// </summary>
        private void btnFreeRide_Click(object sender, EventArgs e) {
            if (Program.Distribution != ProgramDistribution.Lite) {
                // True when there is no licence info, or when the licence info reports that it is
                // not expirable.
                bool flag = (Program.NetControl.LicenceExpirationInfo == null) || !Program.NetControl.LicenceExpirationInfo.IsExpiredAble;
                if (!ProgramSettings.Default.SubscriptionActive && flag) {
                    // ShowDialog blocks until the dialog closes. The return then leaves onFreeRide
                    // unraised, and the three calls before it put the main form back in front with
                    // focus.
                    new frmUpgradeDialog().ShowDialog(Program.MainForm);
                    Program.MainForm.Focus();
                    Program.MainForm.BringToFront();
                    Program.MainForm.Activate();
                    return;
                }
            }
            // Without subscribers the click does nothing. Handlers receive null EventArgs and must
            // not dereference e.
            if (this.onFreeRideEventHandler != null) {
                this.onFreeRideEventHandler(this, null);
            }
        }

        /// <summary>
        /// Same subscription and licence gate as the free-ride button, guarding onFTPTest.
        /// </summary>
        private void btnFTP_Click(object sender, EventArgs e) {
            if (Program.Distribution != ProgramDistribution.Lite) {
                bool flag = (Program.NetControl.LicenceExpirationInfo == null) || !Program.NetControl.LicenceExpirationInfo.IsExpiredAble;
                if (!ProgramSettings.Default.SubscriptionActive && flag) {
                    new frmUpgradeDialog().ShowDialog(Program.MainForm);
                    Program.MainForm.Focus();
                    Program.MainForm.BringToFront();
                    Program.MainForm.Activate();
                    return;
                }
            }
            if (this.onFTPTestEventHandler != null) {
                this.onFTPTestEventHandler(this, null);
            }
        }

        /// <summary>
        /// Same gate again, guarding onProfileNetTraining.
        /// </summary>
        private void btnNetTraining_Click(object sender, EventArgs e) {
            if (Program.Distribution != ProgramDistribution.Lite) {
                bool flag = (Program.NetControl.LicenceExpirationInfo == null) || !Program.NetControl.LicenceExpirationInfo.IsExpiredAble;
                if (!ProgramSettings.Default.SubscriptionActive && flag) {
                    new frmUpgradeDialog().ShowDialog(Program.MainForm);
                    Program.MainForm.Focus();
                    Program.MainForm.BringToFront();
                    Program.MainForm.Activate();
                    return;
                }
            }
            if (this.onProfileNetTrainingEventHandler != null) {
                this.onProfileNetTrainingEventHandler(this, null);
            }
        }

        /// <summary>
        /// No subscription or licence check here; the event is raised whenever a handler is
        /// attached.
        /// </summary>
        private void btnProfileTraining_Click(object sender, EventArgs e) {
            ProgramDistribution distribution = Program.Distribution;
            if (this.onProfileTrainingEventHandler != null) {
                this.onProfileTrainingEventHandler(this, null);
            }
        }

        /// <summary>
        /// Raises onSectionTraining unconditionally, with null EventArgs.
        /// </summary>
        private void btnSectionTraining_Click(object sender, EventArgs e) {
            if (this.onSectionTrainingEventHandler != null) {
                this.onSectionTrainingEventHandler(this, null);
            }
        }

        protected override void Dispose(bool disposing) {
            // The components container is disposed only on an explicit Dispose call, not during
            // finalization, where other managed objects may already be gone.
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. It creates every control, suspends layout on all containers,
        /// applies per-control values from the resource manager keyed by name, wires each button's
        /// Click to its handler, then resumes layout without forcing an immediate pass. Each tile
        /// has the same shape: a button, a description label, an image inside a transparent backing
        /// panel, and a title label. The font is a fixed 10-pixel Arial with AutoScaleMode None, so
        /// sizes are not rescaled for the system DPI.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(TrainingSelectPanel));
            this.pnlTabBody = new SelraNia.UI.Panels.ImagePanel();
            this.graphicTablePanel1 = new SelraNia.UI.Panels.GraphicTablePanel();
            this.pnlFTP = new SelraNia.UI.Panels.GraphicPanel();
            this.btnFTP = new Button();
            this.lbFTP = new SelraNia.UI.Panels.GraphicLabel();
            this.graphicPanel5 = new SelraNia.UI.Panels.GraphicPanel();
            this.imgFTP = new SelraNia.UI.Panels.GraphicPanel();
            this.lbTitFTP = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlFreeRide = new SelraNia.UI.Panels.GraphicPanel();
            this.btnFreeRide = new Button();
            this.lbFreeRide = new SelraNia.UI.Panels.GraphicLabel();
            this.graphicPanel2 = new SelraNia.UI.Panels.GraphicPanel();
            this.imgFreeRide = new SelraNia.UI.Panels.GraphicPanel();
            this.lbTitFREERIDE = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlNetTraining = new SelraNia.UI.Panels.GraphicPanel();
            this.btnNetTraining = new Button();
            this.lbNetTraining = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlImgBackNetTraining = new SelraNia.UI.Panels.GraphicPanel();
            this.imgNetTraining = new SelraNia.UI.Panels.GraphicPanel();
            this.lbTitNetTraining = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlProfileTraining = new SelraNia.UI.Panels.GraphicPanel();
            this.btnProfileTraining = new Button();
            this.lbProfileTraining = new SelraNia.UI.Panels.GraphicLabel();
            this.graphicPanel9 = new SelraNia.UI.Panels.GraphicPanel();
            this.imgProfileTraining = new SelraNia.UI.Panels.GraphicPanel();
            this.lbTitleProfileTraining = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlSectionTraining = new SelraNia.UI.Panels.GraphicPanel();
            this.btnSectionTraining = new Button();
            this.lbSectionTraining = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlImgBackCectionTraining = new SelraNia.UI.Panels.GraphicPanel();
            this.imgSectionTraining = new SelraNia.UI.Panels.GraphicPanel();
            this.lbTitSectionTraining = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlTabBody.SuspendLayout();
            this.graphicTablePanel1.SuspendLayout();
            this.pnlFTP.SuspendLayout();
            this.graphicPanel5.SuspendLayout();
            this.pnlFreeRide.SuspendLayout();
            this.graphicPanel2.SuspendLayout();
            this.pnlNetTraining.SuspendLayout();
            this.pnlImgBackNetTraining.SuspendLayout();
            this.pnlProfileTraining.SuspendLayout();
            this.graphicPanel9.SuspendLayout();
            this.pnlSectionTraining.SuspendLayout();
            this.pnlImgBackCectionTraining.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.pnlTabBody, "pnlTabBody");
            this.pnlTabBody.Controls.Add(this.graphicTablePanel1);
            this.pnlTabBody.ImageDown = null;
            this.pnlTabBody.ImageFill = (Image) manager.GetObject("pnlTabBody.ImageFill");
            this.pnlTabBody.ImageFillColor = Color.Transparent;
            this.pnlTabBody.ImageLeft = null;
            this.pnlTabBody.ImageLeftDownCorner = (Image) manager.GetObject("pnlTabBody.ImageLeftDownCorner");
            this.pnlTabBody.ImageLeftTopCorner = (Image) manager.GetObject("pnlTabBody.ImageLeftTopCorner");
            this.pnlTabBody.ImageRight = null;
            this.pnlTabBody.ImageRightDownCorner = (Image) manager.GetObject("pnlTabBody.ImageRightDownCorner");
            this.pnlTabBody.ImageRightTopCorner = (Image) manager.GetObject("pnlTabBody.ImageRightTopCorner");
            this.pnlTabBody.ImageTop = null;
            this.pnlTabBody.Name = "pnlTabBody";
            this.pnlTabBody.TabStop = true;
            manager.ApplyResources(this.graphicTablePanel1, "graphicTablePanel1");
            this.graphicTablePanel1.Controls.Add(this.pnlFTP, 0, 1);
            this.graphicTablePanel1.Controls.Add(this.pnlFreeRide, 0, 1);
            this.graphicTablePanel1.Controls.Add(this.pnlNetTraining, 2, 0);
            this.graphicTablePanel1.Controls.Add(this.pnlProfileTraining, 1, 0);
            this.graphicTablePanel1.Controls.Add(this.pnlSectionTraining, 0, 0);
            this.graphicTablePanel1.Name = "graphicTablePanel1";
            manager.ApplyResources(this.pnlFTP, "pnlFTP");
            this.pnlFTP.Controls.Add(this.btnFTP);
            this.pnlFTP.Controls.Add(this.lbFTP);
            this.pnlFTP.Controls.Add(this.graphicPanel5);
            this.pnlFTP.Controls.Add(this.lbTitFTP);
            this.pnlFTP.Name = "pnlFTP";
            manager.ApplyResources(this.btnFTP, "btnFTP");
            this.btnFTP.BackColor = Color.WhiteSmoke;
            this.btnFTP.ForeColor = Color.Black;
            this.btnFTP.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.btnFTP.Name = "btnFTP";
            this.btnFTP.UseVisualStyleBackColor = false;
            this.btnFTP.Click += new EventHandler(this.btnFTP_Click);
            manager.ApplyResources(this.lbFTP, "lbFTP");
            this.lbFTP.ForeColor = Color.White;
            this.lbFTP.HorizontalTextAligment = StringAlignment.Near;
            this.lbFTP.Name = "lbFTP";
            this.lbFTP.TextBackColor = Color.Black;
            this.lbFTP.TextBackColoring = false;
            this.lbFTP.TextBackDown = true;
            this.lbFTP.TextBackLeft = true;
            this.lbFTP.TextBackRight = false;
            this.lbFTP.TextBackTop = false;
            this.lbFTP.VerticalStringAligment = StringAlignment.Near;
            manager.ApplyResources(this.graphicPanel5, "graphicPanel5");
            this.graphicPanel5.BackColor = Color.Transparent;
            this.graphicPanel5.Controls.Add(this.imgFTP);
            this.graphicPanel5.Name = "graphicPanel5";
            manager.ApplyResources(this.imgFTP, "imgFTP");
            this.imgFTP.Name = "imgFTP";
            manager.ApplyResources(this.lbTitFTP, "lbTitFTP");
            this.lbTitFTP.ForeColor = Color.White;
            this.lbTitFTP.HorizontalTextAligment = StringAlignment.Center;
            this.lbTitFTP.Name = "lbTitFTP";
            this.lbTitFTP.TextBackColor = Color.Black;
            this.lbTitFTP.TextBackColoring = false;
            this.lbTitFTP.TextBackDown = true;
            this.lbTitFTP.TextBackLeft = true;
            this.lbTitFTP.TextBackRight = false;
            this.lbTitFTP.TextBackTop = false;
            this.lbTitFTP.VerticalStringAligment = StringAlignment.Center;
            manager.ApplyResources(this.pnlFreeRide, "pnlFreeRide");
            this.pnlFreeRide.Controls.Add(this.btnFreeRide);
            this.pnlFreeRide.Controls.Add(this.lbFreeRide);
            this.pnlFreeRide.Controls.Add(this.graphicPanel2);
            this.pnlFreeRide.Controls.Add(this.lbTitFREERIDE);
            this.pnlFreeRide.Name = "pnlFreeRide";
            manager.ApplyResources(this.btnFreeRide, "btnFreeRide");
            this.btnFreeRide.BackColor = Color.WhiteSmoke;
            this.btnFreeRide.ForeColor = Color.Black;
            this.btnFreeRide.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.btnFreeRide.Name = "btnFreeRide";
            this.btnFreeRide.UseVisualStyleBackColor = false;
            this.btnFreeRide.Click += new EventHandler(this.btnFreeRide_Click);
            manager.ApplyResources(this.lbFreeRide, "lbFreeRide");
            this.lbFreeRide.ForeColor = Color.White;
            this.lbFreeRide.HorizontalTextAligment = StringAlignment.Near;
            this.lbFreeRide.Name = "lbFreeRide";
            this.lbFreeRide.TextBackColor = Color.Black;
            this.lbFreeRide.TextBackColoring = false;
            this.lbFreeRide.TextBackDown = true;
            this.lbFreeRide.TextBackLeft = true;
            this.lbFreeRide.TextBackRight = false;
            this.lbFreeRide.TextBackTop = false;
            this.lbFreeRide.VerticalStringAligment = StringAlignment.Near;
            manager.ApplyResources(this.graphicPanel2, "graphicPanel2");
            this.graphicPanel2.BackColor = Color.Transparent;
            this.graphicPanel2.Controls.Add(this.imgFreeRide);
            this.graphicPanel2.Name = "graphicPanel2";
            manager.ApplyResources(this.imgFreeRide, "imgFreeRide");
            this.imgFreeRide.Name = "imgFreeRide";
            manager.ApplyResources(this.lbTitFREERIDE, "lbTitFREERIDE");
            this.lbTitFREERIDE.ForeColor = Color.White;
            this.lbTitFREERIDE.HorizontalTextAligment = StringAlignment.Center;
            this.lbTitFREERIDE.Name = "lbTitFREERIDE";
            this.lbTitFREERIDE.TextBackColor = Color.Black;
            this.lbTitFREERIDE.TextBackColoring = false;
            this.lbTitFREERIDE.TextBackDown = true;
            this.lbTitFREERIDE.TextBackLeft = true;
            this.lbTitFREERIDE.TextBackRight = false;
            this.lbTitFREERIDE.TextBackTop = false;
            this.lbTitFREERIDE.VerticalStringAligment = StringAlignment.Center;
            manager.ApplyResources(this.pnlNetTraining, "pnlNetTraining");
            this.pnlNetTraining.Controls.Add(this.btnNetTraining);
            this.pnlNetTraining.Controls.Add(this.lbNetTraining);
            this.pnlNetTraining.Controls.Add(this.pnlImgBackNetTraining);
            this.pnlNetTraining.Controls.Add(this.lbTitNetTraining);
            this.pnlNetTraining.Name = "pnlNetTraining";
            manager.ApplyResources(this.btnNetTraining, "btnNetTraining");
            this.btnNetTraining.BackColor = Color.WhiteSmoke;
            this.btnNetTraining.ForeColor = Color.Black;
            this.btnNetTraining.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.btnNetTraining.Name = "btnNetTraining";
            this.btnNetTraining.UseVisualStyleBackColor = false;
            this.btnNetTraining.Click += new EventHandler(this.btnNetTraining_Click);
            manager.ApplyResources(this.lbNetTraining, "lbNetTraining");
            this.lbNetTraining.ForeColor = Color.White;
            this.lbNetTraining.HorizontalTextAligment = StringAlignment.Center;
            this.lbNetTraining.Name = "lbNetTraining";
            this.lbNetTraining.TextBackColor = Color.Black;
            this.lbNetTraining.TextBackColoring = false;
            this.lbNetTraining.TextBackDown = true;
            this.lbNetTraining.TextBackLeft = true;
            this.lbNetTraining.TextBackRight = false;
            this.lbNetTraining.TextBackTop = false;
            this.lbNetTraining.VerticalStringAligment = StringAlignment.Near;
            manager.ApplyResources(this.pnlImgBackNetTraining, "pnlImgBackNetTraining");
            this.pnlImgBackNetTraining.BackColor = Color.Transparent;
            this.pnlImgBackNetTraining.Controls.Add(this.imgNetTraining);
            this.pnlImgBackNetTraining.Name = "pnlImgBackNetTraining";
            manager.ApplyResources(this.imgNetTraining, "imgNetTraining");
            this.imgNetTraining.Name = "imgNetTraining";
            manager.ApplyResources(this.lbTitNetTraining, "lbTitNetTraining");
            this.lbTitNetTraining.ForeColor = Color.White;
            this.lbTitNetTraining.HorizontalTextAligment = StringAlignment.Center;
            this.lbTitNetTraining.Name = "lbTitNetTraining";
            this.lbTitNetTraining.TextBackColor = Color.Black;
            this.lbTitNetTraining.TextBackColoring = false;
            this.lbTitNetTraining.TextBackDown = true;
            this.lbTitNetTraining.TextBackLeft = true;
            this.lbTitNetTraining.TextBackRight = false;
            this.lbTitNetTraining.TextBackTop = false;
            this.lbTitNetTraining.VerticalStringAligment = StringAlignment.Center;
            manager.ApplyResources(this.pnlProfileTraining, "pnlProfileTraining");
            this.pnlProfileTraining.Controls.Add(this.btnProfileTraining);
            this.pnlProfileTraining.Controls.Add(this.lbProfileTraining);
            this.pnlProfileTraining.Controls.Add(this.graphicPanel9);
            this.pnlProfileTraining.Controls.Add(this.lbTitleProfileTraining);
            this.pnlProfileTraining.Name = "pnlProfileTraining";
            manager.ApplyResources(this.btnProfileTraining, "btnProfileTraining");
            this.btnProfileTraining.BackColor = Color.WhiteSmoke;
            this.btnProfileTraining.ForeColor = Color.Black;
            this.btnProfileTraining.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.btnProfileTraining.Name = "btnProfileTraining";
            this.btnProfileTraining.UseVisualStyleBackColor = false;
            this.btnProfileTraining.Click += new EventHandler(this.btnProfileTraining_Click);
            manager.ApplyResources(this.lbProfileTraining, "lbProfileTraining");
            this.lbProfileTraining.ForeColor = Color.White;
            this.lbProfileTraining.HorizontalTextAligment = StringAlignment.Center;
            this.lbProfileTraining.Name = "lbProfileTraining";
            this.lbProfileTraining.TextBackColor = Color.Black;
            this.lbProfileTraining.TextBackColoring = false;
            this.lbProfileTraining.TextBackDown = true;
            this.lbProfileTraining.TextBackLeft = true;
            this.lbProfileTraining.TextBackRight = false;
            this.lbProfileTraining.TextBackTop = false;
            this.lbProfileTraining.VerticalStringAligment = StringAlignment.Near;
            manager.ApplyResources(this.graphicPanel9, "graphicPanel9");
            this.graphicPanel9.BackColor = Color.Transparent;
            this.graphicPanel9.Controls.Add(this.imgProfileTraining);
            this.graphicPanel9.Name = "graphicPanel9";
            manager.ApplyResources(this.imgProfileTraining, "imgProfileTraining");
            this.imgProfileTraining.Name = "imgProfileTraining";
            manager.ApplyResources(this.lbTitleProfileTraining, "lbTitleProfileTraining");
            this.lbTitleProfileTraining.ForeColor = Color.White;
            this.lbTitleProfileTraining.HorizontalTextAligment = StringAlignment.Center;
            this.lbTitleProfileTraining.Name = "lbTitleProfileTraining";
            this.lbTitleProfileTraining.TextBackColor = Color.Black;
            this.lbTitleProfileTraining.TextBackColoring = false;
            this.lbTitleProfileTraining.TextBackDown = true;
            this.lbTitleProfileTraining.TextBackLeft = true;
            this.lbTitleProfileTraining.TextBackRight = false;
            this.lbTitleProfileTraining.TextBackTop = false;
            this.lbTitleProfileTraining.VerticalStringAligment = StringAlignment.Center;
            manager.ApplyResources(this.pnlSectionTraining, "pnlSectionTraining");
            this.pnlSectionTraining.Controls.Add(this.btnSectionTraining);
            this.pnlSectionTraining.Controls.Add(this.lbSectionTraining);
            this.pnlSectionTraining.Controls.Add(this.pnlImgBackCectionTraining);
            this.pnlSectionTraining.Controls.Add(this.lbTitSectionTraining);
            this.pnlSectionTraining.Name = "pnlSectionTraining";
            manager.ApplyResources(this.btnSectionTraining, "btnSectionTraining");
            this.btnSectionTraining.BackColor = Color.WhiteSmoke;
            this.btnSectionTraining.ForeColor = Color.Black;
            this.btnSectionTraining.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.btnSectionTraining.Name = "btnSectionTraining";
            this.btnSectionTraining.UseVisualStyleBackColor = false;
            this.btnSectionTraining.Click += new EventHandler(this.btnSectionTraining_Click);
            manager.ApplyResources(this.lbSectionTraining, "lbSectionTraining");
            this.lbSectionTraining.ForeColor = Color.White;
            this.lbSectionTraining.HorizontalTextAligment = StringAlignment.Center;
            this.lbSectionTraining.Name = "lbSectionTraining";
            this.lbSectionTraining.TextBackColor = Color.Black;
            this.lbSectionTraining.TextBackColoring = false;
            this.lbSectionTraining.TextBackDown = true;
            this.lbSectionTraining.TextBackLeft = true;
            this.lbSectionTraining.TextBackRight = false;
            this.lbSectionTraining.TextBackTop = false;
            this.lbSectionTraining.VerticalStringAligment = StringAlignment.Near;
            manager.ApplyResources(this.pnlImgBackCectionTraining, "pnlImgBackCectionTraining");
            this.pnlImgBackCectionTraining.BackColor = Color.Transparent;
            this.pnlImgBackCectionTraining.Controls.Add(this.imgSectionTraining);
            this.pnlImgBackCectionTraining.Name = "pnlImgBackCectionTraining";
            manager.ApplyResources(this.imgSectionTraining, "imgSectionTraining");
            this.imgSectionTraining.Name = "imgSectionTraining";
            manager.ApplyResources(this.lbTitSectionTraining, "lbTitSectionTraining");
            this.lbTitSectionTraining.ForeColor = Color.White;
            this.lbTitSectionTraining.HorizontalTextAligment = StringAlignment.Center;
            this.lbTitSectionTraining.Name = "lbTitSectionTraining";
            this.lbTitSectionTraining.TextBackColor = Color.Black;
            this.lbTitSectionTraining.TextBackColoring = false;
            this.lbTitSectionTraining.TextBackDown = true;
            this.lbTitSectionTraining.TextBackLeft = true;
            this.lbTitSectionTraining.TextBackRight = false;
            this.lbTitSectionTraining.TextBackTop = false;
            this.lbTitSectionTraining.VerticalStringAligment = StringAlignment.Center;
            manager.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.BackColor = Color.Transparent;
            base.Controls.Add(this.pnlTabBody);
            base.Name = "TrainingSelectPanel";
            this.pnlTabBody.ResumeLayout(false);
            this.graphicTablePanel1.ResumeLayout(false);
            this.pnlFTP.ResumeLayout(false);
            this.graphicPanel5.ResumeLayout(false);
            this.pnlFreeRide.ResumeLayout(false);
            this.graphicPanel2.ResumeLayout(false);
            this.pnlNetTraining.ResumeLayout(false);
            this.pnlImgBackNetTraining.ResumeLayout(false);
            this.pnlProfileTraining.ResumeLayout(false);
            this.graphicPanel9.ResumeLayout(false);
            this.pnlSectionTraining.ResumeLayout(false);
            this.pnlImgBackCectionTraining.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
