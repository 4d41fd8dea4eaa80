/*
 * Covers a disconnected device's window with a darkened snapshot of that window and a centred
 * message. Setting ShadowedControl takes the snapshot through UpdateShadow, which must be called
 * again whenever the window's look changes. OnPaint only redraws the stored bitmap, and Dispose
 * frees it.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SelraNia.UI.DeviceUI.Calibration
{
    /// <summary>
    /// Laid over a window while its device is disconnected: a dimmed picture of the shadowed
    /// control (taken when it is set, again on UpdateShadow) with the message on top.
    /// </summary>
    public class pnlDeviceDisconnect : GraphicControl
    {
        private Control shadowed;
        private Bitmap shadow;

        public Control ShadowedControl
        {
            get { return shadowed; }
            set
            {
                shadowed = value;
                UpdateShadow();
            }
        }

        /// <summary>Takes the picture of the shadowed control again.</summary>
        public void UpdateShadow()
        {
            // The old bitmap is freed before a new one is taken, so the panel holds at most one.
            if (shadow != null)
            {
                shadow.Dispose();
                shadow = null;
            }
            // A control with zero width or height gets no snapshot, because a Bitmap of that size
            // cannot be made. The panel then paints only the dimming and the text.
            if (shadowed != null && shadowed.Width > 0 && shadowed.Height > 0)
            {
                shadow = new Bitmap(shadowed.Width, shadowed.Height, PixelFormat.Format32bppArgb);
                bool visible = Visible;
                // The panel hides itself while the control is drawn so it is left out of the
                // picture, then takes back its earlier visibility.
                Visible = false;
                shadowed.DrawToBitmap(shadow, new Rectangle(Point.Empty, shadowed.Size));
                Visible = visible;
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (shadow != null)
                e.Graphics.DrawImage(shadow, 0, 0);
            // Alpha 160 of 255 darkens the whole client area to about 63 percent black, whether or
            // not there is a snapshot.
            using (SolidBrush dim = new SolidBrush(Color.FromArgb(160, Color.Black)))
                e.Graphics.FillRectangle(dim, ClientRectangle);
            TextRenderer.DrawText(e.Graphics, "The device is disconnected. Connect it again to go on.",
                new Font("Arial", 12F, FontStyle.Bold), ClientRectangle, Color.White,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && shadow != null)
            {
                shadow.Dispose();
                shadow = null;
            }
            base.Dispose(disposing);
        }
    }
}
