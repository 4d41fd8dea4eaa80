/*
 * Runs one trainer and its sensors over a single ANT USB stick, with an optional BLE path through
 * BLEManager. ANT callback threads only queue responses; a one-second WinForms timer drains those
 * queues on the UI thread, then runs a round-robin search that opens at most one channel per tick
 * (resistance unit, cadence, hub, heart rate) and closes any channel silent for over 20 seconds.
 * Decoded pages fill the watts, speed, cadence and heart-rate fields of the base class, and
 * SendData answers with an encrypted control page or a burst command chosen by ControlMode. A 20
 * ms timer broadcasts status pages on a master channel and turns button pages from it into
 * ButtonClick events. SetUp, reached through Connect or the stick-taking constructor, must assign
 * the channels before any search or send.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Data.User;
using ANT_Managed_Library;
using Device.BLE;

namespace Device.TalroDor
{
    public class TalroDorDevice : GeneralDevice, IDeviceSlopePredict, IDevicePositionMonitor, IDevicePausable, IDeviceBikeProfiled, IDeviceStatusMonitor, IDeviceSpeedFlagControl
    {
        const ushort WF_ANT_RESPONSE_PAGE_ID = 0xF0;
        const ushort WF_ANT_RESPONSE_FLAG = 0x80;
        /// <summary>
        /// Seconds reported by TimePredict: the IC400 type gets 3, every other type gets 5.
        /// </summary>
        const int PREDICT_SLOPE_TIME_IC = 3;
        const int PREDICT_SLOPE_TIME_PB = 5;
        /// <summary>
        /// About 17.78; SetSpeed clamps speed to this value, so it shares the units of the base
        /// speed field.
        /// </summary>
        const double MAX_SPEED = 100.0 / 5.625;
        const double MAX_SPEED_STEP = 1;

        /// <summary>
        /// Static, so every instance shares one command sequence. StartRUSearch resets it to 0, and
        /// each burst command raises it, wrapping from 255 back to 0.
        /// </summary>
        private static byte ucCommandSequenceTx = 1;

        const byte CHANNEL_TYPE_INVALID = 0x02;

        /// <summary>
        /// Equal in value to RU_DEVICETYPE_IC (0x18 is 24), so SetExcludeFindList writes the same
        /// device type for RU_CRU profiles as for the others.
        /// </summary>
        const byte RU_DEVICETYPE_POWERBEAM = 0x18;
        const byte RU_DEVICETYPE_IC = 24;
        /// <summary>
        /// Serves as the network number in assignChannel and as the channel number in
        /// requestMessage; the resistance-unit channel is channel 0 in SetUp.
        /// </summary>
        const byte RU_ANT_CHANNEL = 0;
        const byte RU_RADIOFREQ = 53;
        const byte SENSORS_RADIOFREQ = 57;
        /// <summary>
        /// StartCadenceSearch picks this type with period 8102, or the combo type with
        /// COMBOCADENCE_PERIOD, depending on ComboCadence.
        /// </summary>
        const byte CADENCE_DEVICE_TYPE = 122;
        const byte COMBOCADENCE_DEVICE_TYPE = 121;
        const ushort COMBOCADENCE_PERIOD = 8086;
        const byte HRM_DEVICE_TYPE = 120;
        const byte HUB_DEVICE_TYPE = 0x08;
        /// <summary>
        /// Used as the search timeout of the part pinned by SetPreferedFindingPart and as the
        /// low-priority search timeout of every search.
        /// </summary>
        const byte FIND_TIMEOUT = 20;

        const double SPEED_BALANCEDTIME = 5.0;
        const double IC_VIRTUAL_CIRCUMFERENCE = 1.8;
        /// <summary>
        /// HRM_Input drops the heart rate to 0 when the beat event counter has not changed for more
        /// than this many seconds.
        /// </summary>
        const int INCREMENT_TIMEOUT = 5;//Secs

        /// <summary>
        /// The bike profile supplies gear ratio, gear index and gear count; while it is null those
        /// members fall back to gearIndex, a ratio of 1 and a count of 1.
        /// </summary>
        public BikeProfile BikeProfile
        {
            get
            {
                return bike;
            }
            set
            {
                bike = value;
            }
        }
        #region KICKR_PART
        /// <summary>
        /// Sequence byte of the last 0x10 remote page; Joule_INPUT drops a page whose byte 3
        /// repeats it, so a very first page carrying 0xFF is also dropped.
        /// </summary>
        byte lastRemControlPacID = 0xFF;

        BLEManager BleManager;
        /// <summary>
        /// These three flags route heart rate, cadence and trainer data through BLEManager devices
        /// instead of the ANT channels.
        /// </summary>
        bool bleHrm = false;
        bool bleCad = false;
        bool bleTrainer = false;
        /// <summary>
        /// True only when the BLE trainer path is on and BLEManager holds a power-beam device.
        /// </summary>
        public bool BLE_PowerBeam
        {
            get
            {
                if (!bleTrainer) return false;
                if (BleManager == null || BleManager.PowerBeamDevice == null) return false;
                return true;
            }
        }
        /// <summary>
        /// Accumulated value from the last averaged KICKR power page, kept with lstID to compute
        /// average watts over several events.
        /// </summary>
        int lstSum = 0;
        /// <summary>
        /// Set by KICKR_Input when the trainer acknowledges sim mode; while false, trainerSetGrade
        /// re-sends sim mode every 20 seconds, and trainerSetErgMode clears it.
        /// </summary>
        bool simSetSuccess = false;

        /// <summary>
        /// A BLE cadence source wins, then the cadence profile's own setting, then comboCad, which
        /// StartCadenceSearch flips on every search.
        /// </summary>
        public bool ComboCadence
        {
            get
            {
                if (bleCad) return true;
                if (cadProfile != null) return cadProfile.ComboCadence;
                return comboCad;
            }
        }


        public override event DeviceAction CalibrationFail;
        public override event DeviceAction CalibrationPass;
        public override event DeviceAction CalibrationProgress;
        public override event DeviceAction DeviceConnected;
        public override event DeviceAction DeviceDataReceive;
        public override event DeviceAction DeviceDisconnected;
        public override event DeviceAction DeviceStartConnecting;
        public override event DeviceButtonAction ButtonClick;
        public event DeviceAction HeartRateSensorDisconnected;
        public event DeviceAction HeartRateSensorConnected;
        public event DeviceAction HeartRateSensorDataReceive;
        public event DeviceAction HeartRateSensorStartConnecting;
        public event DeviceAction CadenceSensorDisconnected;
        public event DeviceAction CadenceSensorConnected;
        public event DeviceAction CadenceSensorDataReceive;
        public event DeviceAction CadenceSensorStartConnecting;
        public event DeviceAction ResistanceUnitDisconnected;
        public event DeviceAction ResistanceUnitConnected;
        public event DeviceAction ResistanceUnitDataReceive;
        public event DeviceAction ResistanceUnitStartConnecting;
        public event DeviceAction JouleDisconnected;
        public event DeviceAction JouleConnected;
        public event DeviceAction JouleDataReceive;
        public event DeviceAction JouleStartConnecting;
        public event DeviceAction HubDisconnected;
        public event DeviceAction HubConnected;
        public event DeviceAction HubDataReceive;
        public event DeviceAction HubStartConnecting;
        public event DeviceAction AntStickRemoved;
        public event DeviceAction AntStickConnected;

        /// <summary>
        /// Created once in BLE_Trainer so the same delegate instance is added and later removed
        /// from the BLE power devices.
        /// </summary>
        public EventHandler bleDataHanderPower;

        internal ANT_Managed_Library.ANT_Device _RawDevice
        {
            get { return device; }
        }

        /// <summary>
        /// Gets or sets BLE manager.
        /// </summary>
        /// <value>The BLE_ manager.</value>
        public BLEManager BLE_Manager
        {
            // Hooking the new manager's remote control forwards its buttons through ButtonClick;
            // assigning the same manager again returns early so the handler is not added twice.
            get { return BleManager; }
            set
            {
                if (this.BleManager == value)
                    return;
                this.BleManager = value;
                if (BleManager != null && BleManager.RemoteControlDevice != null)
                    BleManager.RemoteControlDevice.ButtonClick += new DeviceButtonAction(RemoteControlBLEClick);
            }
        }

        /// <summary>
        /// Re-raises the BLE remote's button with this object as sender, so listeners see one
        /// source for ANT and BLE buttons.
        /// </summary>
        void RemoteControlBLEClick(GeneralDevice dev, DeviceButton button)
        {
            if (ButtonClick != null)
                ButtonClick(this, button);
        }

        /// <summary>
        /// Only a flag; HRM_status and HeartRate read BLEManager.HeartRateDevice while it is set.
        /// </summary>
        public bool BLE_HeartRate
        {
            get
            {
                return bleHrm;
            }
            set
            {
                bleHrm = value;
            }
        }

        public bool BLE_Trainer
        {
            get
            {
                return bleTrainer;
            }
            set
            {
                // BleManager is dereferenced below without a null check, so BLE_Manager has to be
                // assigned before this flag changes. Only devices present at the moment of the
                // switch are hooked or unhooked.
                if (bleTrainer == value)
                    return;
                if (bleDataHanderPower == null)
                    bleDataHanderPower = new EventHandler(BleDataRecieve);
                bleTrainer = value;
                if (!bleTrainer) {
                    if (BleManager.PowerDevice != null) BleManager.PowerDevice.onDataRecieved -= bleDataHanderPower;
                    if (BleManager.PowerBeamDevice != null) BleManager.PowerBeamDevice.onDataRecieve -= bleDataHanderPower;
                }
                else {
                    if (BleManager.PowerDevice != null) BleManager.PowerDevice.onDataRecieved += bleDataHanderPower;
                    if (BleManager.PowerBeamDevice != null) BleManager.PowerBeamDevice.onDataRecieve += bleDataHanderPower;
                }
            }
        }

        /// <summary>
        /// Runs on each BLE power data event. The power-beam device is prepared first (IC400 mode
        /// read once, current gear ratio, gear check); in free mode speed and watts are copied
        /// straight from the power device, while other modes leave speed to SetSpeed.
        /// DeviceDataReceive is raised in every case.
        /// </summary>
        void BleDataRecieve(object o, EventArgs e)
        {
            if (BleManager != null && BleManager.PowerBeamDevice != null)
            {
                if (!BleManager.PowerBeamDevice.IC400ModeKnown)
                    BleManager.PowerBeamDevice.ReadIC400Mode();
                if (bike != null)
                    BleManager.PowerBeamDevice.GearRatio = bike.ActualGear.Ratio;
                BleManager.PowerBeamDevice.MakeGearCheck();
            }
            if (mode == ControlModeType.None)
            {
                if (BleManager.PowerDevice != null)
                    speed = (float)(BleManager.PowerDevice.Speed * 2.1 * 2.0);
                if (BleManager.PowerBeamDevice != null)
                    BleManager.PowerBeamDevice.trainerSetCalibrationMode();
                // Without a BLE power device the watts fall back to 0.
                if (BleManager == null || BleManager.PowerDevice == null)
                    realWat = 0;
                else
                    realWat = (int)BleManager.PowerDevice.Power;
            }
            if (DeviceDataReceive != null)
                DeviceDataReceive(this);
        }
        #endregion KICKR_PART

        /// <summary>
        /// Only a flag; CAD_status and Cadence read BLEManager.ComboDevice while it is set.
        /// </summary>
        public bool BLE_Cadence
        {
            get
            {
                return bleCad;
            }
            set
            {
                bleCad = value;
            }
        }

        #region JOULE
        /// <summary>
        /// Maps one to one between JouleStatusType and DeviceMonitorStatus; unknown values become
        /// none. tmrJouleSend_Tick turns the stored status into the status byte of the
        /// program-control page.
        /// </summary>
        public DeviceMonitorStatus MonitorStatus
        {
            get
            {
                switch (joulestatus)
                {
                    case JouleStatusType.ride:
                        return DeviceMonitorStatus.status_Ride;
                    case JouleStatusType.none:
                        return DeviceMonitorStatus.status_None;
                    case JouleStatusType.beforeride:
                        return DeviceMonitorStatus.status_BeforeRide;
                    case JouleStatusType.afterride:
                        return DeviceMonitorStatus.status_AfterRide;
                    default:
                        return DeviceMonitorStatus.status_None;
                }
            }
            set
            {
                switch (value)
                {
                    case DeviceMonitorStatus.status_AfterRide:
                        joulestatus = JouleStatusType.afterride;
                        break;
                    case DeviceMonitorStatus.status_BeforeRide:
                        joulestatus = JouleStatusType.beforeride;
                        break;
                    case DeviceMonitorStatus.status_None:
                        joulestatus = JouleStatusType.none;
                        break;
                    case DeviceMonitorStatus.status_Ride:
                        joulestatus = JouleStatusType.ride;
                        break;
                    default:
                        joulestatus = JouleStatusType.none;
                        break;
                }
            }
        }


        public TalroDorDeviceProfile JouleProfile
        {
            get { return jouleProfile; }
        }

        #endregion JOULE

        public override ManufacturerType ManufacturerType
        {
            get { return ManufacturerType.TalroDor; }
        }

        /// <summary>
        /// Setting the slope recomputes speed at once, though SetSpeed itself does nothing more
        /// than once per second.
        /// </summary>
        public override float Slope
        {
            get
            {
                return base.Slope;
            }
            set
            {
                base.Slope = value;
                SetSpeed();
            }
        }

        #region PROTECTED VARS

        /// <summary>
        /// Set by SetUp when the stick rejects the low-priority search timeout on the
        /// resistance-unit channel; UnCompatibleUSBStick reports it.
        /// </summary>
        protected bool stickBad = false;
        /// <summary>
        /// 0 until a channel ID reply on channel 2 fills it. It keys the hub decryption, and
        /// SendData copies it high byte first into bytes 5 and 6 of every IC400 control page.
        /// </summary>
        protected ushort hubID = 0;

        #region JOULE VARS
        protected JouleStatusType joulestatus = JouleStatusType.none;
        #endregion JOULE VARS

        #endregion PROTECTED VARS

        #region PRIVATE VARS

        /// <summary>
        /// Speed decoded from resistance-unit pages (hundredths turned into units); SendData uses
        /// it for the dynamic watt target on descents.
        /// </summary>
        double speedRU = 0;
        /// <summary>
        /// Stored by SetPredictedSlope; SendData's slope page prefers it over the current slope
        /// unless the current slope is negative.
        /// </summary>
        double predictedSlope = 0;


        /// <summary>
        /// SetUp loads these into network slots 0 and 1; the resistance unit and hub use slot 0,
        /// cadence, heart rate and the master channel use slot 1, and a KICKR search moves the
        /// resistance unit to slot 1.
        /// </summary>
        private readonly byte[] BRINEDEX_NETWORK_KEY_RU = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        private readonly byte[] BRINEDEX_NETWORK_KEY_SENSORS = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        ANT_Managed_Library.ANT_Device device = null;
        /// <summary>
        /// A stick handed in by the internal constructor; SetUp adopts it instead of opening a new
        /// one, then clears it so it is used once.
        /// </summary>
        ANT_Managed_Library.ANT_Device deviceStartUp = null;

        /// <summary>
        /// Fixed channel numbers from SetUp: 0 resistance unit, 1 cadence, 2 hub, 3 heart rate, 4
        /// master; DeviceResponse_Save and the requestMessage calls depend on this numbering.
        /// </summary>
        ANT_Managed_Library.ANT_Channel channelRU = null;
        ANT_Managed_Library.ANT_Channel channelCad = null;
        ANT_Managed_Library.ANT_Channel channelHrm = null;
        ANT_Managed_Library.ANT_Channel channelHUB = null;
        ANT_Managed_Library.ANT_Channel channelJoule = null;
        ANT_Managed_Library.dChannelResponseHandler handlerJoule;

        /// <summary>
        /// Kept as fields so SetUp's failure path and Dispose can remove the same delegate
        /// instances they added.
        /// </summary>
        ANT_Managed_Library.dChannelResponseHandler handlerRU;
        ANT_Managed_Library.dChannelResponseHandler handlerCad;
        ANT_Managed_Library.dChannelResponseHandler handlerHRM;
        ANT_Managed_Library.dChannelResponseHandler handlerHUB;

        ANT_Managed_Library.ANT_Device.dDeviceResponseHandler handlerDevice;

        /// <summary>
        /// A WinForms timer, so its ticks, and all queued response handling, run on the UI thread.
        /// </summary>
        Timer tmrConCheck = new Timer();

        bool InfoLoaded = false;

        /// <summary>
        /// Slot the round-robin search tries next: 0 resistance unit, 1 cadence, 2 hub, 3 heart
        /// rate, matching the DevicePartType values.
        /// </summary>
        int conSorter = 0;

        /// <summary>
        /// Guards against re-entry: SetUp calls tmrConCheck_Tick directly, and while the flag is
        /// set the nested call only drains the response queues.
        /// </summary>
        bool tmrLock = false;

        #region JOULE VARS
        /// <summary>
        /// Ticks every 20 ms, but tmrJouleSend_Tick sends at most one page per 250 ms.
        /// </summary>
        Timer tmrJouleSend = new Timer();

        /// <summary>
        /// -1 means no preference; any other value pins conSorter to that part and raises its
        /// search timeout to FIND_TIMEOUT.
        /// </summary>
        int preferedDeviceType = -1;

        double jouleDist = 0;
        double jouleTime = 0;
        double jouleAlt = 0;
        bool joulePaused = false;

        /// <summary>
        /// 4 while an exclude list is loaded, 1 without. Searches wait more than priorityTimeout +
        /// 1 seconds between starts; resistance unit and hub search with priorityTimeout + 1,
        /// cadence and heart rate with priorityTimeout.
        /// </summary>
        byte priorityTimeout = 4;


        DateTime conLast = DateTime.MinValue;

        BikeProfile bike = null;

        #endregion JOULE VARS

        /// <summary>
        /// Flipped by every cadence search, so without a profile or BLE source successive searches
        /// alternate between the two cadence device types and periods.
        /// </summary>
        bool comboCad = true;
        /// <summary>
        /// ANT callbacks append here under a lock from their own threads; tmrConCheck_Tick swaps
        /// each list out and handles the copies on the UI thread.
        /// </summary>
        private List<ANT_Response> invokingDevice = new List<ANT_Response>();
        private List<ANT_Response> invokingRU = new List<ANT_Response>();
        private List<ANT_Response> invokingCAD = new List<ANT_Response>();
        private List<ANT_Response> invokingHRM = new List<ANT_Response>();
        private List<ANT_Response> invokingJoule = new List<ANT_Response>();
        private List<ANT_Response> invokingHUB = new List<ANT_Response>();

        #region STATUS VARS
        /// <summary>
        /// An ID of 0 means unknown: searches then use a wildcard ID, and each data page asks for
        /// the channel ID until DeviceResponse_Save fills it in.
        /// </summary>
        ushort jouleID;
        CONNECTION_STATUS joule_status = CONNECTION_STATUS.Disconnected;
        ushort devID;
        Device_Type devType = new Device_Type();
        ushort cadID;
        ushort hrmID;

        CONNECTION_STATUS ru_status = CONNECTION_STATUS.Disconnected;
        CONNECTION_STATUS hrm_status = CONNECTION_STATUS.Disconnected;
        CONNECTION_STATUS cad_status = CONNECTION_STATUS.Disconnected;
        CONNECTION_STATUS hub_status = CONNECTION_STATUS.Disconnected;

        Modes dev_mode;
        /// <summary>
        /// True from Calibrate until a pass, fail or StornoCalibration; SendData sends the
        /// calibration command while it is set.
        /// </summary>
        bool calibrating;
        bool calibrated = false;

        /// <summary>
        /// On the ANT path it turns true only after a roll-down page reports one of the speed
        /// phases; pass and fail codes before that only raise CalibrationProgress.
        /// </summary>
        bool calibrationInited = false;
        #endregion STATUS VARS

        ANT_ReferenceLibrary.ChannelType channelType = ANT_ReferenceLibrary.ChannelType.BASE_Slave_Receive_0x00;
        ANT_ReferenceLibrary.ChannelType channelJouleType = ANT_ReferenceLibrary.ChannelType.BASE_Master_Transmit_0x10;

        /// <summary>
        /// Roll time from status page 2, in milliseconds.
        /// </summary>
        TimeSpan rollTime = TimeSpan.Zero;

        /// <summary>
        /// -1 until the first KICKR power page sets the baseline event counter.
        /// </summary>
        int lstID = -1;

        int lstCadVal = 0;
        int lstCadTime = 0;
        /// <summary>
        /// The first cadence page only stores its values; a rate needs two samples.
        /// </summary>
        bool cadFirst = true;

        /// <summary>
        /// dtIn counts resistance-unit pages and dtSend marks the page of the last send, so
        /// SendData runs on every second incoming page.
        /// </summary>
        byte dtIn = 0;
        byte dtSend = 0;
        /// <summary>
        /// Sequence byte of outgoing control pages: it runs 1 to 255 and skips 0 when it wraps.
        /// </summary>
        byte OutCntr = 0;
        /// <summary>
        /// Starts at 999 so the first search for any ID sets the pairing bit; repeated searches for
        /// the same ID flip findPairing each time.
        /// </summary>
        ushort lstDevID = 999;
        bool findPairing = true;

        bool bAway = false;
        bool bHome = false;
        bool bSpdUp = false;
        bool bSpdDown = false;
        /// <summary>
        /// Fields decoded from status page 2: home, away and speed-change bits, and a 12-bit beam
        /// position.
        /// </summary>
        int beamPos = 0;

        CALIBRATION_STATUS calibStat = CALIBRATION_STATUS.NONE;
        int rollSpd = 0;

        /// <summary>
        /// Set when code closes a channel; data pages arriving later are ignored until the next
        /// search clears the flag, so a closing channel cannot flip its status back to Connected.
        /// </summary>
        bool ru_disconnected = false;
        bool hrm_disconnected = false;
        bool cad_disconnected = false;
        bool hub_disconnected = false;

        /// <summary>
        /// Timestamps of the last data per channel; tmrConCheck_Tick closes a channel whose last
        /// input is over 20 seconds old.
        /// </summary>
        DateTime ruLastInput = DateTime.MinValue;
        DateTime cadLastInput = DateTime.MinValue;
        DateTime hrmLastInput = DateTime.MinValue;
        DateTime hubLastInput = DateTime.MinValue;

        /// <summary>
        /// SetUp refuses another attempt within 10 seconds of the previous one.
        /// </summary>
        DateTime lastConnect = DateTime.MinValue;

        int lstHrmEvent = int.MinValue;

        /// <summary>
        /// Time the heart-rate event counter last changed; a gap over INCREMENT_TIMEOUT zeroes the
        /// heart rate.
        /// </summary>
        DateTime tm_hrmLastIncrement = DateTime.MinValue;

        /// <summary>
        /// Flipped by every resistance-unit search, so without a profile searches alternate between
        /// the KICKR setup (network 1, sensor frequency) and the resistance-unit setup.
        /// </summary>
        bool antKickr = true;

        /// <summary>
        /// Time of the last averaged KICKR power; after 5 seconds without one the watts drop to 0.
        /// </summary>
        DateTime tm_watLastIncrement = DateTime.MinValue;

        DateTime lastSimSet = DateTime.MinValue;
        DateTime lastSpeedSet = DateTime.MinValue;

        bool jouleEnabled = true;
        bool hrmEnabled = true;
        bool cadEnabled = true;

        /// <summary>
        /// Starts above 2 so the first KICKR page sends commands at once; after that KICKR_Input
        /// sends them on every third power page.
        /// </summary>
        ushort kckrCounter = 10;
        /// <summary>
        /// After Dispose drops tmrJouleSend, the still-running timer sends this many more
        /// program-control pages before it disposes itself.
        /// </summary>
        int DiposeTimer = 10;

        EventHandler bleCalibrateHandler = null;
        #endregion PRIVATE VARS
        DateTime tmCadChange = DateTime.MinValue;

        DateTime jouleLastSend = DateTime.MinValue;
        DateTime jouleLastInput = DateTime.MinValue;

        #region CONSTRUCTORS

        /// <summary>
        /// Raised before each rotating page; 255 wraps to 0, so at the wrap 255 % 3 and 0 % 3 both
        /// give a program-control page twice in a row.
        /// </summary>
        byte joulePacketID = 1;
        /// <summary>
        /// 0 runs the three-page rotation; a 0x46 page sets 1, which sends page 0x50, then 2 sends
        /// page 0x51 and returns to 0.
        /// </summary>
        int jouleStage = 0;
        TalroDorDeviceProfile jouleProfile = null;
        TalroDorDeviceProfile hrmProfile = null;
        TalroDorDeviceProfile cadProfile = null;
        TalroDorDeviceProfile ruProfile = null;

        /// <summary>
        /// Counts failed channel operations; any successful open resets it, and at 5
        /// tmrConCheck_Tick shuts the stick down and reports it removed.
        /// </summary>
        int antStickErr = 0;

        #endregion CONSTRUCTORS

        /// <summary>
        /// Starts the check timer at one second so the first tick runs SetUp, which adopts stDev
        /// because device is still null and lastConnect is MinValue.
        /// </summary>
        internal TalroDorDevice(ANT_Managed_Library.ANT_Device stDev)
            : this()
        {
            deviceStartUp = stDev;
            tmrConCheck.Interval = 1000;
            tmrConCheck.Enabled = true;
        }

        /// <summary>
        /// Creates the response delegates once and leaves both timers stopped; Connect or the
        /// internal constructor starts the check timer.
        /// </summary>
        public TalroDorDevice()
            : base()
        {
            handlerDevice = new ANT_Managed_Library.ANT_Device.dDeviceResponseHandler(DeviceResponse);
            handlerCad = new ANT_Managed_Library.dChannelResponseHandler(CAD_response);
            handlerRU = new ANT_Managed_Library.dChannelResponseHandler(RU_response);
            handlerHRM = new ANT_Managed_Library.dChannelResponseHandler(HRM_response);
            handlerJoule = new ANT_Managed_Library.dChannelResponseHandler(Joule_Response);
            handlerHUB = new dChannelResponseHandler(channelHUB_channelResponse);
            tmrConCheck.Tick += new EventHandler(tmrConCheck_Tick);
            tmrConCheck.Enabled = false;

            tmrJouleSend.Interval = 20;
            tmrJouleSend.Tick += new EventHandler(tmrJouleSend_Tick);
            tmrJouleSend.Enabled = false;
        }

        public override ControlModeType ControlMode
        {
            get
            {
                return base.ControlMode;
            }
            set
            {
                // Returning to free mode from any other mode clears ride distance, ride time and
                // the pause flag, so the next ride's pages start from zero.
                if (ControlMode != ControlModeType.None && value == ControlModeType.None)
                {
                    jouleDist = 0;
                    jouleTime = 0;
                    joulePaused = false;
                }
                base.ControlMode = value;
            }
        }

        /// <summary>
        /// Broadcasts on the master channel: normally one of three rotating pages (program control,
        /// bike data, distance and altitude) or the two-page answer to a 0x46 request. Nothing is
        /// sent until the channel has been opened, or while JouleEnabled is false.
        /// </summary>
        void tmrJouleSend_Tick(object sender, EventArgs e)
        {

            if (joule_status == CONNECTION_STATUS.Disconnected) return;

            if (!jouleEnabled) return;
            try
            {

                TimeSpan ts = DateTime.Now.Subtract(jouleLastSend);
                // The 20 ms tick and this 250 ms gate give about four pages per second.
                if (ts.TotalMilliseconds > 250.0)
                {
                    byte[] data = new byte[8];

                    // After Dispose the branch below sends a program-control page with status byte
                    // 0 on each tick. jouleLastSend is not updated here, so the gate stays open
                    // and the ten pages go out on consecutive ticks.
                    if (tmrJouleSend == null)
                    {
                        if (DiposeTimer <= 0)
                        {
                            // Dispose has dropped the field; the ticking timer is the sender.
                            ((Timer)sender).Enabled = false;
                            ((Timer)sender).Dispose();
                            return;
                        }
                        data[0] = 0x01;
                        data[1] = 0xFF;
                        data[2] = 0xFF;
                        data[3] = 0xFF;
                        // Ride time in seconds, low byte then high byte: 1000 s gives 0xE8, 0x03;
                        // values over 65535 lose the upper bits.
                        data[4] = (byte)((int)jouleTime & 0xFF);
                        data[5] = (byte)(((int)jouleTime & 0xFF00) / 256);
                        data[6] = 0xFF;
                        data[7] = 0x00;
                        channelJoule.sendBroadcastData(data);
                        jouleLastInput = DateTime.Now;
                        DiposeTimer--;
                        return;
                    }

                    switch (jouleStage)
                    {
                        case 0:
                            // The packet ID wraps from 255 to 0 and picks the page by remainder: 1
                            // bike data, 2 distance and altitude, 0 program control.
                            if (joulePacketID == 0xFF)
                                joulePacketID = 0x00;
                            else
                                joulePacketID++;
                            switch (joulePacketID % 3)
                            {
                                case 0://Program Control                           
                                    data[0] = 0x01;
                                    data[1] = 0xFF;
                                    data[2] = 0xFF;
                                    data[3] = 0xFF;
                                    data[4] = (byte)((int)jouleTime & 0xFF);
                                    data[5] = (byte)(((int)jouleTime & 0xFF00) / 256);
                                    data[6] = 0xFF;
                                    // Status byte: none 0x00, ride 0x01, paused ride 0x02, after
                                    // ride 0x03, before ride 0x04.
                                    byte st = 0x00;
                                    switch (joulestatus)
                                    {
                                        case JouleStatusType.none:
                                            st = 0x00;
                                            break;
                                        case JouleStatusType.beforeride:
                                            st = 0x04;
                                            break;
                                        case JouleStatusType.afterride:
                                            st = 0x03;
                                            break;
                                        case JouleStatusType.ride:
                                            if (joulePaused)
                                                st = 0x02;
                                            else
                                                st = 0x01;
                                            break;
                                    }
                                    data[7] = st;
                                    break;
                                case 1://Bike Data
                                    data[0] = 0xF2;
                                    data[1] = (byte)Cadence;
                                    data[2] = (byte)(HeartRate);
                                    data[3] = 0xFF;
                                    data[4] = 0xFF;
                                    // Speed in hundredths is 12 bits: byte 5 holds bits 0–7 and
                                    // the high nibble of byte 6 bits 8–11; watts put bits 0–3 in
                                    // the low nibble of byte 6 and bits 4–11 in byte 7. Speed
                                    // 25.37 (2537 = 0x9E9) and 250 W (0xFA) give bytes 0xE9, 0x9A,
                                    // 0x0F.
                                    int speedTrimed = (int)(Speed * 100.0);
                                    data[5] = (byte)(speedTrimed & 0xFF);
                                    data[6] = 0x00;
                                    data[6] = (byte)(((speedTrimed & 0x0F00) * 16) / 256);
                                    data[6] = (byte)(data[6] | (RealWat & 0x000F));
                                    data[7] = (byte)((RealWat & 0x0FF0) >> 4);
                                    break;
                                case 2://RR and Altitude
                                    // Distance in tenths over three little-endian bytes: 12.34
                                    // gives 123, sent as 0x7B, 0x00, 0x00.
                                    int distTrimed = (int)(jouleDist * 10.0) & 0x00FFFFFF;
                                    data[0] = 0xF3;
                                    data[1] = (byte)(distTrimed & 0xFF);
                                    data[2] = (byte)((distTrimed & 0xFF00) / 256);
                                    data[3] = (byte)((distTrimed & 0xFF0000) / 65536);
                                    // Altitude in tenths as a magnitude capped at 524287 (19
                                    // bits): bits 16–18 go to bits 4–6 of byte 6 and bit 7 carries
                                    // the sign. -150.5 gives 1505 = 0x5E1, sent as 0xE1, 0x05,
                                    // 0x80.
                                    int altTrimed = (int)System.Math.Abs(jouleAlt * 10.0) & 0x00FFFFFF;
                                    if (altTrimed > 524287) altTrimed = 524287;
                                    data[4] = (byte)(altTrimed & 0xFF);
                                    data[5] = (byte)((altTrimed & 0xFF00) / 256);
                                    data[6] = 0x00;
                                    data[6] = (byte)((altTrimed & 0x070000) / (256 * 16));
                                    if (jouleAlt < 0.0) data[6] = (byte)(data[6] | 0x80);
                                    data[7] = (byte)0xFF;

                                    break;
                            }
                            break;
                        case 1:
                            // First of the two answer pages; the next 250 ms slot sends page 0x51.
                            data[0] = 0x50;
                            data[1] = 0xFF;
                            data[2] = 0xFF;
                            data[3] = 0xFF;
                            data[4] = 0x09;
                            data[5] = 0x00;
                            data[6] = 0x03;
                            data[7] = 0x00;
                            jouleStage = 2;
                            break;
                        case 2:
                            data[0] = 0x51;
                            data[1] = 0xFF;
                            data[2] = 0xFF;
                            // The ID is packed little-endian into bytes 3 and 4.
                            int clientID = 4210;
                            data[3] = (byte)((int)(clientID) & 0xFF);
                            data[4] = (byte)(((int)(clientID) & 0xFF00) / 256);
                            data[5] = 0xFF;
                            data[6] = 0xFF;
                            data[7] = 0xFF;
                            jouleStage = 0;
                            break;
                    }

                    // Any exception in building or sending goes to Program.ProgramError and the
                    // timer keeps running.
                    channelJoule.sendBroadcastData(data);
                    jouleLastSend = DateTime.Now;
                }
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
            }
        }

        /// <summary>
        /// Runs once when the BLE power-beam calibration ends and unhooks itself. A positive status
        /// is a pass and a negative one a fail; a status of 0 clears calibrating without raising
        /// either event.
        /// </summary>
        void BLECalibrationAction(object o, EventArgs e)
        {
            BleManager.PowerBeamDevice.onCalibrationFinish -= bleCalibrateHandler;
            bleCalibrateHandler = null;
            calibrating = false;
            if (BleManager.PowerBeamDevice.CalibrationStatus > 0)
            {
                calibrated = true;
                if (CalibrationPass != null)
                    CalibrationPass(this);
            }
            if (BleManager.PowerBeamDevice.CalibrationStatus < 0)
            {
                calibrated = false;
                if (CalibrationFail != null)
                    CalibrationFail(this);
            }

        }

        /// <summary>
        /// On the ANT path this only arms the flags: SendData then sends the calibration command
        /// and RU_Input watches roll-down pages for the result. On the BLE path the power-beam
        /// device runs it and BLECalibrationAction reports. It returns the calibrating flag, so an
        /// unfinished earlier calibration also returns true.
        /// </summary>
        public override bool Calibrate()
        {
            if (ru_status == CONNECTION_STATUS.Connected && DeviceType == Device_Type.RENVEVIA_PowerBeam)
            {
                calibrationInited = false;
                calibrating = true;
            }
            if (DeviceStatus == CONNECTION_STATUS.Connected && bleTrainer)
            {
                bleCalibrateHandler = new EventHandler(BLECalibrationAction);
                if (BleManager.PowerBeamDevice != null)
                {
                    BleManager.PowerBeamDevice.onCalibrationFinish += bleCalibrateHandler;
                    BleManager.PowerBeamDevice.Calibrate();
                }
                calibrationInited = false;
                calibrating = true;
            }
            return calibrating;
        }

        public bool ANTStickConnected
        {
            get { return device != null; }
        }

        /// <summary>
        /// Drains the six response queues, then either opens the stick, resets it after five
        /// errors, or advances the round-robin search. Each search start returns at once, so at
        /// most one channel starts searching per tick. The BLE notification refresh at the end runs
        /// only on ticks that do not return early.
        /// </summary>
        void tmrConCheck_Tick(object sender, EventArgs e)
        {
            ANT_Response[] responses;
            // Device responses go first, so a channel ID reply in this batch is stored before this
            // batch's data pages check the IDs.
            lock (invokingDevice)
            {
                responses = invokingDevice.ToArray();
                invokingDevice.Clear();
            }
            foreach (ANT_Response response in responses) DeviceResponse_Save(response);
            lock (invokingRU)
            {
                responses = invokingRU.ToArray();
                invokingRU.Clear();
            }
            foreach (ANT_Response response in responses) RU_response_save(response);
            lock (invokingCAD)
            {
                responses = invokingCAD.ToArray();
                invokingCAD.Clear();
            }
            foreach (ANT_Response response in responses) CAD_response_save(response);
            lock (invokingHRM)
            {
                responses = invokingHRM.ToArray();
                invokingHRM.Clear();
            }
            foreach (ANT_Response response in responses) HRM_response_save(response);
            lock (invokingHUB)
            {
                responses = invokingHUB.ToArray();
                invokingHUB.Clear();
            }
            foreach (ANT_Response response in responses) HUB_response_save(response);
            lock (invokingJoule)
            {
                responses = invokingJoule.ToArray();
                invokingJoule.Clear();
            }
            foreach (ANT_Response response in responses) Joule_Response_save(response);

            // Set while SetUp runs inside this method; SetUp's own nested call then stops here
            // after draining the queues.
            if (tmrLock)
                return;
            tmrLock = true;

            try
            {
                // Without a stick SetUp retries, at most once every 10 seconds.
                if (device == null)
                {
                    SetUp();
                }
                else
                {
                    // After five failed channel operations the stick is shut down and every part
                    // marked Disconnected; the next tick finds device null and calls SetUp again.
                    if (antStickErr >= 5)
                    {
                        try
                        {
                            ANT_Device.shutdownDeviceInstance(ref device);
                        }
                        catch { }
                        device = null;
                        ru_status = CONNECTION_STATUS.Disconnected;
                        cad_status = CONNECTION_STATUS.Disconnected;
                        hrm_status = CONNECTION_STATUS.Disconnected;
                        joule_status = CONNECTION_STATUS.Disconnected;
                        hub_status = CONNECTION_STATUS.Disconnected;
                        antStickErr = 0;

                        if (AntStickRemoved != null)
                            AntStickRemoved(this);
                        return;
                    }

                    // A pinned part keeps the search on one slot, so only that part's search
                    // starts.
                    if (preferedDeviceType != -1)
                        conSorter = preferedDeviceType;


                    #region RU CON SEARCH

                    if (ru_status == CONNECTION_STATUS.Disconnected)
                    {
                        // With priorityTimeout 4 a new search needs more than 5 seconds since the
                        // last one started.
                        if (conSorter == 0 && DateTime.Now.Subtract(conLast).TotalSeconds > priorityTimeout + 1)
                        {
                            StartRUSearch();
                            conSorter++;
                            conLast = DateTime.Now;
                            return;
                        }
                    }
                    else
                    {
                        // A connected or searching part hands its slot to the next one in the same
                        // tick.
                        if (conSorter == 0) conSorter++;
                        TimeSpan spn = DateTime.Now.Subtract(ruLastInput);
                        // A gap below zero or above 40 seconds (clock change or a MinValue
                        // timestamp) counts as fresh input instead of forcing a disconnect.
                        if (spn.TotalSeconds < 0 || spn.TotalSeconds > 40) { ruLastInput = DateTime.Now; spn = TimeSpan.Zero; }
                        // Over 20 seconds without data closes the channel; a later tick searches
                        // for it again.
                        if (spn.TotalSeconds > 20.0) DisconnectRU();
                    }

                    if (cad_status == CONNECTION_STATUS.Disconnected)
                    {
                        if (cadEnabled || preferedDeviceType == 1)
                        {
                            // An RU_CRU resistance-unit profile skips the cadence search and
                            // passes the slot on.
                            if (ruProfile == null || ruProfile.ProfileType != TalroDorDeviceProfileType.RU_CRU)
                            {
                                if (conSorter == 1 && DateTime.Now.Subtract(conLast).TotalSeconds > priorityTimeout + 1)
                                {
                                    StartCadenceSearch();
                                    conSorter++;
                                    conLast = DateTime.Now;
                                    return;
                                }
                            }
                            else if (conSorter == 1) conSorter++;
                        }
                        else if (conSorter == 1) conSorter++;
                    }
                    else
                    {
                        if (conSorter == 1) conSorter++;
                        TimeSpan spn = DateTime.Now.Subtract(cadLastInput);
                        if (spn.TotalSeconds < 0 || spn.TotalSeconds > 40) { cadLastInput = DateTime.Now; spn = TimeSpan.Zero; }
                        if (spn.TotalSeconds > 20.0) DisconnectCadence();
                    }


                    if (hub_status == CONNECTION_STATUS.Disconnected)
                    {
                        // An RU_PowerBeam profile skips the hub search and passes the slot on.
                        if (RUProfile == null || ruProfile.ProfileType != TalroDorDeviceProfileType.RU_PowerBeam)
                        {
                            if (conSorter == 2 && DateTime.Now.Subtract(conLast).TotalSeconds > priorityTimeout + 1)
                            {
                                StartHUBSearch();
                                conSorter++;
                                conLast = DateTime.Now;
                                return;
                            }
                        }
                        else if (conSorter == 2) conSorter++;
                    }
                    else
                    {
                        if (conSorter == 2) conSorter++;
                        TimeSpan spn = DateTime.Now.Subtract(hubLastInput);
                        if (spn.TotalSeconds < 0 || spn.TotalSeconds > 40) { hubLastInput = DateTime.Now; spn = TimeSpan.Zero; }
                        if (spn.TotalSeconds > 20.0) DisconnectHUB();
                    }

                    if (hrm_status == CONNECTION_STATUS.Disconnected)
                    {
                        if (hrmEnabled || preferedDeviceType == 3)
                        {
                            if (conSorter == 3 && DateTime.Now.Subtract(conLast).TotalSeconds > priorityTimeout + 1)
                            {
                                StartHRMSearch();
                                // The heart-rate slot is the last one, so the rotation starts
                                // again at the resistance unit.
                                conSorter = 0;
                                conLast = DateTime.Now;
                                return;
                            }
                        }
                        else if (conSorter == 3) conSorter = 0;

                    }
                    else
                    {
                        if (conSorter == 3) conSorter = 0;
                        TimeSpan spn = DateTime.Now.Subtract(hrmLastInput);
                        if (spn.TotalSeconds < 0 || spn.TotalSeconds > 40) { hrmLastInput = DateTime.Now; spn = TimeSpan.Zero; }
                        if (spn.TotalSeconds > 20.0) DisconnectHeartRate();
                    }
                    #endregion
                }
            }
            catch (System.Exception ee)
            {
                tmrLock = false;
                Program.ProgramError(ee);
            }
            finally { tmrLock = false; }

            // Keeps BLE notifications alive; these calls run only when the code above did not
            // return early.
            if (BleManager != null && bleTrainer)
                if (BleManager.KickerDevice != null)
                    BleManager.KickerDevice.ReFreshNotifiing();
            if (BleManager != null && bleTrainer)
            {
                if (BleManager.PowerBeamDevice != null)
                    BleManager.PowerBeamDevice.ReFreshNotifiing();
            }
            if (BleManager != null)
                if (BleManager.RemoteControlDevice != null)
                    BleManager.RemoteControlDevice.ReFreshNotifiing();
        }

        /// <summary>
        /// Reports every control mode as supported.
        /// </summary>
        public override bool SupportControlMode(ControlModeType mode)
        {
            return true;
        }

        /// <summary>
        /// The first call needs SetUp to succeed before the timer starts. Later calls retry SetUp,
        /// which is throttled and refuses when a stick is already open, and return true whatever it
        /// does.
        /// </summary>
        public override bool Connect()
        {
            if (tmrConCheck.Enabled == false)
            {
                if (!SetUp()) return false;
                tmrConCheck.Interval = 1000;
                tmrConCheck.Enabled = true;
            }
            else
                SetUp();
            return true;
        }

        public bool UnCompatibleUSBStick
        {
            get { return stickBad; }
        }

        /// <summary>
        /// Opens or adopts the stick, subscribes each channel and sets network keys, channel types,
        /// frequencies and periods. Any failed step unhooks everything, shuts the stick down and
        /// leaves device null, so a later tick retries.
        /// </summary>
        private bool SetUp()
        {
            // Returns false when a stick is already open, so Connect's first-call path fails while
            // one is held.
            if (device != null) return false;

            TimeSpan ts = DateTime.Now.Subtract(lastConnect);

            // A negative gap, from a clock set back, is let through.
            if (ts.TotalSeconds < 10 && ts.TotalSeconds >= 0) return false;
            lastConnect = DateTime.Now;

            if (deviceStartUp == null)
            {
                try
                {
                    device = new ANT_Device();
                }
                catch { device = null; return false; }
            }
            else
                device = deviceStartUp;
            deviceStartUp = null;
            device.deviceResponse += handlerDevice;
            // The channel numbers here are the ones DeviceResponse_Save switches on.
            channelRU = device.getChannel(0);
            channelRU.channelResponse += handlerRU;
            channelCad = device.getChannel(1);
            channelCad.channelResponse += handlerCad;
            channelHUB = device.getChannel(2);
            channelHUB.channelResponse += handlerHUB;
            channelHrm = device.getChannel(3);
            channelHrm.channelResponse += handlerHRM;
            // If the stick cannot supply channel 4, the master channel is left null and all of its
            // features are skipped.
            try
            {
                channelJoule = device.getChannel(4);
                channelJoule.channelResponse += handlerJoule;
            }
            catch { channelJoule = null; }


            try
            {
                // The reset clears earlier configuration, and the 500 ms wait gives the stick time
                // before the first command.
                device.ResetSystem();
                System.Threading.Thread.Sleep(500);
                if (!device.setNetworkKey(1, BRINEDEX_NETWORK_KEY_SENSORS, 500)) throw new Exception("Cadence Set Network Key operation failed");
                if (!device.setNetworkKey(0, BRINEDEX_NETWORK_KEY_RU, 500)) throw new Exception("RU Set Network Key operation failed");


                if (!channelRU.assignChannel(channelType, RU_ANT_CHANNEL, 500))
                    throw new Exception("Channel assignment operation failed.");

                // A stick that rejects this call is flagged through UnCompatibleUSBStick, but
                // setup continues.
                stickBad = !channelRU.setLowPrioritySearchTimeout(4, 500);


                // Cadence, heart rate and the master channel use network 1; the resistance unit
                // and hub use network 0.
                if (!channelCad.assignChannel(channelType, 1, 500))
                    throw new Exception("Channel assignment operation failed.");

                if (!channelHrm.assignChannel(channelType, 1, 500))
                    throw new Exception("Channel assignment operation failed.");

                if (!channelHUB.assignChannel(channelType, RU_ANT_CHANNEL, 500))
                    throw new Exception("Channel assignment operation failed.");



                if (channelJoule != null)
                    if (!channelJoule.assignChannel(channelJouleType, 1, 500))
                        throw new Exception("Channel assignment operation failed.");


                if (!channelRU.setChannelFreq(RU_RADIOFREQ, 500u)) throw new Exception("Set RF Frequency operation failed.");
                if (channelJoule != null)
                    if (!channelJoule.setChannelFreq(SENSORS_RADIOFREQ, 500u)) throw new Exception("Set RF Frequency operation failed.");
                if (!channelCad.setChannelFreq(SENSORS_RADIOFREQ, 500)) throw new Exception("Set RF Frequency operation failed.");
                if (!channelHUB.setChannelFreq(RU_RADIOFREQ, 500)) throw new Exception("Set RF Frequency operation failed.");
                if (!channelHrm.setChannelFreq(SENSORS_RADIOFREQ, 500)) throw new Exception("Set RF Frequency operation failed.");


                // Each channel gets its own period; StartCadenceSearch replaces the cadence period
                // depending on ComboCadence.
                if (!channelRU.setChannelPeriod(8182, 500)) throw new Exception("Set Period operation failed.");
                if (!channelCad.setChannelPeriod(8102, 500)) throw new Exception("Set Period operation failed.");
                if (!channelHrm.setChannelPeriod(8070, 500)) throw new Exception("Set Period operation failed.");
                if (channelJoule != null)
                    if (!channelJoule.setChannelPeriod(8192, 500)) throw new Exception("Set Period operation failed.");
                if (!channelHUB.setChannelPeriod(10923, 500)) throw new Exception("Set Period operation failed.");


                // Called from Connect this starts the first search at once; called from inside a
                // tick, tmrLock makes it only drain the queues.
                tmrConCheck_Tick(null, null);

                if (AntStickConnected != null)
                    AntStickConnected(this);
                return true;
            }
            catch
            {
                // Unhooking before shutdown keeps callbacks of the dead stick from reaching this
                // object.
                device.deviceResponse -= handlerDevice;
                channelRU.channelResponse -= handlerRU;
                channelCad.channelResponse -= handlerCad;
                channelHUB.channelResponse -= handlerHUB;
                channelHrm.channelResponse -= handlerHRM;
                if (channelJoule != null)
                    channelJoule.channelResponse -= handlerJoule;
                try
                {
                    ANT_Device.shutdownDeviceInstance(ref device);
                }
                catch { }
                device = null;
                return false;
            }
        }

        /// <summary>
        /// Runs on an ANT thread, so it only queues the response for the next timer tick.
        /// </summary>
        void channelHUB_channelResponse(ANT_Response response)
        {
            lock (invokingHUB)
                invokingHUB.Add(response);
        }

        #region JOULE COMMANDS
        /// <summary>
        /// Stores the ride distance to be used by the device.
        /// </summary>
        /// <param name="dist">Distance in km</param>
        public void SetDistance(double dist)
        {
            // Sent as tenths of the unit over 24 bits in page 0xF3.
            jouleDist = dist;
        }

        /// <summary>
        /// Sent as tenths with a separate sign bit, the magnitude capped at 524287.
        /// </summary>
        public void SetAltitude(double alt)
        {
            jouleAlt = alt;
        }

        protected void Joule_Response(ANT_Response response)
        {
            lock (invokingJoule)
                invokingJoule.Add(response);
        }
        /// <summary>
        /// A closed channel marks the link Disconnected and raises JouleDisconnected once; a
        /// receive failure marks it Connecting; any data page marks it Connected and is parsed by
        /// Joule_INPUT.
        /// </summary>
        void Joule_Response_save(ANT_Response response)
        {
            try
            {
                switch ((ANT_ReferenceLibrary.ANTMessageID)response.responseID)
                {
                    case ANT_ReferenceLibrary.ANTMessageID.RESPONSE_EVENT_0x40:
                        ANT_ReferenceLibrary.ANTEventID antEventID = response.getChannelEventCode();
                        switch (antEventID)
                        {
                            case ANT_ReferenceLibrary.ANTEventID.EVENT_CHANNEL_CLOSED_0x07:
                                if (joule_status != CONNECTION_STATUS.Disconnected)
                                    if (JouleDisconnected != null)
                                        JouleDisconnected(this);
                                joule_status = CONNECTION_STATUS.Disconnected;

                                break;
                            case ANT_ReferenceLibrary.ANTEventID.EVENT_RX_FAIL_GO_TO_SEARCH_0x08:
                                joule_status = CONNECTION_STATUS.Connecting;
                                break;
                        }
                        break;
                    case ANT_ReferenceLibrary.ANTMessageID.BROADCAST_DATA_0x4E:
                    case ANT_ReferenceLibrary.ANTMessageID.ACKNOWLEDGED_DATA_0x4F:
                    case ANT_ReferenceLibrary.ANTMessageID.BURST_DATA_0x50:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_BROADCAST_DATA_0x5D:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_ACKNOWLEDGED_DATA_0x5E:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_BURST_DATA_0x5F:
                        if (joule_status != CONNECTION_STATUS.Connected)
                        {
                            jouleLastInput = DateTime.Now;
                            joule_status = CONNECTION_STATUS.Connected;
                            if (JouleConnected != null)
                                JouleConnected(this);
                        }
                        Joule_INPUT(response.messageContents);
                        break;
                }
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
            }
        }
        /// <summary>
        /// Accepts either 8 payload bytes or a message with a leading channel byte, which is
        /// dropped. Page 0x46 starts the two-page answer, page 0x12 maps byte 7 to workout buttons,
        /// and page 0x10 maps byte 7 to remote buttons.
        /// </summary>
        void Joule_INPUT(byte[] data)
        {
            try
            {
                jouleLastInput = DateTime.Now;
                byte[] msgContents = new byte[8];
                if (msgContents.Length != data.Length)
                {
                    msgContents[0] = data[1]; msgContents[1] = data[2]; msgContents[2] = data[3]; msgContents[3] = data[4];
                    msgContents[4] = data[5]; msgContents[5] = data[6]; msgContents[6] = data[7]; msgContents[7] = data[8];
                }
                else
                    data.CopyTo(msgContents, 0);

                #region handle Joule RX
                if (msgContents[0] == 0x46) jouleStage = 1;
                else
                {
                    if (msgContents[0] == 0x12)//remote controlle
                        switch (msgContents[7])
                        {
                            case 1: if (ButtonClick != null) ButtonClick(this, DeviceButton.ResumeWorkoutButton); break;
                            case 2: if (ButtonClick != null) ButtonClick(this, DeviceButton.PauseWorkoutButton); break;
                            case 3: if (ButtonClick != null) ButtonClick(this, DeviceButton.EndWorkoutButton); break;
                            case 16: if (ButtonClick != null) ButtonClick(this, DeviceButton.ResistanceUpButton); break;
                            case 17: if (ButtonClick != null) ButtonClick(this, DeviceButton.ResistanceDownButton); break;
                            case 18: if (ButtonClick != null) ButtonClick(this, DeviceButton.ResistanceSelectButton); break;
                            case 19: if (ButtonClick != null) ButtonClick(this, DeviceButton.HomeButton); break;
                        }

                    if (msgContents[0] == 0x10)
                    {
                        // A repeated sequence byte returns here, so repeats raise no button,
                        // status or data event.
                        if (msgContents[3] == lastRemControlPacID) return;
                        lastRemControlPacID = msgContents[3];
                        switch (msgContents[7])
                        {
                            case 0x07: if (ButtonClick != null) ButtonClick(this, DeviceButton.RemoteControlRight); break;
                            case 0x04: if (ButtonClick != null) ButtonClick(this, DeviceButton.RemoteControlRightLong); break;
                            case 0x05: if (ButtonClick != null) ButtonClick(this, DeviceButton.RemoteControlLeftLong); break;
                            case 0x08: if (ButtonClick != null) ButtonClick(this, DeviceButton.RemoteControlLeft); break;
                            case 0x01: if (ButtonClick != null) ButtonClick(this, DeviceButton.RemoteControlMiddle); break;
                            case 0x02: if (ButtonClick != null) ButtonClick(this, DeviceButton.RemoteControlMiddleLong); break;
                        }
                    }
                }
                #endregion handle Joule RX
                if (joule_status != CONNECTION_STATUS.Connected)
                {
                    joule_status = CONNECTION_STATUS.Connected;
                    if (JouleConnected != null)
                        JouleConnected(this);
                }

                if (JouleDataReceive != null)
                    JouleDataReceive(this);
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
            }
        }

        #region JOULE CONNECTION METHODS

        /// <summary>
        /// Connects to the joule with the specified device.
        /// </summary>
        /// <param name="prof">The prof.</param>
        public void ConnectToJoule(TalroDorDeviceProfile prof)
        {
            // Ignores a null or non-Joule profile and a stick without a master channel. While
            // connected or connecting, the same ID keeps the link; a new ID raises
            // JouleDisconnected and reopens. An ID of 0 stores the profile but opens nothing.
            if (channelJoule == null) return;
            if (prof == null) return;
            if (prof.ProfileType != TalroDorDeviceProfileType.Joule) return;

            int tmpJouleId = jouleID;
            jouleProfile = prof;
            jouleID = prof.RadioID;            
            
            if (joule_status != CONNECTION_STATUS.Disconnected)
            {
                if (tmpJouleId == jouleID) return;
                joule_status = CONNECTION_STATUS.Disconnected;
                if (JouleDisconnected != null)
                    JouleDisconnected(this);
            }

            if (jouleID > 0)
                StartJouleConnecting();
        }

        /// <summary>
        /// Prepares the master channel (assign it when unassigned, close it when open), sets the ID
        /// and opens it. Opening starts the send timer but leaves the status Connecting;
        /// Joule_Response_save switches to Connected on the first data page.
        /// </summary>
        void StartJouleConnecting()
        {
            if (channelJoule == null) return;

            try
            {
                joule_status = CONNECTION_STATUS.Connecting;


                ANT_ChannelStatus chStatJVC = channelJoule.requestStatus(500);
                if (chStatJVC.BasicStatus == ANT_ReferenceLibrary.BasicChannelStatusCode.UNASSIGNED_0x0)
                {
                    if (!channelJoule.assignChannel(ANT_ReferenceLibrary.ChannelType.BASE_Master_Transmit_0x10, 1, 500))//Setup master and non arbitrary
                    {
                        joule_status = CONNECTION_STATUS.Disconnected;
                        return;
                    }
                }
                else
                    if (chStatJVC.BasicStatus != ANT_ReferenceLibrary.BasicChannelStatusCode.ASSIGNED_0x1)
                        if (!channelJoule.closeChannel(500))
                        {
                            joule_status = CONNECTION_STATUS.Disconnected;
                            return;
                        }

                if (!channelJoule.setChannelID(jouleID, false, 16, 5, 500))
                {
                    joule_status = CONNECTION_STATUS.Disconnected;
                    return;
                }

                if (channelJoule.openChannel(500))
                {
                    antStickErr = 0;
                    tmrJouleSend.Enabled = true;
                    joule_status = CONNECTION_STATUS.Connecting;
                    if (JouleStartConnecting != null)
                        JouleStartConnecting(this);
                }
                else
                    joule_status = CONNECTION_STATUS.Disconnected;

            }
            catch (System.Exception ee)
            {
                antStickErr++;
                joule_status = CONNECTION_STATUS.Disconnected;
                Program.ProgramError(ee);
            }
        }
        #endregion JOULE CONNECTION METHODS
        #endregion JOULE COMMANDS

        void StartRUSearch()
        {
            // The shared burst sequence restarts before the status check, even when no search
            // starts.
            ucCommandSequenceTx = 0;
            if (ru_status != CONNECTION_STATUS.Disconnected) return;
            try
            {
                ru_status = CONNECTION_STATUS.Connecting;
                ru_disconnected = false;
                // antKickr flips on every search; a known KICKR device type forces it back to
                // true.
                antKickr = !antKickr;
                if (devType == Device_Type.KICKR)
                    antKickr = true;
                // && binds tighter than ||: KICKR setup is used when antKickr is set and there is
                // no profile, or when the profile is RU_KICKR.
                bool kickr = antKickr && ruProfile == null || ruProfile != null && ruProfile.ProfileType == TalroDorDeviceProfileType.RU_KICKR;
                byte network = kickr ? (byte)1 : RU_ANT_CHANNEL;

                ANT_ChannelStatus chStatRU = channelRU.requestStatus(500);
                // An assigned channel is closed and unassigned so it can be assigned again,
                // possibly on another network.
                if (chStatRU.BasicStatus != ANT_ReferenceLibrary.BasicChannelStatusCode.UNASSIGNED_0x0)
                {
                    channelRU.closeChannel(500);
                    channelRU.unassignChannel(500);
                }
                if (!channelRU.assignChannel(ANT_ReferenceLibrary.ChannelType.BASE_Slave_Receive_0x00, network, 500))
                {
                    ru_disconnected = true;
                    ru_status = CONNECTION_STATUS.Disconnected;
                    return;
                }

                byte freq = kickr ? SENSORS_RADIOFREQ : RU_RADIOFREQ;
                if (!channelRU.setChannelFreq(freq, 500))
                {
                    ru_disconnected = true;
                    ru_status = CONNECTION_STATUS.Disconnected;
                    return;
                }

                if (!channelRU.setChannelPeriod(8182, 500))
                {
                    ru_disconnected = true;
                    ru_status = CONNECTION_STATUS.Disconnected;
                    return;
                }

                // Unpinned searches are short; the pinned part gets FIND_TIMEOUT.
                byte searchTimeout = (byte)(priorityTimeout + 1);
                if (preferedDeviceType == (int)DevicePartType.RU)
                    searchTimeout = FIND_TIMEOUT;
                if (!channelRU.setChannelSearchTimeout(searchTimeout, 500))
                {
                    antStickErr++;
                    ru_disconnected = true;
                    ru_status = CONNECTION_STATUS.Disconnected;
                    return;
                }
                if (!channelRU.setLowPrioritySearchTimeout(FIND_TIMEOUT, 500))
                {
                    ru_disconnected = true;
                    ru_status = CONNECTION_STATUS.Disconnected;
                    return;
                }

                // Non-KICKR searches flip the pairing bit on repeated searches for the same ID, so
                // wildcard and exact attempts alternate; a new ID starts with pairing set.
                if (!kickr)
                {
                    if (lstDevID != devID)
                        findPairing = true;
                    else
                        findPairing = !findPairing;
                }
                lstDevID = devID;

                bool idSet = false;
                if (kickr)
                {
                    // KICKR uses the profile's radio ID when a profile exists, otherwise the last
                    // learned devID.
                    ushort radioId = ruProfile == null ? devID : ruProfile.RadioID;
                    idSet = channelRU.setChannelID(radioId, false, 11, 165, 500);
                }
                else if (ruProfile == null)
                {
                    // With no profile, only these device types set an ID; any other type leaves
                    // idSet false and ends the search as Disconnected.
                    switch (devType)
                    {
                        case Device_Type.Unknown:
                        case Device_Type.RENVEVIA_PowerBeam:
                        case Device_Type.RENVEVIA_IC400:
                            idSet = channelRU.setChannelID(devID, findPairing, RU_DEVICETYPE_POWERBEAM, 0, 500);
                            break;
                    }
                }
                else
                    idSet = channelRU.setChannelID(ruProfile.RadioID, findPairing, RU_DEVICETYPE_POWERBEAM, 0, 500);

                if (!idSet)
                {
                    ru_disconnected = true;
                    ru_status = CONNECTION_STATUS.Disconnected;
                    return;
                }

                // The timestamp seeds the 20-second watchdog; the status stays Connecting until a
                // data page or channel ID reply arrives.
                if (channelRU.openChannel(500))
                {
                    antStickErr = 0;
                    ruLastInput = DateTime.Now;
                    if (ResistanceUnitStartConnecting != null)
                        ResistanceUnitStartConnecting(this);
                    if (DeviceStartConnecting != null)
                        DeviceStartConnecting(this);
                }
                else
                {
                    ru_status = CONNECTION_STATUS.Disconnected;
                    ru_disconnected = true;
                }
            }
            catch (System.Exception)
            {
                antStickErr++;
                ru_status = CONNECTION_STATUS.Disconnected;
                ru_disconnected = true;
            }
        }

        /// <summary>
        /// Searches channel 2 for a hub with hubID (0 is a wildcard). The channel is assigned only
        /// when unassigned, and closed first when it is neither unassigned nor just assigned.
        /// </summary>
        void StartHUBSearch()
        {
            if (hub_status != CONNECTION_STATUS.Disconnected) return;
            try
            {
                hub_status = CONNECTION_STATUS.Connecting;
                hub_disconnected = false;
                ANT_ChannelStatus chStatHUB = channelHUB.requestStatus(500);
                if (chStatHUB.BasicStatus == ANT_ReferenceLibrary.BasicChannelStatusCode.UNASSIGNED_0x0)
                {
                    if (!channelHUB.assignChannel(ANT_ReferenceLibrary.ChannelType.BASE_Slave_Receive_0x00, RU_ANT_CHANNEL, 500))
                    {
                        hub_disconnected = true;
                        hub_status = CONNECTION_STATUS.Disconnected;
                        return;
                    }
                }
                else if (chStatHUB.BasicStatus != ANT_ReferenceLibrary.BasicChannelStatusCode.ASSIGNED_0x1 && !channelHUB.closeChannel(500))
                {
                    hub_disconnected = true;
                    hub_status = CONNECTION_STATUS.Disconnected;
                    return;
                }

                byte searchTimeout = (byte)(priorityTimeout + 1);
                if (preferedDeviceType == (int)DevicePartType.HUB)
                    searchTimeout = FIND_TIMEOUT;
                if (!channelHUB.setChannelSearchTimeout(searchTimeout, 500))
                {
                    antStickErr++;
                    hub_status = CONNECTION_STATUS.Disconnected;
                    hub_disconnected = true;
                    return;
                }
                if (!channelHUB.setLowPrioritySearchTimeout(FIND_TIMEOUT, 500))
                {
                    hub_status = CONNECTION_STATUS.Disconnected;
                    hub_disconnected = true;
                    return;
                }
                if (!channelHUB.setChannelID(hubID, false, HUB_DEVICE_TYPE, 3, 500))
                {
                    hub_status = CONNECTION_STATUS.Disconnected;
                    hub_disconnected = true;
                    return;
                }

                if (channelHUB.openChannel(500))
                {
                    antStickErr = 0;
                    hubLastInput = DateTime.Now;
                    hub_status = CONNECTION_STATUS.Connecting;
                    hub_disconnected = false;
                    if (HubStartConnecting != null)
                        HubStartConnecting(this);
                }
                else
                {
                    hub_status = CONNECTION_STATUS.Disconnected;
                    hub_disconnected = true;
                }
            }
            catch (System.Exception)
            {
                antStickErr++;
                hub_status = CONNECTION_STATUS.Disconnected;
                hub_disconnected = true;
            }
        }

        /// <summary>
        /// With a manager, the active profiles of each kind, at most four, go into that channel's
        /// exclusion list, and every learned ID is reset to 0 so the next searches use wildcards;
        /// priorityTimeout becomes 4. With null, all lists are emptied and priorityTimeout becomes
        /// 1.
        /// </summary>
        public void SetExcludeFindList(TalroDorDeviceManager manager)
        {
            try
            {
                if (manager != null)
                {
                    priorityTimeout = 4;
                    List<TalroDorDeviceProfile> cadList = new List<TalroDorDeviceProfile>();
                    List<TalroDorDeviceProfile> hrmList = new List<TalroDorDeviceProfile>();
                    List<TalroDorDeviceProfile> ruList = new List<TalroDorDeviceProfile>();
                    List<TalroDorDeviceProfile> hubList = new List<TalroDorDeviceProfile>();
                    foreach (TalroDorDeviceProfile prof in manager.Profiles)
                    {
                        if (!prof.Active) continue;
                        switch (prof.ProfileType)
                        {
                            case TalroDorDeviceProfileType.RU_CRU:
                            case TalroDorDeviceProfileType.RU_PowerBeam:
                            case TalroDorDeviceProfileType.RU_KICKR:
                                ruList.Add(prof);
                                break;
                            case TalroDorDeviceProfileType.HeartRate:
                                hrmList.Add(prof);
                                break;
                            case TalroDorDeviceProfileType.Cadence:
                                cadList.Add(prof);
                                break;
                            case TalroDorDeviceProfileType.HUB:
                                hubList.Add(prof);
                                break;
                        }
                    }

                    // The list size is capped at four: six active cadence profiles give size 4 and
                    // only the first four are added. A failed add only stops the remaining adds of
                    // that list.
                    bool ok = channelCad.includeExcludeList_Configure((byte)Math.Min(cadList.Count, 4), true, 500);
                    if (ok)
                        for (int i = 0; i < cadList.Count && i < 4; i++)
                            ok = channelCad.includeExcludeList_addChannel(cadList[i].RadioID, 0, 0, (byte)i, 500);

                    ok = channelHUB.includeExcludeList_Configure((byte)Math.Min(hubList.Count, 4), true, 500);
                    if (ok)
                        for (int i = 0; i < hubList.Count && i < 4; i++)
                            ok = channelHUB.includeExcludeList_addChannel(hubList[i].RadioID, HUB_DEVICE_TYPE, 3, (byte)i, 500);

                    ok = channelHrm.includeExcludeList_Configure((byte)Math.Min(hrmList.Count, 4), true, 500);
                    if (ok)
                        for (int i = 0; i < hrmList.Count && i < 4; i++)
                            ok = channelHrm.includeExcludeList_addChannel(hrmList[i].RadioID, 0, 0, (byte)i, 500);

                    ok = channelRU.includeExcludeList_Configure((byte)Math.Min(ruList.Count, 4), true, 500);
                    if (ok)
                        for (int i = 0; i < ruList.Count && i < 4; i++)
                        {
                            TalroDorDeviceProfile prof = ruList[i];
                            // Both resistance-unit branches pass the same value, because the two
                            // device-type constants are equal.
                            if (prof.ProfileType == TalroDorDeviceProfileType.RU_CRU)
                                ok = channelRU.includeExcludeList_addChannel(prof.RadioID, RU_DEVICETYPE_IC, 0, (byte)i, 500);
                            else
                                ok = channelRU.includeExcludeList_addChannel(prof.RadioID, RU_DEVICETYPE_POWERBEAM, 0, (byte)i, 500);
                        }

                    // Clearing the IDs makes every following search a wildcard search, so devices
                    // now on the exclusion list are skipped.
                    devType = Device_Type.Unknown;
                    devID = 0;
                    hrmID = 0;
                    cadID = 0;
                    hubID = 0;
                }
                else
                {
                    priorityTimeout = 1;
                    channelCad.includeExcludeList_Configure(0, true, 500);
                    channelRU.includeExcludeList_Configure(0, true, 500);
                    channelHrm.includeExcludeList_Configure(0, true, 500);
                    channelHUB.includeExcludeList_Configure(0, true, 500);
                }
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
            }
        }

        /// <summary>
        /// Searches channel 1 with cadID (0 is a wildcard). Device type and period both follow
        /// ComboCadence, which flips with comboCad on each call when no BLE source or profile
        /// decides. Unpinned searches use priorityTimeout, one second less than the resistance unit
        /// and hub.
        /// </summary>
        void StartCadenceSearch()
        {
            if (cad_status != CONNECTION_STATUS.Disconnected) return;
            try
            {
                comboCad = !comboCad;
                cad_disconnected = false;
                cad_status = CONNECTION_STATUS.Connecting;
                ANT_ChannelStatus chStatCad = channelCad.requestStatus(500);
                if (chStatCad.BasicStatus == ANT_ReferenceLibrary.BasicChannelStatusCode.UNASSIGNED_0x0)
                {
                    if (!channelCad.assignChannel(ANT_ReferenceLibrary.ChannelType.BASE_Slave_Receive_0x00, 1, 500))
                    {
                        cad_disconnected = true;
                        cad_status = CONNECTION_STATUS.Disconnected;
                        return;
                    }
                }
                else if (chStatCad.BasicStatus != ANT_ReferenceLibrary.BasicChannelStatusCode.ASSIGNED_0x1 && !channelCad.closeChannel(500))
                {
                    cad_disconnected = true;
                    cad_status = CONNECTION_STATUS.Disconnected;
                    return;
                }

                byte searchTimeout = priorityTimeout;
                if (preferedDeviceType == (int)DevicePartType.CADENCE)
                    searchTimeout = FIND_TIMEOUT;
                if (!channelCad.setChannelSearchTimeout(searchTimeout, 500))
                {
                    antStickErr++;
                    cad_disconnected = true;
                    cad_status = CONNECTION_STATUS.Disconnected;
                    return;
                }
                if (!channelCad.setLowPrioritySearchTimeout(FIND_TIMEOUT, 500))
                {
                    cad_disconnected = true;
                    cad_status = CONNECTION_STATUS.Disconnected;
                    return;
                }

                byte cadDeviceType = CADENCE_DEVICE_TYPE;
                if (ComboCadence)
                    cadDeviceType = COMBOCADENCE_DEVICE_TYPE;
                if (!channelCad.setChannelID(cadID, false, cadDeviceType, 0, 500))
                {
                    cad_disconnected = true;
                    cad_status = CONNECTION_STATUS.Disconnected;
                    return;
                }

                ushort period = 8102;
                if (ComboCadence)
                    period = COMBOCADENCE_PERIOD;
                if (!channelCad.setChannelPeriod(period, 500))
                {
                    cad_disconnected = true;
                    cad_status = CONNECTION_STATUS.Disconnected;
                    return;
                }

                if (channelCad.openChannel(500))
                {
                    antStickErr = 0;
                    cadLastInput = DateTime.Now;
                    cad_status = CONNECTION_STATUS.Connecting;
                    cad_disconnected = false;
                    if (CadenceSensorStartConnecting != null)
                        CadenceSensorStartConnecting(this);
                }
                else
                {
                    cad_status = CONNECTION_STATUS.Disconnected;
                    cad_disconnected = true;
                }
            }
            catch (System.Exception)
            {
                antStickErr++;
                cad_status = CONNECTION_STATUS.Disconnected;
                cad_disconnected = true;
            }
        }

        /// <summary>
        /// Searches channel 3 with hrmID (0 is a wildcard) and the heart-rate device type,
        /// following the same assign, timeout, ID and open sequence as the cadence search.
        /// </summary>
        void StartHRMSearch()
        {
            if (hrm_status != CONNECTION_STATUS.Disconnected) return;
            try
            {
                hrm_disconnected = false;
                hrm_status = CONNECTION_STATUS.Connecting;
                ANT_ChannelStatus chStatHrm = channelHrm.requestStatus(500);
                if (chStatHrm.BasicStatus == ANT_ReferenceLibrary.BasicChannelStatusCode.UNASSIGNED_0x0)
                {
                    if (!channelHrm.assignChannel(ANT_ReferenceLibrary.ChannelType.BASE_Slave_Receive_0x00, 1, 500))
                    {
                        hrm_disconnected = true;
                        hrm_status = CONNECTION_STATUS.Disconnected;
                        return;
                    }
                }
                else if (chStatHrm.BasicStatus != ANT_ReferenceLibrary.BasicChannelStatusCode.ASSIGNED_0x1 && !channelHrm.closeChannel(500))
                {
                    hrm_disconnected = true;
                    hrm_status = CONNECTION_STATUS.Disconnected;
                    return;
                }

                byte searchTimeout = priorityTimeout;
                if (preferedDeviceType == (int)DevicePartType.HRM)
                    searchTimeout = FIND_TIMEOUT;
                if (!channelHrm.setChannelSearchTimeout(searchTimeout, 500))
                {
                    antStickErr++;
                    hrm_disconnected = true;
                    hrm_status = CONNECTION_STATUS.Disconnected;
                    return;
                }
                if (!channelHrm.setLowPrioritySearchTimeout(FIND_TIMEOUT, 500))
                {
                    hrm_status = CONNECTION_STATUS.Disconnected;
                    hrm_disconnected = true;
                    return;
                }
                if (!channelHrm.setChannelID(hrmID, false, HRM_DEVICE_TYPE, 0, 500))
                {
                    hrm_status = CONNECTION_STATUS.Disconnected;
                    hrm_disconnected = true;
                    return;
                }

                if (channelHrm.openChannel(500))
                {
                    antStickErr = 0;
                    hrmLastInput = DateTime.Now;
                    hrm_status = CONNECTION_STATUS.Connecting;
                    hrm_disconnected = false;
                    if (HeartRateSensorStartConnecting != null)
                        HeartRateSensorStartConnecting(this);
                }
                else
                {
                    hrm_status = CONNECTION_STATUS.Disconnected;
                    hrm_disconnected = true;
                }
            }
            catch (System.Exception)
            {
                antStickErr++;
                hrm_status = CONNECTION_STATUS.Disconnected;
                hrm_disconnected = true;
            }
        }

        /// <summary>
        /// Runs on an ANT thread, so it only queues the response for the next timer tick.
        /// </summary>
        void HRM_response(ANT_Response response)
        {
            lock (invokingHRM)
                invokingHRM.Add(response);
        }

        /// <summary>
        /// A closed channel marks heart rate Disconnected and raises the event once. Data pages are
        /// dropped while hrm_disconnected is set. Connected is only claimed once hrmID is known;
        /// until then each data page is parsed anyway and asks channel 3 for its channel ID.
        /// </summary>
        void HRM_response_save(ANT_Response response)
        {
            try
            {
                switch ((ANT_ReferenceLibrary.ANTMessageID)response.responseID)
                {
                    case ANT_ReferenceLibrary.ANTMessageID.RESPONSE_EVENT_0x40:
                        switch (response.getChannelEventCode())
                        {
                            case ANT_ReferenceLibrary.ANTEventID.EVENT_CHANNEL_CLOSED_0x07:
                                if (hrm_status != CONNECTION_STATUS.Disconnected)
                                    if (HeartRateSensorDisconnected != null)
                                        HeartRateSensorDisconnected(this);
                                hrm_status = CONNECTION_STATUS.Disconnected;
                                break;
                        }
                        break;
                    case ANT_ReferenceLibrary.ANTMessageID.BROADCAST_DATA_0x4E:
                    case ANT_ReferenceLibrary.ANTMessageID.ACKNOWLEDGED_DATA_0x4F:
                    case ANT_ReferenceLibrary.ANTMessageID.BURST_DATA_0x50:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_BROADCAST_DATA_0x5D:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_ACKNOWLEDGED_DATA_0x5E:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_BURST_DATA_0x5F:
                        if (hrm_disconnected) return;
                        if (hrm_status != CONNECTION_STATUS.Connected && hrmID != 0)
                        {
                            hrmLastInput = DateTime.Now;
                            hrm_status = CONNECTION_STATUS.Connected;
                            if (HeartRateSensorConnected != null)
                                HeartRateSensorConnected(this);
                        }
                        HRM_Input(response.messageContents);
                        if (hrmID == 0)
                            device.requestMessage(3, ANT_ReferenceLibrary.RequestMessageID.CHANNEL_ID_0x51);
                        break;
                }
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
            }
        }

        void CAD_response(ANT_Response response)
        {
            lock (invokingCAD)
                invokingCAD.Add(response);
        }

        /// <summary>
        /// Same flow as heart rate on channel 1: claim Connected only with a known cadID, parse
        /// every page, and request the channel ID while it is 0.
        /// </summary>
        void CAD_response_save(ANT_Response response)
        {
            try
            {
                switch ((ANT_ReferenceLibrary.ANTMessageID)response.responseID)
                {
                    case ANT_ReferenceLibrary.ANTMessageID.RESPONSE_EVENT_0x40:
                        switch (response.getChannelEventCode())
                        {
                            case ANT_ReferenceLibrary.ANTEventID.EVENT_CHANNEL_CLOSED_0x07:
                                if (cad_status != CONNECTION_STATUS.Disconnected)
                                    if (CadenceSensorDisconnected != null)
                                        CadenceSensorDisconnected(this);
                                cad_status = CONNECTION_STATUS.Disconnected;
                                break;
                        }
                        break;
                    case ANT_ReferenceLibrary.ANTMessageID.BROADCAST_DATA_0x4E:
                    case ANT_ReferenceLibrary.ANTMessageID.ACKNOWLEDGED_DATA_0x4F:
                    case ANT_ReferenceLibrary.ANTMessageID.BURST_DATA_0x50:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_BROADCAST_DATA_0x5D:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_ACKNOWLEDGED_DATA_0x5E:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_BURST_DATA_0x5F:
                        if (cad_disconnected) return;
                        if (cad_status != CONNECTION_STATUS.Connected && cadID != 0)
                        {
                            cad_status = CONNECTION_STATUS.Connected;
                            cadLastInput = DateTime.Now;
                            if (CadenceSensorConnected != null)
                                CadenceSensorConnected(this);
                        }
                        CAD_Input(response.messageContents);
                        if (cadID == 0)
                            device.requestMessage(1, ANT_ReferenceLibrary.RequestMessageID.CHANNEL_ID_0x51);
                        break;
                }
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
            }
        }

        void RU_response(ANT_Response response)
        {
            lock (invokingRU)
                invokingRU.Add(response);
        }
        /// <summary>
        /// Same flow on channel 0; reaching Connected also raises DeviceConnected and marks the
        /// profile Active.
        /// </summary>
        void RU_response_save(ANT_Response response)
        {
            try
            {
                switch ((ANT_ReferenceLibrary.ANTMessageID)response.responseID)
                {
                    case ANT_ReferenceLibrary.ANTMessageID.RESPONSE_EVENT_0x40:
                        switch (response.getChannelEventCode())
                        {
                            case ANT_ReferenceLibrary.ANTEventID.EVENT_CHANNEL_CLOSED_0x07:

                                if (ru_status != CONNECTION_STATUS.Disconnected)
                                {
                                    if (ResistanceUnitDisconnected != null)
                                        ResistanceUnitDisconnected(this);
                                    if (DeviceDisconnected != null)
                                        DeviceDisconnected(this);
                                }
                                ru_status = CONNECTION_STATUS.Disconnected;
                                ru_disconnected = true;
                                break;
                        }
                        break;
                    case ANT_ReferenceLibrary.ANTMessageID.BROADCAST_DATA_0x4E:
                    case ANT_ReferenceLibrary.ANTMessageID.ACKNOWLEDGED_DATA_0x4F:
                    case ANT_ReferenceLibrary.ANTMessageID.BURST_DATA_0x50:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_BROADCAST_DATA_0x5D:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_ACKNOWLEDGED_DATA_0x5E:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_BURST_DATA_0x5F:
                        if (ru_disconnected) return;
                        if (ru_status != CONNECTION_STATUS.Connected && devID != 0)
                        {
                            ru_status = CONNECTION_STATUS.Connected;
                            if (ruProfile != null)
                                ruProfile.Active = true;
                            ruLastInput = DateTime.Now;
                            if (ResistanceUnitConnected != null)
                                ResistanceUnitConnected(this);
                            if (DeviceConnected != null)
                                DeviceConnected(this);
                        }
                        RU_Input(response.messageContents);
                        if (devID == 0)
                            device.requestMessage(RU_ANT_CHANNEL, ANT_ReferenceLibrary.RequestMessageID.CHANNEL_ID_0x51);
                        break;
                }
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
            }
        }

        /// <summary>
        /// Same flow on channel 2 with hubID.
        /// </summary>
        void HUB_response_save(ANT_Response response)
        {
            try
            {
                switch ((ANT_ReferenceLibrary.ANTMessageID)response.responseID)
                {
                    case ANT_ReferenceLibrary.ANTMessageID.RESPONSE_EVENT_0x40:
                        switch (response.getChannelEventCode())
                        {
                            case ANT_ReferenceLibrary.ANTEventID.EVENT_CHANNEL_CLOSED_0x07:
                                if (hub_status != CONNECTION_STATUS.Disconnected)
                                    if (HubDisconnected != null)
                                        HubDisconnected(this);
                                hub_status = CONNECTION_STATUS.Disconnected;
                                break;
                        }
                        break;
                    case ANT_ReferenceLibrary.ANTMessageID.BROADCAST_DATA_0x4E:
                    case ANT_ReferenceLibrary.ANTMessageID.ACKNOWLEDGED_DATA_0x4F:
                    case ANT_ReferenceLibrary.ANTMessageID.BURST_DATA_0x50:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_BROADCAST_DATA_0x5D:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_ACKNOWLEDGED_DATA_0x5E:
                    case ANT_ReferenceLibrary.ANTMessageID.EXT_BURST_DATA_0x5F:
                        if (hub_disconnected) return;
                        if (hub_status != CONNECTION_STATUS.Connected && hubID != 0)
                        {
                            hub_status = CONNECTION_STATUS.Connected;
                            hubLastInput = DateTime.Now;
                            if (HubConnected != null)
                                HubConnected(this);
                        }
                        HUB_Input(response.messageContents);
                        if (hubID == 0)
                            device.requestMessage(2, ANT_ReferenceLibrary.RequestMessageID.CHANNEL_ID_0x51);
                        break;

                }
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
            }
        }

        /// <summary>
        /// Only the IC400 type reports gearing.
        /// </summary>
        public override bool Gearing
        {
            get
            {
                switch (DeviceType)
                {
                    case Device_Type.RENVEVIA_IC400: return true;
                    case Device_Type.RENVEVIA_PowerBeam: return false;
                    case Device_Type.Unknown: return false;
                }
                return false;
            }
        }

        /// <summary>
        /// data[0] is the channel byte, so data[7] and data[8] are payload bytes 6 and 7. The heart
        /// rate is taken only when the event counter changes, and becomes 0 after more than five
        /// seconds without a change.
        /// </summary>
        void HRM_Input(byte[] data)
        {
            hrmLastInput = DateTime.Now;
            int evt = data[7];
            if (lstHrmEvent != evt)
            {
                lstHrmEvent = evt;
                tm_hrmLastIncrement = DateTime.Now;
                this.hrm = data[8];
            }
            TimeSpan ts = DateTime.Now.Subtract(tm_hrmLastIncrement);
            if (ts.TotalSeconds > INCREMENT_TIMEOUT)
                this.hrm = 0;
            if (HeartRateSensorDataReceive != null)
                HeartRateSensorDataReceive(this);
            if (DeviceDataReceive != null)
                DeviceDataReceive(this);
        }

        /// <summary>
        /// Rate = 60 × revolutions × 1024 / time ticks between two pages; 3 revolutions over 2048
        /// ticks give 60 × 3 × 1024 / 2048 = 90. Combo sensors carry the values at payload offsets
        /// 0–3, plain sensors at 4–7.
        /// </summary>
        void CAD_Input(byte[] data)
        {

            cadLastInput = DateTime.Now;
            int sVal = 0;
            int sTim = 0;
            if (!ComboCadence)
            {
                sVal = ((int)data[7] + ((int)data[8] * 256));
                sTim = ((int)data[5] + ((int)data[6] * 256));
            }
            else
            {
                sVal = ((int)data[3] + ((int)data[4] * 256));
                sTim = ((int)data[1] + ((int)data[2] * 256));
            }
            if (!cadFirst)
            {

                // A time value that did not grow (same page or wrapped counter) keeps the last
                // rate, and zeroes it when no rate has been computed for over a second.
                if (sTim > lstCadTime)
                {
                    cad = 60 * (sVal - lstCadVal) * 1024 / (sTim - lstCadTime);
                    if (cad < 0) cad = 0;
                    // Results over 1000 are divided by 256: 1280 becomes 5.
                    if (cad > 1000) cad /= 256;
                    tmCadChange = DateTime.Now;
                }
                else
                {
                    TimeSpan tms = DateTime.Now.Subtract(tmCadChange);
                    if (tms.TotalSeconds > 1.0) cad = 0;
                }

                if (CadenceSensorDataReceive != null)
                    CadenceSensorDataReceive(this);
                if (DeviceDataReceive != null)
                    DeviceDataReceive(this);

            }
            // The baseline is stored after every page, including the first, which raises no
            // events.
            cadFirst = false;
            lstCadTime = sTim;
            lstCadVal = sVal;
        }

        /// <summary>
        /// Runs on an ANT thread, so it only queues the response for the next timer tick.
        /// </summary>
        void DeviceResponse(ANT_Response response)
        {
            lock (invokingDevice)
                invokingDevice.Add(response);
        }

        /// <summary>
        /// Handles channel ID and status replies with at least five bytes. Bytes 1 and 2 give the
        /// device number little-endian ([ch, 0x34, 0x12, …] gives 0x1234 = 4660). A searching part
        /// whose ID is still 0 takes it and becomes Connected.
        /// </summary>
        void DeviceResponse_Save(ANT_Response response)
        {
            try
            {
                switch ((ANT_ReferenceLibrary.ANTMessageID)response.responseID)
                {
                    case ANT_ReferenceLibrary.ANTMessageID.CHANNEL_ID_0x51:
                    case ANT_ReferenceLibrary.ANTMessageID.CHANNEL_STATUS_0x52:
                        if (response.messageContents == null) return;
                        if (response.messageContents.Length < 5) return;
                        switch (response.antChannel)
                        {
                            case 0:

                                // Same KICKR test as StartRUSearch: a KICKR reply sets the type
                                // directly.
                                if (antKickr && ruProfile == null || ruProfile != null && ruProfile.ProfileType == TalroDorDeviceProfileType.RU_KICKR)
                                {
                                    if (devID == 0 && ru_status == CONNECTION_STATUS.Connecting)
                                    {
                                        ru_status = CONNECTION_STATUS.Connected;
                                        ruLastInput = DateTime.Now;
                                        devType = Device_Type.KICKR;
                                        devID = (ushort)((int)response.messageContents[2] * 256 + (int)response.messageContents[1]);
                                        if (ruProfile != null)
                                            ruProfile.Active = true;
                                        if (ResistanceUnitConnected != null)
                                            ResistanceUnitConnected(this);
                                        if (DeviceConnected != null)
                                            DeviceConnected(this);
                                    }
                                }
                                else
                                {
                                    if (devID == 0 && ru_status == CONNECTION_STATUS.Connecting)
                                    {
                                        // Byte 4 picks the resistance-unit type: 2 PowerBeam, 3
                                        // IC400, 4 closes the channel and drops the reply; other
                                        // values keep the current type.
                                        switch (response.messageContents[4])
                                        {
                                            case 2: devType = Device_Type.RENVEVIA_PowerBeam; break;
                                            case 3: devType = Device_Type.RENVEVIA_IC400; break;
                                            case 4:
                                                DisconnectRU();
                                                return;
                                        }
                                        devID = (ushort)((int)response.messageContents[2] * 256 + (int)response.messageContents[1]);
                                        ru_status = CONNECTION_STATUS.Connected;
                                        ruLastInput = DateTime.Now;
                                        if (ruProfile != null)
                                            ruProfile.Active = true;
                                        if (ResistanceUnitConnected != null)
                                            ResistanceUnitConnected(this);
                                        if (DeviceConnected != null)
                                            DeviceConnected(this);
                                    }
                                }
                                break;
                            case 1:
                                if (cadID == 0 && cad_status == CONNECTION_STATUS.Connecting)
                                {
                                    cadLastInput = DateTime.Now;
                                    cadID = (ushort)((int)response.messageContents[2] * 256 + (int)response.messageContents[1]);
                                    cad_status = CONNECTION_STATUS.Connected;
                                    if (CadenceSensorConnected != null)
                                        CadenceSensorConnected(this);
                                }
                                break;
                            case 3:
                                if (hrmID == 0 && hrm_status == CONNECTION_STATUS.Connecting)
                                {
                                    hrmLastInput = DateTime.Now;
                                    hrm_status = CONNECTION_STATUS.Connected;
                                    hrmID = (ushort)((int)response.messageContents[2] * 256 + (int)response.messageContents[1]);
                                    if (HeartRateSensorConnected != null)
                                        HeartRateSensorConnected(this);
                                }
                                break;
                            case 2:
                                if (hubID == 0 && hub_status == CONNECTION_STATUS.Connecting)
                                {
                                    hubLastInput = DateTime.Now;
                                    hub_status = CONNECTION_STATUS.Connected;
                                    hubID = (ushort)((int)response.messageContents[2] * 256 + (int)response.messageContents[1]);
                                    if (HubConnected != null)
                                        HubConnected(this);
                                }
                                break;

                        }
                        break;

                }
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
            }
        }

        /// <summary>
        /// Stops the check timer so no further searches start, then closes and unassigns each part
        /// still connected or searching and raises its events. If anything throws, every status is
        /// forced to Disconnected.
        /// </summary>
        public override void Disconnect()
        {
            if (tmrConCheck != null)
                tmrConCheck.Enabled = false;
            try
            {
                if (device != null)
                {
                    this.realWat = 0;
                    if (ru_status != CONNECTION_STATUS.Disconnected)
                    {
                        ru_status = CONNECTION_STATUS.Disconnected;
                        ru_disconnected = true;
                        channelRU.closeChannel(500);
                        channelRU.unassignChannel(500);
                        if (ResistanceUnitDisconnected != null)
                            ResistanceUnitDisconnected(this);
                        if (DeviceDisconnected != null)
                            DeviceDisconnected(this);
                    }

                    this.cad = 0;
                    if (cad_status != CONNECTION_STATUS.Disconnected)
                    {
                        cad_status = CONNECTION_STATUS.Disconnected;
                        cad_disconnected = true;
                        channelCad.closeChannel(500);
                        channelCad.unassignChannel(500);
                        if (CadenceSensorDisconnected != null)
                            CadenceSensorDisconnected(this);
                    }

                    this.hrm = 0;
                    if (hrm_status != CONNECTION_STATUS.Disconnected)
                    {
                        hrm_status = CONNECTION_STATUS.Disconnected;
                        hrm_disconnected = true;
                        channelHrm.closeChannel(500);
                        channelHrm.unassignChannel(500);
                        if (HeartRateSensorDisconnected != null)
                            HeartRateSensorDisconnected(this);
                    }

                    //AND JOULE
                    if (joule_status != CONNECTION_STATUS.Disconnected)
                    {
                        joule_status = CONNECTION_STATUS.Disconnected;
                        channelJoule.closeChannel(500);
                        channelJoule.unassignChannel(500);
                        if (JouleDisconnected != null)
                            JouleDisconnected(this);
                    }

                    if (hub_status != CONNECTION_STATUS.Disconnected)
                    {
                        hub_disconnected = true;
                        hub_status = CONNECTION_STATUS.Disconnected;
                        channelHUB.closeChannel(500);
                        channelHUB.unassignChannel(500);
                        if (HubDisconnected != null)
                            HubDisconnected(this);
                    }
                }
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
                hub_status = CONNECTION_STATUS.Disconnected;
                joule_status = CONNECTION_STATUS.Disconnected;
                hrm_status = CONNECTION_STATUS.Disconnected;
                cad_status = CONNECTION_STATUS.Disconnected;
                ru_status = CONNECTION_STATUS.Disconnected;
            }
        }

        /// <summary>
        /// Disconnects, unhooks the ANT delegates while the stick is still held, and drops the
        /// master timer reference. That timer keeps running, so its tick sends the DiposeTimer
        /// pages and disposes itself.
        /// </summary>
        public override void Dispose()
        {
            Disconnect();
            if (handlerDevice != null && device != null)
            {
                device.deviceResponse -= handlerDevice;
                channelRU.channelResponse -= handlerRU;
                channelCad.channelResponse -= handlerCad;
                channelHUB.channelResponse -= handlerHUB;
                channelHrm.channelResponse -= handlerHRM;
                if (channelJoule != null)
                    channelJoule.channelResponse -= handlerJoule;
                handlerDevice = null;
            }
            if (tmrJouleSend != null)
            {
                DiposeTimer = 10;
                tmrJouleSend = null;
            }

            if (tmrConCheck != null)
            {
                tmrConCheck.Enabled = false;
                tmrConCheck.Dispose();
                tmrConCheck = null;
            }
            base.Dispose();
        }

        #region CONNECTING SEQUENCE
        /// <summary>
        /// The value is used as a conSorter slot; NONE (-1) restores the rotation.
        /// </summary>
        public void SetPreferedFindingPart(DevicePartType part)
        {
            preferedDeviceType = (int)part;
        }

        /// <summary>
        /// Closes without unassigning and raises only ResistanceUnitDisconnected. The watts are
        /// zeroed even without a stick; the MinValue timestamp is caught by the tick's 40-second
        /// guard.
        /// </summary>
        public void DisconnectRU()
        {
            try
            {
                this.realWat = 0;
                if (device != null)
                {
                    if (ru_status == CONNECTION_STATUS.Disconnected) return;
                    channelRU.closeChannel(500);
                    ruLastInput = DateTime.MinValue;
                    ru_disconnected = true;
                    ru_status = CONNECTION_STATUS.Disconnected;
                    if (ResistanceUnitDisconnected != null)
                        ResistanceUnitDisconnected(this);
                }
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
                ru_disconnected = true;
                ru_status = CONNECTION_STATUS.Disconnected;
            }
        }

        /// <summary>
        /// The cadence value is zeroed even when no stick is open.
        /// </summary>
        public void DisconnectCadence()
        {
            try
            {
                this.cad = 0;
                if (device != null)
                {
                    if (cad_status == CONNECTION_STATUS.Disconnected) return;
                    channelCad.closeChannel(500);
                    cad_status = CONNECTION_STATUS.Disconnected;
                    cad_disconnected = true;
                    if (CadenceSensorDisconnected != null)
                        CadenceSensorDisconnected(this);
                }
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
                cad_status = CONNECTION_STATUS.Disconnected;
                cad_disconnected = true;
            }
        }

        /// <summary>
        /// The heart rate is zeroed even when no stick is open.
        /// </summary>
        public void DisconnectHeartRate()
        {
            try
            {
                this.hrm = 0;
                if (device == null) return;
                if (hrm_status == CONNECTION_STATUS.Disconnected) return;
                channelHrm.closeChannel(500);
                hrm_status = CONNECTION_STATUS.Disconnected;
                hrm_disconnected = true;
                if (HeartRateSensorDisconnected != null)
                    HeartRateSensorDisconnected(this);
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
                hrm_status = CONNECTION_STATUS.Disconnected;
                hrm_disconnected = true;
            }
        }

        /// <summary>
        /// Closes the hub channel when a stick is open and the hub is not already Disconnected.
        /// </summary>
        public void DisconnectHUB()
        {
            try
            {
                if (device == null) return;
                if (hub_status == CONNECTION_STATUS.Disconnected) return;
                channelHUB.closeChannel(500);
                hub_status = CONNECTION_STATUS.Disconnected;
                hub_disconnected = true;
                if (HubDisconnected != null)
                    HubDisconnected(this);
            }
            catch (System.Exception ee)
            {
                Program.ProgramError(ee);
                hub_status = CONNECTION_STATUS.Disconnected;
                hub_disconnected = true;
            }
        }
        #endregion CONNECTING SEQUENCE

        #region CALIBRATION

        /// <summary>
        /// Only acts while calibrating: it raises CalibrationFail first, then clears both flags. On
        /// the BLE path it unhooks the finish handler and calls the power-beam device's Calibrate
        /// again without it.
        /// </summary>
        public override void StornoCalibration()
        {
            if (calibrating)
            {
                if (CalibrationFail != null)
                    CalibrationFail(this);
                calibrating = false;
                calibrated = false;
                if (DeviceStatus == CONNECTION_STATUS.Connected &&
                    bleTrainer && BleManager.PowerBeamDevice != null)
                {
                    BleManager.PowerBeamDevice.onCalibrationFinish -= bleCalibrateHandler;
                    BleManager.PowerBeamDevice.Calibrate();
                }
            }
        }
        #endregion CALIBRATION

        /// <summary>
        /// Ignored in BLE trainer mode. Pages whose two low bits are 3 are skipped, the rest are
        /// decrypted with hubID and the hub key. Only the IC400 type uses the result: 12-bit watts
        /// (0x01, 0x2C give 300) and, without a connected cadence source, cadence from byte 2.
        /// </summary>
        void HUB_Input(byte[] data)
        {
            if (bleTrainer) return;
            hubLastInput = DateTime.Now;
            byte[] out2 = new byte[8];
            out2[0] = data[1];
            out2[1] = data[2];
            out2[2] = data[3];
            out2[3] = data[4];
            out2[4] = data[5];
            out2[5] = data[6];
            out2[6] = data[7];
            out2[7] = data[8];
            if (hubID == 0) return;

            byte pageId = (byte)(out2[0] & 0x03);
            if (pageId == 3) return;

            out2 = crypto.DecryptData(hubID, out2, false);

            if (DeviceType == Device_Type.RENVEVIA_IC400)
            {
                this.realWat = (((int)out2[6] & 0x0F) * 256) + ((int)out2[7]);
                if (CAD_status != CONNECTION_STATUS.Connected)
                    this.cad = (int)out2[2];
            }
        }

        /// <summary>
        /// Byte 0 of an 8-byte page stays plain. Each later byte is mixed with byte 0 and both
        /// channel-ID bytes; when bit 1 of the previous plain byte is set, positions 1–3 use a key
        /// byte instead of the high ID byte, otherwise the nibbles are swapped. The one-argument
        /// overloads use the resistance-unit key.
        /// </summary>
        private static class crypto
        {
            static byte[] cryptKeyRU = { 0x00, 0x00, 0x00 };
            static byte[] cryptKeyHUB = { 0x00, 0x00, 0x00 };

            public static byte[] DecryptData(int channelId, byte[] data)
            {
                return DecryptData(channelId, data, true);
            }

            public static byte[] DecryptData(int channelId, byte[] data, bool RUchannel)
            {
                byte _bValue1 = 0;
                byte _bValue2 = (byte)(channelId & 0x00FF);
                byte _bValue3 = (byte)((channelId & 0xFF00u) >> 8);
                byte _tmp = 0;
                // Works on a copy, so the caller's array is left unchanged.
                byte[] _data = new byte[data.Length];
                byte[] Cryptkey = null;
                if (RUchannel)
                    Cryptkey = cryptKeyRU;
                else Cryptkey = cryptKeyHUB;

                Array.Copy(data, _data, data.Length);
                for (uint i = 1; i < 8; i++)
                {
                    _tmp = _data[i];
                    // _data[i-1] has already been decrypted when byte i is handled, so this tests
                    // the previous plain byte, the same byte EncryptData tests.
                    if ((byte)(_data[i - 1] & 0x02) > 0)
                    {
                        switch (i)
                        {
                            case 1:
                                _tmp ^= Cryptkey[0];
                                break;
                            case 2:
                                _tmp ^= Cryptkey[1];
                                break;
                            case 3:
                                _tmp ^= Cryptkey[2];
                                break;
                            default:
                                _tmp ^= _bValue3;
                                break;
                        }
                    }
                    else
                    {
                        _tmp ^= _bValue3;   // weird swap n stuff
                        // Nibble swap: 0x3C becomes 0xC3, undoing the swap in EncryptData.
                        _bValue1 = (byte)(_tmp << 4);
                        _tmp >>= 4;
                        _tmp += _bValue1;
                    }
                    _tmp ^= _data[0];
                    _tmp ^= _bValue2;

                    _data[i] = _tmp;
                }
                return _data;
            }

            public static byte[] EncryptData(int channelId, byte[] data)
            {
                return EncryptData(channelId, data, true);
            }

            /// <summary>
            /// Reverses DecryptData's steps: mix in the low ID byte and byte 0 first, then the key
            /// byte or the swap, then the high ID byte. It writes into the array it is given and
            /// returns that same array.
            /// </summary>
            public static byte[] EncryptData(int channelId, byte[] data, bool channelRU)
            {
                byte[] Cryptkey = null;
                if (channelRU)
                    Cryptkey = cryptKeyRU;
                else Cryptkey = cryptKeyHUB;

                byte _tmp = 0;
                byte _ch = 0;
                byte _chId1 = (byte)(channelId & 0x00FF);
                byte _chId2 = (byte)((channelId & 0xFF00u) >> 8);

                byte i = 1;
                // _prevByte keeps the previous plain byte, because data[i-1] has already been
                // overwritten with cipher text.
                byte _prevByte = data[0];
                byte _tmpByte = 0;
                for (; i < 8; ++i)
                {
                    _tmpByte = _prevByte;
                    _prevByte = data[i];

                    _tmp = data[i];
                    _tmp ^= _chId1;
                    _tmp ^= data[0];

                    if ((byte)(_tmpByte & 0x02) > 0)
                    {
                        switch (i)
                        {
                            case 1:
                                _tmp ^= Cryptkey[0];
                                break;
                            case 2:
                                _tmp ^= Cryptkey[1];
                                break;
                            case 3:
                                _tmp ^= Cryptkey[2];
                                break;
                            default:
                                _tmp ^= _chId2;
                                break;
                        }
                    }
                    else
                    {
                        _ch = (byte)(_tmp << 4);
                        _tmp >>= 4;
                        _tmp += _ch;
                        _tmp ^= _chId2;
                    }

                    data[i] = _tmp;
                }
                return data;
            }
        }

        /// <summary>
        /// Only in Slope mode, at most once a second: speed moves toward the speed the power model
        /// gives for the current watts, weight and slope, by at most 1 per call. On the BLE trainer
        /// path it first refreshes watts and sends the current commands.
        /// </summary>
        void SetSpeed()
        {
            if (ControlMode != ControlModeType.Slope) return;

            TimeSpan ts = DateTime.Now.Subtract(lastSpeedSet);
            // After a clock change the stamp is reset, but this call still returns because ts is
            // negative.
            if (ts.TotalSeconds < 0)
                lastSpeedSet = DateTime.Now;
            if (ts.TotalSeconds < 1) return;
            lastSpeedSet = DateTime.Now;
            double new_speed = speedRU;

            if (bleTrainer)
            {
                if (BleManager == null || BleManager.PowerDevice == null)
                    realWat = 0;
                else
                {
                    realWat = (int)BleManager.PowerDevice.Power;
                    SendData();
                }
            }
            new_speed = TalroDorPowerMath.GetSpeedFromWat(realWat, weight, slope);

            // Without power the speed may fall but not rise.
            if (realWat <= 0 && new_speed > speed) return;
            // From 10 toward 13.4 the speed becomes 11; toward 10.6 it becomes 10.6.
            if (Math.Abs(speed - new_speed) > 1.0)
            {
                if (speed > new_speed)
                    speed--;
                else
                    speed++;
            }
            else
                speed = (float)new_speed;
            // Below 1 the speed becomes 0, and it is capped at MAX_SPEED (about 17.78).
            if (speed < 1f) speed = 0f;
            if (speed > MAX_SPEED) speed = 100f / 5.625f;
        }

        private double GetWatInSlope(float slp, float _spd)
        {

            double spd = _spd;
            if (spd < 0)
                spd = (double)this.cad / 60 * bike.ActualGear.Ratio * IC_VIRTUAL_CIRCUMFERENCE;

            double eqWat = 0.30625 * spd * spd * 0.5;

            double eqAlt = 9.81 * (double)this.weight * Math.Asin((double)slope);

            double eqRR = 0.005 * (double)this.weight * 9.81;

            double retVals = (eqWat + eqRR + eqAlt) * spd;

            if (retVals < 0) retVals = 0.0;

            return retVals;
        }

        /// <summary>
        /// Handles KICKR pages on the resistance-unit channel and sends the current command every
        /// third power page. Page 0x10 gives cadence, an instant power and counters used for an
        /// average over events.
        /// </summary>
        void KICKR_Input(byte[] data)
        {
            if (kckrCounter > 2)
            {
                KICKR_SendData();
                kckrCounter = 0;
            }

            // 240 and 67 equal WF_ANT_RESPONSE_PAGE_ID and the sim-mode opcode, so this marks sim
            // mode acknowledged and trainerSetGrade stops re-sending it.
            if (data[1] == 240 && data[2] == 67)
                simSetSuccess = true;

            if (data[1] == 0x10)
            {
                ruLastInput = DateTime.Now;
                kckrCounter++;
                if (data[4] != 255)
                    cad = data[4];
                // This local shadows the speed field. Bytes 7 and 8 become watts when under 3000
                // above the current value; a page with event 0 and value 0 is turned into
                // int.MaxValue so it is never taken.
                int speed = data[7] + data[8] * 256;
                if (data[2] == 0 && speed == 0)
                    speed = int.MaxValue;
                if (speed - realWat < 3000)
                    realWat = speed;

                if (lstID < 0)
                {
                    lstID = data[2];
                    lstSum = data[5] + data[6] * 256;
                }
                else
                {
                    int ev_cur = data[2];
                    int sum_cur = data[5] + data[6] * 256;
                    // Wraps are undone before differencing: last event 250 and new event 3 differ
                    // by over 100, so the new event becomes 259, a gap of 9.
                    if (Math.Abs(ev_cur - lstID) > 100)
                    {
                        if (ev_cur > lstID) lstID += 256;
                        else ev_cur += 256;
                    }
                    if (Math.Abs(sum_cur - lstSum) > 10000)
                    {
                        if (sum_cur > lstSum) lstSum += 65535;
                        else sum_cur += 65535;
                    }

                    // An average is taken only after more than two events: sums 1000 and 1750 over
                    // 3 events give 250 W. The raw bytes, not the unwrapped values, become the new
                    // baseline.
                    if (Math.Abs(ev_cur - lstID) > 2)
                    {
                        int P = Math.Abs(lstSum - sum_cur);
                        if (P > 0)
                        {
                            realWat = Math.Abs(P / Math.Abs(ev_cur - lstID));

                        }
                        else
                            realWat = 0;
                        lstID = data[2];
                        lstSum = data[5] + data[6] * 256;
                        tm_watLastIncrement = DateTime.Now;
                        SetSpeed();
                    }
                }
                TimeSpan tps = DateTime.Now.Subtract(tm_watLastIncrement);
                // Five seconds without an average zeroes the watts and recomputes speed.
                if (tps.TotalSeconds > 5.0)
                {
                    this.realWat = 0;
                    SetSpeed();
                }
            }
        }

        /// <summary>
        /// In BLE trainer mode ANT resistance-unit pages are ignored; KICKR pages go to
        /// KICKR_Input. Other pages are stripped of the channel byte, decrypted when the page ID is
        /// 0 or 1, and answered through SendData on every second page.
        /// </summary>
        void RU_Input(byte[] data)
        {
            if (bleTrainer) return;
            if (antKickr && ruProfile == null || ruProfile != null && ruProfile.ProfileType == TalroDorDeviceProfileType.RU_KICKR)
            {
                KICKR_Input(data);
                return;
            }
            ruLastInput = DateTime.Now;
            byte[] out2 = new byte[8];
            out2[0] = data[1];
            out2[1] = data[2];
            out2[2] = data[3];
            out2[3] = data[4];
            out2[4] = data[5];
            out2[5] = data[6];
            out2[6] = data[7];
            out2[7] = data[8];

            // At 255 both counters restart at 0; otherwise dtIn grows by one per page.
            if (dtIn == 255)
            {
                dtIn = 0;
                dtSend = 0;
            }
            else dtIn++;
            if (devID == 0) return;

            byte pageId = (byte)(out2[0] & 0x03);
            if (pageId < 2)
                out2 = crypto.DecryptData(devID, out2);


            // Starting from 0 and 0, the third page (dtIn 2) sends and sets dtSend to 2; a dtSend
            // far above dtIn is reset to 0.
            if (dtIn >= dtSend + 2)
            {
                SendData();
                dtSend = dtIn;
            }
            else if (dtSend > dtIn + 10)
                dtSend = 0;
            pageId = (byte)(out2[0] & 0x03);
            switch (pageId)
            {
                case (byte)PowerMode.slope:
                case (byte)PowerMode.target:
                    // 12-bit watts, skipped for an IC400 with a connected hub because HUB_Input
                    // supplies them.
                    if (!(DeviceType == Device_Type.RENVEVIA_IC400 && hub_status == CONNECTION_STATUS.Connected))
                        this.realWat = (((int)out2[6] & 0x0F) * 256) + ((int)out2[7]);
                    // 12-bit speed in hundredths: bytes 0x0A and 0x28 give 2600, so 26.00.
                    speedRU = ((double)(((int)out2[4] & 0x0F) * 256 + (int)out2[5])) / 100.0;
                    if (ControlMode == ControlModeType.None)
                        speed = (float)speedRU;
                    // The resistance unit's cadence byte is used only when no hub or cadence
                    // source is connected, the type is not PowerBeam and the byte is not 255.
                    if (DeviceType != Device_Type.RENVEVIA_PowerBeam && out2[1] != 255
                        && hub_status != CONNECTION_STATUS.Connected
                        && CAD_status != CONNECTION_STATUS.Connected)
                    {
                        cad = out2[1];
                        if (CadenceSensorDataReceive != null)
                            CadenceSensorDataReceive(this);
                    }
                    if (ResistanceUnitDataReceive != null)
                        ResistanceUnitDataReceive(this);
                    if (DeviceDataReceive != null)
                        DeviceDataReceive(this);
                    break;
                case 2:

                    // Status page: four flag bits and a 12-bit beam position, a 16-bit roll time
                    // in milliseconds, mode and calibration status in the two nibbles of byte 5,
                    // and a 13-bit roll speed.
                    InfoLoaded = true;
                    bHome = (out2[1] & 0x80) > 0;
                    bAway = (out2[1] & 0x40) > 0;
                    bSpdUp = (out2[1] & 0x20) > 0;
                    bSpdDown = (out2[1] & 0x10) > 0;
                    beamPos = ((int)out2[1] & 0x0F) * 256 + ((int)out2[2] & 0xFF);
                    rollTime = TimeSpan.FromMilliseconds((double)((int)out2[3] * 256 + (int)out2[4]));
                    dev_mode = (Modes)(byte)((out2[5] & 0xF0) / 16);
                    calibStat = (CALIBRATION_STATUS)(byte)(out2[5] & 0x0F);
                    rollSpd = ((int)out2[6] & 0x1F) * 256 + ((int)out2[7] & 0xFF);

                    // During a roll-down a speed-phase code arms calibrationInited; after that
                    // pass or fail ends the calibration and any other code reports progress.
                    if (calibrating && dev_mode == Modes.CALIBRATION_MODE_ROLL_DOWN)
                    {
                        if (calibStat == CALIBRATION_STATUS.SPEED_BETWEEN_16_AND_4_MPH ||
                            calibStat == CALIBRATION_STATUS.SPEED_BETWEEN_22_AND_18_MPH ||
                            calibStat == CALIBRATION_STATUS.SPEED_LESS_18_MPH ||
                            calibStat == CALIBRATION_STATUS.SPEED_UP_22_MPH) calibrationInited = true;
                        if (calibrationInited)
                        {
                            if (calibStat == CALIBRATION_STATUS.CALIBRATION_PASS)
                            {
                                System.Console.Out.WriteLine(String.Format(System.DateTime.Now.ToShortTimeString() + "calibration finished pass"));
                                calibrated = true;
                                calibrating = false;
                                if (CalibrationPass != null)
                                    CalibrationPass(this);
                            }
                            else if (calibStat == CALIBRATION_STATUS.CALIBRATION_FAIL)
                            {
                                System.Console.Out.WriteLine(String.Format(System.DateTime.Now.ToShortTimeString() + "calibration finished fail"));
                                calibrated = false;
                                calibrating = false;
                                if (CalibrationFail != null)
                                    CalibrationFail(this);
                            }
                            else if (CalibrationProgress != null)
                                CalibrationProgress(this);
                        }
                        else if (CalibrationProgress != null)
                            CalibrationProgress(this);
                    }
                    break;
            }
        }

        public bool DeviceInfoLoaded
        {
            get { return InfoLoaded; }
        }


        #region Properties

        /// <summary>
        /// The values equal the page IDs 0 and 1 of data pages in RU_Input.
        /// </summary>
        public enum PowerMode
        {
            slope = 0,
            target = 1
        }

        /// <summary>
        /// Opcodes written to byte 1 of the 24-byte KICKR burst commands.
        /// </summary>
        private enum WFKICKRCommands_t
        {
            WF_WCPMCP_OPCODE_TRAINER_SET_RESISTANCE_MODE = 0x40,
            WF_WCPMCP_OPCODE_TRAINER_SET_STANDARD_MODE = 0x41,
            WF_WCPMCP_OPCODE_TRAINER_SET_ERG_MODE = 0x42,
            WF_WCPMCP_OPCODE_TRAINER_SET_SIM_MODE = 0x43,
            WF_WCPMCP_OPCODE_TRAINER_SET_CRR = 0x44,
            WF_WCPMCP_OPCODE_TRAINER_SET_C = 0x45,
            WF_WCPMCP_OPCODE_TRAINER_SET_GRADE = 0x46,
            WF_WCPMCP_OPCODE_TRAINER_SET_WIND_SPEED = 0x47,
            WF_WCPMCP_OPCODE_TRAINER_SET_WHEEL_CIRCUMFERENCE = 0x48,
            WF_WCPMCP_OPCODE_TRAINER_INIT_SPINDOWN = 0x49,
            WF_WCPMCP_OPCODE_TRAINER_READ_MODE = 0x4A,
            WF_WCPMCP_OPCODE_TRAINER_SPINDOWN_RESULT = 0x5A
        }

        /// <summary>
        /// Decoded from the high nibble of status page byte 5.
        /// </summary>
        private enum Modes
        {
            NO_MODE = 0,
            MANUAL_TARGET = 1,
            MANUAL_SLOPE = 2,
            WORKOUT_SEGMENT_TARHET_RANGE_MODE = 3,
            WORKOUT_SEGMENT_SLOPE_MODE = 4,
            CALIBRATION_MODE_WARM_UP = 12,
            CALIBRATION_MODE_ROLL_DOWN = 13,
            CALIBRATION_MODE_MANUAL = 14,
            CALIBRATION_MODE_RESTORE_FACTORY = 15,
            PC_MODE = 5
        }

        /// <summary>
        /// RU to HRM take 0 to 3, the same numbers as the conSorter search slots.
        /// </summary>
        public enum DevicePartType
        {
            NONE = -1,
            RU,
            CADENCE,
            HUB,
            HRM,
            PowerTab
        }

        /// <summary>
        /// Decoded from the low nibble of status page byte 5; NONE is only the starting value.
        /// </summary>
        public enum CALIBRATION_STATUS
        {
            NONE = -1,
            SPEED_LESS_18_MPH = 0,
            SPEED_BETWEEN_22_AND_18_MPH = 1,
            SPEED_UP_22_MPH = 2,
            SPEED_BETWEEN_16_AND_4_MPH = 3,
            CALIBRATION_PASS = 11,
            CALIBRATION_FAIL = 12
        }

        public enum CONNECTION_STATUS
        {
            Disconnected = 0,
            Connecting = 1,
            Connected = 2
        }

        public enum JOULE_MODE
        {
            WORKOUT_IN_PROGRESS = 0,
            GEAR_RATIO_REQUESTED = 1,
            CALIBRATION_IN_PROGRESS = 2,
            CALIBRATION_COMPLETE = 3,
            WORKOUT_COMPLETE = 4,
            WAITING_FOR_BUTTONS = 5,
            IDLE = 14,
            NO_STATE = 15
        }

        public enum JouleStatusType : int
        {
            none = 0,
            beforeride = 1,
            afterride = 2,
            ride = 3
        }

        public TalroDorDeviceProfile HRMProfile
        {
            get { return hrmProfile; }
            set { hrmProfile = value; }
        }

        public TalroDorDeviceProfile CadenceProfile
        {
            get { return cadProfile; }
            set { cadProfile = value; }
        }
        public TalroDorDeviceProfile RUProfile
        {
            get { return ruProfile; }
            set { ruProfile = value; }
        }
        /// <summary>
        /// A connected BLE remote makes this false even when the ANT link is up.
        /// </summary>
        public bool Joule_ANTConnection
        {
            get
            {
                if (BleManager != null && BleManager.RemoteControlDevice != null && BleManager.RemoteControlDevice.Connected)
                    return false;
                return (joule_status == CONNECTION_STATUS.Connected);
            }
        }
        /// <summary>
        /// A connected BLE remote is reported as Connected whatever the ANT link does.
        /// </summary>
        public CONNECTION_STATUS Joule_Status
        {
            get
            {
                if (BleManager != null && BleManager.RemoteControlDevice != null && BleManager.RemoteControlDevice.Connected)
                    return CONNECTION_STATUS.Connected;
                return joule_status;
            }
        }

        /// <summary>
        /// Goes through DeviceStatus, so it follows the BLE trainer when that path is on.
        /// </summary>
        public CONNECTION_STATUS RU_status
        {
            get { return DeviceStatus; }
        }

        /// <summary>
        /// On the BLE path, a missing manager or missing trainer devices mean Disconnected, a
        /// connected power-beam or KICKR device means Connected, anything else Connecting.
        /// </summary>
        public override CONNECTION_STATUS DeviceStatus
        {
            get
            {
                if (!bleTrainer) return ru_status;
                if (BleManager == null || BleManager.PowerBeamDevice == null && BleManager.KickerDevice == null)
                    return CONNECTION_STATUS.Disconnected;
                if (BleManager.PowerBeamDevice != null && BleManager.PowerBeamDevice.Connected)
                    return CONNECTION_STATUS.Connected;
                if (BleManager.KickerDevice != null && BleManager.KickerDevice.Connected)
                    return CONNECTION_STATUS.Connected;
                return CONNECTION_STATUS.Connecting;
            }
        }
        /// <summary>
        /// HUB_Input and RU_Input read this, so a connected BLE cadence source also stops them from
        /// writing cadence.
        /// </summary>
        public CONNECTION_STATUS CAD_status
        {
            get
            {
                if (bleCad)
                {
                    if (BleManager == null || BleManager.ComboDevice == null) return CONNECTION_STATUS.Disconnected;
                    if (BleManager.ComboDevice.Connected) return CONNECTION_STATUS.Connected;
                    return CONNECTION_STATUS.Connecting;
                }
                return cad_status;
            }
        }

        /// <summary>
        /// With bleHrm set but no manager, the ANT status is returned.
        /// </summary>
        public CONNECTION_STATUS HRM_status
        {
            get
            {
                if (bleHrm && BleManager != null)
                {
                    BLEDeviceHRM hrDev = BleManager.HeartRateDevice;
                    if (hrDev == null) return CONNECTION_STATUS.Disconnected;
                    if (hrDev.Connected) return CONNECTION_STATUS.Connected;
                    return CONNECTION_STATUS.Connecting;
                }
                else
                    return hrm_status;
            }
        }

        public CALIBRATION_STATUS CalibrationProgressStatus
        {
            get
            {
                return calibStat;
            }
        }

        /// <summary>
        /// The BLE path reports KICKR first, then IC400 or PowerBeam from the power-beam mode. The
        /// ANT path lets a profile decide before the learned type.
        /// </summary>
        public override Device_Type DeviceType
        {
            get
            {
                if (bleTrainer)
                {
                    if (BleManager != null && BleManager.KickerDevice != null) return Device_Type.KICKR;
                    if (BleManager != null && BleManager.PowerBeamDevice != null && BleManager.PowerBeamDevice.IC400Mode)
                        return Device_Type.RENVEVIA_IC400;
                    return Device_Type.RENVEVIA_PowerBeam;
                }
                else
                {
                    if (ruProfile != null)
                    {
                        switch (ruProfile.ProfileType)
                        {
                            case TalroDorDeviceProfileType.RU_CRU: return Device_Type.RENVEVIA_IC400;
                            case TalroDorDeviceProfileType.RU_KICKR: return Device_Type.KICKR;
                            default: return Device_Type.RENVEVIA_PowerBeam;
                        }
                    }
                    return devType;
                }
            }
            // Stores the learned type, which the getter ignores while a profile or the BLE path
            // decides.
            set { devType = value; }
        }

        public ushort DeviceID
        {
            get { return devID; }
            set { devID = value; }
        }

        public ushort CadenceID
        {
            get { return cadID; }
            set { cadID = value; }
        }

        public ushort JouleID
        {
            get { return jouleID; }
        }

        public ushort HeartRateID
        {
            get { return hrmID; }
            set { hrmID = value; }
        }
        public ushort HUBID
        {
            get { return hubID; }
            set { hubID = value; }
        }

        /// <summary>
        /// BLE cadence is revolutions per second: 1.5 gives 90.
        /// </summary>
        public override int Cadence
        {
            get
            {
                if (bleCad)
                {
                    if (BleManager == null || BleManager.ComboDevice == null) return 0;
                    return (int)(BleManager.ComboDevice.Cadence * 60.0);
                }
                if (bleTrainer && BleManager != null && BleManager.PowerDevice != null && BleManager.PowerDevice.CrankEnabled)
                    return (int)(BleManager.PowerDevice.Cadence * 60.0);
                return base.Cadence;
            }
        }
        /// <summary>
        /// Any heart rate is reported as 0 unless its source is connected.
        /// </summary>
        public override int HeartRate
        {
            get
            {
                if (bleHrm && BleManager != null)
                {
                    BLEDeviceHRM hrDev = BleManager.HeartRateDevice;
                    if (hrDev == null || !hrDev.Connected)
                        return 0;
                    else return hrDev.HRM;
                }
                else
                {
                    if (this.HRM_status != CONNECTION_STATUS.Connected)
                        return 0;
                    else
                        return this.hrm;
                }
            }
        }

        public bool CalibrationInProgress
        {
            get { return calibrating; }
        }

        /// <summary>
        /// On the BLE trainer path the power-beam device answers; BleManager must then be set.
        /// </summary>
        public bool CalibrationProgressInited
        {
            get
            {
                if (bleTrainer && BleManager.PowerBeamDevice != null)
                    return BleManager.PowerBeamDevice.CalibrationInitialized;
                return calibrationInited;
            }
        }

        public bool IsCalibrated
        {
            get { return calibrated; }
        }

        public TimeSpan CalibrationRollTime
        {
            get { return rollTime; }
        }

        public override bool SupportHeartRate
        {
            get
            {
                return true;
            }
        }

        public override bool SupportCadence
        {
            get
            {
                return true;
            }
        }
        public override bool SupportGear
        {
            get
            {
                return DeviceType == Device_Type.RENVEVIA_IC400;
            }
        }
        /// <summary>
        /// Calibration is offered exactly where gearing is, which is the IC400 type.
        /// </summary>
        public override bool SupportCalibration
        {
            get
            {
                return SupportGear;
            }
        }
        public double TimePredict
        {
            get
            {
                switch (DeviceType)
                {
                    case Device_Type.RENVEVIA_IC400: return PREDICT_SLOPE_TIME_IC;
                }
                return PREDICT_SLOPE_TIME_PB;
            }
        }
        /// <summary>
        /// Clearing it stops the master timer from sending; the channel stays open.
        /// </summary>
        public bool JouleEnabled
        {
            get
            {
                return jouleEnabled;
            }
            set
            {
                jouleEnabled = value;
            }
        }
        /// <summary>
        /// When false, cadence searches stop unless cadence is the pinned part; HeartRateEnabled
        /// works the same way for heart rate.
        /// </summary>
        public bool CadenceEnabled
        {
            get
            {
                return cadEnabled;
            }
            set
            {
                cadEnabled = value;
            }
        }
        public bool HeartRateEnabled
        {
            get
            {
                return hrmEnabled;
            }
            set
            {
                hrmEnabled = value;
            }
        }

        public override float GearRatio
        {
            get
            {
                if (bike != null)
                    return (float)bike.ActualGear.Ratio;
                return 1.0f;
            }
        }
        /// <summary>
        /// The setter compares with the getter, so with a bike profile an index equal to the bike's
        /// current index is ignored.
        /// </summary>
        public override int GearIndex
        {
            get
            {
                if (bike != null)
                    return bike.ActualGerIndex;
                return gearIndex;
            }
            set
            {
                if (GearIndex == value) return;
                gearIndex = value;
                if (bike != null)
                    bike.ActualGerIndex = gearIndex;
            }
        }

        public override int GearCount
        {
            get
            {
                if (bike != null)
                    return bike.Gears.Count;
                return 1;
            }
        }


        /// <summary>
        /// The base shift runs first, then the bike profile or gearIndex, and on the BLE path the
        /// power-beam device gets the new ratio.
        /// </summary>
        public override void GearUp()
        {
            base.GearUp();
            if (bike != null)
            {
                bike.GearUp();
            }
            else
                gearIndex++;
            // Without a BikeProfile, the shift is sent without updating the gear ratio.
            if (bleTrainer  && BleManager.PowerBeamDevice != null)
            {
                if (bike != null)
                    BleManager.PowerBeamDevice.GearRatio = bike.ActualGear.Ratio;
                BleManager.PowerBeamDevice.Gear();
            }
        }
        /// <summary>
        /// Bits 5 and 4 of status page byte 1.
        /// </summary>
        public bool SpeedUpFlag
        {
            get { return bSpdUp; }
        }
        public bool SpeedDownFlag
        {
            get { return bSpdDown; }
        }
        /// <summary>
        /// Mirrors GearUp in the other direction.
        /// </summary>
        public override void GearDown()
        {
            base.GearDown();
            if (bike != null)
            {
                bike.GerDown();
            }
            else
                gearIndex--;
            if (bleTrainer && BleManager.PowerBeamDevice != null)
            {
                if (bike != null)
                    BleManager.PowerBeamDevice.GearRatio = bike.ActualGear.Ratio;
                BleManager.PowerBeamDevice.Gear();
            }
        }
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Stores the ride time to be used by the device.
        /// </summary>
        /// <param name="time">Time in seconds.</param>
        public void SetRideTime(double time)
        {
            // Sent as a 16-bit count in the program-control page.
            jouleTime = time;
        }

        /// <summary>
        /// Pauses this instance of the Joule.
        /// </summary>
        public void Pause()
        {
            // Only changes the status byte to 0x02 while the status is ride.
            joulePaused = true;
        }

        /// <summary>
        /// Resumes this instance of the Joule.
        /// </summary>
        public void Resume()
        {
            joulePaused = false;
        }

        /// <summary>
        /// A negative prediction wins over the current slope in SendData.
        /// </summary>
        public void SetPredictedSlope(double predictedSlope)
        {
            this.predictedSlope = predictedSlope;
        }

        #endregion Public Methods

        /// <summary>
        /// The BLE trainer path sends a grade or erg command to each present KICKR and power-beam
        /// device. The KICKR ANT path uses burst commands. Otherwise an 8-byte page is built,
        /// encrypted with devID and broadcast only when the resistance unit is Connected.
        /// </summary>
        void SendData()
        {
            if (bleTrainer)
            {
                Device.BLE.BLEKicker kickr = BleManager.KickerDevice;
                if (kickr != null)
                {
                    // Free mode is sent as a fixed 100 W erg target.
                    if (mode == ControlModeType.Slope)
                        kickr.trainerSetGrade(slope, weight);
                    else if (mode == ControlModeType.Wat)
                        kickr.trainerSetErgMode((ushort)watMax);
                    else
                        kickr.trainerSetErgMode(100);
                }

                Device.BLE.BLEPowerBeam pb = BleManager.PowerBeamDevice;
                if (pb != null)
                {

                    if (mode == ControlModeType.Slope)
                    {
                        if (bike != null)
                            BleManager.PowerBeamDevice.GearRatio = bike.ActualGear.Ratio;
                        pb.trainerSetSlopeMode(weight, slope);
                    }
                    else if (mode == ControlModeType.Wat)
                        pb.trainerSetErgMode((ushort)watMax);
                    else
                        pb.trainerSetErgMode(100);
                }
            }
            else if (antKickr && ruProfile == null || ruProfile != null && ruProfile.ProfileType == TalroDorDeviceProfileType.RU_KICKR)
            {
                KICKR_SendData();
            }
            else
            {
                byte[] ss = new byte[8];
                // Byte 0 carries the sequence; 255 wraps to 1, skipping 0.
                if (OutCntr == 0xFF)
                    OutCntr = 0x01;
                else
                    OutCntr++;
                ss[0] = OutCntr;
                // While calibrating, the page carries the calibration command in byte 1 and zeros
                // elsewhere.
                if (calibrating)
                {
                    ss[1] = 208;
                }
                else
                    switch (mode)
                    {
                        case ControlModeType.None:
                            ss[1] = 48;
                            ss[2] = 6;
                            ss[3] = (byte)64;
                            ss[4] = (byte)100;
                            if (DeviceType == Device_Type.RENVEVIA_IC400)
                            {
                                // IC400 pages carry hubID high byte first in bytes 5 and 6; other
                                // types send zeros.
                                ss[5] = (byte)((hubID & 0xFF00) / 256);
                                ss[6] = (byte)(hubID & 0xFF);
                            }
                            else
                            {
                                ss[5] = (byte)0;
                                ss[6] = (byte)0;
                            }
                            break;
                        case ControlModeType.Slope:
                            // Negative prediction first, then a negative current slope, else the
                            // prediction: slope 0.03 and prediction 0.05 give 0.05; slope -0.02
                            // and prediction 0.04 give -0.02.
                            float calcSlope = slope;
                            if (predictedSlope < 0.0) calcSlope = (float)predictedSlope;
                            else
                                if (slope < 0) calcSlope = slope;
                                else calcSlope = (float)predictedSlope;

                            // The slope page is used for non-negative slopes, and for every slope
                            // on the IC400 type.
                            if (calcSlope >= 0.0f || DeviceType == Device_Type.RENVEVIA_IC400)
                            {
                                ss[1] = 32;
                                int gr = 1;
                                // Ratio × 33.33 clamped to 34–255: ratio 2.5 gives 83; without a
                                // bike profile the value becomes 34.
                                if (bike != null)
                                    gr = (int)(bike.ActualGear.Ratio * 33.33f);
                                if (gr < 34) gr = 34;
                                if (gr > 255) gr = 255;
                                ss[2] = (byte)gr;
                                ss[3] = (byte)weight;
                                // Slope × 1000 capped at 255: 0.05 gives 50 and 0.3 gives 255. A
                                // negative IC400 slope of -0.02 is sent as 20 with 8 in byte 7.
                                int spdTmp = (int)(calcSlope * 1000f);
                                if (spdTmp > 255) spdTmp = 255;
                                if (spdTmp < 0)
                                    if (DeviceType == Device_Type.RENVEVIA_PowerBeam)
                                        spdTmp = 0;

                                ss[4] = (byte)Math.Abs(spdTmp);
                                if (DeviceType == Device_Type.RENVEVIA_IC400)
                                {
                                    ss[5] = (byte)((hubID & 0xFF00) / 256);
                                    ss[6] = (byte)(hubID & 0xFF);
                                }
                                else
                                {
                                    ss[5] = (byte)0;
                                    ss[6] = (byte)0;
                                }
                                if (calcSlope < 0.0f)
                                    ss[7] = 8;
                                else
                                    ss[7] = 0;
                            }
                            else
                            {
                                // Descents on other types become a watt target from speedRU,
                                // weight and slope; it becomes 0 when the profile's
                                // CalibrationFunction × speedRU exceeds it. 300 W (0x12C) packs as
                                // 0x12, 0xC1, 0x2C.
                                ss[1] = 0x10;
                                int DYN_WAT = 0;
                                DYN_WAT = (int)TalroDorPowerMath.GetWattFromSpeed(speedRU, this.weight, calcSlope);

                                double combination = this.RUProfile != null ? this.RUProfile.CalibrationFunction * speedRU : 0.0;
                                if (combination > DYN_WAT)
                                    DYN_WAT = 0;
                                if (DYN_WAT < 0)
                                    DYN_WAT = 0;
                                ss[2] = (byte)((DYN_WAT & 4080) >> 4);
                                ss[3] = (byte)((DYN_WAT & 15) * 16 + (int)((DYN_WAT & 3840) >> 8));
                                ss[4] = (byte)(DYN_WAT & 255);
                                if (DeviceType == Device_Type.RENVEVIA_IC400)
                                {
                                    ss[5] = (byte)((hubID & 0xFF00) / 256);
                                    ss[6] = (byte)(hubID & 0xFF);
                                }
                                else
                                {
                                    ss[5] = (byte)0;
                                    ss[6] = (byte)0;
                                }
                                ss[7] = 0;
                            }
                            break;
                        case ControlModeType.Wat:
                            ss[1] = 48;
                            // Same packing, but bits 4–11 and 0–3 of watMax and bits 8–11 and 0–7
                            // of watMin: max 250 and min 200 give 0x0F, 0xA0, 0xC8.
                            ss[2] = (byte)((watMax & 4080) >> 4);
                            ss[3] = (byte)((watMax & 15) * 16 + (int)((watMin & 3840) >> 8));
                            ss[4] = (byte)(watMin & 255);
                            if (DeviceType == Device_Type.RENVEVIA_IC400)
                            {
                                ss[5] = (byte)((hubID & 0xFF00) / 256);
                                ss[6] = (byte)(hubID & 0xFF);
                            }
                            else
                            {
                                ss[5] = (byte)0;
                                ss[6] = (byte)0;
                            }
                            ss[7] = 0;
                            break;
                    }
                ss = crypto.EncryptData(devID, ss);
                if (ru_status == CONNECTION_STATUS.Connected)
                    channelRU.sendBroadcastData(ss);
            }
        }

        /// <summary>
        /// A 24-byte burst: bytes 0–3 header, opcode and sequence, then fixed filler fields, and
        /// the target watts little-endian in bytes 16 and 17. Clearing simSetSuccess and lastSimSet
        /// makes the next grade command send sim mode first.
        /// </summary>
        void trainerSetErgMode(ushort usWatts)
        {
            simSetSuccess = false;
            lastSimSet = DateTime.MinValue;
            if (ucCommandSequenceTx >= 0xFF)
                ucCommandSequenceTx = 0;
            else ucCommandSequenceTx++;

            // build the message to be sent
            byte[] aucPowerRequest = new byte[24];
            ushort usIndex = 0;
            aucPowerRequest[usIndex++] = 72;
            aucPowerRequest[usIndex++] = (byte)WFKICKRCommands_t.WF_WCPMCP_OPCODE_TRAINER_SET_ERG_MODE;
            aucPowerRequest[usIndex++] = ucCommandSequenceTx;
            aucPowerRequest[usIndex++] = 3;
            aucPowerRequest[usIndex++] = byte.MaxValue;// Resistance
            aucPowerRequest[usIndex++] = byte.MaxValue;// Target Power
            aucPowerRequest[usIndex++] = byte.MaxValue;// Wind Resistance
            aucPowerRequest[usIndex++] = byte.MaxValue;// Slope/Grade
            aucPowerRequest[usIndex++] = 32;// Wheel diameter;  
            aucPowerRequest[usIndex++] = 0;// Gear ratio;
            aucPowerRequest[usIndex++] = 0xAA;// Rolling resistance
            aucPowerRequest[usIndex++] = 0xAA;// Wind Resistance coeff
            aucPowerRequest[usIndex++] = 0;// Wind speed
            aucPowerRequest[usIndex++] = 0;// Draft Factor
            aucPowerRequest[usIndex++] = 0;
            aucPowerRequest[usIndex++] = 0;
            aucPowerRequest[usIndex++] = (byte)(usWatts & 0xFF); // low byte
            aucPowerRequest[usIndex++] = (byte)((usWatts & 0xFF00) >> 8); // high byte
            // send the power request- expects a response on the ack channel
            channelRU.sendBurstTransfer(aucPowerRequest);
        }

        /// <summary>
        /// Weight in hundredths little-endian in bytes 16 and 17 (82.5 gives 8250 = 0x3A, 0x20),
        /// followed by the two fixed coefficients. The timestamp makes trainerSetGrade wait 20
        /// seconds before re-sending while no acknowledgement arrives.
        /// </summary>
        void trainerSetSimMode(float fWeight)
        {
            lastSimSet = DateTime.Now;
            if (ucCommandSequenceTx >= 0xFF)
                ucCommandSequenceTx = 0;
            else ucCommandSequenceTx++;

            // build the message to be sent
            byte[] aucPowerRequest = new byte[24];
            ushort usIndex = 0;
            ushort usTmpWeight = (ushort)((double)fWeight * 100.0);
            ushort C_crr = 4;
            ushort C_Crv = 600;
            aucPowerRequest[usIndex++] = 72;
            aucPowerRequest[usIndex++] = (byte)WFKICKRCommands_t.WF_WCPMCP_OPCODE_TRAINER_SET_SIM_MODE;
            aucPowerRequest[usIndex++] = ucCommandSequenceTx;
            aucPowerRequest[usIndex++] = 3;
            aucPowerRequest[usIndex++] = byte.MaxValue;// Resistance
            aucPowerRequest[usIndex++] = byte.MaxValue;// Target Power
            aucPowerRequest[usIndex++] = byte.MaxValue;// Wind Resistance
            aucPowerRequest[usIndex++] = byte.MaxValue;// Slope
            aucPowerRequest[usIndex++] = 32;// Wheel diameter;  
            aucPowerRequest[usIndex++] = 0;// Gear ratio;
            aucPowerRequest[usIndex++] = 0xAA;// Rolling resistance
            aucPowerRequest[usIndex++] = 0xAA;// Wind Resistance coeff
            aucPowerRequest[usIndex++] = 0;// Wind speed
            aucPowerRequest[usIndex++] = 0;// Draft Factor
            aucPowerRequest[usIndex++] = 0;
            aucPowerRequest[usIndex++] = 0;
            aucPowerRequest[usIndex++] = (byte)((usTmpWeight & 0x00FF));// Weight LSB
            aucPowerRequest[usIndex++] = (byte)(((usTmpWeight & 0xFF00) >> 8));// Weight MSB            
            aucPowerRequest[usIndex++] = (byte)((C_crr & 0x00FF));// CRR LSB
            aucPowerRequest[usIndex++] = (byte)(((C_crr & 0xFF00) >> 8)); // CRR MSB            
            aucPowerRequest[usIndex++] = (byte)((C_Crv & 0x00FF));// Cw LSB
            aucPowerRequest[usIndex++] = (byte)(((C_Crv & 0xFF00) >> 8));// Cw MSB
            // send the power request- expects a response on the ack channel
            channelRU.sendBurstTransfer(aucPowerRequest);
        }


        /// <summary>
        /// While sim mode is not acknowledged and over 20 seconds old, this call sends sim mode
        /// with rider plus bike weight instead of the grade. The grade is clamped to ±1, shifted by
        /// 1 and scaled by 32768: 0.05 gives 34406 (0x66, 0x86) and -1 gives 0.
        /// </summary>
        void trainerSetGrade(float fGrade)
        {
            if (!simSetSuccess)
            {
                double span = DateTime.Now.Subtract(lastSimSet).TotalSeconds;

                if (span < 0) lastSimSet = DateTime.MinValue;
                if (span > 20.0)
                {
                    if (bike != null)
                        trainerSetSimMode(weight + (float)bike.Weight);
                    else
                        trainerSetSimMode(weight);
                    return;
                }
            }
            if (ucCommandSequenceTx >= 0xFF)
                ucCommandSequenceTx = 0;
            else ucCommandSequenceTx++;

            // build the message to be sent
            byte[] aucPowerRequest = new byte[24];
            ushort usIndex = 0;
            // bound the grade:
            if (fGrade > 1)
                fGrade = 1;
            if (fGrade < -1)
                fGrade = -1;
            // make sure it's positive:
            fGrade += 1;
            ushort scaledGrade = (ushort)((fGrade) * 65536f / 2f);
            aucPowerRequest[usIndex++] = 72;
            aucPowerRequest[usIndex++] = (byte)WFKICKRCommands_t.WF_WCPMCP_OPCODE_TRAINER_SET_GRADE;
            aucPowerRequest[usIndex++] = ucCommandSequenceTx;
            aucPowerRequest[usIndex++] = 3;
            aucPowerRequest[usIndex++] = byte.MaxValue;// Resistance
            aucPowerRequest[usIndex++] = byte.MaxValue;// Target Power
            aucPowerRequest[usIndex++] = byte.MaxValue;// Wind Resistance
            aucPowerRequest[usIndex++] = byte.MaxValue;// Slope
            aucPowerRequest[usIndex++] = 32;// Wheel diameter;  
            aucPowerRequest[usIndex++] = 0;// Gear ratio;
            aucPowerRequest[usIndex++] = 0xAA;// Rolling resistance
            aucPowerRequest[usIndex++] = 0xAA;// Wind Resistance coeff
            aucPowerRequest[usIndex++] = 0;// Wind speed
            aucPowerRequest[usIndex++] = 0;// Draft Factor
            aucPowerRequest[usIndex++] = 0;
            aucPowerRequest[usIndex++] = 0;
            aucPowerRequest[usIndex++] = (byte)(scaledGrade & 0xFF);// Grade LSB
            aucPowerRequest[usIndex++] = (byte)((scaledGrade & 0xFF00) >> 8); // Grade MSB                
            channelRU.sendBurstTransfer(aucPowerRequest);
        }

        /// <summary>
        /// On the BLE path outside Slope mode the power device's speed is scaled by 3.6 (7.5 gives
        /// 27); otherwise the speed set by SetSpeed or RU_Input is returned.
        /// </summary>
        public override float Speed
        {
            get
            {
                if (bleTrainer && ControlMode != ControlModeType.Slope)
                {
                    if (BleManager == null || BleManager.PowerDevice == null)
                        return 0f;
                    else return (float)BleManager.PowerDevice.Speed * 3.6f;
                }
                else return base.Speed;
            }
            set
            {
                base.Speed = value;
            }
        }
        /// <summary>
        /// On the BLE path a new limit is sent at once and the watts are refreshed from the power
        /// device.
        /// </summary>
        public override int WatHighLimit
        {
            get
            {
                return base.WatHighLimit;
            }
            set
            {
                base.WatHighLimit = value;
                if (bleTrainer)
                {
                    SendData();
                    BLEPowerMeter powerDevice = BleManager.PowerDevice;
                    if (powerDevice != null)
                    {
                        realWat = (int)powerDevice.Power;

                    }

                }
            }
        }
        /// <summary>
        /// Wat mode sends an erg target of watMax, Slope mode the current grade, any other mode a
        /// 100 W erg target.
        /// </summary>
        void KICKR_SendData()
        {
            if (ControlMode == ControlModeType.Wat)
                trainerSetErgMode((ushort)watMax); else
                if (ControlMode == ControlModeType.Slope)
                    trainerSetGrade(slope);
                else trainerSetErgMode(100);
        }
    }
}
