using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.DeviceUI.Calibration
{
    /// <summary>
    /// A page of the PowerBeam calibration: a text in the content area and the navigation buttons
    /// of the page in the lower area (Exit ends the wizard, Next goes on).
    /// </summary>
    public class pnlCalibrationPage : WizzardPanel
    {
        protected Label lbText;
        protected Button btnExit;
        protected Button btnNext;

        public pnlCalibrationPage(WizzardHeader h, string text, bool next, string exitText)
            : base(h)
        {
            lbText = new Label();
            lbText.Dock = DockStyle.Fill;
            lbText.ForeColor = Color.White;
            lbText.Font = new Font("Arial", 12F);
            lbText.Text = text;
            pnlContent.Controls.Add(lbText);
            btnExit = NewButton(exitText, 560);
            btnExit.Click += delegate { CallEnd(); };
            if (next)
            {
                btnNext = NewButton("Next", 474);
                btnNext.Click += delegate { CallNextStep(); };
            }
        }

        private Button NewButton(string text, int left)
        {
            Button btn = new Button();
            btn.BackColor = Color.WhiteSmoke;
            btn.ForeColor = Color.Black;
            btn.Location = new Point(left, 55);
            btn.Size = new Size(83, 28);
            btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn.Text = text;
            pnlDown.Controls.Add(btn);
            return btn;
        }
    }

    /// <summary>The trainer is not connected yet: switch it on and connect it.</summary>
    public class pnlCalibrationPrepare : pnlCalibrationPage
    {
        public pnlCalibrationPrepare(WizzardHeader h)
            : base(h, "Switch the PowerBeam trainer on and connect it. The calibration goes on once the trainer answers.", false, "Exit")
        {
        }
    }

    /// <summary>
    /// The trainer answers: its last calibration (the roll time in seconds, or unknown while the
    /// trainer has not sent its information) and Next to begin.
    /// </summary>
    public class pnlCalibrationStart : pnlCalibrationPage
    {
        private double calibrationValue = -1d;

        public pnlCalibrationStart(WizzardHeader h)
            : base(h, "", true, "Exit")
        {
            CalibrationValue = -1d;
        }

        /// <summary>The roll time of the last calibration in seconds; below zero when unknown.</summary>
        public double CalibrationValue
        {
            get { return calibrationValue; }
            set
            {
                calibrationValue = value;
                lbText.Text = "Press Next (or the trainer's button) and pedal up to speed.\n\nLast calibration: " +
                    (value < 0 ? "-" : value.ToString("0.00") + " s");
            }
        }
    }

    /// <summary>
    /// Speeding up: shows the speed and, once the trainer calibrates (StartProgress), fills the bar
    /// up to 22 mph; reaching it goes on to the coast down page. ManualFinish ends the page when
    /// the trainer reports the result.
    /// </summary>
    public class pnlCalibrationProgress : pnlCalibrationPage
    {
        /// <summary>The speed the trainer wants before the coast down, in m/s (22 mph).</summary>
        const double TargetSpeed = 22 * 1609.344 / 3600d;

        private ProgressBar bar;
        private double speed;
        private bool running;
        private bool finished;
        private bool coastDown;

        public pnlCalibrationProgress(WizzardHeader h)
            : base(h, "Pedal up to speed.", false, "Exit")
        {
            bar = new ProgressBar();
            bar.Dock = DockStyle.Bottom;
            bar.Maximum = 100;
            pnlContent.Controls.Add(bar);
        }

        public bool CalibrationRunning
        {
            get { return running; }
        }

        public bool Finished
        {
            get { return finished; }
        }

        /// <summary>The trainer's speed in m/s.</summary>
        public double ActualSpeed
        {
            get { return speed; }
            set
            {
                speed = value;
                if (finished)
                    return;
                lbText.Text = (running ? "Calibrating: keep speeding up." : "Pedal up to speed.") +
                    "\n\n" + Data.ProgramDataUnit.ConvertLenghtUnit((float)(speed * 3.6d), Data.ProgramDataUnits.Metric, Program.Units).ToString("0.0") +
                    (Program.Units == Data.ProgramDataUnits.Metric ? " km/h" : " mph");
                if (!running)
                    return;
                bar.Value = (int)Math.Min(100d, speed / TargetSpeed * 100d);
                if (speed >= TargetSpeed && !coastDown)
                {
                    coastDown = true;
                    CallNextStep();
                }
            }
        }

        /// <summary>The trainer was asked to calibrate and has not begun yet.</summary>
        public void PrepareProgress()
        {
            bar.Value = 0;
            lbText.Text = "Calibration starts: keep pedalling.";
        }

        /// <summary>The trainer calibrates: the bar follows the speed from now on.</summary>
        public void StartProgress()
        {
            running = true;
            ActualSpeed = speed;
        }

        /// <summary>The trainer reported the result.</summary>
        public void ManualFinish()
        {
            finished = true;
            running = false;
            bar.Value = bar.Maximum;
        }
    }

    /// <summary>Up to speed: stop pedalling and let the wheel roll down until the trainer reports.</summary>
    public class pnlCalibrationCoastDown : pnlCalibrationPage
    {
        public pnlCalibrationCoastDown(WizzardHeader h)
            : base(h, "Stop pedalling now and let the wheel roll until it stops.", false, "Exit")
        {
        }
    }

    /// <summary>The result the trainer reported; Finish (or the trainer's button) closes the wizard.</summary>
    public class pnlCalibrationResult : pnlCalibrationPage
    {
        public pnlCalibrationResult(WizzardHeader h, bool pass)
            : base(h, pass ? "The calibration passed. The trainer is calibrated." : "The calibration failed. Close the wizard and try again.", false, "Finish")
        {
        }
    }
}
