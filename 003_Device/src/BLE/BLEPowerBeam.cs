/*
 * Drives a trainer through one vendor characteristic, GUID_CHAR_POWERBEAM, using the Windows
 * Bluetooth LE GATT calls. It takes speed and connection state from the shared power meter in
 * BLEManager. Each command method first calls MakeWritableCheck to register for value changes and
 * write the characteristic's client configuration descriptor, then writes a 10-byte value to the
 * matching characteristic. Replies come back through RecieveData, which decodes the hub ID and the
 * gear ratio, advances calibration, and on each frame also runs the gear check. Rate limits live
 * in timestamp fields, and lastErgSet is shared: the erg, slope and IC400 query methods each
 * consume the same 2-second slot, so one of them blocks the others for that time.
 */
using System;
using System.Threading;
using System.Management;
using System.Runtime.InteropServices;
using System.IO.Ports;


namespace Device.BLE
{
    public class BLEPowerBeam : BLEDevice
    {
        DateTime lastErgSet = DateTime.MinValue;
        DateTime lastWritePropSet = DateTime.MinValue;
        /// <summary>
        /// Target ratio written by the GearRatio setter and sent by CallSetGear as ratio×100.
        /// </summary>
        double gearRatioToSet = -1;
        /// <summary>
        /// Last ratio reported by the trainer. It stays -1 until a gear reply arrives, and while it
        /// is -1 MakeGearCheck queries instead of setting.
        /// </summary>
        double curGearRation = -1;
        /// <summary>
        /// Handle of the current value-changed registration. MakeWritableCheck unregisters it
        /// before registering again, so at most one is held.
        /// </summary>
        IntPtr eventHandle = IntPtr.Zero;

        [DllImport("BluetoothApis.dll")]
        private static extern UInt32 BluetoothGATTUnregisterEvent(IntPtr EventHandle, UInt32 Flags);

        /// <summary>
        /// calibrating means a calibration was requested. calibratingInitied latches once
        /// trainerSetCalibrationMode sees enough speed, and only then is command 5 sent.
        /// </summary>
        bool calibrating = false;
        bool calibratingInitied = false;

        DateTime tmCalibSend = DateTime.MinValue;
        DateTime tmNoneSend = DateTime.MinValue;

        double calibrationSpeed = 0;

        /// <summary>
        /// Stays 0 until a finishing frame arrives, then becomes 1 or -1 depending on that frame's
        /// last byte.
        /// </summary>
        int Calibrationstatus = 0;



        DateTime tmGearLastGet = DateTime.MinValue;
        DateTime tmGearLastSet = DateTime.MinValue;

        DateTime tmIC400CheckSend = DateTime.MinValue;

        bool hubIDReaded = false;
        /// <summary>
        /// Little-endian ID taken from the hub reply. Any value above 0 switches IC400Mode on.
        /// </summary>
        int hubID = 0;

        public BLEPowerBeam(int dIndex)
        {
            devTypeGuid = BLE.API.GUID_POWERBEAM;
            Init(dIndex);
        }

        public event EventHandler onCalibrationFinish;
        public event EventHandler onDataRecieve;

        /// <summary>
        /// Gear commands are only issued while this is true, because MakeGearCheck returns at once
        /// otherwise.
        /// </summary>
        public bool IC400Mode
        {
            get
            {
                return hubID > 0;
            }
        }

        public bool IC400ModeKnown
        {
            get
            {
                return hubIDReaded;
            }
        }

