/*
 * Menu strip for the secondary training window, built from five filter buttons and a close panel.
 * A button click raises ModeChange with the matching DisplayMode, but the video, split and results
 * clicks are dropped while their enabled flag is false. SetMode redraws the buttons for a given
 * mode: the chosen button gets Gold text and Activated, enabled buttons get White and disabled
 * ones Gray, and for each handled mode the other buttons lose Activated. Clicking the close panel
 * raises OnClose, and hovering swaps its cross image.
 */
using System;
using System.Drawing;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;
using static SelraNia.UI.TrainingUI.Profile.TrainingBody.SingleSecondaryWindow;
namespace SelraNia.UI.TrainingUI.Profile.NetTraining.SinglePanel
{
    /// <summary>
    /// Menu 
    /// </summary>
    public partial class netSingleSecMenu : SelraNia.UI.GraphicControl, ISecondarWinMenu
    {
        #region Events
        /// <summary>
        /// Backing delegate for OnClose; the explicit add/remove accessors route subscriptions here
        /// so pnlClose_Click can invoke it.
        /// </summary>
        event EventHandler closeHandler;
        public event EventHandler OnClose
        {
            add { closeHandler += value; }
            remove { closeHandler -= value; }
        }
        #endregion
        #region Properties
        /// <summary>
        /// These starting values are not pushed to the buttons until a setter runs, so btnResults
        /// starts enabled and White even though its clicks are ignored by the resultsEnabled guard.
        /// </summary>
        bool videoEnabled = true;
        bool splitsEnabled = true;
        bool resultsEnabled = false;
        bool googleMode = true;

        public bool GoogleMode
        {
            get { return googleMode; }
            set {
                // Because googleMode starts true, assigning true first returns early and leaves
                // the designer title in place; only a real change swaps btnVideo's title between
                // the Google and video resource strings.
                if (value == googleMode)
                    return;
                googleMode = value;
                if (googleMode)
                    btnVideo.MenuButtonTitle = TrainingBody.Resource.ViewTitleGoogle;
                else
                    btnVideo.MenuButtonTitle = TrainingBody.Resource.ViewTitleVideo;
            }
        }
        #endregion

        /// <summary>
        /// Hands the host this control itself, so the window can embed the menu.
        /// </summary>
        public System.Windows.Forms.UserControl MenuControl
        {
            get { return this; }
        }

        /// <summary>
        /// Raised only by the button click handlers, never by SetMode, so calling SetMode does not
        /// feed back into ModeChange.
        /// </summary>
        public event SelraNia.UI.TrainingUI.Profile.TrainingBody.SecWindowMenu.ModeAction ModeChange;

        public bool VideoEnabled
        {
            get { return videoEnabled; }
            set
            {
                // The flag, the button's Enabled state and its text colour are set together,
                // without checking the current mode, so disabling video while it is selected turns
                // its Gold text Gray.
                videoEnabled = value;
                btnVideo.Enabled = value;
                if (!value)
                    btnVideo.ForeColor = Color.Gray;
                else
                    btnVideo.ForeColor = Color.White;
            }
        }

        public bool ResultsEnabled
        {
            get { return resultsEnabled; }
            set
            {
                resultsEnabled = value;
                btnResults.Enabled = value;
                if (!value)
                    btnResults.ForeColor = Color.Gray;
                else
                    btnResults.ForeColor = Color.White;
            }
        }


        /// <summary>
        /// Always reads false and ignores writes; this menu has no interest-points button.
        /// </summary>
        public bool InterestPointsEnabled
        {
            get { return false; }
            set { }
        }

        public bool SplitsEnabled
        {
            get { return splitsEnabled; }
            set
            {
                splitsEnabled = value;
                btnSplit.Enabled = value;
                if (!value)
                    btnSplit.ForeColor = Color.Gray;
                else
                    btnSplit.ForeColor = Color.White;
            }
        }

        public netSingleSecMenu()
        {
            // Handlers are attached only after InitializeComponent, because the buttons do not
            // exist before it runs.
            InitializeComponent();
            btnValues.MenuButtonClick += new EventHandler(btnValues_MenuButtonClick);

            btnVideo.MenuButtonClick += new EventHandler(btnVideo_MenuButtonClick);
            btnSplit.MenuButtonClick += new EventHandler(btnSplit_MenuButtonClick);
            btnOnLine.MenuButtonClick += new EventHandler(btnOnLine_MenuButtonClick);
            btnResults.MenuButtonClick += new EventHandler(btnResults_MenuButtonClick);
            // Video starts as the active button, matching SecondaryView, although its text colour
            // stays as set by the designer until SetMode runs.
            btnVideo.Activated = true;
            pnlClose.BackgroundImage = TrainingBody.Resource.cross_normal;
            pnlClose.MouseEnter += new EventHandler(pnlClose_MouseEnter);
            pnlClose.MouseLeave += new EventHandler(pnlClose_MouseLeave);
            pnlClose.Click += new EventHandler(pnlClose_Click);

        }

        /// <summary>
        /// Invokes listeners with null EventArgs, so subscribers must not read e.
        /// </summary>
        void pnlClose_Click(object sender, EventArgs e)
        {
            if (closeHandler != null)
                closeHandler(this, null);
        }

        void pnlClose_MouseLeave(object sender, EventArgs e)
        {
            pnlClose.BackgroundImage = TrainingBody.Resource.cross_normal;
        }

