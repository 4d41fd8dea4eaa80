/*
 * Shows a waiting panel while the trainer is not connected and the calibration choice once it is,
 * switching between them on a half-second timer that polls the device status. Choosing to
 * calibrate starts the device's calibration; if it starts, polling stops and the waiting panel
 * stays up until the device raises pass or fail. Pass restores the panels, restarts polling and
 * moves the wizard on; fail restores the panels and polling, so the choice is offered again. The
 * device events may arrive off the UI thread, so both handlers run their work through OnUI, and
 * Dispose unsubscribes the stored delegates.
 */
using System;
using System.Windows.Forms;
using Device;
using Device.TalroDor;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.Calibration
{
    /// <summary>
    /// Wizard page offering to calibrate the trainer before the ride: a waiting screen until the
    /// trainer is connected, then the choice. Calibrating starts the device's calibration and goes
    /// on when it passes; a failed one offers the choice again. Skipping goes on at once.
    /// </summary>
    public class CalibrationChoise : WizzardPagePanel
    {
        private TalroDorDevice device;
        private CalibrationDeviceConnect pnlConnect;
        private CalibrationDeviceInfo pnlInfo;
        private Timer tmrConnect;
        /// <summary>
        /// Both handlers are kept so Dispose can remove exactly the delegates that were added to
        /// the device's events.
        /// </summary>
        private DeviceAction passHandler;
        private DeviceAction failHandler;

        public CalibrationChoise(WizzardHeader h, TalroDorDevice dev)
            : base(h)
        {
            device = dev;
            pnlConnect = new CalibrationDeviceConnect();
            pnlConnect.Dock = DockStyle.Fill;
            pnlInfo = new CalibrationDeviceInfo();
            pnlInfo.Dock = DockStyle.Fill;
            pnlInfo.OnCalibrateClick += new EventHandler(pnlInfo_OnCalibrateClick);
            pnlInfo.OnNoCalibrateClick += new EventHandler(pnlInfo_OnNoCalibrateClick);
            pnlContent.Controls.Add(pnlConnect);
            pnlContent.Controls.Add(pnlInfo);
            // Hidden because the page moves on only through a passed calibration or the skip
            // button.
            btnNext.Visible = false;
            passHandler = new DeviceAction(device_CalibrationPass);
            failHandler = new DeviceAction(device_CalibrationFail);
            device.CalibrationPass += passHandler;
            device.CalibrationFail += failHandler;
            tmrConnect = new Timer();
            tmrConnect.Interval = 500;
            tmrConnect.Tick += delegate { ShowState(); };
            // Called once before the timer starts, so the right panel shows at once rather than
            // after the first 500 ms tick.
            ShowState();
            tmrConnect.Start();
        }

        private bool Connected
        {
            get { return device.DeviceStatus == TalroDorDevice.CONNECTION_STATUS.Connected; }
        }

        private void ShowState()
        {
            pnlConnect.Visible = !Connected;
            pnlInfo.Visible = Connected;
        }

        void pnlInfo_OnCalibrateClick(object sender, EventArgs e)
        {
            // Panels change only when Calibrate reports true; on false the choice stays shown and
            // polling keeps running.
            if (device.Calibrate())
            {
                // Polling must stop here, or the next tick would show the choice again whenever
                // the device still reads as connected during calibration.
                tmrConnect.Stop();
                pnlInfo.Visible = false;
                pnlConnect.Visible = true;
            }
        }

        void pnlInfo_OnNoCalibrateClick(object sender, EventArgs e)
        {
            CallNextStep();
        }

        void device_CalibrationPass(GeneralDevice dev)
        {
            OnUI(delegate { ShowState(); tmrConnect.Start(); CallNextStep(); });
        }

        void device_CalibrationFail(GeneralDevice dev)
        {
            OnUI(delegate { ShowState(); tmrConnect.Start(); });
        }

        private void OnUI(MethodInvoker m)
        {
            // Events arriving after disposal are dropped, since BeginInvoke on a disposed control
            // throws.
            if (IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke(m);
            else
                m();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                tmrConnect.Dispose();
                // Unsubscribing stops the device's events from reaching this disposed page and
                // from keeping it referenced.
                device.CalibrationPass -= passHandler;
                device.CalibrationFail -= failHandler;
            }
            base.Dispose(disposing);
        }
    }
}
