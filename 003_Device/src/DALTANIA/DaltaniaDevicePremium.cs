/*
 * Drives one premium machine over an IDeviceCommunication from a worker thread started by the
 * constructor. The thread claims the communication's shared lock, waiting while another object
 * holds it, then every 200 ms sends one packet chosen by status and pacT and sets waitingRead
 * until a reply arrives or 5 s pass. Replies arrive through comm_onDataRecieve, which cuts frames
 * out of buffer and hands each to PacketInput; that acknowledges, updates cadence, pulse, speed,
 * slope, gear and machine type, and may change the next packet. The first type reply marks the
 * device connected, and if the type is still unknown 10 s after the lock was taken the device
 * disposes itself. Events are raised on the main form's thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Text;
using System.Threading;
using System.Globalization;

using Device.Communication;
using Data.User;

namespace Device.DALTANIA
{
    /// <summary>
    /// Drives one Daltania premium machine from a background thread. Only one request is outstanding at
    /// a time: the thread sends a packet, then waits for a reply or up to 5 s before sending the
    /// next.
    /// </summary>
    public class DaltaniaDevicePremium : SlopeTranformDevice, IDeviceBikeProfiled, IDeviceAutoGear
    {
        /// <summary>
        /// All four events use the same lock-free pattern: read the handler, combine or remove, and
        /// swap it in with CompareExchange, retrying when another thread changed the field
        /// meanwhile.
        /// </summary>
        private DeviceAction connectedHandler;
        public override event DeviceAction DeviceConnected
        {
            add
            {
                DeviceAction tmp = connectedHandler;
                DeviceAction prev;
                do
                {
                    prev = tmp;
                    DeviceAction newVal = (DeviceAction)System.Delegate.Combine(prev, value);
                    tmp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref connectedHandler, newVal, prev);
                } while (tmp != prev);
            }
            remove
            {
                DeviceAction tmp = connectedHandler;
                DeviceAction prev;
                do
                {
                    prev = tmp;
                    DeviceAction newVal = (DeviceAction)System.Delegate.Remove(prev, value);
                    tmp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref connectedHandler, newVal, prev);
                } while (tmp != prev);
            }
        }
        private DeviceAction disconnectedHandler;
        public override event DeviceAction DeviceDisconnected
        {
            add
            {
                DeviceAction tmp = disconnectedHandler;
                DeviceAction prev;
                do
                {
                    prev = tmp;
                    DeviceAction newVal = (DeviceAction)System.Delegate.Combine(prev, value);
                    tmp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref disconnectedHandler, newVal, prev);
                } while (tmp != prev);
            }
            remove
            {
                DeviceAction tmp = disconnectedHandler;
                DeviceAction prev;
                do
                {
                    prev = tmp;
                    DeviceAction newVal = (DeviceAction)System.Delegate.Remove(prev, value);
                    tmp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref disconnectedHandler, newVal, prev);
                } while (tmp != prev);
            }
        }
        private DeviceAction dataReceiveHandler;
        public override event DeviceAction DeviceDataReceive
        {
            add
            {
                DeviceAction tmp = dataReceiveHandler;
                DeviceAction prev;
                do
                {
                    prev = tmp;
                    DeviceAction newVal = (DeviceAction)System.Delegate.Combine(prev, value);
                    tmp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref dataReceiveHandler, newVal, prev);
                } while (tmp != prev);
            }
            remove
            {
                DeviceAction tmp = dataReceiveHandler;
                DeviceAction prev;
                do
                {
                    prev = tmp;
                    DeviceAction newVal = (DeviceAction)System.Delegate.Remove(prev, value);
                    tmp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref dataReceiveHandler, newVal, prev);
                } while (tmp != prev);
            }
        }
        private DeviceButtonAction buttonClickHandler;

        public override event DeviceButtonAction ButtonClick
        {
            add
            {
                DeviceButtonAction tmp = buttonClickHandler;
                DeviceButtonAction prev;
                do
                {
                    prev = tmp;
                    DeviceButtonAction newVal = (DeviceButtonAction)System.Delegate.Combine(prev, value);
                    tmp = System.Threading.Interlocked.CompareExchange<DeviceButtonAction>(ref buttonClickHandler, newVal, prev);
                } while (tmp != prev);
            }
            remove
            {
                DeviceButtonAction tmp = buttonClickHandler;
                DeviceButtonAction prev;
                do
                {
                    prev = tmp;
                    DeviceButtonAction newVal = (DeviceButtonAction)System.Delegate.Remove(prev, value);
                    tmp = System.Threading.Interlocked.CompareExchange<DeviceButtonAction>(ref buttonClickHandler, newVal, prev);
                } while (tmp != prev);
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
        /// <summary>
        /// Clamps after the base change: a request giving 1200 stores 1000, one giving 5 stores 10;
        /// the thread sends this value in its next WatSet packet.
        /// </summary>
        protected override void ChangeWattage(int w)
        {
            base.ChangeWattage(w);
            if (wat > 1000)
                wat = 1000;
            if (wat < 10)
                wat = 10;
        }
        /// <summary>
        /// Values above 600 are ignored silently, so the previous limit stays.
        /// </summary>
        public override int WatHighLimit
        {
            get
            {
                return base.WatHighLimit;
            }
            set
            {
                if (value > 600)
                    return;
                base.WatHighLimit = value;
            }
        }
        /// <summary>
        /// Same rule as the high limit: values above 600 leave the low limit unchanged.
        /// </summary>
        public override int WatLowLimit
        {
            get
            {
                return base.WatLowLimit;
            }
            set
            {
                if (value > 600)
                    return;
                base.WatLowLimit = value;
            }
        }

        #region LOGIC
        /// <summary>
        /// Set to null by the worker thread once disposal has finished.
        /// </summary>
        private IDeviceCommunication comm;
        public IDeviceCommunication Communication { get { return comm; } }
        private Thread thCom;
        #endregion
        #region GLOBALS
        /// <summary>
        /// Moves from Disconnected to Connecting on the link's connect event, to Connected on the
        /// first type reply, and back to Disconnected on the disconnect event.
        /// </summary>
        private DaltaniaDevicePremiumStatus status = DaltaniaDevicePremiumStatus.Disconnected;
        private bool disposed = false;
        
        private Data.User.BikeProfile bike;

        /// <summary>
        /// Set while a gear sent to the machine has not yet been confirmed; data replies then
        /// compare the reported gear with it instead of stepping towards the reported gear.
        /// </summary>
        private bool gearSettingProgress = false;
        /// <summary>
        /// Time the communication lock was taken; MinValue means it has not been taken yet.
        /// </summary>
        private DateTime lastConCheck = DateTime.MinValue;
        #endregion
        #region PROPERTIES
        /// <summary>
        /// Next packet to send while connected; both the thread and incoming replies change it.
        /// </summary>
        private PacketType pacT = PacketType.TypeGet;

        /// <summary>
        /// Caps the reported maximum at 600, matching the limit setters: watMax 800 gives 600.
        /// </summary>
        public int MaxGearWattage { get { return Math.Min(watMax, 600); } }

        private Device_Type product;
        /// <summary>
        /// The setter discards its value; product is set only from the machine's type reply.
        /// </summary>
        public override Device_Type DeviceType { get { return product; } set { ;} }

        private DeviceSportType type;
        public override DeviceSportType DeviceSport { get { return type; } }

        /// <summary>
        /// Setting a profile resets it to gear 1 and puts the bike weight in place of the previous
        /// bike's on top of the rider weight. On walking machines it also forces gear 9 and queues
        /// a gear packet. A null value throws at the first dereference.
        /// </summary>
        public Data.User.BikeProfile BikeProfile
        {
            get { return bike; }
            set
            {
                Data.User.BikeProfile oldBike = bike;
                bike = value;
                bike.ActualGerIndex = 1;
                // Swaps the previous bike's weight for the new one: weight 87 with an old bike of
                // 10 and a new one of 12 becomes 89; with no previous bike only the new weight is
                // added.
                weight = (int)(weight - (oldBike != null ? oldBike.Weight : 0) + bike.Weight);
                if (type == DeviceSportType.walking)
                {
                    walkGear = 9;
                    gearSettingProgress = true;
                    pacT = PacketType.PrevodSet;
                }
            }
        }

        public override bool SupportRealWat
        {
            get { return false; }
        }

        /// <summary>
        /// True from sending a packet until a reply frame is decoded or 5 s pass; the thread sends
        /// nothing while it is set.
        /// </summary>
        private bool waitingRead = false;
        /// <summary>
        /// Holds received text not yet consumed as a complete frame.
        /// </summary>
        private string buffer = "";
        /// <summary>
        /// True until the first gear report has been handled; in slope mode button events are held
        /// back on that report.
        /// </summary>
        private bool frstRec = true;
        /// <summary>
        /// Slope mode lowers the receive limit to 30, and every other mode uses 1000. Entering
        /// slope mode with a bike profile also resets the gear to 1 and marks a gear change as
        /// pending, so the next reply is compared against that gear.
        /// </summary>
        public override Device.ControlModeType ControlMode
        {
            get
            {
                return base.ControlMode;
            }
            set
            {
                // Only a real change acts: setting the current mode again does nothing, and the
                // receive limit is changed before base.ControlMode is set.
                if (value != mode)
                {
                    if (value == ControlModeType.Slope)
                    {
                        comm.RecieveLimit = 30;
                        if (bike != null)
                {
                            bike.ActualGerIndex = 1;
                            gearSettingProgress = true;
                        }
                    }
                    else
                    {
                        comm.RecieveLimit = 1000;
                    }
                    base.ControlMode = value;
                }
            }
        }

        /// <summary>
        /// Walking machines report 20 gears; otherwise the bike profile's gear count is used, or 2
        /// with no profile.
        /// </summary>
        public override int GearCount
        {
            get
            {
                if (type == DeviceSportType.walking)
                    return 20;
                return (bike != null ? bike.Gears.Count : 2);
            }
        }
        public override bool Gearing
        {
            get
            {
                return (type == DeviceSportType.cycling || type == DeviceSportType.walking);
            }
        }
        public override bool SupportControlMode(ControlModeType mode)
        {
            return true;
            
        }
        public override float GearRatio
        {
            get
            {
                // Without a bike profile the ratio is 1.
                if (bike != null)
                    return (float)bike.ActualGear.Ratio;
                return 1;
            }
        }

        public override Device.ManufacturerType ManufacturerType
        {
            get { return ManufacturerType.DALTANIA; }
        }
        public override int Weight
        {
            get
            {
                return base.Weight;
            }
            set
            {
                // The stored weight includes the bike's: setting 80 with a bike of 10 stores 90,
                // which the BikeProfile setter corrects when the bike changes.
                if (bike != null)
                {
                    weight = (int)(value + bike.Weight);
                }
                else
                {
                    weight = value;
                }
            }
        }

        public override int GearIndex
        {
            get
            {
                // Walking machines return walkGear regardless of profile, while the setter only
                // changes the bike profile, so it has no effect on the walking gear or without a
                // profile.
                if (type == DeviceSportType.walking)
                    return walkGear;
                if (bike == null)
                    return 1;
                return bike.ActualGerIndex;
            }
            set
            {
                if (bike != null)
                    bike.ActualGerIndex = value;
            }
        }
        public override void GearDown()
        {
            // Both the base state and the bike profile step, so GearRatio follows the change.
            base.GearDown();
            if (bike != null)
                bike.GerDown();
        }
        public override void GearUp()
        {
            base.GearUp();
            if (bike != null)
                bike.GearUp();
        }
        #endregion
        #region CONSTRUCTOR
        public DaltaniaDevicePremium(IDeviceCommunication com)
        {
            comm = com;
            // The receive limit is set before the thread starts, and the thread starts at once, so
            // the device begins claiming the communication during construction.
            comm.RecieveLimit = 1000;
            thCom = new Thread(new ThreadStart(ThreadOperation));
            thCom.Start();
        }
        #endregion
        #region INTERNAL METHODS
        private void SendAck()
        {
            // A single byte 6 acknowledges each reply, written only while the link reports
            // connected.
            if (comm.ConnectionStatus == Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected)
                comm.WriteData(new byte[] { 6 });
        }
        private DateTime lastPacketInput = DateTime.MinValue;
        private void PacketInput(string data)
        {
            // Frames shorter than 7 characters are dropped. Otherwise the first character and the
            // last three are cut, the next three characters form the code and the rest the value:
            // in a 10-character frame, characters 1 to 3 are the code and 4 to 6 the value.
            if (data.Length < 7)
                return;

            // Clearing waitingRead here lets the thread send its next packet on its next pass.
            waitingRead = false;
            lastPacketInput = DateTime.Now;

            data = data.Substring(1);
            data = data.Substring(0, data.Length - 3);
            string packetData = data.Substring(3);
            string packetCode = data.Substring(0, 3);


            PacketType pacR;

            // Codes are matched case-insensitively; an unknown code is handled as WatSet, which
            // only acknowledges.
            switch (packetCode.ToString().ToLower())
            {
                case "s23":
                    pacR = PacketType.WatSet;
                    break;
                case "s21":
                    pacR = PacketType.RpmReq;
                    break;
                case "p01":
                    pacR = PacketType.TepReq;
                    break;
                case "m71":
                    pacR = PacketType.PrevodReq;
                    break;
                case "x70":
                    pacR = PacketType.DataGet;
                    break;
                case "y00":
                    pacR = PacketType.TypeGet;
                    break;
                default:
                    pacR = PacketType.WatSet;
                    break;
            }



            // Gear before this reply, used as the starting point for comparing and stepping.
            int oldGear = GearIndex;
            switch (pacR)
            {
                case PacketType.NaklonSet:
                    break;
                case PacketType.WatSet:
                    SendAck();
                    break;
                case PacketType.RpmReq:
                    SendAck();
                    cad = (int)float.Parse(packetData, CultureInfo.InvariantCulture);
                    break;
                case PacketType.TepReq:
                    SendAck();
                    hrm = (int)float.Parse(packetData, CultureInfo.InvariantCulture);
                    break;
                case PacketType.PrevodReq:
                    SendAck();
                    // The machine counts gears one higher than GearIndex, matching the GearIndex +
                    // 1 sent in PrevodSet packets: a reported 4 becomes 3.
                    int gear = (int)float.Parse(packetData, CultureInfo.InvariantCulture) - 1;
                    if (gear != GearIndex)
                    {
                        if (gear > oldGear)
                        {
                            for (; gear < oldGear; gear++)
                            {
                                if (!frstRec)
                                    CallButtonClick(this, DeviceButton.GearUpButton);
                            }
                        }
                        else
                        {
                            while (gear > oldGear)
                            {
                                
                                if (!frstRec)
                                    CallButtonClick(this, DeviceButton.GearDownButton);
                                gear--;
                            }
                        }
                        // If the local gear still differs, the next packet pushes it to the
                        // machine; in slope mode a reported gear 0 with a bike profile resets the
                        // profile to gear 1 and pushes that.
                        if (gear != GearIndex)
                        {
                            pacT = PacketType.PrevodSet;
                        }
                        else if (mode == ControlModeType.Slope && gear == 0 && bike != null)
                        {
                            bike.ActualGerIndex = 1;
                            gearSettingProgress = true;
                            pacT = PacketType.PrevodSet;
                        }
                    }
                    frstRec = false;
                    break;
                case PacketType.DataGet:
                    SendAck();
                    // Fields are split on 'U', which comm_onDataRecieve substitutes for byte 29:
                    // field 1 is pulse, field 5 cadence, field 10 gear and, on running machines,
                    // field 3 speed. A cadence that fails to parse becomes 0.
                    String[] packetData2 = packetData.Split('U');
                    hrm = int.Parse((packetData2[1]));
                    float rpm = 0;
                    try { rpm = float.Parse(packetData2[5], CultureInfo.InvariantCulture); }
                    catch { }
                    cad = (int)rpm;
                    if (DeviceSport != DeviceSportType.running)
                    {
                        // With no gear change pending, a gear reported by the machine is turned
                        // into single steps. Outside slope mode each step only raises a button
                        // event. In slope mode each step also moves the local gear, and events are
                        // held back on the first report.
                        if (!gearSettingProgress)
                        {
                            // The reported gear is one-based, as in the PrevodReq reply.
                            gear = int.Parse(packetData2[10]) - 1;
                            if (gear != oldGear)
                            {
                                int gear2 = gear;

                                // Example: oldGear 3 and a reported field of 2 give gear 1, so the
                                // loop runs twice; in slope mode GearDown is called twice and,
                                // after the first report, two GearDownButton events follow. gear2
                                // keeps the reported value because the loop changes gear.
                                if (gear < oldGear)
                                {
                                    for (; gear < oldGear; gear++)
                                    {
                                        if (mode != ControlModeType.Slope)
                                            CallButtonClick(this, DeviceButton.GearDownButton);
                                        else
                                        {
                                            GearDown();
                                            if (!frstRec)
                                                CallButtonClick(this, DeviceButton.GearDownButton);
                                        }
                                    }
                                }
                                else
                                {
                                    while (gear > oldGear)
                                    {
                                        if (mode != ControlModeType.Slope)
                                            CallButtonClick(this, DeviceButton.GearUpButton);
                                        else {
                                            GearUp();
                                            if (!frstRec)
                                                CallButtonClick(this, DeviceButton.GearUpButton);
                                        }
                                        gear--;
                                    }
                                }
                                // If the local gear still differs from the reported one after
                                // stepping, the local gear is sent back to the machine. In
                                // slope mode a reported gear 0 also resets a bike profile to gear 1
                                // and sends that.
                                if (gear2 != GearIndex)
                                {
                                    pacT = PacketType.PrevodSet;
                                    gearSettingProgress = true;
                                }
                                else if (mode == ControlModeType.Slope && gear2 == 0 && bike != null)
                                {
                                    bike.ActualGerIndex = 1;
                                    gearSettingProgress = true;
                                    pacT = PacketType.PrevodSet;
                                }
                            }
                            frstRec = false;
                        }
                        else
                        {
                            // While a gear change is pending, a matching report clears the pending
                            // flag and any other report resends the local gear.
                            gear = int.Parse(packetData2[10]) - 1;
                            if (gear == GearIndex)
                                gearSettingProgress = false;
                            else
                            {
                                pacT = PacketType.PrevodSet;
                            }
                        }
                    }
                    else
                    {
                        // A parse failure leaves speed at its old value. Speed going from 0 to
                        // above 0 raises RunningStartButton and from above 0 to 0 raises
                        // RunningStopButton, so a steady speed raises nothing.
                        float oldSpeed = speed;
                        try
                        {
                            speed = float.Parse(packetData2[3], CultureInfo.InvariantCulture);
                            slope = float.Parse(packetData2[3], CultureInfo.InvariantCulture);
                        }
                        catch { ;}

                        if (speed > 0 && oldSpeed == 0)
                        {
                            CallButtonClick(this, DeviceButton.RunningStartButton);
                        }
                        if (speed == 0 && oldSpeed > 0)
                        {
                            CallButtonClick(this, DeviceButton.RunningStopButton);
                        }
                        slope /= 100;
                    }
                    break;
                case PacketType.TypeGet:
                    SendAck();
                    // The type code sets sport, product and the first packet: 0 is running with a
                    // slope packet first, 7 and 9 are walking, and 2 or any other code is cycling;
                    // those last cases start with a gear packet.
                    int prot = int.Parse(packetData);
                    switch (prot)
                    {
                        case 2:
                            type = DeviceSportType.cycling;
                            product = Device_Type.DALTANIA_ErgoBike_Premium;
                            pacT = PacketType.PrevodSet;
                            break;
                        case 0:
                            type = DeviceSportType.running;
                            product = Device_Type.DALTANIA_ErgoRun_Premium;
                            pacT = PacketType.NaklonSet;
                            slope = 0;
                            break;
                        case 7:
                            type = DeviceSportType.walking;
                            product = Device_Type.DALTANIA_ErgoLyps_Premium;
                            pacT = PacketType.PrevodSet;
                            break;
                        case 9:
                            type  = DeviceSportType.walking;
                            product = Device_Type.DALTANIA_ErgoLyps_Premium;
                            pacT = PacketType.PrevodSet;
                            break;
                        default:
                            type = DeviceSportType.cycling;
                            product = Device_Type.DALTANIA_ErgoBike_Premium;
                            pacT = PacketType.PrevodSet;
                            break;
                    }
                    // Only the first type reply connects and raises DeviceConnected; later type
                    // replies only refresh type, product and pacT.
                    if (status != DaltaniaDevicePremiumStatus.Connected)
                    {
                        status = DaltaniaDevicePremiumStatus.Connected;
                        CallConnect();
                    }
                    break;
                case PacketType.PrevodSet:
                    break;

            }
        }



        #endregion
        #region THREAD LOGIC
        private void ThreadOperation()
        {
            // Handlers are attached on this thread before the loop. Each pass then handles
            // disposal, the lock, the type timeout and the reply wait in that order, and sends
            // only when none of them ends the pass.
            comm.onConnect += new DeviceCommunicationAction(comm_onConnect);
            comm.onDataRecieve += new DeviceCommunicationAction(comm_onDataRecieve);
            comm.onDisconnect += new DeviceCommunicationAction(comm_onDisconnect);

            while (true)
            {
                #region disposed
                if (disposed)
                {
                    // A device still waiting for the lock only clears its waiter mark, and
                    // disposes comm only when nobody holds it; a device that took the lock
                    // releases it before disposing. Setting comm to null lets the manager's serial
                    // search create a fresh probe for the port.
                    if (comm != null)
                    {
                        if (comm.lockwaitObject == this)
                        {
                            comm.lockwaitObject = null;
                            if (!comm.Locked)
                                comm.Dispose();
                        }
                        else
                        {
                            comm.Locked = false;
                            comm.Dispose();
                        }
                        comm = null;
                    }
                    return;
                }
                #endregion
                #region wait for lock
                // Before the lock is first taken, a locked link makes this device register as the
                // waiter and poll every 50 ms.
                if (comm.Locked && lastConCheck == DateTime.MinValue)
                {
                    comm.lockwaitObject = this;
                    Thread.Sleep(50);
                    continue;
                }
                #endregion
                #region lock communication
                // Taken once: lastConCheck is not reset anywhere here, so the lock stays held
                // until disposal.
                if (lastConCheck == DateTime.MinValue)
                {
                    if (comm.lockwaitObject == this)
                        comm.lockwaitObject = null;
                    comm.Locked = true;
                    lastConCheck = DateTime.Now;
                }
                #endregion
                #region connecting
                TimeSpan days = DateTime.Now.Subtract(lastConCheck);
                // A device whose type reply has not arrived 10 s after taking the lock disposes
                // itself and releases the link on the next pass.
                if (type == DeviceSportType.unknown && days.TotalSeconds > 10)
                {
                    disposed = true; continue;
                }
                #endregion
                #region waiting for read
                if (waitingRead)
                { 
                    TimeSpan sp = DateTime.Now.Subtract(lastPacketInput);
                    // A reply older than 5 s, or a negative gap after a clock change, is given up
                    // on so the loop resumes sending.
                    if (sp.TotalSeconds > 5 || sp.TotalSeconds < 0)
                    {
                        lastPacketInput = DateTime.Now;
                        waitingRead = false;
                    }
                    Thread.Sleep(200);
                    continue;
                }
                #endregion

                // Disconnected has no case, so nothing is sent until comm_onConnect moves the
                // status to Connecting.
                switch (status)
                {
                    case DaltaniaDevicePremiumStatus.Connecting:
                    case DaltaniaDevicePremiumStatus.TypeSearching:
                        {
                            Packet typeRaw = new Packet(PacketType.TypeGet);
                            // Each pass in these states resends the type request once the previous
                            // one is answered or times out.
                            comm.WriteData(typeRaw.Data);
                            pacT = PacketType.TypeGet;
                            waitingRead = true;
                        }
                        break;
                    case DaltaniaDevicePremiumStatus.Connected:
                        // Cycling and walking machines send a gear, then alternate wattage and
                        // data requests; running machines alternate slope and data requests.
                        // Replies can reroute this by setting pacT, for example to resend a gear.
                        switch (pacT)
                        {
                            case PacketType.TypeGet:
                                {
                                    Packet typeRaw = new Packet(PacketType.TypeGet);
                                    comm.WriteData(typeRaw.Data);
                                    if (type == DeviceSportType.cycling || type == DeviceSportType.walking)
                                        pacT = PacketType.PrevodSet;
                                    else
                                        pacT = PacketType.NaklonSet;
                                }
                                break;
                            case PacketType.PrevodSet:
                                {
                                    Packet gearRaw = new Packet(PacketType.PrevodSet);
                                    // Sent one-based: GearIndex 2 goes out as 3.
                                    gearRaw.ValueInt = GearIndex + 1;
                                    comm.WriteData(gearRaw.Data);
                                    if (type == DeviceSportType.cycling || type == DeviceSportType.walking)
                                    {
                                        pacT = PacketType.WatSet;
                                        // Marks the gear as pending so data replies compare
                                        // against it instead of stepping.
                                        gearSettingProgress = true;
                                    }
                                    else
                                        pacT = PacketType.NaklonSet;

                                }
                                break;
                            case PacketType.WatSet:
                                {
                                    Packet watsetingRaw = new Packet(PacketType.WatSet);
                                    watsetingRaw.ValueInt = wat;
                                    comm.WriteData(watsetingRaw.Data);
                                    pacT = PacketType.DataGet;
                                }
                                break;
                            case PacketType.NaklonSet:
                                {
                                    Packet slopesetingRaw = new Packet(PacketType.NaklonSet);
                                    // Slope is sent times 100: 0.05 goes out as 5.
                                    slopesetingRaw.ValueFloat = slope * 100;
                                    comm.WriteData(slopesetingRaw.Data);
                                    pacT = PacketType.DataGet;
                                }
                                break;
                            case PacketType.RpmReq:
                                {
                                    Packet rpmraw = new Packet(PacketType.RpmReq);
                                    comm.WriteData(rpmraw.Data);
                                    pacT = PacketType.TepReq;
                                }
                                break;
                            case PacketType.TepReq:
                                {
                                    Packet tepraw = new Packet(PacketType.TepReq);
                                    comm.WriteData(tepraw.Data);
                                    pacT = PacketType.PrevodReq;
                                }
                                break;
                            case PacketType.PrevodReq:  
                                {
                                    Packet gearraw = new Packet(PacketType.PrevodReq);
                                    comm.WriteData(gearraw.Data);
                                    pacT = PacketType.DataGet;
                                }
                                break;
                            case PacketType.DataGet:
                                { 
                                    Packet dataraw = new Packet(PacketType.DataGet);
                                    comm.WriteData(dataraw.Data);
                                    if (type == DeviceSportType.running)
                                        pacT = PacketType.NaklonSet;
                                    else
                                        pacT = PacketType.WatSet;
                                }
                                break;
                        }
                        // Every packet sent while connected waits for a reply or the 5 s timeout
                        // before the next one.
                        waitingRead = true;
                        break;
                }
                Thread.Sleep(200);
            }
        }
        /// <summary>
        /// Only flags disposal; the thread releases and disposes the link on its next pass.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            disposed = true;
        }
        #endregion
        #region CALL REFLECTION
        
        private void CallDisconnect()
        {
            // Each raiser reruns itself on the main form's thread through Invoke, which blocks the
            // calling thread until the handlers return.
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke((ThreadStart)(() => CallDisconnect()));
                return;
            }
            if (disconnectedHandler != null)
                disconnectedHandler(this);
        }
        private void CallConnect()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke((ThreadStart)(() => CallConnect()));
                return;
            }
            if (connectedHandler != null)
                connectedHandler(this);
        }
        private void CallButtonClick(GeneralDevice d, DeviceButton button)
        {
            if (Program.MainForm.InvokeRequired)
            {
                // The sender passed on is always this device, whatever d holds.
                Program.MainForm.Invoke(new DeviceButtonAction(CallButtonClick), d, button);
                return;
            }
            if (buttonClickHandler != null)
                buttonClickHandler(this, button);
        }
        #endregion

        public override Device.TalroDor.TalroDorDevice.CONNECTION_STATUS DeviceStatus
        {
            get 
            {
                // Connecting and TypeSearching both report as connecting; any other value reports
                // as disconnected.
                switch (status)
                {
                    case DaltaniaDevicePremiumStatus.Disconnected:
                        return Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Disconnected;
                    case DaltaniaDevicePremiumStatus.Connecting:
                    case DaltaniaDevicePremiumStatus.TypeSearching:
                        return Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connecting;
                    case DaltaniaDevicePremiumStatus.Connected:
                        return Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected;
                }
                return Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Disconnected;
            }
        }

        #region Communication events
        void comm_onDisconnect(IDeviceCommunication c)
        {
            // Disconnected subscribers hear only about a drop from Connected; the status becomes
            // Disconnected either way, which leaves the loop sending nothing.
            if (status == DaltaniaDevicePremiumStatus.Connected)
            {
                status = DaltaniaDevicePremiumStatus.Disconnected;
                CallDisconnect();
            }
            else
                status = DaltaniaDevicePremiumStatus.Disconnected;
        }
        void comm_onDataRecieve(IDeviceCommunication c)
        {

            // Byte 29 is replaced by 'U' so PacketInput can split fields on that letter.
            byte[] bytex = System.Text.Encoding.ASCII.GetBytes(c.ReadIncommingData());
            for (int b = 0; b < bytex.Length; b++)
            {
                if (bytex[b] == 29)
                    bytex[b] = System.Text.Encoding.ASCII.GetBytes("U")[0];
            }
            buffer += System.Text.Encoding.ASCII.GetString(bytex);
            List<byte> data = new List<byte>();
            data.AddRange(System.Text.Encoding.ASCII.GetBytes(buffer));
            // Byte 1 starts a frame and byte 23 ends it. Text with no 1 is discarded; text with a
            // 1 but no 23 is kept until more arrives.
            if (!data.Contains(1))
            {
                buffer = "";
                return;
            }
            if (!data.Contains(23))
                return;
            // Drops everything before the first 1, then checks again, because a 23 that sat before
            // it is now gone.
            while (data.IndexOf(1) != 0)
            {
                data.RemoveAt(0);
            }
            if (!data.Contains(23))
            {
                buffer = System.Text.Encoding.ASCII.GetString(data.ToArray());
                return;
            }
            // Copies bytes up to and including the first 23 as one frame and keeps the rest in
            // buffer. Only one frame is decoded per call: for "xx", byte 1, a frame, byte 23, byte
            // 1 and "s2", the "xx" is dropped, the frame is decoded and byte 1 with "s2" waits.
            List<byte> dat = new List<byte>();
            while (data[0] != 23)
            {
                dat.Add(data[0]);
                data.RemoveAt(0);
            }
            dat.Add(data[0]);
            data.RemoveAt(0);
            buffer = System.Text.Encoding.ASCII.GetString(data.ToArray());
            PacketInput(System.Text.Encoding.ASCII.GetString(dat.ToArray()));
        }
        void comm_onConnect(IDeviceCommunication c)
        {
            // Moving to Connecting makes the thread start sending type requests.
            status = DaltaniaDevicePremiumStatus.Connecting;
        }
        #endregion
    }
}