        void pnlClose_MouseEnter(object sender, EventArgs e)
        {
            pnlClose.BackgroundImage = TrainingBody.Resource.cross_hot;
        }

        /// <summary>
        /// OnLine and Values have no enabled flag, so their clicks always reach ModeChange when
        /// someone is subscribed.
        /// </summary>
        void btnOnLine_MenuButtonClick(object sender, EventArgs e)
        {
            if (ModeChange != null)
                ModeChange(DisplayMode.NetList);
        }

        void btnResults_MenuButtonClick(object sender, EventArgs e)
        {
            // Drops the click while results are disabled, even if the button itself still accepts
            // clicks.
            if (!this.resultsEnabled)
                return;
            if (ModeChange != null)
                ModeChange(DisplayMode.NetResultList);
        }

        void btnSplit_MenuButtonClick(object sender, EventArgs e)
        {
            if (!splitsEnabled)
                return;
            if (ModeChange != null)
                ModeChange(DisplayMode.Splits);
        }

        void btnVideo_MenuButtonClick(object sender, EventArgs e)
        {
            if (!videoEnabled)
                return;
            if (ModeChange != null)
                ModeChange(DisplayMode.SecondaryView);
        }

        void btnValues_MenuButtonClick(object sender, EventArgs e)
        {
            if (ModeChange != null)
                ModeChange(DisplayMode.Values);
        }

        /// <summary>
        /// For example, SetMode(DisplayMode.Values) with splits disabled and video enabled sets
        /// results Gray or White by its flag, split Gray, values Gold and video White, then
        /// activates only btnValues.
        /// </summary>
        public void SetMode(DisplayMode Mode)
        {
            switch (Mode)
            {
                case DisplayMode.Photos:
                // Photos has no button of its own and is shown by highlighting Results, the same
                // as NetResultList.
                case DisplayMode.NetResultList:
                    btnResults.ForeColor = Color.Gold;

                    if (this.splitsEnabled)
                        btnSplit.ForeColor = Color.White;
                    else
                        btnSplit.ForeColor = Color.Gray;

                    btnValues.ForeColor = Color.White;

                    if (this.videoEnabled)
                        btnVideo.ForeColor = Color.White;
                    else
                        btnVideo.ForeColor = Color.Gray;
                    btnResults.Activated = true;
                    btnOnLine.Activated = btnVideo.Activated = btnSplit.Activated = btnValues.Activated = false;
                    break;
                case DisplayMode.SecondaryView:
                    if (!resultsEnabled)
                        btnResults.ForeColor = Color.Gray;
                    else
                        btnResults.ForeColor = Color.White;

                    if (this.splitsEnabled)
                        btnSplit.ForeColor = Color.White;
                    else
                        btnSplit.ForeColor = Color.Gray;

                    btnValues.ForeColor = Color.White;
                    // Selecting this mode also sets the video flag, so later video clicks pass the
                    // guard, though btnVideo.Enabled is left as it was.
                    videoEnabled = true;
                    btnVideo.ForeColor = Color.Gold;
                    btnVideo.Activated = true;
                    btnOnLine.Activated = btnResults.Activated = btnSplit.Activated = btnValues.Activated = false;
                    break;
                case DisplayMode.Splits:
                    if (!resultsEnabled)
                        btnResults.ForeColor = Color.Gray;
                    else
                        btnResults.ForeColor = Color.White;
                    btnSplit.ForeColor = Color.Gold;
                    btnValues.ForeColor = Color.White;
                    if (this.videoEnabled)
                        btnVideo.ForeColor = Color.White;
                    else
                        btnVideo.ForeColor = Color.Gray;

                    // As with video, choosing Splits sets the flag so later split clicks are
                    // accepted.
                    splitsEnabled = true;
                    btnSplit.Activated = true;
                    btnOnLine.Activated = btnVideo.Activated = btnResults.Activated = btnValues.Activated = false;
                    break;
                case DisplayMode.Values:
                    if (!resultsEnabled)
                        btnResults.ForeColor = Color.Gray;
                    else
                        btnResults.ForeColor = Color.White;

                    if (this.splitsEnabled)
                        btnSplit.ForeColor = Color.White;
                    else
                        btnSplit.ForeColor = Color.Gray;
                    btnValues.ForeColor = Color.Gold;

                    if (this.videoEnabled)
                        btnVideo.ForeColor = Color.White;
                    else
                        btnVideo.ForeColor = Color.Gray;
                    btnValues.Activated = true;
                    btnOnLine.Activated = btnVideo.Activated = btnSplit.Activated = btnResults.Activated = false;
                    break;
                case DisplayMode.NetList:
                    if (!resultsEnabled)
                        btnResults.ForeColor = Color.Gray;
                    else
                        btnResults.ForeColor = Color.White;

                    if (this.splitsEnabled)
                        btnSplit.ForeColor = Color.White;
                    else
                        btnSplit.ForeColor = Color.Gray;
                    btnValues.ForeColor = Color.White;

                    if (this.videoEnabled)
                        btnVideo.ForeColor = Color.White;
                    else
                        btnVideo.ForeColor = Color.Gray;
                    // Only this case gives no button Gold text; btnOnLine's colour is never
                    // changed here, so OnLine is shown only through Activated.
                    btnOnLine.Activated = true;
                    btnVideo.Activated = btnValues.Activated = btnSplit.Activated = btnResults.Activated = false;
                    break;
                // Any other mode leaves every colour and Activated state as it was.
                default:
                    break;
            }
        }

    }
}
