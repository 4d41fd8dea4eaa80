/*
 * Adds to the rider profile a race status that is written to XML and a rank that XmlIgnore keeps
 * out of the serialized form.
 */
using System.Xml.Serialization;

namespace Data.NetTraining.NetProfileRide {
    public class NetProfileRaceRider : NetProfileRider {
        private NetProfileRaceRiderStatus status;
        private int rank;

        [XmlIgnore]
        public int Rank { get { return rank; } set { rank = value; } }

        [XmlElement]
        public NetProfileRaceRiderStatus Status { get { return status; } set { status = value; } }

        public NetProfileRaceRider() : base() { }
    }
}
