/*
 * A flow layout panel set up to paint double buffered.
 */
using System.Windows.Forms;

namespace SelraNia.UI.Panels
{
    /// <summary>
    /// Flow layout panel that paints itself double buffered.
    /// </summary>
    public class GraphicFlowPanel : FlowLayoutPanel
    {
        public GraphicFlowPanel()
            : base()
        {
            // Buffered user painting with no separate background erase cuts flicker, and
            // SupportsTransparentBackColor allows a BackColor with alpha below 255.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
    }
}
