/*
 * Talks to an AirStreem trainer bike over one serial port and keeps the base device's cadence,
 * pulse and wattage values current. The serial port's DataReceived handler appends raw bytes to a
 * shared buffer under a lock. A 50 ms WinForms timer then parses complete packets out of that
 * buffer and sends at most one request per tick. The link moves from Disconnected to Connecting,
 * where it sends InitCheck and then ProgramType, and from there to Connected, where
 * GetStatusPacket picks each request from a 19-slot cycle. Connect opens the port and starts the
 * timer, and Dispose releases both.
 */
using System;
using System.Collections.Generic;
using Device.TalroDor;
using System.IO.Ports;
using Data;
using Data.User;
using System.Windows.Forms;

namespace Device.AirStreem
{
    public class AirStreemDevice : SlopeTranformDevice, IDeviceBikeProfiled
    {
        #region Consts
        /// <summary>
        /// Retry gap while Disconnected; the test is strictly greater than, so a new attempt comes
        /// more than 10 s after the last one.
        /// </summary>
        const int CONNECTION_ATTEMPS_INTERVAL = 10; // seconds
        /// <summary>
        /// An unanswered request is followed by the next one only after this gap. An answer sets
        /// pacjetRecieved, which lets the next tick send at once.
        /// </summary>
        const int SEND_INTERVAL_MS = 2000; // milliseconds
        /// <summary>
        /// In Connected state, more than this many seconds without a well-formed packet sends the
        /// link back to Connecting.
        /// </summary>
        const int INPUT_INTERVAL_LIMIT_S = 60;

        #endregion

        #region Fields

        private AirStreemProgramStatus program_type;
        /// <summary>
        /// Step counter. In Connecting it is 0 (send InitCheck) or 1 (ask ProgramType); in
        /// Connected it is the slot in the 0..18 request cycle.
        /// </summary>
        private int status = 0;
        private int portNum;
        /// <summary>
        /// The three timestamps start at MinValue, so the first elapsed-time checks see a very
        /// large gap.
        /// </summary>
        private DateTime tmLastConnectAttemp = DateTime.MinValue;
        private DateTime tmLastSend = DateTime.MinValue;
        private DateTime tmLastInput = DateTime.MinValue;
        /// <summary>
        /// Time of day, in seconds, from the previous GetTime answer; the next answer is compared
        /// with it to tell whether the device clock is moving.
        /// </summary>
        private double targetSeconds = 0;
        /// <summary>
        /// Set when an awaited answer arrives and cleared on every send; while it is false the
        /// timer waits out SEND_INTERVAL_MS.
        /// </summary>
        private bool pacjetRecieved = false;
        /// <summary>
        /// Overall link state, reported through DeviceStatus and driving the switch in
        /// tmrCheck_Tick.
        /// </summary>
        private TalroDorDevice.CONNECTION_STATUS status_glob = TalroDorDevice.CONNECTION_STATUS.Disconnected;
        /// <summary>
        /// Backing delegates for the overridden events; they are raised on the main form thread.
        /// </summary>
        private DeviceAction onDisconnect, onData, onConnect;
        private DeviceButtonAction onButton;
        private BikeProfile bike = null;


        private SerialPort port;
        private Timer tmrCheck;

        /// <summary>
        /// Shared between the serial thread and the timer tick; every read and write goes through
        /// lock(buffer).
        /// </summary>
        private List<byte> buffer = new List<byte>();

        /// <summary>
        /// Rider weight on its own; the base weight field holds rider plus bike.
        /// </summary>
        private int usrWeight;

        private int lastWatSet = -1;
        /// <summary>
        /// Set false when two GetTime answers match; cadence then reads 0.
        /// </summary>
        private bool devRunning = true;

        #endregion

