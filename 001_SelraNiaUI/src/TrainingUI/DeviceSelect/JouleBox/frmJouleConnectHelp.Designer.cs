using System;
using SelraNia.UI.Panels;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.DeviceSelect.JouleBox
{
    partial class frmJouleConnectHelp
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">true se le risorse gestite devono essere eliminate, altrimenti false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmJouleConnectHelp));
            this.btnNext = new System.Windows.Forms.Button();
            this.tmrCheck = new System.Windows.Forms.Timer(this.components);
            this.pnlTabBody = new SelraNia.UI.Panels.ImagePanel();
            this.button1 = new System.Windows.Forms.Button();
            this.lbJouleHelp = new SelraNia.UI.Panels.GraphicLabel();
            this.lbMultiremoteHelp = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlTabBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnNext.ForeColor = System.Drawing.Color.Black;
            this.btnNext.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // tmrCheck
            // 
            this.tmrCheck.Tick += new System.EventHandler(this.tmrCheck_Tick);
            // 
            // pnlTabBody
            // 
            resources.ApplyResources(this.pnlTabBody, "pnlTabBody");
            this.pnlTabBody.BackColor = System.Drawing.Color.Transparent;
            this.pnlTabBody.Controls.Add(this.button1);
            this.pnlTabBody.Controls.Add(this.lbJouleHelp);
            this.pnlTabBody.Controls.Add(this.lbMultiremoteHelp);
            this.pnlTabBody.Controls.Add(this.btnNext);
            this.pnlTabBody.ImageDown = null;
            this.pnlTabBody.ImageFill = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageFill")));
            this.pnlTabBody.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlTabBody.ImageLeft = null;
            this.pnlTabBody.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageLeftDownCorner")));
            this.pnlTabBody.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageLeftTopCorner")));
            this.pnlTabBody.ImageRight = null;
            this.pnlTabBody.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageRightDownCorner")));
            this.pnlTabBody.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageRightTopCorner")));
            this.pnlTabBody.ImageTop = null;
            this.pnlTabBody.Name = "pnlTabBody";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.button1.ForeColor = System.Drawing.Color.Black;
            this.button1.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lbJouleHelp
            // 
            resources.ApplyResources(this.lbJouleHelp, "lbJouleHelp");
            this.lbJouleHelp.BackColor = System.Drawing.Color.Transparent;
            this.lbJouleHelp.ForeColor = System.Drawing.Color.White;
            this.lbJouleHelp.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbJouleHelp.Name = "lbJouleHelp";
            this.lbJouleHelp.TextBackColor = System.Drawing.Color.Black;
            this.lbJouleHelp.TextBackColoring = true;
            this.lbJouleHelp.TextBackDown = true;
            this.lbJouleHelp.TextBackLeft = true;
            this.lbJouleHelp.TextBackRight = true;
            this.lbJouleHelp.TextBackTop = true;
            this.lbJouleHelp.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbMultiremoteHelp
            // 
            resources.ApplyResources(this.lbMultiremoteHelp, "lbMultiremoteHelp");
            this.lbMultiremoteHelp.BackColor = System.Drawing.Color.Transparent;
            this.lbMultiremoteHelp.ForeColor = System.Drawing.Color.White;
            this.lbMultiremoteHelp.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbMultiremoteHelp.Name = "lbMultiremoteHelp";
            this.lbMultiremoteHelp.TextBackColor = System.Drawing.Color.Black;
            this.lbMultiremoteHelp.TextBackColoring = true;
            this.lbMultiremoteHelp.TextBackDown = true;
            this.lbMultiremoteHelp.TextBackLeft = true;
            this.lbMultiremoteHelp.TextBackRight = true;
            this.lbMultiremoteHelp.TextBackTop = true;
            this.lbMultiremoteHelp.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // frmJouleConnectHelp
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlTabBody);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmJouleConnectHelp";
            this.pnlTabBody.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Button btnNext;
        private Timer tmrCheck;
        protected ImagePanel pnlTabBody;
        private GraphicLabel lbJouleHelp;
        private GraphicLabel lbMultiremoteHelp;
        private Button button1;
    }
}
