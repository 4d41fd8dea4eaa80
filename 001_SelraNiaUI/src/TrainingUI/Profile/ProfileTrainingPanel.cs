using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GoogleEarth.UI;
using SelraNia.UI.GE;

namespace SelraNia.UI.TrainingUI.Profile
{
    /// <summary>
    /// Wizard host for profile trainings; everything it shows is a child control of this panel, and
    /// the inherited wizzardNavigation header is cast to ProfileTrainingWizzardHeader throughout,
    /// so that header type must stay in place.
    /// </summary>
    public class ProfileTrainingPanel : TrainingPanel
    {
        /// <summary>
        /// Google Earth panel created in the constructor and handed to the training body in
        /// CreateBody; Dispose removes it from pnlTraining before disposing that body, so the GE
        /// teardown at the end of Dispose can unhook its events and detach it first.
        /// </summary>
        protected SelraNia.UI.GE.GEPanel google;
        /// <summary>
        /// Null when the wizard starts at track selection; set by the constructor or by
        /// tracksPanel_WizzardStepNext. Later steps read RLVTrack, IsLocalNew, ErgoTrack and
        /// StreamOnly from it, so it has to be set before the device pages move forward.
        /// </summary>
        protected Data.Track.Track track;
        /// <summary>
        /// Built either when GE finishes initializing while a training exists, or in StartTraining
        /// for RLV tracks; cleared when GE stops running, so the init handler can build it again.
        /// </summary>
        protected GoogleEarth.GEObjects.GETraining.GETrainingTrack GETrack;
        /// <summary>
        /// Track selection page; created by the constructor when no track is given or later by
        /// CallStepBeforeDevSel, and removed once training starts.
        /// </summary>
        protected SelraNia.UI.TrainingUI.TrackSelect.TrackSelectControl tracksPanel;
        /// <summary>
        /// Built together with GETrack and released with it; the Camera property exposes this field
        /// and returns null until it is built or after GE has terminated.
        /// </summary>
        protected GoogleEarth.GEObjects.GETraining.GEProfileTrainingCamera camera;
        /// <summary>
        /// Training body made by CreateBody, either the single-rider or the multi-rider body; it
        /// contains the Google Earth panel once built.
        /// </summary>
        protected SelraNia.UI.GraphicControl pnlTraining;
        protected SelraNia.UI.TrainingUI.ModeSelect.ModeSelectPanel pnlModeSelect;
        /// <summary>
        /// Kept alive through StartTraining because CreateBody reads the chosen partner track and
        /// record from it.
        /// </summary>
        protected SelraNia.UI.TrainingUI.Profile.VirtualPartner.partnerSelectControl pnlPartner;        
        /// <summary>
        /// Progress page shown while StartTraining builds the body; StartTraining disposes it and
        /// sets it to null at the end, so StartTraining relies on running once per panel.
        /// </summary>
        protected TrainingInitProgressPanel initPanel;
        /// <summary>
        /// Single-rider exit page; its Disposed event is what triggers saving the records in
        /// pnlExit_Disposed.
        /// </summary>
        protected SelraNia.UI.GraphicControl pnlExit;
        /// <summary>
        /// Calibration choice page; it is disposed as soon as the wizard moves past it to the mode
        /// page or back from it.
        /// </summary>
        protected SelraNia.UI.TrainingUI.Calibration.CalibrationChoise pnlCalib;

        /// <summary>
        /// Read-only access to the training camera, which may be null before GE objects are built
        /// or after GE has terminated.
        /// </summary>
        public GoogleEarth.GEObjects.GETraining.GEProfileTrainingCamera Camera
        {
            get 
            {
                return camera;
            }
        }

        /// <summary>
        /// The two GE handlers are stored as fields so Dispose can unsubscribe the very same
        /// delegate instances; Dispose sets them to null afterwards, and its null check keeps that
        /// teardown from running twice.
        /// </summary>
        protected System.EventHandler GEInitHandler;
        protected System.EventHandler GETerminateHandler;
        /// <summary>
        /// Set true after the records are written; training_onFinished and pnlExit_Disposed check
        /// it so the same training is never saved twice.
        /// </summary>
        private bool saved;

        /// <summary>
        /// Rebuilt from every brand page by CallStepAfterDeviceSelect; its count picks single-rider
        /// or multi-rider branches everywhere, and its first entry decides which mode page is
        /// created.
        /// </summary>
        protected List<Device.GeneralDevice> selectedDevices = new List<Device.GeneralDevice>();
        #region constructors
        /// <summary>
        /// With a track, device search starts at once; without one, the track selection page opens
        /// with the remaining five steps disabled. The GE panel is set up in both cases, and for an
        /// RLV track its initialization is started early.
        /// </summary>
        public ProfileTrainingPanel(Device.TalroDor.TalroDorDeviceManager devMan, Data.Track.Track t)
            : base(devMan)
        {
            track = t;

            // The header is created before any page because every page constructor takes it and
            // marks its own step.
            wizzardNavigation = new ProfileTrainingWizzardHeader();            
            initPanel = new TrainingInitProgressPanel();
            Controls.Add(initPanel);
            initPanel.Visible = false;
            // The init panel is added hidden now so StartTraining only has to show it; the
            // following line sets the partner step default from the settings, and
            // CallStepAfterDeviceSelect later narrows it by device count.
            initPanel.Dock = DockStyle.Fill;
            ((ProfileTrainingWizzardHeader)wizzardNavigation).VirtualPartnerStep = !ProgramSettings.Default.SkipVirtualPartner;
            // Unknown is passed as the start position; a brand page opens only when the position
            // is below that brand's value, so the first enabled brand listed in CallDeviceShow
            // that passes this test is shown.
            if (track != null)
            {
                CallDeviceShow(Device.ManufacturerType.Unknown);
            }
            else
            {
                tracksPanel = new SelraNia.UI.TrainingUI.TrackSelect.TrackSelectControl(Program.LocalTracks, wizzardNavigation);
                // Header steps 0 to 5 are track, devices, users, then the calibration, partner or
                // pairing page, then partner or mode, then mode when both calibration and partner
                // are on; only the track step can be used until a track is chosen.
                wizzardNavigation.WizzardSteps[0].StepActive = true;
                wizzardNavigation.WizzardSteps[1].StepEnabled = false;
                wizzardNavigation.WizzardSteps[2].StepEnabled = false;
                wizzardNavigation.WizzardSteps[3].StepEnabled = false;
                wizzardNavigation.WizzardSteps[4].StepEnabled = false;
                wizzardNavigation.WizzardSteps[5].StepEnabled = false;

                tracksPanel.Activate();
                Controls.Add(tracksPanel);
                tracksPanel.Dock = DockStyle.Fill;
                // Next moves to device search; there is no Back handler because track selection is
                // the first step.
                tracksPanel.WizzardStepNext += new EventHandler(tracksPanel_WizzardStepNext);
                tracksPanel.WizzardEnd += new EventHandler(WizzardEndAction);
            }
            
            // GE init and GE termination events keep the GE objects matched with the running GE
            // instance; see the two handlers below.
            GEInitHandler = new EventHandler(GoogleControl_GoogleEarthInitFinish);
            GETerminateHandler = new EventHandler(GoogleControl_GoogleRunningTerminated);

            // The GE panel is created here but only added to the visible tree by the training body
            // in StartTraining.
            google = new GEPanel(false);
            google.Dock = DockStyle.Fill;
            // The training window profile is switched back to User by WizzardEndAction and by
            // training_onFinished.
            google.GoogleControl.WindowSettings.Profile = GE_OptionsProfile.ProfileTraining;
            google.GoogleControl.GoogleEarthInitFinish += GEInitHandler;
            google.GoogleControl.GoogleRunningTerminated += GETerminateHandler;

            // Track selection must sit above the init panel that was added earlier.
            if (track == null)
            {
                {
                    tracksPanel.BringToFront();
                }
            }
            else if (track.RLVTrack)
            {
                // GE is started early for RLV tracks. The init handler builds GE objects only once
                // a training exists, so here it only matters that GE initialization is under way;
                // if GE is already up the handler is called directly because no init event will
                // come.
                if (google.GoogleControl.IsInitialized)
                {
                    GoogleControl_GoogleEarthInitFinish(google.GoogleControl,null);
                }
                else
                {
                    // Initialize is requested only when GE is neither ready nor starting, so a
                    // second start is not issued while one is in progress.
                    if (!google.GoogleControl.IsInitializing)
                    {
                        google.GoogleControl.Initialize();
                    }
                }
            }
        }

        /// <summary>
        /// Called when the GE process stops. Both disposals share one try block, so an exception
        /// from the first skips the second, but both fields are cleared either way. GE is then
        /// initialized again, and because GETrack is null again and the training still exists, the
        /// init handler rebuilds track and camera.
        /// </summary>
        protected void GoogleControl_GoogleRunningTerminated(object sender, EventArgs e)
        {
            try
            {
                GETrack.Dispose();
                camera.Dispose();
            }
            catch
            {
            }
            GETrack = null;
            camera = null;
            google.GoogleControl.Initialize();
        }
        /// <summary>
        /// Chains to the main constructor with no track, which starts the wizard at track
        /// selection.
        /// </summary>
        public ProfileTrainingPanel(Device.TalroDor.TalroDorDeviceManager devMan)
            : this(devMan,null)
        {
        }

        /// <summary>
        /// Shared End handler of every page; it puts the GE window profile back to User before
        /// leaving.
        /// </summary>
        protected void WizzardEndAction(object sender, EventArgs e)
        {
            google.GoogleControl.WindowSettings.Profile = GE_OptionsProfile.User;
            CallExit();
        }
        #endregion

