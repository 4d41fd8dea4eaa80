/*
 * Drives a cycling device over an IDeviceCommunication link by exchanging short text commands and
 * replies. The constructor starts a background thread whose loop waits after each send for an
 * acknowledgement (at most 5 seconds) and keeps at least 250 ms between sends. It then performs
 * one step chosen by the connection status, the control mode and the subState counter. Replies
 * arrive on the link's receive callback, which parses button keys, 15-field data packets, the
 * firmware version and "ok" acknowledgements. An acknowledgement clears waitResponse and advances
 * subState, so the steps progress only as the device answers. Both sides hold lock(this) around
 * this shared state, and connect, disconnect and button events are raised through the main form's
 * Invoke.
 */
using System;
using System.Collections.Generic;
using Device.Communication;
using Device.TalroDor;
using System.Threading;

namespace Device.Cyclus2
{
    public class Cyclus2Device : GeneralDevice, IDeviceBikeProfiled, IDeviceUserProfiled, IDevicePausable, IDeviceDistanceProvider
    {
        /// <summary>
        /// Version replies are compared with this value one part at a time as integers. A reply
        /// with a different number of dot-separated parts, a non-numeric part, or a lower part
        /// marks the firmware as old.
        /// </summary>
        public const string MINIMUM_FIRMWARE = "4.2.4262.17043";

        /// <summary>
        /// Last speed reported by the device, after dividing the packet field by 3.6, the factor
        /// between km/h and m/s. Outside slope mode, setSpeed copies it straight into speed.
        /// </summary>
        double speedRU = 0;
        /// <summary>
        /// Time of the last slope-mode speed update; setSpeed allows one update per second.
        /// </summary>
        DateTime lastSpeedSet = DateTime.MinValue;

        /// <summary>
        /// 64 km/h expressed in m/s, about 17.78; setSpeed never reports more than this.
        /// </summary>
        const double MAX_SPEED = 64 / 3.6;
        /// <summary>
        /// Largest change, in m/s, that one slope-mode speed update may apply, so the reported
        /// speed moves toward its target in steps of 1.
        /// </summary>
        const double MAX_SPEED_STEP = 1;

        /// <summary>
        /// Its NeedConfigure flag makes the free-mode loop resend the cycle set, and its Crank,
        /// FrontCount and RearCount values go into that command. SetAsConfigurated is called when a
        /// cycle set is acknowledged.
        /// </summary>
        Cyclus2RealSet realset = new Cyclus2RealSet();
        public Cyclus2RealSet RealSet { get { return realset; } }

        #region IDevice Members

        public override event DeviceAction DeviceConnected;

        public override event DeviceAction DeviceDisconnected;

        public override event DeviceAction DeviceDataReceive;

        public override event DeviceButtonAction ButtonClick;

        public override int WatHighLimit
        {
            get
            {
                return base.WatHighLimit;
            }
            set
            {
                // Values above 1000 are dropped without error and the previous limit stays in
                // place; lower values, negatives included, go to the base setter.
                if (value > 1000)
                    return;
                base.WatHighLimit = value;
            }
        }
        public override int WatLowLimit
        {
            get
            {
                return base.WatLowLimit;
            }
            set
            {
                // Same 1000 ceiling as WatHighLimit.
                if (value > 1000)
                    return;
                base.WatLowLimit = value;
            }
        }
        /// <summary>
        /// For an IP link, returns the endpoint address as its bytes in decimal joined by dots; any
        /// other link type gives null.
        /// </summary>
        public string IPAdress
        {
            get 
            {
                if (comm is DeviceIPCommunication)
                {
                    byte[] b = (comm as DeviceIPCommunication).EndPoint.Address.GetAddressBytes();
                    String s = "";
                    for (int i=0;i<b.Length;i++)
                    {
                        s += b[i].ToString() + ".";
                    }
                    // Removes the trailing dot left by the loop.
                    s = s.Substring(0, s.Length - 1);
                    return (s);
                }
                else
                    return(null);
            }
        }

        /// <summary>
        /// Set by the version reply handler. Once true, the connected loop only sends ctrl=0, and
        /// the remaining setup commands are never sent.
        /// </summary>
        bool oldFirmware = false;
        public bool FirmwareOld
        {
            get
            {
                return (oldFirmware);
            }
        }

        /// <summary>
        /// Version text from the device's reply, rebuilt from its dot-separated parts.
        /// </summary>
        string firwareVersion;
        public string FirmwareVersion
        {
            get
            {
                return (firwareVersion);
            }
        }


        /// <summary>
        /// Distance last reported by the device (data field 2), and the value already handed out by
        /// GetDistanceAdd. Their difference is the increment not yet reported.
        /// </summary>
        double devDistNow = 0;
        double devDistReaded = 0;

        public IDeviceCommunication Communication
        {
            get 
            { 
                return(comm);
            }
        }

        public Data.User.User User
        {
            get
            {
                return user;
            }
            set
            {
                // Assigning a different user flags both the cycle set and the user data for
                // resending, and restarts the current mode's steps at 0. Assigning the same object
                // does nothing.
                if (user == value)
                    return;
                user = value;
                setBikeSet = true;
                setUser = true;
                subState = 0;
            }
        }


        #endregion

        #region IDevice Members

        public override Device_Type DeviceType
        {
            get
            {
                return Device_Type.Cyclus2;
            }
            // The type is fixed, and assignments are ignored.
            set
            {
               
            }
        }

        public override DeviceSportType DeviceSport
        {
            get
            {
                return DeviceSportType.cycling;
            }
        }

