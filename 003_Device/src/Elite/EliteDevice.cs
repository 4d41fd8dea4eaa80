/*
 * Drives an Elite device over a serial link. A 100 ms timer sends requests and resistance
 * commands, and each received read is scanned for 10-byte frames that update speed, cadence, hrm,
 * buttons and identity. The link's connect event sets status to Connecting; the timer then polls
 * for device type, product version and finally the serial number, retrying a request after one
 * second without a reply. The serial reply sets Connected, after which the timer sends one
 * resistance frame per second based on the control mode. A disconnect clears version, serial and
 * type so they are queried again.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using Device.Communication;
using Device.TalroDor;

namespace Device.Elite
{
    public class EliteDevice : GeneralDevice, IDevicePausable, IDeviceUserProfiled
    {
        /// <summary>
        /// Sent as the third byte of the device-type request frame.
        /// </summary>
        private const byte TEST_ELITE_ID_CONSTANT = 54;
        private const double ELITE_ROLLER_SPPED_UNIT = 0.0000264;
        /// <summary>
        /// Not a constant: it is replaced from EliteDeviceDefinitions when a type reply is decoded,
        /// and it is the numerator of the speed formula.
        /// </summary>
        private double ELITE_ROLLER_CIRCUMFERENCE = 0.101;

        IDeviceCommunication communication;

        DeviceAction deviceConnected;
        /// <summary>
        /// The events use explicit delegate fields so this class can invoke them itself when frames
        /// or link changes arrive.
        /// </summary>
        public override event DeviceAction DeviceConnected
        {
            add
            {
                deviceConnected = (DeviceAction)Delegate.Combine(deviceConnected, value);
            }
            remove
            {
                deviceConnected = (DeviceAction)Delegate.Remove(deviceConnected, value);

            }
        }

        DeviceAction deviceDisconnected;
        public override event DeviceAction DeviceDisconnected
        {
            add
            {
                deviceDisconnected = (DeviceAction)Delegate.Combine(deviceDisconnected, value);
            }
            remove
            {
                deviceDisconnected = (DeviceAction)Delegate.Remove(deviceDisconnected, value);

            }
        }

        DeviceAction deviceConnecting;
        public override event DeviceAction DeviceStartConnecting
        {
            add
            {
                deviceConnecting = (DeviceAction)Delegate.Combine(deviceConnecting, value);
            }
            remove
            {
                deviceConnecting = (DeviceAction)Delegate.Remove(deviceConnecting, value);

            }
        }

        DeviceAction deviceDataReceive;
        public override event DeviceAction DeviceDataReceive
        {
            add
            {
                deviceDataReceive = (DeviceAction)Delegate.Combine(deviceDataReceive, value);
            }
            remove
            {
                deviceDataReceive = (DeviceAction)Delegate.Remove(deviceDataReceive, value);

            }
        }

        DeviceButtonAction buttonClick;
        public override event DeviceButtonAction ButtonClick
        {
            add
            {
                buttonClick = (DeviceButtonAction)Delegate.Combine(buttonClick, value);
            }
            remove
            {
                buttonClick = (DeviceButtonAction)Delegate.Remove(buttonClick, value);

            }
        }

        TalroDorDevice.CONNECTION_STATUS status;
        
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread's message loop.
        /// </summary>
        Timer tmrRoutine;
        /// <summary>
        /// Speed decoded from the latest 0x01 frame. It is kept apart from speed, which the slope
        /// logic may replace with a computed value.
        /// </summary>
        float devSpeed = 0;
        /// <summary>
        /// For this field and the other request times, MinValue means no request is outstanding; a
        /// set time means a request was sent and awaits a reply or a one-second timeout.
        /// </summary>
        DateTime lastIDReq = DateTime.MinValue;
        DateTime lastSerialGet = DateTime.MinValue;
        string serial;
        /// <summary>
        /// -1 until a 0x09 reply arrives; the connecting sequence waits on this value before it
        /// asks for the serial number.
        /// </summary>
        int productVersion = -1;
        DateTime lastProductVersionGet = DateTime.MinValue;

        Data.User.User user;
        Data.User.BikeProfile bike;
        /// <summary>
        /// Weight defaults to 80 and becomes the user's weight plus the selected bike's weight,
        /// truncated to int. If several bikes are selected, the last one in the list wins, and a
        /// null user keeps 80.
        /// </summary>
        public Data.User.User User
        {
            get { return user; }
            set
            {
                user = value;
                weight = 80;
                if (user != null)
                {
                    foreach (Data.User.BikeProfile bp in user.Bikes)
                    {
                        if (bp.Selected)
                        {
                            weight = (int)(user.Weight + bp.Weight);
                        }
                    }
                }
            }
        }

        DateTime pausestat_LastChange = DateTime.MinValue;
        /// <summary>
        /// Time of the last resistance frame, used to send at most one resistance frame per second.
        /// </summary>
        DateTime last_resistnace_set = DateTime.MinValue;
        Device_Type devType = Device_Type.Unknown;

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public override bool Gearing
        {
            get { return false; }
        }

        /// <summary>
        /// The timer starts at once, but its ticks do nothing while status is neither Connecting
        /// nor Connected.
        /// </summary>
        public EliteDevice(int portNum)
        {

            communication = new EliteComCommunication(portNum);
            communication.onConnect += new DeviceCommunicationAction(communication_onConnect);
            communication.onDataRecieve += new DeviceCommunicationAction(communication_onDataRecieve);
            communication.onDisconnect += new DeviceCommunicationAction(communication_onDisconnect);

            tmrRoutine = new Timer();
            tmrRoutine.Tick += new EventHandler(tmrRoutine_Tick);
            tmrRoutine.Interval = 100;
            tmrRoutine.Enabled = true;


        }


        /// <summary>
        /// Unknown until a recognised 0x08 reply arrives, and reset to Unknown on disconnect.
        /// </summary>
        public override Device_Type DeviceType
        {
            get
            {
                return devType;
            }
            set
            {
            }
        }

        public override TalroDorDevice.CONNECTION_STATUS DeviceStatus
        {
            get { return status; }
        }

        /// <summary>
        /// Returns once Dispose has set communication to null.
        /// </summary>
        void tmrRoutine_Tick(object sender, EventArgs e)
        {
            if (communication == null) return;

            switch (status)
            {
                case TalroDorDevice.CONNECTION_STATUS.Connecting:
                    {
                        byte[] data ;

                        if (devType == Device_Type.Unknown)
                        {

                            // Sends the type request, and on later ticks clears the timestamp once
                            // more than a second has passed or the clock went backwards, so the
                            // next tick sends it again; a recognised reply also clears it.
                            if (lastIDReq == DateTime.MinValue)
                            {
                                data = new byte[]{0xF0, 0x08, TEST_ELITE_ID_CONSTANT, 0x00, 0x00, 0xF7};
                                this.communication.WriteData(data);

                                lastIDReq = DateTime.Now;
                            }
                            else
                            {
                                TimeSpan tsID = DateTime.Now.Subtract(lastIDReq);
                                if (tsID.TotalSeconds < 0 || tsID.TotalSeconds > 1.0)
                                {
                                    lastIDReq = DateTime.MinValue;
                                }

                            }
                        }

                        // Unlike the type request, this step returns while the version is unknown,
                        // so the serial number is asked for only after a version reply. Connection
                        // can therefore complete while devType is still Unknown.
                        if (productVersion == -1)
                        {
                            if (lastProductVersionGet == DateTime.MinValue)
                            {
                                data = new byte[]{0xF0, 0x09, 0x00, 0x00, 0x00, 0xF7};
                                this.communication.WriteData(data);

                                lastProductVersionGet = DateTime.Now;
                            }
                            else
                            {
                                TimeSpan tsPV = DateTime.Now.Subtract(lastProductVersionGet);
                                if (tsPV.TotalSeconds < 0 || tsPV.TotalSeconds > 1.0)
                                {
                                    lastProductVersionGet = DateTime.MinValue;
                                }
                                
                            }
                            return;
                        }

                        // The serial reply is what sets status to Connected, so polling here ends
                        // when that reply arrives.
                        if (serial == null)
                        {
                            if (lastSerialGet == DateTime.MinValue)
                            {
                                data = new byte[] { 0xF0, 0x03, 0x00, 0x00, 0x00, 0xF7 };
                                this.communication.WriteData(data);
                                lastSerialGet = DateTime.Now;
                            }
                            else
                            {
                                TimeSpan ts = DateTime.Now.Subtract(lastSerialGet);
                                if (ts.TotalSeconds < 0 || ts.TotalSeconds > 1.0)
                                {
                                    lastSerialGet = DateTime.MinValue;
                                }
                                
                            }
                            return;
                        }

                        break;
                    }
                case TalroDorDevice.CONNECTION_STATUS.Connected:
                    {
                        // Resistance is resent only after more than one second, so the ticks in
                        // between do nothing while connected.
                        TimeSpan tsSpeed = DateTime.Now.Subtract(last_resistnace_set);
                        if (tsSpeed.TotalSeconds < 0 || tsSpeed.TotalSeconds > 1.0)
                        {

                            // In slope mode, power is derived from the measured speed, weight and
                            // slope, and a resistance is chosen for that power. If the device
                            // limit lowers the resistance, power and a matching speed are
                            // recomputed instead of using the measured speed.
                            if (this.mode == ControlModeType.Slope)
                            {
                                double wat = TalroDorPowerMath.GetWattFromSpeed(devSpeed, this.weight, this.slope);
                                int resistance = 0;
                                bool iterate = false;
                                // Uses speed as the previous tick left it, or as a stopped-wheel
                                // frame zeroed it; with speed 0 the resistance stays 0.
                                if (this.speed > 0)
                                    resistance = EliteDeviceDefinitions.GetResistanceForSpeedAndWat(wat, this.speed, devType, out iterate);

                                resistance = Math.Max(0, resistance);
                                resistance = Math.Min(255, resistance);
                                // Example: a resistance of 250 at speed 5 on a RealAxiom4 meets a
                                // limit of 240, so 240 is sent and power is recomputed from it.
                                byte resToSend = (byte)Math.Min((int)GetResistanceLimit(), resistance);

                                if (resToSend != resistance)
                                {
                                    wat = EliteDeviceDefinitions.GetWatFromResistanceAndSpeed(resToSend, this.speed, devType);
                                    this.speed = (float)TalroDorPowerMath.GetSpeedFromWat(wat, this.weight, this.slope);

                                    iterate = false;
                                }
                                else
                                {
                                    // When the limit does not apply, speed follows the measured
                                    // devSpeed.
                                    this.speed = devSpeed;
                                }

                                // When the resistance lookup sets iterate, power is recomputed
                                // from the resistance that is actually sent.
                                if (iterate)
                                {
                                    wat = EliteDeviceDefinitions.GetWatFromResistanceAndSpeed(resToSend, this.speed, devType);
                                    this.speed = (float)TalroDorPowerMath.GetSpeedFromWat(wat, this.weight, this.slope);
                                    
                                }

                                this.realWat = (int)wat;

                                Console.Out.WriteLine(string.Format("res: {0} w:{1}", resToSend, wat));

                                // Outgoing frames are six bytes: 0xF0, a command, three data bytes
                                // and 0xF7. Command 0x01 carries the resistance in the first data
                                // byte.
                                byte[] data = new byte[]{0xF0, 0x01, 0x00, 0x00, 0x00, 0xF7};
                                data[2] = resToSend;
                                this.communication.WriteData(data);
                            
                            }
                            else if (devSpeed > 0)
                            {

                                // Other modes with the wheel turning target watMax at the measured
                                // speed. realWat reports watMax unless the limit or iterate forces
                                // a recompute from the resistance sent.
                                bool iterate = false;
                                byte resistance = EliteDeviceDefinitions.GetResistanceForSpeedAndWat(watMax, devSpeed, devType, out iterate);
                                byte resToSend = Math.Min(GetResistanceLimit(), resistance);

                                this.realWat = watMax;

                                if (resToSend != resistance)
                                {

                                    realWat = EliteDeviceDefinitions.GetWatFromResistanceAndSpeed(resToSend, devSpeed, devType);
                                    iterate = false;
                                }

                                if (iterate)
                                {
                                    realWat = EliteDeviceDefinitions.GetWatFromResistanceAndSpeed(resToSend, devSpeed, devType);
                                }

                                byte[] data = new byte[]{0xF0, 0x01, 0x00, 0x00, 0x00, 0xF7};
                                data[2] = resToSend;
                                this.communication.WriteData(data);
                            }
                            else
                            {
                                // Wheel stopped in a non-slope mode: resistance 0 is sent and
                                // realWat reads 0.
                                this.realWat = 0;
                                byte[] data = new byte[]{0xF0, 0x01, 0x00, 0x00, 0x00, 0xF7};
                                this.communication.WriteData(data);
                            }
                            // Stamped after each send, so the next frame waits another second.
                            last_resistnace_set = DateTime.Now;
                        }
                        break;
                    }
            }

        }

        /// <summary>
        /// For a RealAxiom4, or any device reporting product version 4, the cap grows with speed.
        /// With speed × 3.6 below 10 it is 160; otherwise it is 160 plus ten per unit above 10,
        /// capped at 255. For example, speed 3 gives 10.8 and a cap of 168, while speed 6 gives
        /// 21.6 and 276, so 255. Other devices allow the full 255.
        /// </summary>
        private byte GetResistanceLimit()
        {
            if (this.devType == Device_Type.RealAxiom4 || this.productVersion == 4)
            {

                float speedLimitCaluibrator = this.speed * 3.6f;

                if (speedLimitCaluibrator < 10)
                {
                    return 160;
                }

                int retLimit = 160 + (int)((speedLimitCaluibrator - 10) * 10);
                if (retLimit > 255)
                {
                    return 255;
                }

                return (byte)retLimit;
            }

            return 255;

        }

        public override DeviceSportType DeviceSport
        {
            get { return DeviceSportType.cycling; }
        }
        /// <summary>
        /// -1 when the link is not a DeviceComCommunication, or after Dispose has set it to null.
        /// </summary>
        public int COMPort
        {
            get
            {
                Communication.DeviceComCommunication c = communication as Communication.DeviceComCommunication;
                if (c != null)
                {
                    return c.COMPort;
                }

                return -1;
            }
        }

        /// <summary>
        /// The timer is stopped and dropped before the link is disposed, so no later tick sends to
        /// it.
        /// </summary>
        public override void Dispose()
        {
            if (tmrRoutine != null)
            {
                tmrRoutine.Enabled = false;
                tmrRoutine.Dispose();
                tmrRoutine = null;
            }

            if (communication != null)
            {
                communication.Dispose();
                communication = null;
            }

            base.Dispose();

        }

        public int ProductVersion
        {
            get
            {
                return productVersion;
            }
        }
        public string ProductSerialNumber
        {
            get
            {
                return serial;
            }
        }

        /// <summary>
        /// Clearing version, serial and type makes the connecting sequence query them all again
        /// after a reconnect. Only a drop from Connected changes status and raises
        /// DeviceDisconnected; a drop while Connecting leaves status as it is.
        /// </summary>
        void communication_onDisconnect(IDeviceCommunication c)
        {
            productVersion = -1;
            serial = null;
            devType = Device_Type.Unknown;

            if (this.status == TalroDorDevice.CONNECTION_STATUS.Connected)
            {
                this.status = TalroDorDevice.CONNECTION_STATUS.Disconnected;

                if (this.deviceDisconnected != null)
                {
                    this.deviceDisconnected(this);
                }
            }
        }

        /// <summary>
        /// Accepts every control mode.
        /// </summary>
        public override bool SupportControlMode(ControlModeType mode)
        {
            
            return true;

        }

        /// <summary>
        /// startIndex points at the 0xF0 byte; the next byte selects the frame type, and bytes two
        /// to eight carry its data.
        /// </summary>
        private void RecievePacket(byte[] data, int startIndex)
        {
            switch (data[startIndex + 1])
            {
                case 0x01:
                    {
                        // Byte two is a button bitmask in which bits 0 to 3 each raise
                        // ButtonClick, so one frame can report several buttons.
                        if ((data[startIndex + 2] & 0x01) > 0 && buttonClick != null)
                        {
                            buttonClick(this, DeviceButton.ElitePlus);
                        }

                        if ((data[startIndex + 2] & 0x02) > 0 && buttonClick != null)
                        {
                            buttonClick(this, DeviceButton.EliteMinus);
                        }

                        if ((data[startIndex + 2] & 0x04) > 0 && buttonClick != null)
                        {
                            buttonClick(this, DeviceButton.EliteEnter);
                        }

                        if ((data[startIndex + 2] & 0x08) > 0 && buttonClick != null)
                        {
                            buttonClick(this, DeviceButton.EliteTAB);
                        }

                        // Three big-endian 16-bit fields; for example, bytes 0x03 and 0xE8 give
                        // 1000.
                        uint deltaTimeStamp = (uint)((data[startIndex + 3] * 256) + data[startIndex + 4]);
                        uint deltaSpeedCounter = (uint)((data[startIndex + 5] * 256) + data[startIndex + 6]);
                        uint deltaCadanceCounter = (uint)((data[startIndex + 7] * 256) + data[startIndex + 8]);

                        // A first field of 0 or 65535, or a zero second field, means no motion,
                        // and both speed values are set to 0. Otherwise only devSpeed changes; for
                        // example, circumference 0.101 and 1000 give 0.101 / 0.0264 ≈ 3.83.
                        if (deltaTimeStamp == 65535 || deltaTimeStamp == 0 || deltaSpeedCounter == 0)
                        {
                            deltaTimeStamp = 0;
                            this.speed = 0.0f;
                            this.devSpeed = this.speed;
                        }
                        else
                        {
                            this.devSpeed = (float)(ELITE_ROLLER_CIRCUMFERENCE / ((double)deltaTimeStamp * ELITE_ROLLER_SPPED_UNIT));
                        }

                        if (deltaSpeedCounter == 65535 || deltaSpeedCounter == 0)
                        {
                            deltaSpeedCounter = 0;
                            this.cad = 0;
                        }
                        else
                        {
                            // cad comes from the second field and hrm from the third, whatever the
                            // local names say; for example, 750 gives 60000 / 750 = 80.
                            this.cad = (int)(60000 / deltaSpeedCounter);
                        }

                        if (deltaCadanceCounter == 65535 || deltaCadanceCounter == 0)
                        {
                            deltaCadanceCounter = 0;
                            this.hrm = 0;
                        }
                        else
                        {
                            this.hrm = (int)(60000 / deltaCadanceCounter);
                        }

                        if (deviceDataReceive != null) deviceDataReceive(this);
                        break;
                    }

                case 0x09:
                    {

                        // Storing the version and clearing the retry time ends version polling, so
                        // the next tick moves on to the serial number.
                        this.productVersion = data[startIndex + 2];
                        lastProductVersionGet = DateTime.MinValue;

                        if (deviceDataReceive != null) deviceDataReceive(this);
                        break;
                    }
                case 0x03:
                    {
                        // The six bytes become hyphen-joined hex pairs such as
                        // "0A-1B-2C-3D-4E-5F". This reply sets Connected from any other status.
                        this.serial = BitConverter.ToString(data, startIndex + 2, 6);
                        lastSerialGet = DateTime.MinValue;
                        
                        if (this.status != TalroDorDevice.CONNECTION_STATUS.Connected)
                        {
                            this.status = TalroDorDevice.CONNECTION_STATUS.Connected;
                            if (deviceConnected != null) deviceConnected(this);
                        }

                        if (deviceDataReceive != null) deviceDataReceive(this);
                        break;
                    }
                case 0x08:
                    {
                        // The byte is read as an offset from 0x6c. A recognised offset sets
                        // devType, loads its roller circumference and stops type polling. Any
                        // other offset returns without raising DeviceDataReceive, so the request
                        // repeats each second.
                        int devByte = data[startIndex + 2];
                        devByte -= 0x6c;
                        {
                            switch (devByte)
                            {
                                case 0:
                                    devType = Device_Type.RealAxiom4;
                                    break;
                                case 5:
                                    devType = Device_Type.RealAxiom4_5;
                                    break;
                                case 4:
                                    devType = Device_Type.RealPower;
                                    break;
                                case 8:
                                    devType = Device_Type.RealAxiom6;
                                    break;
                                case 10:
                                    devType = Device_Type.Trax;
                                    break;
                                case 12:
                                    devType = Device_Type.RealTour;
                                    break;
                                case 6:
                                case 7:
                                case 9:
                                case 11:
                                    return;
                                default:
                                    return;
                            }

                            ELITE_ROLLER_CIRCUMFERENCE = EliteDeviceDefinitions.GetDeviceCircumference(devType);

                            lastIDReq = DateTime.MinValue;
                        }

                        if (deviceDataReceive != null) deviceDataReceive(this);
                        break;
                    }
                // Frames 0x04, 0x06 and 0x07 are ignored, while 0x05 and 0x02 only raise
                // DeviceDataReceive.
                case 0x04:
                    {

                        break;
                    }
                case 0x05:
                case 0x02:
                    {
                        if (deviceDataReceive != null) deviceDataReceive(this);
                        break;
                    }
                case 0x06:
                    {

                        break;
                    }
                case 0x07:
                    {

                        break;
                    }
            }
        }

        /// <summary>
        /// Only a DeviceComCommunication is read; with any other link type data stays null and
        /// nothing happens. A read shorter than one 10-byte frame is dropped.
        /// </summary>
        void communication_onDataRecieve(IDeviceCommunication c)
        {
            byte[] data = null;
            Communication.DeviceComCommunication comDevice = c as Communication.DeviceComCommunication;
            if (comDevice != null) data = comDevice.ReadIncommingByteData();


            if (data == null || data.Length < 10) return;

            // A frame is accepted where 0xF0 is followed nine bytes later by 0xF7. After a match
            // the loop skips the rest of that frame; otherwise it moves on one byte, so stray
            // bytes are passed over and only frames lying wholly inside this read are decoded.
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] == 0xF0 && data.Length > i + 9 && data[i + 9] == 0xF7)
                {
                    RecievePacket(data, i);
                    i += 9;
                }
            }

        }

        /// <summary>
        /// Raises DeviceStartConnecting once per change into Connecting; a repeated connect while
        /// already Connecting does nothing.
        /// </summary>
        void communication_onConnect(IDeviceCommunication c)
        {
            if (this.status != TalroDorDevice.CONNECTION_STATUS.Connecting)
            {
                this.status = TalroDorDevice.CONNECTION_STATUS.Connecting;

                if (deviceConnecting != null)
                {
                    this.deviceConnecting(this);
                }
            }

        }
    }

}
