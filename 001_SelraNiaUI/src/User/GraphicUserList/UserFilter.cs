using System.Windows.Forms;

using SelraNia.UI.FilterPanel;

namespace SelraNia.UI.User.GraphicUserList
{
    /// <summary>
    /// Filter strip that puts four FilterButtons into the right panel it inherits.
    /// </summary>
    public class UserFilter : SelraNia.UI.FilterPanel.FilterPanel
    {
        #region Design
        private System.ComponentModel.IContainer components;

        private FilterButton btnName;
        private FilterButton btnTeam;
        private FilterButton btnBirthDate;
        private FilterButton btnPohlavi;
        #endregion

        #region Constructor
        public UserFilter()
            : base()
        {
            InitializeComponent();

            // This runs after InitializeComponent, which sets Activated to false on every button,
            // so the name button starts as the active filter.
            btnName.Activated = true;
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Design
        /// <summary>
        /// Layout of the inherited panels is suspended while the buttons are added and resources
        /// applied. MenuButtonIndex runs 0 for btnName, 1 for btnBirthDate, 2 for btnTeam and 3 for
        /// btnPohlavi.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserFilter));
            this.btnName = new SelraNia.UI.FilterPanel.FilterButton();
            this.btnTeam = new SelraNia.UI.FilterPanel.FilterButton();
            this.btnBirthDate = new SelraNia.UI.FilterPanel.FilterButton();
            this.btnPohlavi = new SelraNia.UI.FilterPanel.FilterButton();
            this.pnlRight.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlRight
            // 
            this.pnlRight.AccessibleDescription = null;
            this.pnlRight.AccessibleName = null;
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.pnlRight.BackgroundImage = null;
            this.pnlRight.Controls.Add(this.btnPohlavi);
            this.pnlRight.Controls.Add(this.btnBirthDate);
            this.pnlRight.Controls.Add(this.btnTeam);
            this.pnlRight.Controls.Add(this.btnName);
            this.pnlRight.Font = null;
            // 
            // pnlLeft
            // 
            this.pnlLeft.AccessibleDescription = null;
            this.pnlLeft.AccessibleName = null;
            resources.ApplyResources(this.pnlLeft, "pnlLeft");
            this.pnlLeft.BackgroundImage = null;
            this.pnlLeft.Font = null;
            // 
            // lbSort
            // 
            this.lbSort.AccessibleDescription = null;
            this.lbSort.AccessibleName = null;
            resources.ApplyResources(this.lbSort, "lbSort");
            // 
            // btnName
            // 
            this.btnName.AccessibleDescription = null;
            this.btnName.AccessibleName = null;
            this.btnName.Activated = false;
            resources.ApplyResources(this.btnName, "btnName");
            this.btnName.BackColor = System.Drawing.Color.Transparent;
            this.btnName.BackgroundImage = null;
            this.btnName.FocusedColor = System.Drawing.Color.Gold;
            this.btnName.Font = null;
            this.btnName.MenuButtonImage = ((System.Drawing.Image)(resources.GetObject("btnName.MenuButtonImage")));
            this.btnName.MenuButtonIndex = 0;
            this.btnName.Name = "btnName";
            this.btnName.NormalColor = System.Drawing.Color.White;
            this.btnName.PanelMarginOthers = 5;
            this.btnName.PanelMarginSelf = 5;
            // 
            // btnTeam
            // 
            this.btnTeam.AccessibleDescription = null;
            this.btnTeam.AccessibleName = null;
            this.btnTeam.Activated = false;
            resources.ApplyResources(this.btnTeam, "btnTeam");
            this.btnTeam.BackColor = System.Drawing.Color.Transparent;
            this.btnTeam.BackgroundImage = null;
            this.btnTeam.FocusedColor = System.Drawing.Color.Gold;
            this.btnTeam.Font = null;
            this.btnTeam.MenuButtonImage = ((System.Drawing.Image)(resources.GetObject("btnTeam.MenuButtonImage")));
            this.btnTeam.MenuButtonIndex = 2;
            this.btnTeam.Name = "btnTeam";
            this.btnTeam.NormalColor = System.Drawing.Color.White;
            this.btnTeam.PanelMarginOthers = 5;
            this.btnTeam.PanelMarginSelf = 5;
            // 
            // btnBirthDate
            // 
            this.btnBirthDate.AccessibleDescription = null;
            this.btnBirthDate.AccessibleName = null;
            this.btnBirthDate.Activated = false;
            resources.ApplyResources(this.btnBirthDate, "btnBirthDate");
            this.btnBirthDate.BackColor = System.Drawing.Color.Transparent;
            this.btnBirthDate.BackgroundImage = null;
            this.btnBirthDate.FocusedColor = System.Drawing.Color.Gold;
            this.btnBirthDate.Font = null;
            this.btnBirthDate.MenuButtonImage = ((System.Drawing.Image)(resources.GetObject("btnBirthDate.MenuButtonImage")));
            this.btnBirthDate.MenuButtonIndex = 1;
            this.btnBirthDate.Name = "btnBirthDate";
            this.btnBirthDate.NormalColor = System.Drawing.Color.White;
            this.btnBirthDate.PanelMarginOthers = 5;
            this.btnBirthDate.PanelMarginSelf = 5;
            // 
            // btnPohlavi
            // 
            this.btnPohlavi.AccessibleDescription = null;
            this.btnPohlavi.AccessibleName = null;
            this.btnPohlavi.Activated = false;
            resources.ApplyResources(this.btnPohlavi, "btnPohlavi");
            this.btnPohlavi.BackColor = System.Drawing.Color.Transparent;
            this.btnPohlavi.BackgroundImage = null;
            this.btnPohlavi.FocusedColor = System.Drawing.Color.Gold;
            this.btnPohlavi.Font = null;
            this.btnPohlavi.MenuButtonImage = ((System.Drawing.Image)(resources.GetObject("btnPohlavi.MenuButtonImage")));
            this.btnPohlavi.MenuButtonIndex = 3;
            this.btnPohlavi.Name = "btnPohlavi";
            this.btnPohlavi.NormalColor = System.Drawing.Color.White;
            this.btnPohlavi.PanelMarginOthers = 5;
            this.btnPohlavi.PanelMarginSelf = 5;
            // 
            // UserFilter
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "UserFilter";
            this.pnlRight.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.pnlLeft.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
