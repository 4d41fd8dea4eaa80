using System.Runtime.CompilerServices;

namespace SelraNia.UI.TrainingUI.Section.TrainingProgress
{
    public partial class SectionTrainingWizzardHeader
    {
        private System.ComponentModel.IContainer components;


        protected SelraNia.UI.TrainingUI.Wizzard.WizzardButton btnUserSel;
        protected SelraNia.UI.TrainingUI.Wizzard.WizzardButton btnDevSel;
        protected SelraNia.UI.TrainingUI.Wizzard.WizzardButton btnCalibrate;



        protected override void Dispose(bool disposing)
        {
            if ((disposing && (components != null)))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager ComponentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(SectionTrainingWizzardHeader));
            this.btnUserSel = new SelraNia.UI.TrainingUI.Wizzard.WizzardButton();
            this.btnDevSel = new SelraNia.UI.TrainingUI.Wizzard.WizzardButton();
            this.btnCalibrate = new SelraNia.UI.TrainingUI.Wizzard.WizzardButton();
            this.SuspendLayout();
            //
            //btnUserSel
            //
            ComponentResourceManager.ApplyResources(this.btnUserSel, "btnUserSel");
            this.btnUserSel.BackColor = System.Drawing.Color.Transparent;
            this.btnUserSel.Name = "btnUserSel";
            this.btnUserSel.StepActive = false;
            this.btnUserSel.StepEnabled = true;
            this.btnUserSel.StepPosition = 3;
            //
            //btnDevSel
            //
            ComponentResourceManager.ApplyResources(this.btnDevSel, "btnDevSel");
            this.btnDevSel.BackColor = System.Drawing.Color.Transparent;
            this.btnDevSel.Name = "btnDevSel";
            this.btnDevSel.StepActive = true;
            this.btnDevSel.StepEnabled = true;
            this.btnDevSel.StepPosition = 1;
            //
            //btnCalibrate
            //
            ComponentResourceManager.ApplyResources(this.btnCalibrate, "btnCalibrate");
            this.btnCalibrate.BackColor = System.Drawing.Color.Transparent;
            this.btnCalibrate.Name = "btnCalibrate";
            this.btnCalibrate.StepActive = false;
            this.btnCalibrate.StepEnabled = true;
            this.btnCalibrate.StepPosition = 2;
            //
            //SectionTrainingWizzardHeader
            //
            ComponentResourceManager.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = new System.Drawing.Font("Arial", 10.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Controls.Add(this.btnCalibrate);
            this.Controls.Add(this.btnUserSel);
            this.Controls.Add(this.btnDevSel);
            this.Name = "SectionTrainingWizzardHeader";
            this.ResumeLayout(false);
        }
    }
}