        /// <summary>
        /// Builds GE track and camera for the current training. The checks make repeated init
        /// events harmless: nothing is built before a training exists, and nothing is built twice
        /// while GETrack is still set. Derived panels can override it.
        /// </summary>
        protected virtual void GoogleControl_GoogleEarthInitFinish(object sender, EventArgs e)
        {
            if (training != null && GETrack == null)
            {
                GETrack = new GoogleEarth.GEObjects.GETraining.GETrainingTrack(google.GoogleControl, ((Training.Profile.ProfileTraining)training));
                camera = new GoogleEarth.GEObjects.GETraining.GEProfileTrainingCamera(google.GoogleControl, (Training.Profile.ProfileTraining)training);
            }

        }
        /// <summary>
        /// Tears down pages, body, GE panel, GE track and training in that order. pnlExit is
        /// disposed while training is still set, so its Disposed handler runs pnlExit_Disposed,
        /// which returns early only if the records were already saved.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (training != null)
            {
                ((Training.Profile.ProfileTraining)training).VideoStreamAllowed = true;
            }
            // Disposing the exit page raises its Disposed event here, before training is released
            // further down.
            if (pnlExit != null)
            {
                pnlExit.Dispose();
                pnlExit = null;
            }
            if (tracksPanel != null)
            {
                Controls.Remove(tracksPanel);
                tracksPanel.Dispose();
                tracksPanel = null;
            }

            if (initPanel != null)
            {
                Controls.Remove(initPanel);
                initPanel.Dispose();
                initPanel = null;
            }

            if (pnlModeSelect != null)
            {
                Controls.Remove(pnlModeSelect);
                pnlModeSelect.Dispose();
                pnlModeSelect = null;
            }                
                
            if (pnlCalib != null)
            {
                Controls.Remove(pnlCalib);
                pnlCalib.Dispose();
                pnlCalib = null;
            }
                
            // In WinForms, disposing a parent disposes its child controls, so google is removed
            // from the body first; otherwise it would be disposed before its GE events are
            // unhooked below.
            if (pnlTraining != null)
            {
                if (google != null)
                {
                    pnlTraining.Controls.Remove(google);
                }
                Controls.Remove(pnlTraining);                
                pnlTraining.Dispose();
                pnlTraining = null;
            }
            // GEInitHandler doubles as a flag: it is set to null below, so a second Dispose call
            // skips this block.
            if (google != null && google.GoogleControl!=null && this.GEInitHandler!=null)
            {
                google.GoogleControl.GoogleEarthInitFinish -= GEInitHandler;
                google.GoogleControl.GoogleRunningTerminated -= GETerminateHandler;
                GETerminateHandler = null;
                GEInitHandler = null;
                // The GE control is detached from its parent before the panel holding it is
                // disposed.
                google.GoogleControl.SetParentControl(null);
                google.Dispose();
                google = null;                
            }

            if (GETrack != null)
            {
                GETrack.Dispose();
                GETrack = null;
            }

