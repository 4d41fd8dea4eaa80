/*
 * Finds, wires up and remembers the trainers and sensors reached through ANT sticks, and persists
 * their profiles as XML. FindNewDevices creates devices one after another, taking raw ANT devices
 * from the shared free pool first, hooks their connect events and pairs each with a Joule profile
 * by list index. When a sensor connects, ProfileConnect matches it by radio ID to a stored profile
 * or creates and saves a new one, and outside manual control the sensor is then disconnected
 * again. DisposeDevice and Dispose hand raw devices back to the pool, and the enable flags are
 * pushed to every device.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using Device.ANTDevice;

namespace Device.TalroDor
{
    public class TalroDorDeviceManager : DeviceManager
    {
        public event TalroDorDeviceProfileAction ProfileActivated;

        /// <summary>
        /// Defaults copied onto each new device in FindNewDevices; the properties below also push
        /// changes to devices that already exist.
        /// </summary>
        private bool hrmEnabled = true;
        private bool cadEnabled = true;
        private bool jouleEnabled = true;

        /// <summary>
        /// A device's index in this list is its DevicePosition, which links it to its Joule
        /// profile.
        /// </summary>
        private List<TalroDorDevice> devices = new List<TalroDorDevice>();

        private TalroDorDeviceList profiles = new TalroDorDeviceList();

        private bool manualControl;

        /// <summary>
        /// The delegates are created once in the constructor, so the same instances are attached to
        /// every device.
        /// </summary>
        private DeviceAction handlerConnectRU;
        private DeviceAction handlerConnectCAD;
        private DeviceAction handlerConnectHRM;
        private DeviceAction handlerConnectHUB;
        private DeviceAction handlerDisConnectRU;
        private DeviceAction handlerDisConnectCAD;
        private DeviceAction handlerDisConnectHRM;
        private DeviceAction handlerDisConnectHUB;

        private DeviceAction handlerDataRU;
        public override event DeviceAction onDeviceConnected;
        public override event DeviceAction onDeviceCreated;
        #region Constructors

        public TalroDorDeviceManager()
        {
            handlerConnectRU = new DeviceAction(device_ResistanceUnitConnected);
            handlerConnectCAD = new DeviceAction(device_CadenceSensorConnected);
            handlerConnectHRM = new DeviceAction(device_HeartRateSensorConnected);
            handlerConnectHUB = new DeviceAction(device_HUBConnected);
            handlerDisConnectRU = new DeviceAction(device_ResistanceUnitDisconnected);
            handlerDisConnectHRM = new DeviceAction(device_HeartRateSensorDisconnected);
            handlerDisConnectCAD = new DeviceAction(device_CadenceSensorDisconnected);
            handlerDisConnectHUB = new DeviceAction(device_HUBDisconnected);
            handlerDataRU = new DeviceAction(device_ResistanceUnitDataReceive);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// FindingEnabled is stored inverted; while it is false, FindNewDevices returns at once.
        /// </summary>
        private bool findBlock;
        public bool FindingEnabled
        {
            get { return !findBlock; }
            set { findBlock = !value; }
        }
        /// <summary>
        /// Does nothing for a device this manager does not hold. A device still attached to an ANT
        /// stick first returns its raw device to the shared free pool, so the next FindNewDevices
        /// can reuse it.
        /// </summary>
        public void DisposeDevice(TalroDorDevice dev)
        {
            if (!devices.Contains(dev))
            {
                return;
            }
            if (dev.ANTStickConnected)
            {
                GlobalANT.freeAlocatedDevices.Add(dev._RawDevice);
            }
            dev.Dispose();
            devices.Remove(dev);
        }
        public override void FindNewDevices()
        {
            if (findBlock)
            {
                return;
            }
            // Sorting by DevicePosition keeps the profiles in device order before Joule profiles
            // are looked up and added.
            profiles.Sort(new TalroDorDeviceProfileSorter());
            TalroDorDevice d = null;
            // Candidate choice: a raw device from the free pool comes first. With no pooled device
            // and no devices yet, a device is built with a null raw device and added to the list
            // before Connect, so it takes index 0 and stays listed whether or not Connect
            // succeeds. Otherwise a default-constructed device is used.
            if (ANTDevice.GlobalANT.freeAlocatedDevices.Count > 0)
            {
                ANT_Managed_Library.ANT_Device rd = ANTDevice.GlobalANT.freeAlocatedDevices[0];
                ANTDevice.GlobalANT.freeAlocatedDevices.RemoveAt(0);

                d = new TalroDorDevice(rd);
            }
            else if (devices.Count == 0)
            {
                d = new TalroDorDevice((ANT_Managed_Library.ANT_Device)null);
                devices.Add(d);
            }
            else
            {
                d = new TalroDorDevice();
            }
            // Each pass handles one device that connected and then builds the next candidate. The
            // loop stops at the first candidate whose Connect returns false, and that candidate is
            // not added.
            while (d.Connect())
            {
                #region NEW DEVICE
                d.ResistanceUnitConnected += handlerConnectRU;
                d.CadenceSensorConnected += handlerConnectCAD;
                d.HeartRateSensorConnected += handlerConnectHRM;
                d.HubConnected += handlerConnectHUB;

                d.HeartRateEnabled = hrmEnabled;
                d.CadenceEnabled = cadEnabled;
                d.JouleEnabled = jouleEnabled;

                d.ResistanceUnitDisconnected += handlerDisConnectRU;
                d.CadenceSensorDisconnected += handlerDisConnectCAD;
                d.HeartRateSensorDisconnected += handlerDisConnectHRM;
                d.HubDisconnected += handlerDisConnectHUB;
                d.ResistanceUnitDataReceive += handlerDataRU;
                // The index-0 device may already be listed from before the loop.
                if (!devices.Contains(d))
                {
                    devices.Add(d);
                }
                d.SetExcludeFindList(this);

                TalroDorDeviceProfile jp = null;
                // Looks for the Joule profile tied to this device's index; with no match, a new
                // one is made and added.
                foreach (TalroDorDeviceProfile p in profiles)
                {
                    if (p.ProfileType == TalroDorDeviceProfileType.Joule && p.DevicePosition == devices.IndexOf(d))
                    {
                        jp = p;
                        break;
                    }
                }
                if (jp == null)
                {
                    jp = new TalroDorDeviceProfile();
                    jp.DevicePosition = devices.IndexOf(d);
                    jp.ProfileType = TalroDorDeviceProfileType.Joule;
                    // The radio ID is made from the clock: millisecond 250 on day 15 of month 6
                    // gives 22500, and modulo 65535 leaves 22500. The product is at most
                    // 999*31*12, so it fits an int, and the remainder fits a ushort.
                    int RadioID = (DateTime.Now.Millisecond * DateTime.Now.Day * DateTime.Now.Month);
                    RadioID = RadioID % ushort.MaxValue;

                    // A product that is a multiple of 65535, such as any product with millisecond
                    // 0, would give zero, so Day*Month, between 1 and 372, is used instead.
                    if (RadioID == 0)
                    {
                        RadioID = (DateTime.Now.Day * DateTime.Now.Month);
                    }

                    jp.RadioID = ushort.Parse(RadioID.ToString());

                    // Adding through Profiles raises ProfileAdded and subscribes the list to the
                    // profile's changes.
                    Profiles.Add(jp);
                }

                d.ConnectToJoule(jp);
                if (onDeviceCreated != null)
                {
                    onDeviceCreated(d);
                }
                // Builds the next candidate with the same pool-first rule used before the loop.
                if (ANTDevice.GlobalANT.freeAlocatedDevices.Count > 0)
                {
                    ANT_Managed_Library.ANT_Device rd = ANTDevice.GlobalANT.freeAlocatedDevices[0];
                    ANTDevice.GlobalANT.freeAlocatedDevices.RemoveAt(0);

                    d = new TalroDorDevice(rd);
                }
                else
                {
                    d = new TalroDorDevice();
                }
                #endregion
            }
        }

        public override void Dispose()
        {
            // Works like DisposeDevice for every device: stick-attached devices return their raw
            // devices to the free pool, and then the list is emptied.
            foreach (TalroDorDevice device in devices)
            {
                if (device.ANTStickConnected)
                {
                  GlobalANT.freeAlocatedDevices.Add(device._RawDevice);
                }
               device.Dispose();
            }
            devices.Clear();
        }

        #region Handle USB
        /// <summary>
        /// Outside manual control, any data from a resistance unit makes it disconnect.
        /// </summary>
        private void device_ResistanceUnitDataReceive(GeneralDevice dev)
        {
            TalroDorDevice d = (TalroDorDevice)dev;
            if (!manualControl)
            {
                d.DisconnectRU();
            }
        }

        /// <summary>
        /// The disconnect events are subscribed, but these handlers take no action.
        /// </summary>
        private void device_HUBDisconnected(GeneralDevice dev)
        {
        }

        private void device_HeartRateSensorDisconnected(GeneralDevice dev)
        {
        }

        private void device_CadenceSensorDisconnected(GeneralDevice dev)
        {
        }

        private void device_ResistanceUnitDisconnected(GeneralDevice dev)
        {
        }

        /// <summary>
        /// Finds the profile of profType whose RadioID equals the matching ID on the device:
        /// HeartRateID, HUBID, CadenceID, or DeviceID for every resistance unit type. The check at
        /// the top of the loop stops after the first match.
        /// </summary>
        private void ProfileConnect(TalroDorDeviceProfileType profType, TalroDorDevice d)
        {
            TalroDorDeviceProfile rp = null;
            foreach (TalroDorDeviceProfile p in profiles)
            {
                if (rp != null)
                {
                    break;
                }

                if (p.ProfileType == profType)
                {
                    switch (profType)
                    {
                        case TalroDorDeviceProfileType.HeartRate:
                            if (p.RadioID == d.HeartRateID)
                                rp = p;
                            break;
                        case TalroDorDeviceProfileType.HUB:
                            if (p.RadioID == d.HUBID)
                                rp = p;
                            break;
                        case TalroDorDeviceProfileType.Cadence:
                            if (p.RadioID == d.CadenceID)
                            {
                                rp = p;
                            }
                            break;
                        case TalroDorDeviceProfileType.RU_CRU:
                        case TalroDorDeviceProfileType.RU_PowerBeam:
                        case TalroDorDeviceProfileType.RU_KICKR:
                            if (p.RadioID == d.DeviceID)
                                rp = p;
                            break;
                    }
                }
            }

            // A known but inactive profile is activated, which raises onChange and so
            // ProfileChanged, and then ProfileActivated and onDeviceConnected fire. An already
            // active profile only gets the exclude-list refresh outside manual control.
            if (rp != null)
            {
                if (!rp.Active)
                {
                    rp.Active = true;
                    if (!manualControl)
                    {
                        d.SetExcludeFindList(this);
                    }
                    if (ProfileActivated != null)
                    {
                        ProfileActivated(rp);
                    }
                    if (onDeviceConnected != null)
                    {
                        onDeviceConnected(d);
                    }
                }
                else
                {
                    if (!manualControl)
                    {
                        d.SetExcludeFindList(this);
                    }
                }
            }
            else
            {
                // An unknown sensor gets a new active profile carrying its ID. An ID of 0 means
                // nothing is recorded, because the method returns before adding or saving.
                // Resistance units raise onDeviceConnected before the profile is stored, and
                // Cadence also copies ComboCadence. Active is set before the profile joins the
                // list, so that change raises no ProfileChanged.
                rp = new TalroDorDeviceProfile();

                rp.ProfileType = profType;
                rp.Active = true;

                switch (profType)
                {
                    case TalroDorDeviceProfileType.HUB:
                        rp.RadioID = d.HUBID;
                        if (d.HUBID == 0) return;
                        break;
                    case TalroDorDeviceProfileType.HeartRate:
                        rp.RadioID = d.HeartRateID;
                        if (d.HeartRateID == 0) return;
                        break;
                    case TalroDorDeviceProfileType.RU_CRU:
                    case TalroDorDeviceProfileType.RU_PowerBeam:
                    case TalroDorDeviceProfileType.RU_KICKR:
                        rp.RadioID = d.DeviceID;
                        if (d.DeviceID == 0) return;
                        if (onDeviceConnected != null)
                        {
                            onDeviceConnected(d);
                        }
                        break;
                    case TalroDorDeviceProfileType.Cadence:
                        rp.RadioID = d.CadenceID;
                        rp.ComboCadence = d.ComboCadence;
                        if (d.CadenceID == 0) return;
                        break;
                }
                // Adding raises ProfileAdded, and Save then writes all profiles to devices.xml.
                profiles.Add(rp);
                if (!manualControl)
                {
                    d.SetExcludeFindList(this);
                }
                Save();
            }
        }
        /// <summary>
        /// Outside manual control, each connect handler records the sensor through ProfileConnect
        /// and then disconnects it; under manual control the sensor stays connected.
        /// </summary>
        private void device_HeartRateSensorConnected(GeneralDevice dev)
        {
            TalroDorDevice d = (TalroDorDevice)dev;
            ProfileConnect(TalroDorDeviceProfileType.HeartRate, d);
            if (!manualControl)
            {
                d.DisconnectHeartRate();
            }
        }

        private void device_HUBConnected(GeneralDevice dev)
        {
            TalroDorDevice d = (TalroDorDevice)dev;
            ProfileConnect(TalroDorDeviceProfileType.HUB, d);
            if (!manualControl)
            {
                d.DisconnectHUB();
            }
        }
        private void device_CadenceSensorConnected(GeneralDevice dev)
        {
            TalroDorDevice d = (TalroDorDevice)dev;
            ProfileConnect(TalroDorDeviceProfileType.Cadence, d);
            if (!manualControl)
            {
                d.DisconnectCadence();
            }
        }

        private void device_ResistanceUnitConnected(GeneralDevice dev)
        {
            TalroDorDevice d = (TalroDorDevice)dev;
            // PowerBeam and KICKR get their own profile types, and any other resistance unit is
            // treated as RU_CRU.
            if (d.DeviceType == Device_Type.RENVEVIA_PowerBeam)
            {
                ProfileConnect(TalroDorDeviceProfileType.RU_PowerBeam, d);
            }
            else if (d.DeviceType == Device_Type.KICKR)
            {
                ProfileConnect(TalroDorDeviceProfileType.RU_KICKR, d);
            }
            else
            {
                ProfileConnect(TalroDorDeviceProfileType.RU_CRU, d);
            }
            if (!manualControl)
            {
                d.DisconnectRU();
            }
        }
        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// Each enable setter returns early when the value is unchanged; otherwise it stores the
        /// value and applies it to every current device.
        /// </summary>
        public bool JouleEnabled
        {
            get { return jouleEnabled; }
            set
            {
                if (jouleEnabled == value) return;
                jouleEnabled = value;
                foreach (TalroDorDevice dev in devices)
                {
                    dev.JouleEnabled = value;
                }
            }
        }
        public bool CadenceEnabled
        {
            get { return cadEnabled; }
            set
            {
                if (cadEnabled == value) return;
                cadEnabled = value;
                foreach (TalroDorDevice dev in devices)
                {
                    dev.CadenceEnabled = value;
                }
            }
        }

        public bool HeartRateEnabled
        {
            get { return hrmEnabled; }
            set
            {
                if (hrmEnabled == value) return;

                hrmEnabled = value;
                foreach (TalroDorDevice dev in devices)
                {
                    dev.HeartRateEnabled = value;
                }
            }
        }

        /// <summary>
        /// Devices are not written to the XML; only Profiles and the plain settings are.
        /// </summary>
        [XmlIgnore]
        public List<TalroDorDevice> Devices
        {
            get { return devices; }
        }

        #region Override
        public override GeneralDevice[] GetDevices()
        {
            return devices.ToArray();
        }
        #endregion
        /// <summary>
        /// Not serialized, so a loaded manager starts with manual control off.
        /// </summary>
        [XmlIgnore]
        public bool ManualControl
        {
            get { return manualControl; }
            set
            {
                if (manualControl == value) return;
                manualControl = value;
                // Turning manual control on clears each device's exclude list. Turning it off
                // drops each device's RU, HRM and Cadence profiles and sets the exclude list to
                // this manager again.
                if (manualControl)
                {
                    foreach (TalroDorDevice dev in devices)
                    {
                        dev.SetExcludeFindList(null);
                    }
                }
                else
                {
                    foreach (TalroDorDevice dev in devices)
                    {
                        dev.RUProfile = null;
                        dev.HRMProfile = null;
                        dev.CadenceProfile = null;
                        dev.SetExcludeFindList(this);
                    }
                }
            }
        }

        /// <summary>
        /// Serialized as an array; XmlSerializer fills a getter-only collection property by adding
        /// items to the existing instance.
        /// </summary>
        [XmlArray]
        public TalroDorDeviceList Profiles
        {
            get { return profiles; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Disposes all devices, returning the raw devices of stick-attached ones to the pool.
        /// </summary>
        public override void Clean()
        {
            
            Dispose();
        }
        /// <summary>
        /// Serializes the whole manager, including Profiles and public read-write settings such as
        /// the enable flags, while XmlIgnore members are left out. Any error is reported through
        /// Program.ProgramError and gives null.
        /// </summary>
        public string SaveToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                using (StringWriter sw = new StringWriter(sb))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(TalroDorDeviceManager));
                    xs.Serialize(sw, this);
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
                return null;
            }
        }
        /// <summary>
        /// A null from SaveToString means serialization failed, so false is returned without
        /// touching the file. FileMode.Create overwrites an existing file, and any error is
        /// reported and gives false.
        /// </summary>
        public bool SaveToFile(FileInfo file)
        {
            try
            {
                string data = SaveToString();
                if (data == null)
                    return false;

                using (FileStream fs = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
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

        /// <summary>
        /// Hides the base Save, so a call through a DeviceManager reference reaches the base method
        /// instead; the target is devices.xml in the data path.
        /// </summary>
        public new bool Save()
        {
            return SaveToFile(new FileInfo(Data.Utils.GetDataPath() + "devices.xml"));
        }

        /// <summary>
        /// Returns null on any error, including malformed XML, without reporting it.
        /// </summary>
        public static TalroDorDeviceManager LoadFromString(string str)
        {
            try
            {
                using (StringReader sr = new StringReader(str))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(TalroDorDeviceManager));
                    object o = xs.Deserialize(sr);
                    return o as TalroDorDeviceManager;
                }
            }
            catch
            {
                return null;
            }
        }//Načítá devide form XML

        /// <summary>
        /// A missing file gives null, the same result as a failed parse, so callers cannot tell the
        /// two apart.
        /// </summary>
        public static TalroDorDeviceManager LoadFromFile(FileInfo file)
        {
            if (!file.Exists)
            {
                return null;
            }
            return LoadFromString(File.ReadAllText(file.FullName));
        }
        #endregion
    }
}
