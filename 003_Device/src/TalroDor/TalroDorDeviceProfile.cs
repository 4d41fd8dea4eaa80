/*
 * Stores the persistent settings of one radio device profile, such as its radio ID, type, device
 * position, hub and calibration values, and serializes them as XML elements. The setters of
 * CalibrationFunction, Active, RadioID, ProfileName and OutDoorHub raise onChange, which a
 * TalroDorDeviceList re-raises as ProfileChanged, while the other setters stay silent. ToString
 * builds a display name from resources when no name is set.
 */
using Device.ANTDevice;
using Data;
using System.Xml.Serialization;
namespace Device.TalroDor
{
    /// <summary>
    /// Profil sdruzujici v logickem celku radiove komunikujici zarizeni
    /// </summary>
    public class TalroDorDeviceProfile
    {
        private string name;
        private ushort radioID;
        /// <summary>
        /// Defaults for profiles created in code: calibration 10, with outdoor hub and auto
        /// calibration on.
        /// </summary>
        private double calibrationFunction = 10;
        private TalroDorDeviceProfileType profileType;
        private bool active;
        private int devPosition;
        private bool outdoorHub = true;
        private bool bAutoCalibration = true;
        private ushort hubID;
        private bool wizzarded;
        public event TalroDorDeviceProfileAction onChange;
        /// <summary>
        /// Not serialized; only the ProfileType setter reads it.
        /// </summary>
        DeviceManager manager;
        bool comboCad;
        int ManualOffset = 0;
        int LowEndFunction;
        [XmlElement]
        public int LowEndFuctionIndex
        {
            get { return LowEndFunction; }
            set { LowEndFunction = value; }
        }
        [XmlElement]
        public bool ComboCadence
        {
            get { return comboCad; }
            set { comboCad = value; }
        }
        [XmlIgnore]
        public DeviceManager Manager
        {
            get { return manager; }
            set { manager = value; }
        }
        [XmlElement]
        public double CalibrationFunction
        {
            get { return calibrationFunction; }
            set
            {
                calibrationFunction = value;
                if (onChange != null)
                {
                    onChange(this);
                }
            }
        }

        [XmlElement]
        public bool Wizzarded
        {
            get { return wizzarded; }
            set { wizzarded = value; }
        }
        [XmlElement]
        public int ManhualOffset
        {
            get { return ManualOffset; }
            set { ManualOffset = value; }
        }

        [XmlElement]
        public bool AutoCalibration
        {
            get { return bAutoCalibration; }
            set { bAutoCalibration = value; }
        }

        [XmlElement]
        public int DevicePosition
        {
            get { return devPosition; }
            set { devPosition = value; }
        }
        [XmlElement]
        public ushort HubID
        {
            get { return hubID; }
            set { hubID = value; }
        }

        /// <summary>
        /// Not serialized, so loaded profiles start inactive, and ProfileConnect can then activate
        /// them and raise its events.
        /// </summary>
        [XmlIgnore]
        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
                if (onChange != null)
                {
                    onChange(this);
                }
            }
        }

        [XmlElement]
        public TalroDorDeviceProfileType ProfileType
        {
            get { return profileType; }
            // Changing the type saves through the manager only when the manager is an
            // AntDevicesManager; with no manager, or another kind, nothing is saved.
            set
            {
                profileType = value;
                if (manager != null)
                {
                    AntDevicesManager adm = manager as AntDevicesManager;
                    if (adm != null)
                    {
                        adm.Save();
                    }
                }
            }
        }

        public override string ToString()
        {
            // An explicit name wins. Otherwise the resource format for the type is filled with the
            // radio ID, and Joule names also take the position plus one, so position 0 shows as 1.
            // Types without a case, such as HUB, give null.
            if (string.IsNullOrEmpty(name))
            {
                switch (profileType)
                {
                    case TalroDorDeviceProfileType.RU_PowerBeam:
                        return string.Format(Resource.DefaultNamePowerBeam, radioID);
                    case TalroDorDeviceProfileType.RU_CRU:
                        return string.Format(Resource.DefaultNameIC, radioID);
                    case TalroDorDeviceProfileType.HeartRate:
                        return string.Format(Resource.DefaultNameHRM, radioID);
                    case TalroDorDeviceProfileType.Cadence:
                        return string.Format(Resource.DefaultNameCad, radioID);
                    case TalroDorDeviceProfileType.Joule:
                        return string.Format(Resource.DefaultJouleName, devPosition + 1, radioID);
                    case TalroDorDeviceProfileType.PowerTap:
                        return string.Format(Resource.DefaultNamePowerTap, radioID);
                    case TalroDorDeviceProfileType.SRM:
                        return string.Format(Resource.DefaultNameSRM, radioID);
                    case TalroDorDeviceProfileType.LowEndTrainer:
                        return string.Format(Resource.DefaultNameLowEnd, radioID);
                    case TalroDorDeviceProfileType.RU_KICKR:
                        return string.Format(Resource.DefaultNameKICKR, radioID);
                    default:
                        return null;
                }
            }
            return name;
        }
        [XmlElement]
        public ushort RadioID
        {
            get { return radioID; }
            set
            {
                radioID = value;
                if (onChange != null)
                {
                    onChange(this);
                }
            }
        }

        [XmlElement]
        public string ProfileName
        {
            get { return name; }
            set
            {
                name = value;
                if (onChange != null)
                {
                    onChange(this);
                }
            }
        }

        [XmlElement]
        public bool OutDoorHub
        {
            get { return outdoorHub; }
            set
            {
                outdoorHub = value;
                if (onChange != null)
                {
                    onChange(this);
                }
            }
        }
    }
}
