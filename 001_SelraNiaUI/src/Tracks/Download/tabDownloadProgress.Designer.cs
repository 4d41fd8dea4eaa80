namespace SelraNia.UI.Tracks.Download
{
    public partial class tabDownloadProgress : GraphicControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbCloseDesc;
        private SelraNia.UI.Panels.GraphicLabel lbDataStatus;
        private SelraNia.UI.Panels.GraphicLabel lbPerc;
        private SelraNia.UI.Panels.ImagePanel pnlProgress;
        private System.Windows.Forms.Panel slider;
        private System.Windows.Forms.Label lbDownloadStatusResult;
        private System.Windows.Forms.Button btnClose;
        private SelraNia.UI.Panels.GraphicLabel lbTitle;
        private SelraNia.UI.Panels.GraphicPanel pnlLineFilters;
        private SelraNia.UI.Panels.GraphicPanel imgHelp;
        private System.Windows.Forms.Label lbHelp;
        private SelraNia.UI.Dialog.WaitSlider waitSlider;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(tabDownloadProgress));
            this.lbCloseDesc = new System.Windows.Forms.Label();
            this.lbDataStatus = new SelraNia.UI.Panels.GraphicLabel();
            this.lbPerc = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlProgress = new SelraNia.UI.Panels.ImagePanel();
            this.slider = new System.Windows.Forms.Panel();
            this.lbDownloadStatusResult = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.lbTitle = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlLineFilters = new SelraNia.UI.Panels.GraphicPanel();
            this.imgHelp = new SelraNia.UI.Panels.GraphicPanel();
            this.lbHelp = new System.Windows.Forms.Label();
            this.waitSlider = new SelraNia.UI.Dialog.WaitSlider();
            this.pnlProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbCloseDesc
            // 
            resources.ApplyResources(this.lbCloseDesc, "lbCloseDesc");
            this.lbCloseDesc.BackColor = System.Drawing.Color.Transparent;
            this.lbCloseDesc.ForeColor = System.Drawing.Color.White;
            this.lbCloseDesc.Name = "lbCloseDesc";
            // 
            // lbDataStatus
            // 
            resources.ApplyResources(this.lbDataStatus, "lbDataStatus");
            this.lbDataStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbDataStatus.ForeColor = System.Drawing.Color.White;
            this.lbDataStatus.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbDataStatus.Name = "lbDataStatus";
            this.lbDataStatus.TextBackColor = System.Drawing.Color.Black;
            this.lbDataStatus.TextBackColoring = true;
            this.lbDataStatus.TextBackDown = true;
            this.lbDataStatus.TextBackLeft = true;
            this.lbDataStatus.TextBackRight = true;
            this.lbDataStatus.TextBackTop = true;
            this.lbDataStatus.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbPerc
            // 
            resources.ApplyResources(this.lbPerc, "lbPerc");
            this.lbPerc.BackColor = System.Drawing.Color.Transparent;
            this.lbPerc.ForeColor = System.Drawing.Color.White;
            this.lbPerc.HorizontalTextAligment = System.Drawing.StringAlignment.Far;
            this.lbPerc.Name = "lbPerc";
            this.lbPerc.TextBackColor = System.Drawing.Color.Black;
            this.lbPerc.TextBackColoring = true;
            this.lbPerc.TextBackDown = true;
            this.lbPerc.TextBackLeft = true;
            this.lbPerc.TextBackRight = true;
            this.lbPerc.TextBackTop = true;
            this.lbPerc.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlProgress
            // 
            resources.ApplyResources(this.pnlProgress, "pnlProgress");
            this.pnlProgress.Controls.Add(this.slider);
            this.pnlProgress.ImageDown = ((System.Drawing.Image)(resources.GetObject("pnlProgress.ImageDown")));
            this.pnlProgress.ImageFill = ((System.Drawing.Image)(resources.GetObject("pnlProgress.ImageFill")));
            this.pnlProgress.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlProgress.ImageLeft = ((System.Drawing.Image)(resources.GetObject("pnlProgress.ImageLeft")));
            this.pnlProgress.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlProgress.ImageLeftDownCorner")));
            this.pnlProgress.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlProgress.ImageLeftTopCorner")));
            this.pnlProgress.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlProgress.ImageRight")));
            this.pnlProgress.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlProgress.ImageRightDownCorner")));
            this.pnlProgress.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlProgress.ImageRightTopCorner")));
            this.pnlProgress.ImageTop = ((System.Drawing.Image)(resources.GetObject("pnlProgress.ImageTop")));
            this.pnlProgress.Name = "pnlProgress";
            // 
            // slider
            // 
            resources.ApplyResources(this.slider, "slider");
            this.slider.BackColor = System.Drawing.Color.Firebrick;
            this.slider.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.slider.Name = "slider";
            // 
            // lbDownloadStatusResult
            // 
            resources.ApplyResources(this.lbDownloadStatusResult, "lbDownloadStatusResult");
            this.lbDownloadStatusResult.BackColor = System.Drawing.Color.Transparent;
            this.lbDownloadStatusResult.ForeColor = System.Drawing.Color.White;
            this.lbDownloadStatusResult.Name = "lbDownloadStatusResult";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnClose.ForeColor = System.Drawing.Color.Black;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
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
            this.lbTitle.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // pnlLineFilters
            // 
            resources.ApplyResources(this.pnlLineFilters, "pnlLineFilters");
            this.pnlLineFilters.Name = "pnlLineFilters";
            // 
            // imgHelp
            // 
            resources.ApplyResources(this.imgHelp, "imgHelp");
            this.imgHelp.BackColor = System.Drawing.Color.Transparent;
            this.imgHelp.Name = "imgHelp";
            // 
            // lbHelp
            // 
            resources.ApplyResources(this.lbHelp, "lbHelp");
            this.lbHelp.BackColor = System.Drawing.Color.Transparent;
            this.lbHelp.ForeColor = System.Drawing.Color.White;
            this.lbHelp.Name = "lbHelp";
            // 
            // waitSlider
            // 
            resources.ApplyResources(this.waitSlider, "waitSlider");
            this.waitSlider.Name = "waitSlider";
            this.waitSlider.WaitProgress = true;
            // 
            // tabDownloadProgress
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = new System.Drawing.Font("Arial", 10.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.BackColor = System.Drawing.Color.FromArgb(200, 63, 63, 63);
            this.Controls.Add(this.waitSlider);
            this.Controls.Add(this.lbCloseDesc);
            this.Controls.Add(this.lbDataStatus);
            this.Controls.Add(this.lbPerc);
            this.Controls.Add(this.pnlProgress);
            this.Controls.Add(this.lbDownloadStatusResult);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.pnlLineFilters);
            this.Controls.Add(this.imgHelp);
            this.Controls.Add(this.lbHelp);
            this.Name = "tabDownloadProgress";
            this.pnlProgress.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
