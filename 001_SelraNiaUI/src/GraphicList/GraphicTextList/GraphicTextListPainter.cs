/*
 * Paints each row's background from its index, selection and focus, then lets region items draw
 * themselves and draws all other items as plain text cells.
 */
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.GraphicList.GraphicRegionList;

namespace SelraNia.UI.GraphicList.GraphicTextList
{
    /// <summary>
    /// Painter of a GraphicTextList: rows of text cells on a background that tells odd and even,
    /// focused (under the mouse) and selected rows apart.
    /// </summary>
    public class GraphicTextListPainter : GraphicRegionListPainter
    {
        private Color rowNormal = Color.Transparent;
        private Color rowNormalEven = Color.Transparent;
        private Color rowFocused = Color.FromArgb(50, Color.Gold);
        private Color rowSelected = Color.FromArgb(100, Color.Green);

        public GraphicTextListPainter(GraphicList lst)
            : base(lst)
        {
        }

        public Color RowBackColorNormal
        {
            get { return rowNormal; }
            // Each colour setter invalidates, so the list repaints with the new colour.
            set { rowNormal = value; Invalidate(); }
        }

        public Color RowBackColorNormalEven
        {
            get { return rowNormalEven; }
            set { rowNormalEven = value; Invalidate(); }
        }

        public Color RowBackColorFocused
        {
            get { return rowFocused; }
            set { rowFocused = value; Invalidate(); }
        }

        public Color RowBackColorSelected
        {
            get { return rowSelected; }
            set { rowSelected = value; Invalidate(); }
        }

        protected override void DrawItem(Graphics g, GraphicListItem item, int index, Rectangle r, bool focused)
        {
            // Indices 0, 2 and 4 use RowBackColorNormal; indices 1, 3 and 5 use
            // RowBackColorNormalEven.
            Color back = (index % 2 == 0) ? rowNormal : rowNormalEven;
            // Selection shows only while the painter's selecting flag is set, and it outranks the
            // focus colour.
            if (selecting && item.Selected)
                back = rowSelected;
            else if (focused)
                back = rowFocused;
            using (SolidBrush b = new SolidBrush(back))
                g.FillRectangle(b, r);
            // The background is filled first so that both drawing paths paint on top of it.
            if (item is GraphicRegionListItem)
                base.DrawItem(g, item, index, r, focused);
            else
                DrawCells(g, item, r, Font, ForeColor);
        }
    }
}
