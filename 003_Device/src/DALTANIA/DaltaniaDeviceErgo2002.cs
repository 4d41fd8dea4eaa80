/*
 * Drives an exercise machine over an IDeviceCommunication from a background thread started in the
 * constructor. ThreadOperation sends at most one command per 200 ms, chosen by status and
 * subStatus. comm_onDataRecieve parses the replies and advances subStatus, so the two run a shared
 * request/reply state machine. While connecting, a five-step handshake learns the device address
 * and product and starts program 3. After that the device raises DeviceConnected on the UI thread
 * and alternates between sending the target (gear and watts, or slope text when running) and
 * polling a status packet, reporting changes made at the console as button clicks. The link is
 * shared with other users through comm.Locked and comm.lockwaitObject, and setting disposed makes
 * the thread release it and exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Device.Communication;
using Device.TalroDor;
using Data.User;
using System.Threading;
using System.Windows.Forms;
using Data;
using CONNECTION_STATUS = Device.TalroDor.TalroDorDevice.CONNECTION_STATUS;

namespace Device.DALTANIA
{

    /// <summary>
    /// 다음사의 ergo2002 시리즈를 관리하는 클래스입니다.
    /// </summary>
    public class DaltaniaDeviceErgo2002 : SlopeTranformDevice, IDeviceBikeProfiled, IDeviceAutoGear
    {
        /// <summary>
        /// Time of the last write. A pass less than 200 ms later only sleeps, and MinValue lets the
        /// next pass send at once.
        /// </summary>
        private DateTime lastPacketSend = DateTime.MinValue;
        /// <summary>
        /// dp, dq, dr and ds are the backing delegates for DeviceConnected, DeviceDisconnected,
        /// DeviceDataReceive and ButtonClick.
        /// </summary>
        private DeviceAction dp;
        private DeviceAction dq;
        private DeviceAction dr;
        private Communication.IDeviceCommunication comm;
        private Thread thCom;
        /// <summary>
        /// Written by the comm callbacks and read by the polling thread.
        /// </summary>
        private TalroDor.TalroDorDevice.CONNECTION_STATUS status;
        /// <summary>
        /// Step within status. While Connecting it runs 0 to 4 through the handshake; while
        /// Connected, 0 sends the target, 1 polls the status packet and 2 waits for the reply to a
        /// gear command.
        /// </summary>
        private int subStatus = 0;
        /// <summary>
        /// MinValue means the thread has not yet taken the link lock. Once it does, this holds that
        /// moment and starts the 10-second timeout.
        /// </summary>
        private DateTime lastConCheck = DateTime.MinValue;
        /// <summary>
        /// Device address taken from the product id reply and sent as the second byte of every
        /// later command.
        /// </summary>
        private byte addr;        
        private DeviceButtonAction ds;
        private Data.User.BikeProfile bike;
        private bool disposed = false;
        /// <summary>
        /// Previous speed; -1 means none yet, so the first reading is only stored.
        /// </summary>
        private float lsSpeed = -1;
        private int lRealWat = -1;
        /// <summary>
        /// Last known watts as a multiple of 5, compared with the reported realWat to notice
        /// changes made on the console.
        /// </summary>
        private int lwat = -1;
        /// <summary>
        /// True while a watt command is pending, so the next status reply is not read as a console
        /// gear change.
        /// </summary>
        private bool chwat = false;

        /// <summary>
        /// Gear number as the device reports it, compared with GearIndex + 1; -1 means the gear
        /// must be sent to the device again.
        /// </summary>
        private int gang = -1;

        public int WATT_EFFECT_DOWN_SPEED
        {
            get { return 50; }
        }

        public int WATT_EFFECT_UP_SPEED
        {
            get { return 40; }
        }

        /// <summary>
        /// Clamps the value the base stores in wat to 25..500, then flags a pending change when it,
        /// rounded down to 5, differs from realWat. For example, 503 becomes 500, and with realWat
        /// 480 chwat turns true.
        /// </summary>
        protected override void ChangeWattage(int w)
        {
            base.ChangeWattage(w);
            if (wat < 25)
                wat = 25;
            if (wat > 500)
                wat = 500;
            if ((wat/5)*5 != realWat)
                chwat = true;
        }

        public override int WatHighLimit
        {
            get
            {
                return base.WatHighLimit;
            }
            set
            {
                // Values above 600 are ignored and the previous limit stays.
                if (value > 600)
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
                if (value > 600)
                    return;
                base.WatLowLimit = value;
            }
        }

        public int MaxGearWattage
        {
            get { return 400; }
        }
        

        /// <summary>
        /// Each accessor copies the field, builds the new delegate and stores it only if the field
        /// still holds the copy, retrying otherwise, so concurrent subscribe calls do not lose
        /// handlers. The three events below use the same loop on dq, dr and ds.
        /// </summary>
        public override event DeviceAction DeviceConnected
        {
            add
            {
                DeviceAction _dp = dp;

                DeviceAction _dp3;

                do
                {
                    _dp3 = _dp;

                    DeviceAction _dp2 = (DeviceAction)System.Delegate.Combine(_dp3, value);

                    _dp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref dp, _dp2, _dp3);

                }
                while (_dp != _dp3);
            }
            remove
            {
                DeviceAction _dp = dp;

                DeviceAction _dp3;

                do
                {
                    _dp3 = _dp;

                    DeviceAction _dp2 = (DeviceAction)System.Delegate.Remove(_dp3, value);

                    _dp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref dp, _dp2, _dp3);

                }
                while (_dp != _dp3);
            }
        }

        public override event DeviceAction DeviceDisconnected
        {
            add
            {
                DeviceAction _dp = dq;

                DeviceAction _dp3;

                do
                {
                    _dp3 = _dp;

                    DeviceAction _dp2 = (DeviceAction)System.Delegate.Combine(_dp3, value);

                    _dp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref dq, _dp2, _dp3);

                }
                while (_dp != _dp3);
            }
            remove
            {
                DeviceAction _dp = dq;

                DeviceAction _dp3;

                do
                {
                    _dp3 = _dp;

                    DeviceAction _dp2 = (DeviceAction)System.Delegate.Remove(_dp3, value);

                    _dp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref dq, _dp2, _dp3);

                }
                while (_dp != _dp3);
            }
        }

        public override event DeviceAction DeviceDataReceive
        {
            add
            {
                DeviceAction _dp = dr;

                DeviceAction _dp3;

                do
                {
                    _dp3 = _dp;

                    DeviceAction _dp2 = (DeviceAction)System.Delegate.Combine(_dp3, value);

                    _dp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref dr, _dp2, _dp3);

                }
                while (_dp != _dp3);
            }
            remove
            {
                DeviceAction _dp = dr;

                DeviceAction _dp3;

                do
                {
                    _dp3 = _dp;

                    DeviceAction _dp2 = (DeviceAction)System.Delegate.Remove(_dp3, value);

                    _dp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref dr, _dp2, _dp3);

                }
                while (_dp != _dp3);
            }
        }

        public override event DeviceButtonAction ButtonClick
        {
            add
            {
                DeviceButtonAction _dp = ds;

                DeviceButtonAction _dp3;

                do
                {
                    _dp3 = _dp;

                    DeviceButtonAction _dp2 = (DeviceButtonAction)System.Delegate.Combine(_dp3, value);

                    _dp = System.Threading.Interlocked.CompareExchange<DeviceButtonAction>(ref ds, _dp2, _dp3);

                }
                while (_dp != _dp3);
            }
            remove
            {
                DeviceButtonAction _dp = ds;

                DeviceButtonAction _dp3;

                do
                {
                    _dp3 = _dp;

                    DeviceButtonAction _dp2 = (DeviceButtonAction)System.Delegate.Remove(_dp3, value);

                    _dp = System.Threading.Interlocked.CompareExchange<DeviceButtonAction>(ref ds, _dp2, _dp3);

                }
                while (_dp != _dp3);
            }
        }
        /// <summary>
        /// 디바이스를 종료합니다.
        /// </summary>
        public override void Dispose()
        {
            // Only raises the flag; the polling thread sees it, releases and disposes comm, and
            // exits.
            base.Dispose();
            disposed = true;
        }
        /// <summary>
        /// True while button clicks come from a status reply, so GearUp and GearDown called by
        /// their handlers do not reset gang and resend the gear.
        /// </summary>
        bool gearingByDev = false;

        public Communication.IDeviceCommunication Communication
        {
            get { return comm; }
        }

        DeviceSportType type;

        Device_Type product;

        public override Device_Type DeviceType
        {
            get { return product; }
            // Ignored; product is set only by the handshake or by ManualSportSpecify.
            set
            {
            }
        }

        /// <summary>
        /// 장치호환 프로토콜에서 제공하는 운동정보를 반환합니다.
        /// </summary>
        public override DeviceSportType DeviceSport
        {
            get { return type; }
        }



        public DaltaniaDeviceErgo2002(Communication.IDeviceCommunication com)
        {
            comm = com;
            // The thread subscribes to comm events itself, so handlers are attached when it
            // starts, not here.
            thCom = new Thread(ThreadOperation);
            thCom.Start();
        }

        public BikeProfile BikeProfile
        {
            get
            {
                return bike;
            }
            // For bikes the profile starts at gear index 2, and the bike's weight replaces the
            // previous bike's weight in the current weight. Resetting gang to -1 makes the loop
            // send the gear again.
            set
            {
                Data.User.BikeProfile oldBike = bike;
                bike = value;
                if (type == DeviceSportType.walking)
                {
                    walkGear = 9;
                }
                else
                {
                    bike.ActualGerIndex = 2;
                    // Swaps the bike's part of the stored weight. For example, weight 80 with an
                    // old bike of 10 and a new bike of 12 gives 80 - 10 + 12 = 82.
                    weight = (int)(weight - (oldBike != null ? oldBike.Weight : 0) + bike.Weight);
                }
                gang = -1;
            }
        }

        public override int GearCount
        {
            get
            {
                // Walking machines have 20 gears; bikes use the profile's gear count, and with no
                // profile the count is 2.
                if (type == DeviceSportType.walking)
                    return 20;
                if (bike != null)
                    return bike.Gears.Count;
                else
                    return 2;
            }
        }

        public override bool Gearing
        {
            get
            {
                return type == DeviceSportType.cycling || type == DeviceSportType.walking;
            }
        }

        public void ManualSportSpecify(DeviceSportType s)
        {
            // Rowing and unknown are treated as cycling before product is chosen.
            if (s == DeviceSportType.rowing || s == DeviceSportType.unknown)
                s = DeviceSportType.cycling;
            type = s;
            switch (s)
            {
                case DeviceSportType.cycling:
                    product = Device_Type.DALTANIA_Classis_Bike;
                    break;
                case DeviceSportType.walking:
                    product = Device_Type.DALTANIA_Classis_Lyps;
                    break;
                case DeviceSportType.running:
                case DeviceSportType.rowing:
                    product = Device_Type.DALTANIA_Classic_Run;
                    break;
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
                if (bike != null)
                    return (float)bike.ActualGear.Ratio;
                else
                    return 1;
            }
        }

        public override ManufacturerType ManufacturerType
        {
            get
            {
                return ManufacturerType.DALTANIA;
            }
        }

        /// <summary>
        /// 라이더의 체중을 명시하거나 반환합니다.
        /// </summary>
        public override int Weight
        {
            get
            {
                return base.Weight;
            }
            set
            {
                // The stored weight includes the current bike's weight, so a rider of 75 with a 9
                // kg bike stores 84.
                if (bike != null)
                    weight = (int)(value + bike.Weight);
                else
                    weight = value;
            }
        }

        /// <summary>
        /// 기어 인덱스를 명시하거나 반환합니다.
        /// </summary>
        public override int GearIndex
        {
            get
            {
                // Walking reads walkGear; the setter below changes only the bike profile, and does
                // nothing when there is none.
                if (type == DeviceSportType.walking)
                    return walkGear;
                if (bike == null)
                    return 1;
                else
                    return bike.ActualGerIndex;
            }
            set
            {
                if (bike != null)
                {
                    bike.ActualGerIndex = value;
                }
            }
        }

        /// <summary>
        /// 자전거의 내부기어를 한단계 낮게 바꿔줍니다.
        /// </summary>
        public override void GearDown()
        {
            base.GearDown();
            if (bike != null)
                bike.GerDown();
            // A change made by the app, not the device, clears gang and restarts step 0, so the
            // next pass sends the new gear.
            if (!gearingByDev)
            {
                gang = -1;
                subStatus = 0;
            }
        }

        /// <summary>
        /// 자전거의 내부기어를 한단계 높게 바꿔줍니다.
        /// </summary>
        public override void GearUp()
        {
            base.GearUp();
            if (bike != null)
                bike.GearUp();
            if (!gearingByDev)
            {
                gang = -1;
                subStatus = 0;
            }
        }


        private void ThreadOperation()
        {
            // Handlers are attached here, on this thread, before the loop starts.
            comm.onConnect += new DeviceCommunicationAction(comm_onConnect);
            comm.onDataRecieve += new DeviceCommunicationAction(comm_onDataRecieve);
            comm.onDisconnect += new DeviceCommunicationAction(comm_onDisconnect);
            while (true)
            {
                if (disposed)
                {
                    // If the thread was only waiting for the lock, it withdraws and disposes comm
                    // only when no other holder has it locked. Otherwise it held the lock, so it
                    // releases it and disposes.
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

                // While another holder has the link locked and this one has not started, it
                // registers as the waiter and retries every 50 ms. Once the link is free it takes
                // the lock and starts the timeout clock.
                if (comm.Locked && lastConCheck == DateTime.MinValue)
                {
                    comm.lockwaitObject = this;
                    Thread.Sleep(50);
                    continue;
                }
                else
                {
                    if (lastConCheck == DateTime.MinValue)    //스레드 시작
                    {
                        if (comm.lockwaitObject == this)
                        {
                            comm.lockwaitObject = null;
                        }
                        comm.Locked = true;
                        lastConCheck = DateTime.Now;
                    }
                }

                TimeSpan delta = DateTime.Now.Subtract(lastConCheck);
                // lastConCheck is not moved again, so the timeout only matters while product is
                // still Unknown.
                if (product == Device_Type.Unknown && delta.TotalSeconds > 10)    //연결되지 않은채 10초가 지나면 연결이 불가능한 것으로 간주.
                {
                    disposed = true;
                    continue;
                }

                TimeSpan d2 = DateTime.Now.Subtract(lastPacketSend);
                // A negative delta, such as after a clock change, lets the pass send at once
                // instead of waiting.
                if (d2.TotalMilliseconds < 200 && d2.TotalSeconds >= 0)
                {
                    Thread.Sleep(50);
                    continue;
                }
                else
                    lastPacketSend = DateTime.Now;

                switch (status)
                {
                    case CONNECTION_STATUS.Connecting:
                        // Each pass resends the command for the current step until its reply
                        // advances subStatus.
                        switch (subStatus)
                        {
                            case 0:
                                comm.WriteData(new byte[] { 0x11 });    //제품 아이디 읽기
                                break;
                            case 1:
                                comm.WriteData(new byte[] { 0x23, addr, 0 });    //펌웨어버전읽기
                                break;
                            case 2:
                                comm.WriteData(new byte[] { 0x21, addr });    //운동프로그램 읽기
                                break;
                            case 3:
                                comm.WriteData(new byte[] { 0x73, addr });    //상태읽기
                                break;
                            case 4:
                                comm.WriteData(new byte[] { 0x53, addr, 3 });    //프로그램 3으로 시작
                                break;
                        }
                        break;
                    case CONNECTION_STATUS.Connected:
                        switch (subStatus)
                        {
                            case 0:
                                // Non-running machines settle the gear first and then watts;
                                // running machines get slope instead.
                                if (type != DeviceSportType.running)
                                {
                                    if (bike != null && gang != GearIndex + 1)
                                    {
                                        // The device reports a gear above GearCount, so the top
                                        // gear is sent and the profile moves to its last gear. For
                                        // example, with 10 gears and a report of 12, 10 is sent
                                        // and ActualGerIndex becomes 9.
                                        if (gang > this.GearCount)
                                        {
                                            comm.WriteData(new byte[] { 0x53, addr, (byte)GearCount });
                                            gang = GearCount;
                                            bike.ActualGerIndex = bike.Gears.Count - 1;
                                            walkGear = 19;
                                            subStatus = 2;
                                        }
                                        else if (gang == -1)
                                        {
                                            comm.WriteData(new byte[] { 0x53, addr, (byte)(GearIndex + 1) });
                                            subStatus = 2;
                                        }

                                        else
                                        {
                                            // Otherwise the app follows the device's gear, then
                                            // sends watts or moves to polling.
                                            bike.ActualGerIndex = gang - 1;
                                            walkGear = gang - 1;
                                            // Watts go as one byte of wat / 5. For example, wat
                                            // 137 sends 27, a target of 135; the command repeats
                                            // while realWat differs.
                                            if (realWat != (wat/5)*5)
                                            {
                                                comm.WriteData(new byte[] { 0x51, addr, (byte)(wat / 5) });  //와트 변경
                                                chwat = true;
                                                lwat = (wat / 5) * 5;
                                            }
                                            else
                                            {
                                                // Clearing the send time lets the status poll go out
                                                // on the next pass without the 200 ms wait.
                                                lastPacketSend = DateTime.MinValue;
                                                subStatus = 1;
                                            }

                                        }
                                        break;
                                    }
                                    if (realWat != (wat / 5) * 5)
                                    {
                                        comm.WriteData(new byte[] { 0x51, addr, (byte)(wat / 5) });  //와트 변경
                                        chwat = true;
                                        lwat = (wat / 5) * 5;
                                    }
                                    else
                                    {
                                        lastPacketSend = DateTime.MinValue;
                                        subStatus = 1;
                                    }
                                }
                                else
                                {
                                    // Slope becomes percent text with one decimal: 0.035 gives
                                    // "3.5", and 0.04 gives "4", then "4.00". A comma from the
                                    // current culture is replaced by a dot before the text is sent
                                    // as ASCII after the 0x55 and address bytes.
                                    float slopePercent = (float)Math.Round(slope * 100f, 1);
                                    string slopeText = slopePercent.ToString();
                                    if (slopeText.Contains(","))
                                        slopeText = slopeText.Replace(',', '.');
                                    if (!slopeText.Contains("."))
                                        slopeText += ".00";
                                    byte[] slopeBytes = System.Text.Encoding.ASCII.GetBytes(slopeText);
                                    byte[] packet = new byte[slopeBytes.Length + 2];
                                    packet[0] = 0x55;
                                    packet[1] = addr;
                                    for (int i = 0; i < slopeBytes.Length; i++)
                                        packet[i + 2] = slopeBytes[i];
                                    comm.WriteData(packet);    //경사 변경
                                }
                                break;
                            case 1:
                                comm.WriteData(new byte[] { 0x40, addr });    //상태읽기
                                break;
                        }

                        break;
                }
            }
        }

        private void CallConnect()
        {
            if (Program.MainForm.InvokeRequired)
            {
                // Invoke runs the handlers on the UI thread and blocks the comm thread until they
                // return.
                Program.MainForm.Invoke(new ThreadStart(CallConnect));
                return;
            }

            if (dp != null)
                dp(this);
        }

        private void CallDisconnect()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(CallDisconnect));
                return;
            }

            if (dq != null)
                dq(this);
        }

        /// <summary>
        /// 장치와의 연결상태를 반환합니다.
        /// </summary>
        public override CONNECTION_STATUS DeviceStatus
        {
            get
            {
                return status;
            }
        }

        private void CallButtonClick(GeneralDevice d, DeviceButton button)
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new DeviceButtonAction(CallButtonClick), d, button);
                return;
            }

            if (ds != null)
                ds(this, button);
        }


        private void comm_onDisconnect(IDeviceCommunication c)
        {
            // Resets the step so a reconnect starts the handshake from step 0. DeviceDisconnected
            // is raised only if the device was Connected.
            subStatus = 0;
            if (status == CONNECTION_STATUS.Connected)
            {
                status = CONNECTION_STATUS.Disconnected;
                CallDisconnect();
            }
            else
                status = CONNECTION_STATUS.Disconnected;
            
        }

        public override ControlModeType ControlMode
        {
            get
            {
                return base.ControlMode;
            }
            set
            {
                base.ControlMode = value;
                if (value == ControlModeType.None)
                {
                    // RecieveLimit is 1000 with no control mode and 15 otherwise.
                    comm.RecieveLimit = 1000;
                }
                else
                {
                    comm.RecieveLimit = 15;
                }
            }
        }

        private void comm_onDataRecieve(IDeviceCommunication c)
        {
            byte[] read = null;

            // A serial link gives raw bytes. Other links give a string that is turned back into
            // bytes, one per character.
            DeviceComCommunication d = c as DeviceComCommunication;

            if (d != null)
            {                
                read = d.ReadIncommingByteData();
                
            }
            else
            {
                // Code page 28591 is ISO-8859-1, which maps characters 0 to 255 to the same byte
                // values.
                read = System.Text.Encoding.GetEncoding(28591).GetBytes(comm.ReadIncommingData());
            }
            
            switch (status)
            {
                case CONNECTION_STATUS.Connecting:
                    switch (subStatus)
                    {
                        case 0:
                            // A reply that is too short or starts with the wrong byte is ignored,
                            // and the polling thread resends the same step.
                            if (read.Length >= 2)
                            {
                                if (read[0] != 0x11)
                                    return;
                                addr = read[1];
                                subStatus = 1;
                            }
                            break;
                        case 1:
                            if (read.Length >= 4)
                            {
                                if (read[0] != 0x23)
                                    return;
                                subStatus = 2;
                            }
                            break;
                        case 2:
                            if (read.Length >= 3)
                            {
                                if (read[0] != 0x21)
                                    return;
                                subStatus = 3;
                            }
                            break;
                        case 3:
                            if (read.Length >= 11)
                            {
                                if (read[0] != 0x73)
                                    return;
                                // Byte 10 of the status reply picks product and sport; an unlisted
                                // value gives the classic line and leaves type as it was.
                                switch (read[10])
                                {
                                    case 0xa:
                                    case 0x14:
                                    case 0x1e:
                                        product = Device_Type.DALTANIA_DaltaniaClassicLine;
                                        type = DeviceSportType.unknown;
                                        break;
                                    case 0xaa:
                                        product = Device_Type.DALTANIA_ErgoLyps_8080;
                                        type = DeviceSportType.walking;
                                        break;
                                    case 0xb4:
                                        product = Device_Type.DALTANIA_ErgoRun_Classic;
                                        type = DeviceSportType.running;
                                        break;
                                    case 0xa0:
                                        product = Device_Type.DALTANIA_ErgoBike_8008;
                                        type = DeviceSportType.cycling;
                                        break;
                                    case 0xa1:
                                        product = Device_Type.DALTANIA_ErgoBike_Vita3;
                                        type = DeviceSportType.cycling;
                                        break;
                                    default:
                                        product = Device_Type.DALTANIA_DaltaniaClassicLine;
                                        break;
                                }
                                subStatus = 4;
                            }
                            break;
                        case 4:
                            if (read.Length >= 3)
                            {
                                if (read[0] != 0x53)
                                    return;
                                // Status becomes Connected only after the program-start reply,
                                // which also resets the step for the send/poll cycle.
                                status = CONNECTION_STATUS.Connected;
                                CallConnect();
                                subStatus = 0;
                            }
                            break;
                    }
                    break;
                case CONNECTION_STATUS.Connected:
                    switch (subStatus)
                    {
                        case 0:
                            if (type != DeviceSportType.running)
                            {
                                if (read.Length >= 3)
                                {
                                    if (read[0] != 0x51)
                                        return;
                                    // The watt command is acknowledged: the pending flag clears
                                    // and lwat takes the new target.
                                    chwat = false;
                                    lwat = (wat / 5) * 5;
                                    subStatus = 1;
                                }
                            }
                            else
                            {
                                // For running machines the reply text is decoded and discarded;
                                // any reply moves on to polling.
                                System.Text.Encoding.ASCII.GetString(read);
                                subStatus = 1;
                            }
                            break;
                        case 2:
                            // Any reply to a gear command moves on to polling.
                            subStatus = 1;
                            break;
                        case 1:
                            // A status packet of at least 19 bytes: byte 5 times 5 gives realWat,
                            // byte 6 cad, byte 14 hrm, byte 7 speed and byte 16 the gear.
                            if (read.Length >= 19)
                            {
                                if (read[0] != 0x40)
                                    return;
                                subStatus = 0;
                                cad = read[6];
                                hrm = read[14];
                                realWat = read[5] * 5;
                                // Watts changed with no command pending means the change came from
                                // the console, so it is reported as a gear button. For example,
                                // lwat 100 and realWat 110 raises GearUpButton and sets lwat to
                                // 110.
                                if (realWat != (lwat / 5) * 5 && !chwat)
                                {
                                    gearingByDev = true;
                                    if (realWat > lwat)
                                        CallButtonClick(this, DeviceButton.GearUpButton);
                                    if (realWat < lwat)
                                        CallButtonClick(this, DeviceButton.GearDownButton);
                                    lwat = realWat;
                                    gearingByDev = false;
                                }
                                if (type == DeviceSportType.running)
                                {
                                    // Byte 7 in km/h divided by 3.6 gives m/s.
                                    speed = (float)read[7] / 3.6f;
                                    if (lsSpeed < 0)
                                    {
                                        lsSpeed = speed;
                                        break;
                                    }
                                    // Crossing 0.23 m/s raises start or stop. For example, going
                                    // from 0.1 to 0.5 raises RunningStartButton.
                                    if (speed > 0.23f && lsSpeed < 0.23f)
                                    {
                                        CallButtonClick(this, DeviceButton.RunningStartButton);
                                    }
                                    if (speed < 0.23f && lsSpeed > 0.23f)
                                    {
                                        CallButtonClick(this, DeviceButton.RunningStopButton);
                                    }
                                    System.Console.Out.WriteLine((speed.ToString() + "   ,   " + lsSpeed.ToString()));
                                    lsSpeed = speed;
                                }
                                else
                                {
                                    // While gang is -1 the device gear is only stored. Otherwise
                                    // one click per reply is raised toward the device's gear, with
                                    // gearingByDev set so the handlers do not resend.
                                    if (gang != -1 && bike != null)
                                    {
                                        gang = read[16];
                                        gearingByDev = true;
                                        if (gang > GearIndex + 1)
                                            CallButtonClick(this, DeviceButton.GearUpButton);
                                        else if (gang < GearIndex + 1)
                                            CallButtonClick(this, DeviceButton.GearDownButton);
                                        gearingByDev = false;
                                    }
                                    else
                                        gang = read[16];
                                }
                            }
                            break;
                    }

                    break;
            }
        }

        public override bool SupportRealWat
        {
            get { return false; }
        }

        private void comm_onConnect(IDeviceCommunication c)
        {
            // A new link starts the handshake from step 0.
            status = CONNECTION_STATUS.Connecting;
            subStatus = 0;
        }
    }
}