        #endregion

        #region Cyclus2Device

        /// <summary>
        /// onConnect sets Connecting. Handshake step 10 or an old-firmware version reply sets
        /// Connected, and onDisconnect sets Disconnected.
        /// </summary>
        Cyclus2ConnectionStatus status = Cyclus2ConnectionStatus.Disconnected;

        IDeviceCommunication comm;
        /// <summary>
        /// Runs ThreadOperation for the device's lifetime; that loop exits only through its
        /// disposed branch.
        /// </summary>
        Thread thCom;

        /// <summary>
        /// Starts the worker thread at once. That thread subscribes to the link's events, so
        /// replies are handled only after it has started.
        /// </summary>
        public Cyclus2Device(IDeviceCommunication com)
        {
            comm = com;
            thCom = new Thread(ThreadOperation);
            thCom.Start();
        }

        /// <summary>
        /// Set when the control mode leaves Wat. It makes the free-mode loop send ctrl=2 instead of
        /// ctrl=0 and keep returning to step 0. Only the disposed branch clears it.
        /// </summary>
        bool pauseMode = false;

        /// <summary>
        /// paused is the requested state. setPause is a pending request for the worker thread to
        /// send ctrl=1 or ctrl=2 in slope and watt modes.
        /// </summary>
        bool paused = false;
        bool setPause = false;

        /// <summary>
        /// Resetting waitResponseStart to MinValue makes the elapsed time huge. The worker thread
        /// then skips both the acknowledgement wait and the 250 ms gap and acts on its next pass.
        /// Calls made while already paused do nothing.
        /// </summary>
        public void Pause()
        {
            if (paused)
                return;
            setPause = true;
            paused = true;

            waitResponse = false;
            waitResponseStart = DateTime.MinValue;

        }
        /// <summary>
        /// Mirror of Pause: clears paused and flags the change, so in slope or watt mode the worker
        /// thread sends ctrl=1 on its next pass.
        /// </summary>
        public void Resume()
        {
            if (!paused)
                return;
            setPause = true;
            paused = false;

            waitResponse = false;
            waitResponseStart = DateTime.MinValue;

        }
        #endregion

        #region IDeviceBikeProfiled Members

        Data.User.BikeProfile bike = null;
        Data.User.User user = null;

        /// <summary>
        /// Set by Dispose; the worker thread then runs its shutdown branch instead of the normal
        /// steps.
        /// </summary>
        bool disposed = false;
        public Data.User.BikeProfile BikeProfile
        {
            get
            {
                return bike;
            }
            // Stores a new profile rather than the given one. Weight and wheel size are copied,
            // and the gear list becomes every pairing of the distinct front and rear counts,
            // fronts outer and rears inner, each in first-seen order. For example, gears (50,11)
            // and (34,28) give (50,11), (50,28), (34,11) and (34,28). A null value is ignored and
            // the old profile stays.
            set
            {
                if (value != null)
                {
                    Data.User.BikeProfile bp = new Data.User.BikeProfile();
                    bp.Weight = value.Weight;
                    bp.WheelSize = value.WheelSize;

                    List<int> rear = new List<int>();

                    foreach (Data.User.Gear rg in value.Gears)
                    {
                        if (!rear.Contains(rg.RearCount))
                        {
                            rear.Add(rg.RearCount);
                        }
                    }

                    List<int> fr = new List<int>();
                    foreach (Data.User.Gear rg in value.Gears)
                    {
                        if (!fr.Contains(rg.FrontCount))
                        {
                            fr.Add(rg.FrontCount);
                        }
                    }

                    int[] rerArr = rear.ToArray();
                    int[] frArr = fr.ToArray();
                    foreach (int fg in frArr)
                    {
                        foreach (int rg in rerArr)
                        {
                            bp.Gears.Add(new Data.User.Gear(fg, rg));
                        }
                    }

                    // All three bike commands are flagged, so the free-mode loop resends them.
                    setBikeSet = true;
                    setBikeCasete = true;
                    setBikeRings = true;

                    bike = bp;
                }
            }
        }

        #endregion

        #region IDevice Members

        /// <summary>
        /// Number of gears in the expanded profile, or 2 when no profile is set.
        /// </summary>
        public override int GearCount
        {
            get
            {
                if (bike != null)
                    return (bike.Gears.Count);
                return (2);
            }
        }

        public override bool Gearing
        {
            get
            {
                return (true);
            }
        }

        /// <summary>
        /// Every control mode is reported as supported.
        /// </summary>
        public override bool SupportControlMode(ControlModeType mode)
        {
            return (true);
        }


        /// <summary>
        /// Ratio of the gear matched from the last data packet, or 1.0 without a profile.
        /// </summary>
        public override float GearRatio
        {
            get
            {
                if (bike != null)
                    return ((float)bike.ActualGear.Ratio);
                else
                    return (1.0f);
            }
        }

        public override ManufacturerType ManufacturerType
        {
            get
            {
                return ManufacturerType.Cyclus;
            }
        }


        public override int Weight
        {
            get
            {
                return base.Weight;
            }
            // Writes the weight field directly instead of going through the base setter; setSpeed
            // reads this field in slope mode.
            set
            {
                weight = value;
            }
        }

        /// <summary>
        /// Index of the current gear in the profile, or 1 without one. The setter, GearUp and
        /// GearDown do nothing. The gear changes only when a data packet reports front and rear
        /// counts that match a profile gear.
        /// </summary>
        public override int GearIndex
        {
            get
            {
                if (bike == null)
                    return (1);
                return (bike.ActualGerIndex);
            }
            set
            {

            }
        }
        public override void GearDown()
        {
        }

