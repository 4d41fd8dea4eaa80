/*
 * Tracks the ANT sensors behind one or more ANT devices, turning each connect event into a saved
 * profile and persisting the whole manager as XML. FindNewDevices keeps creating candidate
 * AntDevice objects until one fails to connect. For each one it attaches the shared handlers,
 * binds a Joule profile by list position and raises onDeviceCreated. When a heart-rate, cadence or
 * power sensor reports a connection, ProfileConnect matches it against Profiles by radio ID and
 * either activates a stored profile or records a new one and saves. Raw ANT_Device objects freed
 * by Dispose go into the static GlobalANT pool, and the next search reuses them before opening new
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IO = System.IO;
using ANT_Managed_Library;
using Device.TalroDor;
using System.Xml.Serialization;
using Data;

namespace Device.ANTDevice
{
    public class AntDevicesManager : DeviceManager
    {
        /// <summary>
        /// The heart-rate, cadence and Joule switches start enabled. FindNewDevices copies the
        /// heart-rate and cadence values onto every new device; the setters below push changes to
        /// devices already listed.
        /// </summary>
        bool hrmEnabled = true;
        private bool cadEnabled = true;
        private bool jouleEnabled = true;
        private bool lowEndStyle;

        public bool LowEndStyle
        {
            get { return lowEndStyle; }
            set
            {
                // Setting the current value again returns early, so existing devices are not
                // touched.
                if (lowEndStyle == value) return;
                lowEndStyle = value;
                foreach (var d in devices)
                    d.LowEndDevoceStyle = lowEndStyle;
            }
        }

        public bool JouleEnabled
        {
            get { return jouleEnabled; }
            set
            {
                if (jouleEnabled == value) return;
                jouleEnabled = value;
                foreach (var d in devices)
                    d.JouleEnabled = value;
            }
        }

        private bool findBlock;
        /// <summary>
        /// FindingEnabled is the inverse of findBlock; while it is false, FindNewDevices returns at
        /// once.
        /// </summary>
        public bool FindingEnabled { get { return !findBlock; } set { findBlock = !value; } }


        public bool CadenceEnabled
        {
            get { return cadEnabled; }
            set
            {
                if (cadEnabled == value) return;
                cadEnabled = value;
                foreach (var d in devices)
                    d.CadenceEnabled = value;
            }
        }
        public bool HeartRateEnabled
        {
            get { return hrmEnabled; }
            set
            {
                if (hrmEnabled == value) return;
                hrmEnabled = value;
                foreach (var d in devices)
                    d.HeartRateEnabled = value;
            }
        }                        

        /// <summary>
        /// List order matters: a device's index here is matched against a Joule profile's
        /// DevicePosition in FindNewDevices.
        /// </summary>
        List<AntDevice> devices = new List<AntDevice>();
        /// <summary>
        /// When false (automatic mode), the connect handlers call Disconnect* on the sensor after
        /// recording it and refresh each device's exclude list with this manager.
        /// </summary>
        bool manualControl = false;
        private TalroDorDeviceList profiles = new TalroDorDeviceList();
        public AntDevicesManager()
            : base()
        {
            // Each handler is built once and stored in a field, so every device created later is
            // given the same delegate instances.
            handlerConnectWAT = new DeviceAction(device_PowerTapConnected);
            handlerConnectCAD = new DeviceAction(device_CadenceSensorConnected);
            handlerConnectHRM = new DeviceAction(device_HeartRateSensorConnected);
            handlerDisConnectWAT = new DeviceAction(device_PowerTapDisconnected);
            handlerDisConnectHRM = new DeviceAction(device_HeartRateSensorDisconnected);
            handlerDisConnectCAD = new DeviceAction(device_CadenceSensorDisconnected);
            handlerDataWAT = new DeviceAction(device_ResistanceUnitDataReceive);
        }
        public override void FindNewDevices()
        {
            // Profiles are sorted with TalroDorDeviceProfileSorter before any lookup in the loop
            // below.
            if (findBlock) return;
            profiles.Sort(new TalroDorDeviceProfileSorter());
            AntDevice d = null;
            // A candidate is picked in this order: the oldest pooled raw device, then, when none
            // are listed, a device built on a null ANT_Device and added to the list before
            // connecting, otherwise a default-constructed device.
            if (GlobalANT.freeAlocatedDevices.Count > 0)
            {
                var rd = GlobalANT.freeAlocatedDevices[0];
                GlobalANT.freeAlocatedDevices.RemoveAt(0);
                d = new AntDevice(rd);
            }
            else if (devices.Count == 0)
            {
                d = new AntDevice((ANT_Device)null);
                devices.Add(d);
            }
            else
                d = new AntDevice();
            d.LowEndDevoceStyle = lowEndStyle;
            // Each device that connects is wired up, and a fresh candidate is built at the end of
            // the body. The loop stops at the first candidate whose Connect returns false.
            while (d.Connect())
            {
                d.PowerTabConnected += handlerConnectWAT;
                d.CadenceSensorConnected += handlerConnectCAD;
                d.HeartRateSensorConnected += handlerConnectHRM;

                d.HeartRateEnabled = hrmEnabled;
                d.CadenceEnabled = cadEnabled;

                d.PowerTabDisconnected += handlerDisConnectWAT;
                d.CadenceSensorDisconnected += handlerDisConnectCAD;
                d.HeartRateSensorDisconnected += handlerDisConnectHRM;

                d.PowerTabDataReceive += handlerDataWAT;

                // The first candidate may already be listed from the branch above, so it is added
                // only once.
                if (!devices.Contains(d)) devices.Add(d);

                d.SetExcludeFindList(this);
                
                // The Joule profile is found by ProfileType Joule plus DevicePosition equal to
                // this device's list index; the first match is used.
                TalroDorDeviceProfile deviceProfile = null;
                foreach (TalroDorDeviceProfile prof in Profiles)
                    if ((prof.ProfileType == TalroDorDeviceProfileType.Joule) &&
                        (prof.DevicePosition == devices.IndexOf(d)))
                    {
                        deviceProfile = prof;
                        break;
                    }
                if (deviceProfile == null)
                {
                    deviceProfile = new TalroDorDeviceProfile();
                    deviceProfile.DevicePosition = devices.IndexOf(d);
                    deviceProfile.ProfileType = TalroDorDeviceProfileType.Joule;
                    // Example: at millisecond 500 on day 15 of month 6 the product is 500*15*6 =
                    // 45000, which is unchanged by % 65535. At millisecond 0 the product is 0, so
                    // the fallback gives 15*6 = 90.
                    uint ms = (uint)(DateTime.Now.Millisecond * DateTime.Now.Day * DateTime.Now.Month);
                    ms %= 65535;
                    if (ms == 0) ms = (uint)(DateTime.Now.Day * DateTime.Now.Month);
                    // After the modulo the value is below 65535, and the fallback is at most 31*12
                    // = 372, so it always fits a ushort.
                    deviceProfile.RadioID = ushort.Parse(ms.ToString());
                    Profiles.Add(deviceProfile);
                }
                // A new Joule profile is added to Profiles but not saved to disk here.
                d.ConnectToJoule(deviceProfile);
                if (onDeviceCreated != null)
                    onDeviceCreated(d);
                {
                    // The next candidate prefers the pool and otherwise uses the default
                    // constructor; the null-ANT_Device path is only used for the first device.
                    if (GlobalANT.freeAlocatedDevices.Count > 0)
                    {
                        var rd = GlobalANT.freeAlocatedDevices[0];
                        GlobalANT.freeAlocatedDevices.RemoveAt(0);
                        d = new AntDevice(rd);
                    }
                    else
                        d = new AntDevice();
                    d.LowEndDevoceStyle = lowEndStyle;
                }
            }
        }
        public override void Clean()
        {
            this.Dispose();
        }
        public override void Dispose()
        {
            // Raw devices whose stick is still connected are returned to the shared pool before
            // their AntDevice is disposed, so the next FindNewDevices can reuse them.
            foreach (var d in devices)
            {
                if (d.ANTStickConnected)
                    GlobalANT.freeAlocatedDevices.Add(d._RawDevice);
                d.Dispose();
            }
            devices.Clear();
        }
        public void DisposeDevice(AntDevice dev)
        {
            // Devices not in this manager's list are ignored.
            if (!devices.Contains(dev))
                return;
            if (dev.ANTStickConnected)
                GlobalANT.freeAlocatedDevices.Add(dev._RawDevice);
            dev.Dispose();
            devices.Remove(dev);
        }

        public event TalroDorDeviceProfileAction ProfileActivated;
 

        DeviceAction handlerConnectWAT, handlerConnectCAD, handlerConnectHRM, handlerDisConnectWAT, handlerDisConnectCAD, handlerDisConnectHRM, handlerDataWAT;
        public override event DeviceAction onDeviceConnected;

        private void device_ResistanceUnitDataReceive(GeneralDevice dev)
        {
            AntDevice d = (AntDevice)dev;
            // In automatic mode, any power data makes the manager call DisconnectWat on that
            // device.
            if (!manualControl)
                d.DisconnectWat();
        }
        private void device_HeartRateSensorDisconnected(GeneralDevice dev)
        {
        }
        private void device_CadenceSensorDisconnected(GeneralDevice dev)
        {
        }
        private void device_PowerTapDisconnected(GeneralDevice dev)
        {
        }

        /// <summary>
        /// Finds or creates the profile for a sensor that just connected. PowerTap and SRM are
        /// treated as one group: asking for either matches a stored profile of either type. The
        /// stored RadioID must equal the device's ID for that sensor kind. PowerTap/SRM matches
        /// only when lowEndStyle is off, and LowEndTrainer only when it is on.
        /// </summary>
        private void ProfileConnect(TalroDorDeviceProfileType profType, AntDevice d)
        {
            TalroDorDeviceProfile prof = null;
            foreach (TalroDorDeviceProfile p in Profiles)
            {
                // The first matching profile wins; later candidates are skipped once prof is set.
                if (prof != null) break;
                if ((profType == TalroDorDeviceProfileType.PowerTap) || (profType == TalroDorDeviceProfileType.SRM))
                {
                    if ((p.ProfileType != TalroDorDeviceProfileType.SRM) && (p.ProfileType != TalroDorDeviceProfileType.PowerTap))
                        continue;
                }
                else if (p.ProfileType != profType) continue;

                switch (profType)
                {
                    case TalroDorDeviceProfileType.HeartRate:
                        if (p.RadioID == d.HeartRateID)
                            prof = p;
                        break;
                    case TalroDorDeviceProfileType.Cadence:
                        if (p.RadioID == d.CadenceID)
                            prof = p;
                        break;
                    case TalroDorDeviceProfileType.PowerTap:
                    case TalroDorDeviceProfileType.SRM:
                        if (p.RadioID == d.DeviceID && !lowEndStyle)
                            prof = p;
                        break;
                    case TalroDorDeviceProfileType.LowEndTrainer:
                        if (p.RadioID == d.DeviceID && lowEndStyle)
                            prof = p;
                        break;
                    default: break;
                }
            }
            if (prof != null)
            {
                // A stored profile raises ProfileActivated and onDeviceConnected only on its first
                // activation. Later reconnects just refresh the exclude list in automatic mode.
                if (!prof.Active)
                {
                    prof.Active = true;
                    if (!manualControl)
                        d.SetExcludeFindList(this);
                    if (ProfileActivated != null)
                        ProfileActivated(prof);
                    if (onDeviceConnected != null)
                        onDeviceConnected(d);
                }
                else
                    if (!manualControl)
                        d.SetExcludeFindList(this);
            }
            else
            {
                // In the no-match branch a new profile is recorded; ProfileActivated is not raised
                // here.
                prof = new TalroDorDeviceProfile();
                prof.ProfileType = profType;
                prof.Active = true;
                switch (profType)
                {
                    case TalroDorDeviceProfileType.HeartRate:
                        prof.RadioID = d.HeartRateID;
                        // An ID of 0 makes the method return before the profile is added or saved.
                        // The same check appears for the power and cadence cases.
                        if (d.HeartRateID == 0)
                            return;
                        break;
                    case TalroDorDeviceProfileType.PowerTap:
                    case TalroDorDeviceProfileType.LowEndTrainer:
                    case TalroDorDeviceProfileType.SRM:
                        prof.RadioID = d.DeviceID;
                        // In low-end style the profile keeps the device's ComboCadence; otherwise
                        // it keeps Wat_Outdoor in OutDoorHub.
                        if (lowEndStyle)
                            prof.ComboCadence = d.ComboCadence;
                        else
                            prof.OutDoorHub = d.Wat_Outdoor;
                        if (d.DeviceID == 0)
                            return;
                        // Only the power types raise onDeviceConnected for a newly recorded
                        // profile.
                        if (onDeviceConnected != null)
                            onDeviceConnected(d);
                        break;
                    case TalroDorDeviceProfileType.Cadence:
                        prof.RadioID = d.CadenceID;
                        prof.ComboCadence = d.ComboCadence;
                        if (d.CadenceID==0)
                            return;
                        break;
                    default: break;
                }
                Profiles.Add(prof);
                if (!manualControl)
                    d.SetExcludeFindList(this);
                // Each new profile is written straight to ant_devices.xml through Save.
                this.Save();
            }
        }
        private void device_HeartRateSensorConnected(GeneralDevice dev)
        {
            AntDevice d = (AntDevice)dev;
            ProfileConnect(TalroDorDeviceProfileType.HeartRate, d);
            if (!manualControl)
                d.DisconnectHeartRate();
        }
        private void device_CadenceSensorConnected(GeneralDevice dev)
        {
            AntDevice d = (AntDevice)dev;
            ProfileConnect(TalroDorDeviceProfileType.Cadence, d);
            if (!manualControl)
                d.DisconnectCadence();
        }
        public override event DeviceAction onDeviceCreated;

        private void device_PowerTapConnected(GeneralDevice dev)
        {
            AntDevice d = (AntDevice)dev;
            // The device's own LowEndDevoceStyle picks the profile type. ProfileConnect then also
            // checks the manager's lowEndStyle when it matches stored profiles.
            if (d.LowEndDevoceStyle)
                this.ProfileConnect(TalroDorDeviceProfileType.LowEndTrainer, d);
            else
                this.ProfileConnect(TalroDorDeviceProfileType.PowerTap, d);
            if (!manualControl)
                d.DisconnectWat();
        }

        [XmlIgnore]
        public List<AntDevice> Devices { get { return devices; } }

        public override GeneralDevice[] GetDevices()
        {
            // Returns a snapshot array; changes to the list afterward do not affect it.
            return devices.ToArray();
        }
        [XmlIgnore]
        public bool ManualControl
        {
            get { return manualControl; }
            set
            {
                if (manualControl == value)
                    return;
                manualControl = value;
                // Entering manual mode clears each device's exclude list. Leaving it clears all
                // three per-device profiles and hands the exclude list back to this manager.
                if (manualControl)
                {
                    foreach (var d in devices)
                        d.SetExcludeFindList(null);
                }
                else
                {
                    foreach (var d in devices)
                    {
                        d.WatProfile = null;
                        d.HRMProfile = null;
                        d.CadenceProfile = null;
                        d.SetExcludeFindList(this);
                    }
                }
            }
        }
        /// <summary>
        /// XmlSerializer fills this get-only list on load by adding items to the existing instance,
        /// so profiles round-trip even without a setter.
        /// </summary>
        [XmlArray]
        public TalroDorDeviceList Profiles
        {
            get { return profiles; }
        }

        public string SaveToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                using (var w = new IO.StringWriter(sb))
                {
                    // The whole manager is serialized, so every public read/write property not
                    // marked XmlIgnore, such as the enable switches, is saved along with Profiles.
                    XmlSerializer serializer = new XmlSerializer(typeof(AntDevicesManager));
                    serializer.Serialize(w, this);
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Errors are reported through Program.ProgramError, and null tells SaveToFile to
                // give up.
                Program.ProgramError(ex);
                return null;
            }
        }

        public bool SaveToFile(IO.FileInfo file)
        {
            try
            {
                string data = SaveToString();
                if (data == null)
                    return false;

                // FileMode.Create truncates an existing file, so each save replaces the previous
                // contents.
                using (var fstr = new IO.FileStream(file.FullName, IO.FileMode.Create, IO.FileAccess.Write))
                {
                    using (var sw = new IO.StreamWriter(fstr))
                    {
                        sw.Write(data);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Program.ProgramError(new ApplicationException("Error during saving device manager into file", ex));
                return false;
            }
        }

        public bool Save()
        {
            // The file name is appended to the data path with no separator, so that path must
            // already end with one for the file to land inside it.
            return this.SaveToFile(new IO.FileInfo(Utils.GetDataPath() + "ant_devices.xml"));
        }
        public static AntDevicesManager LoadFromString(string str)
        {
            try
            {
                using (var sr = new IO.StringReader(str))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(AntDevicesManager));
                    object o = serializer.Deserialize(sr);
                    return o as AntDevicesManager;
                }
            }
            catch
            {
                return null;
            }
        }
        public static AntDevicesManager LoadFromFile(IO.FileInfo file)
        {
            // A missing file yields null. Read errors from File.ReadAllText are not caught here.
            if (!file.Exists)
                return null;
            return LoadFromString(IO.File.ReadAllText(file.FullName));
        }
    }

    public static class GlobalANT
    {
        /// <summary>
        /// A process-wide FIFO pool of raw ANT devices: Dispose and DisposeDevice append to it, and
        /// FindNewDevices takes entries from index 0.
        /// </summary>
        public static List<ANT_Device> freeAlocatedDevices = new List<ANT_Device>();
    }
}