        #region Events
        public override event DeviceAction DeviceDisconnected
        {
            add { onDisconnect += value; }
            remove { onDisconnect -= value; }
        }
        public override event DeviceAction DeviceDataReceive
        {
            add { onData += value; }
            remove { onData -= value; }
        }
        public override event DeviceAction DeviceConnected
        {
            add { onConnect += value; }
            remove { onConnect -= value; }
        }
        public override event DeviceButtonAction ButtonClick
        {
            add { onButton += value; }
            remove { onButton -= value; }
        }
        #endregion

        #region Properties

        public int COMPort
        {
            get { return portNum; }
        }
        public BikeProfile BikeProfile
        {
            get { return this.bike; }
            // Expects a non-null profile, since the setter reads value members at once. It resets
            // the gear to index 1 and recomputes the total weight, for example 75 + 9 = 84.
            set
            {
                this.bike = value;

                this.bike.ActualGerIndex = 1;

                this.weight = (int)(usrWeight + bike.Weight);
            }
        }
        public override bool SupportRealWat
        {
            get { return false; }
        }
        public override int GearCount
        {
            get
            {
                // Without a bike profile the device reports 2 gears, gear index 1 and ratio 1.
                if (bike != null)
                    return this.bike.Gears.Count;
                return 2;
            }
        }
        public override float GearRatio
        {
            get
            {
                if (bike != null)
                    return (float)this.bike.ActualGear.Ratio;
                return 1;
            }
        }

        public override ManufacturerType ManufacturerType
        {
            get
            {
                return ManufacturerType.AirStreem;
            }
        }

        public override int Weight
        {
            get
            {
                return base.Weight;
            }
            set
            {
                // Keeps the rider weight apart so a later BikeProfile assignment can add the bike
                // weight again without doubling it.
                this.usrWeight = value;

                if (this.bike != null)
                    this.weight = (int)(this.usrWeight + bike.Weight);
                else
                    this.weight = usrWeight;
            }
        }
        public override int GearIndex
        {
            get
            {
                if (bike != null)
                    return bike.ActualGerIndex;
                return 1;
            }
            set
            {
                if (this.bike != null)
                    this.bike.ActualGerIndex = value;
            }
        }
        #endregion





        #region Contructor/Destructors
        /// <summary>
        /// 
        /// </summary>
        /// <param name="portNum"></param>
        public AirStreemDevice(int portNum)
        {
            // Wattage range of the base class; ChangeWattage applies its own clamp of 50..2000.
            this.watMin = 20;
            this.watMax = 1000;

            this.portNum = portNum;

            // A WinForms timer, so ticks run on the UI message loop. It stays disabled until
            // Connect succeeds.
            this.tmrCheck = new Timer();
            this.tmrCheck.Interval = 50;
            this.tmrCheck.Enabled = false;
            this.tmrCheck.Tick += new EventHandler(tmrCheck_Tick);



        }
        #endregion

