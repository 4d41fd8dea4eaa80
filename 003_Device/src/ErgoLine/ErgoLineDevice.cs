/*
 * Drives an ergometer over a serial line, with a 500 ms WinForms timer doing all the protocol work
 * once Connect has set it up. Incoming text is appended to a buffer and parsed on each tick, split
 * on carriage returns. Until a reply line arrives, each tick sends "I\r"; the first reply becomes
 * the version and marks the device connected. After that, ticks cycle through the target-wattage
 * "W", "D" and "H" commands, and replies starting with B, n and H update realWat, cad and hrm.
 * Gear and weight properties defer to an attached BikeProfile when one is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Data.User;
using Device.Communication;

namespace Device.ErgoLine
{
    public class ErgoLineDevice : SlopeTranformDevice, IDeviceBikeProfiled, IDeviceAutoGear, IDevicePausable
    {
        /// <summary>
        /// Stays -1 until the constructor sets it; it is the port for the communication object and
        /// the key the manager uses via COMPort.
        /// </summary>
        private int comPort = -1;
        private Device.Communication.DeviceComCommunication com;
        private string version;
        private StringBuilder buffer = new StringBuilder();
        private BikeProfile bike;
        /// <summary>
        /// Rider weight without the bike; the inherited weight field holds this plus the bike's
        /// weight when a profile is set.
        /// </summary>
        private int usrWeight = 70;
        private bool connected = false;
        /// <summary>
        /// Position in the three-step command cycle: 0 sends the wattage, 1 sends D, 2 sends H.
        /// </summary>
        private int status;
        private DateTime lastRecieve = DateTime.MinValue;
        private Device.TalroDor.TalroDorDevice.CONNECTION_STATUS devStatus;

        public override event Device.DeviceAction DeviceConnected;
        public override event Device.DeviceAction DeviceDisconnected;
        public override event Device.DeviceAction DeviceDataReceive;

        public ErgoLineDevice(int com){
            comPort = com;
        }

        #region --- IDevice implementations

        public override bool Connect()
        {
            // Returns true without waiting for the device; the connection is only considered
            // established when a tick later parses the version reply.
            timerControl = new System.Windows.Forms.Timer();
            timerControl.Interval = 500;
            timerControl.Tick += new EventHandler(timerControl_Tick);
            timerControl.Enabled = true;
            com = new ErgoLineComCommunication(comPort);
            com.onConnect += new Device.Communication.DeviceCommunicationAction(com_onConnect);
            com.onDataRecieve += new Device.Communication.DeviceCommunicationAction(com_onDataRecieve);
            com.onDisconnect += new Device.Communication.DeviceCommunicationAction(com_onDisconnect);
            return true;
        }

        System.Windows.Forms.Timer timerControl;
        private void timerControl_Tick(object sender, EventArgs e)
        {
            // Ticks do nothing until the communication object exists and reports its port as
            // Connected.
            if (com == null)
                return;
            if (com.ConnectionStatus != Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected)
                return;

                // Buffered input is parsed before choosing a command, so a version reply received
                // since the last tick switches to the command cycle in this same tick.
                InputMethod();

            if (!connected)
            {
                // Sent again on every tick until a reply line of at least two characters arrives.
                com.WriteData(new byte[] { (byte)'I', (byte)'\r' });
                return;
            }
           
          
            List<byte> data = new List<byte>();

               switch(status){
                    case 0:
                        data.Add((byte)'W');
                       // The wattage is written as three digits, e.g. wat 85 gives "W085\r";
                       // ChangeWattage clamps wat to 10–400, which fits.
                       data.AddRange(Encoding.ASCII.GetBytes(string.Format("{0:000}", wat)));
                       data.Add((byte)'\r');
                       break;
                    case 1:
                       data.Add((byte)'D');
                       data.Add((byte)'\r');
                       break;
                    case 2:
                       data.Add((byte)'H');
                       data.Add((byte)'\r');
                       break;
                }

                // Traced: status 0 sends W and becomes 1, then D and 2, then H and 3 % 3 = 0, so
                // each command repeats every third tick, about every 1.5 s.
                status++;
                status %= 3;
                com.WriteData(data.ToArray());
        }

        public override void Dispose()
        {
            base.Dispose();
            if (com != null)
            {
                com.Dispose();
                com = null;
            }

            if (timerControl != null)
            {
                // Disabled before disposal so no further tick runs against a disposed
                // communication object.
                timerControl.Enabled = false;
                timerControl.Dispose();
                timerControl = null;
            }
        }

        void com_onDisconnect(Device.Communication.IDeviceCommunication c)
        {
            lastRecieve = DateTime.Now;

            // The flag is cleared before raising the event, so DeviceDisconnected fires once per
            // connection even if more disconnect notices follow.
            if (connected)
            {
                connected = false;
                if (DeviceDisconnected != null)
                    DeviceDisconnected(this);
            }
        }

        public override Device.TalroDor.TalroDorDevice.CONNECTION_STATUS DeviceStatus
        {
            get
            {
                // Connected here means the version reply was received; an open port still waiting
                // for that reply is reported as Connecting.
                if (connected)
                    return Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected;

                if (com == null)
                    return Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Disconnected;
                if (com.ConnectionStatus == Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected)
                    return Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connecting;
                return com.ConnectionStatus;
            }
        }

        #endregion

        #region --- Input Processsing

        private void InputMethod()
        {
            if (buffer.Length == 0)
                return;
            string b = buffer.ToString();
            // Uses the last carriage return so every complete line is handled in one pass, e.g.
            // "B120\rn8" gives end 4: "B120" is parsed and "n8" stays buffered.
            int end = b.LastIndexOf('\r');
            if (end < 0)
                return;
            // Removes the complete lines from the buffer before parsing, so each piece of text is
            // parsed only once. An unterminated tail stays in the buffer for the next tick.
            buffer.Remove(0, end + 1);
            string[] msg = b.Substring(0, end).Split('\r');

            foreach (string ms in msg)
            {
                // Skips empty pieces between consecutive carriage returns and one-character lines
                // such as a bare "B".
                if (ms.Length < 2)
                    continue;
                if (!connected)
                {
                    // The first qualifying line after connecting is taken as the version whatever
                    // its content.
                    version = ms;
                    connected = true;
                    if (DeviceConnected != null)
                        DeviceConnected(this);
                }
                else
                {
                    // Everything after the first character is parsed as an integer; a value that
                    // does not parse leaves the previous reading unchanged.
                    string data = ms.Substring(1);
                    int val = 0;
                    if (ms.StartsWith("B"))
                    {
                        if (int.TryParse(data, out val))
                            realWat = val;
                    }
                    else if (ms.StartsWith("n"))
                    {
                           if (int.TryParse(data, out val))
                               cad = val;
                    }
                    else if (ms.StartsWith("H"))
                    {
                        if (int.TryParse(data, out val))
                            hrm = val;
                    }
                }
                // Raised for every line that passed the length check, including the version line
                // and lines with an unknown prefix.
                if (DeviceDataReceive != null)
                    DeviceDataReceive(this);
            }

        }

        void com_onDataRecieve(Device.Communication.IDeviceCommunication c)
        {
            // Only buffers the text; parsing is left to InputMethod on the next timer tick, which
            // runs on the UI thread.
            string d = com.ReadIncommingData();
            buffer.Append(d);
        }

        void com_onConnect(Device.Communication.IDeviceCommunication c)
        {
            lastRecieve = DateTime.Now;
            // Clearing the flag makes the following ticks send "I\r" again and wait for a fresh
            // version line.
            connected = false;
        }
        #endregion

      

        #region IDevice Member
        public string ProductVersion
        {
            get { return version; }
        }

        public int COMPort
        {
            get { return comPort; }
        }
        #endregion

        public BikeProfile BikeProfile
        {
            set{
                bike = value;
                // A newly attached profile takes over the current gear index, and the total weight
                // is recomputed from rider plus bike.
                bike.ActualGerIndex = gearIndex;
                weight = (int)(usrWeight + bike.Weight);
            }
            get { return bike; }
        }
        /// <summary>
        /// Watt effect observing period, step down
        /// </summary>
        public int WATT_EFFECT_DOWN_SPEED
        {
            get { return 50; }
        }
        /// <summary>
        /// Watt effect observing period, step up
        /// </summary>
        public int WATT_EFFECT_UP_SPEED
        {
            get{  return 15; }
        }

        public override int Weight
        {
            set
            {
                // The rider weight is kept separately so a later BikeProfile can be added to it;
                // e.g. rider 70 and bike 9 give weight 79, after which the wattage is recalculated
                // from the slope.
                base.Weight = value;
                usrWeight = value;
                if (bike != null)
                    weight = (int)(usrWeight + bike.Weight);
                else
                    weight = usrWeight;
                SetWatFromSlope();
            }
            get
            {
                return base.Weight;
            }
        }

        public override int GearCount
        {
            get
            {
                if (bike != null)
                    return bike.Gears.Count;
                else return 1;
            }
        }

        public override bool Gearing
        {
            get
            {
                return bike != null;
            }
        }

        public override void GearUp()
        {
            // With a profile the profile tracks the gear; otherwise only the local gearIndex
            // changes.
            if (bike != null)
                bike.GearUp();
            else gearIndex++;
        }

        public override void GearDown()
        {
            if (bike != null)
                bike.GerDown();
            else gearIndex--;
                
        }

        public override float GearRatio
        {
            get
            {
                if (bike != null)
                    return (float)bike.ActualGear.Ratio;
                else return 1;

            }
        }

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
                // Compares against the getter, which reads the profile's index when one is
                // attached, not the local field.
                if (GearIndex == value)
                    return;
                gearIndex = value;
                if (bike != null)
                    bike.ActualGerIndex = gearIndex;
            }
        }

        public override int WatHighLimit
        {
            get
            {
                return base.WatHighLimit;
            }
            set
            {
                // Requests above 400 are clamped, e.g. 500 stores 400.
                if(value > 400)
                    base.WatHighLimit = 400;
                else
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
                // Values above 400 are dropped entirely, leaving the previous low limit in place
                // rather than clamping.
                if (value > 400)
                    return;
                base.WatLowLimit = value;
            }
        }

        /// <summary>
        /// Maximal wattage which may be generated. Acording to geer
        /// </summary>
        public int MaxGearWattage
        {
            get
            {
                // Capped at 400, the same ceiling ChangeWattage applies to wat.
                return Math.Min(400, watMax);
            }
        }



        public override DeviceSportType DeviceSport
        {
            get { return DeviceSportType.cycling; }
        }



        public void Pause()
        {
            if(com != null)
                com.WriteData(new byte[] { (byte)'K', (byte)'\r' });
        }

        public void Resume()
        {
            // Sends the same "K\r" command as Pause.
            if (com != null)
            com.WriteData(new byte[] { (byte)'K', (byte)'\r' });
        }

        protected override void ChangeWattage(int w)
        {
            base.ChangeWattage(w);

            // Applied after the base class sets wat, e.g. 5 becomes 10 and 450 becomes 400,
            // keeping the W command within three digits.
            if(wat > 400)
                wat = 400;
            if(wat < 10)
                wat = 10;
        }

        public override bool SupportControlMode(ControlModeType mode)
        {
            // Reports every control mode as supported, whatever mode is passed.
            return true;
        }
    }
}