            // Training goes last because the handlers above may still read it; pnlExit_Disposed
            // returns early once it is null.
            if (training != null)
            {
                training.Dispose();
                training = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Factory for the user page that derived panels can replace; it passes the current
        /// selectedDevices count as the user limit, so it must only be called after that list is
        /// filled.
        /// </summary>
        protected virtual 
            SelraNia.UI.TrainingUI.UserSelect.IUserSelectControl CreateUserSelectControl()
        {
            return new SelraNia.UI.TrainingUI.UserSelect.UserSelectControl(Program.Users,wizzardNavigation,selectedDevices.Count);
        }

        /// <summary>
        /// Hook for derived panels; returning false sends the wizard back to the device pages
        /// without further checks.
        /// </summary>
        protected virtual bool CheckDevicesCount()
        {
            return true;
        }

        /// <summary>
        /// Runs after the last enabled brand page. It gathers the selections from every brand page,
        /// refuses an empty selection, marks devices as before-ride, sets the header flags from the
        /// device count and either shows the user page or skips it.
        /// </summary>
        protected virtual void CallStepAfterDeviceSelect()
        {
            // Cleared first because this method runs again each time the user comes forward from
            // the device pages, and earlier picks would otherwise be added twice.
            selectedDevices.Clear();

            if (devAirStreemPanel != null)
            {
                selectedDevices.AddRange(devAirStreemPanel.SelectedDevices);
            }
            if (devErgoLinePanel != null)
            {
                selectedDevices.AddRange(devErgoLinePanel.SelectedDevices);
            }
            if (devTalroDorSelectPanel != null)
            {
                selectedDevices.AddRange(devTalroDorSelectPanel.SelectedDevices);
            }
            if (devANTSelectPanel!=null)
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

            // Nothing picked on any page: an info dialog is shown modally over the main form, then
            // 999 is passed as the back position so the backward search reopens a device page.
            if (selectedDevices.Count == 0)
            {
                SelraNia.UI.Dialog.RENVEVIADialogInfo infoDialog = new SelraNia.UI.Dialog.RENVEVIADialogInfo();
                infoDialog.DialogText = Resource.NoDeviceSelectedText;
                infoDialog.DialogTitle = Resource.NoDeviceSelectedTitle;
                infoDialog.Text = Resource.NoDeviceSelectedTitle;
                infoDialog.DialogHelpText = Resource.NoDeviceSelectedHelpText;
                infoDialog.ShowDialog(Program.MainForm);
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                CallDeviceShowBack(999);
                return;
            }

            if (!CheckDevicesCount())
            {
                CallDeviceShowBack(999);
                return;
            }

            // Every device known to Program.Devices gets the before-ride status, not only the
            // selected ones; devices without the status interface are skipped.
            foreach (Device.GeneralDevice devs in Program.Devices.Devices)
            {
                Device.IDeviceStatusMonitor monDev = devs as Device.IDeviceStatusMonitor;
                if (monDev != null)
                {                    
                    monDev.MonitorStatus = Device.DeviceMonitorStatus.status_BeforeRide;   
                }
            }

            

            // Becomes true when a selected TalroDor device matches the calibration test below; the
            // loop stops at the first match.
            bool disableGrafs = false;
            if (devTalroDorSelectPanel!=null)
            {
                  foreach (Device.GeneralDevice dv in this.devTalroDorSelectPanel.SelectedDevices)
                  {
                      Device.TalroDor.TalroDorDevice renveviaDev = dv as Device.TalroDor.TalroDorDevice;
                      if (renveviaDev != null)
                      {
                          // A PowerBeam over BLE, or a non-BLE trainer whose profile type is
                          // RU_PowerBeam, adds a calibration step. The step is only turned on
                          // when exactly one device is selected.
                          if (renveviaDev.BLE_PowerBeam || (!renveviaDev.BLE_Trainer && renveviaDev.RUProfile.ProfileType == Device.TalroDor.TalroDorDeviceProfileType.RU_PowerBeam))
                          {
                                // One match is enough, since the calibration step only depends on
                                // whether such a device exists.
                                disableGrafs = true;
                                break;
                          }
                      }
                  }
            }
            

            ((ProfileTrainingWizzardHeader)wizzardNavigation).CalibrationStep = disableGrafs && selectedDevices.Count == 1;
            ((ProfileTrainingWizzardHeader)wizzardNavigation).VirtualPartnerStep = !ProgramSettings.Default.SkipVirtualPartner && selectedDevices.Count == 1;
            ((ProfileTrainingWizzardHeader)wizzardNavigation).UserPairing = selectedDevices.Count > 1;
            
            // First visit creates and wires the user page, whose limit comes from the factory;
            // later visits reuse it and only update the limit to the new device count.
            if (usrSelectPanel == null)
            {
                usrSelectPanel = CreateUserSelectControl();
                Controls.Add(usrSelectPanel.WizzardControl);
                usrSelectPanel.WizzardControl.Dock = DockStyle.Fill;
                usrSelectPanel.WizzardControl.WizzardStepBack += new EventHandler(usrSelectPanel_WizzardStepBack);
                usrSelectPanel.WizzardControl.WizzardStepNext += new EventHandler(usrSelectPanel_WizzardStepNext);
                usrSelectPanel.WizzardControl.WizzardEnd += new EventHandler(WizzardEndAction);
            }
            else
            {
                usrSelectPanel.MaximumUsers = selectedDevices.Count;
            }

            // When exactly one user is to be picked and one slot exists, the page is skipped by
            // calling the Next handler directly with null arguments; the handler does not read
            // them.
            if (usrSelectPanel.UsersToSel == usrSelectPanel.MaximumUsers && usrSelectPanel.UsersToSel == 1)
            {
                usrSelectPanel_WizzardStepNext(null, null);
                return;
            }

            // Otherwise the user page is shown at header step 2.
            wizzardNavigation.WizzardSteps[2].StepActive = true;            
            usrSelectPanel.WizzardControl.Activate();            
            usrSelectPanel.WizzardControl.BringToFront();
        }

        /// <summary>
        /// Forward device search. Brands are tested in the order TalroDor, ELNERIO, DALTANIA,
        /// Cyclus, ANT, AirStreem, ELITE, ErgoLine; the first brand whose setting is on and whose
        /// value is greater than actPos opens, and the method returns. A page is created once and
        /// reused later. If no brand qualifies, device selection is over and
        /// CallStepAfterDeviceSelect runs.
        /// </summary>
        protected void CallDeviceShow(Device.ManufacturerType actPos)
        {
            // TALRODOR            
            if (ProgramSettings.Default.DevFindTalroDor && actPos < Device.ManufacturerType.TalroDor)
            {
                // On reuse the TalroDor page only has its selection reset; unlike most other brand
                // pages it gets no StartFinding call.
                if (devTalroDorSelectPanel == null)
                {
                    devTalroDorSelectPanel = new SelraNia.UI.TrainingUI.DeviceSelect.TalroDorDeviceSelectControlSingle(devManager, wizzardNavigation);
                    Controls.Add(devTalroDorSelectPanel);
                    devTalroDorSelectPanel.Dock = DockStyle.Fill;;
                    devTalroDorSelectPanel.WizzardStepBack += new EventHandler(devTalroDorSelectPanel_WizzardStepBack);
                    devTalroDorSelectPanel.WizzardStepNext += new EventHandler(devTalroDorSelectPanel_WizzardStepNext);
                    devTalroDorSelectPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                else
                {
                    ((SelraNia.UI.TrainingUI.DeviceSelect.TalroDorDeviceSelectControlSingle)devTalroDorSelectPanel).ResetSelection();
                }

                wizzardNavigation.WizzardSteps[1].StepActive = true;
                
                
                // Example: after Next on the TalroDor page actPos is TalroDor, so this check fails
                // and the next listed enabled brand with a greater value opens instead.
                devTalroDorSelectPanel.Activate();                

                devTalroDorSelectPanel.BringToFront();
                return;
            }

            // ELNERIO
            if (ProgramSettings.Default.DevFindElnerio && actPos < Device.ManufacturerType.ELNERIO)
            {               
                // Reused pages keep their earlier selection; StartFinding runs on every visit so
                // the search starts again.
                if (devElnerioSelectPanel == null)
                {
                    devElnerioSelectPanel = new SelraNia.UI.TrainingUI.DeviceSelect.ELNERIO.ElnerioDeviceSelectControl(Program.Devices.ElnerioManager, wizzardNavigation);
                    Controls.Add(devElnerioSelectPanel);
                    devElnerioSelectPanel.Dock = DockStyle.Fill;                    
                    devElnerioSelectPanel.WizzardStepBack += new EventHandler(devElnerioSelectPanel_WizzardStepBack);
                    devElnerioSelectPanel.WizzardStepNext += new EventHandler(devElnerioSelectPanel_WizzardStepNext);
                    devElnerioSelectPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }

                wizzardNavigation.WizzardSteps[1].StepActive = true;


                devElnerioSelectPanel.Activate();

                devElnerioSelectPanel.BringToFront();
                devElnerioSelectPanel.StartFinding();
                return;
            }

            // DALTANIA
            if (ProgramSettings.Default.DaltaniaFinding && actPos < Device.ManufacturerType.DALTANIA)
            {
                if (devDaltaniaSelectPanel == null)
                {
                    devDaltaniaSelectPanel = new SelraNia.UI.TrainingUI.DeviceSelect.DALTANIA.DaltaniaDeviceSelectControl(Program.Devices.DaltaniaManager, wizzardNavigation);
                    Controls.Add(devDaltaniaSelectPanel);
                    devDaltaniaSelectPanel.Dock = DockStyle.Fill;
                    devDaltaniaSelectPanel.WizzardStepBack += new EventHandler(devDaltaniaSelectPanel_WizzardStepBack);
                    devDaltaniaSelectPanel.WizzardStepNext += new EventHandler(devDaltaniaSelectPanel_WizzardStepNext);
                    devDaltaniaSelectPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }

                wizzardNavigation.WizzardSteps[1].StepActive = true;


                devDaltaniaSelectPanel.Activate();
                devDaltaniaSelectPanel.BringToFront();
                devDaltaniaSelectPanel.StartFinding();
                return;
            }

            // CYCLUS
            if (ProgramSettings.Default.Cyclus2Finding && actPos < Device.ManufacturerType.Cyclus)
            {
                if (devCyclusSelectPanel == null)
                {                    
                    devCyclusSelectPanel = new SelraNia.UI.TrainingUI.DeviceSelect.CYCLUS.CyclusDeviceSelectControl(Program.Devices.Cyclus2Manager, wizzardNavigation);
                    Controls.Add(devCyclusSelectPanel);
                    devCyclusSelectPanel.Dock = DockStyle.Fill;
                    devCyclusSelectPanel.WizzardStepBack += new EventHandler(devCyclusSelectPanel_WizzardStepBack);
                    devCyclusSelectPanel.WizzardStepNext += new EventHandler(devCyclusSelectPanel_WizzardStepNext);
                    devCyclusSelectPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }

                wizzardNavigation.WizzardSteps[1].StepActive = true;


                devCyclusSelectPanel.Activate();
                devCyclusSelectPanel.BringToFront();
                devCyclusSelectPanel.StartFinding();
                return;
            }

            // ANT
            if ((ProgramSettings.Default.DevFindANT || ProgramSettings.Default.DevLowEnd))
            {
                if (actPos < Device.ManufacturerType.ANT)
                {


                    // The ANT page, like TalroDor, gets no StartFinding call here.
                    if (devANTSelectPanel == null)
                    {
                        devANTSelectPanel = new SelraNia.UI.TrainingUI.DeviceSelect.ANT.ANTDeviceSelectControl(Program.Devices.ANTManager, wizzardNavigation);
                        Controls.Add(devANTSelectPanel);
                        devANTSelectPanel.Dock = DockStyle.Fill;
                        devANTSelectPanel.WizzardStepBack += new EventHandler(devANTSelectPanel_WizzardStepBack);
                        devANTSelectPanel.WizzardStepNext += new EventHandler(devANTSelectPanel_WizzardStepNext);
                        devANTSelectPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                    }

                    wizzardNavigation.WizzardSteps[1].StepActive = true;
                    devANTSelectPanel.Activate();
                    devANTSelectPanel.BringToFront();
                    return;
                }
            }

            // AIRSTREEM
            if (ProgramSettings.Default.AirStreemEnabled && actPos < Device.ManufacturerType.AirStreem)
            {
                if (devAirStreemPanel == null)
                {
                    devAirStreemPanel = new SelraNia.UI.TrainingUI.DeviceSelect.AirStreem.AirStreemSelectControl(wizzardNavigation);
                    Controls.Add(devAirStreemPanel);
                    devAirStreemPanel.Dock = DockStyle.Fill;
                    devAirStreemPanel.WizzardStepBack += new EventHandler(devAirStreemPanel_WizzardStepBack);
                    devAirStreemPanel.WizzardStepNext += new EventHandler(devAirStreemPanel_WizzardStepNext);
                    devAirStreemPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }

                wizzardNavigation.WizzardSteps[1].StepActive = true;
                devAirStreemPanel.Activate();
                devAirStreemPanel.BringToFront();
                devAirStreemPanel.StartFinding();
                return;
            }
            // ELITE
            if (ProgramSettings.Default.EliteEnabled && actPos < Device.ManufacturerType.ELITE)
            {
                if (devElitePanel == null)
                {
                    devElitePanel = new SelraNia.UI.TrainingUI.DeviceSelect.ELITE.EliteSelectControl(wizzardNavigation);
                    Controls.Add(devElitePanel);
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


            // ERGOLINE
            if (ProgramSettings.Default.ErgoLineFindEnabled && actPos < Device.ManufacturerType.ErgoLine)
            {
                if (devErgoLinePanel == null)
                {
                    devErgoLinePanel = new SelraNia.UI.TrainingUI.DeviceSelect.ErgoLine.ErgoLineSelectControl(wizzardNavigation);
                    Controls.Add(devErgoLinePanel);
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


            // Reached when every enabled brand page lies at or below actPos, for example after
            // Next on the last enabled one.
            CallStepAfterDeviceSelect();            
        }

        /// <summary>
        /// Each brand's Next passes its own brand as the position, so the forward search continues
        /// after it; each Back passes it as an int so the backward search continues before it.
        /// </summary>
        private void devErgoLinePanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(Device.ManufacturerType.ErgoLine);
        }

        private void devErgoLinePanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)Device.ManufacturerType.ErgoLine);
        }

        private void devElitePanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)Device.ManufacturerType.ELITE);
        }

