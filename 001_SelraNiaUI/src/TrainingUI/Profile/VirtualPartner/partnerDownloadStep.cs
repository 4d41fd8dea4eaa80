/*
 * A wizard step control that offers two choices, download a partner or skip, each as a gold label
 * next to a button inside a framed image panel. Clicking a button raises onDownload or onSkip,
 * with this control as sender and null event args, so the host subscribes to these to move on.
 * SetManufacturer changes only the label wording, and NextStepTitle exposes the download button's
 * text. The constructor builds all child controls in InitializeComponent, so no member touches a
 * control before they exist.
 */
namespace SelraNia.UI.TrainingUI.Profile.VirtualPartner
{
    using SelraNia.UI.Panels;
    using Device;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class partnerDownloadStep : GraphicControl
    {
        /// <summary>
        /// Holds the onSkip subscribers and stays null until the first handler is added.
        /// </summary>
        private EventHandler skipHandler;
        private EventHandler downloadHandler;
        private IContainer components;
        private ImagePanel pnlMode;
        private GraphicLabel graphicLabel1;
        private GraphicPanel pnlRace;
        private GraphicLabel lbChoisePartner;
        private Button btnDownload;
        private GraphicPanel pnlTraining;
        private Button btnTraining2;
        private GraphicLabel lbChoiseSkip;

        public event EventHandler onSkip
        {
            // Locks on this instance so that concurrent add and remove calls cannot lose a
            // combined delegate.
            add
            {
                lock (this)
                {
                    this.skipHandler = (EventHandler)Delegate.Combine(this.skipHandler, value);
                }
            }
            remove
            {
                lock (this)
                {
                    this.skipHandler = (EventHandler)Delegate.Remove(this.skipHandler, value);
                }
            }
        }

        public event EventHandler onDownload
        {
            add
            {
                lock (this)
                {
                    this.downloadHandler = (EventHandler)Delegate.Combine(this.downloadHandler, value);
                }
            }
            remove
            {
                lock (this)
                {
                    this.downloadHandler = (EventHandler)Delegate.Remove(this.downloadHandler, value);
                }
            }
        }

        public partnerDownloadStep()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only sets the two choice labels. Any manufacturer other than TalroDor or Cyclus gets the
        /// Ergo wording.
        /// </summary>
        public void SetManufacturer(ManufacturerType m)
        {
            switch (m)
            {
                case ManufacturerType.TalroDor:
                    this.lbChoiseSkip.LabelText = Resource.SkipTalroDor;
                    this.lbChoisePartner.LabelText = Resource.ContiueTalroDor;
                    return;
                case ManufacturerType.Cyclus:
                    this.lbChoiseSkip.LabelText = Resource.SkipCyclus;
                    this.lbChoisePartner.LabelText = Resource.ContiueCyclus;
                    return;
                default:
                    this.lbChoiseSkip.LabelText = Resource.SkipErgo;
                    this.lbChoisePartner.LabelText = Resource.ContiueErgo;
                    return;
            }
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // The null check covers the case with no subscribers, and e is passed as null, so
            // handlers must not read it.
            if (this.downloadHandler != null)
            {
                this.downloadHandler(this, null);
            }
        }

        private void btnTraining2_Click(object sender, EventArgs e)
        {
            // Mirrors btnDownload_Click but raises onSkip.
            if (this.skipHandler != null)
            {
                this.skipHandler(this, null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it may still be null here.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(partnerDownloadStep));
            this.pnlMode = new SelraNia.UI.Panels.ImagePanel();
            this.graphicLabel1 = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlRace = new SelraNia.UI.Panels.GraphicPanel();
            this.btnDownload = new System.Windows.Forms.Button();
            this.lbChoisePartner = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlTraining = new SelraNia.UI.Panels.GraphicPanel();
            this.btnTraining2 = new System.Windows.Forms.Button();
            this.lbChoiseSkip = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlMode.SuspendLayout();
            this.pnlRace.SuspendLayout();
            this.pnlTraining.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.pnlMode, "pnlMode");
            this.pnlMode.Controls.Add(this.graphicLabel1);
            this.pnlMode.Controls.Add(this.pnlRace);
            this.pnlMode.Controls.Add(this.pnlTraining);
            this.pnlMode.ImageDown = null;
            this.pnlMode.ImageFill = (Image) manager.GetObject("pnlMode.ImageFill");
            this.pnlMode.ImageFillColor = Color.Transparent;
            this.pnlMode.ImageLeft = null;
            this.pnlMode.ImageLeftDownCorner = (Image) manager.GetObject("pnlMode.ImageLeftDownCorner");
            this.pnlMode.ImageLeftTopCorner = (Image) manager.GetObject("pnlMode.ImageLeftTopCorner");
            this.pnlMode.ImageRight = null;
            this.pnlMode.ImageRightDownCorner = (Image) manager.GetObject("pnlMode.ImageRightDownCorner");
            this.pnlMode.ImageRightTopCorner = (Image) manager.GetObject("pnlMode.ImageRightTopCorner");
            this.pnlMode.ImageTop = null;
            this.pnlMode.Name = "pnlMode";
            manager.ApplyResources(this.graphicLabel1, "graphicLabel1");
            this.graphicLabel1.BackColor = Color.Transparent;
            this.graphicLabel1.ForeColor = Color.White;
            this.graphicLabel1.HorizontalTextAligment = StringAlignment.Near;
            this.graphicLabel1.Name = "graphicLabel1";
            this.graphicLabel1.TextBackColor = Color.Black;
            this.graphicLabel1.TextBackColoring = true;
            this.graphicLabel1.TextBackDown = true;
            this.graphicLabel1.TextBackLeft = true;
            this.graphicLabel1.TextBackRight = true;
            this.graphicLabel1.TextBackTop = true;
            this.graphicLabel1.VerticalStringAligment = StringAlignment.Center;
            manager.ApplyResources(this.pnlRace, "pnlRace");
            this.pnlRace.Controls.Add(this.btnDownload);
            this.pnlRace.Controls.Add(this.lbChoisePartner);
            this.pnlRace.Name = "pnlRace";
            manager.ApplyResources(this.btnDownload, "btnDownload");
            this.btnDownload.BackColor = Color.WhiteSmoke;
            this.btnDownload.ForeColor = Color.Black;
            this.btnDownload.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.UseVisualStyleBackColor = false;
            this.btnDownload.Click += new EventHandler(this.btnDownload_Click);
            manager.ApplyResources(this.lbChoisePartner, "lbChoisePartner");
            this.lbChoisePartner.BackColor = Color.Transparent;
            this.lbChoisePartner.ForeColor = Color.Gold;
            this.lbChoisePartner.HorizontalTextAligment = StringAlignment.Center;
            this.lbChoisePartner.Name = "lbChoisePartner";
            this.lbChoisePartner.TextBackColor = Color.Black;
            this.lbChoisePartner.TextBackColoring = true;
            this.lbChoisePartner.TextBackDown = true;
            this.lbChoisePartner.TextBackLeft = true;
            this.lbChoisePartner.TextBackRight = true;
            this.lbChoisePartner.TextBackTop = true;
            this.lbChoisePartner.VerticalStringAligment = StringAlignment.Center;
            manager.ApplyResources(this.pnlTraining, "pnlTraining");
            this.pnlTraining.Controls.Add(this.btnTraining2);
            this.pnlTraining.Controls.Add(this.lbChoiseSkip);
            this.pnlTraining.Name = "pnlTraining";
            manager.ApplyResources(this.btnTraining2, "btnTraining2");
            this.btnTraining2.BackColor = Color.WhiteSmoke;
            this.btnTraining2.ForeColor = Color.Black;
            this.btnTraining2.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.btnTraining2.Name = "btnTraining2";
            this.btnTraining2.UseVisualStyleBackColor = false;
            this.btnTraining2.Click += new EventHandler(this.btnTraining2_Click);
            manager.ApplyResources(this.lbChoiseSkip, "lbChoiseSkip");
            this.lbChoiseSkip.BackColor = Color.Transparent;
            this.lbChoiseSkip.ForeColor = Color.Gold;
            this.lbChoiseSkip.HorizontalTextAligment = StringAlignment.Center;
            this.lbChoiseSkip.Name = "lbChoiseSkip";
            this.lbChoiseSkip.TextBackColor = Color.Black;
            this.lbChoiseSkip.TextBackColoring = true;
            this.lbChoiseSkip.TextBackDown = true;
            this.lbChoiseSkip.TextBackLeft = true;
            this.lbChoiseSkip.TextBackRight = true;
            this.lbChoiseSkip.TextBackTop = true;
            this.lbChoiseSkip.VerticalStringAligment = StringAlignment.Center;
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.BackColor = Color.Transparent;
            base.Controls.Add(this.pnlMode);
            base.Name = "partnerDownloadStep";
            this.pnlMode.ResumeLayout(false);
            this.pnlRace.ResumeLayout(false);
            this.pnlTraining.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        public string NextStepTitle
        {
            get
            {
                // Returns the resource-applied button text, which SetManufacturer does not change.
                return this.btnDownload.Text;
            }
        }
    }
}
