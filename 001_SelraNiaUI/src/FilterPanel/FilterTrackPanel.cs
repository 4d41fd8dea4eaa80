using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.FilterPanel
{
    /// <summary>
    /// Check switch on a plain coloured panel with a border line.
    /// </summary>
    public class FilterTrackPanel : ImagePanelCheck
    {
        public FilterTrackPanel()
            : base()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen p = new Pen(BorderColor))
                e.Graphics.DrawRectangle(p, new Rectangle(0, 0, Width - 1, Height - 1));
        }
    }
}
