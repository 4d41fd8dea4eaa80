/*
 * Paints a list column header as its text with a sort arrow at the right, and turns clicks into
 * sort changes. The layout and sort properties raise Change only when their value really differs,
 * so the owning list can react. ColumnFont and ColumnText only repaint, and AllowSizing does
 * neither. A click sets ColumnSortIndex, which repaints and raises Change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.GraphicList
{
    /// <summary>
    /// Column header of a GraphicList: shows the column name and, when the list is sorted by it,
    /// the direction. A click sorts by the column, a second click turns the direction.
    /// ColumnIndex is the index of the row cell the column shows.
    /// </summary>
    public class GraphicListColumn : Control
    {
        private bool autoFillToEnd = false;
        private bool allowSizing = true;
        private int columnIndex = 0;
        private int columnSortIndex = 0;
        private float percentSize = 0;
        /// <summary>
        /// GraphicsUnit.Pixel gives the font a pixel height that does not follow the screen's DPI.
        /// </summary>
        private Font columnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel);
        private string columnText = "";

        public event GraphicListColumnAction Change;

        public GraphicListColumn()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.ForeColor = Color.White;
        }

        public bool AutoFillToEnd
        {
            get { return autoFillToEnd; }
            set { if (autoFillToEnd != value) { autoFillToEnd = value; CallChange(); } }
        }

        public bool AllowSizing
        {
            get { return allowSizing; }
            // Only stored here; changing it raises no Change.
            set { allowSizing = value; }
        }

        public int ColumnIndex
        {
            get { return columnIndex; }
            set { if (columnIndex != value) { columnIndex = value; CallChange(); } }
        }

        /// <summary>
        /// 0: the list is not sorted by this column; above 0 ascending, below 0 descending.
        /// </summary>
        public int ColumnSortIndex
        {
            get { return columnSortIndex; }
            set
            {
                if (columnSortIndex != value)
                {
                    columnSortIndex = value;
                    Invalidate();
                    CallChange();
                }
            }
        }

        /// <summary>
        /// Width in percent of the header; 0 keeps the width set.
        /// </summary>
        public float PercentSize
        {
            get { return percentSize; }
            set { if (percentSize != value) { percentSize = value; CallChange(); } }
        }

        public Font ColumnFont
        {
            get { return columnFont; }
            set { columnFont = value; Invalidate(); }
        }

        public string ColumnText
        {
            get { return columnText; }
            set { columnText = value; Invalidate(); }
        }

        protected void CallChange()
        {
            if (Change != null)
                Change(this);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // A column bound to no cell cannot sort.
            if (columnIndex < 0)
                return;
            // Unsorted or descending becomes ascending (1), and ascending becomes descending (-1);
            // any other positive value also turns into -1.
            ColumnSortIndex = (columnSortIndex > 0) ? -1 : 1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = ClientRectangle;
            // arrow stays 0 when the column is unsorted, so the text then gets the whole width
            // less 2 pixels.
            int arrow = 0;
            // Headers 4 pixels high or less get no arrow even when sorted.
            if (columnSortIndex != 0 && r.Height > 4)
            {
                // For Height 20: arrow is 10, x is Right - 12 and y is (20 - 5) / 2 = 7. The
                // triangle is 10 wide and 5 tall, pointing up for ascending and down for
                // descending.
                arrow = r.Height / 2;
                int x = r.Right - arrow - 2;
                int y = (r.Height - arrow / 2) / 2;
                Point[] pts;
                if (columnSortIndex > 0)
                    pts = new Point[] { new Point(x, y + arrow / 2), new Point(x + arrow, y + arrow / 2), new Point(x + arrow / 2, y) };
                else
                    pts = new Point[] { new Point(x, y), new Point(x + arrow, y), new Point(x + arrow / 2, y + arrow / 2) };
                using (SolidBrush b = new SolidBrush(ForeColor))
                    e.Graphics.FillPolygon(b, pts);
            }
            // The text area stops arrow + 2 pixels short of the right edge so that text and arrow
            // never overlap.
            if (!String.IsNullOrEmpty(columnText))
                TextRenderer.DrawText(e.Graphics, columnText, columnFont,
                    new Rectangle(r.X, r.Y, r.Width - arrow - 2, r.Height), ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
