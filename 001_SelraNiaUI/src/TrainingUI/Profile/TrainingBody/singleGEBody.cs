using System.Drawing;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    /// <summary>
    /// The layout settings of the ride screen, shared by the panels laid on it (value boxes,
    /// disconnect overlays), which read them when they are made.
    /// </summary>
    public partial class singleGEBody
    {
        /// <summary>
        /// On a low screen the overlays show their text only, without the image.
        /// </summary>
        public static bool UISET_ShortInfoPanels = false;
        public static Font UISET_LeftTitleFont = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
        public static int UISET_LeftTitleHeight = 16;
        public static Font UISET_LeftBodyFont = new Font("Arial", 28F, FontStyle.Bold, GraphicsUnit.Pixel);
        public static int UISET_LeftBodyHeight = 34;
    }
}
