using System.Drawing;
using SelraNia.UI.Panels;
using SelraNia.UI.Tracks.LocalDetail.GraphicBoxes;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.DeviceSelect.JouleBox
{
    partial class TalroDorJouleConnecting
    {
        /// <summary> 
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">true se le risorse gestite devono essere eliminate, altrimenti false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione componenti

        /// <summary> 
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TalroDorJouleConnecting));
            this.lbConnecting = new SelraNia.UI.Panels.GraphicLabel();
            this.imgBack = new SelraNia.UI.Panels.ImagePanel();
            this.imgBle = new System.Windows.Forms.PictureBox();
            this.imgAnt = new System.Windows.Forms.PictureBox();
            this.cmbSelectDifferent = new System.Windows.Forms.ComboBox();
            this.chkStatus = new SelraNia.UI.Tracks.LocalDetail.GraphicBoxes.GraphicBoxCheck();
            this.imgBack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgBle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgAnt)).BeginInit();
            this.SuspendLayout();
            // 
            // lbConnecting
            // 
            resources.ApplyResources(this.lbConnecting, "lbConnecting");
            this.lbConnecting.BackColor = System.Drawing.Color.Transparent;
            this.lbConnecting.ForeColor = System.Drawing.Color.White;
            this.lbConnecting.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbConnecting.Name = "lbConnecting";
            this.lbConnecting.TextBackColor = System.Drawing.Color.Black;
            this.lbConnecting.TextBackColoring = true;
            this.lbConnecting.TextBackDown = true;
            this.lbConnecting.TextBackLeft = true;
            this.lbConnecting.TextBackRight = true;
            this.lbConnecting.TextBackTop = true;
            this.lbConnecting.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // imgBack
            // 
            resources.ApplyResources(this.imgBack, "imgBack");
            this.imgBack.BackColor = System.Drawing.Color.Transparent;
            this.imgBack.Controls.Add(this.imgBle);
            this.imgBack.Controls.Add(this.imgAnt);
            this.imgBack.ImageDown = null;
            this.imgBack.ImageFill = null;
            this.imgBack.ImageFillColor = System.Drawing.Color.LightGray;
            this.imgBack.ImageLeft = null;
            this.imgBack.ImageLeftDownCorner = null;
            this.imgBack.ImageLeftTopCorner = null;
            this.imgBack.ImageRight = null;
            this.imgBack.ImageRightDownCorner = null;
            this.imgBack.ImageRightTopCorner = null;
            this.imgBack.ImageTop = null;
            this.imgBack.Name = "imgBack";
            // 
            // imgBle
            // 
            resources.ApplyResources(this.imgBle, "imgBle");
            this.imgBle.BackColor = System.Drawing.Color.Transparent;
            this.imgBle.Name = "imgBle";
            this.imgBle.TabStop = false;
            // 
            // imgAnt
            // 
            resources.ApplyResources(this.imgAnt, "imgAnt");
            this.imgAnt.BackColor = System.Drawing.Color.Transparent;
            this.imgAnt.Name = "imgAnt";
            this.imgAnt.TabStop = false;
            // 
            // cmbSelectDifferent
            // 
            resources.ApplyResources(this.cmbSelectDifferent, "cmbSelectDifferent");
            this.cmbSelectDifferent.FormattingEnabled = true;
            this.cmbSelectDifferent.Name = "cmbSelectDifferent";
            // 
            // chkStatus
            // 
            resources.ApplyResources(this.chkStatus, "chkStatus");
            this.chkStatus.CheckValue = false;
            this.chkStatus.ImageDown = ((System.Drawing.Image)(resources.GetObject("chkStatus.ImageDown")));
            this.chkStatus.ImageFill = ((System.Drawing.Image)(resources.GetObject("chkStatus.ImageFill")));
            this.chkStatus.ImageFillColor = System.Drawing.Color.Transparent;
            this.chkStatus.ImageLeft = ((System.Drawing.Image)(resources.GetObject("chkStatus.ImageLeft")));
            this.chkStatus.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("chkStatus.ImageLeftDownCorner")));
            this.chkStatus.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("chkStatus.ImageLeftTopCorner")));
            this.chkStatus.ImageRight = ((System.Drawing.Image)(resources.GetObject("chkStatus.ImageRight")));
            this.chkStatus.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("chkStatus.ImageRightDownCorner")));
            this.chkStatus.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("chkStatus.ImageRightTopCorner")));
            this.chkStatus.ImageTop = ((System.Drawing.Image)(resources.GetObject("chkStatus.ImageTop")));
            this.chkStatus.Name = "chkStatus";
            // 
            // TalroDorJouleConnecting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.imgBack);
            this.Controls.Add(this.cmbSelectDifferent);
            this.Controls.Add(this.chkStatus);
            this.Controls.Add(this.lbConnecting);
            this.Name = "TalroDorJouleConnecting";
            this.imgBack.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgBle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgAnt)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private GraphicLabel lbConnecting;
        private GraphicBoxCheck chkStatus;
        private ImagePanel imgBack;
        private PictureBox imgBle;
        private PictureBox imgAnt;
        private ComboBox cmbSelectDifferent;
    }
}
