/*
 * Draws a text string centred in the control as a filled shape with a black rounded outline, and
 * leaves every other pixel to the base control's painting. Three properties hold the text, an
 * optional font and the fill colour. Each setter repaints. Text and font changes also call
 * UpdateGoogleRegion, while a colour change only repaints.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SelraNia.UI.GE.Controls;

namespace SelraNia.UI.Utilities
{
    /// <summary>
    /// Ride value laid over the globe: its text is drawn with a dark outline so it reads on any
    /// map, and the rest of the control stays the key colour (BackColor), which the globe shows
    /// through.
    /// </summary>
    public class LabelStructured : GEControlElement
    {
        private string labelText = "";
        private Font labelFont;
        private Color labelColor = Color.White;

        public LabelStructured()
            : base()
        {
            // UserPaint with the double-buffer flags lets OnPaint draw the whole control in one
            // buffered pass. ResizeRedraw repaints on resize, so the centred text follows the new
            // client rectangle.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public string LabelText
        {
            get { return labelText; }
            set
            {
                if (labelText == value)
                    return;
                // A null value is stored as "", so the Length check in OnPaint never meets null.
                labelText = value ?? "";
                Invalidate();
                UpdateGoogleRegion();
            }
        }

        public Font LabelFont
        {
            // With no font set, the control's own Font is used.
            get { return labelFont ?? Font; }
            set
            {
                labelFont = value;
                Invalidate();
                UpdateGoogleRegion();
            }
        }

        public Color LabelColor
        {
            get { return labelColor; }
            set
            {
                labelColor = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (labelText.Length == 0)
                return;
            Font f = LabelFont;
            using (GraphicsPath path = new GraphicsPath())
            using (StringFormat sf = new StringFormat())
            using (Pen outline = new Pen(Color.Black, 3))
            using (SolidBrush fill = new SolidBrush(labelColor))
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                // AddString takes the em size in device units, so points are turned into pixels: a
                // 12 pt font at 96 dpi gives 96 × 12 / 72 = 16.
                float emSize = e.Graphics.DpiY * f.SizeInPoints / 72f;
                path.AddString(labelText, f.FontFamily, (int)f.Style, emSize, ClientRectangle, sf);
                outline.LineJoin = LineJoin.Round;
                // The outline is stroked before the fill, so the fill covers the inner half of the
                // 3-pixel pen and leaves a 1.5-pixel dark rim outside the letters.
                e.Graphics.DrawPath(outline, path);
                e.Graphics.FillPath(fill, path);
            }
        }
    }
}
