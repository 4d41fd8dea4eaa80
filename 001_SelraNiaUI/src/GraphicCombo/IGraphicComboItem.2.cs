/*
 * Supplies the image and the string that a graphic combo draws for one item; both are read-only.
 */
using System.Drawing;

namespace SelraNia.UI.GraphicCombo
{
    public interface IGraphicComboItem
    {
        #region DrawImage
        Image DrawImage { get; }
        #endregion DrawImage


        #region DrawString
        string DrawString { get; }
        #endregion DrawString
    }
}
