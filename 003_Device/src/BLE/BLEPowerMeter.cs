/*
 * Decodes notifications from a power meter. Cycling Power Measurement frames give power, wheel
 * speed and cadence, and a temperature characteristic and a Kicker characteristic are handled
 * alongside. Setup latches the presence flags from the first power frame, and these flags then fix
 * the byte layout used for every later frame. Speed and cadence come from differences between
 * successive cumulative revolution counts and event times. Each reading reads as 0 once it is more
 * than 5 seconds old. BLEPowerBeam reads Speed and Connected from the shared instance for its own
 * commands.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.IO.Ports;


namespace Device.BLE
{
    public class BLEPowerMeter : BLEDevice
    {
        /// <summary>
        /// Previous wheel sample. A 0 in either the count or the time counts as no baseline, so the
        /// next frame only stores values.
        /// </summary>
        UInt32 lastRevWheel = 0;
        UInt32 lastTimeWheel = 0;

        UInt32 lastRevCrank = 0;
        UInt32 lastTimeCrank = 0;


        bool wheeel = false;
        bool crank = false;

        bool PedalPower = false;
        bool AccTorq = false;

        /// <summary>
        /// Once this is true the flags are never read again, even if later frames carry different
        /// ones.
        /// </summary>
        bool setupFinished = false;

        DateTime lastRecieve = DateTime.MinValue;
        DateTime lastRecieveSpeed = DateTime.MinValue;
        DateTime lastRecieveCadence = DateTime.MinValue;

        double cadence = 0;
        double speed = 0;
        double temperature = 0;

        double power = 0;


        public BLEPowerMeter(int dIndex)
        {
            devTypeGuid = BLE.API.GUID_POWER;
            Init(dIndex);
        }

        public override BLEDeviceType DeviceType
        {
            get
            {
                return BLEDeviceType.PowerMeter;
            }
        }

        public bool SpeedEnabled
        {
            get { return wheeel; }
        }

        public bool CrankEnabled
        {
            get { return crank; }
        }

        public double Temperature
        {
            get
            {
                return temperature;
            }
        }

        /// <summary>
        /// Speed and cadence update only when the event time advances, so a repeated time lets
        /// these readings fall to 0 after 5 seconds.
        /// </summary>
        public double Cadence
        {
            get
            {
                if (DateTime.Now.Subtract(lastRecieveCadence).TotalSeconds > 5)
                    return 0;
                return cadence;
            }
        }

        public double Speed
        {
            get
            {
                if (DateTime.Now.Subtract(lastRecieveSpeed).TotalSeconds > 5)
                    return 0;
                return speed;
            }
        }

        public double Power
        {
            get
            {
                if (DateTime.Now.Subtract(lastRecieve).TotalSeconds > 5)
                    return 0;
                return power;
            }
        }

        /// <summary>
        /// Reads only data[0], which RecieveData has already checked exists.
        /// </summary>
        void Setup(byte[] data)
        {
            PedalPower = (data[0] & 1) > 0;
            AccTorq = (data[0] & 4) > 0;
            wheeel = (data[0] & 16) > 0;
            crank = (data[0] & 32) > 0;

            setupFinished = true;
        }

        protected override void RecieveData(byte[] data, int CharIndex)
        {
            base.RecieveData(data, CharIndex);
            if (Inited == false)
                return;
            API.BTH_LE_GATT_CHARACTERISTIC chDecr = chars[CharIndex];

            if (chDecr.CharacteristicUuid.LongUuid == API.GUID_CHAR_KICKER)
            {
                if (data.Length < 2)
                    return;

                // Frames starting with 1, 0x43 confirm sim mode on the shared Kicker device. The
                // three characteristic checks are independent ifs, not a chain.
                if (data[0] == 1 && data[1] == 0x43)
                {
                    BLEKicker BM = Device.BLE.BLEManager.SharedManager.KickerDevice;
                    if (BM != null)
                    {
                        BM.ConfirmSimMode();
                    }
                }
            }

            if (chDecr.CharacteristicUuid.LongUuid == API.GUID_CHAR_POWER)
            {
                if (data.Length<1)
                    return;
                //flags
                //UUID: cycling_power_measurement; 1 = Pedal Power Balance Present
                //UUID: cycling_power_measurement; 4 = Accumulated Torque Present
                //UUID: cycling_power_measurement; 16 = Wheel Revolution Data Present
                //UUID: cycling_power_measurement; 32 = Crank Revolution Data Present


                //instant power
                //measured in Watts

                if (setupFinished == false)
                    Setup(data);

                // Power follows the two flag bytes as an unsigned little-endian 16-bit value, so
                // bytes 250 and 0 give 250. It is stored even when the later fields are cut short.
                UInt32 Inx = 2;
                if (data.Length <Inx+2)
                    return;

                Int32 wattsPower = data[Inx];
                wattsPower = wattsPower + data[Inx + 1] * 256;
                
                lastRecieve = DateTime.Now;
                power = wattsPower;

                Inx += 2;
                Console.Out.WriteLine("power:"+power.ToString());

                // Optional fields are skipped by size: pedal balance takes 1 byte and accumulated
                // torque takes 2.
                if (PedalPower)
                    Inx += 1;
                if (AccTorq)
                    Inx += 2;
                if (wheeel)
                {
                    // A frame too short for the flagged wheel field ends parsing, and its crank
                    // data is not read.
                    if (data.Length < Inx + 6)
                        return;

                    UInt32 revCount = data[Inx + 0];
                    revCount += data[Inx + 1] * ((UInt32)256);
                    revCount += data[Inx + 2] * ((UInt32)256 * 256);
                    revCount += data[Inx + 3] * ((UInt32)256 * 256 * 256);

                    UInt32 revTime = data[Inx + 4];
                    revTime += data[Inx + 5] * ((UInt32)256);

                    if (lastTimeWheel > 0 && lastRevWheel > 0)
                    {
                        // A count or time that went backwards, such as the 16-bit time wrapping
                        // past 65535, skips this update but still becomes the new baseline below.
                        if (revCount >= lastRevWheel && revTime > lastTimeWheel)
                        {
                            lastRecieveSpeed = DateTime.Now;
                            // Event time counts in 1/2048 s: 10 revolutions over 4096 ticks gives
                            // 5 rev/s.
                            speed = ((double)(revCount - lastRevWheel)) / (((double)(revTime - lastTimeWheel)) / 2048);
                        }
                    }
                    lastTimeWheel = revTime;
                    lastRevWheel = revCount;

                    Inx += 6;
                }
                if (crank)
                {
                    if (data.Length < Inx + 4)
                        return;

                    UInt32 revCount = data[Inx + 0];
                    revCount += data[Inx + 1] * ((UInt32)256);
                    
                    UInt32 revTime = data[Inx + 2];
                    revTime += data[Inx + 3] * ((UInt32)256);

                    if (lastTimeCrank > 0 && lastRevCrank > 0)
                    {
                        if (revCount >= lastRevCrank  && revTime > lastTimeCrank)
                        {
                            lastRecieveCadence = DateTime.Now;
                            // Crank time counts in 1/1024 s: 3 revolutions over 2048 ticks gives
                            // 1.5. Cadence stays in revolutions per second, like speed.
                            cadence = ((double)(revCount - lastRevCrank)) / (((double)(revTime - lastTimeCrank)) / 1024);
                        }
                    }
                    lastTimeCrank = revTime;
                    lastRevCrank = revCount;
                }
            }


            if (chDecr.CharacteristicUuid.LongUuid == API.GUID_CHAR_TEMPERATURE)
            {
                if (data.Length < 5)
                    return;
                // Four bytes from offset 1 are read as a float in the machine's byte order.
                temperature = BitConverter.ToSingle(data, 1);
            }

        }


    
    }
}
