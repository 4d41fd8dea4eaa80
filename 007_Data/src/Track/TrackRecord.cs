/*
 * Defines plain data classes for XmlSerializer. The first is a track result holding averages,
 * energy, device and user details, and a list of splits; the second is a key holding a list of
 * altitude points. Each value is a public property over a private field, and attributes choose
 * whether it is written as an XML element, an XML attribute, or not at all.
 */
using System;
using System.Collections.Generic;
using Data.Record;
using System.Xml.Serialization;
using System.Xml;

namespace Data.Track
{
    /// <summary>
    /// Vysledek, muze obsahovat casove posuny jednotlivych trenik
    /// 
    /// </summary>
    public class trackRecord
    {
        /// <summary>
        /// Starts at zero and reaches the XML only through LenghtSec.
        /// </summary>
        private TimeSpan lenght = TimeSpan.Zero;
        /// <summary>
        /// Stays DateTime.MinValue until set, and is written that way if never set.
        /// </summary>
        private DateTime date = DateTime.MinValue;
        private string userNick;
        private int userCountry;
        private float speedAvg;
        private float watAvg;
        private float watKgAvg;
        private int kiloJoules;
        private bool record;
        private int calcVersion;
        private string deviceName;
        /// <summary>
        /// Starts at -1 rather than 0, and is always written as an attribute.
        /// </summary>
        private int phaseID=-1;


        private List<TrackRecordSplit> splits = new List<TrackRecordSplit>();

        [XmlElement]
        public int CalcVersion
        {
            get { return calcVersion; }
            set { calcVersion = value; }
        }

        [XmlElement]
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }

        [XmlAttribute]
        public int PhaseID
        {
            get { return phaseID; }
            set { phaseID = value;  }
        }


        [XmlAttribute]
        public bool Record
        {
            get { return record; }
            set { record = value; }
        }

        [XmlElement]
        public int KiloJoules
        {
            get { return kiloJoules; }
            set { kiloJoules = value; }
        }

        [XmlElement]
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// XmlIgnore keeps the TimeSpan itself out of the XML; the same value travels as seconds in
        /// LenghtSec.
        /// </summary>
        [XmlIgnore]
        public TimeSpan Lenght
        {
            get { return lenght; }
            set { lenght = value; }
        }

        /// <summary>
        /// Converts in both directions: a length of 1 min 30 s is written as 90, and reading 90
        /// sets it back to 1 min 30 s.
        /// </summary>
        [XmlAttribute]
        public double LenghtSec
        {
            get
            {
                return lenght.TotalSeconds;
            }
            set
            {
                lenght = TimeSpan.FromSeconds(value);

            }
        }

        [XmlElement]
        public float AverageWatKG
        {
            get { return watKgAvg; }
            set { watKgAvg = value; }
        }

        [XmlElement]
        public float AverageWat
        {
            get
            {
                return watAvg;
            }
            set
            {
                watAvg = value;
            }
        }

        [XmlElement]
        public float AverageSpeed
        {
            get { return speedAvg; }
            set { speedAvg = value; }
        }

       [XmlElement]
        public int UserCountry
        {
            get { return userCountry; }
            set { userCountry = value; }
        }
        
        [XmlElement]
       public string UserNick
       {
           get { return userNick; }
           set { userNick = value; }
       }

        /// <summary>
        /// Get-only: XmlSerializer adds the splits it reads to the list created by the field
        /// initializer.
        /// </summary>
        [XmlArray]
        public List<TrackRecordSplit> Splits
        {
            get { return splits;  }
        }

    }
    public class TrackKey
    {
        private List<AltitudePoint> pnts;

        /// <summary>
        /// Stores the given list itself, not a copy, so later changes to that list show through
        /// CalcPoint.
        /// </summary>
        public TrackKey(List<AltitudePoint> pnts)
        {
            this.pnts = pnts;
        }

        /**
         * Musi byt pro Xml Serializata       
         * 
         */
        public TrackKey() { pnts = new List<AltitudePoint>(); }
        
        /// <summary>
        /// XmlSerializer reads into this get-only list, which is why the parameterless constructor
        /// must create it.
        /// </summary>
        [XmlArray]
        public List<AltitudePoint> CalcPoint
        {
            get { return pnts; }
        }
    }
}
