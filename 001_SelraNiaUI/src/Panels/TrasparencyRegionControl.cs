using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SelraNia.UI.Panels
{
    /// <summary>
    /// Control laid over a window that paints natively (the globe, the video), where plain
    /// transparency shows nothing: its Region keeps only the pixels that differ from BackColor,
    /// the key colour, so the window beneath shows through the rest.
    /// </summary>
    public class TrasparencyRegionControl : GraphicControl
    {
        private Size regionSize = Size.Empty;

        public TrasparencyRegionControl()
            : base()
        {
        }

        /// <summary>
        /// Rebuilds the region when the size changed since the last build.
        /// </summary>
        public void UpdateRegionTransparency()
        {
            UpdateRegionTransparency(false);
        }

        /// <summary>
        /// Rebuilds the region from what the control and its children paint; force rebuilds it
        /// even at the same size (after the content changed).
        /// </summary>
        public virtual void UpdateRegionTransparency(bool force)
        {
            if (Width <= 0 || Height <= 0)
                return;
            if (!force && regionSize == Size)
                return;
            regionSize = Size;
            using (Bitmap bmp = new Bitmap(Width, Height, PixelFormat.Format32bppArgb))
            {
                try
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                        PaintInto(this, g, Point.Empty);
                }
                catch (Exception)
                {
                    // A control that cannot paint yet keeps its whole area.
                    Region = null;
                    return;
                }
                Region = RegionFromBitmap(bmp, BackColor);
            }
        }

        /// <summary>
        /// Paints the control and its shown children, back to front, at offset on g.
        /// </summary>
        private void PaintInto(Control c, Graphics g, Point offset)
        {
            GraphicsState state = g.Save();
            g.TranslateTransform(offset.X, offset.Y);
            Rectangle area = new Rectangle(0, 0, c.Width, c.Height);
            g.IntersectClip(area);
            PaintEventArgs pe = new PaintEventArgs(g, area);
            InvokePaintBackground(c, pe);
            InvokePaint(c, pe);
            g.Restore(state);
            for (int i = c.Controls.Count - 1; i >= 0; i--)
            {
                Control child = c.Controls[i];
                if (!child.Visible || child.Width <= 0 || child.Height <= 0)
                    continue;
                PaintInto(child, g, new Point(offset.X + child.Left, offset.Y + child.Top));
            }
        }

        /// <summary>
        /// Region of the pixels that are not the key colour, built from horizontal runs.
        /// </summary>
        public static Region RegionFromBitmap(Bitmap bmp, Color key)
        {
            Region reg = new Region(Rectangle.Empty);
            int keyArgb = Color.FromArgb(255, key).ToArgb();
            for (int y = 0; y < bmp.Height; y++)
            {
                int x = 0;
                while (x < bmp.Width)
                {
                    while (x < bmp.Width && IsKey(bmp.GetPixel(x, y), keyArgb))
                        x++;
                    int start = x;
                    while (x < bmp.Width && !IsKey(bmp.GetPixel(x, y), keyArgb))
                        x++;
                    if (x > start)
                        reg.Union(new Rectangle(start, y, x - start, 1));
                }
            }
            return reg;
        }

        private static bool IsKey(Color c, int keyArgb)
        {
            return c.A == 0 || Color.FromArgb(255, c).ToArgb() == keyArgb;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (IsHandleCreated)
                UpdateRegionTransparency();
        }
    }
}
