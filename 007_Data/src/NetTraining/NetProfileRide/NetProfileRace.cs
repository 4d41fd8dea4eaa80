/*
 * Extends the ride profile with race settings that XML serialization writes out: a device filter,
 * a flag and lead time in seconds for closing registration, and a race status. RegistrationEnd is
 * not serialized; it is computed from the inherited startTime, so only the seconds persist.
 */
using System;
using System.Xml.Serialization;

namespace Data.NetTraining.NetProfileRide {
    public class NetProfileRace : NetProfileRide {

        public const int NET_RACE_DEVICE_CONTROLLED = 1;
        public const int NET_RACE_DEVICE_POWER_TO_SPEED = 2;
        public const int NET_RACE_DEVICE_SPEED_TO_POWER = 4;


        private bool registrationClosing = false;
        private int registrationClosingLimit;
        private int devicefilter;
        private NetProfileRaceStatus status;

        public NetProfileRace() : base() { }



        [XmlElement]
        public int DeviceFilter {
            get { return devicefilter; }
            set { devicefilter = value; }
        }

        [XmlElement]
        public bool RegistrationEndEnabled {
            get { return registrationClosing; }
            set { registrationClosing = value; }
        }

        [XmlElement]
        public int RegistrationEndLimit {
            get { return registrationClosingLimit; }
            set { registrationClosingLimit = value; }
        }

        [XmlIgnore]
        public DateTime RegistrationEnd {
            // Counts back from startTime: a start at 10:00:00 with a limit of 600 gives 09:50:00.
            get { return startTime.AddSeconds(registrationClosingLimit * -1); }
            // Stores whole seconds before startTime, truncating fractions, so startTime must be
            // set first.
            set { registrationClosingLimit = (int)(startTime.Subtract(value).TotalSeconds); }
        }

        [XmlElement]
        public NetProfileRaceStatus Status {
            get {
                return status; 
            }
            set { status = value; }
        }
    }
}