        public override void GearUp()
        {
        }

        /// <summary>
        /// Maps the internal state to the shared status enum; any unmatched value counts as
        /// disconnected.
        /// </summary>
        public override TalroDorDevice.CONNECTION_STATUS DeviceStatus
        {
            get
            {
                switch (status)
                {
                    case Cyclus2ConnectionStatus.Connected:
                        return (TalroDorDevice.CONNECTION_STATUS.Connected);
                    case Cyclus2ConnectionStatus.Connecting:
                        return (TalroDorDevice.CONNECTION_STATUS.Connecting);
                    case Cyclus2ConnectionStatus.Disconnected:
                        return (TalroDorDevice.CONNECTION_STATUS.Disconnected);
                    default:
                        return (TalroDorDevice.CONNECTION_STATUS.Disconnected);

                }

              
            }
        }

        #endregion

        #region Sender

        /// <summary>
        /// Echoes each command, trimmed, to the console, then writes it unchanged to the link.
        /// </summary>
        private void WriteData(String data)
        {

            Console.Out.WriteLine(data.Trim());
            comm.WriteData(data);
          
        }

        /// <summary>
        /// Sends a plain command with pacType 0, whose ok only advances subState. If the link is
        /// missing or not connected, nothing is sent and waitResponse keeps its value, so the
        /// worker thread retries the same step later.
        /// </summary>
        private void SendData(String data)
        {
            
            if (comm == null)
                return;
            IDeviceCommunication cn = comm;
            if (cn != null)
            {
                if (cn.ConnectionStatus != TalroDorDevice.CONNECTION_STATUS.Connected)
                    return;
            }


            pacType = 0;
            waitResponse = true;
            waitResponseStart = DateTime.Now;
            WriteData(data + Environment.NewLine);
        }

        /// <summary>
        /// Requests the firmware version with pacType 5. An ok for this type is ignored; only the
        /// vers: reply moves the handshake on or ends it as old firmware.
        /// </summary>
        private void SendVersionRequest()
        {
            if (comm == null)
                return;
            IDeviceCommunication cn = comm;
            if (cn != null)
            {
                if (cn.ConnectionStatus != TalroDorDevice.CONNECTION_STATUS.Connected)
                    return;
            }

            pacType = 5;
            waitResponse = true;
            waitResponseStart = DateTime.Now;
            WriteData("vers? " + Environment.NewLine);
        }

        /// <summary>
        /// Sends the cycle set with pacType 4. Without a bike profile nothing is sent, and the step
        /// is skipped by advancing subState.
        /// </summary>
        private void SendCycleSet()
        {
            if (comm == null)
                return;
            IDeviceCommunication cn = comm;
            if (cn != null)
            {
                if (cn.ConnectionStatus != TalroDorDevice.CONNECTION_STATUS.Connected)
                    return;
            }

            if (bike == null)
            {
                subState++;
                return;
            }



            // Distinct rear and front counts are collected in first-seen order and then reversed,
            // so the last element of each list is the first-seen count.
            List<int> rear = new List<int>();

            foreach (Data.User.Gear rg in bike.Gears)
            {
                if (!rear.Contains(rg.RearCount))
                {
                    rear.Add(rg.RearCount);
                }
            }

            {
                List<int> fr = new List<int>();
                foreach (Data.User.Gear rg in bike.Gears)
                {
                    if (!fr.Contains(rg.FrontCount))
                    {
                        fr.Add(rg.FrontCount);
                    }
                }
                fr.Reverse();
                rear.Reverse();
                // An empty profile sends 44 and 12 as the front and rear values.
                if (fr.Count ==0)
                    fr.Add(44);
                if (rear.Count==0)
                    rear.Add(12);


                waitResponse = true;
                waitResponseStart = DateTime.Now;

                pacType = 4;
                 // Arguments are wheel size (three decimals), crank (four decimals), weight
                 // (whole), realset front and rear counts, then the profile's first-seen front and
                 // rear counts. InvariantCulture keeps the decimal point whatever the local
                 // settings. Fronts 50 then 34 reverse to 34, 50, so 50 is sent.
                 WriteData(String.Format(System.Globalization.CultureInfo.InvariantCulture,"cycle1=0,{0:0.000},{4:0.0000},{1:0},{5},{6},{2},{3} "  + Environment.NewLine, bike.WheelSize, bike.Weight,fr[fr.Count-1], rear[rear.Count-1],this.realset.Crank,this.realset.FrontCount,this.realset.RearCount));
                // Sending a cycle set flags the user data for resending, so the free-mode loop
                // follows it with user1.
                setUser = true;
            }
        }

        /// <summary>
        /// Sends the user record with pacType 1, with the birth date written as day.month.year.
        /// Without a user nothing is sent, and the step is skipped by advancing subState.
        /// </summary>
        private void SendUserData()
        {
            if (comm == null)
                return;
            IDeviceCommunication cn = comm;
            if (cn != null)
            {
                if (cn.ConnectionStatus != TalroDorDevice.CONNECTION_STATUS.Connected)
                    return;
            }

            if (user == null)
            {
                subState++;
                return;
            }

            waitResponse = true;
            waitResponseStart = DateTime.Now;
            pacType = 1;



            WriteData(String.Format(System.Globalization.CultureInfo.InvariantCulture,"user1=0,{0},{1},{2:dd.MM.yyyy},1,{3},1.805,0.44,0.715 " + Environment.NewLine, user.FirstName, user.LastName, user.BirthDate, user.Weight));
          
        }

