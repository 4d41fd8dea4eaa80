using System.Windows.Forms;

namespace SelraNia.UI.Panels
{
    /// <summary>
    /// Panel that paints itself double buffered; the base of the program's drawn panels.
    /// </summary>
    public class GraphicPanel : Panel
    {
        public GraphicPanel()
            : base()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
    }
}