        /// <summary>
        /// Sends the hub-ID query (7, 0x10) at most once per 5 seconds until a reply sets
        /// hubIDReaded. RecieveData recognizes that reply by 7 and 0x10 at data[2] and data[3].
        /// </summary>
        public void ReadIC400Mode()
        {
            if (IC400ModeKnown)
                return;
            if (Math.Abs(DateTime.Now.Subtract(tmIC400CheckSend).TotalSeconds) < 5)
                return;
            // The timestamp is stored before MakeWritableCheck runs below. Because
            // MakeWritableCheck calls back into this method, the 5-second check here ends that
            // recursion, and it is consumed even when the power meter turns out to be absent.
            tmIC400CheckSend = DateTime.Now;


            BLEPowerMeter PPower = BLEManager.SharedManager.PowerDevice;
            if (PPower == null || PPower.Connected == false)
                return;

            // Consumes the shared lastErgSet slot, so an erg or slope command in the next 2
            // seconds is dropped, and the reverse also holds.
            if (DateTime.Now.Subtract(lastErgSet).TotalSeconds < 2)
                return;
            lastErgSet = DateTime.Now;

            IntPtr tst = BLE_Handle.DangerousGetHandle();
            API.BTH_LE_GATT_CHARACTERISTIC_VALUE10 val = new API.BTH_LE_GATT_CHARACTERISTIC_VALUE10();
            val.DataSize = 10;
            val.Data1 = 7;
            val.Data2 = 0x10;

            foreach (API.BTH_LE_GATT_CHARACTERISTIC ch in BLE_Characteristics)
            {
                API.BTH_LE_GATT_CHARACTERISTIC chSet = ch;
                if (chSet.CharacteristicUuid.LongUuid.CompareTo(API.GUID_CHAR_POWERBEAM) == 0)
                {
                    MakeWritableCheck(chSet, tst);

                    UInt32 psVal = API.BluetoothGATTSetCharacteristicValue10(tst, ref chSet, ref val, 0, 0);
                }
            }
        }

        public bool CalibrationInProgress
        {
            get
            {
                return calibrating;
            }
        }

        public bool CalibrationInitialized
        {
            get
            {
                return calibratingInitied;
            }
        }

        public double CalibrationSpeed
        {
            get
            {
                return calibrationSpeed;
            }
        }

        public int CalibrationStatus
        {
            get
            {
                return Calibrationstatus;
            }
        }

        /// <summary>
        /// Calibration only becomes initialized once trainerSetCalibrationMode sees enough speed.
        /// While calibrating stays true, each later trainer frame in RecieveData resends the mode.
        /// </summary>
        public void Calibrate()
        {
            calibrating = true;
            calibratingInitied = false;
            trainerSetCalibrationMode();
        }

        /// <summary>
        /// Only clears the flags and sends nothing. With calibrating false, RecieveData stops
        /// resending the calibration command.
        /// </summary>
        public void StopCalibration()
        {
            calibrating = false;
            calibratingInitied = false;
        }

        /// <summary>
        /// Follows the shared power meter's connection instead of this device's own link, and is
        /// false when no power meter exists.
        /// </summary>
        public override bool Connected
        {
            get
            {
                BLEPowerMeter PM = BLEManager.SharedManager.PowerDevice;
                if (PM == null)
                    return false;
                return PM.Connected;
            }
        }

