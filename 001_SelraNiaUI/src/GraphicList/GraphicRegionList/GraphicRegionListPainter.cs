/*
 * Draws the rows of a GraphicList as a stack of slots paddingVertical + itmHeight high, starting
 * at row offset, and turns mouse input into selection and row events. PaintList binds the painter
 * to a list: it follows the list's add and remove events to hook each GraphicRegionListItem's
 * repaint request, and it makes itself the list's Painter. A single row is repainted through
 * RedrawItem, except during a multi-edit, when one full repaint follows EndMultiEdit. ItemIndexAt
 * and ItemRectangle map between y positions and row indexes, and painting and mouse handling both
 * rely on them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.GraphicList.GraphicRegionList
{
    /// <summary>
    /// Painter of a GraphicList whose rows draw themselves (GraphicRegionListItem). Rows are
    /// itmHeight high with paddingVertical above each; offset is the first row shown. A click
    /// selects a row (Ctrl toggles, Shift takes the range when multiselect is on) and raises
    /// ItemClick; mouse moves and presses are handed on to the row under the mouse.
    /// </summary>
    public class GraphicRegionListPainter : Control, IListPainter
    {
        protected GraphicList list;
        protected int itmHeight = 24;
        protected int offset = 0;
        protected int paddingVertical = 2;
        /// <summary>
        /// With selecting off, clicks leave the selection alone. multiselect decides whether Ctrl
        /// and Shift count, and focusing whether the row under the mouse is drawn as focused.
        /// </summary>
        protected bool selecting = true;
        protected bool multiselect = true;
        protected bool focusing = true;

        /// <summary>
        /// Depth of nested BeginMultiEdit calls; row repaint requests are dropped while it is above
        /// zero.
        /// </summary>
        private int multiEdit = 0;
        /// <summary>
        /// Index of the row hit by the last click without a Shift range; a Shift range starts here.
        /// It stays -1 until the first such click.
        /// </summary>
        private int anchorIndex = -1;
        /// <summary>
        /// The row under the mouse, passed to DrawItem as focused and sent MouseEnter, MouseMove
        /// and MouseLeave.
        /// </summary>
        private GraphicListItem mouseItem;
        /// <summary>
        /// The row of the last left press, or null after a press on empty space; ItemDoubleClick
        /// reports it.
        /// </summary>
        private GraphicListItem lastClicked;
        private GraphicListItemAction repaintHandler;

        public virtual event GraphicListItemAction ItemClick;
        public event GraphicListItemAction ItemDoubleClick;
        public event IListPainterAction MultiEditFinished;

        public GraphicRegionListPainter(GraphicList lst)
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.BackColor = Color.Transparent;
            this.ForeColor = Color.White;
            repaintHandler = new GraphicListItemAction(item_RepaintNeed);
            PaintList = lst;
        }

        #region IListPainter
        public GraphicList PaintList
        {
            get { return list; }
            set
            {
                if (list == value)
                    return;
                // The old list's rows are all handled as removed, which unhooks their repaint
                // requests and clears mouseItem. A freshly made delegate unhooks because it equals
                // the one hooked.
                if (list != null)
                {
                    list.Items.ItemAdded -= new GraphicListItemAction(Items_ItemAdded);
                    list.Items.ItemRemoved -= new GraphicListItemAction(Items_ItemRemoved);
                    foreach (GraphicListItem i in list.Items)
                        Items_ItemRemoved(i);
                }
                list = value;
                // Setting null leaves the painter unbound and does not touch the old list's
                // Painter.
                if (list == null)
                    return;
                list.Items.ItemAdded += new GraphicListItemAction(Items_ItemAdded);
                list.Items.ItemRemoved += new GraphicListItemAction(Items_ItemRemoved);
                foreach (GraphicListItem i in list.Items)
                    Items_ItemAdded(i);
                // Painter is set only after every row is hooked.
                list.Painter = this;
            }
        }

        public int ItemOffset
        {
            get { return offset; }
            // Only values below zero are raised to zero; no upper bound is applied here.
            set { offset = Math.Max(0, value); Invalidate(); }
        }

        public int DisplayedItemsCount
        {
            // With the defaults a slot is 26 pixels, so Height 100 shows 3 rows; the count is
            // never below 1.
            get { return Math.Max(1, Height / (paddingVertical + itmHeight)); }
        }

        public int OptimalHeight
        {
            // Four rows with the defaults need 4 × 26 + 2 = 106 pixels, the extra padding being
            // below the last row.
            get { return (list == null) ? 0 : list.Items.Count * (paddingVertical + itmHeight) + paddingVertical; }
        }

        public bool MultiEditMode
        {
            get { return multiEdit > 0; }
        }

        /// <summary>
        /// Holds repainting back until EndMultiEdit.
        /// </summary>
        public virtual void BeginMultiEdit()
        {
            multiEdit++;
        }

        public virtual void EndMultiEdit()
        {
            // A call with no open multi-edit still repaints and raises MultiEditFinished.
            if (multiEdit > 0)
                multiEdit--;
            if (multiEdit > 0)
                return;
            Invalidate();
            if (MultiEditFinished != null)
                MultiEditFinished(this);
        }
        #endregion

        #region Settings
        public int ItemHeight
        {
            get { return itmHeight; }
            // Kept at 1 or more so the slot size used in divisions never reaches zero, since
            // paddingVertical is not below zero here.
            set { itmHeight = Math.Max(1, value); Invalidate(); }
        }

        public bool MultiSelect
        {
            get { return multiselect; }
            set { multiselect = value; }
        }

        public bool Selecting
        {
            get { return selecting; }
            set { selecting = value; }
        }

        public bool Focusing
        {
            get { return focusing; }
            set { focusing = value; Invalidate(); }
        }
        #endregion

        void Items_ItemAdded(GraphicListItem item)
        {
            GraphicRegionListItem r = item as GraphicRegionListItem;
            if (r != null)
                r.onRepaintNeed += repaintHandler;
        }

        void Items_ItemRemoved(GraphicListItem item)
        {
            GraphicRegionListItem r = item as GraphicRegionListItem;
            if (r != null)
                r.onRepaintNeed -= repaintHandler;
            if (mouseItem == item)
                mouseItem = null;
        }

        void item_RepaintNeed(GraphicListItem item)
        {
            // Requests made during a multi-edit are dropped, because EndMultiEdit repaints
            // everything.
            if (!MultiEditMode)
                RedrawItem(item);
        }

        /// <summary>
        /// Index in list.Items of the row at y, or -1 for the padding between rows and below the
        /// last row.
        /// </summary>
        protected int ItemIndexAt(int y)
        {
            if (list == null || y < 0)
                return -1;
            int slot = paddingVertical + itmHeight;
            // With the defaults (slot 26): y = 1 gives remainder 1, which is padding, so -1; y =
            // 30 gives remainder 4, so the row is 30 / 26 + offset = 1 + offset.
            if (y % slot <= paddingVertical)
                return -1;
            int i = y / slot + offset;
            return (i < list.Items.Count) ? i : -1;
        }

        /// <summary>
        /// Area of a row on the painter, empty when it is scrolled out.
        /// </summary>
        protected Rectangle ItemRectangle(int index)
        {
            int slot = paddingVertical + itmHeight;
            int pos = index - offset;
            // With offset 1, index 3 gives pos 2, a row at y 54. Rows above offset, or with a top
            // past Height, give Rectangle.Empty. An item missing from the list gives IndexOf -1,
            // and so an empty rectangle too while offset is not negative.
            if (pos < 0 || pos * slot > Height)
                return Rectangle.Empty;
            return new Rectangle(0, pos * slot + paddingVertical, Width, itmHeight);
        }

        public void RedrawItem(GraphicListItem item)
        {
            if (list == null)
                return;
            Rectangle r = ItemRectangle(list.Items.IndexOf(item));
            if (!r.IsEmpty)
                Invalidate(r);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (list == null)
                return;
            // The loop starts at offset and stops at the first empty rectangle, which is the first
            // row below the painter. Rows outside the area being repainted are skipped, and the
            // clip keeps each row's drawing inside its own slot.
            for (int i = offset; i < list.Items.Count; i++)
            {
                Rectangle r = ItemRectangle(i);
                if (r.IsEmpty)
                    break;
                if (!r.IntersectsWith(e.ClipRectangle))
                    continue;
                e.Graphics.SetClip(r);
                // A row is drawn as focused only when focusing is on and the mouse is over it.
                DrawItem(e.Graphics, list.Items[i], i, r, focusing && list.Items[i] == mouseItem);
                e.Graphics.ResetClip();
            }
        }

        /// <summary>
        /// Draws one row: a GraphicRegionListItem draws itself, any other row its cells under the
        /// columns.
        /// </summary>
        protected virtual void DrawItem(Graphics g, GraphicListItem item, int index, Rectangle r, bool focused)
        {
            GraphicRegionListItem ri = item as GraphicRegionListItem;
            if (ri != null)
                ri.Draw(new PaintEventArgs(g, r), focused);
            else
                DrawCells(g, item, r, Font, ForeColor);
        }

        /// <summary>
        /// Draws the cells of a row, each under the column whose ColumnIndex names it.
        /// </summary>
        protected void DrawCells(Graphics g, GraphicListItem item, Rectangle r, Font font, Color color)
        {
            foreach (GraphicListColumn c in list.Columns)
            {
                // Columns with a negative ColumnIndex, an index past the row's cell count, or that
                // are hidden are skipped.
                if (c.ColumnIndex < 0 || c.ColumnIndex >= item.Count || !c.Visible)
                    continue;
                // The column's Left is used as an offset from the row's x, so cells line up under
                // their headers.
                Rectangle cell = new Rectangle(r.X + c.Left, r.Y, c.Width, r.Height);
                SubItemRegionList.GraphicRegionListSubItem.DrawText(g, item[c.ColumnIndex], cell, font, color);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int i = ItemIndexAt(e.Y);
            // Padding, space below the rows or no list at all gives -1, and so no row under the
            // mouse.
            GraphicListItem item = (i >= 0) ? list.Items[i] : null;
            if (item != mouseItem)
            {
                // When the hovered row changes, the old row gets MouseLeave and is repainted
                // before the new one gets MouseEnter and is repainted.
                GraphicRegionListItem old = mouseItem as GraphicRegionListItem;
                GraphicListItem oldItem = mouseItem;
                mouseItem = item;
                if (old != null)
                    old.MouseLeave();
                if (oldItem != null)
                    RedrawItem(oldItem);
                if (mouseItem is GraphicRegionListItem)
                    ((GraphicRegionListItem)mouseItem).MouseEnter();
                if (mouseItem != null)
                    RedrawItem(mouseItem);
            }
            // Every move is passed on to the row now under the mouse, whether or not it changed.
            if (mouseItem is GraphicRegionListItem)
                ((GraphicRegionListItem)mouseItem).MouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (mouseItem is GraphicRegionListItem)
                ((GraphicRegionListItem)mouseItem).MouseLeave();
            if (mouseItem != null)
                RedrawItem(mouseItem);
            mouseItem = null;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int i = ItemIndexAt(e.Y);
            // A release is only passed on to the row under it and does not change the selection.
            if (i >= 0 && list.Items[i] is GraphicRegionListItem)
                ((GraphicRegionListItem)list.Items[i]).MouseUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The painter takes focus on every press, even right presses and presses on empty
            // space.
            this.Focus();
            if (list == null)
                return;
            // A right press opens ContextMenuStrip at the pointer and leaves the selection and
            // lastClicked as they were.
            if (e.Button == MouseButtons.Right)
            {
                if (ContextMenuStrip != null)
                    ContextMenuStrip.Show(this, e.X, e.Y);
                return;
            }
            int i = ItemIndexAt(e.Y);
            // A press on padding or below the rows clears lastClicked, and without Ctrl or Shift
            // it also deselects every row.
            if (i < 0)
            {
                lastClicked = null;
                if (selecting && (ModifierKeys & (Keys.Control | Keys.Shift)) == Keys.None)
                    foreach (GraphicListItem itm in list.Items)
                        itm.Selected = false;
                return;
            }
            GraphicListItem item = list.Items[i];
            lastClicked = item;
            if (selecting)
                SelectByClick(i);
            GraphicRegionListItem ri = item as GraphicRegionListItem;
            if (ri != null)
            {
                // The row's own MouseDown selects it; the selection made above stands.
                bool sel = ri.Selected;
                ri.MouseDown(e);
                if (ri.Selected != sel)
                    ri.Selected = sel;
            }
            if (ItemClick != null)
                ItemClick(item);
            RedrawItem(item);
        }

        private void SelectByClick(int index)
        {
            // Both are false when multiselect is off, so every click acts as a plain click.
            bool ctrl = multiselect && (ModifierKeys & Keys.Control) == Keys.Control;
            bool shift = multiselect && (ModifierKeys & Keys.Shift) == Keys.Shift;
            GraphicListItem item = list.Items[index];
            // Shift with a valid anchor selects the range: anchor 2 and a click on 5 select rows 2
            // to 5. The other rows are deselected unless Ctrl is also held, and the anchor stays
            // at 2 for the next Shift click.
            if (shift && anchorIndex >= 0 && anchorIndex < list.Items.Count)
            {
                int from = Math.Min(anchorIndex, index);
                int till = Math.Max(anchorIndex, index);
                for (int k = 0; k < list.Items.Count; k++)
                {
                    if (k >= from && k <= till)
                        list.Items[k].Selected = true;
                    else if (!ctrl)
                        list.Items[k].Selected = false;
                }
                return;
            }
            // Ctrl toggles only the clicked row and keeps the rest of the selection.
            if (ctrl)
            {
                item.Selected = !item.Selected;
            }
            else
            {
                // A plain click leaves only the clicked row selected.
                foreach (GraphicListItem itm in list.SelectedItems)
                    if (itm != item)
                        itm.Selected = false;
                item.Selected = true;
            }
            // Any click that does not extend a range moves the anchor to the clicked row.
            anchorIndex = index;
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // Reports the row of the press that began the double click, so a double click on empty
            // space raises nothing.
            if (lastClicked != null && ItemDoubleClick != null)
                ItemDoubleClick(lastClicked);
        }
    }
}
