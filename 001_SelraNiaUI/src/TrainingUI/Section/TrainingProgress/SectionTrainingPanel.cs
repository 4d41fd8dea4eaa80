/*
 * Runs a wizard that shows one device-selection page per enabled manufacturer, then an optional
 * calibration page, then a section workout. CallDeviceShow moves forward through the pages, and
 * each page's Next handler passes its own manufacturer so that the chain continues past it. When
 * no enabled page is left, CallStepAfterDeviceSelect collects the selections. CallDeviceShowBack
 * walks the same pages in reverse and falls back to CallStepBeforeDevSel, which exits by default.
 * Exactly one chosen device is paired with the owner of the profile list to build a
 * SectionsTraining, shown in a progress panel. On finish, a ride longer than two seconds is saved
 * and queued for transfer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Device;
using Device.TalroDor;
using Training;

using SelraNia.UI.TrainingUI;
using SelraNia.UI.TrainingUI.Section;
using SelraNia.UI.TrainingUI.Section.TrainingProgress;
using SelraNia.UI.TrainingUI.Calibration;
using SelraNia.UI.TrainingUI.DeviceSelect.AirStreem;
using SelraNia.UI.TrainingUI.DeviceSelect.ELITE;
using SelraNia.UI.TrainingUI.DeviceSelect.ErgoLine;
using static Data.Record.TrainingRecord;
using NetSync;
using SelraNia.UI.TrainingUI.DeviceSelect.DALTANIA;
using SelraNia.UI.TrainingUI.DeviceSelect.CYCLUS;
using SelraNia.UI.TrainingUI.DeviceSelect.ANT;
using SelraNia.UI.TrainingUI.DeviceSelect;
using SelraNia.UI.Dialog;
using SelraNia.UI.TrainingUI.Profile;
using SelraNia.UI.TrainingUI.DeviceSelect.ELNERIO;



namespace SelraNia.UI.TrainingUI.Section.TrainingProgress
{
    /// <summary>
    /// Configuration workout panel
    /// </summary>
    public class SectionTrainingPanel : TrainingPanel
    {
        /// <summary>
        /// Section profile given to the constructor; it becomes the plan of the SectionsTraining
        /// built once a device has been chosen.
        /// </summary>
        private Training.Section.SectionsProfile profile = null;
        /// <summary>
        /// Device manager given to the constructor, kept alongside the one passed to the base
        /// class.
        /// </summary>
        private Device.TalroDor.TalroDorDeviceManager manager = null;

        /// <summary>
        /// Progress panel of the running workout; created only after a device is chosen and
        /// calibration, if any, is done, and released in Dispose.
        /// </summary>
        private SectionTrainingProgressPanel panProgress = null;
        /// <summary>
        /// Calibration panel in RENVEVIA style
        /// </summary>
        protected CalibrationChoise pnlCalib = null;

        /// <summary>
        /// Devices gathered from the device pages by CallStepAfterDeviceSelect. Later steps read
        /// only element 0, relying on that gathering step to refuse any count other than one.
        /// </summary>
        private List<GeneralDevice> selectedDevices = new List<GeneralDevice>();

        /// <summary>
        /// base constructor
        /// </summary>
        /// <param name="devMan">selected device manager</param>
        /// <param name="prof">workout profile using</param>
        public SectionTrainingPanel(TalroDorDeviceManager devMan, Training.Section.SectionsProfile prof) : base(devMan) 
        {
            manager = devMan;
            profile = prof;

            // Step 0 starts active and step 1 disabled; later code marks step 1 active once a
            // later page opens or a device has been chosen.
            wizzardNavigation = new SectionTrainingWizzardHeader();
            wizzardNavigation.WizzardSteps[0].StepActive = true;
            wizzardNavigation.WizzardSteps[1].Enabled = false;
            // default(ManufacturerType) has value 0, so the first page in check order whose
            // setting is on and whose value is above 0 opens. If no block matches, control falls
            // straight to CallStepAfterDeviceSelect, with no pages created by this method.
            CallDeviceShow(default(ManufacturerType));
        }


        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">is in disposing mode</param>
        protected override void Dispose(bool disposing)
        {
            // Each child panel is removed from Controls before being disposed, and its field is
            // set to null so a second Dispose call skips it. The training is released here as
            // well, before base.Dispose runs.
            if (panProgress != null)
            {
                Controls.Remove(panProgress);
                panProgress.Dispose();
                panProgress = null;
            }

            if (pnlCalib != null)
            {
                Controls.Remove(pnlCalib);
                pnlCalib.Dispose();
                pnlCalib = null;
            }

            if (training != null)
            {
                training.Dispose();
                training = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// exit event
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void WizzardEndAction (object sender, EventArgs e)
        {
            // Shared by every page's WizzardEnd event, so ending from any step leaves the same
            // way.
            CallExit();
        }

        /// <summary>
        /// Call function after selec device page when connected device is selected
        /// </summary>
        protected virtual void CallStepAfterDeviceSelect()
        {
            // Cleared first because this method runs again each time the chain reaches its end
            // after the user moved back.
            selectedDevices.Clear();

            // Each page created so far adds its current selection, whether or not it was the last
            // page shown.
            if (devTalroDorSelectPanel != null)
            {
                selectedDevices.AddRange (devTalroDorSelectPanel.SelectedDevices);
            }

            if (devErgoLinePanel != null)
            {
                selectedDevices.AddRange(devErgoLinePanel.SelectedDevices);
            }

            if (devANTSelectPanel != null)
            {
                selectedDevices.AddRange(devANTSelectPanel.SelectedDevices);
            }

            if (devElnerioSelectPanel != null)
            {
                selectedDevices.AddRange(devElnerioSelectPanel.SelectedDevices);
            }

            if (devDaltaniaSelectPanel != null)
            {
                selectedDevices.AddRange(devDaltaniaSelectPanel.SelectedDevices);
            }


            if (devCyclusSelectPanel != null)
            {
                selectedDevices.AddRange(devCyclusSelectPanel.SelectedDevices);
            }
           
            if (devElitePanel != null)
            {
                selectedDevices.AddRange(devElitePanel.SelectedDevices);
            }
            if (devAirStreemPanel != null)
            {
                selectedDevices.AddRange(devAirStreemPanel.SelectedDevices);
            }

            // With no device, a modal info dialog is shown over the main form, and focus then
            // returns to the main form. CallStepBeforeDevSel then leaves selection, which by
            // default exits the wizard.
            if (selectedDevices.Count == 0)
            {
                RENVEVIADialogInfo dlg = new RENVEVIADialogInfo();

                dlg.DialogText = TrainingUI.Profile.Resource.NoDeviceSelectedText;
                dlg.DialogTitle = TrainingUI.Profile.Resource.NoDeviceSelectedTitle;
                dlg.Text = TrainingUI.Profile.Resource.NoDeviceSelectedTitle;
                dlg.DialogHelpText = TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
                dlg.ShowDialog(Program.MainForm);

                Program.MainForm.Focus();
                Program.MainForm.BringToFront();

                CallStepBeforeDevSel();
                return;
            }

            // Two or more picks are refused. CallDeviceShowBack(999) reopens the first page in its
            // backward check order whose setting is on and whose value is below 999.
            if (selectedDevices.Count > 1)
            {
                MessageBox.Show("select only on device");
                CallDeviceShowBack(999);
                return;
            }

            // Every device the program knows, not only the chosen one, is switched to ride status
            // if it implements status monitoring.
            foreach (GeneralDevice dev in Program.Devices.Devices)
            {
                IDeviceStatusMonitor mon = dev as IDeviceStatusMonitor;
                if (mon != null)
                {
                    mon.MonitorStatus = DeviceMonitorStatus.status_Ride;
                }
            }
            wizzardNavigation.WizzardSteps[1].StepActive = true;

            TalroDorDevice dev1;

            // Calibration is needed for a TalroDor device with BLE_PowerBeam unless it is an
            // IC400, or for a device that is not a BLE trainer and whose RU profile is
            // RU_PowerBeam. Example: an IC400 with BLE_PowerBeam true and BLE_Trainer true gives
            // false. The same device with BLE_Trainer false and an RU_PowerBeam profile gives
            // true.
            bool needCalibration = false;
            
            if (devTalroDorSelectPanel != null)
            {
                foreach (GeneralDevice device in devTalroDorSelectPanel.SelectedDevices)
                {
                    dev1 = device as TalroDorDevice;
                    if (dev1 != null)
                    {
                        if ((dev1.BLE_PowerBeam && dev1.DeviceType != Device_Type.RENVEVIA_IC400) ||
                            ((!dev1.BLE_Trainer) && (dev1.RUProfile.ProfileType == TalroDorDeviceProfileType.RU_PowerBeam)))
                        {
                            needCalibration = true;
                            break;
                        }
                    }
                }
            }

            // The cast holds while wizzardNavigation is still the SectionTrainingWizzardHeader
            // built in the constructor; CalibrationStep records on the header whether the
            // calibration step applies.
            SectionTrainingWizzardHeader swh = (SectionTrainingWizzardHeader)wizzardNavigation;
            
            swh.CalibrationStep = needCalibration;

            if (!swh.CalibrationStep)
            {
                // Without calibration the workout is built at once; that handler does not read its
                // sender or event arguments, so nulls are passed.
                usrSelectPanel_WizzardStepNext(null, null);
            }
            else
            {
                // The calibration panel is built for the device selected now; one left from an
                // earlier pass is removed and disposed first, so its handlers are added once.
                if (pnlCalib != null)
                {
                    Controls.Remove(pnlCalib);
                    pnlCalib.Dispose();
                    pnlCalib = null;
                }
                if (pnlCalib == null)
                {
                    // Only reached when needCalibration is true, which only a TalroDor device can
                    // set, so devTalroDorSelectPanel is not null here. The cast assumes its first
                    // selected device is a TalroDorDevice.
                    pnlCalib = new CalibrationChoise(wizzardNavigation, (TalroDorDevice)devTalroDorSelectPanel.SelectedDevices[0]);
                    Controls.Add(pnlCalib);
                    pnlCalib.Dock = DockStyle.Fill;
                    pnlCalib.WizzardStepBack += new EventHandler(pnlCalib_WizzardStepBack);
                    pnlCalib.WizzardStepNext += new EventHandler(pnlCalib_WizzardStepNext);
                    pnlCalib.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                // Step 1 is kept active while the calibration page is up.
                wizzardNavigation.WizzardSteps[1].StepActive = true;
                pnlCalib.Activate();
                pnlCalib.BringToFront();
            }

        }

        /// <summary>
        /// Finishing calibration builds the workout, which also removes and disposes this
        /// calibration panel.
        /// </summary>
        private void pnlCalib_WizzardStepNext(object sender, EventArgs e)
        {
            usrSelectPanel_WizzardStepNext(null, null);
        }

        /// <summary>
        /// Back from calibration returns into the device page chain with the same 999 start as a
        /// refused multiple selection.
        /// </summary>
        private void pnlCalib_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack(999);
        }

        /// <summary>
        /// Returns into the device page chain with the same 999 start as Back on the calibration
        /// page.
        /// </summary>
        private void usrSelectPanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack(999);
        }

        /// <summary>
        /// Call function after wizzard continue on prifile select page
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        protected virtual void usrSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            // The training user is the owner of the synchronized profile list, not a user picked
            // in this wizard.
            Data.User.User user = null;
            user = Program.NetControl.WorkoutsSynchronization.Profiles.ListOwner;
            
            // A device that holds a user profile gets the same owner before the training is
            // created with it.
            IDeviceUserProfiled devup = this.selectedDevices[0] as IDeviceUserProfiled;
            if (devup != null)
            {
                devup.User = user;
            }

            // Relies on selectedDevices holding the single device that CallStepAfterDeviceSelect
            // left there; with an empty list the index throws.
            training = new Training.Section.SectionsTraining(profile, user, selectedDevices[0]);

            // The recommended starting gear ratio takes the combined weight of rider and selected
            // bike, plus the wheel size. For example, a rider weight of 75 and a bike weight of 9
            // pass 84 as the weight.
            double gForBik =  ((Training.Section.SectionsTraining)this.training).Profile.GetRecomandedInitialGearRatio(training.Users[0].Weight + training.Users[0].Bikes.SelectedProfile.Weight,
                training.Users[0].Bikes.SelectedProfile.WheelSize);

            // The ratio is snapped to the nearest gear index that the selected bike profile
            // offers.
            this.training.Users[0].Bikes.SelectedProfile.GearToNerestGearIndex(gForBik);

            // Calibration, if it was shown, is over; its panel is released before the progress
            // panel takes its place.
            if (pnlCalib != null)
            {
                Controls.Remove(pnlCalib);
                pnlCalib.Dispose();
                pnlCalib = null;
            }

            // OnFinish is hooked before the panel is shown, so ending the workout reaches
            // panProgress_OnFinish.
            panProgress = new SectionTrainingProgressPanel((Training.Section.SectionsTraining)this.training);
            panProgress.OnFinish += new EventHandler(panProgress_OnFinish);
            Controls.Add(panProgress);
            panProgress.Dock = DockStyle.Fill;

            panProgress.BringToFront();
            
        }

        private void panProgress_OnFinish(object sender, EventArgs e)
        {
            // ControlMode of the first training device is set to None; the length check covers a
            // training with no devices.
            if (training.Devices.Length > 0)
            {
                training.Devices[0].ControlMode = ControlModeType.None;
            }

            // Rides of two seconds or less are discarded. Longer ones are saved to the OutBox
            // store before being registered and queued. The exit happens in either case.
            if (training.RunningTime.TotalSeconds > 2)
            {
                training.Records[0].Save(TrainingRecordStoreType.OutBox);
                // The records manager keeps it in the records list and hands it to the PowerAgent
                // exchange, as the route ride does.
                Program.RecordsManager.Add(training.Records[0]);
                Program.NetTransfares.AddRecordTransfare(new NetRecordTransfareControl(training.Records[0], Program.NetControl, Program.Users));
            }
            CallExit();
        }


        /// <summary>
        /// Call show device select page
        /// </summary>
        /// <param name="actPos">using for skip page back</param>
        protected void CallDeviceShow(ManufacturerType actPos)
        {
            // Each block opens a page only when its setting is on and actPos is below that
            // manufacturer's value. The blocks run in fixed order and the first match returns.
            // Example: actPos 0 from the constructor opens the first enabled page. A Next from a
            // page passes its own manufacturer, so that page is skipped, along with any whose
            // value is not above it.
            if (ProgramSettings.Default.DevFindTalroDor && (int)actPos < (int)ManufacturerType.TalroDor)
            {
                // Each page is created once and reused afterward; a TalroDor page shown again has
                // its selection reset instead.
                if (devTalroDorSelectPanel == null)
                {
                    devTalroDorSelectPanel = new TalroDorDeviceSelectControlSingle(devManager, wizzardNavigation);
                    this.Controls.Add(devTalroDorSelectPanel);
                    devTalroDorSelectPanel.Dock = DockStyle.Fill;
                    devTalroDorSelectPanel.WizzardStepBack += new EventHandler(devTalroDorSelectPanel_WizzardStepBack);
                    devTalroDorSelectPanel.WizzardStepNext += new EventHandler(devTalroDorSelectPanel_WizzardStepNext);
                    devTalroDorSelectPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                else
                {
                    ((TalroDorDeviceSelectControlSingle)devTalroDorSelectPanel).ResetSelection();
                }
                devTalroDorSelectPanel.Activate();
                devTalroDorSelectPanel.BringToFront();
                return;
            }

            if (ProgramSettings.Default.DevFindElnerio && (int)actPos < (int)ManufacturerType.ELNERIO)
            {
                if (devElnerioSelectPanel == null)
                {
                    // The Elnerio page is built with the program's Elnerio manager, not with
                    // devManager.
                    devElnerioSelectPanel = new ElnerioDeviceSelectControl(Program.Devices.ElnerioManager, wizzardNavigation);
                    this.Controls.Add(devElnerioSelectPanel);
                    devElnerioSelectPanel.Dock = DockStyle.Fill;
                    devElnerioSelectPanel.WizzardStepBack += new EventHandler(devElnerioSelectPanel_WizzardStepBack);
                    devElnerioSelectPanel.WizzardStepNext += new EventHandler(devElnerioSelectPanel_WizzardStepNext);
                    devElnerioSelectPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                devElnerioSelectPanel.Activate();
                devElnerioSelectPanel.BringToFront();
                // Elnerio, Daltania, Cyclus2, AirStreem, Elite and ErgoLine pages start searching each
                // time they are shown; the ANT and TalroDor pages do not.
                devElnerioSelectPanel.StartFinding();
                return;
            }


            if (ProgramSettings.Default.DaltaniaFinding && (int)actPos < (int)ManufacturerType.DALTANIA)
            {
                if (devDaltaniaSelectPanel == null)
                {
                    devDaltaniaSelectPanel = new DaltaniaDeviceSelectControl(Program.Devices.DaltaniaManager, wizzardNavigation);
                    this.Controls.Add(devDaltaniaSelectPanel);
                    devDaltaniaSelectPanel.Dock = DockStyle.Fill;
                    devDaltaniaSelectPanel.WizzardStepBack += new EventHandler(devDaltaniaSelectPanel_WizzardStepBack);
                    devDaltaniaSelectPanel.WizzardStepNext += new EventHandler(devDaltaniaSelectPanel_WizzardStepNext);
                    devDaltaniaSelectPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                devDaltaniaSelectPanel.Activate();
                devDaltaniaSelectPanel.BringToFront();
                devDaltaniaSelectPanel.StartFinding();
                return;
            }

            if (ProgramSettings.Default.Cyclus2Finding && (int)actPos < (int)ManufacturerType.Cyclus)
            {
                if (devCyclusSelectPanel == null)
                {
                    devCyclusSelectPanel = new CyclusDeviceSelectControl(Program.Devices.Cyclus2Manager, wizzardNavigation);
                    this.Controls.Add(devCyclusSelectPanel);
                    devCyclusSelectPanel.Dock = DockStyle.Fill;
                    devCyclusSelectPanel.WizzardStepBack += new EventHandler(devCyclusSelectPanel_WizzardStepBack);
                    devCyclusSelectPanel.WizzardStepNext += new EventHandler(devCyclusSelectPanel_WizzardStepNext);
                    devCyclusSelectPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                devCyclusSelectPanel.Activate();
                devCyclusSelectPanel.BringToFront();
                devCyclusSelectPanel.StartFinding();
                return;
            }

            // The ANT page opens when either ANT finding or the low-end setting is on.
            if ((ProgramSettings.Default.DevFindANT || ProgramSettings.Default.DevLowEnd) && (int)actPos < (int)ManufacturerType.ANT)
            {
                {
                    if (devANTSelectPanel == null)
                    {
                        devANTSelectPanel = new ANTDeviceSelectControl(Program.Devices.ANTManager, wizzardNavigation);
                        this.Controls.Add(devANTSelectPanel);
                        devANTSelectPanel.Dock = DockStyle.Fill;
                        devANTSelectPanel.WizzardStepBack += new EventHandler(devANTSelectPanel_WizzardStepBack);
                        devANTSelectPanel.WizzardStepNext += new EventHandler(devANTSelectPanel_WizzardStepNext);
                        devANTSelectPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                    }
                    devANTSelectPanel.Activate();
                    devANTSelectPanel.BringToFront();
                    return;
                }
            }

            if (ProgramSettings.Default.AirStreemEnabled && (int)actPos < (int)ManufacturerType.AirStreem)
            {
                if (devAirStreemPanel == null)
                {
                    devAirStreemPanel = new AirStreemSelectControl(wizzardNavigation);
                    this.Controls.Add(devAirStreemPanel);
                    devAirStreemPanel.Dock = DockStyle.Fill;
                    devAirStreemPanel.WizzardStepBack += new EventHandler(devAirStreemPanel_WizzardStepBack);
                    devAirStreemPanel.WizzardStepNext += new EventHandler(devAirStreemPanel_WizzardStepNext);
                    devAirStreemPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                // The AirStreem, Elite and ErgoLine pages also mark wizard step 1 active when
                // opened.
                wizzardNavigation.WizzardSteps[1].StepActive = true;

                devAirStreemPanel.Activate();
                devAirStreemPanel.BringToFront();
                devAirStreemPanel.StartFinding();
                return;
            }


            if (ProgramSettings.Default.EliteEnabled && (int)actPos < (int)ManufacturerType.ELITE)
            {
                if (devElitePanel == null)
                {
                    devElitePanel = new EliteSelectControl(wizzardNavigation);
                    this.Controls.Add(devElitePanel);
                    devElitePanel.Dock = DockStyle.Fill;
                    devElitePanel.WizzardStepBack += new EventHandler(devElitePanel_WizzardStepBack);
                    devElitePanel.WizzardStepNext += new EventHandler(devElitePanel_WizzardStepNext);
                    devElitePanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                wizzardNavigation.WizzardSteps[1].StepActive = true;

                devElitePanel.Activate();
                devElitePanel.BringToFront();
                devElitePanel.StartFinding();

                return;
            }

            if (ProgramSettings.Default.ErgoLineFindEnabled && (int)actPos < (int)ManufacturerType.ErgoLine)
            {
                if (devErgoLinePanel == null)
                {
                    devErgoLinePanel = new ErgoLineSelectControl(wizzardNavigation);
                    this.Controls.Add(devErgoLinePanel);
                    devErgoLinePanel.Dock = DockStyle.Fill;
                    devErgoLinePanel.WizzardStepBack += new EventHandler(devErgoLinePanel_WizzardStepBack);
                    devErgoLinePanel.WizzardStepNext += new EventHandler(devErgoLinePanel_WizzardStepNext);
                    devErgoLinePanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                wizzardNavigation.WizzardSteps[1].StepActive = true;
                devErgoLinePanel.Activate();
                devErgoLinePanel.BringToFront();
                devErgoLinePanel.StartFinding();

                return;
            }

            // No block matched, so selection is over and the chosen devices are gathered.
            CallStepAfterDeviceSelect();

        }

        /// <summary>
        /// Next handlers pass their own manufacturer so CallDeviceShow continues past that page.
        /// Back handlers pass it so CallDeviceShowBack looks only at pages with a lower value.
        /// </summary>
        private void devErgoLinePanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(ManufacturerType.ErgoLine);
        }

        private void devErgoLinePanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)ManufacturerType.ErgoLine);
        }

        private void devElitePanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)ManufacturerType.ELITE);
        }

        private void devElitePanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(ManufacturerType.ELITE);
        }

        private void devAirStreemPanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(ManufacturerType.AirStreem);
        }

        private void devAirStreemPanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)ManufacturerType.AirStreem);
        }

        private void devANTSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(ManufacturerType.ANT);
        }

        private void devANTSelectPanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)ManufacturerType.ANT);
        }

        private void devCyclusSelectPanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)ManufacturerType.Cyclus);
        }

        private void devCyclusSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(ManufacturerType.Cyclus);
        }

        private void devDaltaniaSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(ManufacturerType.DALTANIA);
        }

        private void devDaltaniaSelectPanel_WizzardStepBack(object sender, EventArgs e)
        {
            // Going back from Daltania also makes the first wizard step active again and disables the
            // second.
            wizzardNavigation.WizzardSteps[0].StepActive = true;
            wizzardNavigation.WizzardSteps[1].StepEnabled = false;
            CallDeviceShowBack((int)ManufacturerType.DALTANIA);
        }

        /// <summary>
        /// Mirror of CallDeviceShow. It checks pages from ErgoLine down to TalroDor and reopens the
        /// first whose setting is on and whose value is below pos. If that page was never created,
        /// nothing is shown, but the method still returns.
        /// </summary>
        private void CallDeviceShowBack(int pos)
        {
            if ((pos > (int)ManufacturerType.ErgoLine) && ProgramSettings.Default.ErgoLineFindEnabled)
            {
                if (devErgoLinePanel != null)
                {
                    devErgoLinePanel.Activate();
                    devErgoLinePanel.BringToFront();
                    devErgoLinePanel.StartFinding();
                }

                return;
            }

            // Going back to the Elite or AirStreem page keeps step 1 active and disables step 2.
            if ((pos > (int)ManufacturerType.ELITE) && ProgramSettings.Default.EliteEnabled)
            {
                if (devElitePanel != null)
                {
                    devElitePanel.Activate();
                    devElitePanel.BringToFront();
                    devElitePanel.StartFinding();
                }
                wizzardNavigation.WizzardSteps[1].StepActive = true;
                wizzardNavigation.WizzardSteps[2].StepEnabled = false;
                return;
            }

            if ((pos > (int)ManufacturerType.AirStreem) && ProgramSettings.Default.AirStreemEnabled)
            {
                if (devAirStreemPanel != null)
                {
                    devAirStreemPanel.Activate();
                    devAirStreemPanel.BringToFront();
                    devAirStreemPanel.StartFinding();
                }
                wizzardNavigation.WizzardSteps[1].StepActive = true;
                wizzardNavigation.WizzardSteps[2].StepEnabled = false;
                return;
            }

            // The ANT page is shown again with its selection reset and no new search. The Cyclus,
            // Daltania and Elnerio pages start searching before being activated.
            if ((pos > (int)ManufacturerType.ANT) && ProgramSettings.Default.DevFindANT)
            {

                if (devANTSelectPanel != null)
                {
                    devANTSelectPanel.Activate();
                    devANTSelectPanel.BringToFront();
                    devANTSelectPanel.ResetSelection();
                }

                return;
            }

            if ((pos > (int)ManufacturerType.Cyclus) && ProgramSettings.Default.Cyclus2Finding)
            {

                if (devCyclusSelectPanel != null)
                {
                    devCyclusSelectPanel.StartFinding();
                    devCyclusSelectPanel.Activate();
                    devCyclusSelectPanel.BringToFront();
                }
                return;
            }

            if ((pos > (int)ManufacturerType.DALTANIA) && ProgramSettings.Default.DaltaniaFinding)
            {

                if (devDaltaniaSelectPanel != null)
                {
                    devDaltaniaSelectPanel.StartFinding();
                    devDaltaniaSelectPanel.Activate();
                    devDaltaniaSelectPanel.BringToFront();
                }
                return;
            }


            if ((pos > (int)ManufacturerType.ELNERIO) && ProgramSettings.Default.DevFindElnerio)
            {

                if (devElnerioSelectPanel != null)
                {
                    devElnerioSelectPanel.StartFinding();
                    devElnerioSelectPanel.Activate();
                    devElnerioSelectPanel.BringToFront();
                }
                return;
            }

            if ((pos > (int)ManufacturerType.TalroDor) && ProgramSettings.Default.DevFindTalroDor)
            {
                // The TalroDor page has its selection reset; the cast assumes the single-select
                // control that CallDeviceShow creates.
                if (devTalroDorSelectPanel != null)
                {
                    devTalroDorSelectPanel.Activate();
                    devTalroDorSelectPanel.BringToFront();

                    ((TalroDorDeviceSelectControlSingle)devTalroDorSelectPanel).ResetSelection();
                    
                }
                return;
            }

            // Reached when no page below pos has its setting on.
            CallStepBeforeDevSel();
        }

        private void devTalroDorSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(ManufacturerType.TalroDor);
        }

        /// <summary>
        /// Call function after selec device page when cancel selecting
        /// </summary>
        protected virtual void CallStepBeforeDevSel() 
        {
            // By default, leaving device selection exits the wizard; subclasses can override this
            // to go to another step instead.
            CallExit();
        }

        private void devElnerioSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(ManufacturerType.ELNERIO);
        }

        private void devElnerioSelectPanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)ManufacturerType.ELNERIO);
        }


        private void devTalroDorSelectPanel_WizzardStepBack(object sender, EventArgs e)
        {
            // TalroDor is first in the chain, so going back from it leaves device selection.
            CallStepBeforeDevSel();
        }
    }
}
