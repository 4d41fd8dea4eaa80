/*
 * Animates a block sweeping back and forth inside a gray frame while WaitProgress is set. A
 * WinForms timer drives it: each tick moves pos by step and asks for a repaint, and OnPaint draws
 * the block at pos. The timer runs only while the slider is waiting, visible and not disposed, and
 * both WaitProgress and OnVisibleChanged check this again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.Dialog
{
    /// <summary>
    /// Bar that slides a block to and fro while WaitProgress is on, for waits of unknown length.
    /// </summary>
    public class WaitSlider : SelraNia.UI.Panels.GraphicPanel
    {
        private Timer timer;
        private bool waitProgress = false;
        private int pos = 0;
        private int step = 4;

        public WaitSlider()
        {
            timer = new Timer();
            // 40 ms with a 4-pixel step moves the block about 100 pixels a second.
            timer.Interval = 40;
            timer.Tick += new EventHandler(timer_Tick);
            this.BackColor = Color.Transparent;
        }

        public bool WaitProgress
        {
            get { return waitProgress; }
            set
            {
                waitProgress = value;
                UpdateTimer();
                Invalidate();
            }
        }

        private void UpdateTimer()
        {
            // Visible and IsDisposed are read every time, so hiding the slider stops the ticks
            // even while WaitProgress stays on.
            timer.Enabled = waitProgress && Visible && !IsDisposed;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            UpdateTimer();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // With Width 100 the block is 25 wide. pos climbs 0, 4, … 76; there 76 + 25 reaches
            // the edge, so step turns to -4 and pos is clamped to 75. On the way back it reaches
            // -1, step turns again and pos is clamped to 0.
            int block = Math.Max(1, Width / 4);
            pos += step;
            if (pos + block >= Width || pos <= 0)
            {
                step = -step;
                pos = Math.Max(0, Math.Min(pos, Width - block));
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
            e.Graphics.DrawRectangle(Pens.Gray, r);
            if (!waitProgress)
                return;
            int block = Math.Max(1, Width / 4);
            // The block sits one pixel inside the frame, so the border stays visible at both ends.
            e.Graphics.FillRectangle(Brushes.Firebrick, new Rectangle(pos + 1, 1, block - 1, Height - 2));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Stop();
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