        /// <summary>
        /// Sends the distinct front counts in first-seen order, not reversed, with pacType 2;
        /// fronts 50 then 34 give rings=50,34. Without a profile the step is skipped.
        /// </summary>
        private void SendBikeRings()
        {
            if (comm == null)
                return;
            IDeviceCommunication cn = comm;
            if (cn != null)
            {
                if (cn.ConnectionStatus != TalroDorDevice.CONNECTION_STATUS.Connected)
                    return;
            }

            if (bike == null)
            {
                subState++;
                return;
            }



            List<int> fr = new List<int>();

            foreach (Data.User.Gear rg in bike.Gears)
            {
                if (!fr.Contains(rg.FrontCount))
                {
                    fr.Add(rg.FrontCount);
                }
            }

            // As in the cycle set, an empty profile sends 44.
            if (fr.Count == 0)
                fr.Add(44);
            String list = "";
            foreach (int rg in fr)
                list += rg.ToString() + ",";

            // Drops the trailing comma; the fallback above keeps the list from being empty.
            list = list.Substring(0, list.Length - 1);

            waitResponse = true;
            waitResponseStart = DateTime.Now;
            pacType = 2;
            WriteData("rings=" + list + " " + Environment.NewLine);
        }

        /// <summary>
        /// Pending-resend flags, each cleared by the ok for its pacType. While any is set, the
        /// free-mode loop sends the cycle set, user data, rings and cassette in that priority.
        /// </summary>
        bool setUser = false;
        bool setBikeSet = false;
        bool setBikeCasete = false;
        bool setBikeRings = false;

        /// <summary>
        /// Sends the distinct rear counts in reverse first-seen order with pacType 3; rears 11 then
        /// 28 give cassette=28,11. Without a profile the step is skipped.
        /// </summary>
        private void SendBikeCassette()
        {
            if (comm == null)
                return;
            IDeviceCommunication cn = comm;
            if (cn != null)
            {
                if (cn.ConnectionStatus != TalroDorDevice.CONNECTION_STATUS.Connected)
                    return;
            }

            if (bike == null)
            {
                subState++;
                return;
            }



            List<int> rear = new List<int>();

            foreach (Data.User.Gear rg in bike.Gears)
            {
                if (!rear.Contains(rg.RearCount))
                {
                    rear.Add(rg.RearCount);
                }
            }
            rear.Reverse();
            // As in the cycle set, an empty profile sends 12.
            if (rear.Count == 0)
                rear.Add(12);
            string list = "";
            foreach (int rg in rear)
                list += rg.ToString() + ",";

            list = list.Substring(0, list.Length - 1);

            waitResponse = true;
            waitResponseStart = DateTime.Now;
            pacType = 3;
            WriteData("cassette=" + list + " " + Environment.NewLine);
        }

        #endregion

        /// <summary>
        /// True from a send until one of these: its ok, a vers: reply, a 5 second timeout, or a
        /// reset by Pause, Resume, ControlMode or onConnect. waitResponseStart also times the 250
        /// ms gap between sends.
        /// </summary>
        bool waitResponse = false;
        DateTime waitResponseStart = DateTime.MinValue;



        #region Thread operation

        /// <summary>
        /// subState is the step index within the current status and mode, and acknowledgements
        /// increment it. pacType records the kind of the last command so the ok handler knows which
        /// flag to clear: 0 plain, 1 user, 2 rings, 3 cassette, 4 cycle set, 5 version.
        /// </summary>
        int subState = 0;
        int pacType = 0;

        /// <summary>
        /// lSlope is the slope actually sent. It moves toward the requested slope by at most 0.01
        /// every half second.
        /// </summary>
        DateTime lastSlopeChange = DateTime.MinValue;
        float lSlope = 0;

        DateTime lastPacketInput = DateTime.MinValue;

