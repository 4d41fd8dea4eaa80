/*
 * Edits whether ErgoLine device search is enabled, and its timeout, reading and writing
 * ProgramSettings. The Save and Close buttons only raise onSave and onCancel, so the owner decides
 * when to call Save.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.DeviceUI
{
    public class tabDevicesErgoLine : SelraNia.UI.Tab.GraphicTabPanel
    {
        public tabDevicesErgoLine()
        {
            InitializeComponent();
            chkFind.Checked = ProgramSettings.Default.ErgoLineFindEnabled;
            // NumericUpDown throws if the stored timeout lies outside the 5 to 90 range set in
            // InitializeComponent.
            upTimeOut.Value = ProgramSettings.Default.ErgoLineFindTimeout;
            // Syncs the timeout box's enabled state with the checkbox; that handler sets bChanged,
            // so the next line clears it to mark the freshly loaded values as unchanged.
            chkFind_CheckedChanged(null, null);
            bChanged = false;
        }

        public void Save()
        {
            ProgramSettings.Default.ErgoLineFindTimeout = (int)upTimeOut.Value;
            ProgramSettings.Default.ErgoLineFindEnabled = chkFind.Checked;
            // Persists the settings store so the values outlive the session.
            ProgramSettings.Default.Save();
        }

        public event System.EventHandler onCancel;
        public event System.EventHandler onSave;
        private bool bChanged;

        public bool Changed { get { return bChanged; } set { bChanged = value; } }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (onSave != null)
                onSave(this, null);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (onCancel != null)
                onCancel(this, null);
        }

        private void chkFind_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFind.Checked)
            {
                upTimeOut.Enabled = true;
            }
            else
            {
                upTimeOut.Enabled = false;
            }
            bChanged = true;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(tabDevicesErgoLine));
            this.upTimeOut = new System.Windows.Forms.NumericUpDown();
            this.lbFindTimeout = new System.Windows.Forms.Label();
            this.chkFind = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.imgHelp = new SelraNia.UI.Panels.GraphicPanel();
            this.lbHelp = new System.Windows.Forms.Label();
            this.lbTitle = new System.Windows.Forms.Label();
            this.pnlTabBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upTimeOut)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTabBody
            // 
            this.pnlTabBody.Controls.Add(this.upTimeOut);
            this.pnlTabBody.Controls.Add(this.lbFindTimeout);
            this.pnlTabBody.Controls.Add(this.chkFind);
            this.pnlTabBody.Controls.Add(this.btnClose);
            this.pnlTabBody.Controls.Add(this.btnSave);
            this.pnlTabBody.Controls.Add(this.imgHelp);
            this.pnlTabBody.Controls.Add(this.lbHelp);
            this.pnlTabBody.Controls.Add(this.lbTitle);
            this.pnlTabBody.Size = new System.Drawing.Size(577, 329);
            // 
            // upTimeOut
            // 
            this.upTimeOut.BackColor = System.Drawing.Color.White;
            this.upTimeOut.Font = new System.Drawing.Font("Arial", 9.75F);
            this.upTimeOut.ForeColor = System.Drawing.Color.Black;
            this.upTimeOut.Location = new System.Drawing.Point(208, 71);
            this.upTimeOut.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.upTimeOut.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.upTimeOut.Name = "upTimeOut";
            this.upTimeOut.Size = new System.Drawing.Size(98, 22);
            this.upTimeOut.TabIndex = 82;
            this.upTimeOut.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // lbFindTimeout
            // 
            this.lbFindTimeout.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lbFindTimeout.ForeColor = System.Drawing.Color.White;
            this.lbFindTimeout.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbFindTimeout.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbFindTimeout.Location = new System.Drawing.Point(9, 73);
            this.lbFindTimeout.Name = "lbFindTimeout";
            this.lbFindTimeout.Size = new System.Drawing.Size(558, 37);
            this.lbFindTimeout.TabIndex = 81;
            this.lbFindTimeout.Text = "Searching timeout (sec)";
            // 
            // chkFind
            // 
            this.chkFind.AutoSize = true;
            this.chkFind.Font = new System.Drawing.Font("Arial", 9.75F);
            this.chkFind.ForeColor = System.Drawing.Color.White;
            this.chkFind.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.chkFind.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkFind.Location = new System.Drawing.Point(12, 47);
            this.chkFind.Name = "chkFind";
            this.chkFind.Size = new System.Drawing.Size(243, 20);
            this.chkFind.TabIndex = 80;
            this.chkFind.Text = "Enable searching of ErgoLine devices";
            this.chkFind.UseVisualStyleBackColor = true;
            this.chkFind.Click += new System.EventHandler(this.chkFind_CheckedChanged);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnClose.Font = new System.Drawing.Font("Arial", 9.75F);
            this.btnClose.ForeColor = System.Drawing.Color.Black;
            this.btnClose.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnClose.Location = new System.Drawing.Point(484, 290);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(83, 28);
            this.btnClose.TabIndex = 76;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSave.Font = new System.Drawing.Font("Arial", 9.75F);
            this.btnSave.ForeColor = System.Drawing.Color.Black;
            this.btnSave.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSave.Location = new System.Drawing.Point(360, 290);
            this.btnSave.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(121, 28);
            this.btnSave.TabIndex = 75;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // imgHelp
            // 
            this.imgHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.imgHelp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("imgHelp.BackgroundImage")));
            this.imgHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imgHelp.Location = new System.Drawing.Point(9, 242);
            this.imgHelp.Name = "imgHelp";
            this.imgHelp.Size = new System.Drawing.Size(62, 62);
            this.imgHelp.TabIndex = 79;
            // 
            // lbHelp
            // 
            this.lbHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbHelp.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lbHelp.ForeColor = System.Drawing.Color.White;
            this.lbHelp.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbHelp.Location = new System.Drawing.Point(80, 242);
            this.lbHelp.Name = "lbHelp";
            this.lbHelp.Size = new System.Drawing.Size(487, 62);
            this.lbHelp.TabIndex = 78;
            this.lbHelp.Text = "ErgoLine devices are searched for automatically on USB and COM ports.";
            // 
            // lbTitle
            // 
            this.lbTitle.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lbTitle.ForeColor = System.Drawing.Color.White;
            this.lbTitle.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbTitle.Location = new System.Drawing.Point(9, 10);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(558, 37);
            this.lbTitle.TabIndex = 77;
            this.lbTitle.Text = "ErgoLine device settings. You can find everything about connection with AirStreee" +
                "m devices here.";
            // 
            // tabDevicesErgoLine
            // 
            this.Name = "tabDevicesErgoLine";
            this.PanelIndex = 7;
            this.PanelTitle = "ErgoLine";
            this.Size = new System.Drawing.Size(577, 329);
            this.pnlTabBody.ResumeLayout(false);
            this.pnlTabBody.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upTimeOut)).EndInit();
            this.ResumeLayout(false);

        }

        private NumericUpDown upTimeOut;
        private Label lbFindTimeout;
        private CheckBox chkFind;
        private Button btnClose;
        private Button btnSave;
        private UI.Panels.GraphicPanel imgHelp;
        private Label lbHelp;
        private Label lbTitle;
    }
}
