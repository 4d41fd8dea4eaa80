/*
 * Draws one list row as cells, each placed under the visible column whose ColumnIndex equals the
 * cell's index, and passes mouse activity to the cell under the pointer. CellRectangle maps an
 * index to an area, and SubItemAt turns a pointer X into a cell. Draw and the mouse overrides are
 * built on those two. mouseSub carries the cell last under the pointer from one MouseMove to the
 * next, so enter and leave calls come in pairs.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.GraphicList.GraphicRegionList.SubItemRegionList
{
    /// <summary>
    /// Self-drawn row whose cells sit under the columns of its list (each cell under the column
    /// whose ColumnIndex names it); cells that are GraphicRegionListSubItem draw themselves and
    /// get the mouse events of their area.
    /// </summary>
    public class GraphicRegionListItemWithSubItems : GraphicRegionListItem
    {
        /// <summary>
        /// Source of the columns; when it is null every cell area is empty, so nothing is drawn or
        /// hit.
        /// </summary>
        protected GraphicList list;
        protected Font font = new Font("Arial", 12F, FontStyle.Regular);
        protected Color foreColor = Color.White;
        private GraphicListSubItem mouseSub;

        public GraphicRegionListItemWithSubItems(GraphicList lst)
        {
            list = lst;
            // Any change to the row repaints it, so edits need no separate redraw call.
            this.Change += new GraphicListItemAction(item_Change);
        }

        void item_Change(GraphicListItem item)
        {
            Repaint();
        }

        /// <summary>
        /// Area of the cell at index within the row drawn at rowRect.
        /// </summary>
        protected Rectangle CellRectangle(int index, Rectangle rowRect)
        {
            // The first visible column with a matching ColumnIndex wins, and its Left is relative
            // to the row: a row at X 10 and a column with Left 100 and Width 80 give a cell from
            // 110 to 190.
            if (list != null)
                foreach (GraphicListColumn c in list.Columns)
                    if (c.ColumnIndex == index && c.Visible)
                        return new Rectangle(rowRect.X + c.Left, rowRect.Y, c.Width, rowRect.Height);
            return Rectangle.Empty;
        }

        protected GraphicListSubItem SubItemAt(int x, out Rectangle cell)
        {
            for (int i = 0; i < Count; i++)
            {
                // Only X is tested, because the row already owns the event and every cell takes
                // the row's full height.
                cell = CellRectangle(i, rectDraw);
                if (!cell.IsEmpty && x >= cell.Left && x < cell.Right)
                    return this[i];
            }
            cell = Rectangle.Empty;
            return null;
        }

        public override void Draw(PaintEventArgs e, bool focused)
        {
            base.Draw(e, focused);
            Graphics g = e.Graphics;
            // The selection tint takes precedence over the focus tint, and both are painted before
            // the cells so the cells stay visible above them.
            if (Selected)
                using (SolidBrush b = new SolidBrush(Color.FromArgb(100, Color.Green)))
                    g.FillRectangle(b, e.ClipRectangle);
            else if (focused)
                using (SolidBrush b = new SolidBrush(Color.FromArgb(50, Color.Gold)))
                    g.FillRectangle(b, e.ClipRectangle);
            for (int i = 0; i < Count; i++)
            {
                Rectangle cell = CellRectangle(i, e.ClipRectangle);
                if (cell.IsEmpty)
                    continue;
                GraphicRegionListSubItem rs = this[i] as GraphicRegionListSubItem;
                if (rs != null)
                    rs.Draw(new PaintEventArgs(g, cell), focused);
                else
                    GraphicRegionListSubItem.DrawText(g, this[i], cell, font, foreColor);
            }
        }

        public override void MouseMove(MouseEventArgs e)
        {
            base.MouseMove(e);
            Rectangle cell;
            GraphicListSubItem s = SubItemAt(e.X, out cell);
            if (s != mouseSub)
            {
                // The old cell gets MouseLeave before the new one gets MouseEnter; plain sub items
                // are tracked here but receive no events.
                if (mouseSub is GraphicRegionListSubItem)
                    ((GraphicRegionListSubItem)mouseSub).MouseLeave();
                mouseSub = s;
                if (mouseSub is GraphicRegionListSubItem)
                    ((GraphicRegionListSubItem)mouseSub).MouseEnter();
            }
            if (s is GraphicRegionListSubItem)
                ((GraphicRegionListSubItem)s).MouseMove(cell, e);
        }

        public override void MouseLeave()
        {
            base.MouseLeave();
            if (mouseSub is GraphicRegionListSubItem)
                ((GraphicRegionListSubItem)mouseSub).MouseLeave();
            // Cleared so that the next move into the same cell raises MouseEnter again.
            mouseSub = null;
        }

        public override void MouseDown(MouseEventArgs e)
        {
            base.MouseDown(e);
            Rectangle cell;
            // The cell is hit-tested again rather than read from mouseSub, so a press with no move
            // before it still reaches its cell.
            GraphicRegionListSubItem s = SubItemAt(e.X, out cell) as GraphicRegionListSubItem;
            if (s != null)
                s.MouseDown(cell, e);
        }

        public override void MouseUp(MouseEventArgs e)
        {
            base.MouseUp(e);
            Rectangle cell;
            // The release goes to the cell under the pointer at that moment, which need not be the
            // cell that got MouseDown.
            GraphicRegionListSubItem s = SubItemAt(e.X, out cell) as GraphicRegionListSubItem;
            if (s != null)
                s.MouseUp(cell, e);
        }
    }
}