        private void devElitePanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(Device.ManufacturerType.ELITE);
        }
       
        private void devAirStreemPanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(Device.ManufacturerType.AirStreem);
        }

        private void devAirStreemPanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)Device.ManufacturerType.AirStreem);
        }

        private void devANTSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(Device.ManufacturerType.ANT);
        }

        private void devANTSelectPanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)Device.ManufacturerType.ANT);
        }

        private void devCyclusSelectPanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)Device.ManufacturerType.Cyclus);
        }

        private void devCyclusSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(Device.ManufacturerType.Cyclus);
        }

        private void devDaltaniaSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(Device.ManufacturerType.DALTANIA);
        }

        private void devDaltaniaSelectPanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)Device.ManufacturerType.DALTANIA);
        }

        /// <summary>
        /// Backward device search, the mirror of CallDeviceShow: brands are tested from ErgoLine
        /// down to TalroDor, and the first one whose setting is on and whose value is below pos is
        /// reopened. Step 1 is marked and step 2 disabled on the way back. With no earlier brand
        /// the wizard returns to track selection.
        /// </summary>
        private void CallDeviceShowBack(int pos)
        {
            if (pos > (int)Device.ManufacturerType.ErgoLine && ProgramSettings.Default.ErgoLineFindEnabled)
            {
                if (devErgoLinePanel != null)
                {
                    devErgoLinePanel.Activate();
                    devErgoLinePanel.BringToFront();
                    devErgoLinePanel.StartFinding();
                }
                wizzardNavigation.WizzardSteps[1].StepActive = true;
                wizzardNavigation.WizzardSteps[2].StepEnabled = false;
                return;
            }

            if (pos > (int)Device.ManufacturerType.ELITE && ProgramSettings.Default.EliteEnabled)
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

            if (pos > (int)Device.ManufacturerType.AirStreem && ProgramSettings.Default.AirStreemEnabled)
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

            // Going back to ANT resets its selection, where most other brands restart finding.
            if (pos > (int)Device.ManufacturerType.ANT && ( ProgramSettings.Default.DevFindANT || ProgramSettings.Default.DevLowEnd))
            {
                if (devANTSelectPanel != null)
                {
                    devANTSelectPanel.Activate();
                    devANTSelectPanel.BringToFront();
                    devANTSelectPanel.ResetSelection();
                }
                wizzardNavigation.WizzardSteps[1].StepActive = true;
                wizzardNavigation.WizzardSteps[2].StepEnabled = false;
                return;
            }
            
            // Cyclus, DALTANIA and ELNERIO restart finding before their page is activated.
            if (pos > (int)Device.ManufacturerType.Cyclus && ProgramSettings.Default.Cyclus2Finding)
            {
                if (devCyclusSelectPanel != null)
                {
                    devCyclusSelectPanel.StartFinding();
                    devCyclusSelectPanel.Activate();
                    devCyclusSelectPanel.BringToFront();
                }
                wizzardNavigation.WizzardSteps[1].StepActive = true;
                wizzardNavigation.WizzardSteps[2].StepEnabled = false;
                return;
            }
            
            
            if (pos > (int)Device.ManufacturerType.DALTANIA && ProgramSettings.Default.DaltaniaFinding)
            {
                if (devDaltaniaSelectPanel != null)
                {
                    devDaltaniaSelectPanel.StartFinding();
                    devDaltaniaSelectPanel.Activate();
                    devDaltaniaSelectPanel.BringToFront();
                }
                wizzardNavigation.WizzardSteps[1].StepActive = true;
                wizzardNavigation.WizzardSteps[2].StepEnabled = false;
                return;
            }            
            
            if (pos > (int)Device.ManufacturerType.ELNERIO && ProgramSettings.Default.DevFindElnerio)
            {
                if (devElnerioSelectPanel != null)
                {
                    devElnerioSelectPanel.StartFinding();
                    devElnerioSelectPanel.Activate();
                    devElnerioSelectPanel.BringToFront();
                }
                wizzardNavigation.WizzardSteps[1].StepActive = true;
                wizzardNavigation.WizzardSteps[2].StepEnabled = false;
                return;
            }


            if (pos > (int)Device.ManufacturerType.TalroDor && ProgramSettings.Default.DevFindTalroDor)
            {
                if (devTalroDorSelectPanel != null)
                {
                    devTalroDorSelectPanel.Activate();
                    devTalroDorSelectPanel.BringToFront();
                    ((SelraNia.UI.TrainingUI.DeviceSelect.TalroDorDeviceSelectControlSingle)devTalroDorSelectPanel).ResetSelection();
                }
                wizzardNavigation.WizzardSteps[1].StepActive = true;
                wizzardNavigation.WizzardSteps[2].StepEnabled = false;
                return;
            }
            // No enabled brand lies before pos, so the step before device selection runs, which is
            // track selection or the end of the wizard.
            CallStepBeforeDevSel();
        }

        private void devTalroDorSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(Device.ManufacturerType.TalroDor);
        }

        private void devElnerioSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            CallDeviceShow(Device.ManufacturerType.ELNERIO);
        }

        private void devElnerioSelectPanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack((int)Device.ManufacturerType.ELNERIO);
        }

        /// <summary>
        /// Moves on from the user page. With one device, the selected user and bike profile are
        /// pushed to that device and the next page is calibration, partner or mode, in that
        /// priority. With several devices the pairing page opens with all devices and users.
        /// </summary>
        protected virtual  void usrSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            if (selectedDevices.Count == 1)
            {            
                Device.IDeviceBikeProfiled iProfiledDeviceSingle = selectedDevices[0] as Device.IDeviceBikeProfiled;
                if (iProfiledDeviceSingle != null)
                { 
                    // The gear index is reset to 0 before the profile is handed over; CreateBody
                    // later moves it to the recommended gear.
                    usrSelectPanel.SelectedUsers[0].Bikes.SelectedProfile.ActualGerIndex = 0;
                    iProfiledDeviceSingle.BikeProfile = usrSelectPanel.SelectedUsers[0].Bikes.SelectedProfile;
                }
                Device.IDeviceUserProfiled iUserDeviceSingle = selectedDevices[0] as Device.IDeviceUserProfiled;
                if (iUserDeviceSingle != null)
                {
                    iUserDeviceSingle.User = usrSelectPanel.SelectedUsers[0];                        
                }

                // CalibrationStep is only true when one device is selected and that device is a
                // TalroDor device matching the calibration test.
                if (!((ProfileTrainingWizzardHeader)wizzardNavigation).CalibrationStep)
                {
                    // normal
                    if (((ProfileTrainingWizzardHeader)wizzardNavigation).VirtualPartnerStep)
                    {
                        if (pnlPartner == null)
                        {
                            pnlPartner = new SelraNia.UI.TrainingUI.Profile.VirtualPartner.partnerSelectControl(wizzardNavigation);
                            Controls.Add(pnlPartner);
                            pnlPartner.Dock = DockStyle.Fill;
                            pnlPartner.WizzardStepBack += new EventHandler(pnlPartner_WizzardStepBack);
                            pnlPartner.WizzardStepNext += new EventHandler(pnlPartner_WizzardStepNext);
                            pnlPartner.WizzardEnd += new EventHandler(WizzardEndAction);
                        }
                        // Without calibration the partner page sits at step 3.
                        wizzardNavigation.WizzardSteps[3].StepActive = true;
                        pnlPartner.Activate();
                        // DataInit runs on each visit so the partner page reflects the current
                        // track and device.
                        pnlPartner.DataInit(this.track, this.selectedDevices[0]);
                        pnlPartner.BringToFront();
                    }
                    else
                    {
                        // Race mode needs a stored, non-RLV ergo track; the same expression is
                        // repeated in the other handlers that open the mode page and has to be
                        // kept in step with them.
                        bool raceModeAvaliable = !track.RLVTrack && !track.IsLocalNew && track.ErgoTrack;
                                
                        if (pnlModeSelect == null)
                        {
                            // TalroDor and ANT devices share one mode page, Cyclus has its own,
                            // and every other brand gets the ergo page. The choice depends only on
                            // the first selected device.
                            if (selectedDevices[0].ManufacturerType == Device.ManufacturerType.TalroDor ||
                                selectedDevices[0].ManufacturerType==Device.ManufacturerType.ANT)
                            {
                                 pnlModeSelect = new SelraNia.UI.TrainingUI.ModeSelect.ModeSelectCSG(selectedDevices[0], wizzardNavigation, raceModeAvaliable, track.StreamOnly);
                            }
                            else if (selectedDevices[0].ManufacturerType == Device.ManufacturerType.Cyclus)
                            {                                
                                pnlModeSelect = new SelraNia.UI.TrainingUI.ModeSelect.ModeSelectCyclus(selectedDevices[0], wizzardNavigation, raceModeAvaliable, track.StreamOnly);
                            }
                            else
                            {
                                pnlModeSelect = new SelraNia.UI.TrainingUI.ModeSelect.ModeSelectErgo(selectedDevices[0], wizzardNavigation, raceModeAvaliable , track.StreamOnly);
                            }
                            
                            Controls.Add(pnlModeSelect);
                            pnlModeSelect.Dock = DockStyle.Fill;
                            pnlModeSelect.WizzardStepBack += new EventHandler(pnlModeSelect_WizzardStepBack);
                            pnlModeSelect.WizzardStepNext += new EventHandler(pnlModeSelect_WizzardStepNext);
                            pnlModeSelect.WizzardEnd += new EventHandler(WizzardEndAction);
                        }
                        wizzardNavigation.WizzardSteps[3].StepActive = true;
                        // Set on every visit because the mode page object is reused and the track
                        // may have changed since it was created.
                        pnlModeSelect.RaceModeEnabled = raceModeAvaliable;
                        pnlModeSelect.Activate();
                        pnlModeSelect.BringToFront();
                    }
                }                
                else
                {
                    // Created on first use and disposed again when leaving it, so a later visit
                    // builds it anew.
                    if (pnlCalib == null)
                    {
                        // The calibration step is only enabled when a TalroDor device was
                        // selected, so the first device of the TalroDor panel is cast directly.
                        pnlCalib = new SelraNia.UI.TrainingUI.Calibration.CalibrationChoise(wizzardNavigation, (Device.TalroDor.TalroDorDevice)this.devTalroDorSelectPanel.SelectedDevices[0]);
                        Controls.Add(pnlCalib);
                        pnlCalib.Dock = DockStyle.Fill;
                        pnlCalib.WizzardStepBack += new EventHandler(pnlCalib_WizzardStepBack);
                        pnlCalib.WizzardStepNext += new EventHandler(pnlCalib_WizzardStepNext);
                        pnlCalib.WizzardEnd += new EventHandler(WizzardEndAction);
                    }
                    wizzardNavigation.WizzardSteps[3].StepActive = true;
                    pnlCalib.Activate();
                    pnlCalib.BringToFront();
                }
            }
            else
            {        
                // Several devices: users are matched to devices on the pairing page, created once
                // and refilled on each visit.
                if (pairingPanel == null)
                {
                    pairingPanel = new SelraNia.UI.TrainingUI.UserDevicePairing.UserDevicePairingControl(wizzardNavigation);
                    Controls.Add(pairingPanel);
                    pairingPanel.Dock = DockStyle.Fill;
                    pairingPanel.WizzardStepBack += new EventHandler(pairingPanel_WizzardStepBack);
                    pairingPanel.WizzardStepNext += new EventHandler(pairingPanel_WizzardStepNext);
                    pairingPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                wizzardNavigation.WizzardSteps[3].StepActive = true;
                // ShowData receives a fresh array of the current devices and the chosen users each
                // time.
                pairingPanel.ShowData(selectedDevices.ToArray(),usrSelectPanel.SelectedUsers);
                pairingPanel.Activate();
                pairingPanel.BringToFront();
            }
        }

        /// <summary>
        /// Leaves the partner page for the mode page, creating it on first use from the first
        /// selected device's brand.
        /// </summary>
        private void pnlPartner_WizzardStepNext(object sender, EventArgs e)
        {
            bool raceModeAvaliable = !track.RLVTrack && !track.IsLocalNew && track.ErgoTrack;
            if (pnlModeSelect == null)
            {
                if (selectedDevices[0].ManufacturerType == Device.ManufacturerType.TalroDor ||
                    selectedDevices[0].ManufacturerType == Device.ManufacturerType.ANT)
                {
                    pnlModeSelect = new SelraNia.UI.TrainingUI.ModeSelect.ModeSelectCSG(selectedDevices[0], wizzardNavigation, raceModeAvaliable,track.StreamOnly);
                }
                else if (selectedDevices[0].ManufacturerType == Device.ManufacturerType.Cyclus)
                {
                    pnlModeSelect = new SelraNia.UI.TrainingUI.ModeSelect.ModeSelectCyclus(selectedDevices[0], wizzardNavigation, raceModeAvaliable, track.StreamOnly);
                }
                else
                {
                    pnlModeSelect = new SelraNia.UI.TrainingUI.ModeSelect.ModeSelectErgo(selectedDevices[0], wizzardNavigation, raceModeAvaliable, track.StreamOnly);
                }
                Controls.Add(pnlModeSelect);
                pnlModeSelect.Dock = DockStyle.Fill;
                pnlModeSelect.WizzardStepBack += new EventHandler(pnlModeSelect_WizzardStepBack);
                pnlModeSelect.WizzardStepNext += new EventHandler(pnlModeSelect_WizzardStepNext);
                pnlModeSelect.WizzardEnd += new EventHandler(WizzardEndAction);
            }

            // The mode step is 4 normally, or 5 when calibration takes step 3 and the partner step
            // 4.
            if (!((ProfileTrainingWizzardHeader)wizzardNavigation).CalibrationStep)
            {
                wizzardNavigation.WizzardSteps[4].StepActive = true;
            }
            else
            {
                wizzardNavigation.WizzardSteps[5].StepActive = true;
            }

            pnlModeSelect.RaceModeEnabled = raceModeAvaliable;
            pnlModeSelect.Activate();
            pnlModeSelect.BringToFront();
        }

        /// <summary>
        /// Goes back from the partner page to calibration when that step is on, otherwise to the
        /// user page, and disables the step being left.
        /// </summary>
        private void pnlPartner_WizzardStepBack(object sender, EventArgs e)
        {
            if (((ProfileTrainingWizzardHeader)wizzardNavigation).CalibrationStep)
            {
                //calib
                if (pnlCalib == null)
                {
                    pnlCalib = new SelraNia.UI.TrainingUI.Calibration.CalibrationChoise(wizzardNavigation, (Device.TalroDor.TalroDorDevice)this.devTalroDorSelectPanel.SelectedDevices[0]);
                    Controls.Add(pnlCalib);
                    pnlCalib.Dock = DockStyle.Fill;
                    pnlCalib.WizzardStepBack += new EventHandler(pnlCalib_WizzardStepBack);
                    pnlCalib.WizzardStepNext += new EventHandler(pnlCalib_WizzardStepNext);
                    pnlCalib.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                wizzardNavigation.WizzardSteps[3].StepActive = true;
                wizzardNavigation.WizzardSteps[4].StepEnabled = false;
                pnlCalib.Activate();
                pnlCalib.BringToFront();
            }
            else
            {
                //normal
                if (usrSelectPanel == null)
                {
                    usrSelectPanel = CreateUserSelectControl();
                    Controls.Add(usrSelectPanel.WizzardControl);
                    usrSelectPanel.WizzardControl.Dock = DockStyle.Fill;
                    usrSelectPanel.WizzardControl.WizzardStepBack += new EventHandler(usrSelectPanel_WizzardStepBack);
                    usrSelectPanel.WizzardControl.WizzardStepNext += new EventHandler(usrSelectPanel_WizzardStepNext);
                    usrSelectPanel.WizzardControl.WizzardEnd += new EventHandler(WizzardEndAction);
                    // The user limit follows the current device count on both paths.
                    usrSelectPanel.MaximumUsers = selectedDevices.Count;
                }
                else
                {
                    usrSelectPanel.MaximumUsers = selectedDevices.Count;
                }
                wizzardNavigation.WizzardSteps[2].StepActive = true;
                wizzardNavigation.WizzardSteps[3].StepEnabled = false;
                usrSelectPanel.WizzardControl.Activate();
                usrSelectPanel.WizzardControl.BringToFront();
            }
        }

        /// <summary>
        /// Leaves the calibration page for the partner page or the mode page. On the way to the
        /// mode page the calibration page is disposed, since only the partner page can lead back to
        /// it and that path recreates it.
        /// </summary>
        protected virtual void pnlCalib_WizzardStepNext(object sender, EventArgs e)
        {
            if (((ProfileTrainingWizzardHeader)wizzardNavigation).VirtualPartnerStep)
            {
                // virtual partner
                if (pnlPartner == null)
                {
                    pnlPartner = new SelraNia.UI.TrainingUI.Profile.VirtualPartner.partnerSelectControl(wizzardNavigation);
                    Controls.Add(pnlPartner);
                    pnlPartner.Dock = DockStyle.Fill;
                    pnlPartner.WizzardStepBack += new EventHandler(pnlPartner_WizzardStepBack);
                    pnlPartner.WizzardStepNext += new EventHandler(pnlPartner_WizzardStepNext);
                    pnlPartner.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                // With calibration at step 3 the partner page is at step 4.
                wizzardNavigation.WizzardSteps[4].StepActive = true;
                pnlPartner.Activate();
                pnlPartner.DataInit(this.track, this.selectedDevices[0]);
                pnlPartner.BringToFront();
            }
            else
            {
                bool raceModeAvaliable = !track.RLVTrack && !track.IsLocalNew && track.ErgoTrack;
                // else mode select
                if (pnlModeSelect == null)
                {
                    if (selectedDevices[0].ManufacturerType == Device.ManufacturerType.TalroDor ||
                    selectedDevices[0].ManufacturerType == Device.ManufacturerType.ANT)
                    {
                        pnlModeSelect = new SelraNia.UI.TrainingUI.ModeSelect.ModeSelectCSG(selectedDevices[0], wizzardNavigation, raceModeAvaliable, track.StreamOnly);
                    }
                    else if (selectedDevices[0].ManufacturerType == Device.ManufacturerType.Cyclus)
                    {
                        pnlModeSelect = new SelraNia.UI.TrainingUI.ModeSelect.ModeSelectCyclus(selectedDevices[0], wizzardNavigation, raceModeAvaliable, track.StreamOnly);
                    }
                    else
                    {
                        pnlModeSelect = new SelraNia.UI.TrainingUI.ModeSelect.ModeSelectErgo(selectedDevices[0], wizzardNavigation, raceModeAvaliable, track.StreamOnly);
                    }
                    Controls.Add(pnlModeSelect);
                    pnlModeSelect.Dock = DockStyle.Fill;
                    pnlModeSelect.WizzardStepBack += new EventHandler(pnlModeSelect_WizzardStepBack);
                    pnlModeSelect.WizzardStepNext += new EventHandler(pnlModeSelect_WizzardStepNext);
                    pnlModeSelect.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                wizzardNavigation.WizzardSteps[4].StepActive = true;
                pnlModeSelect.RaceModeEnabled = raceModeAvaliable;
                pnlModeSelect.Activate();
                pnlModeSelect.BringToFront();
                // Removed after the mode page is in front, so the calibration page is never shown
                // half-disposed.
                Controls.Remove(pnlCalib);
                pnlCalib.Dispose();
                pnlCalib = null;
            }
        }

        /// <summary>
        /// Returns from calibration to the user page or the pairing page and disposes the
        /// calibration page in both cases.
        /// </summary>
        protected void pnlCalib_WizzardStepBack(object sender, EventArgs e)
        {
            // The page to return to depends on how many TalroDor devices were picked, not on the
            // whole device list.
            if (this.devTalroDorSelectPanel.SelectedDevices.Length == 1)
            {
                if (usrSelectPanel == null)
                {
                    usrSelectPanel = CreateUserSelectControl();
                    Controls.Add(usrSelectPanel.WizzardControl);
                    usrSelectPanel.WizzardControl.Dock = DockStyle.Fill;
                    usrSelectPanel.WizzardControl.WizzardStepBack += new EventHandler(usrSelectPanel_WizzardStepBack);
                    usrSelectPanel.WizzardControl.WizzardStepNext += new EventHandler(usrSelectPanel_WizzardStepNext);
                    usrSelectPanel.WizzardControl.WizzardEnd += new EventHandler(WizzardEndAction);
                    // On creation the limit is the TalroDor selection count; on reuse it is the
                    // full device count.
                    usrSelectPanel.MaximumUsers = this.devTalroDorSelectPanel.SelectedDevices.Length;
                }
                else
                {
                    usrSelectPanel.MaximumUsers = selectedDevices.Count;
                }
                wizzardNavigation.WizzardSteps[2].StepActive = true;
                wizzardNavigation.WizzardSteps[3].StepEnabled = false;
                usrSelectPanel.WizzardControl.Activate();
                usrSelectPanel.WizzardControl.BringToFront();
                Controls.Remove(pnlCalib);
                pnlCalib.Dispose();
                pnlCalib = null;
            }
            else
            {
                if (pairingPanel == null)
                {
                    pairingPanel = new SelraNia.UI.TrainingUI.UserDevicePairing.UserDevicePairingControl(wizzardNavigation);
                    Controls.Add(pairingPanel);
                    pairingPanel.Dock = DockStyle.Fill;
                    pairingPanel.WizzardStepBack += new EventHandler(pairingPanel_WizzardStepBack);
                    pairingPanel.WizzardStepNext += new EventHandler(pairingPanel_WizzardStepNext);
                    pairingPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                wizzardNavigation.WizzardSteps[3].StepActive = true;
                // Step 4 is deactivated rather than disabled on this path.
                wizzardNavigation.WizzardSteps[4].StepActive = false;
                pairingPanel.ShowData(selectedDevices.ToArray(), usrSelectPanel.SelectedUsers);
                pairingPanel.Activate();
                pairingPanel.BringToFront();
                Controls.Remove(pnlCalib);
                pnlCalib.Dispose();
                pnlCalib = null;
            }

        }

        /// <summary>
        /// Builds the training from the mode page's choice: one device maps the first chosen user
        /// to it, several use the pairing page's map. Video streaming is taken from the mode page,
        /// and StartTraining then shows the training.
        /// </summary>
        protected void pnlModeSelect_WizzardStepNext(object sender, EventArgs e)
        {            
            if (selectedDevices.Count == 1)
            {
                // Example: user A with device D gives the map {A: D}; that map and the track make
                // up the local profile training.
                Dictionary<Data.User.User, Device.GeneralDevice> usMap = new Dictionary<Data.User.User, Device.GeneralDevice>();
                usMap.Add(usrSelectPanel.SelectedUsers[0], selectedDevices[0]);
                training = new Training.Profile.ProfileTrainingLocal(track, usMap, pnlModeSelect.RaceMode);
            }
            else
            {
                training = new Training.Profile.ProfileTrainingLocal(track, pairingPanel.SelectedMap, pnlModeSelect.RaceMode);
            }

            ((Training.Profile.ProfileTraining)training).VideoStreamAllowed = pnlModeSelect.VideoStreamAllowed;
            // The video stream flag has just been copied from the mode page; Dispose sets it back
            // to true.
            StartTraining();
        }

        /// <summary>
        /// Goes back from the mode page: several devices lead to pairing; one device leads to
        /// partner, calibration or users, in that priority, matching the forward order.
        /// </summary>
        protected void pnlModeSelect_WizzardStepBack(object sender, EventArgs e)
        {            
            if (selectedDevices.Count > 1)
            {
                if (pairingPanel == null)
                {
                    pairingPanel = new SelraNia.UI.TrainingUI.UserDevicePairing.UserDevicePairingControl(wizzardNavigation);
                    Controls.Add(pairingPanel);
                    pairingPanel.Dock = DockStyle.Fill;
                    pairingPanel.WizzardStepBack += new EventHandler(pairingPanel_WizzardStepBack);
                    pairingPanel.WizzardStepNext += new EventHandler(pairingPanel_WizzardStepNext);
                    pairingPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                wizzardNavigation.WizzardSteps[3].StepActive = true;
                wizzardNavigation.WizzardSteps[4].StepActive = false;
                pairingPanel.ShowData(selectedDevices.ToArray(), usrSelectPanel.SelectedUsers);
                pairingPanel.Activate();
                pairingPanel.BringToFront();
            }
            else
            {                
                if (((ProfileTrainingWizzardHeader)wizzardNavigation).VirtualPartnerStep)
                {
                    // virtual partner
                    if (pnlPartner == null)
                    {
                        pnlPartner = new SelraNia.UI.TrainingUI.Profile.VirtualPartner.partnerSelectControl(wizzardNavigation);
                        Controls.Add(pnlPartner);
                        pnlPartner.Dock = DockStyle.Fill;
                        pnlPartner.WizzardStepBack += new EventHandler(pnlPartner_WizzardStepBack);
                        pnlPartner.WizzardStepNext += new EventHandler(pnlPartner_WizzardStepNext);
                        pnlPartner.WizzardEnd += new EventHandler(WizzardEndAction);
                    }

                    // With calibration, the partner page was step 4 and the mode step 5 is
                    // disabled; otherwise the partner page was step 3.
                    if (((ProfileTrainingWizzardHeader)wizzardNavigation).CalibrationStep)
                    {
                        wizzardNavigation.WizzardSteps[4].StepActive = true;
                        wizzardNavigation.WizzardSteps[5].StepEnabled = false;
                    }
                    else
                    {
                        wizzardNavigation.WizzardSteps[3].StepActive = true;
                        wizzardNavigation.WizzardSteps[4].StepEnabled = false;
                    }
                    pnlPartner.Activate();
                    pnlPartner.BringToFront();
                }
                else if (((ProfileTrainingWizzardHeader)wizzardNavigation).CalibrationStep)
                {
                    // else calibration
                    if (pnlCalib == null)
                    {
                        pnlCalib = new SelraNia.UI.TrainingUI.Calibration.CalibrationChoise(wizzardNavigation, (Device.TalroDor.TalroDorDevice)this.devTalroDorSelectPanel.SelectedDevices[0]);
                        Controls.Add(pnlCalib);
                        pnlCalib.Dock = DockStyle.Fill;
                        pnlCalib.WizzardStepBack += new EventHandler(pnlCalib_WizzardStepBack);
                        pnlCalib.WizzardStepNext += new EventHandler(pnlCalib_WizzardStepNext);
                        pnlCalib.WizzardEnd += new EventHandler(WizzardEndAction);
                    }
                    wizzardNavigation.WizzardSteps[3].StepActive = true;
                    wizzardNavigation.WizzardSteps[4].StepEnabled = false;
                    pnlCalib.Activate();
                    pnlCalib.BringToFront();
                }
                else
                {
                    // Normal user select
                    if (usrSelectPanel == null)
                    {
                        usrSelectPanel = CreateUserSelectControl();
                        Controls.Add(usrSelectPanel.WizzardControl);
                        usrSelectPanel.WizzardControl.Dock = DockStyle.Fill;
                        usrSelectPanel.WizzardControl.WizzardStepBack += new EventHandler(usrSelectPanel_WizzardStepBack);
                        usrSelectPanel.WizzardControl.WizzardStepNext += new EventHandler(usrSelectPanel_WizzardStepNext);
                        usrSelectPanel.WizzardControl.WizzardEnd += new EventHandler(WizzardEndAction);
                        usrSelectPanel.MaximumUsers = selectedDevices.Count;
                    }
                    else
                    {
                        usrSelectPanel.MaximumUsers = selectedDevices.Count;
                    }
                    wizzardNavigation.WizzardSteps[2].StepActive = true;
                    wizzardNavigation.WizzardSteps[3].StepEnabled = false;
                    usrSelectPanel.WizzardControl.Activate();
                    usrSelectPanel.WizzardControl.BringToFront();
                }
            }
        }
        /// <summary>
        /// Leaves the pairing page. Each chosen user is written to the device paired with it if
        /// that device takes a user; users with no paired device are skipped. The mode page is then
        /// built from the first selected device's brand.
        /// </summary>
        protected virtual void pairingPanel_WizzardStepNext(object sender, EventArgs e)
        {            
            bool raceModeAvaliable = !track.RLVTrack && !track.IsLocalNew && track.ErgoTrack;
            foreach (Data.User.User usr in usrSelectPanel.SelectedUsers)
            {
                Device.GeneralDevice dv = pairingPanel.GetUserDevice(usr);
                if (dv != null)
                {
                    Device.IDeviceUserProfiled dvUP = dv as Device.IDeviceUserProfiled;
                    if (dvUP != null)
                    { 
                        dvUP.User = usr;                        
                    }
                }                
            }
            if (pnlModeSelect == null)
            {
                if (selectedDevices[0].ManufacturerType == Device.ManufacturerType.TalroDor ||
                    selectedDevices[0].ManufacturerType == Device.ManufacturerType.ANT)
                {
                    pnlModeSelect = new SelraNia.UI.TrainingUI.ModeSelect.ModeSelectCSG(selectedDevices[0], wizzardNavigation, raceModeAvaliable, track.StreamOnly);
                }
                else if (selectedDevices[0].ManufacturerType == Device.ManufacturerType.Cyclus)
                {
                    pnlModeSelect = new SelraNia.UI.TrainingUI.ModeSelect.ModeSelectCyclus(selectedDevices[0], wizzardNavigation, raceModeAvaliable, track.StreamOnly);
                }
                else
                {
                    pnlModeSelect = new SelraNia.UI.TrainingUI.ModeSelect.ModeSelectErgo(selectedDevices[0], wizzardNavigation, raceModeAvaliable, track.StreamOnly);
                }
                Controls.Add(pnlModeSelect);
                pnlModeSelect.Dock = DockStyle.Fill;
                pnlModeSelect.WizzardStepBack += new EventHandler(pnlModeSelect_WizzardStepBack);
                pnlModeSelect.WizzardStepNext += new EventHandler(pnlModeSelect_WizzardStepNext);
                pnlModeSelect.WizzardEnd += new EventHandler(WizzardEndAction);
            }

            // In the multi-rider flow the mode page is step 4.
            wizzardNavigation.WizzardSteps[4].StepActive = true;
            pnlModeSelect.RaceModeEnabled = raceModeAvaliable;
            pnlModeSelect.Activate();
            pnlModeSelect.BringToFront();
        }

        /// <summary>
        /// Builds the training body. One device gets the single body: the track's recommended
        /// starting gear for rider weight plus bike weight and wheel size is snapped to the bike
        /// profile's nearest gear, and the partner's data, or nulls without a partner page, are
        /// handed over. Several devices get the multi body. Derived panels can override it.
        /// </summary>
        protected virtual void CreateBody()
        {
            if (this.training.Devices.Length == 1)
            {
                double recomandedGear = ((Training.Profile.ProfileTraining)training).Track.GetRecomandedInitialGearRatio(training.Users[0].Weight + training.Users[0].Bikes.SelectedProfile.Weight, training.Users[0].Bikes.SelectedProfile.WheelSize);
                        training.Users[0].Bikes.SelectedProfile.GearToNerestGearIndex(recomandedGear);

                pnlTraining = new SelraNia.UI.TrainingUI.Profile.TrainingBody.singleGEBody(google,this);
                if (pnlPartner != null)
                {
                    ((SelraNia.UI.TrainingUI.Profile.TrainingBody.singleGEBody)pnlTraining).SetPartnerData(pnlPartner.PartnerTrackRecord, pnlPartner.PartnerRecord);
                }
                else
                {
                    ((SelraNia.UI.TrainingUI.Profile.TrainingBody.singleGEBody)pnlTraining).SetPartnerData(null, null);
                }
            }
            else
            {
                pnlTraining = new SelraNia.UI.TrainingUI.Profile.TrainingMultiBody.MultiProfileBody(google,this);
            }                       
        }

        /// <summary>
        /// Switches from the wizard to the running training. The init panel covers the screen while
        /// the body is built, GE objects are created for RLV tracks when GE is ready, the body is
        /// shown and GE activated, finished wizard pages are disposed, and the init panel is
        /// removed. Then an optional device-control help form may appear.
        /// </summary>
        protected void StartTraining()
        {
            
            initPanel.RaceMode = ((Training.Profile.ProfileTraining)training).ProfileTrainingType == Training.Profile.ProfileTrainingType.LocalRace;
            initPanel.Visible = true;
            initPanel.BringToFront();
            Refresh();
            
            // Hooked before the body is built so the finish handler is in place as soon as the
            // training is.
            training.onFinished += new Training.Training.TrainingAction(training_onFinished);
            
            // If GE is not ready yet, the init handler builds these later, since a training now
            // exists.
            if (google.GoogleControl.IsInitialized && track.RLVTrack)
            {
                camera = new GoogleEarth.GEObjects.GETraining.GEProfileTrainingCamera(google.GoogleControl, (Training.Profile.ProfileTraining)training);
                GETrack = new GoogleEarth.GEObjects.GETraining.GETrainingTrack(google.GoogleControl, (Training.Profile.ProfileTraining)training);
            }
            CreateBody();
            // The body is added hidden and revealed only after the init panel is back in front and
            // the form has repainted.
            pnlTraining.Visible = false;
           
            Controls.Add(pnlTraining);
   
            initPanel.BringToFront();
            
            Refresh();            
            // Once visible and docked, the body is refreshed and its GE region recomputed through
            // the body interface.
            pnlTraining.Visible = true;
            pnlTraining.Dock = DockStyle.Fill;
           

            ((SelraNia.UI.TrainingUI.Profile.TrainingBody.ITrainingBodyContent)pnlTraining).Refresh();
            ((SelraNia.UI.TrainingUI.Profile.TrainingBody.ITrainingBodyContent)pnlTraining).UpdateGoogleRegion();
            
            Refresh();

            // GE is activated after the body has its final layout.
            google.ActivateGoogle();

            // Pages of finished steps are dropped here; pnlPartner is kept because the single body
            // has already read its data and may be shown later.
            if (tracksPanel != null)
            {                
                Controls.Remove(tracksPanel);
                tracksPanel.Dispose();
                tracksPanel = null;
            }

            if (pnlModeSelect != null)
            {
                Controls.Remove(pnlModeSelect);
                pnlModeSelect.Dispose();
                pnlModeSelect = null;
            }
            if (devTalroDorSelectPanel != null)
            {
                Controls.Remove(devTalroDorSelectPanel);
                devTalroDorSelectPanel.Dispose();
                devTalroDorSelectPanel = null;
            }

                
                
            if (usrSelectPanel != null)
            {
                Controls.Remove(usrSelectPanel.WizzardControl);
                usrSelectPanel.WizzardControl.Dispose();
                usrSelectPanel = null;                
            }
         
            
            pnlTraining.BringToFront();
            // The init panel is disposed and set to null, so a second StartTraining call on this
            // panel has no init panel.
            initPanel.Visible = false;
                        
            Controls.Remove(initPanel);
            initPanel.Dispose();
            initPanel = null;
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
            Program.MainForm.Activate();

            // The first training device's brand picks the help form; with no devices the brand
            // stays Unknown. Unknown and ANT skip the help.
            Device.ManufacturerType dType= Device.ManufacturerType.Unknown;
            if (this.training.Devices.Length > 0)
            {
                dType = this.training.Devices[0].ManufacturerType;
            }
            switch (dType)
            { 
                 case Device.ManufacturerType.Unknown:
                 {
                     break;
                 }                
                 case Device.ManufacturerType.ANT:                
                 {                                        
                    break;                 
                 }
                 default:
                 {                    
                    // Failures while creating or showing the help form are swallowed so the
                    // training still starts.
                    try
                    {
                        if (SelraNia.UI.TrainingUI.Profile.TrainingBody.SingleProfileTrainingSettings.Default.StartDevInfoHelp)
                        {
                            SelraNia.UI.TrainingUI.Profile.ControlInfo.frmDevControlInfo infoForm = new SelraNia.UI.TrainingUI.Profile.ControlInfo.frmDevControlInfo(dType);
                            // A form that did not load is disposed without being shown.
                            if (!infoForm.Loaded)
                            {
                                infoForm.Dispose();
                            }
                            else
                                infoForm.ShowDialog(Program.MainForm);
                            Program.MainForm.Focus();
                            Program.MainForm.BringToFront();
                            Program.MainForm.Activate();
                        }
                    }
                    catch 
                    {                     
                    }
                    break;
                 }
            }

        }

        

        /// <summary>
        /// Hook for derived panels: true hides this panel and exits after saving; false saves but
        /// leaves the panel on screen.
        /// </summary>
        protected virtual bool TrainingEndConfirmtaion() 
        {
            return true;
        }

        /// <summary>
        /// Training end handler. An already saved training or a zero-length first record just
        /// exits. Otherwise devices get the after-ride status, each record gets work and energy,
        /// the GE profile goes back to User and device points return to slope control; then one
        /// rider gets the exit page and several riders are saved at once.
        /// </summary>
        protected  virtual void training_onFinished(Training.Training t)
        {
            
             if (saved)
             {                 
                this.Visible = false;
                 CallExit();
                return;
             }

             // Only the first record's length is checked; a ride of zero or negative length is not
             // saved.
             if (training.Records[0].RecordLengh <= TimeSpan.Zero)
             {
                 this.Visible = false;
                 CallExit();
                return;
             }
             
             // Only devices mapped to training users get the after-ride status.
             foreach (Data.User.User usr in training.Users)
             {
                 Device.GeneralDevice dev =  training.GetUserDevice(usr);
                 if (dev != null)
                 {
                    Device.IDeviceStatusMonitor statDev = dev as Device.IDeviceStatusMonitor;
                    if (statDev != null)
                    { 
                        statDev.MonitorStatus = Device.DeviceMonitorStatus.status_AfterRide;                   
                    }
                 }
             }

            // Each record's user is found by comparing the record the training returns for every
            // user with this record; a record with no owner gets work but no energy.
            foreach (Data.Record.TrainingRecord rec in training.Records)
            {
                Data.User.User usr = null;
                foreach (Data.User.User usrCheck in training.Users)
                {
                    if (training.GetUserRecord(usrCheck) == rec)
                    {
                        usr = usrCheck;
                        break;
                    }
                }

                Data.Record.TrainingRecordSample powerData = rec.Samples.GetSampleByAtribute(Data.Record.RecordAtributeType.Power);
                if (powerData!=null)
                {
                    // Work in kJ is average power times seconds divided by 1000, truncated.
                    // Example: 200 W average over 3600 s gives 720.
                    rec.WorkKJ = (int) ((powerData.Values.Average * rec.RecordLengh.TotalSeconds) / 1000);
                }

                if (usr != null)
                {
                    double zE = 0;
                    // 140 is used when there is no heart rate sample or its average is 50 or less.
                    double HRactual = 140;
                    Data.Record.TrainingRecordSample HRdata = rec.Samples.GetSampleByAtribute(Data.Record.RecordAtributeType.HeartRate);
                    if (HRdata != null)
                    {                        
                        if (HRdata.Values.Average > 50)
                        {
                            HRactual = HRdata.Values.Average;
                        }
                    }
                    
                                                            
                    if (usr.Sex == Data.User.UserSex.Male)
                    {
                        // Weight is capped at 150 and age at 100. Example for a man with heart
                        // rate 140, weight 80, age 30: -55.0969 + 88.326 + 15.904 + 6.051 =
                        // 55.1841, divided by 4.184 gives about 13.19 per minute.
                        zE = (((-55.0969 + 0.6309 * HRactual) + (0.1988 * Math.Min(150 ,((float)usr.Weight))) + (0.2017 * Math.Min(100,((float)usr.Age)))) / (4.184));
                    }
                    else
                    {
                        // The female formula subtracts the weight term, with the same caps on
                        // weight and age.
                        zE = (((-20.4022 + 0.4472 * HRactual) - (0.1263 * Math.Min(150 ,((float)usr.Weight))) + (0.074 * Math.Min(100 , ((float)usr.Age)))) / (4.184));                    
                    }

                    // The per-minute figure is scaled by ride length and truncated to int: 13.19
                    // over 60 minutes gives 791.
                    zE = zE*(rec.RecordLengh.TotalMinutes);
                    rec.Energy =(int) zE;                    
                }
            }
            

            // The GE window profile is switched back to User before any exit path below.
            google.GoogleControl.WindowSettings.Profile = GE_OptionsProfile.User;

            // Every point backed by a device has its control mode set back to slope.
            foreach (Training.Profile.ProfileTrainingPosition p in ((Training.Profile.ProfileTraining)training).Points)
            {
                Training.Profile.ProfileTrainingPositionDevice pP = p as Training.Profile.ProfileTrainingPositionDevice;
                if (pP != null)
                {
                    pP.PointDevice.ControlMode = Device.ControlModeType.Slope;
                }
            }

            // With one rider the exit panel is shown first and saving waits until it is disposed
            // (this version has no free ride, which once saved without it). With several riders,
            // passages are marked only on stored tracks that are not RLV, and only when DefaultPass
            // is not 2.
            {
                // The exit page is handed the training and its first device; the Disposed handler
                // is wired last, and the return leaves saving to that handler.
                if (training.Users.Length == 1)
                {
                    pnlExit = new UI.TrainingUI.Profile.TrainingBody.RENVEVIAExitPanel.RENVEVIASingleExitPanel(((Training.Profile.ProfileTraining)training), training.Devices[0]);

                    Controls.Add(pnlExit);
                    pnlExit.Dock = DockStyle.Fill;                    
                    pnlExit.BringToFront();

                    pnlExit.Disposed += new EventHandler(pnlExit_Disposed);
                    return;
                }
                else
                {
                    // Passages are only marked on stored, non-RLV tracks, and not when DefaultPass
                    // is 2.
                    if (!((Training.Profile.ProfileTraining)training).Track.RLVTrack &&
                        !((Training.Profile.ProfileTraining)training).Track.IsLocalNew)
                    {
                        if (ProgramSettings.Default.DefaultPass != 2)
                        {
                            foreach (Training.Profile.ProfileTrainingPosition p in ((Training.Profile.ProfileTraining)training).Points)
                            {
                                p.Record.TrackPassage = true;
                            }
                        }
                    }
                }
            }
            // Multi-rider path: saving runs at once, with null arguments the handler does not
            // read.
            pnlExit_Disposed(null, null);            
        }

        private void pnlExit_Disposed(object sender, EventArgs e)
        {
            // Dispose clears training to null, and the teardown that CallExit starts disposes the
            // exit panel again, so closing it once the records are saved must not save or exit again.
            if (training == null || saved)
            {
                return;
            }            
            
            // The confirmation is asked before saving, so hiding the panel and exiting both follow
            // the answer.
            bool exitConfirm = false;
            exitConfirm = TrainingEndConfirmtaion();           
            
            if (exitConfirm)
            {
                this.Visible = false;
            }

            // Each record is stored in the OutBox and added to the records manager; records marked
            // as passages also add an entry to the track's record list.
            foreach (Data.Record.TrainingRecord rec in training.Records)
            {
                rec.Save(Data.Record.TrainingRecord.TrainingRecordStoreType.OutBox);
                Program.RecordsManager.Add(rec);

                if (rec.TrackPassage)
                {
                    Data.Track.trackRecord tRec = new Data.Track.trackRecord();
                    
                    // Speed, power and W/kg averages come from the record's samples and are stored
                    // as float.
                    tRec.AverageSpeed = (float)rec.Samples.GetSampleByAtribute(Data.Record.RecordAtributeType.Speed).Values.Average;
                    tRec.AverageWat = (float)rec.Samples.GetSampleByAtribute(Data.Record.RecordAtributeType.Power).Values.Average;
                    tRec.AverageWatKG = (float)rec.Samples.GetSampleByAtribute(Data.Record.RecordAtributeType.WatKG).Values.Average;
                    tRec.Date = rec.RecordStart;                    
                    tRec.DeviceName = rec.DeviceName;
                    tRec.KiloJoules = rec.WorkKJ;
                    // A positive race time is stored as the length and flags the entry as a
                    // record; otherwise the full ride length is stored. Example: a race time of
                    // 1800 s stores 1800 with Record true; a race time of 0 stores the ride's
                    // total seconds with Record false.
                    if (rec.RaceTimeInSeconds > 0)
                    {
                        tRec.LenghtSec = rec.RaceTimeInSeconds;
                        tRec.Record = true;
                    }
                    else
                    {
                        tRec.LenghtSec = rec.RecordLengh.TotalSeconds;
                        tRec.Record = false;
                    }
                    tRec.PhaseID = -1;
                    // The country comes from the first training user for every entry, while the
                    // nick comes from each record.
                    tRec.UserCountry = training.Users[0].Country;
                    tRec.UserNick = rec.UserNick;

                    track.RecordsList.Add(tRec);
                }                
            }

            // Set before CallExit, because the teardown disposes the exit page again and this
            // handler must then return at the guard.
            saved = true;
            if (exitConfirm)
            {
                CallExit();
            }
        }


        /// <summary>
        /// After a resize the GE region of whichever body type is shown is recomputed so GE follows
        /// the new size.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            if (pnlTraining != null)
            {
                SelraNia.UI.TrainingUI.Profile.TrainingBody.singleGEBody sBody = pnlTraining as SelraNia.UI.TrainingUI.Profile.TrainingBody.singleGEBody;
                if (sBody != null)
                {
                    sBody.UpdateGoogleRegion();
                }

                SelraNia.UI.TrainingUI.Profile.TrainingMultiBody.MultiProfileBody mBody = pnlTraining as SelraNia.UI.TrainingUI.Profile.TrainingMultiBody.MultiProfileBody;
                if (mBody != null)
                {
                    mBody.UpdateGoogleRegion();
                }
            }
        }

        /// <summary>
        /// Goes back from pairing to the user page. On creation the factory already sets the limit
        /// from the device count, so only a reused page needs it updated.
        /// </summary>
        protected void pairingPanel_WizzardStepBack(object sender, EventArgs e)
        {                                      
                if (usrSelectPanel == null)
                {
                    usrSelectPanel = CreateUserSelectControl();
                    Controls.Add(usrSelectPanel.WizzardControl);
                    usrSelectPanel.WizzardControl.Dock = DockStyle.Fill;
                    usrSelectPanel.WizzardControl.WizzardStepBack += new EventHandler(usrSelectPanel_WizzardStepBack);
                    usrSelectPanel.WizzardControl.WizzardStepNext += new EventHandler(usrSelectPanel_WizzardStepNext);
                    usrSelectPanel.WizzardControl.WizzardEnd += new EventHandler(WizzardEndAction);
                }
                else
                {
                    usrSelectPanel.MaximumUsers = selectedDevices.Count;
                }
                wizzardNavigation.WizzardSteps[2].StepActive = true;
                wizzardNavigation.WizzardSteps[3].StepEnabled = false;
                usrSelectPanel.WizzardControl.Activate();
                usrSelectPanel.WizzardControl.BringToFront();            
        }

        /// <summary>
        /// 999 is passed as the back position so the backward search reopens a device page.
        /// </summary>
        private void usrSelectPanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallDeviceShowBack(999);
        }

        /// <summary>
        /// Runs when going back past the first device page. The Lite distribution or a failed
        /// activation ends the wizard instead of offering track selection.
        /// </summary>
        protected virtual void CallStepBeforeDevSel()
        {
            //isLite
            if (Program.Distribution == ProgramDistribution.Lite ||
                Program.NetControl.ActivationFailed)
            {
                WizzardEndAction(null, null);
                return;
            }

            
            //Track select            
                if (tracksPanel == null)
                {
                    tracksPanel = new SelraNia.UI.TrainingUI.TrackSelect.TrackSelectControl(Program.LocalTracks, wizzardNavigation);
                    Controls.Add(tracksPanel);
                    tracksPanel.Dock = DockStyle.Fill;
                    tracksPanel.WizzardStepNext += new EventHandler(tracksPanel_WizzardStepNext);
                    tracksPanel.WizzardEnd += new EventHandler(WizzardEndAction);
                    tracksPanel.SelectedTrack = track;
                }
                wizzardNavigation.WizzardSteps[0].StepActive = true;
                wizzardNavigation.WizzardSteps[1].StepEnabled = false;
                tracksPanel.Activate();
                tracksPanel.BringToFront();            
        }

        /// <summary>
        /// TalroDor is the first brand in the chain, so its Back goes straight to the step before
        /// device selection.
        /// </summary>
        private void devTalroDorSelectPanel_WizzardStepBack(object sender, EventArgs e)
        {
            CallStepBeforeDevSel();
        }        

        /// <summary>
        /// Takes the chosen track, starts GE early for RLV tracks as the constructor does, and
        /// begins device search from Unknown so the first enabled brand page opens.
        /// </summary>
        protected virtual void tracksPanel_WizzardStepNext(object sender, EventArgs e)
        {  
            track = tracksPanel.SelectedTrack;
            if (track.RLVTrack)
            {
                if (google.GoogleControl.IsInitialized)
                {
                    GoogleControl_GoogleEarthInitFinish(google.GoogleControl, null);
                }
                else
                {
                    if (!google.GoogleControl.IsInitializing)
                    {
                        google.GoogleControl.Initialize();
                    }
                }
            }
            CallDeviceShow(Device.ManufacturerType.Unknown);    
        }


    }
}
