using System.Windows.Forms;

namespace SelraNia.UI
{
    /// <summary>
    /// User control that paints itself double buffered; the base of the program's screens.
    /// </summary>
    public class GraphicControl : UserControl
    {
        public GraphicControl()
            : base()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
    }
}
