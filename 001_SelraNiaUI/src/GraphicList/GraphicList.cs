using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SelraNia.UI.Panels;

namespace SelraNia.UI.GraphicList
{
    /// <summary>
    /// List with column headers (pnlTop), rows drawn by a painter (in pnlList) and a scroll bar.
    /// A click on a header sorts the rows by that column; the selection stays with the rows.
    /// </summary>
    public class GraphicList : UserControl
    {
        protected GraphicPanel pnlTop;
        protected GraphicPanel pnlBody;
        protected GraphicPanel pnlLeft;
        protected GraphicPanel pnlList;
        protected Splitter splitter;
        protected VScrollBar ScrollBar;

        protected GraphicListItemList items = new GraphicListItemList();
        private GraphicListColumnList columns;
        private IListPainter painter;

        public GraphicList()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            pnlTop = new GraphicPanel();
            pnlBody = new GraphicPanel();
            pnlLeft = new GraphicPanel();
            pnlList = new GraphicPanel();
            splitter = new Splitter();
            ScrollBar = new VScrollBar();

            this.SuspendLayout();
            pnlTop.Dock = DockStyle.Top;
            pnlTop.Height = 30;
            pnlTop.Name = "pnlTop";
            pnlTop.BackColor = Color.Transparent;
            pnlLeft.Dock = DockStyle.Left;
            pnlLeft.Width = 0;
            pnlLeft.Name = "pnlLeft";
            pnlLeft.BackColor = Color.Transparent;
            splitter.Dock = DockStyle.Left;
            splitter.Width = 0;
            splitter.Name = "splitter";
            pnlBody.Dock = DockStyle.Fill;
            pnlBody.Name = "pnlBody";
            pnlBody.BackColor = Color.Transparent;
            ScrollBar.Dock = DockStyle.Right;
            ScrollBar.Name = "ScrollBar";
            ScrollBar.Minimum = 0;
            ScrollBar.Maximum = 0;
            pnlList.Dock = DockStyle.Fill;
            pnlList.Name = "pnlList";
            pnlList.BackColor = Color.Transparent;

            pnlBody.Controls.Add(pnlList);
            pnlBody.Controls.Add(ScrollBar);
            this.Controls.Add(pnlBody);
            this.Controls.Add(splitter);
            this.Controls.Add(pnlLeft);
            this.Controls.Add(pnlTop);
            this.ResumeLayout(false);

            columns = new GraphicListColumnList(pnlTop, this);
            columns.ColumnChange += new GraphicListColumnAction(columns_ColumnChange);

            items.ItemAdded += new GraphicListItemAction(items_CountChange);
            items.ItemRemoved += new GraphicListItemAction(items_CountChange);
            items.ItemChange += new GraphicListItemAction(items_ItemChange);
            items.ItemSelectChange += new GraphicListItemAction(items_ItemChange);

            ScrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);
            pnlList.Resize += new EventHandler(pnlList_Resize);
        }

        public GraphicListItemList Items
        {
            get { return items; }
        }

        public GraphicListColumnList Columns
        {
            get { return columns; }
        }

        /// <summary>
        /// The selected rows, in list order.
        /// </summary>
        public GraphicListItem[] SelectedItems
        {
            get
            {
                List<GraphicListItem> sel = new List<GraphicListItem>();
                foreach (GraphicListItem i in items)
                    if (i.Selected)
                        sel.Add(i);
                return sel.ToArray();
            }
        }

        /// <summary>
        /// Draws the rows; a painter that is a control fills pnlList.
        /// </summary>
        public IListPainter Painter
        {
            get { return painter; }
            set
            {
                if (painter == value)
                    return;
                Control old = painter as Control;
                if (old != null)
                {
                    old.MouseWheel -= new MouseEventHandler(painter_MouseWheel);
                    pnlList.Controls.Remove(old);
                }
                painter = value;
                if (painter == null)
                    return;
                if (painter.PaintList != this)
                    painter.PaintList = this;
                Control c = painter as Control;
                if (c != null)
                {
                    c.Dock = DockStyle.Fill;
                    c.MouseWheel += new MouseEventHandler(painter_MouseWheel);
                    pnlList.Controls.Add(c);
                }
                UpdateScroll();
            }
        }

        /// <summary>
        /// Sorts the rows by the column whose ColumnSortIndex is set.
        /// </summary>
        public void SortItems()
        {
            foreach (GraphicListColumn c in columns)
            {
                if (c.ColumnSortIndex != 0 && c.ColumnIndex >= 0)
                {
                    items.Sort(new GraphicListItemSorter(c.ColumnIndex, c.ColumnSortIndex > 0));
                    break;
                }
            }
            if (painter != null)
                painter.Invalidate();
        }

        void columns_ColumnChange(GraphicListColumn c)
        {
            if (c != null && c.ColumnSortIndex != 0)
                SortItems();
            else if (painter != null)
                painter.Invalidate();
        }

        void items_CountChange(GraphicListItem item)
        {
            UpdateScroll();
            if (painter != null && !painter.MultiEditMode)
                painter.Invalidate();
        }

        void items_ItemChange(GraphicListItem item)
        {
            if (painter != null && !painter.MultiEditMode)
                painter.Invalidate();
        }

        void pnlList_Resize(object sender, EventArgs e)
        {
            UpdateScroll();
        }

        void ScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (painter != null && painter.ItemOffset != ScrollBar.Value)
            {
                painter.ItemOffset = ScrollBar.Value;
                painter.Invalidate();
            }
        }

        void painter_MouseWheel(object sender, MouseEventArgs e)
        {
            int v = ScrollBar.Value - Math.Sign(e.Delta) * Math.Max(1, ScrollBar.SmallChange);
            int max = Math.Max(0, ScrollBar.Maximum - ScrollBar.LargeChange + 1);
            if (v > max) v = max;
            if (v < 0) v = 0;
            ScrollBar.Value = v;
        }

        /// <summary>
        /// Under Mono every thread's windows share one X connection, and a shown scroll bar whose
        /// thumb moves waits for the X server's answer to the copy of its window. The message loop
        /// of a wait box on its own thread (RENVEVIADialogWait) would take that answer away, so the
        /// thumb moves under Mono's X library lock, which keeps that loop out meanwhile.
        /// </summary>
        private static readonly FieldInfo xlibLock = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11")?.GetField("XlibLock", BindingFlags.Static | BindingFlags.NonPublic);

        /// <summary>
        /// Fits the scroll bar to the rows and to the rows the painter shows; the first row shown
        /// moves back when rows are gone.
        /// </summary>
        protected void UpdateScroll()
        {
            int shown = (painter != null) ? Math.Max(1, painter.DisplayedItemsCount) : 1;
            int max = Math.Max(0, items.Count - 1);
            int top = Math.Max(0, items.Count - shown);
            lock (xlibLock?.GetValue(null) ?? this)
            {
                ScrollBar.LargeChange = shown;
                ScrollBar.SmallChange = 1;
                ScrollBar.Maximum = max;
                if (ScrollBar.Value > top)
                    ScrollBar.Value = top;
            }
            ScrollBar.Enabled = items.Count > shown;
            if (painter != null && painter.ItemOffset > top)
                painter.ItemOffset = top;
        }
    }
}
