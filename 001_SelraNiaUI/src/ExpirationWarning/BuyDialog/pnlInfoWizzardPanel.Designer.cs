using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.TrainingUI.Profile;

namespace SelraNia.UI.ExpirationWarning.BuyDialog
{
	using Resource = SelraNia.UI.TrainingUI.Profile.Resource;

	public partial class pnlInfoWizzardPanel
	{
        protected Label lbText;
        private Button btnContinue;
        protected Label lbHelp;
        private Button btnExit;
        private PictureBox pictureBox1;
        protected Label lbTitle;

		private void InitializeComponent()
		{
		    ComponentResourceManager resources = new ComponentResourceManager(typeof(pnlInfoWizzardPanel));
            this.lbText = new Label();
            this.lbTitle = new Label();
            this.btnContinue = new Button();
            this.lbHelp = new Label();
            this.btnExit = new Button();
            this.pictureBox1 = new PictureBox();
            this.pnlBody.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlDown.SuspendLayout();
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
            this.pnlContent.Controls.Add(this.pictureBox1);
            this.pnlContent.Controls.Add(this.lbText);
            this.pnlContent.Controls.Add(this.lbTitle);
            // 
            // pnlWizzardNavigation
            // 
            resources.ApplyResources(this.pnlWizzardNavigation, "pnlWizzardNavigation");
            // 
            // pnlDown
            // 
            resources.ApplyResources(this.pnlDown, "pnlDown");
            this.pnlDown.Controls.Add(this.btnExit);
            this.pnlDown.Controls.Add(this.lbHelp);
            this.pnlDown.Controls.Add(this.btnContinue);
            this.pnlDown.Controls.SetChildIndex(this.imgHelp, 0);
            this.pnlDown.Controls.SetChildIndex(this.btnContinue, 0);
            this.pnlDown.Controls.SetChildIndex(this.lbHelp, 0);
            this.pnlDown.Controls.SetChildIndex(this.btnExit, 0);
            // 
            // imgHelp
            // 
            resources.ApplyResources(this.imgHelp, "imgHelp");
            // 
            // lbText
            // 
            resources.ApplyResources(this.lbText, "lbText");
            this.lbText.ForeColor = Color.White;
            this.lbText.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.lbText.Name = "lbText";
            this.lbText.Click += new System.EventHandler(this.lbText_Click);
            // 
            // lbTitle
            // 
            resources.ApplyResources(this.lbTitle, "lbTitle");
            this.lbTitle.ForeColor = Color.White;
            this.lbTitle.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.lbTitle.Name = "lbTitle";
            // 
            // btnContinue
            // 
            resources.ApplyResources(this.btnContinue, "btnContinue");
            this.btnContinue.BackColor = Color.WhiteSmoke;
            this.btnContinue.ForeColor = Color.Black;
            this.btnContinue.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.UseVisualStyleBackColor = false;
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // lbHelp
            // 
            resources.ApplyResources(this.lbHelp, "lbHelp");
            this.lbHelp.ForeColor = Color.White;
            this.lbHelp.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.lbHelp.Name = "lbHelp";
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.BackColor = Color.WhiteSmoke;
            this.btnExit.ForeColor = Color.Black;
            this.btnExit.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.btnExit.Name = "btnExit";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "pnlInfoWizzardPanel";
            this.pnlBody.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlDown.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
	}
}
