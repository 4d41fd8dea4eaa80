using System;
using System.Drawing;
using System.Windows.Forms;
using Device.TestDevice;

namespace SelraNia.UI.TrainingUI.Profile.Presentation
{
    /// <summary>
    /// Small window beside a presentation ride that drives its demo trainer: the speed, power,
    /// cadence and heart rate set here are what the trainer reports. The window closes only
    /// once ExitEnabled is set (by the presentation panel when it ends).
    /// </summary>
    public class frmPresentationControl : Form
    {
        private PresentationDevice device;
        private bool exitEnabled = false;
        private TrackBar tbSpeed, tbPower, tbCadence, tbHeartRate;

        public frmPresentationControl(PresentationDevice dev)
        {
            device = dev;
            Text = Resource.PresentationTitle;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(320, 4 * 56 + 10);
            // Beside the ride: the top right corner of the screen.
            StartPosition = FormStartPosition.Manual;
            Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - Width, Screen.PrimaryScreen.WorkingArea.Top);
            tbSpeed = AddSlider(Resource.PresentationSpeed, 0, 60, 30, 0);
            tbPower = AddSlider(Resource.PresentationPower, 0, 600, 200, 1);
            tbCadence = AddSlider(Resource.PresentationCadence, 0, 150, 90, 2);
            tbHeartRate = AddSlider(Resource.PresentationHeartRate, 0, 220, 130, 3);
            SendValues();
        }

        private TrackBar AddSlider(string title, int min, int max, int value, int row)
        {
            Label l = new Label();
            l.Text = title;
            l.AutoSize = true;
            l.Location = new Point(10, 10 + row * 56);
            TrackBar tb = new TrackBar();
            tb.Minimum = min;
            tb.Maximum = max;
            tb.Value = value;
            tb.TickStyle = TickStyle.None;
            tb.AutoSize = false;
            tb.Location = new Point(10, 28 + row * 56);
            tb.Size = new Size(300, 26);
            tb.ValueChanged += delegate { SendValues(); };
            Controls.Add(l);
            Controls.Add(tb);
            return tb;
        }

        /// <summary>
        /// The speed slider is in km/h; the trainer takes m/s.
        /// </summary>
        private void SendValues()
        {
            device.SetPresentationData(tbSpeed.Value / 3.6f, tbPower.Value, tbCadence.Value, tbHeartRate.Value);
        }

        /// <summary>
        /// While false, closing the window is refused.
        /// </summary>
        public bool ExitEnabled
        {
            get { return exitEnabled; }
            set { exitEnabled = value; }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!exitEnabled && e.CloseReason == CloseReason.UserClosing)
                e.Cancel = true;
            base.OnFormClosing(e);
        }
    }
}
