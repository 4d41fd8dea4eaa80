using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.GraphicList.GraphicRegionList.SubItemRegionList
{
    /// <summary>
    /// Cell of a GraphicRegionListItemWithSubItems that draws itself and takes the mouse events
    /// that fall into its area.
    /// </summary>
    public class GraphicRegionListSubItem : GraphicListSubItem
    {
        protected Font font = new Font("Arial", 12F, FontStyle.Regular);
        protected Color foreColor = Color.White;

        public GraphicRegionListSubItem()
        {
        }

        public GraphicRegionListSubItem(Font fnt)
        {
            if (fnt != null)
                font = fnt;
        }

        public Font Font
        {
            get { return font; }
            set { font = value; RepaintCall(); }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; RepaintCall(); }
        }

        /// <summary>
        /// Asks the row, and so the list, to repaint the cell.
        /// </summary>
        protected void RepaintCall()
        {
            CallChange();
        }

        public virtual void Draw(PaintEventArgs e, bool focused)
        {
            DrawText(e.Graphics, this, e.ClipRectangle, font, foreColor);
        }

        public virtual void MouseEnter() { }
        public virtual void MouseLeave() { }
        public virtual void MouseMove(Rectangle drawRect, MouseEventArgs e) { }
        public virtual void MouseDown(Rectangle drawRect, MouseEventArgs e) { }
        public virtual void MouseUp(Rectangle drawRect, MouseEventArgs e) { }

        /// <summary>
        /// Draws a plain cell: its image as a square at the left, then its text.
        /// </summary>
        public static void DrawText(Graphics g, GraphicListSubItem s, Rectangle r, Font font, Color color)
        {
            int left = 0;
            if (s.Image != null)
            {
                int size = Math.Max(0, r.Height - 2);
                g.DrawImage(s.Image, new Rectangle(r.X + 1, r.Y + 1, size, size));
                left = size + 3;
            }
            if (!String.IsNullOrEmpty(s.Text))
                TextRenderer.DrawText(g, s.Text, font, new Rectangle(r.X + left, r.Y, r.Width - left, r.Height),
                    color, s.TextFormat);
        }
    }
}