        /// <summary>
        /// Registers chSet for value changes and writes its client characteristic configuration
        /// descriptor. After a success this happens at most once per 30 seconds; after a failure it
        /// is retried on every call.
        /// </summary>
        void MakeWritableCheck(API.BTH_LE_GATT_CHARACTERISTIC chSet, IntPtr tst)
        {
            if (Inited == false)
                return;
            if (DateTime.Now.Subtract(lastWritePropSet).TotalSeconds < 30)
                return;

            API.BLUETOOTH_GATT_VALUE_CHANGED_EVENT_REGISTRATION cnt = new API.BLUETOOTH_GATT_VALUE_CHANGED_EVENT_REGISTRATION();
            cnt.NumCharacteristics = 1;
            cnt.Characteristic = chSet;


            if (eventHandle != IntPtr.Zero)
            {
                BluetoothGATTUnregisterEvent(eventHandle, 0);
                eventHandle = IntPtr.Zero;
            }
            UInt32 reg = API.BluetoothGATTRegisterEvent(tst, 0, ref cnt, cDelegate, 0, out eventHandle, 0);



            API.BTH_LE_GATT_DESCRIPTOR[] descrs = null;
            UInt16 numDecr = 0;
            // The first call, with no buffer, only asks for the descriptor count. Only an
            // ERROR_MORE_DATA answer leads to the real fetch; otherwise nothing is written and
            // lastWritePropSet keeps its value.
            UInt32 res = API.BluetoothGATTGetDescriptors(tst, ref chSet, 0, null, out numDecr, 0);
            if (res == API.HRESULT_FROM_WIN32(API.ERROR_MORE_DATA))
            {
                descrs = new API.BTH_LE_GATT_DESCRIPTOR[numDecr];
                res = API.BluetoothGATTGetDescriptors(
                       tst,
                       ref chSet,
                       numDecr,
                       ref descrs[0],
                       out numDecr,
                       0);
                if (res == API.ERROR_SUCCESS)
                {
                    // Sentinel, so that a list with no configuration descriptor, or with only
                    // failed writes, reaches the failure branch below.
                    res = 0xFFFF;
                    foreach (API.BTH_LE_GATT_DESCRIPTOR descrItm in descrs)
                    {
                        if (descrItm.DescriptorType == 2/*CLIENT_CHARACTERISTIC_CONFIGURATION*/)
                        {
                            API.BTH_LE_GATT_DESCRIPTOR descr = descrItm;


                            API.BTH_LE_GATT_DESCRIPTOR_VALUE val = new API.BTH_LE_GATT_DESCRIPTOR_VALUE();
                            Int32 valsize = Marshal.SizeOf(val);
                            val.DescriptorType = descr.DescriptorType;
                            val.DescriptorUuid = descr.DescriptorUuid;

                            val.IsAuxiliariesWritable = 1; // Write Auxilaries Enabled
                            val.IsSubscribeToIndication = 1; // Write Client Characteristic Configuration Enabled


                            res =API.BluetoothGATTSetDescriptorValue(tst, ref descr, ref val, 0);
                            if (res == API.ERROR_SUCCESS)
                            {
                                Console.Out.WriteLine("write set OK");
                                lastWritePropSet = DateTime.Now;
                                break;
                            }
                        }
                    }
                    if (res != API.ERROR_SUCCESS)
                    {
                        // Clearing the timestamp makes the next call retry at once instead of
                        // waiting 30 seconds.
                        lastWritePropSet = DateTime.MinValue;
                        Console.Out.WriteLine("write set FAIL " + String.Format("{0:x}", res));
                    }
                }
            }

            // Runs on every path past the early returns, including when no descriptor could be
            // fetched.
            ReadIC400Mode();
        }

        /// <summary>
        /// Clears the set throttle so that MakeGearCheck can send a pending ratio right away.
        /// </summary>
        public void Gear()
        {
            tmGearLastSet = DateTime.MinValue;
            MakeGearCheck();
        }

        /// <summary>
        /// Setting only records a target. Reading returns the ratio last reported by the trainer,
        /// so a read right after a set still gives the old ratio until a reply arrives.
        /// </summary>
        public double GearRatio
        {
            set
            {
                gearRatioToSet = value;
            }

            get
            {
                return curGearRation;
            }
        }

        /// <summary>
        /// Called on every received frame. Example: with current 3.0 and target 3.05 the difference
        /// is 0.05 and nothing is sent; a target of 3.2 triggers CallSetGear.
        /// </summary>
        public void MakeGearCheck()
        {
            if (IC400Mode == false)
                return;
            // The current ratio is unknown, so query first and defer any set until the reply has
            // filled curGearRation.
            if (curGearRation < 0)
            {
                CallGetGear();
                return;
            }
            // With no target set, gearRatioToSet stays -1 and no set is attempted.
            if (gearRatioToSet >= 0 && Math.Abs(curGearRation - gearRatioToSet) > 0.1)
                CallSetGear();
        }

