/*
 * Runs the setup wizard and the live session for an online profile ride, which is either a shared
 * training or a race. After device and user selection, a connecting step is shown, a local profile
 * training is built, and the local state is then kept in step with the server. Once connected, a
 * one-second timer queues a refresh only when none is pending and at least five seconds have
 * passed since the last one finished. Each refresh sends the snapshot from GetLocalRideData, and
 * its reply replaces ride, adjusts voice and video, caches rider images, ranks race riders and
 * passes the ride to the map list and the single-rider body. GetActualMap supplies the
 * user-to-device map to every step. Leaving after connecting sends a disconnect operation and
 * waits for it to finish before the base exit runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Device;
using Device.TalroDor;
using SelraNia.UI.TrainingUI.UserDevicePairing;
using SelraNia.UI.TrainingUI.UserSelect;
using SelraNia.UI.TrainingUI.DeviceSelect;
using SelraNia.UI.TrainingUI.Wizzard.Navigation;
using Training.Profile;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;
using SelraNia.UI.TrainingUI.Profile.NetTraining.SinglePanel;
using SelraNia.UI.Dialog;
using SelraNia.UI.TrainingUI.Calibration;
using Data.NetTraining.NetProfileRide;

using NetSync;
using NetSync.Operations;
using Video;
using NetVoiceClient;
using NetVoiceClient.TeamSpeak;

using GoogleEarth.GEObjects.GETraining;
using Training;
using SelraNia.UI.TrainingUI;

namespace SelraNia.UI.TrainingUI.Profile.NetTraining
{
    /// <summary>
    /// Specializes ProfileTrainingPanel for the ride held in ride. Most methods use an `as` cast to
    /// branch on whether that ride is a NetProfileTraining or a NetProfileRace.
    /// </summary>
    public class NetProfileTrainingPanel : ProfileTrainingPanel
    {
        /// <summary>
        /// Set to true when GetLocalRideData builds a snapshot for a training ride.
        /// </summary>
        private bool avatarSafe = false;



        /// <summary>
        /// Rider image bytes keyed by rider GID. An entry is added the first time a refreshed ride
        /// carries an image for that GID and is never replaced. It restores images that later
        /// refreshes omit, and its keys are sent back as RidersNet for training rides.
        /// </summary>
        private Dictionary<int, byte[]> avatars = new Dictionary<int, byte[]>();
        /// <summary>
        /// Minimum seconds from the end of one refresh to the start of the next. Because the timer
        /// ticks once a second, a refresh that finished at 12:00:00 lets the next one start on the
        /// first tick at or after 12:00:05.
        /// </summary>
        private const double REFRESH_INTERVAL = 5.0;//sekund

        /// <summary>
        /// Built only after connecting and only once Google Earth is initialized. It is created by
        /// panConnect_OnConnect or GoogleControl_GoogleEarthInitFinish, whichever runs once both
        /// conditions hold. Each successful refresh updates it, and Dispose releases it.
        /// </summary>
        private GENetTrainingUserList netList;

        /// <summary>
        /// Non-null only while the OnLineCamera setting and the ride's VideoEnabled flag are both
        /// on. While it is null, riders are sent with no image data.
        /// </summary>
        private VideoCapture videoCapture;

        /// <summary>
        /// The shared global voice client. The constructor configures it, and it is connected to or
        /// disconnected from the ride's sound channel as settings and refreshes change.
        /// </summary>
        private VoiceClient soundClient;

        /// <summary>
        /// Once true, TrainingEndConfirmtaion lets the training end no matter what the remote
        /// riders are doing.
        /// </summary>
        private bool endConfirmed = false;

        /// <summary>
        /// When this dialog is disposed, its result is read: Yes leaves the end unconfirmed, and
        /// any other result confirms the end.
        /// </summary>
        private RENVEVIADialog dialEndConfirm;
        /// <summary>
        /// Time the last refresh completed. MinValue makes the difference huge, so the first tick
        /// after connecting starts a refresh at once.
        /// </summary>
        private DateTime lstRefresh = DateTime.MinValue;

        /// <summary>
        /// The ride as last received from the server. Each successful refresh replaces the object,
        /// so the Ride property always returns the current instance.
        /// </summary>
        private NetProfileRide ride;
        /// <summary>
        /// Copies the keys of GetActualMap into a new array, in the dictionary's key order. Before
        /// the training exists, the users come from the wizard selection.
        /// </summary>
        public Data.User.User[] LocalUsers
        {
            get
            {
                Dictionary<Data.User.User, GeneralDevice> actualMap = this.GetActualMap();
                Data.User.User[] array = new Data.User.User[actualMap.Keys.Count];
                actualMap.Keys.CopyTo(array, 0);
                return array;
            }
        }






        /// <summary>
        /// The connecting step panel. It exists from its creation until the wizard moves on or
        /// back, and RaceTime reads the panel's race time while it exists.
        /// </summary>
        private panelConnectingStep panConnect;



        /// <summary>
        /// VirtualPartnerStep is cleared after the base step runs, so whatever value the base call
        /// leaves is overridden.
        /// </summary>
        protected override void CallStepAfterDeviceSelect()
        {
            base.CallStepAfterDeviceSelect();
            ((ProfileTrainingWizzardHeader)wizzardNavigation).VirtualPartnerStep = false;
        }


        /// <summary>
        /// Accepts exactly one selected device. For a race ride, the device's control type must
        /// also share at least one bit with the race's DeviceFilter. For example, a filter of
        /// 0b0101 and a device type of 0b0010 give 0 when ANDed, so the device is rejected. Each
        /// rejection shows a modal dialog over MainForm and returns false.
        /// </summary>
        protected override bool CheckDevicesCount()
        {
            RENVEVIADialogInfo renveViaDialogInfo;
            if (base.selectedDevices.Count > 1)
            {
                renveViaDialogInfo = new RENVEVIADialogInfo();
                renveViaDialogInfo.DialogText = Resource.OnlyOneDeviceForNetTrainingText;
                renveViaDialogInfo.DialogTitle = Resource.OnlyOneDeviceForNetTrainingTitle;
                renveViaDialogInfo.Text = Resource.OnlyOneDeviceForNetTrainingTitle;
                renveViaDialogInfo.DialogHelpText = Resource.OnlyOneDeviceForNetTrainingHelp;
                renveViaDialogInfo.ShowDialog(Program.MainForm);
                // Brings the main form back to the front after the modal dialog closes.
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                Program.MainForm.Activate();
                return false;
            }
            else
            {
                ((ProfileTrainingWizzardHeader)wizzardNavigation).VirtualPartnerStep = false;

                NetProfileRace nr = ride as NetProfileRace;
                if (nr != null)
                {
                    // Bitwise test: the device passes when any of its control-type bits is also
                    // set in the filter.
                    if ((nr.DeviceFilter & base.selectedDevices[0].DeviceControlType) == 0)
                    {
                        renveViaDialogInfo = new RENVEVIADialogInfo();
                        renveViaDialogInfo.DialogText = Resource.DeviceFilteredText;
                        renveViaDialogInfo.DialogTitle = Resource.DeviceFilteredTitle;
                        renveViaDialogInfo.Text = Resource.DeviceFilteredTitle;
                        renveViaDialogInfo.DialogHelpText = Resource.DeviceFilteredHelp;
                        renveViaDialogInfo.ShowDialog(Program.MainForm);
                        Program.MainForm.Focus();
                        Program.MainForm.BringToFront();
                        Program.MainForm.Activate();
                        return false;
                    }
                }

                return true;
            }
        }


        /// <summary>
        /// Race rides use a dedicated user selection control that receives the device count and the
        /// race. Every other ride uses the base control.
        /// </summary>
        protected override IUserSelectControl CreateUserSelectControl()
        {
            NetProfileRace nr = ride as NetProfileRace;
            if (nr != null)
            {
                return new UserSelectNetRace(Program.Users, this.wizzardNavigation, base.selectedDevices.Count, nr);

            }
            return base.CreateUserSelectControl();
        }

        /// <summary>
        /// The ride must be non-null, because its VideoEnabled, TrackID and type are read right
        /// away.
        /// </summary>
        public NetProfileTrainingPanel(TalroDorDeviceManager m, NetProfileRide r)
            : base(m) {

            // Double buffering with all painting done in WM_PAINT and user painting reduces
            // flicker while the panel redraws.
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);

            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);

            // Writes to the shared default settings, so every later reader of SecViewMode sees
            // TimeRun.
            TrainingUI.Profile.TrainingBody.SingleProfileTrainingSettings.Default.SecViewMode = SecViewMode.TimeRun;

            devManager = m;
            // The camera starts only when both the local setting and the ride allow video.
            if ((SingleProfileTrainingSettings.Default.OnLineCamera) && (r.VideoEnabled))
            {
                videoCapture = new VideoCapture();
            }

            this.ride = r;

            // Looks up the ride's track by its GID in the locally stored tracks.
            track = Program.LocalTracks.GetTrackByGID(ride.TrackID);

            // The navigation is told whether this is a race, which is true when ride casts to
            // NetProfileRace.
            wizzardNavigation = new NetTrainingNavigation
                (
                    !((ride as NetProfileRace) == null)
                );
            initPanel = new TrainingInitProgressPanel();
            this.Controls.Add(initPanel);
            initPanel.Visible = false;
            initPanel.Dock = System.Windows.Forms.DockStyle.Fill;
   
            CallDeviceShow(ManufacturerType.Unknown);
            // If Google Earth is already initialized, the init-finish handler runs now. Otherwise
            // initialization is started unless it is already in progress.
            if (google.GoogleControl.IsInitialized)
            {
                this.GoogleControl_GoogleEarthInitFinish(google.GoogleControl, null);
            }
            else
            {
                if (!google.GoogleControl.IsInitializing)
                {
                    google.GoogleControl.Initialize();
                }
            }

            soundClient = VoiceClient.GlobalInstance;
            // Copies the network voice settings into the client's settings object. Nothing takes
            // effect until ApplySettings runs after every field is set.
            VoiceSettings aktSetting = soundClient.GetSettings();
            // With auto voice detection enabled, the configured limit is used. Otherwise the level
            // is set to a fixed -50.
            if (NetSettings.Default.AVDEnable)
            {
                aktSetting.AutoVoiceDetectionLevel = NetSettings.Default.AVDLimit;
            }
            else 
            {
                aktSetting.AutoVoiceDetectionLevel = -50;
            }

            // Each Default flag selects the default device or mode: a device is cleared to null
            // and a mode to an empty string. Otherwise the stored device ID, with an empty name,
            // or the stored mode is used.
            if (NetSettings.Default.DefaultCapture)
            {
                aktSetting.SelectedCaptureDevice = null;
            }
            else
            {
                aktSetting.SelectedCaptureDevice = new TS3Client.DevInfo("", NetSettings.Default.CaptureDevID);
            }
            if (NetSettings.Default.DefaultCaptureMode)
            {
                aktSetting.SelectedCaptureMode = "";
            }
            else
            {
                aktSetting.SelectedCaptureMode = NetSettings.Default.CaptureMode;
            }
            if (NetSettings.Default.DefaultPlayback)
            {
                aktSetting.SelectedPlayBackDevice = null;
            }
            else
            {
                aktSetting.SelectedPlayBackDevice = new TS3Client.DevInfo("", NetSettings.Default.PlaybackDevID);
            }
            if (NetSettings.Default.DefaultPlaybackMode)
            {
                aktSetting.SelectedPlayBackMode = "";
            }
            else
            {
                aktSetting.SelectedPlayBackMode = NetSettings.Default.PlaybackMode;
            }
            soundClient.ApplySettings();

            ((ProfileTrainingWizzardHeader)wizzardNavigation).VirtualPartnerStep = false;
        }

        /// <summary>
        /// For race rides, every record of the training is stamped with the race ID before the base
        /// finish handling runs, so the base sees the stamped records. The records come from the
        /// field training, not from the argument t.
        /// </summary>
        protected override void training_onFinished(Training.Training t)
        {
            NetProfileRace np = ride as NetProfileRace;
            if (np!=null)
            {
                foreach (Data.Record.TrainingRecord trec in training.Records)
                {
                    trec.NetRaceID = np.ID;
                }
            }
            base.training_onFinished(t);   
        }


        /// <summary>
        /// Returns true when the training may end now. A manual close or a confirmed end always
        /// ends it; otherwise only a finished race that was not yet confirmed may end, and only
        /// once no remote rider is still Riding.
        /// </summary>
        protected override bool TrainingEndConfirmtaion()
        {
            if ((((ITrainingBodyContent)pnlTraining).TrainingClosedManual) || (endConfirmed))
            {
                return true;
            }
            bool isIn;
            if (
                (training.Finished)
                &&
                (!endConfirmed)
                &&
                (!((ITrainingBodyContent)pnlTraining).TrainingClosedManual)
                &&
                (ride is NetProfileRace)
                )
            {
                NetProfileRace npr = ride as NetProfileRace;
                if ((npr != null) && (training != null))
                {
                    // Only riders that are not local count, matched by GID against the training's
                    // users. Any such rider still in the running status holds the end back.
                    foreach (NetProfileRaceRider npi in npr.Riders)
                    {
                        isIn = false;
                        foreach (Data.User.User u in training.Users)
                        {
                            if (u.GID == npi.GID)
                            {
                                isIn = true;
                                break;
                            }
                        }
                        if (!isIn)
                        {
                            if (npi.Status == NetProfileRaceRiderStatus.running)
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Reached when the training has not finished or the ride is not a race. The end is
                // refused until a manual close or a confirmation occurs.
                return false;
            }
            return true;
        }

        private void dialEndConfirm_Disposed(object sender, EventArgs e)
        {
            // Both branches clear the field. Only a non-Yes result confirms the end.
            if (dialEndConfirm.DialogResult == DialogResult.Yes)
            {
                dialEndConfirm = null;
            }
            else
            {
                dialEndConfirm = null;
                // endConfirmed is set before the call, so from then on TrainingEndConfirmtaion
                // returns true.
                endConfirmed = true;
                this.training_onFinished(training);
            }

        }



        /// <summary>
        /// Runs after calibration. It creates and wires the connecting step as wizard step 4, one
        /// step later than the direct path from user selection, then removes and disposes the
        /// calibration panel.
        /// </summary>
        protected override void pnlCalib_WizzardStepNext(object sender, EventArgs e) {

            panConnect = new panelConnectingStep(ride,wizzardNavigation, GetActualMap());
            this.Controls.Add(panConnect);
            panConnect.Dock = System.Windows.Forms.DockStyle.Fill;

            panConnect.WizzardStepBack += new EventHandler(this.panConnect_WizzardStepBack);
            panConnect.WizzardStepNext += new EventHandler(this.panConnect_WizzardStepNext);
            panConnect.WizzardEnd += new EventHandler(this.WizzardEndAction);
            panConnect.OnConnect += new EventHandler(this.panConnect_OnConnect);

            wizzardNavigation.WizzardSteps[4].StepActive = true;

            panConnect.Activate();
            panConnect.BringToFront();
            this.Controls.Remove(pnlCalib);
            pnlCalib.Dispose();
            pnlCalib = null;
        }

        /// <summary>
        /// Created on connection and disposed in CallExit. Whether it is null tells CallExit and
        /// GoogleControl_GoogleEarthInitFinish if a connection was made.
        /// </summary>
        private Timer tmrNetRefresh;
        

        /// <summary>
        /// Fires when the connecting step has joined the ride. It starts the one-second refresh
        /// timer and builds the map user list now if Google Earth is ready. Otherwise
        /// GoogleControl_GoogleEarthInitFinish builds the list later.
        /// </summary>
        private void panConnect_OnConnect(object sender, EventArgs e)
        {
            tmrNetRefresh = new Timer();
            tmrNetRefresh.Interval = 1000;
            tmrNetRefresh.Tick += new EventHandler(this.tmrNetRefresh_Tick);
            tmrNetRefresh.Enabled = true;
            Dictionary<Data.User.User, GeneralDevice> actualMap = this.GetActualMap();
            Data.User.User[] array = new Data.User.User[actualMap.Keys.Count];
            actualMap.Keys.CopyTo(array, 0);


            if (google.GoogleControl.IsInitialized)
            {
                netList = new GENetTrainingUserList(
                    array,
                    track,
                    ride,
                    google.GoogleControl);

            }
        }

        /// <summary>
        /// After the base handling, builds the map user list only if a connection exists (the timer
        /// is set) and the list is not built yet. Any exception is reported through
        /// Program.ProgramError and not rethrown.
        /// </summary>
        protected override void GoogleControl_GoogleEarthInitFinish(object sender, EventArgs e)
        {
            try
            {
                base.GoogleControl_GoogleEarthInitFinish(sender, e);
                if ((tmrNetRefresh != null) && (netList == null))
                {
                    Dictionary<Data.User.User, GeneralDevice> actualMap = this.GetActualMap();
                    Data.User.User[] array = new Data.User.User[actualMap.Keys.Count];
                    actualMap.Keys.CopyTo(array, 0);


                    netList = new GENetTrainingUserList(
                        array,
                        track,
                        ride,
                        google.GoogleControl);
                }

            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
            }
        }


        /// <summary>
        /// Builds a new ride object of the same kind, with the same ID, that holds only the local
        /// riders. While a training exists, values come from it. Before that, they are the devices'
        /// live readings with zero distance and zero time. Returns null if ride is neither a
        /// training nor a race.
        /// </summary>
        private NetProfileRide GetLocalRideData()
        {
            NetProfileTraining netP = ride as NetProfileTraining;

            if (netP != null)
            {
                NetProfileTraining np = new NetProfileTraining();
                np.ID = netP.ID;
                if (training != null)
                {
                    foreach (Data.User.User u in training.Users)
                    {
                        // Assumes the training is a ProfileTraining. Every local rider gets the
                        // training's common running time.
                        Training.Profile.ProfileTrainingPosition tpp = (training as Training.Profile.ProfileTraining).GetUserProfilePoint(u);
                        NetProfileTrainingRider npi = new NetProfileTrainingRider();
                        npi.Cadence = tpp.Cadence;
                        npi.Distance = tpp.Distance;
                        npi.HeartRate = tpp.HeartRate;
                        npi.Power = tpp.RealWat;
                        npi.CountryCode = u.Country;
                        npi.RealDistance = tpp.Record.RecordDistance;
                        npi.RideTime = training.RunningTime.TotalSeconds;
                        npi.Speed = tpp.Speed;
                        npi.UserName = u.UserName;
                        // With the camera active, every local rider is sent the same small
                        // snapshot.
                        if (videoCapture != null)
                        {
                            npi.ImageData = videoCapture.GetSnapDataSmall();
                        }
                        else
                        {
                            npi.ImageData = null;
                        }

                        npi.GID = u.GID;

                        np.Riders.Add(npi);
                    }
                }
                else
                {
                    Dictionary<Data.User.User, GeneralDevice> actualMap = this.GetActualMap();
                    Data.User.User[] actualUsers = new Data.User.User[actualMap.Keys.Count];
                    actualMap.Keys.CopyTo(actualUsers, 0);
                    foreach (Data.User.User u in actualUsers)
                    {
                        NetProfileTrainingRider npi = new NetProfileTrainingRider();

                        GeneralDevice device = actualMap[u];


                        npi.Cadence = device.Cadence;
                        npi.Distance = 0;
                        npi.HeartRate = device.HeartRate;
                        npi.Power = device.RealWat;
                        npi.RealDistance = 0;
                        npi.RideTime = 0.0;
                        npi.CountryCode = u.Country;
                        npi.Speed = device.Speed;
                        npi.UserName = u.UserName;
                        if (videoCapture != null)
                        {
                            npi.ImageData = videoCapture.GetSnapDataSmall();
                        }
                        else
                        {
                            npi.ImageData = null;
                        }

                        npi.GID = u.GID;

                        np.Riders.Add(npi);
                    }
                }
                if (ride != null)
                {
                    // For training rides, RidersNet lists every GID that has a cached avatar.
                    avatarSafe = true;
                    int[] avatarKeys = new int[avatars.Keys.Count];
                    avatars.Keys.CopyTo(avatarKeys, 0);
                    foreach (int key in avatarKeys)
                    {
                        np.RidersNet.Add(key);
                    }

                }
                return np;
            }

            NetProfileRace npr = ride as NetProfileRace;
            if (npr != null)
            {
                NetProfileRace np = new NetProfileRace();
                np.ID = npr.ID;
                if (training != null)
                {
                    foreach (Data.User.User u in training.Users)
                    {
                        Training.Profile.ProfileTrainingPosition tpp = (training as Training.Profile.ProfileTraining).GetUserProfilePoint(u);
                        NetProfileRaceRider npi = new NetProfileRaceRider();
                        // The cast assumes the body is a netSinglePanel, which CreateBody makes
                        // only for a single device. The averages are read as cadence [0], power
                        // [1], heart rate [2] and speed [3].
                        SelraNia.UI.TrainingUI.Profile.NetTraining.SinglePanel.netSinglePanel nsp = (netSinglePanel)pnlTraining;
                        double[] avgSums = nsp.GetNetRaceAvgSums();
                        npi.Cadence = (int)avgSums[0];
                        npi.Distance = tpp.Distance;
                        npi.HeartRate = (int)avgSums[2];
                        npi.Power = (int)avgSums[1];
                        npi.CountryCode = u.Country;

                        // Status rules: not started and not finished is waiting; a rider with a
                        // race time (past the finish line) has finished; a training finished
                        // without one is DNF; otherwise running.
                        if (!training.Running)
                        {
                            if (!training.Finished)
                            {
                                npi.Status = NetProfileRaceRiderStatus.waiting;
                            }
                            else
                            {
                                if (tpp.Record.UnOfficialRaceTimeInSeconds > 0)
                                {
                                    npi.Status = NetProfileRaceRiderStatus.finished;
                                }
                                else
                                {
                                    npi.Status = NetProfileRaceRiderStatus.DNF;
                                }
                            }
                        }
                        else
                        {
                            if (tpp.Record.UnOfficialRaceTimeInSeconds > 0)
                            {
                                npi.Status = NetProfileRaceRiderStatus.finished;
                            }
                            else
                            {
                                npi.Status = NetProfileRaceRiderStatus.running;
                            }
                        }

                        // A rider past the finish reports their race time. Others report the
                        // training clock. For example, finishing at 1830.5 s while the clock shows
                        // 1900 s sends 1830.5.
                        if (tpp.Finished) 
                        {
                            npi.RideTime = tpp.Record.UnOfficialRaceTimeInSeconds;
                        }
                        else
                        {
                            npi.RideTime = training.RunningTime.TotalSeconds;
                        };



                        npi.Speed = avgSums[3];
                        npi.UserName = u.UserName;
                        if (videoCapture != null)
                        {
                            npi.ImageData = videoCapture.GetSnapDataSmall();
                        }
                        else
                        {
                            npi.ImageData = null;
                        }

                        npi.GID = u.GID;

                        np.Riders.Add(npi);
                    }
                }
                else
                {
                    Dictionary<Data.User.User, GeneralDevice> actualMap = this.GetActualMap();
                    Data.User.User[] actualUsers = new Data.User.User[actualMap.Keys.Count];
                    actualMap.Keys.CopyTo(actualUsers, 0);
                    foreach (Data.User.User u in actualUsers)
                    {
                        NetProfileRaceRider npi = new NetProfileRaceRider();

                        GeneralDevice device = actualMap[u];
                        npi.Cadence = device.Cadence;
                        npi.Distance = 0;
                        npi.HeartRate = device.HeartRate;
                        npi.Power = device.RealWat;
                        npi.RideTime = 0.0;
                        npi.CountryCode = u.Country;
                        npi.Speed = device.Speed;
                        npi.UserName = u.UserName;
                        // Before the training exists, every local race rider is reported as
                        // waiting.
                        npi.Status = NetProfileRaceRiderStatus.waiting;
                        if (videoCapture != null)
                        {
                            npi.ImageData = videoCapture.GetSnapDataSmall();
                        }
                        else
                        {
                            npi.ImageData = null;
                        }

                        npi.GID = u.GID;

                        np.Riders.Add(npi);
                    }
                }
                if (ride != null)
                {
                    // For race rides, RidersNet lists the GIDs of riders in the current ride that
                    // already carry image data.
                    foreach (NetProfileRider npi in ride.Riders)
                    {
                        if (npi.ImageData != null)
                        {
                            np.RidersNet.Add(npi.GID);
                        }
                    }
                }
                return np;

            }
            return null;
        }


        /// <summary>
        /// Polls once a second. It skips while a refresh is in flight. If the clock went backwards,
        /// it resets lstRefresh and waits a full interval. For example, with the last refresh at
        /// 12:00:00, a tick at 12:00:03 returns and a tick at 12:00:05 queues a NetRefreshRideData
        /// built from the local snapshot and the current ride.
        /// </summary>
        void tmrNetRefresh_Tick(object sender, EventArgs e)
        {
            try
            {
                if (operationRefresh != null)
                {
                    return;
                }

                TimeSpan diff = DateTime.Now.Subtract(lstRefresh);
                if (diff.TotalSeconds < 0)
                {
                    lstRefresh = DateTime.Now;
                    return;
                }
                if (diff.TotalSeconds < REFRESH_INTERVAL)
                {
                    return;
                }
                operationRefresh = new NetRefreshRideData(this.GetLocalRideData(), ride);
                operationRefresh.Finished += new NetOperationAction(this.operationRefresh_Finished);
                Program.NetControl.Operations.Add(operationRefresh);
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
            }


        }

        /// <summary>
        /// On error, only the timestamp and the pending marker are reset, so a retry follows after
        /// the interval. On success, the returned ride replaces ride before anything else is
        /// updated.
        /// </summary>
        private void operationRefresh_Finished(NetOperation op)
        {
            if (!operationRefresh.IsError)
            {
                ride = operationRefresh.RideRefreshed;
                // Switches voice to the ride's channel when it differs, the ride has sound and the
                // local OnLineSound setting is on.
                if ((ride.SoundChannel != soundClient.ChannelID) && (ride.SoundEnabled) && (TrainingUI.Profile.TrainingBody.SingleProfileTrainingSettings.Default.OnLineSound))
                {
                    soundClient.ConnectToServer(ride.SoundChannel);
                }

                if ((soundClient.Connected) && (!ride.SoundEnabled))
                {
                    soundClient.Disconnect();
                }
                // Drops the camera when the ride disables video.
                // NetProfileTrainingPanel_SettingsChanged can create it again only while the ride
                // allows video.
                if ((videoCapture != null) && (!ride.VideoEnabled))
                {
                    videoCapture.Dispose();
                    videoCapture = null;
                }

                foreach (NetProfileRider npr in ride.Riders)
                {
                    // The first image seen for a GID is cached. A rider that arrives without an
                    // image gets the cached one back, if that one is not empty.
                    if ((npr.ImageData != null) && (!avatars.ContainsKey(npr.GID)))
                    {
                        avatars.Add(npr.GID, npr.ImageData);
                    }
                    if ((npr.ImageData == null) && (avatars.ContainsKey(npr.GID)))
                    {
                        if (avatars[npr.GID].Length > 0)
                        {
                            npr.ImageData = avatars[npr.GID];
                        }
                    }
                }

                if ((videoCapture!=null)&&(videoCapture.SnappedImage != null))
                {
                    // Before the training starts, local riders in the refreshed ride get the
                    // full-size camera snapshot.
                    if (training == null)
                    {
                        Dictionary<Data.User.User, GeneralDevice> actualMap = this.GetActualMap();
                        Data.User.User[] actualUsers = new Data.User.User[actualMap.Keys.Count];
                        actualMap.Keys.CopyTo(actualUsers, 0);

                        foreach (Data.User.User u in actualUsers)
                        {
                            NetProfileRider npr = ride.GetRiderByGID(u.GID);
                            if (npr != null)
                            {
                                npr.ImageData = videoCapture.GetSnapData();
                            }
                        }
                    }
                    else
                    {
                        foreach (Data.User.User u in ((Training.Profile.ProfileTraining)training).Users)
                        {
                            NetProfileRider npr = ride.GetRiderByGID(u.GID);
                        }
                    }

                }

                NetProfileRace npr2 = ride as NetProfileRace;
                if (npr2!=null)
                {
                    // Sorts race riders with NetProfileRacerSorter and gives them 1-based ranks in
                    // the sorted order. For example, three sorted riders get ranks 1, 2 and 3.
                    npr2.Riders.Sort(new NetProfileRacerSorter());

                    for (int i = 1; i <= npr2.Riders.Count; i++ )
                    {
                        NetProfileRaceRider nrri = (NetProfileRaceRider)npr2.Riders[i-1];
                        nrri.Rank = i;
                    }

                    if (training != null)
                    {
                        bool tFinished = true;
                        // Local users are matched to race riders by a case-insensitive user name.
                        // A local distance behind the server's value is raised to it and is never
                        // lowered. Every race rider whose name differs and who is running clears
                        // tFinished.
                        foreach (Data.User.User usr in training.Users)
                        {
                            foreach (NetProfileRaceRider npi in ride.Riders)
                            {
                                if (npi.UserName.ToLower().CompareTo(usr.UserName.ToLower()) == 0)
                                {
                                    Training.Profile.ProfileTrainingPosition tpp = (training as Training.Profile.ProfileTraining).GetUserProfilePoint(usr);

                                    if (tpp.Distance<npi.Distance)
                                    {
                                        tpp.SetInitDistance(npi.Distance);
                                    }
                                }
                                else
                                {
                                    if (npi.Status == NetProfileRaceRiderStatus.running)
                                    {
                                        tFinished = false;
                                    }

                                }
                            }

                        }
                        if (training.Finished)
                        {
                            // Once the local training has finished and no one else is running, the
                            // finish runs. The early return leaves operationRefresh set, so the
                            // timer starts no further refresh.
                            if (tFinished)
                            {
                                training_onFinished(training);
                                return;
                            }
                        }
                    }
                }

                // Passes the refreshed ride to the map user list and, for a single-rider body, to
                // the body panel.
                if (netList!=null)
                {
                    netList.RefreshRide(ride);
                }

                if ((pnlTraining as netSinglePanel) != null)
                {
                    (pnlTraining as netSinglePanel).refreshRide(ride);
                }
                

            }
            // The timestamp is taken at completion, so the interval counts from the end of the
            // previous refresh.
            lstRefresh = DateTime.Now;
            operationRefresh = null;
        }

        /// <summary>
        /// Non-null while a refresh is queued or running. The timer uses it as a guard against
        /// overlap.
        /// </summary>
        private NetRefreshRideData operationRefresh;
        private NetDisconnectFromRide operationDisconnect;


        /// <summary>
        /// Once the training exists, builds a new map from its users to their devices on every
        /// call. Before that, one selected device maps the first selected user to it, and several
        /// devices use the pairing panel's map.
        /// </summary>
        private Dictionary<Data.User.User, GeneralDevice> GetActualMap()
        {
            if (training != null)
            {
                Dictionary<Data.User.User, GeneralDevice> dictionary = new Dictionary<Data.User.User, GeneralDevice>();
                foreach (Data.User.User u2 in training.Users)
                {
                    dictionary.Add(u2, training.GetUserDevice(u2));
                }
                return dictionary;
            }
            else
            {
                if (base.selectedDevices.Count == 1)
                {
                    Dictionary<Data.User.User, GeneralDevice> dictionary2 = new Dictionary<Data.User.User, GeneralDevice>();
                    dictionary2.Add(usrSelectPanel.SelectedUsers[0], selectedDevices[0]);
                    return dictionary2;
                }

                return pairingPanel.SelectedMap;
            }
        }


        /// <summary>
        /// After user-device pairing, the connecting step is shown as wizard step 4. The pairing
        /// panel stays in Controls behind it.
        /// </summary>
        protected override void pairingPanel_WizzardStepNext(object sender, EventArgs e)
        {
            panConnect = new panelConnectingStep(ride, wizzardNavigation, GetActualMap());
            this.Controls.Add(panConnect);
            panConnect.Dock = System.Windows.Forms.DockStyle.Fill;

            panConnect.WizzardStepBack += new EventHandler(this.panConnect_WizzardStepBack);
            panConnect.WizzardStepNext += new EventHandler(this.panConnect_WizzardStepNext);
            panConnect.WizzardEnd += new EventHandler(this.WizzardEndAction);
            panConnect.OnConnect += new EventHandler(this.panConnect_OnConnect);

            wizzardNavigation.WizzardSteps[4].StepActive = true;

            panConnect.Activate();
            panConnect.BringToFront(); 
        }

        /// <summary>
        /// Builds the local training with the race flag, using the single user-device pair or the
        /// pairing map, then starts it. For an InternetRace, each local rider starts at the
        /// distance the server reports for the same user name. If the connecting step reports a
        /// race time, such as 95 s when joining a race underway, the race clock starts at 1:35. The
        /// connecting panel is removed afterwards.
        /// </summary>
        private void panConnect_WizzardStepNext(object sender, EventArgs e)
        {

            Dictionary<Data.User.User, GeneralDevice> actualMap = this.GetActualMap();

            if (base.selectedDevices.Count == 1)
            {
                training = new ProfileTrainingLocal(track, actualMap, !((ride as NetProfileRace) == null),true);
            }
            else
            {
                training = new ProfileTrainingLocal(track, pairingPanel.SelectedMap, !((ride as NetProfileRace) == null),true);
            }


            this.StartTraining();

            // A single-rider Google Earth body is cleared of partner data.
            if ((pnlTraining as TrainingBody.singleGEBody) != null)
            {
                (pnlTraining as TrainingBody.singleGEBody).SetPartnerData(null, null);
            }

            if ((training as Training.Profile.ProfileTraining).ProfileTrainingType == Training.Profile.ProfileTrainingType.InternetRace)
            {
                foreach (Data.User.User u in training.Users)
                {
                    foreach (NetProfileRider npi in ride.Riders)
                    {
                        if (npi.UserName.ToLower().CompareTo(u.UserName.ToLower()) == 0)
                        {
                            ProfileTrainingPosition tpp = (training as Training.Profile.ProfileTraining).GetUserProfilePoint(u);
                            tpp.SetInitDistance(npi.Distance);
                        }
                    }

                }
            }
            if (panConnect.RaceTime > 0)
            {
                if (ride is NetProfileRace)
                {
                    training.RunningTime = TimeSpan.FromSeconds(panConnect.RaceTime);
                }
            }

            if (panConnect != null)
            {
                this.Controls.Remove(panConnect);
                panConnect.Dispose();
                panConnect = null;
            }

        }

        /// <summary>
        /// Returns to the mode selection step through the base handler, then removes and disposes
        /// the connecting panel.
        /// </summary>
        private void panConnect_WizzardStepBack(object sender, EventArgs e)
        {
            pnlModeSelect_WizzardStepBack(null, null);

            if (panConnect != null)
            {
                this.Controls.Remove(panConnect);
                panConnect.Dispose();
                panConnect = null;
            }

        }

        /// <summary>
        /// While the connecting step exists, its race time is returned. Afterwards the training
        /// clock is returned, in seconds.
        /// </summary>
        public double RaceTime
        {
            get 
            { 
                if (panConnect!=null) 
                {
                    return panConnect.RaceTime;
                }
                else 
                {
                    return training.RunningTime.TotalSeconds;
                }
            }
        }

        public NetProfileRide Ride
        {
            get { return ride; }
        }



        /// <summary>
        /// For one device, the rider's gear is set to the one nearest the track's recommended
        /// initial ratio for the rider's weight and wheel size, and the network single-rider body
        /// is created and watched for settings changes. Otherwise the base body is used.
        /// </summary>
        protected override void CreateBody()
        {
            if (training.Devices.Length == 1)
            {
                double recomandedInit = (training as Training.Profile.ProfileTraining).Track.GetRecomandedInitialGearRatio((double)training.Users[0].Weight, training.Users[0].Bikes.SelectedProfile.WheelSize);
                training.Users[0].Bikes.SelectedProfile.GearToNerestGearIndex(recomandedInit);
                pnlTraining = new netSinglePanel(ride, google, this);
                ((ITrainingBodyContent)pnlTraining).SettingsChanged += new EventHandler(this.NetProfileTrainingPanel_SettingsChanged);
            }
            else
            {
                base.CreateBody();
            }
        }

        /// <summary>
        /// Applies changed local settings. The camera is created only if the local setting and the
        /// ride both allow it, and released if the local setting turns off. Voice connects when
        /// enabled locally, the ride's channel differs and the channel is above zero. It
        /// disconnects when voice is disabled locally.
        /// </summary>
        private void NetProfileTrainingPanel_SettingsChanged(object sender, EventArgs e)
        {
            if ((videoCapture == null) && (SingleProfileTrainingSettings.Default.OnLineCamera) && (ride.VideoEnabled))
            {
                videoCapture = new VideoCapture();
            }
            if ((videoCapture != null) && (!SingleProfileTrainingSettings.Default.OnLineCamera))
            {
                videoCapture.Dispose();
                videoCapture = null;
            }

            if ((soundClient != null) && (SingleProfileTrainingSettings.Default.OnLineSound) && (soundClient.ChannelID != ride.SoundChannel) && (ride.SoundChannel > 0))
            {
                soundClient.ConnectToServer(ride.SoundChannel);
            }
            if ((soundClient.Connected) && (!SingleProfileTrainingSettings.Default.OnLineSound))
            {
                soundClient.Disconnect();
            }
        }

        /// <summary>
        /// Releases the camera, disconnects voice and disposes the map user list before the base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (videoCapture != null)
            {
                videoCapture.Dispose();
                videoCapture = null;
            }
            if (soundClient.Connected)
            {
                soundClient.Disconnect();
            }
            if (netList != null)
            {
                netList.Dispose();
                netList = null;
            }

            base.Dispose(disposing);
        }

        

        /// <summary>
        /// Wait dialog shown on another thread while the disconnect operation runs.
        /// </summary>
        private RENVEVIADialogWait dialogDisconnect;

        /// <summary>
        /// If no connection was made, the base exit runs at once. Otherwise the timer is stopped
        /// first so no refresh starts during the disconnect.
        /// </summary>
        protected override void CallExit()
        {
            if (tmrNetRefresh == null)
            {
                base.CallExit();
                return;
            }
            tmrNetRefresh.Enabled = false;
            tmrNetRefresh.Dispose();
            tmrNetRefresh = null;

            // Without a certificated network connection, the exit proceeds without notifying the
            // server.
            if (!Program.NetControl.Certificated)
            {
                base.CallExit();
                return;
            }

            // Disables the main form and shows a wait dialog with texts for training or race. It
            // then queues a disconnect that carries the final local snapshot. The base exit is
            // deferred to operationDisconnect_Finished.
            Program.MainForm.Enabled = false;
            if (ride as NetProfileTraining != null)
            {
                dialogDisconnect = RENVEVIADialogWait.ShowInDifferentThread(Resource.DisconnectProgressTrainingTitle, Resource.DisconnectProgressTrainingText, Resource.DisconnectProgressTrainingHelp);
            }
            else
            {
                dialogDisconnect = RENVEVIADialogWait.ShowInDifferentThread(Resource.DisconnectProgressRaceTitle, Resource.DisconnectProgressRaceText, Resource.DisconnectProgressRaceHelp);
            }

            operationDisconnect = new NetDisconnectFromRide(GetLocalRideData());
            operationDisconnect.Finished += new NetOperationAction(this.operationDisconnect_Finished);
            Program.NetControl.Operations.Add(operationDisconnect);
        }

        /// <summary>
        /// Runs whether the disconnect succeeded or not. It re-enables the form, closes the wait
        /// dialog and completes the exit.
        /// </summary>
        private void operationDisconnect_Finished(NetOperation op)
        {
            Program.MainForm.Enabled = true;
            RENVEVIADialogWait.DisposeInDifferentThread(dialogDisconnect);
            base.CallExit();
            operationDisconnect = null;
        }


        /// <summary>
        /// For one device, the selected user's bike profile and user are assigned to the device
        /// when it supports those interfaces. The flow then goes to the connecting step (step 3)
        /// or, if calibration is on, to the calibration panel. For several devices, the pairing
        /// panel is created once and refilled with the current devices and users each time.
        /// </summary>
        protected override void usrSelectPanel_WizzardStepNext(object sender, EventArgs e)
        {
            if (base.selectedDevices.Count == 1)
            {
                Device.IDeviceBikeProfiled idbp = selectedDevices[0] as Device.IDeviceBikeProfiled;
                if (idbp != null)
                {
                    idbp.BikeProfile = this.usrSelectPanel.SelectedUsers[0].Bikes.SelectedProfile;
                }
                Device.IDeviceUserProfiled idup = selectedDevices[0] as Device.IDeviceUserProfiled;
                if (idup != null)
                {
                    idup.User = usrSelectPanel.SelectedUsers[0];
                }

                if (((ProfileTrainingWizzardHeader)this.wizzardNavigation).CalibrationStep == false)
                {
                    panConnect = new panelConnectingStep(ride,wizzardNavigation, GetActualMap());
                    this.Controls.Add(panConnect);
                    panConnect.Dock = System.Windows.Forms.DockStyle.Fill;

                    panConnect.WizzardStepBack += new EventHandler(this.panConnect_WizzardStepBack);
                    panConnect.WizzardStepNext += new EventHandler(this.panConnect_WizzardStepNext);
                    panConnect.WizzardEnd += new EventHandler(this.WizzardEndAction);
                    panConnect.OnConnect += new EventHandler(this.panConnect_OnConnect);

                    wizzardNavigation.WizzardSteps[3].StepActive = true;

                    panConnect.Activate();
                    panConnect.BringToFront();
                }
                else
                {
                    // The calibration panel is created once and reused when the user comes back to
                    // this step.
                    if (pnlCalib == null)
                    {
                        // Calibration assumes the first selected device is a TalroDorDevice; the
                        // cast throws otherwise.
                        pnlCalib = new CalibrationChoise(wizzardNavigation, (TalroDorDevice)this.devTalroDorSelectPanel.SelectedDevices[0]);
                        this.Controls.Add(pnlCalib);
                        pnlCalib.Dock = System.Windows.Forms.DockStyle.Fill;
                        pnlCalib.WizzardStepBack += new EventHandler(this.pnlCalib_WizzardStepBack);
                        pnlCalib.WizzardStepNext += new EventHandler(this.pnlCalib_WizzardStepNext);
                        pnlCalib.WizzardEnd += new EventHandler(this.WizzardEndAction);

                    }

                    wizzardNavigation.WizzardSteps[3].StepActive = true;
                    pnlCalib.Activate();
                    pnlCalib.BringToFront();
                }
            }
            else
            {

                if (pairingPanel == null)
                {
                    pairingPanel = new UserDevicePairingControl(wizzardNavigation);
                    this.Controls.Add(pairingPanel);
                    pairingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                    pairingPanel.WizzardStepBack += new EventHandler(this.pairingPanel_WizzardStepBack);
                    pairingPanel.WizzardStepNext += new EventHandler(this.pairingPanel_WizzardStepNext);

                    pairingPanel.WizzardEnd += new EventHandler(this.WizzardEndAction);
                    
                }

                wizzardNavigation.WizzardSteps[3].StepActive = true;
                pairingPanel.ShowData(base.selectedDevices.ToArray(), this.usrSelectPanel.SelectedUsers);
                pairingPanel.Activate();
                pairingPanel.BringToFront();
            }
        }

        /// <summary>
        /// Going back past device selection ends the wizard.
        /// </summary>
        protected override void CallStepBeforeDevSel()
        {
            WizzardEndAction(null, null);
        }

    }
}
