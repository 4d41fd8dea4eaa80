/*
 * Drives a fitness machine over a serial COM port from a background thread that opens the port,
 * identifies the machine, then polls it and sends targets. The connection moves through
 * Connecting, TypeSearching, IdSearching and TypeNameSearching to Connected. On each pass, about
 * every 200 ms, the thread writes the query for the current stage, and PacketInput advances the
 * stage on each CR/LF-terminated reply. The type reply picks the product, the sport type and the
 * limits that clamp wattage, speed and slope. Once connected, cycling and walking machines use the
 * wattage routines and running machines the speed/slope routines. Console level changes and
 * CTS/DSR line drops become gear events, raised on the main form's thread through the Invoking*
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO.Ports;
using System.Security.Permissions;
using System.Management;
using Data.User;
using Device.TalroDor;

namespace Device.ELNERIO
{

    /// <summary>
    /// Slope-to-wattage behaviour comes from SlopeTranformDevice; this class adds the serial
    /// protocol and clamps targets to per-model limits.
    /// </summary>
    public class ElnerioDevice : SlopeTranformDevice, IDeviceBikeProfiled, IDeviceAutoGear
    {
        /// <summary>
        /// Internal handshake stage. DeviceStatus folds the three searching stages into Connecting,
        /// and ClosePort returns it to Disconnected, which makes the worker thread retry the port.
        /// </summary>
        private ElnerioConnectionStatus state = ElnerioConnectionStatus.Disconnected;
        /// <summary>
        /// User weight alone. The base weight field holds user plus bike weight, so the BikeProfile
        /// and Weight setters both rebuild it from this value.
        /// </summary>
        private int usrWeight = 75;
        /// <summary>
        /// Step counter shared by the CyclingRoutine and RunningRoutine send schedules. Starting at
        /// 10 makes the first cycling pass send the PW wattage command at once, and the first
        /// running pass go straight to a PI/PS set point.
        /// </summary>
        private int pacST = 10;
        private int comPort;

        /// <summary>
        /// Received characters not yet ended by a line terminator; the worker thread appends to it
        /// and cuts complete lines off the front.
        /// </summary>
        private string commBuffer = "";
        /// <summary>
        /// Tab-separated tokens carried between cycling lines until a token with a colon arrives;
        /// CyclingInput then removes them up to and including that token.
        /// </summary>
        private List<string> tmpStrs = new List<string>();

        private DeviceSportType type;

        private Device_Type product;

        private BikeProfile bike;

        /// <summary>
        /// Last console time parsed by CyclingInput. The 1900 start value can never equal a parsed
        /// 00:mm:ss time, so the first 00:00 reading counts as a change.
        /// </summary>
        private DateTime lsDisplayTime = new DateTime(1900, 1, 1, 0, 0, 0, 0);

        /// <summary>
        /// Device limits set by SetMaxWat, SetMaxSpeed and SetMaxNaklon after the type reply; they
        /// stay 0 until then. mxNaklon is in whole percent and is divided by 100 in the Slope
        /// setter.
        /// </summary>
        protected int mxWat, mxNaklon;
        protected float mxSpeed;
        /// <summary>
        /// Last readings of columns 3 and 4 in UnknownInput; -1 means no reading yet, so the first
        /// value is stored without raising a gear event.
        /// </summary>
        int unVl3 = -1, unVl4 = -1;

        /// <summary>
        /// True while a PW command has been sent and the console has not yet echoed that wattage;
        /// while set, wattage changes are not taken as gear presses. OpenCom clears it and
        /// CyclingRoutine sets it after each PW.
        /// </summary>
        private bool chwat = true;

        private int typeID;
        private string devID;
        private string devUnknownName;

        private bool disposing = false;
        /// <summary>
        /// Previous CTS and DSR line levels, so only a drop from high to low raises a gear event.
        /// </summary>
        private bool cts, dsr;

        /// <summary>
        /// Time of the last received line. MinValue makes the watchdog's over-20-seconds branch
        /// reset it on the first pass instead of reporting a timeout.
        /// </summary>
        DateTime lastInput = DateTime.MinValue;
        /// <summary>
        /// Time of the last OpenCom call. MinValue lets the first pass open the port at once; it
        /// also drives retry and give-up timing while Connecting.
        /// </summary>
        DateTime lastConnectAttemp = DateTime.MinValue;

        /// <summary>
        /// Counts ACK or RUN replies while Connecting; the fourth one moves on to type searching.
        /// </summary>
        private int startMsgCounter = 0;

        /// <summary>
        /// Protocol found by the last completed handshake: 0 unknown, 1 for 9600 baud (polled with
        /// ST), 2 for 57600 baud (polled with ES1).
        /// </summary>
        private int ergoNewState = 0;
        /// <summary>
        /// Baud choice for the next OpenCom: true for 57600, false for 9600.
        /// </summary>
        private bool ergoNewStateSwitch = false;

        /// <summary>
        /// CR LF, appended to every command and used as the main line terminator when splitting
        /// input.
        /// </summary>
        private string EndString;

        /// <summary>
        /// Launched on device connect
        /// </summary>
        public override event DeviceAction DeviceConnected;

        /// <summary>
        /// Launched when some data are received
        /// </summary>
        public override event DeviceAction DeviceDataReceive;

        /// <summary>
        /// Launched on disconnect
        /// </summary>
        public override event DeviceAction DeviceDisconnected;

        /// <summary>
        /// Launched when usb found and start connecting
        /// </summary>
        public override event DeviceAction DeviceStartConnecting;

        /// <summary>
        /// Raised on the main form's thread for gear up/down from CTS/DSR drops or console wattage
        /// changes, and for running start and stop detected from speed changes.
        /// </summary>
        public override event DeviceButtonAction ButtonClick;

        /// <summary>
        /// Returns actual com port number for current device
        /// </summary>
        public int COMPort { get { return comPort; } }

        /// <summary>
        /// Maximum watt of current device
        /// </summary>
        public override int WatHighLimit
        {
            get
            {
                return base.WatHighLimit;
            }
            set
            {
                // The upper limit cannot exceed the device maximum; for example 800 on a 400 W
                // machine is stored as 400.
                if (value > mxWat) base.WatHighLimit = mxWat;
                else base.WatHighLimit = value;
            }
        }

        /// <summary>
        /// Minimum watt of current device
        /// </summary>
        public override int WatLowLimit
        {
            get
            {
                return base.WatLowLimit;
            }
            set
            {
                // A low limit above the device maximum is ignored, and the previous value is kept.
                if (value > mxWat) return;
                base.WatLowLimit = value;

            }
        }

        /// <summary>
        /// The smaller of the device maximum and the base class's watMax.
        /// </summary>
        public int MaxGearWattage { get { return Math.Min(mxWat, watMax); } }

        public override bool SupportRealWat
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// Current bike profile
        /// </summary>
        public BikeProfile BikeProfile
        {
            get
            {
                return bike;
            }
            set
            {
                // The profile takes the device's current gear index, and total weight becomes user
                // plus bike weight, e.g. 75 + 9 gives 84.
                bike = value;
                bike.ActualGerIndex = gearIndex;
                weight = (int)(usrWeight + bike.Weight);
            }
        }

        public int WATT_EFFECT_DOWN_SPEED
        {
            get { return 50; }
        }

        public int WATT_EFFECT_UP_SPEED
        {
            get { return 40; }
        }

        #region Override
        /// <summary>
        /// Set or return user weight
        /// </summary>
        public override int Weight
        {
            get
            {
                return base.Weight;
            }
            set
            {

                // Keeps user weight both in the base and in usrWeight, then rebuilds the total
                // weight, adding the bike's weight when a profile is set.
                base.Weight = value;
                usrWeight = value;
                if (bike != null) weight = (int)(usrWeight + bike.Weight);
                else weight = usrWeight;

                // Total weight changed, so the slope-derived wattage is recomputed.
                SetWatFromSlope();
            }
        }

        /// <summary>
        /// Returns gear count from bike profile
        /// </summary>
        public override int GearCount
        {
            get
            {
                // On walking machines the gear count is the number of walking gears.
                if (type == DeviceSportType.walking) return WALK_GEARS_COUNT;
                // Outside walking, the bike profile decides the gear count; with no profile there
                // is a single gear.
                if (bike != null) return bike.Gears.Count;
                return 1;
            }
        }

        public override bool Gearing
        {
            get
            {
                //gear not supported in running
                return ((bike != null)
                    && (type != DeviceSportType.running));
            }
        }
        /// <summary>
        /// Walking machines use the base class's gear logic. Otherwise the bike profile moves the
        /// gear, or the local index changes when no profile is set.
        /// </summary>
        public override void GearUp()
        {
            if (type == DeviceSportType.walking)
            {
                base.GearUp();
                return;
            }
            if (bike != null) bike.GearUp();
            else gearIndex++;
        }

        /// <summary>
        /// Mirror of GearUp, in the opposite direction.
        /// </summary>
        public override void GearDown()
        {
            if (type == DeviceSportType.walking)
            {
                base.GearDown();
                return;
            }
            if (bike != null) bike.GerDown();
            else gearIndex--;
        }

        public override float GearRatio
        {
            get
            {
                // The ratio comes from the base class for walking and from the profile's current
                // gear otherwise; with no profile it is 1.
                if (type == DeviceSportType.walking) return base.GearRatio;
                if (bike != null) return ((float)bike.ActualGear.Ratio);
                return 1f;
            }
        }

        /// <summary>
        /// Return or set actual gear index
        /// </summary>
        public override int GearIndex
        {
            get
            {
                if (type == DeviceSportType.walking) return walkGear;
                if (bike != null) return bike.ActualGerIndex;
                return gearIndex;
            }
            set
            {
                // Walking stores walkGear directly. Otherwise an unchanged index is ignored, and a
                // new one is kept locally and copied to the profile.
                if (type == DeviceSportType.walking)
                {
                    walkGear = value;
                    return;
                }
                // Compares against the getter, which reads the profile's index when a bike is set.
                if (GearIndex == value) return;
                gearIndex = value;
                if (bike != null) bike.ActualGerIndex = gearIndex;
            }
        }

        public string DeviceID { get { return devID; } }

        public override Device_Type DeviceType { get { return product; } }
        public string DeviceTypeUknownName { get { return devUnknownName; } }

        /// <summary>
        /// Returns device sport type
        /// </summary>
        public override DeviceSportType DeviceSport { get { return type; } }

        /// <summary>
        /// Returns actual device status
        /// </summary>
        public override TalroDorDevice.CONNECTION_STATUS DeviceStatus
        {
            get
            {
                // Every internal stage before Connected reports Connecting to callers.
                switch (state)
                {
                    case ElnerioConnectionStatus.Disconnected:
                        return TalroDorDevice.CONNECTION_STATUS.Disconnected;
                    case ElnerioConnectionStatus.Connected:
                        return TalroDorDevice.CONNECTION_STATUS.Connected;
                    case ElnerioConnectionStatus.Connecting:
                    case ElnerioConnectionStatus.TypeSearching:
                    case ElnerioConnectionStatus.TypeNameSearching:
                    case ElnerioConnectionStatus.IdSearching:
                        return TalroDorDevice.CONNECTION_STATUS.Connecting;
                    default:
                        return TalroDorDevice.CONNECTION_STATUS.Disconnected;
                }
            }
        }

        /// <summary>
        /// Return if device supports control mode type.
        /// All modes are reported as supported.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public override bool SupportControlMode(ControlModeType mode)
        {
            return true;
        }

        protected override void ChangeWattage(int w)
        {
            // After the base applies w, the result is clamped to [25, mxWat]. The lower clamp runs
            // last, so before the type reply sets mxWat (still 0), every request ends at 25.
            base.ChangeWattage(w);
            if (wat > mxWat) wat = mxWat;
            if (wat < 25) wat = 25;
        }

        /// <summary>
        /// Handles one received line according to the handshake stage, then recomputes slope
        /// wattage. It is called only from the worker thread, once per terminated line, in arrival
        /// order. Every line, recognised or not, refreshes lastInput and so holds off the silence
        /// watchdog.
        /// </summary>
        protected virtual void PacketInput(string p)
        {

            lastInput = DateTime.Now;

            switch (state)
            {
                case ElnerioConnectionStatus.Connecting:
                    // Four ACK or RUN lines, counted across calls, are needed before the type
                    // query; an ERROR line skips ahead at once.
                    if (p.IndexOf("ACK") > -1 || p.IndexOf("RUN") > -1)
                    {
                        startMsgCounter++;
                        if (startMsgCounter == 4)
                        { startMsgCounter = 0; state = ElnerioConnectionStatus.TypeSearching; }
                    }

                    if (p.IndexOf("ERROR") > -1)
                    {
                        startMsgCounter = 0;
                        state = ElnerioConnectionStatus.TypeSearching;
                    }
                    break;

                case ElnerioConnectionStatus.TypeSearching:
                    int tt = 0;
                    // An ERROR reply to the type query marks the older model. It still gets the
                    // default limits below and moves on to the ID query.
                    if (p.IndexOf("ERROR") > -1) { product = Device_Type.ELNERIO_OLD; }
                    else
                    {
                        // A reply containing a dash gives product Unknown with default limits, and
                        // leaves the sport type as it was.
                        if (p.Contains("-"))
                        {
                            product = Device_Type.Unknown;
                            SetMaxWat(); SetMaxSpeed(); SetMaxNaklon();
                            state = ElnerioConnectionStatus.IdSearching;
                            break;
                        }

                        // A non-numeric reply leaves product and sport type unchanged, sets limits
                        // for the current product and moves on.
                        if (!int.TryParse(p, out tt))
                        {
                            SetMaxWat(); SetMaxSpeed(); SetMaxNaklon();
                            state = ElnerioConnectionStatus.IdSearching;
                            break;
                        }
                        // Numeric model code; several codes map to one product. Unlisted codes
                        // give Unknown with the sport type unchanged, and the name reply may still
                        // identify the product.
                        typeID = tt;
                        switch (tt)
                        {
                            case 41: product = Device_Type.ELNERIO_ERGORACER; type = DeviceSportType.cycling; break;
                            case 101: product = Device_Type.ELNERIO_MX1; type = DeviceSportType.cycling; break;
                            case 300: product = Device_Type.ELNERIO_CTR2; type = DeviceSportType.walking; break;
                            case 301: product = Device_Type.ELNERIO_ErgoCoach; type = DeviceSportType.rowing; break;
                            case 4: product = Device_Type.ELNERIO_RX1; type = DeviceSportType.cycling; break;
                            case 5: product = Device_Type.ELNERIO_RX1; type = DeviceSportType.cycling; break;
                            case 322: product = Device_Type.ELNERIO_RX1; type = DeviceSportType.cycling; break;
                            case 999: product = Device_Type.ELNERIO_RX1; type = DeviceSportType.cycling; break;
                            case 2: product = Device_Type.ELNERIO_DX1; type = DeviceSportType.cycling; break;
                            case 3: product = Device_Type.ELNERIO_DX1; type = DeviceSportType.cycling; break;
                            case 500: product = Device_Type.ELNERIO_EX1; type = DeviceSportType.cycling; break;
                            case 502: product = Device_Type.ELNERIO_EX1; type = DeviceSportType.cycling; break;
                            case -1: product = Device_Type.ELNERIO_XROWE3; type = DeviceSportType.rowing; break;
                            case 15: product = Device_Type.ELNERIO_BOSTON; type = DeviceSportType.running; break;
                            case 103: product = Device_Type.ELNERIO_BOSTON; type = DeviceSportType.running; break;
                            case 8: product = Device_Type.ELNERIO_XTR1; type = DeviceSportType.walking; break;
                            case 421: product = Device_Type.ELNERIO_XTR2; type = DeviceSportType.walking; break;
                            case 621: product = Device_Type.ELNERIO_XTR2; type = DeviceSportType.walking; break;
                            case 360: product = Device_Type.ELNERIO_CTR2; type = DeviceSportType.walking; break;
                            case 363: product = Device_Type.ELNERIO_CTR2; type = DeviceSportType.walking; break;
                            case 205: product = Device_Type.ELNERIO_MARATHON; type = DeviceSportType.running; break;
                            case 10: product = Device_Type.ELNERIO_MARATHON; type = DeviceSportType.running; break;
                            case 380: product = Device_Type.ELNERIO_ErgoCoach; type = DeviceSportType.rowing; break;
                            case 340: product = Device_Type.ELNERIO_ERGORACER; type = DeviceSportType.cycling; break;
                            case 341: product = Device_Type.ELNERIO_ERGORACER; type = DeviceSportType.cycling; break;
                            case 343: product = Device_Type.ELNERIO_ERGORACER; type = DeviceSportType.cycling; break;
                            case 480: product = Device_Type.ELNERIO_ERGORACER; type = DeviceSportType.cycling; break;
                            case 329: product = Device_Type.ELNERIO_E5; type = DeviceSportType.cycling; break;
                            case 330: product = Device_Type.ELNERIO_E5; type = DeviceSportType.cycling; break;
                            case 369: product = Device_Type.ELNERIO_ELYX5; type = DeviceSportType.walking; break;
                            case 460: product = Device_Type.ELNERIO_SynCrossV3; type = DeviceSportType.walking; break;
                            case 461: product = Device_Type.ELNERIO_SynCrossV3; type = DeviceSportType.walking; break;
                            case 462: product = Device_Type.ELNERIO_SynCrossV3; type = DeviceSportType.walking; break;
                            case 622: product = Device_Type.ELNERIO_SynCrossV3; type = DeviceSportType.walking; break;
                            case 53: product = Device_Type.ELNERIO_X1; type = DeviceSportType.cycling; break;
                            case 504: product = Device_Type.ELNERIO_X1; type = DeviceSportType.cycling; break;
                            case 506: product = Device_Type.ELNERIO_E3; type = DeviceSportType.cycling; break;
                            case 446: product = Device_Type.ELNERIO_SATURA_EXT; type = DeviceSportType.walking; break;
                            case 623: product = Device_Type.ELNERIO_SATURA_EXT; type = DeviceSportType.walking; break;
                            case 624: product = Device_Type.ELNERIO_SATURA_EXT; type = DeviceSportType.walking; break;
                            case 625: product = Device_Type.ELNERIO_SATURA_EXT; type = DeviceSportType.walking; break;
                            case 370: product = Device_Type.ELNERIO_UNIX_E; type = DeviceSportType.walking; break;
                            case 365: product = Device_Type.ELNERIO_SATURA; type = DeviceSportType.walking; break;
                            case 366: product = Device_Type.ELNERIO_SATURA; type = DeviceSportType.walking; break;
                            case 324: product = Device_Type.ELNERIO_X5; type = DeviceSportType.cycling; break;
                            case 326: product = Device_Type.ELNERIO_X3; type = DeviceSportType.cycling; break;
                            case 402: product = Device_Type.ELNERIO_AXIOMP2; type = DeviceSportType.cycling; break;
                            case 403: product = Device_Type.ELNERIO_AXIOMP2; type = DeviceSportType.cycling; break;

                            case 600: product = Device_Type.ELNERIO_X7; type = DeviceSportType.cycling; break;
                            case 601: product = Device_Type.ELNERIO_RX7; type = DeviceSportType.cycling; break;
                            case 602: product = Device_Type.ELNERIO_X7; type = DeviceSportType.cycling; break;
                            case 603: product = Device_Type.ELNERIO_X7; type = DeviceSportType.cycling; break;
                            case 604: product = Device_Type.ELNERIO_RX7; type = DeviceSportType.cycling; break;
                            case 650: product = Device_Type.ELNERIO_ERGORACE; type = DeviceSportType.cycling; break;
                            case 720: product = Device_Type.ELNERIO_ELYX7; type = DeviceSportType.walking; break;
                            case 660: product = Device_Type.ELNERIO_EXT7; type = DeviceSportType.walking; break;

                            default: product = Device_Type.Unknown; break;
                        }
                    }
                    // Limits follow the product just chosen; for example, ERGORACER gives 600 W,
                    // and any other product gives 400 W.
                    SetMaxWat();
                    SetMaxSpeed();
                    SetMaxNaklon();
                    state = ElnerioConnectionStatus.IdSearching;
                    break;

                case ElnerioConnectionStatus.IdSearching:
                    // Stores the ID reply with all spaces and tabs removed.
                    devID = p.Replace(" ", "").Replace("\t", "");
                    state = ElnerioConnectionStatus.TypeNameSearching;
                    break;
                case ElnerioConnectionStatus.TypeNameSearching:
                    {
                        // The name is the last tab column, or the whole line when there are no
                        // tabs.
                        if (p.Contains("\t"))
                        {
                            string[] cols = p.Split('\t');
                            devUnknownName = cols[cols.Length - 1];
                        }
                        else
                        {
                            devUnknownName = p;
                        }

                        // For an unidentified product, name substrings are checked in order and a
                        // later match overrides an earlier one, so a name holding both "e5" and
                        // "race" ends as ERGORACE cycling.
                        if (product == Device_Type.Unknown)
                        {
                            if (p.ToLower().Contains("e5")) { product = Device_Type.ELNERIO_E5; type = DeviceSportType.cycling; }
                            if (p.ToLower().Contains("e3")) { product = Device_Type.ELNERIO_E3; type = DeviceSportType.cycling; }
                            if (p.ToLower().Contains("e7")) { product = Device_Type.ELNERIO_E7; type = DeviceSportType.cycling; }
                            if (p.ToLower().Contains("race")) { product = Device_Type.ELNERIO_ERGORACE; type = DeviceSportType.cycling; }
                        }

                        // Records which baud rate succeeded, so reconnects stop alternating and
                        // the poll command matches the protocol.
                        if (ergoNewStateSwitch) { ergoNewState = 2; }
                        else { ergoNewState = 1; }
                        // The handshake is complete, and the connected event is raised on the UI
                        // thread before any data line is parsed.
                        state = ElnerioConnectionStatus.Connected;
                        InvokingConnected();
                    }
                    break;
                case ElnerioConnectionStatus.Connected:
                    // Walking machines share the cycling line format. Sport types not listed here,
                    // such as rowing, are not parsed.
                    switch (type)
                    {
                        case DeviceSportType.cycling: CyclingInput(p); break;
                        case DeviceSportType.running: RunningInput(p); break;
                        case DeviceSportType.walking: CyclingInput(p); break;
                        case DeviceSportType.unknown: UnknownInput(p); break;
                    }
                    break;
            }

            SetWatFromSlope();

        }

        /// <summary>
        /// Overrides the sport type, which decides line parsing and the send routine; a type reply
        /// on a later reconnect can set it again.
        /// </summary>
        public void ManualSpecify(DeviceSportType sportType)
        {
            type = sportType;
        }

        public int TypeID { get { return typeID; } }
        #endregion


        /// <summary>
        /// Return or set actual device speed.
        /// Speed can be set only in running.
        /// </summary>
        public override float Speed
        {
            get
            {
                return base.Speed;
            }
            set
            {
                // Only running machines accept a speed, clamped to [0, mxSpeed]; e.g. 25 on a
                // MARATHON (limit 20) becomes 20.
                if (type != DeviceSportType.running) return;
                if (value > mxSpeed) speed = mxSpeed;
                else
                    if (value < 0) speed = 0;
                    else speed = value;
            }
        }


        /// <summary>
        /// Return or set actual device slope.
        /// In running the slope is limited to the device maximum.
        /// </summary>
        public override float Slope
        {
            get
            {
                return base.Slope;
            }
            set
            {
                // In running, the value is clamped to [0, mxNaklon / 100], e.g. 0.2 becomes 0.12
                // with the default limit of 12; other sports use the base setter.
                if (type == DeviceSportType.running)
                {
                    slope = value;
                    if (slope > (mxNaklon / 100f)) slope = (mxNaklon / 100f);
                    if (slope < 0) { slope = 0; return; }
                }
                else base.Slope = value;
            }
        }

        private void SetMaxWat()
        {
            // 400 W for every product except ERGORACER and ERGORACE, which get 600 W.
            mxWat = 400;
            if (product == Device_Type.ELNERIO_ERGORACER) mxWat = 600;
            if (product == Device_Type.ELNERIO_ERGORACE) mxWat = 600;
        }

        private void SetMaxSpeed()
        {
            mxSpeed = 16;
            if (product == Device_Type.ELNERIO_MARATHON) mxSpeed = 20;
            if (product == Device_Type.ELNERIO_BOSTON) mxSpeed = 16;
        }

        private void SetMaxNaklon()
        {
            mxNaklon = 12;
            if (product == Device_Type.ELNERIO_MARATHON) mxNaklon = 15;
        }

        /// <summary>
        /// Polls only, with ST on the 9600 protocol and ES1 otherwise; no targets are sent.
        /// </summary>
        private void UnknownRoutine()
        {
            if (ergoNewState == 1)
            {
                port.Write("ST" + EndString);
                return;
            }

            port.Write("ES1" + EndString);
        }

        /// <summary>
        /// Called from the worker thread, it re-enters itself on the main form's thread, and Invoke
        /// blocks the worker until handlers finish. Handler exceptions go to Program.ProgramError
        /// instead of reaching the serial loop.
        /// </summary>
        private void InvokingGearUp()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(InvokingGearUp));
                return;
            }

            try
            {
                if (ButtonClick != null) ButtonClick(this, DeviceButton.GearUpButton);
            }
            catch (Exception ex) { Program.ProgramError(ex); }
        }

        /// <summary>
        /// Same marshalling pattern as InvokingGearUp, raising GearDownButton.
        /// </summary>
        private void InvokingGearDown()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(InvokingGearDown));
                return;
            }

            try
            {
                if (ButtonClick != null) ButtonClick(this, DeviceButton.GearDownButton);
            }
            catch (Exception ex) { Program.ProgramError(ex); }
        }

        /// <summary>
        /// Same marshalling pattern, passing d and b through Invoke and raising ButtonClick with b
        /// and this device as sender.
        /// </summary>
        private void InvokingButtonClick(GeneralDevice d, DeviceButton b)
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new DeviceButtonAction(InvokingButtonClick), new object[] { d, b });
                return;
            }

            try
            {
                if (ButtonClick != null) ButtonClick(this, b);
            }
            catch (Exception ex) { Program.ProgramError(ex); }
        }

        /// <summary>
        /// Same marshalling pattern, raising ResetButton.
        /// </summary>
        private void InvokingReset()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(InvokingReset));
                return;
            }

            try
            {
                if (ButtonClick != null) ButtonClick(this, DeviceButton.ResetButton);
            }
            catch (Exception ex) { Program.ProgramError(ex); }
        }


        /// <summary>
        /// Return manufacturer type.
        /// </summary>
        public override ManufacturerType ManufacturerType
        {
            get { return ManufacturerType.ELNERIO; }
        }

        /// <summary>
        /// Raised at each OpenCom, and when a silent connected device falls back to handshaking.
        /// </summary>
        private void InvokingConnectionStart()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(InvokingConnectionStart));
                return;
            }

            try
            {
                if (DeviceStartConnecting != null) DeviceStartConnecting(this);
            }
            catch (Exception ex) { Program.ProgramError(ex); }
        }

        private void InvokingConnected()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(InvokingConnected));
                return;
            }

            try
            {
                if (DeviceConnected != null) DeviceConnected(this);
            }
            catch (Exception ex) { Program.ProgramError(ex); }
        }

        /// <summary>
        /// Raises DeviceDisconnected. It is used on a watchdog timeout while connected and when a
        /// send routine throws.
        /// </summary>
        private void InvokingConnectFail()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(InvokingConnectFail));
                return;
            }

            try
            {
                if (DeviceDisconnected != null) DeviceDisconnected(this);
            }
            catch (Exception ex) { Program.ProgramError(ex); }
        }

        /// <summary>
        /// Only sets the flag. The worker thread sees it on its next pass, leaves the loop, closes
        /// the port and clears the flag; this call returns without waiting for that.
        /// </summary>
        public override void Dispose()
        {
            disposing = true;


        }

        /// <summary>
        /// Same marshalling pattern, raising DeviceDataReceive.
        /// </summary>
        private void InvokingDeviceInput()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(InvokingDeviceInput));
                return;
            }

            try
            {
                if (DeviceDataReceive != null) DeviceDataReceive(this);
            }
            catch (Exception ex) { Program.ProgramError(ex); }
        }

        /// <summary>
        /// Stores the COM number, builds the CR LF terminator and starts the worker thread at once,
        /// so connection attempts begin as soon as the object exists.
        /// </summary>
        public ElnerioDevice(int com)
            : base()
        {
            comPort = com;
            byte[] bytes = { 0x0D, 0x0A };
            EndString = Encoding.ASCII.GetString(bytes);

            thCom = new Thread(new ThreadStart(ThreadOperation));
            thCom.Start();
        }

        /// <summary>
        /// Created by the worker thread at its start, so it is null until then; ClosePort checks
        /// for that.
        /// </summary>
        private DisposablePort port = null;
        private Thread thCom = null;

        /// <summary>
        /// Starts one connection attempt: it records the time, clears the wattage-echo wait, enters
        /// Connecting, raises the start event, picks the baud rate, opens the port with 500 ms
        /// timeouts, raises RTS and DTR, and sends RS. An exception from Open or Write reaches the
        /// worker loop, which closes the port.
        /// </summary>
        private void OpenCom()
        {

            lastConnectAttemp = DateTime.Now;
            chwat = false;
            state = ElnerioConnectionStatus.Connecting;
            InvokingConnectionStart();

            // While the protocol is unknown, the baud flips on every attempt: false becomes true
            // first, so 57600 is tried, then 9600, and so on. Once a handshake has succeeded, the
            // recorded rate is reused.
            if (ergoNewState == 0) ergoNewStateSwitch = !ergoNewStateSwitch;
            else if (ergoNewState == 1) ergoNewStateSwitch = false;
            else ergoNewStateSwitch = true;

            if (ergoNewStateSwitch)
            {
                port.BaudRate = 57600;
            }
            else
            {
                port.BaudRate = 9600;
            }

            lock (port)
            {
                port.WriteTimeout = 500;
                port.ReadTimeout = 500;
                Thread.BeginThreadAffinity();
                Thread.BeginCriticalRegion();
                port.Open();
                Thread.EndThreadAffinity();
                Thread.EndCriticalRegion();
                port.RtsEnable = true;
                port.DtrEnable = true;
                port.Write("RS" + EndString);
            }


            // Set again after the port opens, so the ACK count starts from zero for this attempt.
            state = ElnerioConnectionStatus.Connecting;
            startMsgCounter = 0;
        }

        /// <summary>
        /// Worker loop that owns the port. When Disconnected it retries OpenCom at most every 10
        /// seconds. Otherwise each pass reads and splits input, runs the silence watchdog, writes
        /// the command for the current stage, then sleeps 200 ms. Any exception in a connected pass
        /// closes the port, which leads to a fresh attempt. The loop ends only when Dispose sets
        /// the flag.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlThread)]


        private void ThreadOperation()
        {
            port = new DisposablePort();
            port.PortName = string.Format("COM{0}", comPort);
            port.Encoding = Encoding.ASCII;

            while (true)
            {
                if (disposing) break;
                if (state == ElnerioConnectionStatus.Disconnected)
                {

                    TimeSpan s = DateTime.Now.Subtract(lastConnectAttemp);
                    // A negative span, from the clock moving back, also allows a retry.
                    if (s.TotalSeconds > (10) || s.TotalSeconds < 0)
                    {
                        try
                        { OpenCom(); }
                        catch { ClosePort(); state = ElnerioConnectionStatus.Disconnected; }
                    }
                    System.Threading.Thread.Sleep(100);
                }
                else
                {
                    try
                    {
                        if (port != null)
                        {
                            // A high-to-low change on CTS counts as a gear-down press and on DSR
                            // as gear-up; the levels are then kept for the next pass.
                            if (cts && !port.CtsHolding) InvokingGearDown();
                            if (dsr && !port.DsrHolding) InvokingGearUp();
                            cts = port.CtsHolding;
                            dsr = port.DsrHolding;
                        }

                        if (port.BytesToRead > 0)
                        {

                            commBuffer += port.ReadExisting();

                            // Each complete CR LF line is cut from the front of the buffer and
                            // handled; e.g. "12\t34\r\n5" yields "12\t34" and leaves "5" for the
                            // next read.
                            while (commBuffer.IndexOf(EndString) > -1)
                            {
                                string ws = commBuffer.Substring(0, commBuffer.IndexOf(EndString));
                                int st = commBuffer.IndexOf(EndString) + 2;
                                if (st >= commBuffer.Length) commBuffer = "";
                                else
                                    commBuffer = commBuffer.Substring(commBuffer.IndexOf(EndString) + 2);
                                PacketInput(ws);
                            }
                            // Lines ended by the reversed LF CR pair are then split the same way.
                            while (commBuffer.IndexOf("\n\r") > -1)
                            {
                                string ws = commBuffer.Substring(0, commBuffer.IndexOf("\n\r"));
                                int st = commBuffer.IndexOf("\n\r") + 2;
                                if (st >= commBuffer.Length) commBuffer = "";
                                else
                                    commBuffer = commBuffer.Substring(commBuffer.IndexOf("\n\r") + 2);
                                PacketInput(ws);
                            }

                        }
                        TimeSpan tt = DateTime.Now.Subtract(lastInput);
                        // Silence over 20 s or a negative span resets lastInput and zeroes tt, so
                        // the 5 s check only reacts to gaps between 5 and 20 s.
                        if (tt.TotalSeconds > (20) || tt.TotalSeconds < 0)
                        {
                            { lastInput = DateTime.Now; tt = TimeSpan.Zero; }
                        }
                        if (tt.TotalSeconds > (5))
                        {
                            switch (state)
                            {
                                // A connected device silent for over 5 s falls back to handshaking
                                // on the open port and raises the disconnected then connecting
                                // events.
                                case ElnerioConnectionStatus.Connected:
                                    state = ElnerioConnectionStatus.Connecting;
                                    InvokingConnectFail();
                                    InvokingConnectionStart();
                                    break;
                                case ElnerioConnectionStatus.TypeSearching:
                                case ElnerioConnectionStatus.TypeNameSearching:
                                case ElnerioConnectionStatus.IdSearching:
                                    // During searching, silence closes the port only while the
                                    // protocol is unknown, so the next attempt tries the other
                                    // baud rate; with a known protocol the queries continue.
                                    if (ergoNewState == 0)
                                    {
                                        state = ElnerioConnectionStatus.Disconnected;
                                        ClosePort();
                                    }
                                    break;
                            }
                        }
                        switch (state)
                        {
                            case ElnerioConnectionStatus.Connecting:
                                // At 57600 baud, the ACK count is skipped and type searching
                                // starts on the next pass.
                                if (ergoNewStateSwitch)
                                {
                                    state = ElnerioConnectionStatus.TypeSearching;
                                    break;
                                }


                                // At 9600 baud, after 20 s the port is closed for a new attempt,
                                // and between 5 and 20 s CM is resent every pass. A span over 30 s
                                // or a negative one, such as Connecting re-entered long after
                                // OpenCom, restarts the timing from now.
                                TimeSpan s = DateTime.Now.Subtract(lastConnectAttemp);
                                if (s.TotalSeconds < (0) || s.TotalSeconds > (30))
                                { lastConnectAttemp = DateTime.Now; s = TimeSpan.Zero; }
                                if (s.TotalSeconds > (20))
                                {
                                    ClosePort();
                                }
                                else
                                    if (s.TotalSeconds > (5))
                                    {
                                        port.Write("CM " + EndString);
                                    }
                                break;
                            case ElnerioConnectionStatus.TypeSearching:
                                // Each searching stage resends its query every pass until
                                // PacketInput gets a reply and moves on.
                                port.Write("CA" + EndString);
                                break;
                            case ElnerioConnectionStatus.IdSearching:
                                port.Write("ID" + EndString);
                                break;
                            case ElnerioConnectionStatus.TypeNameSearching:
                                port.Write("KI" + EndString);
                                break;
                            case ElnerioConnectionStatus.Connected:
                                CommRoutine();
                                break;
                        }

                        // The pass length sets how fast the send schedules step.
                        System.Threading.Thread.Sleep(200);
                    }
                    catch
                    {
                        ClosePort();
                    }
                }
            }
            // Reached only after Dispose; clearing the flag lets the object show the thread has
            // ended.
            ClosePort();
            disposing = false;
        }

        /// <summary>
        /// Closes the port if open, ignoring errors, and marks Disconnected whenever a port exists,
        /// so the worker loop reopens it after the 10 s gap.
        /// </summary>
        public virtual void ClosePort()
        {
            if (port == null) return;
            try
            {
                if (port.IsOpen) { port.Close(); }
            }
            catch { }
            state = ElnerioConnectionStatus.Disconnected;
        }

        /// <summary>
        /// Seven-step schedule on pacST. Steps 0 to 4 poll, with ST on the 9600 protocol and ES1
        /// otherwise; step 5 sends CM; step 6 sends one target and wraps to 0. Targets alternate
        /// between PI (slope) and PS (speed).
        /// </summary>
        private void RunningRoutine()
        {

            if (pacST < 5)
            {
                pacST++;
                if (ergoNewState == 1)
                {
                    port.Write("ST" + EndString);
                    return;
                }

                port.Write("ES1" + EndString);
                return;
            }
            if (pacST == 5)
            {
                port.Write("CM" + EndString);
                pacST++;
                return;
            }

            pacST++;

            if (pacST >= 7)
            {
                pacST = 0;
                // At speed 0, PS is always the target sent.
                if (speed == 0) lsPIswPS = true;
                if (!lsPIswPS)
                {
                    // The slope fraction becomes whole percent limited to 1..20, e.g. 0.05 gives
                    // "PI 5" and 0 gives "PI 1".
                    int slp = (int)(slope * 100);
                    if (slp < 1) slp = 1;
                    if (slp > 20) slp = 20;
                    port.Write("PI " + slp.ToString() + EndString);
                }
                else
                {
                    // Speed is sent times 36, the inverse of RunningInput's division, e.g. 2.5
                    // gives "PS 90". lspeed takes the sent value for the start/stop check.
                    port.Write("PS " + ((int)(speed * 36)).ToString() + EndString);
                    lspeed = speed;
                }

                lsPIswPS = !lsPIswPS;
            }

        }

        /// <summary>
        /// Chooses the send routine by sport type; rowing has none. An exception from a write
        /// raises disconnected and closes the port, and the worker loop later reopens it.
        /// </summary>
        protected virtual void CommRoutine()
        {
            try
            {
                switch (type)
                {
                    case DeviceSportType.cycling: CyclingRoutine(); break;
                    case DeviceSportType.running: RunningRoutine(); break;
                    case DeviceSportType.walking: CyclingRoutine(); break; //same as bike
                    case DeviceSportType.unknown: UnknownRoutine(); break;
                }
            }
            catch
            {
                try
                {
                    InvokingConnectFail();
                    ClosePort();
                }
                catch { }
            }
        }

        private bool lsPIswPS; //if set, send PS, else PI


        /// <summary>
        /// Needs at least four tab columns. Column 0 is heart rate, and column 1 divided by 36 is
        /// speed, e.g. 90 gives 2.5. Speed falling from positive to 0 raises RunningStopButton, and
        /// rising from 0 raises RunningStartButton.
        /// </summary>
        private void RunningInput(string s)
        {
            string[] cols = s.Split('\t');
            if (cols.Length < 4) return;

            int htrate, spd;

            if (int.TryParse(cols[0], out htrate))
            {
                hrm = htrate;
            }

            if (int.TryParse(cols[1], out spd))
            {
                speed = spd / 36f;
                if (lspeed > 0)
                {
                    if (speed == 0)
                        InvokingButtonClick(this, DeviceButton.RunningStopButton);
                }
                else
                    if (speed > 0)
                        InvokingButtonClick(this, DeviceButton.RunningStartButton);
                lspeed = speed;
            }

        }

        /// <summary>
        /// Needs at least five columns. A change in column 3 or 4 from the previous reading raises
        /// gear up, each column on its own, so both changing in one line raises two events.
        /// </summary>
        private void UnknownInput(string s)
        {
            string[] cols = s.Split('\t');
            if (cols.Length < 5) return;

            int vl3, vl4;

            if (int.TryParse(cols[3], out vl3))
            {
                if (unVl3 == -1) unVl3 = vl3;
                else
                {
                    if (unVl3 != vl3) InvokingGearUp();
                    unVl3 = vl3;
                }
            }

            if (int.TryParse(cols[4], out vl4))
            {
                if (unVl4 == -1) unVl4 = vl4;
                else
                {
                    if (unVl4 != vl4) InvokingGearUp();
                    unVl4 = vl4;
                }
            }

        }
        /// <summary>
        /// Previous speed, for start/stop detection in RunningInput.
        /// </summary>
        private float lspeed;

        /// <summary>
        /// Eleven-step schedule on pacST. Steps 4 and 8 send CM, step 10 sends the wattage and
        /// wraps to 0, and every other step polls with ST (9600 protocol) or ES1. CyclingInput can
        /// jump to step 8 so CM is sent sooner.
        /// </summary>
        private void CyclingRoutine()
        {

            if (pacST == 4 || pacST == 8)
            {
                port.Write("CM" + EndString);
                pacST++;
                return;
            }
            if (pacST == 10)
            {
                pacST = 0;

                // Wattage is rounded down to a multiple of 5 and sent only when it differs from
                // the last sent or echoed value. Under 100, a leading 0 makes three digits, e.g.
                // 85 gives "PW 085".
                int t = (wat / 5) * 5;
                if (lswat != t)
                {
                    if (t < 100)
                        port.Write("PW 0" + t.ToString() + EndString);
                    else
                        port.Write("PW " + t.ToString() + EndString);
                    lswat = t;
                    chwat = true;
                }

                return;
            }
            pacST++;

            if (ergoNewState == 1)
            {
                port.Write("ST" + EndString);
                return;
            }

            port.Write("ES1" + EndString);


        }
        /// <summary>
        /// Last wattage sent by PW or read back from the console; both cycling methods compare
        /// against it.
        /// </summary>
        private int lswat;
        /// <summary>
        /// Tokens are queued in tmpStrs, and a line is parsed once a token with a colon, the
        /// console time, is found at index tc. Fields are found back from it: wattage at tc-2,
        /// cadence at tc-5 and heart rate at tc-6. Tokens up to and including the time are then
        /// dropped, and later ones stay for the next line. Without a colon token nothing is read
        /// and the tokens keep piling up.
        /// </summary>
        private void CyclingInput(string sInput)
        {
            string[] cols = sInput.Split('\t');
            tmpStrs.AddRange(cols);
            int n = 0;
            foreach (string s in tmpStrs)
            {
                if (s.Contains(":"))
                {
                    int tc = n;
                    DateTime t;
                    // "mm:ss" is parsed as 00:mm:ss, e.g. "12:34" gives minute 12, second 34. A
                    // new 00:00 reading sets pacST to 8 so CM goes out on the next pass, unless
                    // the previous time was 59:45 or later.
                    if (DateTime.TryParse("00:" + s, out t))
                    {
                        if (t.Minute == 0 && t.Second == 0 && t != lsDisplayTime)
                            if (lsDisplayTime.Minute < 59 || lsDisplayTime.Second < 45)
                                pacST = 8;
                        lsDisplayTime = t;
                    }
                    n -= 2;

                    if (n >= 0)
                    {
                        string sw = tmpStrs[n];
                        int w = 0;
                        if (int.TryParse(sw, out w))
                        {
                            // After a PW send, readings are ignored until the console shows the
                            // sent value; then chwat clears.
                            if (chwat)
                            {
                                if (w == lswat)
                                    chwat = false;
                            }
                            else
                            {
                                // Once in step, a console wattage different from the last value
                                // counts as a gear press: up when higher, down when lower. For a
                                // jump over 300 the direction follows the last value: above 300
                                // gives up, otherwise down, so 400 to 50 is gear up. lswat then
                                // follows the console.
                                if (w != lswat)
                                {
                                    //gear
                                    if (Math.Abs(w - lswat) > 300)
                                    {
                                        if (lswat > 300) InvokingGearUp();
                                        else InvokingGearDown();
                                    }
                                    else
                                        if (w > lswat)
                                            InvokingGearUp();
                                        else
                                            InvokingGearDown();
                                }
                                lswat = w;
                            }
                        }
                    }

                    n -= 3;

                    if (n >= 0)
                    {
                        string scad = tmpStrs[n];
                        int cad;
                        // Cadence and heart rate are kept only within 0..250.
                        if (int.TryParse(scad, out cad))
                            if (cad >= 0 && cad <= 250) this.cad = cad;
                    }

                    n--;

                    if (n >= 0)
                    {
                        string shrm = tmpStrs[n];
                        int chrm;
                        if (int.TryParse(shrm, out chrm))
                            if (chrm >= 0 && chrm <= 250) hrm = chrm;
                    }

                    // Removes tc + 1 tokens. The break that follows is needed because the list
                    // changed under the foreach.
                    for (int i = 0; i <= tc; i++)
                    {
                        tmpStrs.RemoveAt(0);
                    }

                    break;
                }
                else
                {
                    n++;
                }
            }




        }

    }
}