        /// <summary>
        /// Sends the gear query (3, 0x10) to each matching characteristic at most once per 5
        /// seconds. The reply updates curGearRation in RecieveData.
        /// </summary>
        void CallGetGear()
        {
            if (Math.Abs(DateTime.Now.Subtract(tmGearLastGet).TotalSeconds) < 5)
            {
                return;
            }
            tmGearLastGet = DateTime.Now;

            IntPtr tst = BLE_Handle.DangerousGetHandle();
            foreach (API.BTH_LE_GATT_CHARACTERISTIC ch in BLE_Characteristics)
            {
                API.BTH_LE_GATT_CHARACTERISTIC chSet = ch;
                if (chSet.CharacteristicUuid.LongUuid.CompareTo(API.GUID_CHAR_POWERBEAM) == 0)
                {
                    API.BTH_LE_GATT_CHARACTERISTIC chDecr = chSet;
                    API.BTH_LE_GATT_CHARACTERISTIC_VALUE10 val = new API.BTH_LE_GATT_CHARACTERISTIC_VALUE10();
                    val.DataSize = 10;
                    val.Data1 = 3;
                    val.Data2 = 0x10;
                    MakeWritableCheck(chDecr, tst);

                    UInt32 psVal = API.BluetoothGATTSetCharacteristicValue10(tst, ref chDecr, ref val, 0, 0);
                    Console.Out.WriteLine(String.Format("{0:x}", psVal));
                }
            }
        }
        /// <summary>
        /// Sends command 2 with the target ratio, at most once per 5 seconds unless Gear cleared
        /// the timestamp.
        /// </summary>
        void CallSetGear()
        {
            if (Math.Abs(DateTime.Now.Subtract(tmGearLastSet).TotalSeconds) < 5)
            {
                return;
            }
            tmGearLastSet = DateTime.Now;

            IntPtr tst = BLE_Handle.DangerousGetHandle();
            foreach (API.BTH_LE_GATT_CHARACTERISTIC ch in BLE_Characteristics)
            {
                API.BTH_LE_GATT_CHARACTERISTIC chSet = ch;
                if (chSet.CharacteristicUuid.LongUuid.CompareTo(API.GUID_CHAR_POWERBEAM) == 0)
                {
                    API.BTH_LE_GATT_CHARACTERISTIC chDecr = chSet;
                    API.BTH_LE_GATT_CHARACTERISTIC_VALUE10 val = new API.BTH_LE_GATT_CHARACTERISTIC_VALUE10();
                    val.DataSize = 10;
                    val.Data1 = 2;
                    val.Data2 = 0x10;

                    // The ratio×100 goes out as little-endian 16 bits: 3.0 gives 300, so Data3 =
                    // 44 and Data4 = 1. Bits above 16 are dropped.
                    val.Data3 = (byte)((int)(gearRatioToSet * 100) & 255);
                    val.Data4 = (byte)(((int)(gearRatioToSet * 100) & (255 * 256)) / 256);

                    MakeWritableCheck(chDecr, tst);
                    
                    UInt32 psVal = API.BluetoothGATTSetCharacteristicValue10(tst, ref chDecr, ref val, 0, 0);
                    Console.Out.WriteLine(String.Format("{0:x}", psVal));
                    // On a zero result the get throttle is lifted, so a following CallGetGear is
                    // not held back.
                    if (psVal == 0)
                    {
                        tmGearLastGet = DateTime.MinValue;
                    }
                }
            }
        }

