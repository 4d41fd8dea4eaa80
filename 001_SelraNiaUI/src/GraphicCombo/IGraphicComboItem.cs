using System.Drawing;

namespace SelraNia.UI.GraphicCombo
{
    /// <summary>
    /// Interface that defines the item that is used by the GraphicCombo
    /// </summary>
    public interface IGraphicComboItem
    {
        /// <summary>
        /// Short user string that is shown in the combo control
        /// </summary>
        string DrawString { get;}
        /// <summary>
        /// Image that is shown in the combo control
        /// </summary>
        Image DrawImage { get; }
    }
}
