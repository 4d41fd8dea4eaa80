/*
 * Draws a check box and an optional label over the base image panel and flips Checked on each
 * click. Checked reacts only to a real change: it repaints and raises CheckedChange, whether the
 * change came from a click or from code. Changing Text or BorderColor repaints at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.FilterPanel
{
    /// <summary>
    /// Filter switch on an image panel: a check box and its Text; a click turns it and raises
    /// CheckedChange.
    /// </summary>
    public class ImagePanelCheck : SelraNia.UI.Panels.ImagePanel
    {
        private bool check = false;
        private Color borderColor = Color.FromArgb(40, 40, 40);

        public event EventHandler CheckedChange;

        public ImagePanelCheck()
            : base()
        {
            this.Cursor = Cursors.Hand;
        }

        public bool Checked
        {
            get { return check; }
            set
            {
                // Setting the value it already has neither repaints nor raises CheckedChange.
                if (check == value)
                    return;
                check = value;
                Invalidate();
                if (CheckedChange != null)
                    CheckedChange(this, EventArgs.Empty);
            }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Checked = !Checked;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // The box side is Height - 8 kept within 6 to 16: Height 20 gives 12, Height 30 gives
            // 16 and Height 10 gives 6. The box is then centred vertically 5 pixels from the left.
            int size = Math.Max(6, Math.Min(Height - 8, 16));
            Rectangle box = new Rectangle(5, (Height - size) / 2, size, size);
            g.FillRectangle(Brushes.White, box);
            using (Pen p = new Pen(borderColor))
                g.DrawRectangle(p, box);
            if (check)
            {
                // The tick is two 2-pixel strokes: from the left middle down to near the bottom
                // middle, then up to near the top right.
                using (Pen p = new Pen(Color.Black, 2))
                    g.DrawLines(p, new Point[] {
                        new Point(box.Left + 3, box.Top + size / 2),
                        new Point(box.Left + size / 2 - 1, box.Bottom - 4),
                        new Point(box.Right - 3, box.Top + 3) });
            }
            // The text starts 5 pixels right of the box; its width is kept at zero or more, and
            // text too long for it ends in an ellipsis.
            if (!String.IsNullOrEmpty(Text))
                TextRenderer.DrawText(g, Text, Font, new Rectangle(box.Right + 5, 0, Math.Max(0, Width - box.Right - 5), Height),
                    ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
