/*
 * A wizard form that calibrates a TalroDor trainer in response to device events. The constructor
 * drops the RU link, assigns the profile and subscribes six device events. It then shows either a
 * waiting panel (status 0) or the start page (status 1). Connect or data events move status 0 to
 * 1, and Next or the hardware button moves 1 to 2. The data handler then starts calibration above
 * a speed threshold and accumulates RealWat/Speed samples, and the pass or fail events move to
 * status 4 and show the result. Each step adds a new panel docked to fill and brought to the
 * front. Dispose unhooks the device, cancels calibration and releases the panels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.TrainingUI.Wizzard;
using Device;
using Device.TalroDor;
using Data;

namespace SelraNia.UI.DeviceUI.Calibration
{
    /// <summary>
    /// Calibration wizard for a TalroDor trainer. The status field drives the flow: 0 waiting for
    /// the trainer, 1 start page, 2 spin-up and progress, 4 result shown. No code path sets it to
    /// 3.
    /// </summary>
    public class frmPowerBeamCalibration : Form
    {
        /// <summary>
        /// Shared by every step panel. Its steps 0 to 4 are enabled and activated as the wizard
        /// advances, and a result enables all five.
        /// </summary>
        WizzardHeader header;
        TalroDorDeviceProfile profile;
        TalroDorDevice device;

        /// <summary>
        /// Starts at Double.MaxValue so that the first RealWat/Speed sample always replaces it. If
        /// no sample arrives, it stays at MaxValue.
        /// </summary>
        double minVal = Double.MaxValue;
        /// <summary>
        /// The average of the collected samples, computed only when calibration passes.
        /// </summary>
        double minFunc = 0;
        /// <summary>
        /// Running sum of the RealWat/Speed samples. Together with minCntr it gives minFunc.
        /// </summary>
        double minBuffer = 0;
        /// <summary>
        /// Number of samples added to minBuffer. Zero means no sample was collected, and the pass
        /// handler then saves nothing.
        /// </summary>
        int minCntr = 0;
        int status = 0;

        IContainer components = null;

        /// <summary>
        /// Delegates are kept in fields so that Dispose can remove them from the device events.
        /// </summary>
        DeviceAction handlerDevDisconnect;
        DeviceAction handlerDevConnect;
        DeviceAction handlerDataInput;
        DeviceAction handlerCalibPass;
        DeviceAction handlerCalibFail;
        DeviceButtonAction handlerButton;


        /// <summary>
        /// A null field means that panel was never shown or has been released. For pnlDisconnect,
        /// non-null means the disconnect overlay is currently shown.
        /// </summary>
        pnlDeviceDisconnect pnlDisconnect = null;
        pnlCalibrationStart pnlStart = null;
        pnlCalibrationResult pnlResult = null;
        pnlCalibrationProgress pnlProgress = null;
        pnlCalibrationPrepare pnlPrepare = null;
        pnlCalibrationCoastDown pnlCoast = null;

        public frmPowerBeamCalibration(TalroDorDevice dev, TalroDorDeviceProfile profile)
        {
            this.profile = profile;
            this.device = dev;
            // The RU link is dropped here. The data handler then ignores every sample until
            // RU_status reports Connected again.
            dev.DisconnectRU();
            device.RUProfile = profile;
            InitializeComponent();
            this.handlerDevDisconnect = new DeviceAction(dev_DeviceDisconnected);
            this.handlerDevConnect = new DeviceAction(dev_DeviceConnected);
            this.handlerDataInput = new DeviceAction(dev_DeviceDataReceive);
            this.handlerButton = new DeviceButtonAction(dev_ButtonClick);
            this.handlerCalibPass = new DeviceAction(dev_CalibrationPass);
            this.handlerCalibFail = new DeviceAction(dev_CalibrationFail);


            dev.DeviceDisconnected += this.handlerDevDisconnect;
            dev.DeviceConnected += this.handlerDevConnect;
            dev.DeviceDataReceive += this.handlerDataInput;
            dev.ButtonClick += this.handlerButton;
            dev.CalibrationPass += this.handlerCalibPass;
            dev.CalibrationFail += this.handlerCalibFail;

            header = new CalibrationWizzardHeader();
            // If the device is not yet connected, status stays 0 and the prepare panel waits;
            // dev_DeviceConnected or dev_DeviceDataReceive later shows the start page. If it is
            // connected, the start page is shown at once with status 1.
            if (dev.DeviceStatus != TalroDorDevice.CONNECTION_STATUS.Connected)
            {
                pnlPrepare = new pnlCalibrationPrepare(header);
                pnlPrepare.Activate();
                this.Controls.Add(pnlPrepare);
                pnlPrepare.Dock = DockStyle.Fill;
                pnlPrepare.BringToFront();
                pnlPrepare.WizzardEnd += new EventHandler(PanelWizzardEnd);
                header.WizzardSteps[0].StepActive = true;
            }
            else
            {
                status = 1;
                pnlStart = new pnlCalibrationStart(header);
                pnlStart.CalibrationValue = dev.CalibrationRollTime.TotalSeconds;
                pnlStart.Activate();
                this.Controls.Add(pnlStart);
                pnlStart.Dock = DockStyle.Fill;
                pnlStart.BringToFront();
                pnlStart.WizzardStepNext += new EventHandler(pnlStart_WizzardStepNext);
                pnlStart.WizzardEnd += new EventHandler(PanelWizzardEnd);
                header.WizzardSteps[1].StepEnabled = true;
                header.WizzardSteps[1].StepActive = true;
            }
        }

        /// <summary>
        /// Finishes the progress panel if one exists, sets status 4 so the hardware button closes
        /// the form, and shows the result panel in its failed state. The collected samples are not
        /// stored.
        /// </summary>
        void dev_CalibrationFail(GeneralDevice dev)
        {
            if (pnlProgress != null) pnlProgress.ManualFinish();
            status = 4;
            pnlResult = new pnlCalibrationResult(header, false);
            pnlResult.Activate();            
            this.Controls.Add(pnlResult);
            pnlResult.Dock = DockStyle.Fill;
            pnlResult.BringToFront();
            header.WizzardSteps[0].StepEnabled = true;
            header.WizzardSteps[1].StepEnabled = true;
            header.WizzardSteps[2].StepEnabled = true;
            header.WizzardSteps[3].StepEnabled = true;
            header.WizzardSteps[4].StepEnabled = true;
            header.WizzardSteps[4].StepActive = true;
        }

        /// <summary>
        /// Stores the measured value in the profile and persists all TalroDor profiles. It does this
        /// only if at least one sample was collected during calibration.
        /// </summary>
        void dev_CalibrationPass(GeneralDevice dev)
        {
            if (pnlProgress != null) pnlProgress.ManualFinish();
            // The guard keeps a division by zero away when no sample arrived. In that case the
            // profile keeps its old value and nothing is saved.
            if (minCntr > 0)
            {
                // minFunc is the average of the samples, and the profile gets minFunc. For
                // example, samples 2.0, 1.5 and 2.5 give minFunc 2.0 and store 2.0.
                this.minFunc = this.minBuffer / minCntr;
                if (profile != null) profile.CalibrationFunction = this.minFunc;
                // Runs whenever samples exist, even if profile is null.
                Program.Devices.TalroDorManager.Save();
            }
            status = 4;
            pnlResult = new pnlCalibrationResult(header, true);
            pnlResult.Activate();
            pnlResult.WizzardEnd += new EventHandler(PanelWizzardEnd);
            this.Controls.Add(pnlResult);
            pnlResult.Dock = DockStyle.Fill;
            pnlResult.BringToFront();
            header.WizzardSteps[0].StepEnabled = true;
            header.WizzardSteps[1].StepEnabled = true;
            header.WizzardSteps[2].StepEnabled = true;
            header.WizzardSteps[3].StepEnabled = true;
            header.WizzardSteps[4].StepEnabled = true;
            header.WizzardSteps[4].StepActive = true;
        }

        /// <summary>
        /// The button that was pressed is not inspected. In status 1 any button acts as Next, in
        /// status 4 it closes the form, and in status 0 or 2 it does nothing.
        /// </summary>
        void dev_ButtonClick(GeneralDevice dev, DeviceButton button)
        {
            switch (status)
            {
                case 1:
                    pnlStart_WizzardStepNext(null, null);
                    break;
                case 4:
                    PanelWizzardEnd(null, null);
                    break;
            }
        }

        void dev_DeviceDataReceive(GeneralDevice dev)
        {
            // Until the RU link is connected, no part of this handler runs, including the status 0
            // to 1 step further down.
            if (device.RU_status != TalroDorDevice.CONNECTION_STATUS.Connected)
                return;
            if (status == 2)
            {
                // Speed * 3.6 converts m/s to km/h. Calibration starts once that exceeds the
                // trainer's 18 mph in km/h, and the CalibrationInProgress check keeps it from
                // being started twice.
                if (device.Speed*3.6d > ProgramDataUnit.ConvertLenghtUnit(18f, ProgramDataUnits.English, ProgramDataUnits.Metric) && !device.CalibrationInProgress)
                {
                   // The device's CalibrationInProgress flag is what stops this from being called
                   // again on the next sample. The progress panel is prepared only once, while it
                   // is not yet running.
                   device.Calibrate();
                   if (!pnlProgress.CalibrationRunning)
                       pnlProgress.PrepareProgress();                   
                }
            }

            //calibration time
            if (pnlStart != null)
            {
                //device info nebol nacitany, cas kalibracie je len odhad
                if (!device.DeviceInfoLoaded)
                    pnlStart.CalibrationValue = -1d;
                else
                    pnlStart.CalibrationValue = device.CalibrationRollTime.TotalSeconds;
            }

            // Any data that arrives means the device is back, so the disconnect overlay is
            // removed.
            if (pnlDisconnect != null)
            {
                this.Controls.Remove(pnlDisconnect);
                pnlDisconnect.Dispose();
                pnlDisconnect = null;
            }

            // The first sample after the device reports calibration as started and inited only
            // starts the progress display and is not collected. Later samples are collected only
            // at Speed 5 or more. For example, RealWat 200 at Speed 10 gives 20, which adds 20 to
            // minBuffer and 1 to minCntr.
            if (pnlProgress != null && !pnlProgress.Finished)
            {
                pnlProgress.ActualSpeed = device.Speed;
                if (device.CalibrationInProgress && device.CalibrationProgressInited)
                {
                    if (!pnlProgress.CalibrationRunning)
                        pnlProgress.StartProgress();
                    else
                    {
                        if (dev.Speed >= 5)
                        {
                            double val = dev.RealWat / dev.Speed;
                            if (val < this.minVal)
                                this.minVal = val;
                            this.minBuffer += val;
                            minCntr++;
                        }
                    }
                }
            }
            // Status is set to 1 first, so this block runs once. A start page created here gets
            // CalibrationRollTime without the DeviceInfoLoaded check above. The next sample then
            // overwrites that value, or sets -1 if the device info is not loaded.
            if (status == 0)
            {
                status = 1;
                pnlStart = new pnlCalibrationStart(header);
                pnlStart.CalibrationValue = device.CalibrationRollTime.TotalSeconds;
                pnlStart.Activate();
                this.Controls.Add(pnlStart);
                pnlStart.Dock = DockStyle.Fill;
                pnlStart.BringToFront();
                pnlStart.WizzardStepNext += new EventHandler(pnlStart_WizzardStepNext);
                pnlStart.WizzardEnd += new EventHandler(PanelWizzardEnd);
                header.WizzardSteps[1].StepEnabled = true;
                header.WizzardSteps[1].StepActive = true;
            }
        }

        /// <summary>
        /// This is the same status 0 to 1 transition as in the data handler. In any later status, a
        /// reconnect only removes the disconnect overlay.
        /// </summary>
        void dev_DeviceConnected(GeneralDevice dev)
        {
            if (status == 0)
            {
                status = 1;
                pnlStart = new pnlCalibrationStart(header);
                pnlStart.CalibrationValue = device.CalibrationRollTime.TotalSeconds;
                pnlStart.Activate();
                this.Controls.Add(pnlStart);
                pnlStart.Dock = DockStyle.Fill;
                pnlStart.BringToFront();
                pnlStart.WizzardStepNext += new EventHandler(pnlStart_WizzardStepNext);
                pnlStart.WizzardEnd += new EventHandler(PanelWizzardEnd);
                header.WizzardSteps[1].StepEnabled = true;
                header.WizzardSteps[1].StepActive = true;
            }
            else
            {
                if (pnlDisconnect != null)
                {
                    this.Controls.Remove(pnlDisconnect);
                    pnlDisconnect.Dispose();
                    pnlDisconnect = null;
                }
            }
        }

        /// <summary>
        /// Every WizzardEnd, and the button in status 4, closes the wizard; disposing it then
        /// cancels calibration and unhooks the device.
        /// </summary>
        void PanelWizzardEnd(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Reached from the start page's Next or the hardware button in status 1. Status 2 lets the
        /// data handler watch the speed and start calibration. The start page stays beneath the new
        /// panel and keeps receiving CalibrationValue updates.
        /// </summary>
        void pnlStart_WizzardStepNext(object sender, EventArgs e)
        {
            status = 2;
            header.WizzardSteps[2].StepEnabled = true;
            header.WizzardSteps[2].StepActive = true;
            pnlProgress = new pnlCalibrationProgress(header);
            pnlProgress.Activate();
            pnlProgress.WizzardStepNext += new EventHandler(pnlProgress_WizzardStepNext);
            pnlProgress.WizzardEnd += new EventHandler(PanelWizzardEnd);
            pnlProgress.ActualSpeed = device.Speed;
            this.Controls.Add(pnlProgress);
            pnlProgress.Dock = DockStyle.Fill;
            pnlProgress.BringToFront();
        }

        /// <summary>
        /// Shows the coast-down step on top of the progress panel. Status stays 2, so data handling
        /// and sample collection continue.
        /// </summary>
        void pnlProgress_WizzardStepNext(object sender, EventArgs e)
        {
            pnlCoast = new pnlCalibrationCoastDown(header);
            pnlCoast.Activate();
            pnlCoast.WizzardEnd += new EventHandler(PanelWizzardEnd);
            this.Controls.Add(pnlCoast);
            pnlCoast.Dock = DockStyle.Fill;
            pnlCoast.BringToFront();
            header.WizzardSteps[3].StepEnabled = true;
            header.WizzardSteps[3].StepActive = true;
        }

        /// <summary>
        /// No overlay is shown in status 0. The overlay is created once and shadows this form. A
        /// repeated disconnect only refreshes its shadow and raises it again.
        /// </summary>
        void dev_DeviceDisconnected(GeneralDevice dev)
        {
            if (status == 0)
                return;
            if (pnlDisconnect == null)
            {
                pnlDisconnect = new pnlDeviceDisconnect();
                this.Controls.Add(pnlDisconnect);
                pnlDisconnect.ShadowedControl = this;
                pnlDisconnect.Dock = DockStyle.Fill;
            }
            else pnlDisconnect.UpdateShadow();
            pnlDisconnect.BringToFront();
        }

        /// <summary>
        /// The handlers are removed before StornoCalibration. Setting device to null makes a second
        /// Dispose skip this block. Only the overlay is removed from Controls explicitly; the other
        /// panels are simply disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {                
            if (device != null)
            {
                device.DeviceDisconnected -= this.handlerDevDisconnect;
                device.DeviceConnected -= this.handlerDevConnect;
                device.DeviceDataReceive -= this.handlerDataInput;
                device.ButtonClick -= this.handlerButton;
                device.CalibrationPass -= this.handlerCalibPass;
                device.CalibrationFail -= this.handlerCalibFail;
                device.StornoCalibration();
                device = null;
            }

            if (pnlCoast != null)
            {
                pnlCoast.Dispose();
                pnlCoast = null;
            }
            if (pnlPrepare != null)
            {
                pnlPrepare.Dispose();
                pnlPrepare = null;
            }
            if (pnlProgress != null)
            {
                pnlProgress.Dispose();
                pnlProgress = null;
            }
            if (pnlResult != null)
            {
                pnlResult.Dispose();
                pnlResult = null;
            }
            if (pnlStart != null)
            {
                pnlStart.Dispose();
                pnlStart = null;
            }
            if (pnlDisconnect != null)
            {
                this.Controls.Remove(pnlDisconnect);
                pnlDisconnect.Dispose();
                pnlDisconnect = null;
            }
            // Designer components are released only on an explicit dispose, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmPowerBeamCalibration));
            this.SuspendLayout();
            // 
            // frmPowerBeamCalibration
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPowerBeamCalibration";
            this.ResumeLayout(false);
        }

        #endregion

    }
}
