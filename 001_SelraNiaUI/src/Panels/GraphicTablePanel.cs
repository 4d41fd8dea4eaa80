namespace SelraNia.UI.Panels
{
    using System.Windows;
    using System.Windows.Forms;

    /// <summary>
    /// Table layout panel that paints itself double buffered.
    /// </summary>
    public class GraphicTablePanel : TableLayoutPanel
    {
        /// <summary>
        /// Set it up so the panel is "optimized" for repainting.
        /// </summary>
        public GraphicTablePanel()
        {
            // OptimizedDoubleBuffer only takes effect together with UserPaint and
            // AllPaintingInWmPaint, so the three styles are set as a group to stop background
            // erase flicker.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