        /// <summary>
        /// The base class handles the frame first. Frames that arrive before Inited is set are
        /// ignored here entirely and raise no event.
        /// </summary>
        protected override void RecieveData(byte[] data, int CharIndex)
        {
            base.RecieveData(data, CharIndex);
            if (Inited == false)
                return;
            API.BTH_LE_GATT_CHARACTERISTIC chDecr = chars[CharIndex];

            MakeGearCheck();


            BLEPowerMeter PM = BLEManager.SharedManager.PowerDevice;
            if (PM != null && PM.Connected)
            {
                // Refreshed on every frame from any characteristic, so CalibrationSpeed follows
                // the power meter. It is 0 when the meter is missing or disconnected.
                calibrationSpeed = PM.Speed*2.1*2;
            }
            else
                calibrationSpeed = 0;

            if (chDecr.CharacteristicUuid.LongUuid == API.GUID_CHAR_POWERBEAM)
            {
                // Only 10-byte frames are decoded. Frames of any other length also skip
                // onDataRecieve, because of this return.
                if (data.Length != 10)
                    return;
                if (data[2] == 7 & data[3] == 0x10)
                {
                    // Example: bytes 2 and 0 give ID 2, which turns IC400Mode on. Returning early
                    // means this reply does not raise onDataRecieve.
                    hubID = data[4] + data[5] * 256;
                    hubIDReaded = true;
                    return;
                }

                if (data[2] == 2 & data[3] == 0x10)
                {
                    // The frame matched by 2 has the same layout as the one matched by 3 below,
                    // with ratio×100 in bytes 4 and 5: 44 and 1 give 300, which is 3.0.
                    curGearRation = (data[4] + data[5] * 256) / 100.0;
                    return;
                }

                if (data[2] == 3 & data[3] == 0x10)
                {
                    curGearRation = (data[4] + data[5] * 256) / 100.0;
                    return;
                }

                Console.Out.WriteLine("cdata:" + BitConverter.ToString(data));
                if (calibrating && calibratingInitied)
                {
                    // This frame clears tmCalibSend, so the trainerSetCalibrationMode call at the
                    // end resends the calibration command without the 30-second wait.
                    if (data[3] == 1 && data[4] == 4)
                    {
                        tmCalibSend = DateTime.MinValue;
                    }
                    // A last byte of 5 ends calibration with status 1, and 6 below ends it with
                    // status -1. Both raise onCalibrationFinish synchronously on the UI thread,
                    // and an exception from Invoke is ignored.
                    if (data[2] == 9 && data[3] == 0x10 && data[9] == 5)
                    {
                        calibrating = false;
                        Calibrationstatus = 1;
                        try
                        {
                            if (Program.MainForm != null)
                                Program.MainForm.Invoke(new ThreadStart(CalibDataCall));
                        }
                        catch
                        { }
                    }
                    if (data[2] == 9 && data[3] == 0x10 && data[9] == 6)
                    {
                        calibrating = false;
                        Calibrationstatus = -1;
                        try
                        {
                            if (Program.MainForm != null)
                                Program.MainForm.Invoke(new ThreadStart(CalibDataCall));
                        }
                        catch
                        { }
                    }
                }

                // This also runs while the speed threshold has not yet been reached, so
                // initialization can latch here. The throttles in trainerSetCalibrationMode limit
                // how often the command is sent.
                if (calibrating)
                {
                    trainerSetCalibrationMode();
                }
            }
            
            // Raised on the UI thread for every initialized frame that was not returned early
            // above, including frames from other characteristics.
            try
            {
                if (Program.MainForm != null)
                    Program.MainForm.Invoke(new ThreadStart(SaveDataCall));
            }
            catch { }
        }

        void CalibDataCall()
        {
            if (onCalibrationFinish != null)
                onCalibrationFinish(this, null);
        }

        void SaveDataCall()
        {
            if (onDataRecieve != null)
                onDataRecieve(this, null);
        }

        public void trainerSetCalibrationMode()
        {
            BLEPowerMeter PPower = BLEManager.SharedManager.PowerDevice;
            if (PPower == null || PPower.Connected == false)
                return;

            // Initialization latches once calibrating is true and Speed×2.1×2 exceeds 29/3.6,
            // about 8.06. Example: Speed 2 gives 8.4 and qualifies; Speed 1.9 gives 7.98 and does
            // not.
            if (calibratingInitied == false && calibrating && PPower.Speed*2.1*2 > 29 / 3.6)
            {
                calibratingInitied = true;
            }

            calibrationSpeed = PPower.Speed*2.1*2;

            IntPtr tst = BLE_Handle.DangerousGetHandle();
            foreach (API.BTH_LE_GATT_CHARACTERISTIC ch in BLE_Characteristics)
            {
                API.BTH_LE_GATT_CHARACTERISTIC chSet = ch;
                if (chSet.CharacteristicUuid.LongUuid.CompareTo(API.GUID_CHAR_POWERBEAM) == 0)
                {
                    API.BTH_LE_GATT_CHARACTERISTIC chDecr = chSet;
                    API.BTH_LE_GATT_CHARACTERISTIC_VALUE10 val = new API.BTH_LE_GATT_CHARACTERISTIC_VALUE10();
                    val.DataSize = 10;
                    val.Data1 = 0;
                    val.Data2 = 0x10;

                    // Command 5 is sent while calibrating after the threshold, command 4
                    // otherwise. Each is sent at most once per 30 seconds, and sending one clears
                    // the other's timestamp so that a switch takes effect at once.
                    if (calibratingInitied && calibrating)
                    {
                        val.Data3 = 5;
                        // break leaves the loop, so no further characteristic is written on this
                        // call.
                        if (DateTime.Now.Subtract(tmCalibSend).TotalSeconds < 30)
                            break;
                        tmCalibSend = DateTime.Now;
                        tmNoneSend = DateTime.MinValue;
                    }
                    else
                    {
                        val.Data3 = 4;
                        if (DateTime.Now.Subtract(tmNoneSend).TotalSeconds < 30)
                            break;
                        tmNoneSend = DateTime.Now;
                        tmCalibSend = DateTime.MinValue;
                    }

                    MakeWritableCheck(chDecr, tst);
                    UInt32 psVal = API.BluetoothGATTSetCharacteristicValue10(tst, ref chDecr, ref val, 0, 0);
                    Console.Out.WriteLine(String.Format("{0:x}", psVal));
                }
            }
        }

