using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;


namespace SelraNia.UI.TrainingUI.Profile.NetTraining.SinglePanel
{
    partial class netSingleSecMenu
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;



        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private SelraNia.UI.FilterPanel.FilterButton btnVideo;
        private SelraNia.UI.FilterPanel.FilterButton btnValues;
        private SelraNia.UI.FilterPanel.FilterButton btnSplit;
        private SelraNia.UI.FilterPanel.FilterButton btnOnLine;
        private SelraNia.UI.FilterPanel.FilterButton btnResults;
        private GraphicPanel pnlClose;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(netSingleSecMenu));
            this.btnVideo = new SelraNia.UI.FilterPanel.FilterButton();
            this.btnValues = new SelraNia.UI.FilterPanel.FilterButton();
            this.btnSplit = new SelraNia.UI.FilterPanel.FilterButton();
            this.btnOnLine = new SelraNia.UI.FilterPanel.FilterButton();
            this.btnResults = new SelraNia.UI.FilterPanel.FilterButton();
            this.pnlClose = new SelraNia.UI.Panels.GraphicPanel();
            this.SuspendLayout();
            // 
            // btnVideo
            // 
            this.btnVideo.Activated = false;
            resources.ApplyResources(this.btnVideo, "btnVideo");
            this.btnVideo.BackColor = System.Drawing.Color.Transparent;
            this.btnVideo.FocusedColor = System.Drawing.Color.Gold;
            this.btnVideo.MenuButtonImage = ((System.Drawing.Image)(resources.GetObject("btnVideo.MenuButtonImage")));
            this.btnVideo.MenuButtonIndex = 0;
            this.btnVideo.Name = "btnVideo";
            this.btnVideo.NormalColor = System.Drawing.Color.White;
            this.btnVideo.PanelMarginOthers = 5;
            this.btnVideo.PanelMarginSelf = 5;
            // 
            // btnValues
            // 
            this.btnValues.Activated = false;
            resources.ApplyResources(this.btnValues, "btnValues");
            this.btnValues.BackColor = System.Drawing.Color.Transparent;
            this.btnValues.FocusedColor = System.Drawing.Color.Gold;
            this.btnValues.MenuButtonImage = ((System.Drawing.Image)(resources.GetObject("btnValues.MenuButtonImage")));
            this.btnValues.MenuButtonIndex = 3;
            this.btnValues.Name = "btnValues";
            this.btnValues.NormalColor = System.Drawing.Color.White;
            this.btnValues.PanelMarginOthers = 5;
            this.btnValues.PanelMarginSelf = 5;
            // 
            // btnSplit
            // 
            this.btnSplit.Activated = false;
            resources.ApplyResources(this.btnSplit, "btnSplit");
            this.btnSplit.BackColor = System.Drawing.Color.Transparent;
            this.btnSplit.FocusedColor = System.Drawing.Color.Gold;
            this.btnSplit.MenuButtonImage = ((System.Drawing.Image)(resources.GetObject("btnSplit.MenuButtonImage")));
            this.btnSplit.MenuButtonIndex = 1;
            this.btnSplit.Name = "btnSplit";
            this.btnSplit.NormalColor = System.Drawing.Color.White;
            this.btnSplit.PanelMarginOthers = 5;
            this.btnSplit.PanelMarginSelf = 5;
            // 
            // btnOnLine
            // 
            this.btnOnLine.Activated = false;
            resources.ApplyResources(this.btnOnLine, "btnOnLine");
            this.btnOnLine.BackColor = System.Drawing.Color.Transparent;
            this.btnOnLine.FocusedColor = System.Drawing.Color.Gold;
            this.btnOnLine.MenuButtonImage = ((System.Drawing.Image)(resources.GetObject("btnOnLine.MenuButtonImage")));
            this.btnOnLine.MenuButtonIndex = 4;
            this.btnOnLine.Name = "btnOnLine";
            this.btnOnLine.NormalColor = System.Drawing.Color.White;
            this.btnOnLine.PanelMarginOthers = 5;
            this.btnOnLine.PanelMarginSelf = 5;
            // 
            // btnResults
            // 
            this.btnResults.Activated = false;
            resources.ApplyResources(this.btnResults, "btnResults");
            this.btnResults.BackColor = System.Drawing.Color.Transparent;
            this.btnResults.FocusedColor = System.Drawing.Color.Gold;
            this.btnResults.MenuButtonImage = ((System.Drawing.Image)(resources.GetObject("btnResults.MenuButtonImage")));
            this.btnResults.MenuButtonIndex = 6;
            this.btnResults.Name = "btnResults";
            this.btnResults.NormalColor = System.Drawing.Color.White;
            this.btnResults.PanelMarginOthers = 5;
            this.btnResults.PanelMarginSelf = 5;
            // 
            // pnlClose
            // 
            resources.ApplyResources(this.pnlClose, "pnlClose");
            this.pnlClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlClose.Name = "pnlClose";
            // 
            // netSingleSecMenu
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Pixel);
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.pnlClose);
            this.Controls.Add(this.btnResults);
            this.Controls.Add(this.btnOnLine);
            this.Controls.Add(this.btnValues);
            this.Controls.Add(this.btnSplit);
            this.Controls.Add(this.btnVideo);
            this.Name = "netSingleSecMenu";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
