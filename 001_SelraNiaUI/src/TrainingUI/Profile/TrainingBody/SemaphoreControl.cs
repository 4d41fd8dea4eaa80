/*
 * Shows a three-second countdown using a one-second WinForms timer. BeginStartCounting resets the
 * count, shows the label and starts the timer. Each tick lowers the count and redraws it, and the
 * tick that reaches zero hides the control and raises OnStart. Dispose stops and releases the
 * timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.GE.Controls;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    /// <summary>
    /// The countdown before the ride starts, laid over the middle of the ride screen: "Get ready"
    /// and the seconds left. It counts by its own clock, so it ends whether the globe shows
    /// anything or not; then it hides and raises OnStart.
    /// </summary>
    public class SemaphoreControl : GEControlElement, ISemaphoreControl
    {
        private const int Seconds = 3;
        private GraphicLabel lbCount;
        private Timer tmrCount;
        private int left;

        public event EventHandler OnStart;

        public SemaphoreControl()
            : base()
        {
            BackColor = Color.Black;
            Size = new Size(260, 130);
            Visible = false;
            lbCount = new GraphicLabel();
            lbCount.Dock = DockStyle.Fill;
            lbCount.BackColor = Color.Transparent;
            lbCount.ForeColor = Color.Gold;
            lbCount.Font = new Font("Arial", 36F, FontStyle.Bold, GraphicsUnit.Pixel);
            lbCount.HorizontalTextAligment = StringAlignment.Center;
            lbCount.VerticalStringAligment = StringAlignment.Center;
            Controls.Add(lbCount);
            tmrCount = new Timer();
            tmrCount.Interval = 1000;
            tmrCount.Tick += new EventHandler(tmrCount_Tick);
        }

        public void BeginStartCounting()
        {
            // A call made while the countdown runs is ignored, so the countdown cannot restart
            // partway through.
            if (tmrCount.Enabled)
                return;
            left = Seconds;
            ShowCount();
            Visible = true;
            BringToFront();
            tmrCount.Start();
        }

        public GEControlElement GEControl
        {
            get { return this; }
        }

        void tmrCount_Tick(object sender, EventArgs e)
        {
            // With Seconds = 3 the label first shows 3, then 2 and 1 on the first two ticks. The
            // third tick reaches 0 and starts the ride, so 0 is never shown.
            left--;
            if (left > 0)
            {
                ShowCount();
                return;
            }
            // The timer is stopped before OnStart is raised, so a handler that calls
            // BeginStartCounting again is not turned away by the Enabled check.
            tmrCount.Stop();
            Visible = false;
            if (OnStart != null)
                OnStart(this, EventArgs.Empty);
        }

        private void ShowCount()
        {
            lbCount.LabelText = Resource.SamaphoreText + "\n" + left;
            UpdateGoogleRegion();
        }

        protected override void Dispose(bool disposing)
        {
            // Nulling tmrCount makes a repeated Dispose call skip this block.
            if (disposing && tmrCount != null)
            {
                tmrCount.Stop();
                tmrCount.Dispose();
                tmrCount = null;
            }
            base.Dispose(disposing);
        }
    }
}
