/*
 * Menu for a secondary training window: the host places MenuControl on screen and drives the view
 * with SetMode.
 */
using System;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    public interface ISecondarWinMenu
    {
        /// <summary>
        /// Takes the DisplayMode defined on SingleSecondaryWindow; ModeChange reports mode changes
        /// back through SecWindowMenu.ModeAction.
        /// </summary>
        void SetMode(SingleSecondaryWindow.DisplayMode m);

        /// <summary>
        /// GoogleMode and the three *Enabled flags below are all read-write, so the host can change
        /// each one at any time.
        /// </summary>
        bool GoogleMode
        {
            get;
            set;
        }

        bool VideoEnabled
        {
            get;
            set;
        }

        UserControl MenuControl
        {
            get;
        }

        event SecWindowMenu.ModeAction ModeChange;
        event EventHandler OnClose;

        bool SplitsEnabled
        {
            get;
            set;
        }

        bool InterestPointsEnabled
        {
            get;
            set;
        }
    }
}