        public void trainerSetSlopeMode(float weight, float slope)
        {
            BLEPowerMeter PPower = BLEManager.SharedManager.PowerDevice;
            if (PPower == null || PPower.Connected == false)
                return;

            if (DateTime.Now.Subtract(lastErgSet).TotalSeconds < 2)
                return;
            lastErgSet = DateTime.Now;

            IntPtr tst = BLE_Handle.DangerousGetHandle();
            foreach (API.BTH_LE_GATT_CHARACTERISTIC ch in BLE_Characteristics)
            {
                API.BTH_LE_GATT_CHARACTERISTIC chSet = ch;
                if (chSet.CharacteristicUuid.LongUuid.CompareTo(API.GUID_CHAR_POWERBEAM) == 0)
                {
                    API.BTH_LE_GATT_CHARACTERISTIC chDecr = chSet;

                    MakeWritableCheck(chDecr, tst);


                    API.BTH_LE_GATT_CHARACTERISTIC_VALUE10 val = new API.BTH_LE_GATT_CHARACTERISTIC_VALUE10();
                    val.DataSize = 10;
                    val.Data1 = 0;
                    val.Data2 = 0x10;
                    val.Data3 = 2;

                    // Weight×100 is sent little-endian: 75.5 gives 7550, so Data4 = 126 and Data5
                    // = 29. Bits above 16 are masked off.
                    uint ww = (uint)(weight * 100);
                    val.Data5 = (byte)((ww & 65280) / (256));
                    val.Data4 = (byte)((ww & 255));

                    // Negative slopes are sent as 0. Slope×1000 uses the same byte order, so 0.05
                    // gives 50 in Data6 and 0 in Data7.
                    if (slope < 0) slope = 0;
                    uint ss = (uint)(slope * 1000);
                    val.Data7 = (byte)((ss & 65280) / (256));
                    val.Data6 = (byte)((ss & 255));

                    UInt32 psVal = API.BluetoothGATTSetCharacteristicValue10(tst, ref chDecr, ref val, 0, 0);

                    Console.Out.WriteLine(String.Format("{0:x}", psVal));
                }
            }
        }

        public void trainerSetErgMode(UInt16 usWatts)
        {
            BLEPowerMeter PPower = BLEManager.SharedManager.PowerDevice;
            if (PPower == null || PPower.Connected == false)
                return;

            if (DateTime.Now.Subtract(lastErgSet).TotalSeconds < 2)
                return;
            lastErgSet = DateTime.Now;

            IntPtr tst = BLE_Handle.DangerousGetHandle();
            // The value is built once and written to each matching characteristic.
            API.BTH_LE_GATT_CHARACTERISTIC_VALUE10 val = new API.BTH_LE_GATT_CHARACTERISTIC_VALUE10();
            val.DataSize = 10;
            val.Data1 = 0;
            val.Data2 = 0x10;
            val.Data3 = 1;

            // Watts are sent little-endian: 300 gives Data4 = 44 and Data5 = 1.
            val.Data4 = (byte)(usWatts & 0x00FF);
            val.Data5 = (byte)((usWatts & 0xFF00) >> 8);

            foreach (API.BTH_LE_GATT_CHARACTERISTIC ch in BLE_Characteristics)
            {
                API.BTH_LE_GATT_CHARACTERISTIC chSet = ch;
                if (chSet.CharacteristicUuid.LongUuid.CompareTo(API.GUID_CHAR_POWERBEAM) == 0)
                {

                    API.BTH_LE_GATT_CHARACTERISTIC chDecr = chSet;
                    MakeWritableCheck(chDecr, tst);


                    UInt32 psVal = API.BluetoothGATTSetCharacteristicValue10(tst, ref chDecr, ref val, 0, 0);
                }
            }
        }
    }
}
