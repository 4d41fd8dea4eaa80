using SelraNia.UI.TrainingUI.Profile.TrainingMultiBody.SecondaryWindow;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    /// <summary>
    /// Menu of the secondary window of one rider: the values, splits and second-view buttons with
    /// the close cross, as on the ride of several riders.
    /// </summary>
    public class SecWindowMenu : SecondaryWinMultiMenu
    {
        /// <summary>
        /// A mode chosen from a menu of the secondary window.
        /// </summary>
        public delegate void ModeAction(SingleSecondaryWindow.DisplayMode m);

        public SecWindowMenu()
            : base()
        {
        }
    }
}
