/*
 * Defines two plain data types: a result holding a success flag and a new float value, and a pause
 * entry that XML serialization writes as a RidePause element with index and duration attributes.
 */
using System.Net.Json;
using System.Xml;
using System.Xml.Serialization;

namespace Data.Record
{
    public class TrainingFtpResult
    {
        public bool sucess { get; set; }
        public float newvalue { get; set; }
    }

    [XmlType("RidePause")]
    public class TrainingRecordPause
    {
        private int recordIndex = 0;
        private int duration = 0;
        /// <summary>
        /// Both properties are attributes, so a pause serializes with no child elements.
        /// </summary>
        [XmlAttribute("index")]
        public int PauseRecordIndex
        {
            get { return recordIndex; }
            set { recordIndex = value; }
        }
        [XmlAttribute("duration")]
        public int Duration
        {
            get { return duration; }
            set { duration = value; }
        }
    }
}
