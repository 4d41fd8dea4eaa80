/*
 * Wizard page where the user assigns ANT+ or BLE sensors (trainer, heart rate, cadence and Joule)
 * to each device held by the TalroDorDeviceManager passed in, one device at a time. The
 * constructor starts device discovery; if no device exists yet, tmrANTStick polls until the first
 * device reports a connected stick, and then InitDevice builds the four pickers and starts tmrBLE.
 * btnNext_Click copies the picker choices into manager.Devices[selectedDevices.Count] and appends
 * that device to selectedDevices. It then either points the pickers at the next device or disposes
 * the remaining devices and leaves the page. tmrBLE touches the pickers, so it runs only after
 * they exist, and each of the three navigation overrides stops it. The "not used" switches are
 * stored inverted in ProgramSettings and copied to the manager's enable flags.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Device;
using Device.TalroDor;
using Device.BLE;
using SelraNia.UI.Dialog;
using SelraNia.UI.Panels;
using SelraNia.UI.TrainingUI.Wizzard;
using SelraNia.UI.FilterPanel;
using SelraNia.UI.TrainingUI.Profile;
using SelraNia.UI.TrainingUI.DeviceSelect.JouleBox;

using SelraNia.UI.TrainingUI.DeviceSelect.DeviceWizzard;

namespace SelraNia.UI.TrainingUI.DeviceSelect
{
    /// <summary>
    /// Device selection page for a single-page flow, built on the DeviceSelectControl wizard base
    /// and driven by btnNext_Click, the two timers and the ANT stick events.
    /// </summary>
    public class TalroDorDeviceSelectControlSingle : DeviceSelectControl
    {
        /// <summary>
        /// Poll timer that exists only while no device with a connected stick has been found; it is
        /// disposed and set to null once InitDevice has run from its tick.
        /// </summary>
        private Timer tmrANTStick;
        private pnlANTStickWait pnlAntSTick;
        /// <summary>
        /// Overlay shown over pnlContent while the first device reports an incompatible stick;
        /// btnNext_Click treats a non-null value as "bad stick present" and refuses to continue.
        /// </summary>
        private pnlBadStick pnlOldStick;
        /// <summary>
        /// The pickers are created in InitDevice, so they stay null until a device exists; code
        /// that uses them runs after that point or checks prtRU first.
        /// </summary>
        TalroDorSelectDevicePart prtRU;
        TalroDorSelectDevicePart prtCad;
        TalroDorSelectDevicePart prtHRM;
        ANTDeviceJouleBox prtJoule;
        protected BLEManager BleManager = BLEManager.SharedManager;
        /// <summary>
        /// Devices already configured, in order; entry i is always manager.Devices[i], because each
        /// new device is taken at index selectedDevices.Count.
        /// </summary>
        private List<TalroDorDevice> selectedDevices = new List<TalroDorDevice>();
        /// <summary>
        /// Set on the first tmrBLE tick so the multiple-BLE-device warning pops up by itself only
        /// once per page instance.
        /// </summary>
        bool bleDisplayed;

        public TalroDorDeviceSelectControlSingle(TalroDorDeviceManager man, WizzardHeader h)
            : base(h)
        {
            // Kept as fields so InitDevice subscribes, and Dispose unsubscribes, the same delegate
            // objects on the first device.
            HandlerStickOut = on_AntStick_removed;
            HandlerStickIn = on_AntStick_connected;
            InitializeComponent();
            imgRU.BackgroundImage = Resource.RU_together;
            imgHRM.BackgroundImage = Resource.chest_strap;
            imgCAD.BackgroundImage = Resource.cadence;
            // The "not used" labels are built in code and docked to fill the cadence and
            // heart-rate panels, where they cover the picker while that sensor is switched off.
            lbNotUseCad = new GraphicLabel();
            lbNotUseCad.Font = lbJouleDesc.Font;
            lbNotUseCad.ForeColor = Color.White;
            lbNotUseCad.LabelText = Resource.DeviceNotUsed;            
            lbNotUseCad.VerticalStringAligment = StringAlignment.Center;
            lbNotUseCad.HorizontalTextAligment = StringAlignment.Center;
            pnlCadBack.Controls.Add(lbNotUseCad);
            lbNotUseCad.Dock = DockStyle.Fill;

            lbNotUseHrm = new GraphicLabel();
            lbNotUseHrm.Font = lbJouleDesc.Font;
            lbNotUseHrm.ForeColor = Color.White;
            lbNotUseHrm.LabelText = Resource.DeviceNotUsed;
     
            lbNotUseHrm.VerticalStringAligment = StringAlignment.Center;
            lbNotUseHrm.HorizontalTextAligment = StringAlignment.Center;
            pnlHrmBack.Controls.Add(lbNotUseHrm);
            lbNotUseHrm.Dock = DockStyle.Fill;

            manager = man;
            // Discovery starts before manager.Devices is inspected below; an empty list leads to
            // the polling timer instead of InitDevice.
            manager.FindingEnabled = true;
            manager.FindNewDevices();

            // Settings store "enabled" while the switches mean "not used", so both are negated;
            // for example CadenceEnabled false gives a checked switch and a visible label.
            chkCadNotUse.Checked = !ProgramSettings.Default.DevRENVEVIACadenceEnabled;
            chkHrmNotUse.Checked= !ProgramSettings.Default.DevRENVEVIAHeartRateEnabled;
            lbNotUseHrm.Visible = chkHrmNotUse.Checked;
            lbNotUseCad.Visible = chkCadNotUse.Checked;

            // The change handlers are attached only after the initial Checked values are set, so
            // those assignments do not go through the handlers that save settings.
            chkCadNotUse.CheckedChange += new EventHandler(chkCadNotUse_CheckedChange);
            chkHrmNotUse.CheckedChange += new EventHandler(chkHrmNotUse_CheckedChange);
            chkJouleNotUse.CheckedChange += new EventHandler(chkJouleNotUse_CheckedChange);
         
            if (manager.Devices.Count > 0)
            {
                
                if (!manager.Devices[0].ANTStickConnected)
                {
                    lbANTStatus.LabelText = "ANT+ stick disconnected";
                }
                else
                {
                    lbANTStatus.LabelText = "ANT+ ready";
                }
                InitDevice();
            }
            else
            {
                tmrANTStick = new Timer();
                tmrANTStick.Tick += new EventHandler(tmrANTStick_Tick);
                tmrANTStick.Enabled = true;
            }


        }

        /// <summary>
        /// Persists the Joule switch inverted and passes the same flag to the manager; unlike the
        /// other two switches, it has no overlay label to toggle.
        /// </summary>
        void chkJouleNotUse_CheckedChange(object sender, EventArgs e)
        {
            ProgramSettings.Default.DevRENVEVIAJouleEnabled = !chkJouleNotUse.Checked;
            ProgramSettings.Default.Save();
            manager.JouleEnabled = !chkJouleNotUse.Checked;
        }

        /// <summary>
        /// Persists the heart-rate switch inverted, updates the manager flag and shows or hides the
        /// overlay label.
        /// </summary>
        void chkHrmNotUse_CheckedChange(object sender, EventArgs e)
        {
            ProgramSettings.Default.DevRENVEVIAHeartRateEnabled = !chkHrmNotUse.Checked;
            ProgramSettings.Default.Save();
            manager.HeartRateEnabled = !chkHrmNotUse.Checked;
            
            lbNotUseHrm.Visible = chkHrmNotUse.Checked;

            if (chkHrmNotUse.Checked)
            {
                // Brought to the front because the picker is docked in the same panel and would
                // otherwise cover the label.
                lbNotUseHrm.BringToFront();
            }
        }

        void chkCadNotUse_CheckedChange(object sender, EventArgs e)
        {
            ProgramSettings.Default.DevRENVEVIACadenceEnabled = !chkCadNotUse.Checked;
            ProgramSettings.Default.Save();
            manager.CadenceEnabled = !chkCadNotUse.Checked;

            lbNotUseCad.Visible = chkCadNotUse.Checked;
            if (chkCadNotUse.Checked)
            {
                lbNotUseCad.BringToFront();
            }
        }


        /// <summary>
        /// Brings the pickers back to the first selected device's profiles and clears the
        /// selection, so selecting starts again from index 0. With nothing selected only the BLE
        /// timer is restarted, and only once the pickers are built.
        /// </summary>
        public void ResetSelection()
        {
            if (prtRU != null)
                tmrBLE.Enabled = true;
            if (selectedDevices.Count > 0)
            {
                dev = selectedDevices[0];
                selectedDevices.Clear();
                prtRU.ResetSelection();
                prtCad.ResetSelection();
                prtHRM.ResetSelection();
                prtJoule.ResetText();
                prtRU.SelectedProfile = dev.RUProfile;
                // The Joule box is pointed back at the first device with index 0, as in
                // InitDevice, after its text was cleared above.
                prtJoule.SetDevice(null,dev,0);
              
                prtHRM.SelectedProfile = dev.HRMProfile;
                prtCad.SelectedProfile = dev.CadenceProfile;
            }
        }

        /// <summary>
        /// Returns a new array built from the list, so callers cannot change the page's own
        /// selection.
        /// </summary>
        public override GeneralDevice[] SelectedDevices
        {
            get
            {
                return selectedDevices.ToArray();
            }
        }

        private void tmrANTStick_Tick(object sender, EventArgs e)
        {
            // The first tick comes at the timer's default interval; every later attempt is spaced
            // 10 seconds apart.
            tmrANTStick.Interval = 10000;
            if (manager.Devices.Count > 0)
            {
                if (!manager.Devices[0].ANTStickConnected)
                {
                    lbANTStatus.LabelText = "ANT+ stick disconnected";
                }
                else
                {
                    // The timer is stopped and released before InitDevice, so InitDevice runs only
                    // once from here and Dispose skips this timer; the return also skips the
                    // discovery call below.
                    tmrANTStick.Enabled = false;
                    tmrANTStick.Dispose();
                    tmrANTStick = null;

                    lbANTStatus.LabelText = "ANT+ ready";
                    InitDevice();
                    return;
                }
            }
            else
            {
                lbANTStatus.LabelText = "ANT+ stick disconnected";
            }
            // Starts another discovery pass, checked on the next tick.
            manager.FindNewDevices();
        }

        /// <summary>
        /// Creates the bad-stick overlay on first need and brings it to the front, returning false;
        /// once the stick is compatible again it removes and disposes the overlay and returns true.
        /// </summary>
        private bool CompatibleTest()
        {
            
            if (manager.Devices[0].UnCompatibleUSBStick)
            {
                if (pnlOldStick == null)
                {
                    pnlOldStick = new pnlBadStick();
                    pnlOldStick.ShadowedControl = pnlContent;
                    pnlContent.Controls.Add(pnlOldStick);
                    pnlOldStick.Dock = DockStyle.Fill;
                    
                }
                pnlOldStick.BringToFront();
                return false;
                
            }
            
            // Clearing pnlOldStick is what allows btnNext_Click to continue after a compatible
            // stick appears.
            if (pnlOldStick != null)
            {
                pnlContent.Controls.Remove(pnlOldStick);
                pnlOldStick.Dispose();
                pnlOldStick = null;
            }
            
            return true;
        }


        /// <summary>
        /// Builds the trainer, heart-rate, cadence and Joule pickers for device index 0, docks them
        /// in their panels and wires them to the first device's stick events; it must run only
        /// once, when manager.Devices is non-empty.
        /// </summary>
        private void InitDevice()
        {
            // tmrBLE is started here, so its tick never runs before the pickers it refreshes
            // exist.
            tmrBLE.Enabled = true;

            prtRU = new TalroDorSelectDevicePart(manager, 0, TalroDorDeviceProfileType.RU_PowerBeam, null, BleManager);
            prtJoule = new ANTDeviceJouleBox(null, null, manager, manager.Devices[0], 0);
            prtHRM = new TalroDorSelectDevicePart(manager, 0, TalroDorDeviceProfileType.HeartRate, null, BleManager);
            prtCad = new TalroDorSelectDevicePart(manager, 0, TalroDorDeviceProfileType.Cadence, null, BleManager);
            pnlCadBack.Controls.Add(prtCad);
            prtCad.Dock = DockStyle.Fill;

            pnlHrmBack.Controls.Add(prtHRM);
            prtHRM.Dock = DockStyle.Fill;

            pnlJouleBack.Controls.Add(prtJoule);
            prtJoule.Dock = DockStyle.Fill;

            pnlRuBack.Controls.Add(prtRU);
            prtRU.Dock = DockStyle.Fill;
            // A trainer profile change is copied to the other pickers by prtRU_OnProfileChanged.
            prtRU.OnProfileChanged += new EventHandler(prtRU_OnProfileChanged);

            // Seeds the cadence and Joule pickers with the trainer profile chosen at startup.
            prtCad.RUProfile = prtRU.SelectedProfile;
            prtJoule.RUProfile = prtRU.SelectedProfile;

            manager.Devices[0].BLE_Manager = BLEManager.SharedManager;
            manager.Devices[0].AntStickRemoved += HandlerStickOut;
            manager.Devices[0].AntStickConnected += HandlerStickIn;

            manager.Devices[0].MonitorStatus = DeviceMonitorStatus.status_None;
            // The removed handler is called directly so the status label shows the current stick
            // state without waiting for an event.
            if (!manager.Devices[0].ANTStickConnected)
            {
                on_AntStick_removed(manager.Devices[0]);
            }

            
            // Shows or clears the bad-stick overlay; btnNext_Click later checks it through
            // pnlOldStick.
            CompatibleTest();

            foreach (TalroDorDevice d in manager.Devices)
            {
                d.SetExcludeFindList(manager);
            }
            // The labels are brought back to the front because the pickers were just docked into
            // the same panels.
            if (lbNotUseCad.Visible) lbNotUseCad.BringToFront();
            if (lbNotUseHrm.Visible) lbNotUseHrm.BringToFront();
         }

        void on_AntStick_connected(GeneralDevice dev)
        {
            lbANTStatus.LabelText = "ANT+ ready";
        }

        void on_AntStick_removed(GeneralDevice dev)
        {
            lbANTStatus.LabelText = "ANT+ stick disconnected";
        }


        /// <summary>
        /// Each navigation override stops tmrBLE before leaving the page, so its tick stops
        /// refreshing these pickers once the page is no longer active.
        /// </summary>
        protected override void CallNextStep()
        {
            tmrBLE.Enabled = false;
            base.CallNextStep();
        }

        protected override void CallEnd()
        {
            tmrBLE.Enabled = false;
            base.CallEnd();
        }

        protected override void CallPrevStep()
        {
            tmrBLE.Enabled = false;
            base.CallPrevStep();
        }

        

        /// <summary>
        /// Copies the trainer choice to every other picker, keeping all four bound to the same
        /// trainer profile.
        /// </summary>
        void prtRU_OnProfileChanged(object sender, EventArgs e)
        {
            prtCad.RUProfile = prtRU.SelectedProfile;
            prtHRM.RUProfile = prtRU.SelectedProfile;
            prtJoule.RUProfile = prtRU.SelectedProfile;
        }

        private void btnEnd_Click(object sender, EventArgs e)
        {
            CallEnd();
        }

        private DeviceAction             HandlerStickOut;
        private DeviceAction             HandlerStickIn;
        /// <summary>
        /// The device currently being configured; btnNext_Click and ResetSelection point it at a
        /// manager device by index.
        /// </summary>
        private TalroDorDevice           dev;
        private TalroDorDeviceManager    manager;

        #region UI

        /// <summary>
        /// Validates the page, writes the picker choices into the next unconfigured device, then
        /// offers the next device or disposes the rest and advances the wizard.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            // More than one BLE device of one kind stops the click; the warning dialog has already
            // been shown by Display_BLE_Warning.
            if (Display_BLE_Warning())
            {
                return;
            }
            manager.FindNewDevices();

            // A bad stick blocks progress until CompatibleTest has removed the overlay.
            if (pnlOldStick != null)
            {
                RENVEVIADialogInfo info = new RENVEVIADialogInfo();
                info.DialogText = Resource.BadStickMessageText;
                info.DialogTitle = Resource.BadStickMessageTitle;
                info.Text = Resource.BadStickMessageTitle;
                info.DialogHelpText = Resource.BadStickMessageHelp;
                info.ShowDialog(Program.MainForm);
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                return;
            }

            // The current device has no trainer when no ANT trainer profile is chosen and BLE mode
            // is off, or when the pickers were never built.
            if ((prtRU == null) || 
                ((prtRU.SelectedProfile == null) && (!(prtRU.BLEModeSelected))))
            {
                if (selectedDevices.Count == 0)
                {
                    RENVEVIADialog dialog = new RENVEVIADialog();
                    dialog.DialogTitle = Resource.NoDeviceSelectTitle;
                    dialog.DialogText = Resource.NoDeviceSelectText;
                    dialog.DialogHelpText = Resource.NoDeviceSelectHelp;
                    dialog.Text = Resource.NoDeviceSelectTitle;
                    dialog.DialogButtonsFormat = (RENVEVIADialogButton.Yes | RENVEVIADialogButton.No);
                    dialog.ShowDialog(Program.MainForm);
                    Program.MainForm.BringToFront();                   
                    Program.MainForm.Activate();
                    Program.MainForm.Focus();

                    if (dialog.DialogResult != DialogResult.Yes)
                    {
                        return;
                    }
                    // With nothing configured and the user agreeing, the manager is switched to
                    // manual control and cleaned, and the wizard continues with no devices.
                    selectedDevices.Clear();
                    manager.ManualControl = true;
                    manager.Clean();
                    CallNextStep();
                    return;
                }
                else
                {
                    //nevybrana dalsi brzda
                    RENVEVIADialog dialog = new RENVEVIADialog();
                    dialog.DialogTitle = Resource.NextDeviceNotSelectedTitle;
                    dialog.DialogText = Resource.NextDeviceNotSelectedText;
                    dialog.DialogHelpText = Resource.NextDeviceNotSelectedHelp;
                    dialog.Text = Resource.NextDeviceNotSelectedTitle;
                    dialog.DialogButtonsFormat = (RENVEVIADialogButton.Yes | RENVEVIADialogButton.No);
                    dialog.ShowDialog(Program.MainForm);
                    Program.MainForm.BringToFront();
                    Program.MainForm.Activate();
                    Program.MainForm.Focus();
                  
                   

                    if (dialog.DialogResult != DialogResult.Yes)
                    {                        
                        return;
                    }
                    else
                    {
                        // Devices from index selectedDevices.Count onward are copied to a separate
                        // list first and disposed in a second loop, so the manager's list is not
                        // walked while devices are disposed.
                        List<TalroDorDevice> devices = new List<TalroDorDevice>();
                        for (int i = selectedDevices.Count; i < manager.Devices.Count; i++)
                        {
                            devices.Add(manager.Devices[i]);
                        }
                        foreach (TalroDorDevice d in devices)
                        {
                            manager.DisposeDevice(d);
                        }
                        manager.ManualControl = true;
                        CallNextStep();
                        return;
                    }
                }
            }
            else
            {
                // The next device is the one at index selectedDevices.Count; for example, with one
                // device configured, manager.Devices[1] is filled in.
                dev = manager.Devices[selectedDevices.Count];
                dev.BLE_Manager = BleManager;

                if (ProgramSettings.Default.JouleChoise != 0)
                {
                    if (dev.Joule_Status != TalroDorDevice.CONNECTION_STATUS.Connected)
                    {
                        frmJouleConnectHelp joule = new frmJouleConnectHelp(null, dev);
                        joule.ShowDialog(Program.MainForm);  
                        Program.MainForm.BringToFront();                        
                        Program.MainForm.Activate();
                        Program.MainForm.Focus();
                    }
                }

                // A chosen ANT trainer profile means a non-BLE trainer using the profile's radio
                // ID; only an RU_PowerBeam profile supplies a hub ID, and other profiles get 0.
                if (prtRU.SelectedProfile != null)
                {
                    dev.BLE_Trainer = false;
                    dev.DeviceID = prtRU.SelectedProfile.RadioID;
                    if (prtRU.SelectedProfile.ProfileType == TalroDorDeviceProfileType.RU_PowerBeam)
                    {
                        dev.HUBID = prtRU.SelectedProfile.HubID;
                    }
                    else
                    {
                        dev.HUBID = 0;
                    }
                }
                else
                {
                    dev.BLE_Trainer = true;
                }

                // A missing heart-rate or cadence profile is stored as ID 0; the BLE flags are
                // copied separately, whatever the profile is.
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


                // The profiles are kept on the device so ResetSelection can restore the pickers
                // from the first configured device.
                dev.CadenceProfile = prtCad.SelectedProfile;
                dev.HRMProfile = prtHRM.SelectedProfile;
                dev.RUProfile = prtRU.SelectedProfile;

                // All sensor connections are closed before the device is added to the selection.
                dev.DisconnectCadence();
                dev.DisconnectHeartRate();
                dev.DisconnectRU();
                dev.DisconnectHUB();
                selectedDevices.Add(dev);
            }




            // Offers to configure another device only in the PROFI distribution, only when one is
            // left and only when that device's stick is connected. For example, with 3 devices and
            // 2 configured, index 2 is offered.
            if ((manager.Devices.Count > selectedDevices.Count) && (Program.Distribution==ProgramDistribution.PROFI) && (manager.Devices[selectedDevices.Count].ANTStickConnected))
            {
                RENVEVIADialog dialog = new RENVEVIADialog();
                dialog.DialogTitle = Resource.NextDeviceSelectTitle;
                dialog.DialogText = Resource.NextDeviceSelectText;
                dialog.DialogHelpText = Resource.NextDeviceSelectHelp;
                dialog.Text = Resource.NextDeviceSelectTitle;
                dialog.DialogButtonsFormat = (RENVEVIADialogButton.Yes | RENVEVIADialogButton.No);
                dialog.ShowDialog(Program.MainForm);                
                Program.MainForm.BringToFront();
                Program.MainForm.Activate();
                Program.MainForm.Focus();
             
                

                if (dialog.DialogResult == DialogResult.Yes)
                {
                    // Profiles already taken are removed from the pickers so the next device
                    // cannot reuse them, and then the pickers are redrawn for that device.
                    prtCad.RemoveProfileFromList(prtCad.SelectedProfile);
                    prtHRM.RemoveProfileFromList(prtHRM.SelectedProfile);
                    dev = manager.Devices[selectedDevices.Count];
                    // The Joule box is pointed at the new current device together with its index.
                    prtJoule.SetDevice(null, dev, selectedDevices.Count);
                    prtRU.RemoveProfileFromList(prtRU.SelectedProfile);
                    prtRU.DisplayData();
                    prtCad.DisplayData();
                    prtHRM.DisplayData();

                }
                else
                {
                    {
                        // The user declined another device, so every unconfigured device is
                        // disposed before moving on.
                        List<TalroDorDevice> devices = new List<TalroDorDevice>();
                        for (int i = selectedDevices.Count; i < manager.Devices.Count; i++)
                        {
                            devices.Add(manager.Devices[i]);
                        }
                        foreach (TalroDorDevice d in devices)
                        {
                            manager.DisposeDevice(d);
                        }
                        manager.ManualControl = true;
                        CallNextStep();
                    }

                }

            }
            else
            {
                // No further device can be offered, so any leftover devices are disposed and the
                // wizard advances.
                List<TalroDorDevice> devices = new List<TalroDorDevice>();
                for (int i = selectedDevices.Count; i < manager.Devices.Count; i++)
                {
                    devices.Add(manager.Devices[i]);
                }
                foreach (TalroDorDevice d in devices)
                {
                    manager.DisposeDevice(d);
                }
                manager.ManualControl = true;
                CallNextStep();
            }


        }

        /// <summary>
        /// Cleans the manager before going back a step.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            manager.Clean();
            CallPrevStep();
        }

        /// <summary>
        /// Opens the connection wizard, passing the number of devices already configured.
        /// </summary>
        private void btnFindNew_Click(object sender, EventArgs e)
        {
            frmDeviceConnectWizzard dlg = new frmDeviceConnectWizzard(manager, this.selectedDevices.Count);
            dlg.ShowDialog(Program.MainForm);
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
        }
       
        #endregion

        private GraphicLabel lbNotUseCad;
        private GraphicLabel lbNotUseHrm;

        /// <summary>
        /// Checks the shared BLE manager in a fixed order (heart rate, then trainers, then power)
        /// and shows only the first warning that applies; true means more than one device of a kind
        /// is present.
        /// </summary>
        public static bool Display_BLE_Warning()
        {
            BLEManager BleManager = BLEManager.SharedManager;
            if (BleManager.HeartRateDevicesCount > 1)
            {                
                RENVEVIADialogInfo infoBLE = new RENVEVIADialogInfo();
                infoBLE.DialogText = Resource.BLEMoreHRMText;
                infoBLE.DialogTitle = Resource.BLEMoreHRMTitle;
                infoBLE.Text = Resource.BLEMoreHRMTitle;
                infoBLE.DialogHelpText = Resource.BLEMoreHRMHelp;
                infoBLE.ShowDialog(Program.MainForm);
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                return true;
            }

            // Kicker and PowerBeam count together as trainers, so one of each (1 + 1 = 2) already
            // triggers the trainer warning.
            if (BleManager.KickerDevicesCount + BleManager.PowerBeamDevicesCount > 1)
            {
                RENVEVIADialogInfo infoBLE = new RENVEVIADialogInfo();
                infoBLE.DialogText = Resource.BLEMoreTrainerText;
                infoBLE.DialogTitle = Resource.BLEMoreTrainerTitle;
                infoBLE.Text = Resource.BLEMoreTrainerTitle;
                infoBLE.DialogHelpText = Resource.BLEMoreTrainerHelp;
                infoBLE.ShowDialog(Program.MainForm);
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                return true;
            }

            if (BleManager.PowerDevicesCount > 1)
            {
                RENVEVIADialogInfo infoBLE = new RENVEVIADialogInfo();
                infoBLE.DialogText = Resource.BLEMorePowerText;
                infoBLE.DialogTitle = Resource.BLEMorePowerTitle;
                infoBLE.Text = Resource.BLEMorePowerTitle;
                infoBLE.DialogHelpText = Resource.BLEMorePowerHelp;
                infoBLE.ShowDialog(Program.MainForm);
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs every 1000 ms once enabled: refreshes the shared BLE manager, then updates the
        /// status label and the BLE state of all four pickers.
        /// </summary>
        private void tmrBLE_Tick(object sender, EventArgs e)
        {
            BLEManager BleManager = BLEManager.SharedManager;
            BleManager.Refresh();

            lbBLEStatus.LabelText = String.Format(Resource.BleDevicesCount, BleManager.TotalDevicesCountDisplayebale);
            prtRU.RefreshBLEStatus();
            prtCad.RefreshBLEStatus();
            prtHRM.RefreshBLEStatus();
            prtJoule.RefreshData();
            // The warning is shown automatically only on the first tick; btnNext_Click checks
            // again on each click.
            if (!bleDisplayed)
            {
                bleDisplayed = true;
                Display_BLE_Warning();
            }
        }

        /// <summary>
        /// Opens a help web page through the shell's default handler; any failure to start the
        /// process is reported through Program.ProgramError.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo.UseShellExecute = true;
                proc.StartInfo.FileName = @"http://support.example/entries/How-to-connect-BlueTooth-Smart-device";
                proc.Start();
                
                
            }
            catch (Exception e1)
            {
                Program.ProgramError(e1);            
            }

        }

        private void label5_Click(object sender, EventArgs e)
        {

        }

        #region Component
        /// <summary>
        /// Unsubscribes from the first device's stick events and releases the pickers, the poll
        /// timer and the wait panel before base disposal; each field is set to null, so a repeated
        /// call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The handlers are removed only when a device exists, because InitDevice subscribed
            // them only on manager.Devices[0].
            if ((manager != null) && (manager.Devices.Count > 0))
            {
                manager.Devices[0].AntStickRemoved -= HandlerStickOut;
                manager.Devices[0].AntStickConnected -= HandlerStickIn;
                manager = null;
            }

            if (prtJoule != null)
            {
                pnlJouleBack.Controls.Remove(prtJoule);
                prtJoule.Dispose();
                prtJoule = null;
            }

            if (prtRU != null)
            {
                pnlRuBack.Controls.Remove(prtRU);
                prtRU.Dispose();
                prtRU = null;
            }

            if (prtCad != null)
            {
                pnlCadBack.Controls.Remove(prtCad);
                prtCad.Dispose();
                prtCad = null;
            }
            if (prtHRM != null)
            {
                pnlHrmBack.Controls.Remove(prtHRM);
                prtHRM.Dispose();
                prtHRM = null;
            }

            if (tmrANTStick != null)
            {
                tmrANTStick.Enabled = false;
                tmrANTStick.Dispose();
                tmrANTStick = null;
            }
            if (pnlAntSTick != null)
            {
                pnlContent.Controls.Remove(pnlAntSTick);
                pnlAntSTick.Dispose();
                pnlAntSTick = null;
            }

            // The components container owns tmrBLE, so tmrBLE is disposed here when disposing is
            // true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected System.Windows.Forms.Label lbHelp;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        protected System.Windows.Forms.Label label1;
        private GraphicLabel lbJouleDesc;
        private GraphicPanel graphicPanel2;
        private GraphicPanel graphicPanel3;
        private GraphicPanel imgRU;
        protected System.Windows.Forms.Label label2;
        private GraphicLabel graphicLabel2;
        private GraphicPanel graphicPanel7;
        private GraphicPanel imgCAD;
        protected System.Windows.Forms.Label label4;
        private GraphicLabel graphicLabel3;
        private GraphicPanel graphicPanel5;
        private GraphicPanel imgHRM;
        protected System.Windows.Forms.Label label3;
        private GraphicLabel graphicLabel1;
        private GraphicPanel pnlCadBack;
        private GraphicPanel pnlHrmBack;
        private GraphicPanel pnlRuBack;
        private GraphicPanel pnlJouleBack;
        private System.Windows.Forms.Button btnEnd;
        private System.Windows.Forms.Button btnFindNew;
        private GraphicTablePanel graphicTablePanel1;
        /// <summary>
        /// Switches where Checked means "not used"; the designer checks all three, and the
        /// constructor then overrides the cadence and heart-rate switches from settings.
        /// </summary>
        private FilterTrackPanel chkJouleNotUse;
        private FilterTrackPanel chkHrmNotUse;
        private FilterTrackPanel chkCadNotUse;
        private GraphicPanel graphicPanel6;
        protected GraphicLabel lbBLEStatus;
        protected GraphicLabel lbANTStatus;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        /// <summary>
        /// Created disabled with a 1000 ms interval; InitDevice and ResetSelection enable it.
        /// </summary>
        private Timer tmrBLE;
        protected System.Windows.Forms.Label label6;
        protected GraphicLabel graphicLabel4;
        private System.Windows.Forms.Button button1;
        protected System.Windows.Forms.Label label5;
        protected GraphicLabel graphicLabel5;


        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Designer layout; pnlBody, pnlContent, pnlDown, pnlWizzardNavigation and imgHelp come
        /// from the base class and are only filled and styled here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TalroDorDeviceSelectControlSingle));
            this.lbHelp = new System.Windows.Forms.Label();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnEnd = new System.Windows.Forms.Button();
            this.btnFindNew = new System.Windows.Forms.Button();
            this.graphicTablePanel1 = new SelraNia.UI.Panels.GraphicTablePanel();
            this.graphicPanel2 = new SelraNia.UI.Panels.GraphicPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.graphicLabel5 = new SelraNia.UI.Panels.GraphicLabel();
            this.label6 = new System.Windows.Forms.Label();
            this.graphicLabel4 = new SelraNia.UI.Panels.GraphicLabel();
            this.chkJouleNotUse = new SelraNia.UI.FilterPanel.FilterTrackPanel();
            this.pnlJouleBack = new SelraNia.UI.Panels.GraphicPanel();
            this.lbJouleDesc = new SelraNia.UI.Panels.GraphicLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.graphicPanel3 = new SelraNia.UI.Panels.GraphicPanel();
            this.pnlRuBack = new SelraNia.UI.Panels.GraphicPanel();
            this.imgRU = new SelraNia.UI.Panels.GraphicPanel();
            this.graphicLabel2 = new SelraNia.UI.Panels.GraphicLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.graphicPanel5 = new SelraNia.UI.Panels.GraphicPanel();
            this.chkHrmNotUse = new SelraNia.UI.FilterPanel.FilterTrackPanel();
            this.pnlHrmBack = new SelraNia.UI.Panels.GraphicPanel();
            this.imgHRM = new SelraNia.UI.Panels.GraphicPanel();
            this.graphicLabel1 = new SelraNia.UI.Panels.GraphicLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.graphicPanel7 = new SelraNia.UI.Panels.GraphicPanel();
            this.chkCadNotUse = new SelraNia.UI.FilterPanel.FilterTrackPanel();
            this.pnlCadBack = new SelraNia.UI.Panels.GraphicPanel();
            this.imgCAD = new SelraNia.UI.Panels.GraphicPanel();
            this.graphicLabel3 = new SelraNia.UI.Panels.GraphicLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.graphicPanel6 = new SelraNia.UI.Panels.GraphicPanel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbANTStatus = new SelraNia.UI.Panels.GraphicLabel();
            this.lbBLEStatus = new SelraNia.UI.Panels.GraphicLabel();
            this.tmrBLE = new System.Windows.Forms.Timer(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.pnlBody.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlDown.SuspendLayout();
            this.graphicTablePanel1.SuspendLayout();
            this.graphicPanel2.SuspendLayout();
            this.graphicPanel3.SuspendLayout();
            this.graphicPanel5.SuspendLayout();
            this.graphicPanel7.SuspendLayout();
            this.graphicPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            resources.ApplyResources(this.pnlBody, "pnlBody");
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.graphicTablePanel1);
            this.pnlContent.Controls.Add(this.graphicPanel6);
            resources.ApplyResources(this.pnlContent, "pnlContent");
            // 
            // pnlWizzardNavigation
            // 
            resources.ApplyResources(this.pnlWizzardNavigation, "pnlWizzardNavigation");
            // 
            // pnlDown
            // 
            this.pnlDown.Controls.Add(this.button1);
            this.pnlDown.Controls.Add(this.btnEnd);
            this.pnlDown.Controls.Add(this.btnFindNew);
            this.pnlDown.Controls.Add(this.lbHelp);
            this.pnlDown.Controls.Add(this.btnBack);
            this.pnlDown.Controls.Add(this.btnNext);
            resources.ApplyResources(this.pnlDown, "pnlDown");
            this.pnlDown.Controls.SetChildIndex(this.imgHelp, 0);
            this.pnlDown.Controls.SetChildIndex(this.btnNext, 0);
            this.pnlDown.Controls.SetChildIndex(this.btnBack, 0);
            this.pnlDown.Controls.SetChildIndex(this.lbHelp, 0);
            this.pnlDown.Controls.SetChildIndex(this.btnFindNew, 0);
            this.pnlDown.Controls.SetChildIndex(this.btnEnd, 0);
            this.pnlDown.Controls.SetChildIndex(this.button1, 0);
            // 
            // imgHelp
            // 
            resources.ApplyResources(this.imgHelp, "imgHelp");
            // 
            // lbHelp
            // 
            resources.ApplyResources(this.lbHelp, "lbHelp");
            this.lbHelp.ForeColor = System.Drawing.Color.White;
            this.lbHelp.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbHelp.Name = "lbHelp";
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBack.ForeColor = System.Drawing.Color.Black;
            this.btnBack.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnBack.Name = "btnBack";
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnNext.ForeColor = System.Drawing.Color.Black;
            this.btnNext.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnEnd
            // 
            resources.ApplyResources(this.btnEnd, "btnEnd");
            this.btnEnd.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnEnd.ForeColor = System.Drawing.Color.Black;
            this.btnEnd.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnEnd.Name = "btnEnd";
            this.btnEnd.UseVisualStyleBackColor = false;
            this.btnEnd.Click += new System.EventHandler(this.btnEnd_Click);
            // 
            // btnFindNew
            // 
            resources.ApplyResources(this.btnFindNew, "btnFindNew");
            this.btnFindNew.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnFindNew.ForeColor = System.Drawing.Color.Black;
            this.btnFindNew.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnFindNew.Name = "btnFindNew";
            this.btnFindNew.UseVisualStyleBackColor = false;
            this.btnFindNew.Click += new System.EventHandler(this.btnFindNew_Click);
            // 
            // graphicTablePanel1
            // 
            resources.ApplyResources(this.graphicTablePanel1, "graphicTablePanel1");
            this.graphicTablePanel1.Controls.Add(this.graphicPanel2, 0, 0);
            this.graphicTablePanel1.Controls.Add(this.graphicPanel3, 0, 1);
            this.graphicTablePanel1.Controls.Add(this.graphicPanel5, 0, 2);
            this.graphicTablePanel1.Controls.Add(this.graphicPanel7, 0, 3);
            this.graphicTablePanel1.Name = "graphicTablePanel1";
            // 
            // graphicPanel2
            // 
            resources.ApplyResources(this.graphicPanel2, "graphicPanel2");
            this.graphicPanel2.Controls.Add(this.label5);
            this.graphicPanel2.Controls.Add(this.graphicLabel5);
            this.graphicPanel2.Controls.Add(this.label6);
            this.graphicPanel2.Controls.Add(this.graphicLabel4);
            this.graphicPanel2.Controls.Add(this.chkJouleNotUse);
            this.graphicPanel2.Controls.Add(this.pnlJouleBack);
            this.graphicPanel2.Controls.Add(this.lbJouleDesc);
            this.graphicPanel2.Controls.Add(this.label1);
            this.graphicPanel2.Name = "graphicPanel2";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.label5.Name = "label5";
            // 
            // graphicLabel5
            // 
            resources.ApplyResources(this.graphicLabel5, "graphicLabel5");
            this.graphicLabel5.BackColor = System.Drawing.Color.Transparent;
            this.graphicLabel5.ForeColor = System.Drawing.Color.Gold;
            this.graphicLabel5.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.graphicLabel5.Name = "graphicLabel5";
            this.graphicLabel5.TextBackColor = System.Drawing.Color.Black;
            this.graphicLabel5.TextBackColoring = true;
            this.graphicLabel5.TextBackDown = true;
            this.graphicLabel5.TextBackLeft = true;
            this.graphicLabel5.TextBackRight = true;
            this.graphicLabel5.TextBackTop = true;
            this.graphicLabel5.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.label6.Name = "label6";
            // 
            // graphicLabel4
            // 
            resources.ApplyResources(this.graphicLabel4, "graphicLabel4");
            this.graphicLabel4.BackColor = System.Drawing.Color.Transparent;
            this.graphicLabel4.ForeColor = System.Drawing.Color.Gold;
            this.graphicLabel4.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.graphicLabel4.Name = "graphicLabel4";
            this.graphicLabel4.TextBackColor = System.Drawing.Color.Black;
            this.graphicLabel4.TextBackColoring = true;
            this.graphicLabel4.TextBackDown = true;
            this.graphicLabel4.TextBackLeft = true;
            this.graphicLabel4.TextBackRight = true;
            this.graphicLabel4.TextBackTop = true;
            this.graphicLabel4.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // chkJouleNotUse
            // 
            resources.ApplyResources(this.chkJouleNotUse, "chkJouleNotUse");
            this.chkJouleNotUse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(139)))), ((int)(((byte)(136)))), ((int)(((byte)(136)))));
            this.chkJouleNotUse.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.chkJouleNotUse.Checked = true;
            this.chkJouleNotUse.ForeColor = System.Drawing.Color.White;
            this.chkJouleNotUse.Name = "chkJouleNotUse";
            // 
            // pnlJouleBack
            // 
            resources.ApplyResources(this.pnlJouleBack, "pnlJouleBack");
            this.pnlJouleBack.Name = "pnlJouleBack";
            // 
            // lbJouleDesc
            // 
            resources.ApplyResources(this.lbJouleDesc, "lbJouleDesc");
            this.lbJouleDesc.BackColor = System.Drawing.Color.Transparent;
            this.lbJouleDesc.ForeColor = System.Drawing.Color.Gold;
            this.lbJouleDesc.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbJouleDesc.Name = "lbJouleDesc";
            this.lbJouleDesc.TextBackColor = System.Drawing.Color.Black;
            this.lbJouleDesc.TextBackColoring = true;
            this.lbJouleDesc.TextBackDown = true;
            this.lbJouleDesc.TextBackLeft = true;
            this.lbJouleDesc.TextBackRight = true;
            this.lbJouleDesc.TextBackTop = true;
            this.lbJouleDesc.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.label1.Name = "label1";
            // 
            // graphicPanel3
            // 
            resources.ApplyResources(this.graphicPanel3, "graphicPanel3");
            this.graphicPanel3.Controls.Add(this.pnlRuBack);
            this.graphicPanel3.Controls.Add(this.imgRU);
            this.graphicPanel3.Controls.Add(this.graphicLabel2);
            this.graphicPanel3.Controls.Add(this.label2);
            this.graphicPanel3.Name = "graphicPanel3";
            // 
            // pnlRuBack
            // 
            resources.ApplyResources(this.pnlRuBack, "pnlRuBack");
            this.pnlRuBack.Name = "pnlRuBack";
            // 
            // imgRU
            // 
            resources.ApplyResources(this.imgRU, "imgRU");
            this.imgRU.Name = "imgRU";
            // 
            // graphicLabel2
            // 
            resources.ApplyResources(this.graphicLabel2, "graphicLabel2");
            this.graphicLabel2.BackColor = System.Drawing.Color.Transparent;
            this.graphicLabel2.ForeColor = System.Drawing.Color.Gold;
            this.graphicLabel2.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.graphicLabel2.Name = "graphicLabel2";
            this.graphicLabel2.TextBackColor = System.Drawing.Color.Black;
            this.graphicLabel2.TextBackColoring = true;
            this.graphicLabel2.TextBackDown = true;
            this.graphicLabel2.TextBackLeft = true;
            this.graphicLabel2.TextBackRight = true;
            this.graphicLabel2.TextBackTop = true;
            this.graphicLabel2.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.label2.Name = "label2";
            // 
            // graphicPanel5
            // 
            resources.ApplyResources(this.graphicPanel5, "graphicPanel5");
            this.graphicPanel5.Controls.Add(this.chkHrmNotUse);
            this.graphicPanel5.Controls.Add(this.pnlHrmBack);
            this.graphicPanel5.Controls.Add(this.imgHRM);
            this.graphicPanel5.Controls.Add(this.graphicLabel1);
            this.graphicPanel5.Controls.Add(this.label3);
            this.graphicPanel5.Name = "graphicPanel5";
            // 
            // chkHrmNotUse
            // 
            resources.ApplyResources(this.chkHrmNotUse, "chkHrmNotUse");
            this.chkHrmNotUse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(139)))), ((int)(((byte)(136)))), ((int)(((byte)(136)))));
            this.chkHrmNotUse.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.chkHrmNotUse.Checked = true;
            this.chkHrmNotUse.ForeColor = System.Drawing.Color.White;
            this.chkHrmNotUse.Name = "chkHrmNotUse";
            // 
            // pnlHrmBack
            // 
            resources.ApplyResources(this.pnlHrmBack, "pnlHrmBack");
            this.pnlHrmBack.Name = "pnlHrmBack";
            // 
            // imgHRM
            // 
            resources.ApplyResources(this.imgHRM, "imgHRM");
            this.imgHRM.Name = "imgHRM";
            // 
            // graphicLabel1
            // 
            resources.ApplyResources(this.graphicLabel1, "graphicLabel1");
            this.graphicLabel1.BackColor = System.Drawing.Color.Transparent;
            this.graphicLabel1.ForeColor = System.Drawing.Color.Gold;
            this.graphicLabel1.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.graphicLabel1.Name = "graphicLabel1";
            this.graphicLabel1.TextBackColor = System.Drawing.Color.Black;
            this.graphicLabel1.TextBackColoring = true;
            this.graphicLabel1.TextBackDown = true;
            this.graphicLabel1.TextBackLeft = true;
            this.graphicLabel1.TextBackRight = true;
            this.graphicLabel1.TextBackTop = true;
            this.graphicLabel1.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.label3.Name = "label3";
            // 
            // graphicPanel7
            // 
            resources.ApplyResources(this.graphicPanel7, "graphicPanel7");
            this.graphicPanel7.Controls.Add(this.chkCadNotUse);
            this.graphicPanel7.Controls.Add(this.pnlCadBack);
            this.graphicPanel7.Controls.Add(this.imgCAD);
            this.graphicPanel7.Controls.Add(this.graphicLabel3);
            this.graphicPanel7.Controls.Add(this.label4);
            this.graphicPanel7.Name = "graphicPanel7";
            // 
            // chkCadNotUse
            // 
            resources.ApplyResources(this.chkCadNotUse, "chkCadNotUse");
            this.chkCadNotUse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(139)))), ((int)(((byte)(136)))), ((int)(((byte)(136)))));
            this.chkCadNotUse.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.chkCadNotUse.Checked = true;
            this.chkCadNotUse.ForeColor = System.Drawing.Color.White;
            this.chkCadNotUse.Name = "chkCadNotUse";
            // 
            // pnlCadBack
            // 
            resources.ApplyResources(this.pnlCadBack, "pnlCadBack");
            this.pnlCadBack.Name = "pnlCadBack";
            // 
            // imgCAD
            // 
            resources.ApplyResources(this.imgCAD, "imgCAD");
            this.imgCAD.Name = "imgCAD";
            // 
            // graphicLabel3
            // 
            resources.ApplyResources(this.graphicLabel3, "graphicLabel3");
            this.graphicLabel3.BackColor = System.Drawing.Color.Transparent;
            this.graphicLabel3.ForeColor = System.Drawing.Color.Gold;
            this.graphicLabel3.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.graphicLabel3.Name = "graphicLabel3";
            this.graphicLabel3.TextBackColor = System.Drawing.Color.Black;
            this.graphicLabel3.TextBackColoring = true;
            this.graphicLabel3.TextBackDown = true;
            this.graphicLabel3.TextBackLeft = true;
            this.graphicLabel3.TextBackRight = true;
            this.graphicLabel3.TextBackTop = true;
            this.graphicLabel3.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.label4.Name = "label4";
            // 
            // graphicPanel6
            // 
            this.graphicPanel6.Controls.Add(this.pictureBox2);
            this.graphicPanel6.Controls.Add(this.pictureBox1);
            this.graphicPanel6.Controls.Add(this.lbANTStatus);
            this.graphicPanel6.Controls.Add(this.lbBLEStatus);
            resources.ApplyResources(this.graphicPanel6, "graphicPanel6");
            this.graphicPanel6.Name = "graphicPanel6";
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lbANTStatus
            // 
            this.lbANTStatus.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbANTStatus, "lbANTStatus");
            this.lbANTStatus.ForeColor = System.Drawing.Color.Gold;
            this.lbANTStatus.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbANTStatus.Name = "lbANTStatus";
            this.lbANTStatus.TextBackColor = System.Drawing.Color.Black;
            this.lbANTStatus.TextBackColoring = true;
            this.lbANTStatus.TextBackDown = true;
            this.lbANTStatus.TextBackLeft = true;
            this.lbANTStatus.TextBackRight = true;
            this.lbANTStatus.TextBackTop = true;
            this.lbANTStatus.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbBLEStatus
            // 
            resources.ApplyResources(this.lbBLEStatus, "lbBLEStatus");
            this.lbBLEStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbBLEStatus.ForeColor = System.Drawing.Color.Gold;
            this.lbBLEStatus.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbBLEStatus.Name = "lbBLEStatus";
            this.lbBLEStatus.TextBackColor = System.Drawing.Color.Black;
            this.lbBLEStatus.TextBackColoring = true;
            this.lbBLEStatus.TextBackDown = true;
            this.lbBLEStatus.TextBackLeft = true;
            this.lbBLEStatus.TextBackRight = true;
            this.lbBLEStatus.TextBackTop = true;
            this.lbBLEStatus.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // tmrBLE
            // 
            this.tmrBLE.Interval = 1000;
            this.tmrBLE.Tick += new System.EventHandler(this.tmrBLE_Tick);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.button1.ForeColor = System.Drawing.Color.Black;
            this.button1.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // TalroDorDeviceSelectControlSingle
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "TalroDorDeviceSelectControlSingle";
            resources.ApplyResources(this, "$this");
            this.pnlBody.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlDown.ResumeLayout(false);
            this.graphicTablePanel1.ResumeLayout(false);
            this.graphicPanel2.ResumeLayout(false);
            this.graphicPanel3.ResumeLayout(false);
            this.graphicPanel5.ResumeLayout(false);
            this.graphicPanel7.ResumeLayout(false);
            this.graphicPanel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
