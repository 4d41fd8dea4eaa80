using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Dialog;
using SelraNia.UI.Panels;

namespace SelraNia.UI.Tracks.Internet
{
    /// <summary>
    /// Wait overlay laid over a control while a search runs: it shows a darkened picture of the
    /// shadowed control, a text and a running wait slider.
    /// </summary>
    public class FindProgressPanel : GraphicPanel
    {
        private Control shadowedControl;
        private Bitmap shadow;
        protected Label lbText;
        protected WaitSlider slider;

        public FindProgressPanel()
        {
            lbText = new Label();
            lbText.BackColor = Color.Transparent;
            lbText.ForeColor = Color.White;
            lbText.Font = new Font("Arial", 12F, FontStyle.Bold);
            lbText.TextAlign = ContentAlignment.BottomCenter;
            lbText.Text = Resource.FindProgressText;

            slider = new WaitSlider();
            slider.WaitProgress = true;
            slider.Height = 20;

            BackColor = Color.FromArgb(38, 38, 38);
            Controls.Add(lbText);
            Controls.Add(slider);
            LayoutContent();
        }

        /// <summary>
        /// The control under the overlay; its picture is taken when it is set and on UpdateShadow.
        /// </summary>
        public Control ShadowedControl
        {
            get { return shadowedControl; }
            set
            {
                shadowedControl = value;
                UpdateShadow();
            }
        }

        /// <summary>
        /// Takes a new picture of the shadowed control (without this overlay on it).
        /// </summary>
        public void UpdateShadow()
        {
            Bitmap old = shadow;
            shadow = null;
            if (shadowedControl != null && shadowedControl.IsHandleCreated &&
                shadowedControl.Width > 0 && shadowedControl.Height > 0)
            {
                bool visible = Visible;
                Visible = false;
                shadow = new Bitmap(shadowedControl.Width, shadowedControl.Height);
                shadowedControl.DrawToBitmap(shadow, new Rectangle(0, 0, shadow.Width, shadow.Height));
                Visible = visible;
            }
            if (old != null)
                old.Dispose();
            Invalidate();
        }

        private void LayoutContent()
        {
            int w = Math.Max(40, Width / 2);
            lbText.SetBounds((Width - w) / 2, Height / 2 - 40, w, 34);
            slider.SetBounds((Width - w) / 2, Height / 2, w, 20);
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            LayoutContent();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (shadow != null)
                e.Graphics.DrawImageUnscaled(shadow, 0, 0);
            using (SolidBrush b = new SolidBrush(Color.FromArgb(160, Color.Black)))
                e.Graphics.FillRectangle(b, ClientRectangle);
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
