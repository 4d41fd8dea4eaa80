/*
 * Describes a named slice of a training record by start and end time and by start and end
 * distance. Negative times are clamped to zero. Length and duration are computed from the
 * endpoints and are not serialized.
 */
using System.Xml.Serialization;

namespace Data.Record
{
    public class TrainingRecordSection
    {

        string name;
        double startTime;
        double endTime;
        double distS;
        double distE;


        /// <summary>
        /// Neither this nor TimeLength checks that the end is at or after the start, so a section
        /// whose endpoints are reversed yields a negative result.
        /// </summary>
        [XmlIgnore]
        public double Distance
        {
            get { return distE - distS; }
        }
        [XmlAttribute]
        public double DistanceStart
        {
            get { return distS; }
            set { distS = value; }
        }
        [XmlAttribute]
        public double DistanceEnd
        {
            get { return distE; }
            set { distE = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [XmlAttribute]
        public double Start
        {
            get { return startTime; }
            set
            {
                // A negative value is stored as 0; for example, Start = -3 stores 0.
                if (value < 0) startTime = 0;
                else startTime = value;
            }
        }

        [XmlAttribute]
        public double End
        {
            get { return endTime; }
            set
            {
                if (value < 0) endTime = 0;
                else endTime = value;
            }
        }

        [XmlIgnore]
        public double TimeLength
        {
            get { return endTime - startTime; }
        }


    }
}
