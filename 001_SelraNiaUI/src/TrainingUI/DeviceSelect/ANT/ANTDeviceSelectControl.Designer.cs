namespace SelraNia.UI.TrainingUI.DeviceSelect.ANT
{
    public partial class ANTDeviceSelectControl
    {
        /// Required designer variable.
        System.ComponentModel.IContainer components;

        /// Clean up any resources being used.
        /// true if managed resources should be disposed; otherwise, false.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ANTDeviceSelectControl));
			this.graphicTablePanel1 = new SelraNia.UI.Panels.GraphicTablePanel();
			this.graphicPanel4 = new SelraNia.UI.Panels.GraphicPanel();
			this.label7 = new System.Windows.Forms.Label();
			this.graphicLabel4 = new SelraNia.UI.Panels.GraphicLabel();
			this.label6 = new System.Windows.Forms.Label();
			this.graphicLabel2 = new SelraNia.UI.Panels.GraphicLabel();
			this.pnlJouleBack = new SelraNia.UI.Panels.GraphicPanel();
			this.lbJouleDesc = new SelraNia.UI.Panels.GraphicLabel();
			this.label5 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.chkJouleNotUse = new SelraNia.UI.FilterPanel.FilterTrackPanel();
			this.graphicPanel3 = new SelraNia.UI.Panels.GraphicPanel();
			this.pnlRuBack = new SelraNia.UI.Panels.GraphicPanel();
			this.lbWatDesc = new SelraNia.UI.Panels.GraphicLabel();
			this.label2 = new System.Windows.Forms.Label();
			this.graphicPanel5 = new SelraNia.UI.Panels.GraphicPanel();
			this.chkHrmNotUse = new SelraNia.UI.FilterPanel.FilterTrackPanel();
			this.pnlHrmBack = new SelraNia.UI.Panels.GraphicPanel();
			this.graphicLabel1 = new SelraNia.UI.Panels.GraphicLabel();
			this.label3 = new System.Windows.Forms.Label();
			this.graphicPanel7 = new SelraNia.UI.Panels.GraphicPanel();
			this.chkCadNotUse = new SelraNia.UI.FilterPanel.FilterTrackPanel();
			this.pnlCadBack = new SelraNia.UI.Panels.GraphicPanel();
			this.graphicLabel3 = new SelraNia.UI.Panels.GraphicLabel();
			this.label4 = new System.Windows.Forms.Label();
			this.btnEnd = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.lbHelp = new System.Windows.Forms.Label();
			this.lbANTStatus = new SelraNia.UI.Panels.GraphicLabel();
			this.graphicPanel6 = new SelraNia.UI.Panels.GraphicPanel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lbBLEStatus = new SelraNia.UI.Panels.GraphicLabel();
			this.tmrBLE = new System.Windows.Forms.Timer(this.components);
			this.button1 = new System.Windows.Forms.Button();
			this.pnlBody.SuspendLayout();
			this.pnlContent.SuspendLayout();
			this.pnlDown.SuspendLayout();
			this.graphicTablePanel1.SuspendLayout();
			this.graphicPanel4.SuspendLayout();
			this.graphicPanel3.SuspendLayout();
			this.graphicPanel5.SuspendLayout();
			this.graphicPanel7.SuspendLayout();
			this.graphicPanel6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlBody
			// 
			resources.ApplyResources(this.pnlBody, "pnlBody");
			// 
			// pnlContent
			// 
			resources.ApplyResources(this.pnlContent, "pnlContent");
			this.pnlContent.Controls.Add(this.graphicTablePanel1);
			this.pnlContent.Controls.Add(this.graphicPanel6);
			// 
			// pnlWizzardNavigation
			// 
			resources.ApplyResources(this.pnlWizzardNavigation, "pnlWizzardNavigation");
			// 
			// pnlDown
			// 
			resources.ApplyResources(this.pnlDown, "pnlDown");
			this.pnlDown.Controls.Add(this.button1);
			this.pnlDown.Controls.Add(this.lbHelp);
			this.pnlDown.Controls.Add(this.btnEnd);
			this.pnlDown.Controls.Add(this.btnBack);
			this.pnlDown.Controls.Add(this.btnNext);
			this.pnlDown.Controls.SetChildIndex(this.imgHelp, 0);
			this.pnlDown.Controls.SetChildIndex(this.btnNext, 0);
			this.pnlDown.Controls.SetChildIndex(this.btnBack, 0);
			this.pnlDown.Controls.SetChildIndex(this.btnEnd, 0);
			this.pnlDown.Controls.SetChildIndex(this.lbHelp, 0);
			this.pnlDown.Controls.SetChildIndex(this.button1, 0);
			// 
			// imgHelp
			// 
			resources.ApplyResources(this.imgHelp, "imgHelp");
			// 
			// graphicTablePanel1
			// 
			resources.ApplyResources(this.graphicTablePanel1, "graphicTablePanel1");
			this.graphicTablePanel1.Controls.Add(this.graphicPanel4, 0, 0);
			this.graphicTablePanel1.Controls.Add(this.graphicPanel3, 0, 1);
			this.graphicTablePanel1.Controls.Add(this.graphicPanel5, 0, 2);
			this.graphicTablePanel1.Controls.Add(this.graphicPanel7, 0, 3);
			this.graphicTablePanel1.Name = "graphicTablePanel1";
			// 
			// graphicPanel4
			// 
			resources.ApplyResources(this.graphicPanel4, "graphicPanel4");
			this.graphicPanel4.Controls.Add(this.label7);
			this.graphicPanel4.Controls.Add(this.graphicLabel4);
			this.graphicPanel4.Controls.Add(this.label6);
			this.graphicPanel4.Controls.Add(this.graphicLabel2);
			this.graphicPanel4.Controls.Add(this.pnlJouleBack);
			this.graphicPanel4.Controls.Add(this.lbJouleDesc);
			this.graphicPanel4.Controls.Add(this.label5);
			this.graphicPanel4.Controls.Add(this.label1);
			this.graphicPanel4.Controls.Add(this.chkJouleNotUse);
			this.graphicPanel4.Name = "graphicPanel4";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.ForeColor = System.Drawing.Color.White;
			this.label7.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label7.Name = "label7";
			// 
			// graphicLabel4
			// 
			resources.ApplyResources(this.graphicLabel4, "graphicLabel4");
			this.graphicLabel4.BackColor = System.Drawing.Color.Transparent;
			this.graphicLabel4.ForeColor = System.Drawing.Color.Gold;
			this.graphicLabel4.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
			this.graphicLabel4.Name = "graphicLabel4";
			this.graphicLabel4.TextBackColor = System.Drawing.Color.Black;
			this.graphicLabel4.TextBackColoring = true;
			this.graphicLabel4.TextBackDown = true;
			this.graphicLabel4.TextBackLeft = true;
			this.graphicLabel4.TextBackRight = true;
			this.graphicLabel4.TextBackTop = true;
			this.graphicLabel4.VerticalStringAligment = System.Drawing.StringAlignment.Center;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.ForeColor = System.Drawing.Color.White;
			this.label6.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label6.Name = "label6";
			// 
			// graphicLabel2
			// 
			resources.ApplyResources(this.graphicLabel2, "graphicLabel2");
			this.graphicLabel2.BackColor = System.Drawing.Color.Transparent;
			this.graphicLabel2.ForeColor = System.Drawing.Color.Gold;
			this.graphicLabel2.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
			this.graphicLabel2.Name = "graphicLabel2";
			this.graphicLabel2.TextBackColor = System.Drawing.Color.Black;
			this.graphicLabel2.TextBackColoring = true;
			this.graphicLabel2.TextBackDown = true;
			this.graphicLabel2.TextBackLeft = true;
			this.graphicLabel2.TextBackRight = true;
			this.graphicLabel2.TextBackTop = true;
			this.graphicLabel2.VerticalStringAligment = System.Drawing.StringAlignment.Center;
			// 
			// pnlJouleBack
			// 
			resources.ApplyResources(this.pnlJouleBack, "pnlJouleBack");
			this.pnlJouleBack.Name = "pnlJouleBack";
			// 
			// lbJouleDesc
			// 
			resources.ApplyResources(this.lbJouleDesc, "lbJouleDesc");
			this.lbJouleDesc.BackColor = System.Drawing.Color.Transparent;
			this.lbJouleDesc.ForeColor = System.Drawing.Color.Gold;
			this.lbJouleDesc.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
			this.lbJouleDesc.Name = "lbJouleDesc";
			this.lbJouleDesc.TextBackColor = System.Drawing.Color.Black;
			this.lbJouleDesc.TextBackColoring = true;
			this.lbJouleDesc.TextBackDown = true;
			this.lbJouleDesc.TextBackLeft = true;
			this.lbJouleDesc.TextBackRight = true;
			this.lbJouleDesc.TextBackTop = true;
			this.lbJouleDesc.VerticalStringAligment = System.Drawing.StringAlignment.Center;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.ForeColor = System.Drawing.Color.White;
			this.label5.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label5.Name = "label5";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label1.Name = "label1";
			// 
			// chkJouleNotUse
			// 
			resources.ApplyResources(this.chkJouleNotUse, "chkJouleNotUse");
			this.chkJouleNotUse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(139)))), ((int)(((byte)(136)))), ((int)(((byte)(136)))));
			this.chkJouleNotUse.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.chkJouleNotUse.Checked = true;
			this.chkJouleNotUse.ForeColor = System.Drawing.Color.White;
			this.chkJouleNotUse.Name = "chkJouleNotUse";
			// 
			// graphicPanel3
			// 
			resources.ApplyResources(this.graphicPanel3, "graphicPanel3");
			this.graphicPanel3.Controls.Add(this.pnlRuBack);
			this.graphicPanel3.Controls.Add(this.lbWatDesc);
			this.graphicPanel3.Controls.Add(this.label2);
			this.graphicPanel3.Name = "graphicPanel3";
			// 
			// pnlRuBack
			// 
			resources.ApplyResources(this.pnlRuBack, "pnlRuBack");
			this.pnlRuBack.Name = "pnlRuBack";
			// 
			// lbWatDesc
			// 
			resources.ApplyResources(this.lbWatDesc, "lbWatDesc");
			this.lbWatDesc.BackColor = System.Drawing.Color.Transparent;
			this.lbWatDesc.ForeColor = System.Drawing.Color.Gold;
			this.lbWatDesc.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
			this.lbWatDesc.Name = "lbWatDesc";
			this.lbWatDesc.TextBackColor = System.Drawing.Color.Black;
			this.lbWatDesc.TextBackColoring = true;
			this.lbWatDesc.TextBackDown = true;
			this.lbWatDesc.TextBackLeft = true;
			this.lbWatDesc.TextBackRight = true;
			this.lbWatDesc.TextBackTop = true;
			this.lbWatDesc.VerticalStringAligment = System.Drawing.StringAlignment.Center;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label2.Name = "label2";
			// 
			// graphicPanel5
			// 
			resources.ApplyResources(this.graphicPanel5, "graphicPanel5");
			this.graphicPanel5.Controls.Add(this.chkHrmNotUse);
			this.graphicPanel5.Controls.Add(this.pnlHrmBack);
			this.graphicPanel5.Controls.Add(this.graphicLabel1);
			this.graphicPanel5.Controls.Add(this.label3);
			this.graphicPanel5.Name = "graphicPanel5";
			// 
			// chkHrmNotUse
			// 
			resources.ApplyResources(this.chkHrmNotUse, "chkHrmNotUse");
			this.chkHrmNotUse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(139)))), ((int)(((byte)(136)))), ((int)(((byte)(136)))));
			this.chkHrmNotUse.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.chkHrmNotUse.Checked = true;
			this.chkHrmNotUse.ForeColor = System.Drawing.Color.White;
			this.chkHrmNotUse.Name = "chkHrmNotUse";
			this.chkHrmNotUse.CheckedChange += new System.EventHandler(this.chkHrmNotUse_CheckedChange);
			// 
			// pnlHrmBack
			// 
			resources.ApplyResources(this.pnlHrmBack, "pnlHrmBack");
			this.pnlHrmBack.Name = "pnlHrmBack";
			// 
			// graphicLabel1
			// 
			resources.ApplyResources(this.graphicLabel1, "graphicLabel1");
			this.graphicLabel1.BackColor = System.Drawing.Color.Transparent;
			this.graphicLabel1.ForeColor = System.Drawing.Color.Gold;
			this.graphicLabel1.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
			this.graphicLabel1.Name = "graphicLabel1";
			this.graphicLabel1.TextBackColor = System.Drawing.Color.Black;
			this.graphicLabel1.TextBackColoring = true;
			this.graphicLabel1.TextBackDown = true;
			this.graphicLabel1.TextBackLeft = true;
			this.graphicLabel1.TextBackRight = true;
			this.graphicLabel1.TextBackTop = true;
			this.graphicLabel1.VerticalStringAligment = System.Drawing.StringAlignment.Center;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.ForeColor = System.Drawing.Color.White;
			this.label3.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label3.Name = "label3";
			// 
			// graphicPanel7
			// 
			resources.ApplyResources(this.graphicPanel7, "graphicPanel7");
			this.graphicPanel7.Controls.Add(this.chkCadNotUse);
			this.graphicPanel7.Controls.Add(this.pnlCadBack);
			this.graphicPanel7.Controls.Add(this.graphicLabel3);
			this.graphicPanel7.Controls.Add(this.label4);
			this.graphicPanel7.Name = "graphicPanel7";
			// 
			// chkCadNotUse
			// 
			resources.ApplyResources(this.chkCadNotUse, "chkCadNotUse");
			this.chkCadNotUse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(139)))), ((int)(((byte)(136)))), ((int)(((byte)(136)))));
			this.chkCadNotUse.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.chkCadNotUse.Checked = true;
			this.chkCadNotUse.ForeColor = System.Drawing.Color.White;
			this.chkCadNotUse.Name = "chkCadNotUse";
			this.chkCadNotUse.CheckedChange += new System.EventHandler(this.chkCadNotUse_CheckedChange);
			// 
			// pnlCadBack
			// 
			resources.ApplyResources(this.pnlCadBack, "pnlCadBack");
			this.pnlCadBack.Name = "pnlCadBack";
			// 
			// graphicLabel3
			// 
			resources.ApplyResources(this.graphicLabel3, "graphicLabel3");
			this.graphicLabel3.BackColor = System.Drawing.Color.Transparent;
			this.graphicLabel3.ForeColor = System.Drawing.Color.Gold;
			this.graphicLabel3.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
			this.graphicLabel3.Name = "graphicLabel3";
			this.graphicLabel3.TextBackColor = System.Drawing.Color.Black;
			this.graphicLabel3.TextBackColoring = true;
			this.graphicLabel3.TextBackDown = true;
			this.graphicLabel3.TextBackLeft = true;
			this.graphicLabel3.TextBackRight = true;
			this.graphicLabel3.TextBackTop = true;
			this.graphicLabel3.VerticalStringAligment = System.Drawing.StringAlignment.Center;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.ForeColor = System.Drawing.Color.White;
			this.label4.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.label4.Name = "label4";
			// 
			// btnEnd
			// 
			resources.ApplyResources(this.btnEnd, "btnEnd");
			this.btnEnd.BackColor = System.Drawing.Color.WhiteSmoke;
			this.btnEnd.ForeColor = System.Drawing.Color.Black;
			this.btnEnd.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.btnEnd.Name = "btnEnd";
			this.btnEnd.UseVisualStyleBackColor = false;
			this.btnEnd.Click += new System.EventHandler(this.btnEnd_Click);
			// 
			// btnBack
			// 
			resources.ApplyResources(this.btnBack, "btnBack");
			this.btnBack.BackColor = System.Drawing.Color.WhiteSmoke;
			this.btnBack.ForeColor = System.Drawing.Color.Black;
			this.btnBack.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.btnBack.Name = "btnBack";
			this.btnBack.UseVisualStyleBackColor = false;
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnNext
			// 
			resources.ApplyResources(this.btnNext, "btnNext");
			this.btnNext.BackColor = System.Drawing.Color.WhiteSmoke;
			this.btnNext.ForeColor = System.Drawing.Color.Black;
			this.btnNext.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.btnNext.Name = "btnNext";
			this.btnNext.UseVisualStyleBackColor = false;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// lbHelp
			// 
			resources.ApplyResources(this.lbHelp, "lbHelp");
			this.lbHelp.ForeColor = System.Drawing.Color.White;
			this.lbHelp.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbHelp.Name = "lbHelp";
			// 
			// lbANTStatus
			// 
			resources.ApplyResources(this.lbANTStatus, "lbANTStatus");
			this.lbANTStatus.BackColor = System.Drawing.Color.Transparent;
			this.lbANTStatus.ForeColor = System.Drawing.Color.Gold;
			this.lbANTStatus.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
			this.lbANTStatus.Name = "lbANTStatus";
			this.lbANTStatus.TextBackColor = System.Drawing.Color.Black;
			this.lbANTStatus.TextBackColoring = true;
			this.lbANTStatus.TextBackDown = true;
			this.lbANTStatus.TextBackLeft = true;
			this.lbANTStatus.TextBackRight = true;
			this.lbANTStatus.TextBackTop = true;
			this.lbANTStatus.VerticalStringAligment = System.Drawing.StringAlignment.Center;
			// 
			// graphicPanel6
			// 
			resources.ApplyResources(this.graphicPanel6, "graphicPanel6");
			this.graphicPanel6.Controls.Add(this.pictureBox2);
			this.graphicPanel6.Controls.Add(this.pictureBox1);
			this.graphicPanel6.Controls.Add(this.lbBLEStatus);
			this.graphicPanel6.Controls.Add(this.lbANTStatus);
			this.graphicPanel6.Name = "graphicPanel6";
			// 
			// pictureBox2
			// 
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// lbBLEStatus
			// 
			resources.ApplyResources(this.lbBLEStatus, "lbBLEStatus");
			this.lbBLEStatus.BackColor = System.Drawing.Color.Transparent;
			this.lbBLEStatus.ForeColor = System.Drawing.Color.Gold;
			this.lbBLEStatus.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
			this.lbBLEStatus.Name = "lbBLEStatus";
			this.lbBLEStatus.TextBackColor = System.Drawing.Color.Black;
			this.lbBLEStatus.TextBackColoring = true;
			this.lbBLEStatus.TextBackDown = true;
			this.lbBLEStatus.TextBackLeft = true;
			this.lbBLEStatus.TextBackRight = true;
			this.lbBLEStatus.TextBackTop = true;
			this.lbBLEStatus.VerticalStringAligment = System.Drawing.StringAlignment.Center;
			// 
			// tmrBLE
			// 
			this.tmrBLE.Interval = 1000;
			this.tmrBLE.Tick += new System.EventHandler(this.tmrBLE_Tick);
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.button1.ForeColor = System.Drawing.Color.Black;
			this.button1.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// ANTDeviceSelectControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Name = "ANTDeviceSelectControl";
			this.pnlBody.ResumeLayout(false);
			this.pnlContent.ResumeLayout(false);
			this.pnlDown.ResumeLayout(false);
			this.graphicTablePanel1.ResumeLayout(false);
			this.graphicPanel4.ResumeLayout(false);
			this.graphicPanel3.ResumeLayout(false);
			this.graphicPanel5.ResumeLayout(false);
			this.graphicPanel7.ResumeLayout(false);
			this.graphicPanel6.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
        #endregion

        private SelraNia.UI.Panels.GraphicPanel pnlRuBack;
        protected System.Windows.Forms.Label label2;
        private SelraNia.UI.Panels.GraphicPanel pnlHrmBack;
        protected System.Windows.Forms.Label label3;
        private SelraNia.UI.Panels.GraphicPanel pnlCadBack;
        protected System.Windows.Forms.Label label4;
        protected System.Windows.Forms.Label lbHelp;
        protected SelraNia.UI.Panels.GraphicLabel lbWatDesc;
        protected SelraNia.UI.Panels.GraphicLabel graphicLabel1;
        protected SelraNia.UI.Panels.GraphicLabel graphicLabel3;
        protected SelraNia.UI.Panels.GraphicPanel graphicPanel3;
        protected SelraNia.UI.Panels.GraphicPanel graphicPanel5;
        protected SelraNia.UI.Panels.GraphicPanel graphicPanel7;
        protected SelraNia.UI.Panels.GraphicTablePanel graphicTablePanel1;
        protected SelraNia.UI.FilterPanel.FilterTrackPanel chkHrmNotUse;
        protected SelraNia.UI.FilterPanel.FilterTrackPanel chkCadNotUse;
        protected System.Windows.Forms.Button btnEnd;
        protected System.Windows.Forms.Button btnBack;
        protected System.Windows.Forms.Button btnNext;
        private SelraNia.UI.Panels.GraphicPanel graphicPanel4;
        protected System.Windows.Forms.Label label5;
        protected System.Windows.Forms.Label label1;
        protected SelraNia.UI.FilterPanel.FilterTrackPanel chkJouleNotUse;
        protected SelraNia.UI.Panels.GraphicPanel pnlJouleBack;
        protected SelraNia.UI.Panels.GraphicLabel lbJouleDesc;
        private SelraNia.UI.Panels.GraphicPanel graphicPanel6;
        protected SelraNia.UI.Panels.GraphicLabel lbBLEStatus;
        protected SelraNia.UI.Panels.GraphicLabel lbANTStatus;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Timer tmrBLE;
        protected System.Windows.Forms.Label label6;
        protected SelraNia.UI.Panels.GraphicLabel graphicLabel2;
        protected System.Windows.Forms.Button button1;
        protected System.Windows.Forms.Label label7;
        protected SelraNia.UI.Panels.GraphicLabel graphicLabel4;
    }
}