        /// <summary>
        /// Each pass does one of three things: waits for an acknowledgement, waits out the 250 ms
        /// gap after the last send, or performs one step under lock(this). Only the disposed branch
        /// leaves the loop.
        /// </summary>
        private void ThreadOperation()
        {
            mode = ControlModeType.None;
            comm.onConnect += comm_onConnect;
            comm.onDataRecieve += comm_onDataRecieve;
            comm.onDisconnect += comm_onDisconnect;
            // Changed to 30 when slope or watt mode sends data=7.
            comm.RecieveLimit=1000;

            while (true)
            {
                if (waitResponse)
                {
                    TimeSpan waitResponseSpan = DateTime.Now.Subtract(waitResponseStart);
                    // A negative span, from the system clock moving backwards, also ends the wait,
                    // so the thread does not stall on it.
                    if (waitResponseSpan.TotalSeconds > 5 || waitResponseSpan.TotalSeconds<0)
                    {
                        waitResponse = false;
                    }
                    else
                    {
                        Thread.Sleep(50);
                    }
                }
                else
                {
                    TimeSpan waitResponseSpan=DateTime.Now.Subtract(waitResponseStart);
                    // Keeps sends at least 250 ms apart, measured from the previous send. For
                    // example, an ok arriving 80 ms after a send still leaves about 170 ms to
                    // wait.
                    if (waitResponseSpan.TotalMilliseconds < 250 && waitResponseSpan.TotalMilliseconds>=0)
                    {
                        Thread.Sleep(50);
                    }
                    else
                    {

                   

                        lock (this)
                        {
                            // After Dispose, a connected device is sent "ctrl=0" once before the
                            // link is closed, and the thread ends. The step only moves from 0 to 1
                            // when that command is acknowledged; a ride's later step starts it at 0.
                            // Any exception, or any state other than connected, closes the link at
                            // once.
                            if (disposed)
                            {
                                try
                                {
                                    switch (status)
                                    {
                                        case Cyclus2ConnectionStatus.Connected:

                                            // A pending pauseMode is cleared here and sends the
                                            // shutdown back to step 0.
                                            if (pauseMode)
                                            {
                                                subState = 0;
                                                pauseMode = false;
                                            }

                                            switch (subState)
                                            {
                                                case 0:
                                                    SendData("ctrl=0 ");
                                                    Thread.Sleep(200);
                                                    break;
                                                case 1:
                                                    if (comm != null)
                                                    {
                                                        comm.Dispose();
                                                        comm = null;
                                                    }
                                                    return;
                                                default:
                                                    subState = 0;
                                                    break;
                                            }

                                            break;
                                        default:
                                            if (comm != null)
                                            {
                                                comm.Dispose();
                                                comm = null;
                                            }
                                            return;
                                    }
                                    // Skips the sleep at the end of the pass; the wait for the
                                    // ctrl=0 acknowledgement happens on the next pass.
                                    continue;
                                }
                                catch
                                {
                                    if (comm != null)
                                    {
                                        comm.Dispose();
                                        comm = null;
                                    }
                                    return;
                                }
                            }


                            // The handshake sends one command per acknowledged step: slave=6,
                            // version request, ctrl=0, data=5, cycle set, text, user data, rings,
                            // cassette, load=6,0, then Connected. An unanswered step is resent
                            // after the 5 second timeout. Steps that need a bike or user are
                            // skipped when those are missing.
                            switch (status)
                            {
                                case Cyclus2ConnectionStatus.Connecting:
                                    switch (subState)
                                    {
                                        case 1:
                                            SendVersionRequest();
                                            break;
                                        case 0:
                                            SendData("slave=6 ");
                                            break;
                                        case 2:
                                            SendData("ctrl=0 ");
                                            break;
                                        case 3:
                                            SendData("data=5 ");
                                            break;
                                        case 4:
                                            SendCycleSet();
                                            break;
                                        case 5:
                                            SendData("text=Connected to EvriNia Desktop ");
                                            break;
                                        case 6:
                                            SendUserData();
                                            break;
                                        case 7:
                                            SendBikeRings();
                                            break;
                                        case 8:
                                            SendBikeCassette();
                                            break;
                                        case 9:
                                            SendData("load=6,0 ");
                                            break;
                                        case 10:
                                            // Reaching Connected restarts subState at 0 for the
                                            // mode loop and raises DeviceConnected through the
                                            // form.
                                            status = Cyclus2ConnectionStatus.Connected;
                                            subState = 0;
                                            CallConnect();
                                            break;

                                    }
                                    break;
                                case Cyclus2ConnectionStatus.Connected:
                                    // Old firmware gets only ctrl=0, resent after every
                                    // acknowledgement or timeout.
                                    if (oldFirmware)
                                    {
                                        SendData("ctrl=0 ");
                                    }
                                    else
                                    {

                                        // Slope mode: step 0 sends data=7 once a bike and user
                                        // exist, and step 1 starts or pauses with ctrl. Every
                                        // later pass sends the ramped slope.
                                        if (mode == ControlModeType.Slope)
                                        {
                                            switch (subState)
                                            {
                                                case 0:
                                                    // Without a bike or user the thread polls every 100
                                                    // ms; continue skips the trailing 50 ms sleep.
                                                    if (bike == null || user == null)
                                                    {
                                                        Thread.Sleep(100);
                                                        continue;
                                                    }

                                                    comm.RecieveLimit = 30;
                                                    SendData("data=7 ");
                                                    break;
                                                case 1:
                                                    // Paused sends ctrl=2 and clears the pending
                                                    // request. Otherwise ctrl=1 is sent and setPause is
                                                    // left for the default step to handle.
                                                    if (paused)
                                                    {
                                                        SendData("ctrl=2 ");
                                                        setPause = false;
                                                    }
                                                    else
                                                    {
                                                        SendData("ctrl=1 ");
                                                    }
                                                    break;
                                                default:
                                                    // A Pause or Resume made after start-up is sent
                                                    // here, just before the same pass sends its load
                                                    // command.
                                                    if (setPause)
                                                    {
                                                        if (paused)
                                                        {
                                                            SendData("ctrl=2 ");
                                                        }
                                                        else
                                                        {
                                                            SendData("ctrl=1 ");
                                                        }
                                                        setPause = false;
                                                    }
                                                    // If the clock went backwards, the timestamp is
                                                    // reset and this pass makes no slope change.
                                                    TimeSpan lsl = DateTime.Now.Subtract(lastSlopeChange);
                                                    if (lsl.TotalSeconds < 0)
                                                        lastSlopeChange = DateTime.Now;
                                                    // Example: a request of 0.05 with lSlope at 0 takes
                                                    // five half-second steps, 0.01 up to 0.05. Once
                                                    // within 0.01, the value snaps to the request.
                                                    if (lsl.TotalSeconds > 0.5)
                                                    {
                                                        if (slope > lSlope + 0.01f)
                                                            lSlope += 0.01f;
                                                        else if (slope < lSlope - 0.01f)
                                                            lSlope -= 0.01f;
                                                        else
                                                            lSlope = slope;

                                                        lastSlopeChange = DateTime.Now;
                                                    }

                                                    // The value is sent times 100 with two decimals, so
                                                    // 0.03 becomes load=6,3.00. Setting subState to 2
                                                    // keeps later passes on this branch, since the ok
                                                    // only moves it to 3, which is still the default.
                                                    SendData(String.Format(System.Globalization.CultureInfo.InvariantCulture,"load=6,{0:0.00} ", lSlope * 100));
                                                    subState = 2;
                                                    break;

                                            }
                                        }
                                        else if (mode == ControlModeType.Wat)
                                        {
                                            // Watt mode: data=7 once a user exists, then load=5,0,
                                            // then start or pause. After that, each pass sends the
                                            // target power.
                                            switch (subState)
                                            {
                                                case 0:
                                                    if (user == null)
                                                    {
                                                        Thread.Sleep(100);
                                                        continue;
                                                    }

                                                    comm.RecieveLimit = 30;
                                                    SendData("data=7 ");
                                                    break;
                                                case 1:
                                                    SendData("load=5,0 ");
                                                    break;
                                                case 2:
                                                    if (paused)
                                                    {
                                                        SendData("ctrl=2 ");
                                                        setPause = false;
                                                    }
                                                    else
                                                    {
                                                        SendData("ctrl=1 ");
                                                    }
                                                    break;
                                                default:
                                                    if (setPause)
                                                    {
                                                        if (paused)
                                                        {
                                                            SendData("ctrl=2 ");
                                                        }
                                                        else
                                                        {
                                                            SendData("ctrl=1 ");
                                                        }
                                                        setPause = false;
                                                    }
                                                    // The target is the midpoint of the two limits,
                                                    // rounded down by integer division: 100 and 200 give
                                                    // 150, and 100 and 201 also give 150.
                                                    int nw = Math.Min(watMin, watMax) + (Math.Max(watMax, watMin) - Math.Min(watMax, watMin)) / 2;
                                                    // With only one limit set, the other still at
                                                    // its int default, that limit is the target.
                                                    if (watMin == int.MinValue && watMax != int.MaxValue)
                                                        nw = watMax;
                                                    else if (watMax == int.MaxValue && watMin != int.MinValue)
                                                        nw = watMin;
                                                    // Setting subState to 3 keeps later passes on this
                                                    // branch after each ok, as in slope mode.
                                                    SendData(String.Format(System.Globalization.CultureInfo.InvariantCulture,"load=5,{0:0} ", nw));
                                                    subState = 3;
                                                    break;

                                            }
                                        }
                                        else
                                        {

                                            // Any other mode sends ctrl=0, or ctrl=2 while
                                            // pauseMode is set. Pending configuration resends then
                                            // follow, one per acknowledged pass.
                                            switch (subState)
                                            {
                                                case 0:

                                                    if (pauseMode)
                                                    {
                                                        SendData("ctrl=2 ");
                                                    }
                                                    else
                                                    {
                                                        SendData("ctrl=0 ");
                                                    }
                                                    break;

                                                default:


                                                    if (pauseMode)
                                                    {
                                                        subState = 0;
                                                    }
                                                    else
                                                    {


                                                        // The cycle set is resent only when a bike profile
                                                        // exists; otherwise the other flags are checked.
                                                        // Each resend uses continue, so the wait for its ok
                                                        // begins on the next pass without the 50 ms sleep.
                                                        if (setBikeSet || realset.NeedConfigure)
                                                        {
                                                            if (bike != null)
                                                            {
                                                                SendCycleSet();
                                                                continue;
                                                            }
                                                        }


                                                        if (setUser)
                                                        {
                                                            SendUserData();
                                                            continue;
                                                        }
                                                        if (setBikeRings)
                                                        {
                                                            SendBikeRings();
                                                            continue;
                                                        }
                                                        if (setBikeCasete)
                                                        {
                                                            SendBikeCassette();
                                                            continue;
                                                        }

                                                        // With nothing pending, the loop goes back to step
                                                        // 0, so ctrl=0 is sent again and the cycle repeats.
                                                        subState = 0;
                                                    }
                                                    break;
                                            }
                                        }

                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        Thread.Sleep(50);

                    }
                }
            }
        }

        #endregion

        #region IDevice Members


        public override ControlModeType ControlMode
        {
            get
            {
                return base.ControlMode;
            }
            // Leaving watt mode sets pauseMode. The switch happens under the same lock as the
            // worker step and the receive handler: the pending wait is dropped and the new mode
            // starts at step 0.
            set
            {
                if (mode == value)
                    return;

                if(mode==ControlModeType.Wat)
                    pauseMode = true;

                lock (this)
                {
                    waitResponse = false;
                    mode = value;
                    waitResponseStart = DateTime.MinValue;
                    subState = 0;
                }

            }
        }

        #endregion

        #region Connection invoke

        /// <summary>
        /// Raises DeviceDisconnected on the main form's thread, calling itself again through Invoke
        /// when on another thread. Invoke waits until the handlers finish.
        /// </summary>
        private void CallDisconnect()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(CallDisconnect));
            }
            else
            {
                if (DeviceDisconnected != null)
                {
                    DeviceDisconnected(this);
                }
            }
        }

