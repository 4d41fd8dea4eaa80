/*
 * A wizard-style panel for a training session: it holds one device-selection control per device
 * family, a user-selection control, a user/device pairing control, a wizard header, the chosen
 * training and a device manager. The constructor calls ScreenSaverCheckIn and stores the manager.
 * Dispose reverses that: it cleans the global device list, turns off manual control on the ANT and
 * TalroDor managers, calls ScreenSaverCheckOut, tears down child controls and clears the main
 * form's TopMost flag. CallExit resets status monitoring on devices before raising OnTrainingExit.
 */
namespace SelraNia.UI.TrainingUI
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Device;
    using Device.TalroDor;
    using Training;
    using SelraNia.UI.Panels;
    using System.Runtime.InteropServices;
    using SelraNia.UI.TrainingUI.DeviceSelect.CYCLUS;
    using SelraNia.UI.TrainingUI.DeviceSelect.DALTANIA;
    using SelraNia.UI.TrainingUI.DeviceSelect.ELNERIO;
    using SelraNia.UI.TrainingUI.DeviceSelect.ANT;
    using SelraNia.UI.TrainingUI.DeviceSelect;
    using SelraNia.UI.TrainingUI.UserSelect;
    using SelraNia.UI.TrainingUI.Wizzard;
    using SelraNia.UI.TrainingUI.UserDevicePairing;
    using SelraNia.UI.TrainingUI.DeviceSelect.AirStreem;
    using SelraNia.UI.TrainingUI.DeviceSelect.ELITE;
    using SelraNia.UI.TrainingUI.DeviceSelect.ErgoLine;
    using DataImport;
    using Program = SelraNia.Program;

    public partial class TrainingPanel : GraphicPanel
    {
        #region Events
        /// <summary>
        /// Raised only from CallExit, after device monitoring is reset; the sender is this panel
        /// and the event args are null.
        /// </summary>
        public event EventHandler OnTrainingExit;
        #endregion

        #region Training controls
        /// <summary>
        /// One selection control per device family; Dispose removes and disposes the TalroDor,
        /// Elnerio, Daltania, Cyclus and Elite controls when they are non-null.
        /// </summary>
        protected DeviceSelectControl devTalroDorSelectPanel;
        protected ElnerioDeviceSelectControl devElnerioSelectPanel;
        protected DaltaniaDeviceSelectControl devDaltaniaSelectPanel;
        protected CyclusDeviceSelectControl devCyclusSelectPanel;
        protected ANTDeviceSelectControl devANTSelectPanel;
        protected AirStreemSelectControl devAirStreemPanel;
        protected EliteSelectControl devElitePanel;
        protected ErgoLineSelectControl devErgoLinePanel;
        /// <summary>
        /// Held through an interface, so Dispose removes and disposes its WizzardControl rather
        /// than this reference.
        /// </summary>
        protected IUserSelectControl usrSelectPanel;
        /// <summary>
        /// Backing field for SelectedTraining.
        /// </summary>
        protected global::Training.Training training;
        /// <summary>
        /// Set from the constructor argument; Dispose works on Program.Devices.TalroDorManager
        /// instead of this field.
        /// </summary>
        protected TalroDorDeviceManager devManager = null;
        protected WizzardHeader wizzardNavigation = null;
        protected UserDevicePairingControl pairingPanel = null;
        #endregion


        #region Initializations
        protected override void Dispose(bool disposing)
        {
            // Device cleanup runs before any control teardown; each manager is null-checked
            // because either may be absent.
            Program.Devices.Clean();
            if (Program.Devices.ANTManager != null)
            {
                Program.Devices.ANTManager.ManualControl = false;
            }
            if (Program.Devices.TalroDorManager != null)
            {
                Program.Devices.TalroDorManager.ManualControl = false;
            }
            // Balances the ScreenSaverCheckIn call made in the constructor.
            ScreenSaverCheckOut();
            //remove user pairing control
            if (this.pairingPanel != null)
            {
                // Each child is removed from Controls before being disposed, and its field is
                // nulled so a repeated Dispose call skips it.
                this.Controls.Remove(pairingPanel);
                pairingPanel.Dispose();
                pairingPanel = null;
            }
            if (this.usrSelectPanel != null)
            {
                this.Controls.Remove(usrSelectPanel.WizzardControl);
                usrSelectPanel.WizzardControl.Dispose();
                usrSelectPanel = null;
            }

            if (devTalroDorSelectPanel != null)
            {
                this.Controls.Remove(devTalroDorSelectPanel);
                devTalroDorSelectPanel.Dispose();
                devTalroDorSelectPanel = null;
            }
            if (devElnerioSelectPanel != null)
            {
                this.Controls.Remove(devElnerioSelectPanel);
                devElnerioSelectPanel.Dispose();
                devElnerioSelectPanel = null;
            }
            if (devDaltaniaSelectPanel != null)
            {
                this.Controls.Remove(devDaltaniaSelectPanel);
                devDaltaniaSelectPanel.Dispose();
                devDaltaniaSelectPanel = null;
            }
            if (devCyclusSelectPanel != null)
            {
                this.Controls.Remove(devCyclusSelectPanel);
                devCyclusSelectPanel.Dispose();
                devCyclusSelectPanel = null;
            }
            if (devElitePanel != null)
            {
                this.Controls.Remove(devElitePanel);
                devElitePanel.Dispose();
                devElitePanel = null;
            }
            if (wizzardNavigation != null)
            {
                // The wizard header is disposed and nulled but is not removed from Controls here.
                wizzardNavigation.Dispose();
                wizzardNavigation = null;
            }
            // TopMost is cleared before base.Dispose, which runs last.
            Program.MainForm.TopMost = false;
            base.Dispose(disposing);
        }

        protected virtual void CallExit()
        {
            // Devices that do not implement IDeviceStatusMonitor give null from the cast and are
            // skipped.
            foreach (GeneralDevice dev in Program.Devices.Devices)
            {
                IDeviceStatusMonitor statdev = dev as IDeviceStatusMonitor;
                if (statdev != null)
                {
                    statdev.MonitorStatus = DeviceMonitorStatus.status_None;
                }
            }

            // The null check prevents a NullReferenceException when no handler is subscribed.
            if (OnTrainingExit != null)
                OnTrainingExit(this, null);
        }

        /// <summary>
        /// The screen saver check-in happens before the manager is stored; both run on every
        /// construction.
        /// </summary>
        public TrainingPanel(TalroDorDeviceManager devMan)
        {
            ScreenSaverCheckIn();
            this.devManager = devMan;
        }

        #endregion

        #region public properties
        /// <summary>
        /// Returns the training field unchanged, which stays null unless some code assigns it.
        /// </summary>
        public global::Training.Training SelectedTraining
        {
            get
            {
                return training;
            }
        }
        #endregion
    }
}
