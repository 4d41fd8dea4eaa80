/*
 * Talks to Bluetooth LE devices through the Windows SetupDi and GATT APIs. GetDevicesHandles
 * enumerates present device interfaces for a class GUID and opens each one. Init starts a
 * background thread that keeps one handle by index, reads the first service's characteristics,
 * registers the shared value-changed Callback and collects descriptors. A second background thread
 * then writes each characteristic's first descriptor to subscribe to notifications. That thread is
 * retried at most every five seconds through Connected or ReFreshNotifiing. Callback strips the
 * value header and passes the bytes to RecieveData, which subclasses override and which by default
 * raises onDataRecieved on the main form's thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using IO = System.IO;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace Device.BLE
{
    public class BLEDevice
    {
        /// <summary>
        /// The ERROR_MORE_DATA code in HRESULT form: the GATT calls return it when asked with a
        /// null buffer, along with the count needed.
        /// </summary>
        private const uint ERROR_MORE_DATA = 0x800700EA;
        private const int BTH_LE_GATT_EVENT_VALUE_CHANGED_EVENT = 0;
        private const int DIGCF_PRESENT = 0x02;
        private const int DIGCF_DEVICEINTERFACE = 0x10;

        /// <summary>
        /// Held in a field so the delegate passed to native registration stays referenced for as
        /// long as the object lives.
        /// </summary>
        protected API.CallbackFunc cDelegate;
        protected SafeFileHandle devHandle;
        private API.BTH_LE_GATT_SERVICE[] services;
        protected API.BTH_LE_GATT_CHARACTERISTIC[] chars;
        /// <summary>
        /// Guard against overlapping callbacks: while one event is being handled, further events
        /// are dropped, not queued.
        /// </summary>
        private bool runn;
        private bool notifySet;
        private int devIndex;
        private Thread thSetNotify;
        private Thread thInit;
        protected bool Inited;
        /// <summary>
        /// Keyed by characteristic AttributeHandle. Only registered characteristics are present,
        /// and an entry is null when the device reported no descriptors.
        /// </summary>
        private Dictionary<int, API.BTH_LE_GATT_DESCRIPTOR[]> desctiptorsByChar = new Dictionary<int, API.BTH_LE_GATT_DESCRIPTOR[]>();
        /// <summary>
        /// MinValue lets the first notify attempt start immediately, because the elapsed time is
        /// far over five seconds.
        /// </summary>
        private DateTime notifySetTimeStamp = DateTime.MinValue;
        /// <summary>
        /// InitInThread enumerates by this GUID. It stays Guid.Empty unless a subclass sets it.
        /// </summary>
        protected Guid devTypeGuid = Guid.Empty;

        public event EventHandler onDataRecieved;

        public BLEDevice()
        {
        }

        public static int GetDevicesCount(BLEDeviceType devType)
        {
            var g = Guid.Empty;
            // Device types not handled by this switch keep Guid.Empty for the enumeration.
            switch (devType)
            {
                case BLEDeviceType.HeratRate: g = API.GUID_HEARTRATE; break;
                case BLEDeviceType.Combo: g = API.GUID_COMBO; break;
                case BLEDeviceType.PowerMeter: g = API.GUID_POWER; break;
                case BLEDeviceType.PowerBeam: g = API.GUID_POWERBEAM; break;
                case BLEDeviceType.Kicker: g = API.GUID_KICKER; break;
                case BLEDeviceType.RemoteControl: g = API.GUID_REMOTECONTROL; break;
            }
            var handles = GetDevicesHandles(g);
            if (handles == null) return 0;
            // Handles are opened only to be counted and are closed straight away; a failed
            // enumeration counts as 0.
            foreach (var handle in handles)
            {
                handle.Close();
                handle.Dispose();
            }
            return handles.Length;
        }

        public API.BTH_LE_GATT_CHARACTERISTIC[] BLE_Characteristics
        {
            get { return chars; }
        }

        public SafeFileHandle BLE_Handle
        {
            get { return devHandle; }
        }

        public virtual bool Connected
        {
            get
            {
                // Reading this property may start a notify-setup thread. The value returned is
                // whatever notifySet holds now, not the result of that new attempt.
                ReFreshNotifiing();
                return notifySet;
            }
        }

        public virtual BLEDeviceType DeviceType
        {
            get { return BLEDeviceType.HeratRate; }
        }

        protected void Init(int dIndex)
        {
            this.devIndex = dIndex;
            // Only the first call starts the thread. Later calls just overwrite devIndex, which
            // InitInThread reads once when it starts.
            if (thInit != null) return;
            ThreadStart ss = new ThreadStart(InitInThread);
            thInit = new System.Threading.Thread(ss);
            thInit.Start();
        }
        protected void InitInThread()
        {
            int deviceIndex = this.devIndex;
            try
            {
                var handles = GetDevicesHandles(this.devTypeGuid);
                if (handles == null) return;
                for (int i = 0; i != handles.Length; ++i)
                {
                    // Every handle except the chosen one is closed here.
                    if (i == deviceIndex) continue;//do not need this fHandle - close it
                    handles[i].Close();
                    handles[i].Dispose();
                }
                cDelegate = new API.CallbackFunc(Callback);
                // An index outside the enumerated range returns with Inited still false, so no
                // notify setup is ever started.
                if ((deviceIndex < 0) || (deviceIndex >= handles.Length)) return;//no device
                this.devHandle = handles[deviceIndex];
                UInt16 count = 0;
                IntPtr hFile = this.devHandle.DangerousGetHandle();
                uint ret = 0;
                //Init
                ret = API.BluetoothGATTGetServices(hFile, 0, null, out count, 0);
                if (ret == ERROR_MORE_DATA)
                {
                    services = new API.BTH_LE_GATT_SERVICE[count];
                    ret = API.BluetoothGATTGetServices(hFile, (ushort)count, ref services[0], out count, 0);
                    if (ret != 0) { return; }
                }
                else return;

                // Characteristics are read from services[0] only; other services are ignored.
                ret = API.BluetoothGATTGetCharacteristics(hFile, ref services[0], 0, null, out count, 0);
                if (ret == ERROR_MORE_DATA)
                {
                    chars = new API.BTH_LE_GATT_CHARACTERISTIC[count];
                    ret = API.BluetoothGATTGetCharacteristics(hFile, ref services[0], count, ref chars[0], out count, 0);
                    if (ret != 0) { return; }
                    for (int i = 0; i != chars.Length; ++i)
                    {
                        var ch = chars[i];
                        API.BTH_LE_GATT_DESCRIPTOR[] desck = null;
                        // Notifiable characteristics and the kicker characteristic are registered.
                        // The loop index i is passed as context, and Callback uses it as the index
                        // into chars.
                        if ((ch.IsNotifiable != 0) || (ch.CharacteristicUuid.LongUuid.CompareTo(API.GUID_CHAR_KICKER) == 0))
                        {

                            API.BLUETOOTH_GATT_VALUE_CHANGED_EVENT_REGISTRATION btr;
                            btr = new API.BLUETOOTH_GATT_VALUE_CHANGED_EVENT_REGISTRATION();
                            btr.NumCharacteristics = 1;
                            btr.Characteristic = ch;
                            IntPtr evHandle = IntPtr.Zero;
                            ret = API.BluetoothGATTRegisterEvent(hFile, 0, ref btr, cDelegate, i, out evHandle, 0);

                            ushort countD = 0;
                            ret = API.BluetoothGATTGetDescriptors(hFile, ref ch, 0, null, out countD, 0);
                            if (ret == ERROR_MORE_DATA)
                            {
                                desck = new API.BTH_LE_GATT_DESCRIPTOR[countD];
                                ret = API.BluetoothGATTGetDescriptors(hFile, ref ch, countD, ref desck[0], out countD, 0);
                                if (ret != 0) { return; }
                            }

                            // A characteristic with no descriptors is stored with null. The
                            // notify thread skips such entries.
                            desctiptorsByChar.Add(ch.AttributeHandle, desck);
                        }
                    }

                }
                // Inited is set only after every step above succeeded. Any exception is swallowed
                // and leaves it false.
                this.Inited = true;
                SetDevDescriptorNotifiing();
            }
            catch { }
        }
        protected void SetDevDescriptorNotifiingInThread()
        {
            //Setting notivication of all characteristic in order that we want
            if (chars == null)
                return;
            try
            {
                IntPtr hFile = this.devHandle.DangerousGetHandle();
                foreach (var cr in chars)
                {
                    API.BTH_LE_GATT_CHARACTERISTIC c = cr;
                    // Characteristics that were not registered or have no descriptors are skipped.
                    // Only the first descriptor of each is written.
                    if (!desctiptorsByChar.ContainsKey(c.AttributeHandle)) continue;
                    if (desctiptorsByChar[c.AttributeHandle] == null || desctiptorsByChar[c.AttributeHandle].Length == 0) continue;
                    if ((c.CharacteristicUuid.LongUuid.CompareTo(API.GUID_CHAR_KICKER) == 0) || //we dont need set notify fo kicker
                        (c.CharacteristicUuid.LongUuid.CompareTo(API.GUID_CHAR_POWERBEAM) == 0)) continue;
                    API.BTH_LE_GATT_DESCRIPTOR d = desctiptorsByChar[c.AttributeHandle][0];
                    API.BTH_LE_GATT_DESCRIPTOR_VALUE dv;
                    dv = new API.BTH_LE_GATT_DESCRIPTOR_VALUE();
                    int sizeDV = Marshal.SizeOf(dv);
                    dv.DescriptorType = d.DescriptorType;
                    // The subscribe flag is set only for notifiable characteristics. The kicker
                    // and power-beam characteristics were skipped above even though the kicker one
                    // has a registered callback.
                    if (c.IsNotifiable == 1)
                        dv.IsSubscribeToNotification = 1;
                    dv.DescriptorUuid = d.DescriptorUuid;
                    dv.IsReliableWriteEnabled = (byte)1;
                    dv.Format = 1;
                    uint ret = API.BluetoothGATTSetDescriptorValue(hFile, ref d, ref dv, 0);
                    if (ret == 0)
                    {
                        System.Console.Out.WriteLine("notify set OK");
                        notifySet = true;
                        notifySetTimeStamp = DateTime.Now;
                    }
                    else
                    {
                        System.Console.Out.WriteLine(string.Format("notify set FAIL {0:x}", ret));
                        // With several characteristics, notifySet ends up reflecting the last
                        // descriptor written.
                        notifySet = false;
                        notifySetTimeStamp = DateTime.MinValue;
                        thSetNotify = null;
                    }
                }
                thSetNotify = null;
                // The timestamp is set to now even after a failure, so a failed attempt is retried
                // no sooner than five seconds later.
                notifySetTimeStamp = DateTime.Now;
            }
            catch { }
        }
        protected void SetDevDescriptorNotifiing()
        {
            if (!this.Inited)
                return;
            // Only one notify thread runs at a time; thSetNotify is cleared when it finishes.
            if (this.thSetNotify != null) return;
            try
            {
                var sp = DateTime.Now.Subtract(notifySetTimeStamp);
                // A negative span means the clock moved backward. The timestamp is reset, so the
                // five-second wait starts over.
                if (sp.TotalSeconds < 0)
                {
                    notifySetTimeStamp = DateTime.Now;
                    return;
                }
                // Example: with the last attempt at 10:00:00, a call at 10:00:03 sees 3 s and
                // returns, while a call at 10:00:06 starts a new thread.
                if (sp.TotalSeconds < 5)
                    return;
                ThreadStart ts = new ThreadStart(SetDevDescriptorNotifiingInThread);
                thSetNotify = new System.Threading.Thread(ts);
                thSetNotify.Start();
            }
            catch { }
        }
        private void Callback(int eventType,
            IntPtr eventOutPar,
            IntPtr context)
        {
            if (runn) return;
            try
            {
                runn = true;
                if (eventType != BTH_LE_GATT_EVENT_VALUE_CHANGED_EVENT)
                {
                    runn = false;
                    return;
                }
                API.BLUETOOTH_GATT_VALUE_CHANGED_EVENT chEvent;
                chEvent = (API.BLUETOOTH_GATT_VALUE_CHANGED_EVENT)Marshal.PtrToStructure(eventOutPar, typeof(API.BLUETOOTH_GATT_VALUE_CHANGED_EVENT));
                // The value pointer leads to a 4-byte size field followed by the data. Example: a
                // DataSize of 6 copies 10 bytes, and dd gets bytes 4 to 9.
                Byte[] d = new Byte[chEvent.CharacteristicValueDataSize + 4];
                Marshal.Copy(chEvent.CharacteristicValue, d, 0, d.Length);
                Byte[] dd = new byte[d.Length - 4];
                int i = 0;
                for (; i != dd.Length; ++i)
                    dd[i] = d[i + 4];
                if (dd.Length == 0)
                {
                    runn = false;
                    return;
                }
                int charIndex = context.ToInt32();
                // Out-of-range context values and empty payloads are dropped. Every early exit
                // clears runn so later events are handled.
                if ((chars.Length <= charIndex) || (charIndex < 0))
                {
                    runn = false;
                    return;
                }
                this.RecieveData(dd, charIndex);
                runn = false;
            }
            catch
            {
                runn = false;
            }
        }
        public void ReFreshNotifiing()
        {
            this.SetDevDescriptorNotifiing();
        }
        protected void CallDataRecieve()
        {
            if (onDataRecieved != null)
                onDataRecieved(this, null);
        }
        protected virtual void RecieveData(byte[] data, int CharIndex)
        {
            // The default handler ignores the bytes and raises onDataRecieved synchronously on the
            // UI thread through Invoke. Nothing happens when there is no main form, and Invoke
            // failures are swallowed.
            if (Program.MainForm == null) return;
            try
            {
                Program.MainForm.Invoke(new System.Threading.ThreadStart(this.CallDataRecieve));
            }
            catch (Exception)
            {
            }
        }

        private static SafeFileHandle[] GetDevicesHandles(Guid g)
        {
            try
            {
                Guid guidInfo = g;
                IntPtr hInfo = API.SetupDiGetClassDevs(ref guidInfo, IntPtr.Zero,
                     IntPtr.Zero, DIGCF_PRESENT | DIGCF_DEVICEINTERFACE);
                // SetupDiGetClassDevs returns INVALID_HANDLE_VALUE (-1) on failure, which here
                // means no list at all.
                if (hInfo.ToInt64() == -1) return null;
                var devInfoData = new API.SP_DEVINFO_DATA();
                devInfoData.cbSize = (UInt32)Marshal.SizeOf(devInfoData);

                List<SafeFileHandle> llSF = new List<SafeFileHandle>();
                uint count;
                // Enumeration stops at the first index for which SetupDiEnumDeviceInfo returns
                // false. Only interface 0 of each device is tried.
                for (count = 0; API.SetupDiEnumDeviceInfo(hInfo, count, ref devInfoData); count++)
                {
                    API.SP_DEVICE_INTERFACE_DATA deviceInterfaceData = new API.SP_DEVICE_INTERFACE_DATA();
                    deviceInterfaceData.cbSize = Marshal.SizeOf(deviceInterfaceData);
                    var ret = API.SetupDiEnumDeviceInterfaces(hInfo, ref devInfoData, ref guidInfo, 0,
                        ref deviceInterfaceData);
                    if (ret)
                    {
                        API.SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData = new API.SP_DEVICE_INTERFACE_DETAIL_DATA();
                        // Set cbSize in the detail structure.
                        if (IntPtr.Size == 8)
                            deviceInterfaceDetailData.cbSize = 8;
                        else
                            deviceInterfaceDetailData.cbSize = 4 +
                                                      Marshal.SystemDefaultCharSize;

                        uint requiredSize = 0;
                        uint buffSize = 1024;
                        string s = null;

                        // Gets detailed information on the particular device.
                        ret = API.SetupDiGetDeviceInterfaceDetail(hInfo,
                            ref deviceInterfaceData,
                            ref deviceInterfaceDetailData,
                            buffSize,
                            out requiredSize,
                            ref devInfoData);
                        if (ret)
                        {
                            // Extract the device name.
                            s = deviceInterfaceDetailData.DevicePath;
                            // Open a handle for this device.
                            SafeFileHandle shandle = API.CreateFile(
                                        s, IO::FileAccess.ReadWrite, IO::FileShare.ReadWrite, IntPtr.Zero,
                                        IO::FileMode.Open, 0, IntPtr.Zero);
                            // Handles are collected in enumeration order; that order is what
                            // Init's device index and GetDevicesCount refer to.
                            llSF.Add(shandle);

                        }
                    }
                }
                return llSF.ToArray();
            }
            catch { return null; }
        }
    }
}