        /// <summary>
        /// Only flags the device; the worker thread sends ctrl=0 and closes the link on its later
        /// passes.
        /// </summary>
        public override void Dispose()
        {
            disposed = true;

            base.Dispose();
        }

        /// <summary>
        /// Same marshalling as CallDisconnect, for DeviceConnected. It is called with the lock
        /// held, from the worker step and from the version handler.
        /// </summary>
        private void CallConnect()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(CallConnect));
            }
            else
            {
                if (DeviceConnected != null)
                {
                    DeviceConnected(this);
                }
            }
        }

        /// <summary>
        /// Marshals to the form's thread and raises ButtonClick with this device as the sender,
        /// whatever d is.
        /// </summary>
        private void CallButtonClick(GeneralDevice d, DeviceButton button)
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new DeviceButtonAction(CallButtonClick), d, button);
            }
            else
            {
                if (ButtonClick != null)
                {
                    ButtonClick(this, button);
                }
            }
        }

        #endregion

        #region Communication callback actions

        /// <summary>
        /// Resets the step counter. DeviceDisconnected is raised only if the handshake had
        /// completed; a drop during Connecting changes the state without an event.
        /// </summary>
        void comm_onDisconnect(Communication.IDeviceCommunication c)
        {
            subState = 0;
            if (status == Cyclus2ConnectionStatus.Connected)
            {
                status = Cyclus2ConnectionStatus.Disconnected;
                CallDisconnect();
            }
            else
                status = Cyclus2ConnectionStatus.Disconnected;
        }


        /// <summary>
        /// Returns the distance gained since the previous call and marks it as read. Example:
        /// readings 1.5 then 2.0 give 0.5. If the device count falls back to 0.1, the receive
        /// handler lowers the read mark, so the next call returns 0 rather than a negative value.
        /// </summary>
        public double GetDistanceAdd()
        {
            double add = devDistNow - devDistReaded;
            devDistReaded = devDistNow;

            return (add);
        }

        public double DeviceDistance
        {
            get
            {
                return (devDistNow);
            }
        }

        /// <summary>
        /// Handles one incoming chunk under the same lock as the worker step. The text is
        /// lowercased first, so every match below ignores case. A line containing data is handled
        /// before vers: and ok, so it never counts as an acknowledgement.
        /// </summary>
        void comm_onDataRecieve(Communication.IDeviceCommunication c)
        {
            lock (this)
            {


                String data = c.ReadIncommingData();
                data = data.ToLower();
                Console.Out.WriteLine(data.Trim());

                if (data.Contains("key"))
                {
                    // The two-digit key code is read 8 characters after the start of key. Codes 35
                    // and 36 and any unlisted code are ignored.
                    String reg = data.Substring(data.IndexOf("key"));
                    int code = 0;

                    if (int.TryParse(reg.Substring(8, 2), out code))
                    {
                        switch (code)
                        {
                            //cyclus1 enter
                            case 35:
                            case 36:
                                break;
                            //up
                            case 33:
                            case 38:
                                CallButtonClick(this, DeviceButton.GearUpButton);
                                break;
                            //down
                            case 34:
                            case 40:
                                CallButtonClick(this, DeviceButton.GearDownButton);
                                break;
                            //right
                            case 39:
                                CallButtonClick(this, DeviceButton.CyclusRight);
                                break;
                            //left
                            case 37:
                                CallButtonClick(this, DeviceButton.CyclusLeft);
                                break;
                            //enter
                            case 13:
                                CallButtonClick(this, DeviceButton.CyclusOK);
                                break;
                            //esc
                            case 27:
                                CallButtonClick(this, DeviceButton.CyclusESC);
                                break;
                        }
                    }
                }


                if (data.Contains("\r"))
                {
                    // Only the text before the first carriage return is parsed further.
                    data = data.Substring(0, data.IndexOf("\r"));
                }


                if (data.Contains("data"))
                {
                    try
                    {
                        String[] sdata = data.Split(',');
                        // Packets without exactly 15 comma-separated fields are dropped. A parse
                        // error is swallowed by the catch, but values assigned before the failing
                        // field are kept.
                        if (sdata.Length != 15)
                        {
                            return;
                        }



                        // Fields used: 2 distance, 5 cad, 6 hrm, 7 speed (divided by 3.6), 10
                        // realWat, and 13 and 14 the front and rear counts of the gear in use.
                        int rear = int.Parse(sdata[14]);
                        int front = int.Parse(sdata[13]);

                        devDistNow=double.Parse(sdata[2], System.Globalization.CultureInfo.InvariantCulture);
                        if (devDistNow < devDistReaded)
                            devDistReaded = devDistNow;


                        cad = (int)Single.Parse(sdata[5], System.Globalization.CultureInfo.InvariantCulture);
                        hrm = (int)Single.Parse(sdata[6], System.Globalization.CultureInfo.InvariantCulture);
                        speedRU = Single.Parse(sdata[7], System.Globalization.CultureInfo.InvariantCulture) / 3.6f;
                        realWat = (int)Single.Parse(sdata[10], System.Globalization.CultureInfo.InvariantCulture);
                        setSpeed();

                        // The current gear becomes the profile gear matching both counts; with no
                        // match it stays unchanged.
                        if (bike != null)
                        {
                            foreach (Data.User.Gear g in bike.Gears)
                            {
                                if (g.FrontCount == front && g.RearCount == rear)
                                {
                                    bike.ActualGear = g;
                                    break;
                                }
                            }
                        }
                        return;

                    }
                    catch (Exception)
                    {

                    }
                }
                else if (data.Contains("vers:"))
                {

                    waitResponse = false;
                    // The whole line is split on dots. The first part loses everything up to and
                    // including "version", leaving only the leading number.
                    String[] sdataOld = data.Split('.');

                    sdataOld[0] = sdataOld[0].Substring(sdataOld[0].IndexOf("version") + 7).Trim();

                    String[] sdata = MINIMUM_FIRMWARE.Split('.');
                    firwareVersion = "";
                    foreach (string s in sdataOld)
                        firwareVersion += s + ".";

                    firwareVersion = firwareVersion.Substring(0, firwareVersion.Length - 1);

                    // Old firmware ends the handshake at once: the state jumps to Connected, and
                    // the remaining setup commands are never sent.
                    if (sdataOld.Length != sdata.Length)
                    {
                        oldFirmware = true;
                        status = Cyclus2ConnectionStatus.Connected;
                        subState = 0;
                        CallConnect();
                        return;
                    }


                    // Parts are compared left to right, and the first greater part accepts the
                    // firmware. Against 4.2.4262.17043, 4.2.4300.1 passes at the third part and
                    // 4.1.9999.9 fails at the second.
                    for (int i = 0; i < sdata.Length; i++)
                    {

                        int nv = 0;
                        int mv = 0;
                        if (!int.TryParse(sdataOld[i], out nv))
                        {
                            oldFirmware = true;
                            status = Cyclus2ConnectionStatus.Connected;
                            subState = 0;
                            CallConnect();
                            return;
                        }
                        if (!int.TryParse(sdata[i], out mv))
                        {
                            oldFirmware = true;
                            status = Cyclus2ConnectionStatus.Connected;
                            subState = 0;
                            CallConnect();
                            return;
                        }


                        if (nv < mv)
                        {
                            oldFirmware = true;
                            status = Cyclus2ConnectionStatus.Connected;
                            subState = 0;
                            CallConnect();
                            return;
                        }
                        if (nv > mv)
                        {
                            break;
                        }

                    }

                    // The firmware is new enough, so the handshake moves past the version request
                    // to its next step.
                    subState++;

                    return;


                }
                else if (data.Contains("ok"))
                {
                    // An ok arriving after a timeout or reset is ignored, so a late reply does not
                    // advance the step.
                    if (!waitResponse)
                        return;
                    waitResponse = false;
                    switch (status)
                    {
                        // During the handshake each ok clears its resend flag and moves to the
                        // next step. The version request is the exception: it waits for its vers:
                        // reply.
                        case Cyclus2ConnectionStatus.Connecting:
                            switch (pacType)
                            {
                                case 1:
                                    setUser = false;
                                    subState++;
                                    break;
                                case 2:
                                    setBikeRings = false;
                                    subState++;
                                    break;
                                case 3:
                                    setBikeCasete = false;
                                    subState++;
                                    break;
                                case 4:
                                    setBikeSet = false;
                                    realset.SetAsConfigurated();
                                    subState++;
                                    break;
                                case 5:
                                    
                                    // waitResponse is already cleared, so if no vers: reply comes,
                                    // the thread resends the request after the 250 ms gap.
                                    return;
                                default:
                                    subState++;
                                    break;
                            }
                            break;
                        // Once connected, every ok advances subState after clearing the flag of
                        // the command it answers.
                        case Cyclus2ConnectionStatus.Connected:
                            switch (pacType)
                            {
                                case 1:
                                    setUser = false;
                                    break;
                                case 2:
                                    setBikeRings = false;
                                    break;
                                case 3:
                                    setBikeCasete = false;
                                    break;
                                case 4:
                                    setBikeSet = false;
                                    realset.SetAsConfigurated();
                                    break;
                                default:
                                    break;
                            }
                            subState++;
                            break;

                    }
                    return;
                }
            }

        }

        /// <summary>
        /// Outside slope mode the device speed is copied as is. In slope mode, speed is recomputed
        /// from realWat, weight and slope at most once per second and moves toward that value by at
        /// most 1 m/s. From 5, a target of 8 gives 6, and a target of 5.4 gives 5.4.
        /// </summary>
        private void setSpeed()
        {
            if (ControlMode != ControlModeType.Slope)
            {
                speed = (float)speedRU;
                return;
            }

            TimeSpan speedChange = DateTime.Now.Subtract(lastSpeedSet);
            if (speedChange.TotalSeconds < 0)
                lastSpeedSet = DateTime.Now;
            if (speedChange.TotalSeconds < 1)
                return;


            lastSpeedSet = DateTime.Now;
            double setSpeed = speedRU;
            setSpeed = TalroDorPowerMath.GetSpeedFromWat(realWat, weight, slope);
            // With no power, a faster computed speed is not applied, so the speed can only fall.
            if (realWat <= 0 && setSpeed > speed)
                return;
            if (Math.Abs(speed - setSpeed) > MAX_SPEED_STEP)
            {
                if (speed > setSpeed)
                    speed -= (float)MAX_SPEED_STEP;
                else
                    speed += (float)MAX_SPEED_STEP;
            }
            else
            {
                speed = (float)setSpeed;
            }

            // Speeds under 1 m/s are reported as 0, and the result is capped at MAX_SPEED.
            if (speed < 1)
                speed = 0;
            if (speed > MAX_SPEED)
                speed = (float)MAX_SPEED;

        }

        /// <summary>
        /// A new link starts the handshake at step 0 with no pending wait.
        /// </summary>
        void comm_onConnect(Communication.IDeviceCommunication c)
        {
            waitResponse = false;
            status = Cyclus2ConnectionStatus.Connecting;
            subState = 0;
        }



        #endregion
    }
}
