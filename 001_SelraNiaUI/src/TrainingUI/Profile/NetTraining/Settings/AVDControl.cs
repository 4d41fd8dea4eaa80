/*
 * Shows a live level meter for a voice client, repainting every 20 ms while a client is set. The
 * client's capture level becomes a blue bar, and when the auto voice detection level is above -50,
 * a translucent overlay is drawn red up to that level and green beyond it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;

using NetVoiceClient;

namespace SelraNia.UI.TrainingUI.Profile.NetTraining.Settings
{
    public class AVDControl : GraphicPanel
    {
        private Timer tmrDisplay = new Timer();
        private VoiceClient client;

        public AVDControl(VoiceClient client)
        {
            this.client = client;
            tmrDisplay.Tick += new EventHandler(tmrDisplay_Tick);
            tmrDisplay.Interval = 20;
            tmrDisplay.Enabled = true;
        }

        private void tmrDisplay_Tick(object sender, EventArgs e)
        {
            if (this.client == null)
            {
                return;
            }
            this.Invalidate();
        }

        /// <summary>
        /// The timer is stopped and cleared before base disposal so no further ticks call
        /// Invalidate.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (tmrDisplay != null)
            {
                tmrDisplay.Enabled = false;
                tmrDisplay.Dispose();
                tmrDisplay = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Adding 50 maps levels -50..50 onto a 0..100 percentage; for example, -20 gives 30, a
            // bar 30% of Width.
            float current = this.client.CaptureDecibele + 50f;
            if (current < 0f) current = 0f;
            if (current > 100f) current = 100f;
            e.Graphics.FillRectangle(Brushes.Blue, new RectangleF(0f, 0f, (Width * (current / 100f)), Height));

            if (this.client.GetSettings().AutoVoiceDetectionLevel > -50f)
            {
                float at = this.client.GetSettings().AutoVoiceDetectionLevel + 50f;
                if (at > 100f) at = 100f;

                // The boundary is cut to whole pixels; a level of -10 on a 200-pixel panel gives
                // at 40 and l 80.
                float l = (int)((Width * (at / 100f)));

                using (SolidBrush redBrush = new SolidBrush(Color.FromArgb(100,Color.Red)))
                using (SolidBrush greenBrush = new SolidBrush(Color.FromArgb(100,Color.Green)))
                {
                    e.Graphics.FillRectangle(redBrush, new RectangleF(0f, 0f, l, Height));
                    e.Graphics.FillRectangle(greenBrush, new RectangleF(l+1f, 0f, Width - l + 1f, Height));
                }
            }
        }
    }
}
