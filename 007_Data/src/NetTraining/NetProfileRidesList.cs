using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using Data.NetTraining.NetProfileRide;

namespace Data.NetTraining
{
    /// <summary>
    /// List of all rides downloaded from web profile
    /// </summary>
    public class NetProfileRidesList
    {
        /// <summary>
        /// Time of create of this zip
        /// </summary>
        [XmlElementAttribute]
        public DateTime TimeOfCreate
        {
            get { return tmCreate; }
            set { tmCreate = value; }
        }

        /// <summary>
        /// Stays at DateTime.MinValue until a value is set or read back from the XML element.
        /// </summary>
        private DateTime tmCreate = DateTime.MinValue;

        /// <summary>
        /// Time of create of this zip
        /// </summary>
        [XmlIgnore]
        public DateTime TimeOfCreateLocalTimeStamp
        {
            get { return tmCreateLocal; }
            set { tmCreateLocal = value; }
        }

        /// <summary>
        /// Marked XmlIgnore, so it is never written or read by the serializer and always comes back
        /// as DateTime.MinValue after LoadFromString.
        /// </summary>
        private DateTime tmCreateLocal = DateTime.MinValue;

        /// <summary>
        /// Returns true if ride list contains training with trnID
        /// </summary>
        /// <param name="trnID"></param>
        /// <returns></returns>
        public bool ContainsTraining(int trnID)
        {
            // Linear scan; only rides that are NetProfileTraining are matched, so a race with the
            // same ID never counts.
            foreach (NetProfileRide.NetProfileRide ride in rides)
            {
                NetProfileRide.NetProfileTraining t = ride as NetProfileRide.NetProfileTraining;
                if (t != null && t.ID == trnID)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// Returns true if ride list contains race with raceID
        /// </summary>
        /// <param name="raceID"></param>
        /// <returns></returns>
        public bool ContainsRace(int raceID)
        {
            foreach (NetProfileRide.NetProfileRide ride in rides)
            {
                // Only NetProfileRace entries match here; a training sharing the same number is
                // ignored.
                NetProfileRide.NetProfileRace r = ride as NetProfileRide.NetProfileRace;
                if (r != null && r.ID == raceID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Rides list
        /// </summary>
        [XmlArray()]
        public List<NetProfileRide.NetProfileRide> Rides
        {
            // There is no setter, so XmlSerializer fills this list by calling Add on the instance
            // created by the field initializer.
            get { return rides; }
        }

        private List<NetProfileRide.NetProfileRide> rides = new List<NetProfileRide.NetProfileRide>();

        /// <summary>
        /// Load Net Profiler from string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static NetProfileRidesList LoadFromString(string str)
        {
            // Any parse failure, including a null or malformed string, is swallowed and reported
            // only as a null return, unlike SaveToString which reports the error.
            try
            {
                using (StringReader sr = new StringReader(str))
                {
                    XmlSerializer sl = new XmlSerializer(typeof(NetProfileRidesList));
                    object obj = sl.Deserialize(sr);
                    NetProfileRidesList ret = obj as NetProfileRidesList;
                    return ret;
                }
            }
            catch
            {                
                return null;
            }
        }
        /// <summary>
        /// Save this profile to string
        /// </summary>
        /// <returns></returns>
        public string SaveToString()
        {
            // The writer targets this builder, so the text is complete only after the using block
            // has flushed and disposed the writer.
            StringBuilder builder = new StringBuilder();
            try
            {
                using (StringWriter sr = new StringWriter(builder))
                {
                    XmlSerializer sl = new XmlSerializer(typeof(NetProfileRidesList));
                    sl.Serialize(sr, this);
                }
                return builder.ToString();
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
                return null;
            }
        }
    }
}
