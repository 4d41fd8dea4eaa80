/*
 * A passive waiting screen shown during a download: a framed panel holding a help label, a gold
 * status label and a WaitSlider. It exposes no events or methods beyond construction and disposal.
 */
namespace SelraNia.UI.TrainingUI.Profile.VirtualPartner
{
    using SelraNia.UI.Dialog;
    using SelraNia.UI.Panels;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class partnerDownloadingStep : GraphicControl
    {
        private IContainer components;
        private ImagePanel pnlMode;
        private GraphicLabel lbDownloadingHelp;
        private GraphicPanel pnlRace;
        private GraphicLabel lbDownloading;
        private WaitSlider slider;

        public partnerDownloadingStep()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(partnerDownloadingStep));
            this.pnlMode = new SelraNia.UI.Panels.ImagePanel();
            this.lbDownloadingHelp = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlRace = new SelraNia.UI.Panels.GraphicPanel();
            this.slider = new SelraNia.UI.Dialog.WaitSlider();
            this.lbDownloading = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlMode.SuspendLayout();
            this.pnlRace.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.pnlMode, "pnlMode");
            this.pnlMode.Controls.Add(this.lbDownloadingHelp);
            this.pnlMode.Controls.Add(this.pnlRace);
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
            manager.ApplyResources(this.lbDownloadingHelp, "lbDownloadingHelp");
            this.lbDownloadingHelp.BackColor = Color.Transparent;
            this.lbDownloadingHelp.ForeColor = Color.White;
            this.lbDownloadingHelp.HorizontalTextAligment = StringAlignment.Near;
            this.lbDownloadingHelp.Name = "lbDownloadingHelp";
            this.lbDownloadingHelp.TextBackColor = Color.Black;
            this.lbDownloadingHelp.TextBackColoring = true;
            this.lbDownloadingHelp.TextBackDown = true;
            this.lbDownloadingHelp.TextBackLeft = true;
            this.lbDownloadingHelp.TextBackRight = true;
            this.lbDownloadingHelp.TextBackTop = true;
            this.lbDownloadingHelp.VerticalStringAligment = StringAlignment.Center;
            manager.ApplyResources(this.pnlRace, "pnlRace");
            this.pnlRace.Controls.Add(this.slider);
            this.pnlRace.Controls.Add(this.lbDownloading);
            this.pnlRace.Name = "pnlRace";
            manager.ApplyResources(this.slider, "slider");
            this.slider.Name = "slider";
            this.slider.WaitProgress = true;
            manager.ApplyResources(this.lbDownloading, "lbDownloading");
            this.lbDownloading.BackColor = Color.Transparent;
            this.lbDownloading.ForeColor = Color.Gold;
            this.lbDownloading.HorizontalTextAligment = StringAlignment.Center;
            this.lbDownloading.Name = "lbDownloading";
            this.lbDownloading.TextBackColor = Color.Black;
            this.lbDownloading.TextBackColoring = true;
            this.lbDownloading.TextBackDown = true;
            this.lbDownloading.TextBackLeft = true;
            this.lbDownloading.TextBackRight = true;
            this.lbDownloading.TextBackTop = true;
            this.lbDownloading.VerticalStringAligment = StringAlignment.Center;
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.BackColor = Color.Transparent;
            base.Controls.Add(this.pnlMode);
            base.Name = "partnerDownloadingStep";
            this.pnlMode.ResumeLayout(false);
            this.pnlRace.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
