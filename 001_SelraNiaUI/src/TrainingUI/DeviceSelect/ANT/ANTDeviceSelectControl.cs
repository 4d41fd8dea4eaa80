/*
 * ANT+ device selection step of the training wizard. The constructor asks the manager to search
 * for devices. If one is already listed, it builds the selection parts at once through InitDevice;
 * otherwise a timer polls until an ANT+ stick appears. Once the parts exist, a one-second BLE
 * timer keeps them refreshed. The Next button fills the AntDevice at index selectedDevices.Count
 * with the chosen sensor IDs and profiles, optionally loops back to configure another device, then
 * disposes the unused devices and advances. The heart-rate and cadence "not used" toggles write
 * their state to ProgramSettings and to the manager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Dialog;
using SelraNia.UI.ExpirationWarning.UpgradeDialog;
using SelraNia.UI.Panels;
using SelraNia.UI.TrainingUI.DeviceSelect.JouleBox;
using SelraNia.UI.TrainingUI.Wizzard;
using Device;
using Device.ANTDevice;
using Device.BLE;
using Device.TalroDor;
using Device.TalroDor.LowEndProfileFunction;

namespace SelraNia.UI.TrainingUI.DeviceSelect.ANT
{
    public partial class ANTDeviceSelectControl : DeviceSelectControl
    {
        #region private_var

        /// <summary>
        /// Created only when the constructor finds no devices; disposed and set to null as soon as
        /// a connected stick is seen.
        /// </summary>
        Timer tmrANTStick;
        pnlANTStickWait pnlAntSTick;
        /// <summary>
        /// The four part controls stay null until InitDevice runs, so code that reaches them before
        /// a device is found must check for null first.
        /// </summary>
        ANTDeviceSelectDevicePart prtWat;
        ANTDeviceSelectDevicePart prtCad;
        ANTDeviceSelectDevicePart prtHRM;
        ANTDeviceJouleBox prtJoule;

        /// <summary>
        /// The device currently being configured; btnNext_Click takes it from manager.Devices at
        /// index selectedDevices.Count.
        /// </summary>
        protected AntDevice dev;
        protected AntDevicesManager manager;
        /// <summary>
        /// Devices already configured, in selection order; its Count is also the index of the next
        /// device to fill in manager.Devices.
        /// </summary>
        List<AntDevice> selectedDevices = new List<AntDevice>();

        /// <summary>
        /// Makes tmrBLE_Tick show the BLE warning only on its first tick for this control instance.
        /// </summary>
        private bool bleDisplayed = false;

        /// Device action if ANT+ USB stick is disconnected
        private DeviceAction HandlerStickOut;

        /// Device action if ANT+USB stick is connected
        private DeviceAction HandlerStickIn;

        /// <summary>
        /// Overlay labels created in code that cover the cadence and heart-rate parts while the
        /// matching "not used" toggle is checked.
        /// </summary>
        protected GraphicLabel lbNotUseCad;
        protected GraphicLabel lbNotUseHrm;

        #endregion

        # region components
        /// <summary>
        /// The shared BLE manager, passed to every part created in InitDevice and attached to each
        /// configured device.
        /// </summary>
        protected Device.BLE.BLEManager BleManager = BLEManager.SharedManager;
        #endregion

        #region Constructor

        /// <summary>
        /// Builds only the designer layout; no manager is set and no parts are created.
        /// </summary>
        public ANTDeviceSelectControl()
        {
            InitializeComponent();
        }

        public ANTDeviceSelectControl(AntDevicesManager man, WizzardHeader h)
            : base(h)
        {
            // The stick handlers are stored in fields so InitDevice attaches these exact delegate
            // instances to the first device.
            HandlerStickOut = new DeviceAction(TalroDorDeviceSelectControlSingle_AntStickRemoved);
            HandlerStickIn = new DeviceAction(TalroDorDeviceSelectControlSingle_AntStickConnected);
            InitializeComponent();

            //label CAD
            lbNotUseCad = new GraphicLabel();
            // The overlays borrow the watt description font and are added to their panels before
            // InitDevice docks the parts there, which is why InitDevice brings them back to the
            // front.
            lbNotUseCad.Font = lbWatDesc.Font;
            lbNotUseCad.ForeColor = Color.White;
            lbNotUseCad.LabelText = DeviceSelect.Resource.DeviceNotUsed;
            lbNotUseCad.VerticalStringAligment = StringAlignment.Center;
            lbNotUseCad.HorizontalTextAligment = StringAlignment.Center;
            pnlCadBack.Controls.Add(lbNotUseCad);
            lbNotUseCad.Dock = DockStyle.Fill;

            //label HRM
            lbNotUseHrm = new GraphicLabel();
            lbNotUseHrm.Font = lbWatDesc.Font;
            lbNotUseHrm.ForeColor = Color.White;
            lbNotUseHrm.LabelText = DeviceSelect.Resource.DeviceNotUsed;
            lbNotUseHrm.VerticalStringAligment = StringAlignment.Center;
            lbNotUseHrm.HorizontalTextAligment = StringAlignment.Center;
            pnlHrmBack.Controls.Add(lbNotUseHrm);
            lbNotUseHrm.Dock = DockStyle.Fill;

            manager = man;
            // Finding must be enabled before FindNewDevices, whose result fills manager.Devices
            // for the count check below.
            manager.FindingEnabled = true;
            manager.FindNewDevices();

            // The toggles mean "not used", so each one holds the inverse of the saved enabled
            // setting.
            chkCadNotUse.Checked = !ProgramSettings.Default.DevRENVEVIACadenceEnabled;
            chkHrmNotUse.Checked = !ProgramSettings.Default.DevRENVEVIAHeartRateEnabled;

            lbNotUseHrm.Visible = chkHrmNotUse.Checked;
            lbNotUseCad.Visible = chkCadNotUse.Checked;

            chkCadNotUse.CheckedChange += new EventHandler(chkCadNotUse_CheckedChange);
            chkHrmNotUse.CheckedChange += new EventHandler(chkHrmNotUse_CheckedChange);
                        
            // Only the first device's stick state sets the status text; with no devices at all,
            // the stick timer takes over the search.
            if (manager.Devices.Count > 0)
            {
                if (manager.Devices[0].ANTStickConnected == false)
                {
                    lbANTStatus.LabelText = Resource.ANTDisconnected;
                }
                else
                {
                    lbANTStatus.LabelText = Resource.ANTReady;
                }
                InitDevice();
            }
            else
            {
                lbANTStatus.LabelText = Resource.ANTDisconnected;
                // Adding the timer to components lets the control's Dispose release it. Its first
                // tick comes at the default interval, and the tick handler then slows it to 10
                // seconds.
                tmrANTStick = new Timer(components);
                tmrANTStick.Tick += new EventHandler(tmrANTStick_Tick);
                tmrANTStick.Enabled = true;
            }

            // On low-end setups the watt row is relabelled as a speed sensor and shows the
            // globally selected trainer's name.
            if (ProgramSettings.Default.DevLowEnd)
            {
                lbWatDesc.LabelText = String.Format(Resource.SpeedSensor + " - {0}", TalroDorProfileFunctionManager.GlobalSelectedTrainer.ToString());
                label2.Text = Resource.SpeedSensorDescr;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Hides the row that holds the Joule panel by giving table row 0 zero height; subclasses
        /// can override this to keep the row.
        /// </summary>
        protected virtual void SetJouleBoxHeight()
        {
            this.graphicTablePanel1.RowStyles[0].Height = 0;
        }

        void chkJouleNotUse_CheckedChange(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Saves the inverse of the toggle at once, tells the manager, and shows the overlay on top
        /// of the heart-rate part while the sensor is marked as not used.
        /// </summary>
        void chkHrmNotUse_CheckedChange(object sender, EventArgs e)
        {
            ProgramSettings.Default.DevRENVEVIAHeartRateEnabled = !chkHrmNotUse.Checked;
            ProgramSettings.Default.Save();

            manager.HeartRateEnabled = !chkHrmNotUse.Checked;
            lbNotUseHrm.Visible = chkHrmNotUse.Checked;
            if (chkHrmNotUse.Checked)
                lbNotUseHrm.BringToFront();
        }

        /// <summary>
        /// Same pattern as the heart-rate toggle, applied to the cadence setting, the manager's
        /// CadenceEnabled and the cadence overlay.
        /// </summary>
        void chkCadNotUse_CheckedChange(object sender, EventArgs e)
        {
            ProgramSettings.Default.DevRENVEVIACadenceEnabled = !chkCadNotUse.Checked;
            ProgramSettings.Default.Save();

            manager.CadenceEnabled = !chkCadNotUse.Checked;
            lbNotUseCad.Visible = chkCadNotUse.Checked;
            if (chkCadNotUse.Checked)
                lbNotUseCad.BringToFront();
        }

        /// <summary>
        /// Each wizard exit stops the BLE timer first so it no longer refreshes the parts after
        /// this step is left.
        /// </summary>
        protected override void CallNextStep()
        {
			this.tmrBLE.Enabled = false;
            base.CallNextStep();
        }

        protected override void CallEnd()
        {
			this.tmrBLE.Enabled = false;
			base.CallEnd();
        }

        protected override void CallPrevStep()
        {
			this.tmrBLE.Enabled = false;
            base.CallPrevStep();
        }

        /// Reset device selection
        public void ResetSelection()
        {
            // The BLE timer restarts only once parts exist. If devices were selected, the first
            // one becomes dev again, the list is emptied, and its stored profiles go back into the
            // parts. Example: with two devices selected, Count drops from 2 to 0, so the next Next
            // press fills manager.Devices[0] again.
            if (prtWat != null)
                tmrBLE.Enabled = true;
            if (selectedDevices.Count > 0)
            {
                dev = selectedDevices[0];
                selectedDevices.Clear();
                prtWat.ResetSelection();
                prtCad.ResetSelection();
                prtHRM.ResetSelection();
                prtJoule.ResetText();

                prtWat.SelectedProfile = dev.WatProfile;
                prtHRM.SelectedProfile = dev.HRMProfile;
                prtCad.SelectedProfile = dev.CadenceProfile;
                prtJoule.SetDevice(dev, null, 0);
            }
        }

        #endregion

        #region Public_Interface

        /// Get selected devices
        public override GeneralDevice[] SelectedDevices
        {
            get
            {
                // Returns a new array each time, so callers get a snapshot and not the live list.
                return selectedDevices.ToArray();
            }
        }

        #endregion

        #region Private Methods


        #region Searching & if it found then init

        /// <summary>
        /// On each tick, a connected stick on the first device stops and disposes this timer, then
        /// initialises the parts and returns. In any other case the status shows disconnected and a
        /// new search is requested for the next tick.
        /// </summary>
        private void tmrANTStick_Tick(object sender, EventArgs e)
        {
                this.tmrANTStick.Interval = 10000;
				if (manager.Devices.Count > 0)
				{
					if (manager.Devices[0].ANTStickConnected == false)
					{
						lbANTStatus.LabelText = "ANT+ stick disconnected";
					}
					else
					{
						this.tmrANTStick.Enabled = false;
						this.tmrANTStick.Dispose();
						this.tmrANTStick = null;
						lbANTStatus.LabelText = "ANT+ ready";
						InitDevice();
						return;
					}
				}
				else
				{
					lbANTStatus.LabelText = "ANT+ stick disconnected";
				}
				manager.FindNewDevices();
		}


		#endregion

		#region initializing

		/// <summary>
		/// Needs at least one entry in manager.Devices, because the Joule part and the stick events
		/// use Devices[0]. The watt part's profile type depends on the low-end setting.
		/// </summary>
		private void InitDevice()
		{
		    BleManager.Refresh();
            if (!ProgramSettings.Default.DevLowEnd)
            {
                this.prtWat = new ANTDeviceSelectDevicePart(this.manager, 0, TalroDorDeviceProfileType.PowerTap, this.BleManager);
            }
            else
            {
                this.prtWat = new ANTDeviceSelectDevicePart(this.manager, 0, TalroDorDeviceProfileType.LowEndTrainer, this.BleManager);
            }
			this.prtHRM = new ANTDeviceSelectDevicePart(this.manager, 0, TalroDorDeviceProfileType.HeartRate, this.BleManager);
			this.prtCad = new ANTDeviceSelectDevicePart(this.manager, 0, TalroDorDeviceProfileType.Cadence, this.BleManager);
			this.prtJoule = new ANTDeviceJouleBox(this.manager, this.manager.Devices[0], null, null, 0);

			this.pnlCadBack.Controls.Add(prtCad);
			prtCad.Dock = DockStyle.Fill;

			this.pnlHrmBack.Controls.Add(prtHRM);
			prtHRM.Dock = DockStyle.Fill;

			this.pnlJouleBack.Controls.Add(prtJoule);
			prtJoule.Dock = DockStyle.Fill;

			this.pnlRuBack.Controls.Add(prtWat);
			prtWat.Dock = DockStyle.Fill;
			prtWat.OnProfileChanged += new EventHandler(prtRU_OnProfileChanged);
			// When the watt part starts with a profile already chosen, the handler runs once so
			// the cadence toggle's visibility matches it.
			if (prtWat.SelectedProfile != null)
			{
            	prtRU_OnProfileChanged(null, null);
			}

			//init
			this.manager.Devices[0].AntStickRemoved += this.HandlerStickOut;
			// Stick events are attached only to the first device, so the status label follows that
			// device alone.
			this.manager.Devices[0].AntStickConnected += this.HandlerStickIn;
			this.manager.Devices[0].BLE_Manager = BLEManager.SharedManager;

			// A stick that is already missing raises no event, so the removed handler is called
			// directly to show the status.
			if (manager.Devices[0].ANTStickConnected == false)
			{
				TalroDorDeviceSelectControlSingle_AntStickRemoved(manager.Devices[0]);
			}

			foreach (AntDevice d in manager.Devices)
			{
				d.SetExcludeFindList(manager);
			}
			// The parts were just docked above the overlays, so visible overlays are raised again
			// to cover them.
			if (this.lbNotUseCad.Visible)
				this.lbNotUseCad.BringToFront();
			if (this.lbNotUseHrm.Visible)
				this.lbNotUseHrm.BringToFront();
            // Starts the BLE refresh, which the designer set to a 1000 ms interval.
            this.tmrBLE.Enabled = true;
		}

		#endregion

		#region deviceaction

        void TalroDorDeviceSelectControlSingle_AntStickConnected(GeneralDevice dev)
		{
			lbANTStatus.LabelText = "ANT+ ready";
		}

        void TalroDorDeviceSelectControlSingle_AntStickRemoved(GeneralDevice dev)
		{
			lbANTStatus.LabelText = "ANT+ stick disconnected";
		}
		#endregion

        /// <summary>
        /// Passes the power profile to the cadence part. The cadence toggle is hidden in BLE mode,
        /// for a PowerTap profile, and for a low-end trainer with combined cadence; any other
        /// profile shows it. Example: a LowEndTrainer profile with ComboCadence false leaves the
        /// toggle visible.
        /// </summary>
        void prtRU_OnProfileChanged(object sender, EventArgs e)
        {
            if (prtCad != null)
                prtCad.PowerProfile = prtWat.SelectedProfile;
            if (prtWat.BLEModeSelected)
            {
                chkCadNotUse.Visible = false;
            }
            else
            {
                if (prtWat.SelectedProfile.ProfileType == TalroDorDeviceProfileType.PowerTap)
                {
                    chkCadNotUse.Visible = false;
                }
                else if (prtWat.SelectedProfile.ProfileType == TalroDorDeviceProfileType.LowEndTrainer)
                {
                    if (prtWat.SelectedProfile.ComboCadence)
                    {
                        chkCadNotUse.Visible = false;
                    }
                    else
                    {
                        chkCadNotUse.Visible = true;
                    }
                }
                else
                {
                    chkCadNotUse.Visible = true;
                }
            }

        }

        private void btnEnd_Click(object sender, EventArgs e)
        {
            CallEnd();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // A true result from the BLE warning stops the step here.
            if (TalroDorDeviceSelectControlSingle.Display_BLE_Warning())
            {
                return;
            }

            // In non-Lite builds without an expirable licence, a low-end setup with no active
            // subscription always ends here. Answering Yes to the prompt only opens the upgrade
            // dialog.
            if (Program.Distribution != ProgramDistribution.Lite)
            {
                if (Program.NetControl.LicenceExpirationInfo == null || Program.NetControl.LicenceExpirationInfo.IsExpiredAble == false)
                {
					if (ProgramSettings.Default.SubscriptionActive == false && ProgramSettings.Default.DevLowEnd)
					{
						RENVEVIADialog dlgS = new RENVEVIADialog();
						dlgS.DialogTitle = Resource.LowEndUpgradeTitle;
						dlgS.DialogText = Resource.LowEndUpgradeText;
						dlgS.DialogHelpText = Resource.LowEndUpgradeHelp;
						dlgS.Text = Resource.LowEndUpgradeTitle;
						dlgS.DialogButtonsFormat = (RENVEVIADialogButton.Yes | RENVEVIADialogButton.No);
						dlgS.ShowDialog(Program.MainForm);
						Program.MainForm.BringToFront();
						Program.MainForm.Activate();
						Program.MainForm.Focus();
						if (dlgS.DialogResult == DialogResult.Yes)
						{
							frmUpgradeDialog dlgResult = new frmUpgradeDialog();
							dlgResult.ShowDialog(Program.MainForm);
							Program.MainForm.Focus();
							Program.MainForm.BringToFront();
							Program.MainForm.Activate();
						}
						return;
					}
                }
			}

			manager.FindNewDevices();
			// With neither a watt profile nor BLE mode chosen: if nothing has been selected yet,
			// Yes clears the selection, hands control to the manager and advances with no devices.
			// If some devices are already selected, Yes carries on configuring the current device.
			if (prtWat == null || (prtWat.SelectedProfile == null && !prtWat.BLEModeSelected))
			{
				if (selectedDevices.Count == 0)
				{
					RENVEVIADialog dlgEnd = new RENVEVIADialog();
					dlgEnd.DialogTitle = DeviceSelect.Resource.NoDeviceSelectTitle;
					dlgEnd.DialogText = DeviceSelect.Resource.NoDeviceSelectText;
					dlgEnd.DialogHelpText = DeviceSelect.Resource.NoDeviceSelectHelp;
					dlgEnd.Text = DeviceSelect.Resource.NoDeviceSelectTitle;
					dlgEnd.DialogButtonsFormat = (RENVEVIADialogButton.Yes | RENVEVIADialogButton.No);
					dlgEnd.ShowDialog(Program.MainForm);
					Program.MainForm.BringToFront();
					Program.MainForm.Activate();
					Program.MainForm.Focus();
					if (dlgEnd.DialogResult == DialogResult.Yes)
					{
						selectedDevices.Clear();

						manager.ManualControl = true;
						manager.Clean();
							CallNextStep();

					}
					return;
				}
				else
				{
					RENVEVIADialog dlgEnd = new RENVEVIADialog();
					dlgEnd.DialogTitle = DeviceSelect.Resource.NextDeviceNotSelectedTitle;
					dlgEnd.DialogText = DeviceSelect.Resource.NextDeviceNotSelectedText;
					dlgEnd.DialogHelpText = DeviceSelect.Resource.NextDeviceNotSelectedHelp;
					dlgEnd.Text = DeviceSelect.Resource.NextDeviceNotSelectedTitle;
					dlgEnd.DialogButtonsFormat = (RENVEVIADialogButton.Yes | RENVEVIADialogButton.No);
					dlgEnd.ShowDialog(Program.MainForm);
					Program.MainForm.BringToFront();
					Program.MainForm.Activate();
					Program.MainForm.Focus();
					if (dlgEnd.DialogResult == DialogResult.Yes)
					{
						// continue
					}
					else
					{
						return;
					}
				}
			}

            bool waiting = (prtWat.BLEModeSelected);
            // The next unfilled device is chosen by count; for example, with one device already
            // selected this takes manager.Devices[1].
            dev = manager.Devices[selectedDevices.Count];
            dev.BLE_Manager = this.BleManager;
			//connect joule
			if (ProgramSettings.Default.JouleChoise != 0 && dev.Joule_Status != TalroDorDevice.CONNECTION_STATUS.Connected)
			{
				frmJouleConnectHelp frmJH = new frmJouleConnectHelp(dev, null);
				frmJH.ShowDialog(Program.MainForm);
				Program.MainForm.BringToFront();
				Program.MainForm.Activate();
				Program.MainForm.Focus();
			}

            // Without a watt profile, the device is marked as using a BLE trainer instead of
            // taking an ANT radio ID.
            if (prtWat.SelectedProfile != null)
            {
                dev.DeviceID = prtWat.SelectedProfile.RadioID;
                prtWat.SelectedProfile.Manager = this.manager;
                
            }
            else
            {
                dev.BLE_Trainer = true;
            }
            // A sensor with no chosen profile gets ID 0; its BLE flag is copied separately from
            // the part.
            if (prtHRM.SelectedProfile != null)
            {
                dev.HeartRateID = prtHRM.SelectedProfile.RadioID;
            }
            else
            {
                dev.HeartRateID = 0;
            }
            dev.BLE_HeartRate = prtHRM.BLEModeSelected;

            if (prtCad.SelectedProfile != null)
            {
                dev.CadenceID = prtCad.SelectedProfile.RadioID;
            }
            else
            {
                dev.CadenceID = 0;
            }
            dev.BLE_Cadence = prtCad.BLEModeSelected;
            dev.CadenceProfile = prtCad.SelectedProfile;
            dev.HRMProfile = prtHRM.SelectedProfile;
            dev.WatProfile = prtWat.SelectedProfile;
            dev.DisconnectCadence();
            dev.DisconnectHeartRate();
            dev.DisconnectWat();

            // Adding the device raises Count, which moves both the index of the next device and
            // the check below forward by one.
            selectedDevices.Add(dev);

            // Only PROFI builds offer another device, and only when a further device exists and
            // its stick is connected. Example: three devices with one selected checks Devices[1].
            if (manager.Devices.Count > selectedDevices.Count 
                && Program.Distribution == ProgramDistribution.PROFI
                && manager.Devices[selectedDevices.Count].ANTStickConnected == true)
            {
                RENVEVIADialog dlgYesNo = new RENVEVIADialog();
                dlgYesNo.DialogTitle = DeviceSelect.Resource.NextDeviceSelectTitle;
                dlgYesNo.DialogText = DeviceSelect.Resource.NextDeviceSelectText;
                dlgYesNo.DialogHelpText = DeviceSelect.Resource.NextDeviceSelectHelp;
                dlgYesNo.Text = DeviceSelect.Resource.NextDeviceSelectTitle;
                dlgYesNo.DialogButtonsFormat = (RENVEVIADialogButton.Yes | RENVEVIADialogButton.No);
                dlgYesNo.ShowDialog(Program.MainForm);
                Program.MainForm.BringToFront();
                Program.MainForm.Activate();
                Program.MainForm.Focus();
                if (dlgYesNo.DialogResult == DialogResult.Yes)
                {
                    // Yes removes the chosen profiles from the part lists so they cannot be picked
                    // again, redraws the parts and stays on this step.
                    prtCad.RemoveProfileFromList(prtCad.SelectedProfile);
                    prtHRM.RemoveProfileFromList(prtHRM.SelectedProfile);
                    dev = manager.Devices[selectedDevices.Count];
                    prtWat.RemoveProfileFromList(prtWat.SelectedProfile);
                    prtWat.DisplayData();
                    prtHRM.DisplayData();
                    prtCad.DisplayData();
                    return;
                }

            }
            // The unselected devices are first copied into a separate list, so the disposal loop
            // does not enumerate manager.Devices itself.
            List<AntDevice> list = new List<AntDevice>();
            for (int i = selectedDevices.Count; i < manager.Devices.Count; i++)
            {
                list.Add(manager.Devices[i]);
            }
            foreach (AntDevice device in list)
            {
                manager.DisposeDevice(device);
            }
            manager.ManualControl = true;

            CallNextStep();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Clears the manager's state before going back to the previous step.
            manager.Clean();
            CallPrevStep();
        }
        

        #endregion

		/// <summary>
		/// Runs every second while enabled: it refreshes the shared BLE manager, shows the
		/// displayable device count, and refreshes every part. The first tick also shows the BLE
		/// warning once.
		/// </summary>
		private void tmrBLE_Tick(object sender,EventArgs arg)
		{
            BLEManager man = BLEManager.SharedManager;
            man.Refresh();
            this.lbBLEStatus.LabelText = string.Format(DeviceSelect.Resource.BleDevicesCount, man.TotalDevicesCountDisplayebale);
            prtWat.RefreshBLEStatus();
			prtCad.RefreshBLEStatus();
			prtHRM.RefreshBLEStatus();
            prtJoule.RefreshData();
            if (!bleDisplayed)
            {
                this.bleDisplayed = true;
                TalroDorDeviceSelectControlSingle.Display_BLE_Warning();
            }
		}

		/// <summary>
		/// Opens a help page through the shell; any exception goes to the program's error reporting
		/// instead of escaping the click handler.
		/// </summary>
		private void button1_Click(object sender,EventArgs arg)
		{
			try
			{
				Process p = new Process();
				p.StartInfo.UseShellExecute = true;
				p.StartInfo.FileName = "http://support.trainer-help.example/entries/how-to-connect-bluetooth-smart-device";
				p.Start();
			}
			catch (Exception exc)
			{
				Program.ProgramError(exc);
			}
		}
    }
}