        #region Device Emulation
        public override void GearDown()
        {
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
        /// <summary>
        /// When called off the UI thread, each Call helper re-enters itself through a synchronous
        /// Invoke on the main form, so subscribers always run on the UI thread.
        /// </summary>
        private void CallDisconnect()
        {
            if (Program.MainForm.InvokeRequired)
                Program.MainForm.Invoke(new System.Threading.ThreadStart(CallDisconnect));
            else if (onDisconnect != null)
                onDisconnect(this);
        }
        private void CallConnect()
        {
            if (Program.MainForm.InvokeRequired)
                Program.MainForm.Invoke(new System.Threading.ThreadStart(CallConnect));
            else if (onConnect != null)
                onConnect(this);
        }
        private void CallDataRecieve()
        {
            if (Program.MainForm.InvokeRequired)
                Program.MainForm.Invoke(new System.Threading.ThreadStart(CallDataRecieve));
            else if (onData != null)
                onData(this);
        }
        private void CallButtonClick(GeneralDevice d, DeviceButton button)
        {
            if (Program.MainForm.InvokeRequired)
                Program.MainForm.Invoke(new DeviceButtonAction(CallButtonClick), d, button);
            else if (onButton != null)
                onButton(this, button);
        }
        public override bool Gearing
        {
            get
            {
                return true;
            }
        }
        public override bool SupportControlMode(ControlModeType mode)
        {
            return true;
        }
        public AirStreemProgramStatus Program_Type
        {
            get { return this.program_type; }
        }
        private bool CreatePort()
        {
            try
            {
                // Uses the SerialPort default line settings; portNum 3 gives "COM3".
                this.port = new SerialPort(String.Format("COM{0}", this.portNum));
                // The handler is attached before Open so that no early bytes are missed.
                this.port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
                this.port.Open();
            }
            catch (Exception )
            {
                // Any failure to create or open the port, such as a busy or absent port, is
                // reported only as false.
                return false;
            }

            return true;
        }
        /// <summary>
        /// Runs on the serial port's worker thread. It reads exactly the bytes available and
        /// appends them under the lock that the timer also takes.
        /// </summary>
        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (port.BytesToRead <= 0)
                return;

            byte[] receivedData = new byte[port.BytesToRead];

            port.Read(receivedData, 0, receivedData.Length);
            lock (this.buffer)
            {
                this.buffer.AddRange(receivedData);
            }
        }
        /// <summary>
        ///  Function InputRoutine.
        /// </summary>
        private void InputRoutine()
        {
            // tmrCheck_Tick calls this inside lock(buffer), so the serial thread cannot append
            // while packets are being cut from the buffer.
            AirStreeemPacket packet = null;

            // Parses one packet per pass until the buffer is empty or holds only an incomplete
            // frame.
            while (this.buffer.Count > 0)
            {
                // Discards bytes until one of the three start bytes leads; for example, [0x33,
                // 0x01, …] loses the 0x33.
                while (this.buffer.Count > 0)
                {
                    if ((this.buffer[0] == 0x01)
                        || (this.buffer[0] == 0x06)
                        || (this.buffer[0] == 0x15))
                        break;

                    this.buffer.RemoveAt(0);
                }

                // Needs 0x01 together with 0x17, or a 0x06 or 0x15 anywhere in the buffer.
                // Otherwise it returns and keeps the bytes for a later tick. Contains searches the
                // whole buffer, not only the bytes after the leading start byte.
                if (
                    !((this.buffer.Contains(0x01)
                    && this.buffer.Contains(0x17))
                    || (this.buffer.Contains(0x06) || this.buffer.Contains(0x15))
                    ))
                    return;

                // The whole buffer goes to the packet. Whatever it returns as ReadPacketEnd is put
                // back so that the next pass can parse it.
                packet = new AirStreeemPacket(this.buffer.ToArray());

                this.buffer.Clear();

                if (packet.ReadPacketEnd != null)
                    this.buffer.AddRange(packet.ReadPacketEnd);

                // A broken packet stops parsing; the re-queued tail waits for the next tick.
                if (packet.BrokenPacket)
                    return;

                this.tmLastInput = DateTime.Now;

                if (packet.PacketType == AirStreeemPacketType.ACK)
                {
                    // During the handshake, the first ACK answers InitCheck and moves on to the
                    // ProgramType query.
                    if (this.status_glob == TalroDorDevice.CONNECTION_STATUS.Connecting && this.status == 0)
                    {
                        this.pacjetRecieved = true;
                        this.status = 1;
                    }
                    else if (this.GetStatusPacket(status) == AirStreeemPacketType.SetWat)
                    {
                        this.pacjetRecieved = true;
                    }
                }
                else if (packet.PacketType == AirStreeemPacketType.NACK)
                {
                    //nothig
                }
                else
                {
                    if (packet.PacketType == AirStreeemPacketType.ProgramType)
                    {
                        // Boolean.Parse accepts only true or false, in any letter case. Other text
                        // throws into tmrCheck_Tick's catch, so the packet is dropped without an
                        // ACK.
                        bool res = Boolean.Parse(packet.InputData);

                        if (status_glob == TalroDorDevice.CONNECTION_STATUS.Connecting)
                        {
                            // While Connecting, false keeps status at 1, so ProgramType is asked
                            // again. true completes the connection and restarts the request cycle
                            // at slot 0.
                            if (!res)
                                this.program_type = AirStreemProgramStatus.depend_program;
                            else
                            {
                                this.program_type = AirStreemProgramStatus.wat_program;
                                status = 0;
                                status_glob = TalroDorDevice.CONNECTION_STATUS.Connected;
                                CallConnect();
                            }
                        }
                        else
                        {
                            if (!res)
                            {
                                // While Connected, false returns the link to Connecting at step 1,
                                // which skips InitCheck, and raises DeviceDisconnected.
                                this.program_type = AirStreemProgramStatus.depend_program;
                                status = 1;
                                status_glob = TalroDorDevice.CONNECTION_STATUS.Connecting;
                                CallDisconnect();
                            }
                            else
                                this.program_type = AirStreemProgramStatus.wat_program;
                        }
                    }
                    if (packet.PacketType == AirStreeemPacketType.GetPulse)
                    {
                        // TryParse writes 0 to hrm when the text is not a number.
                        int.TryParse(packet.InputData, out this.hrm);
                    }
                    if (packet.PacketType == AirStreeemPacketType.GetRPM)
                    {
                        try
                        {
                            // Parse errors are swallowed and leave cad unchanged; while devRunning
                            // is false, cad is forced to 0.
                            int value = Int32.Parse(packet.InputData, System.Globalization.CultureInfo.InvariantCulture);

                            if (this.devRunning)
                                this.cad = value;
                            else
                                this.cad = 0;
                        }
                        catch { }
                    }
                    if (packet.PacketType == AirStreeemPacketType.GetTime)
                    {
                        try
                        {
                            DateTime time = DateTime.Parse(packet.InputData, System.Globalization.CultureInfo.InvariantCulture);

                            // Only the time-of-day part counts: "00:12:30" gives 750 s. A second
                            // answer of 750 s sets devRunning false, and cadence then reads 0.
                            double seconds = (time - new DateTime(time.Year, time.Month, time.Day)).TotalSeconds;

                            this.devRunning = !(this.targetSeconds == seconds);
                            this.targetSeconds = seconds;
                        }
                        catch { }

                    }

                    if (packet.PacketType == AirStreeemPacketType.GetWat)
                    {
                        int watRead = this.wat;

                        if (int.TryParse(packet.InputData, out watRead))
                        {  
                            int oldVal = watRead;

                            if (this.lastWatSet > 0)
                            {
                                while (this.lastWatSet > watRead)
                                    watRead += 5;

                                while (this.lastWatSet < watRead)
                                    watRead -= 5;
                            }

                            this.lastWatSet = oldVal;

                        }
                    }

                    // Every data packet, meaning neither ACK nor NACK, is acknowledged. The 100 ms
                    // pause runs on the UI thread with the buffer lock held, and the request is
                    // then marked answered.
                    AirStreeemPacket outPacket = new AirStreeemPacket(AirStreeemPacketType.ACK);
                    byte[] packetData = outPacket.GetData();
                    port.Write(packetData, 0, packetData.Length);

                    System.Threading.Thread.Sleep(100);

                    this.pacjetRecieved = true;
                }
            }
        }
        private void tmrCheck_Tick(object sender, EventArgs e)
        {
            try
            {
                // The lock covers both parsing and sending, so the serial handler waits until the
                // tick finishes.
                lock (this.buffer)
                {
                    if (this.buffer.Count > 0)
                        this.InputRoutine();

                    AirStreeemPacket packet = null;
                    byte[] packetData = null;
                    TimeSpan difference;


                    difference = DateTime.Now.Subtract(this.tmLastSend);

                    // If the clock has moved backwards, the stamp is reset and this tick is
                    // skipped; the same guard appears for the other two timestamps.
                    if (difference.TotalSeconds < 0)
                    {
                        this.tmLastSend = DateTime.Now;
                        return;
                    }


                    // Waits unless 2000 ms have passed, the last request was answered, or the link
                    // is Disconnected. Sent 800 ms ago with no answer: return; sent 2100 ms ago:
                    // send again.
                    if (difference.TotalMilliseconds < SEND_INTERVAL_MS && !this.pacjetRecieved && this.status_glob != TalroDorDevice.CONNECTION_STATUS.Disconnected)
                        return;

                    switch (this.status_glob)
                    {
                        case TalroDorDevice.CONNECTION_STATUS.Disconnected:
                            {
                                TimeSpan differenceConnect;

                                differenceConnect = DateTime.Now.Subtract(this.tmLastConnectAttemp);

                                if (differenceConnect.TotalSeconds < 0)
                                {
                                    this.tmLastConnectAttemp = DateTime.Now;
                                    return;
                                }

                                // Connect stamps tmLastConnectAttemp itself, so failed attempts
                                // are also spaced out.
                                if (differenceConnect.TotalSeconds > CONNECTION_ATTEMPS_INTERVAL)
                                {
                                    this.Connect();
                                    return;
                                }

                                break;
                            }
                        case TalroDorDevice.CONNECTION_STATUS.Connecting:
                            {
                                // Keeps status within the two handshake steps; any larger value
                                // restarts at InitCheck.
                                if (this.status > 1)
                                    this.status = 0;

                                // Nothing advances status here: the InitCheck ACK moves 0 to 1,
                                // and a true ProgramType answer moves the link to Connected.
                                switch (this.status)
                                {
                                    case 0: //init connecter

                                        packet = new AirStreeemPacket(AirStreeemPacketType.InitCheck);

                                        break;
                                    case 1: //program type
                                        packet = new AirStreeemPacket(AirStreeemPacketType.ProgramType);

                                        break;


                                } break;
                            }
                        case TalroDorDevice.CONNECTION_STATUS.Connected:
                            {
                                TimeSpan timeDiff;
                                timeDiff = DateTime.Now.Subtract(this.tmLastInput);

                                if (timeDiff.TotalSeconds < 0)
                                {
                                    this.tmLastInput = DateTime.Now;
                                    return;
                                }
                                if (timeDiff.TotalSeconds > INPUT_INTERVAL_LIMIT_S)
                                {
                                    this.status = 0;
                                    this.status_glob = TalroDorDevice.CONNECTION_STATUS.Connecting;

                                    // Raised directly because the tick already runs on the UI
                                    // thread.
                                    if (this.onDisconnect != null)
                                        this.onDisconnect(this);

                                    return;
                                }

                                switch (this.GetStatusPacket(this.status))
                                {
                                    case AirStreeemPacketType.SetWat:
                                        packet = new AirStreeemPacket(AirStreeemPacketType.SetWat, this.wat.ToString("0"));
                                        this.lastWatSet = this.wat;

                                        this.pacjetRecieved = true;

                                        break;
                                    case AirStreeemPacketType.GetPulse:
                                        packet = new AirStreeemPacket(AirStreeemPacketType.GetPulse);

                                        break;
                                    case AirStreeemPacketType.GetRPM:
                                        packet = new AirStreeemPacket(AirStreeemPacketType.GetRPM);

                                        break;
                                    case AirStreeemPacketType.ProgramType:
                                        packet = new AirStreeemPacket(AirStreeemPacketType.ProgramType);

                                        break;
                                    case AirStreeemPacketType.GetWat:
                                        packet = new AirStreeemPacket(AirStreeemPacketType.GetWat);

                                        break;
                                    case AirStreeemPacketType.GetTime:
                                        packet = new AirStreeemPacket(AirStreeemPacketType.GetTime);

                                        break;
                                }

                                // Advances the cycle, with 18 wrapping back to 0.
                                this.status++;
                                this.status %= 19;
                                break;
                            }
                    }

                    if (packet != null)
                    {
                        try
                        {
                            // Backdating by 1000 ms means an unanswered SetWat is followed by the
                            // next request after about 1 s instead of 2 s.
                            if (packet.PacketType == AirStreeemPacketType.SetWat)
                                this.tmLastSend = DateTime.Now.Subtract(TimeSpan.FromMilliseconds(SEND_INTERVAL_MS / 2));
                            else
                                this.tmLastSend = DateTime.Now;

                            this.pacjetRecieved = false;

                            packetData = packet.GetData();
                            port.Write(packetData, 0, packetData.Length);
                        }
                        catch
                        {
                            // A write failure, such as a port that has gone away, drops the link
                            // back to the start of the handshake and raises DeviceDisconnected.
                            this.status = 0;
                            this.status_glob = TalroDorDevice.CONNECTION_STATUS.Connecting;
                            if (this.onDisconnect != null)
                                this.onDisconnect(this);

                            return;
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Over the slots 0..18 that the tick uses, one cycle sends SetWat 7 times (0, 2, 4, 8, 12,
        /// 14, 18), GetRPM 9 times and GetPulse 3 times (5, 11, 17).
        /// </summary>
        private AirStreeemPacketType GetStatusPacket(int status)
        {
            switch (status)
            {
                case 0:
                case 2:
                case 4:
                case 8:
                case 12:
                case 14:
                case 18:
                case 20:
                case 22:
                    return AirStreeemPacketType.SetWat;
                case 5:
                case 11:
                case 17:
                case 23:
                    return AirStreeemPacketType.GetPulse;
                case 1:
                case 3:
                case 6:
                case 7:
                case 9:
                case 10:
                case 13:
                case 15:
                case 16:
                case 19:
                case 21:
                    return AirStreeemPacketType.GetRPM;
                case 24:
                    return AirStreeemPacketType.ProgramType;
            }
            // Any slot not listed maps to a ProgramType request.
            return AirStreeemPacketType.ProgramType;//if something strange and you don't plan to use the packet
        }
        public override TalroDorDevice.CONNECTION_STATUS DeviceStatus
        {
            get { return this.status_glob; }
        }
        public override bool Connect()
        {
            try            
            {
                // Stamped before the port is opened, so a failed attempt still counts toward
                // CONNECTION_ATTEMPS_INTERVAL.
                this.tmLastConnectAttemp = DateTime.Now;

                if (!this.CreatePort())
                    return false;

                // The link is only Connecting here; DeviceConnected fires later, when ProgramType
                // answers true.
                this.tmrCheck.Enabled = true;
                this.status = 0;
                this.status_glob = TalroDorDevice.CONNECTION_STATUS.Connecting;
            }
            catch
            {
                return false;
            }
            return true;
        }
        protected override void ChangeWattage(int w)
        {
            // Clamps the request to 50..2000 W: 30 becomes 50 and 2500 becomes 2000.
            if (w < 50)
                this.wat = 50;
            else if (w > 2000)
                this.wat = 2000;
            else
                this.wat = w;
        }
        public override void Dispose()
        {
            // Errors while closing go to Program.ProgramError. Both fields are nulled, so a second
            // Dispose does nothing.
            if (this.port != null)
            {
                try
                {
                    this.port.DiscardInBuffer();
                    this.port.DiscardOutBuffer();
                    this.port.Close();
                    this.port.Dispose();
                }
                catch (Exception exc)
                {
                    Program.ProgramError(exc);
                }
                this.port = null;
            }
            if (this.tmrCheck != null)
            {
                this.tmrCheck.Enabled = false;
                this.tmrCheck.Dispose();
                this.tmrCheck = null;
            }

        }

        public override Device_Type DeviceType
        {
            get { return Device_Type.AirStreem; }
        }

        public override DeviceSportType DeviceSport
        {
            get
            {
                return DeviceSportType.cycling;
            }
        }

        #endregion

    }
}
