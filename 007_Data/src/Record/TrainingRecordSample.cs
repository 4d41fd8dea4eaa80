/*
 * Holds one series of training samples for a single recorded attribute, along with its sampling
 * interval. The values themselves live in a TrainingRecordSampleValuesManager created in the
 * constructor. Adding, changing or removing a value is forwarded as onValuesChange. Setting the
 * attribute or the interval through its property raises onChange. UpdateIndexes renumbers the
 * values after the collection has been edited.
 */
using System;
using System.Xml.Serialization;
using System.Xml;


namespace Data.Record
{
    public class TrainingRecordSample
    {
        [XmlAttribute("atr")]
        public RecordAtributeType RecordAtribute
        {
            get { return atribute; }
            set
            {
                atribute = value;
                if (onChange != null) onChange(this);
            }
        }

        /// <summary>
        /// Numeric view of the same field used for the "atr" attribute; setting it changes the
        /// attribute without raising onChange.
        /// </summary>
        [XmlAttribute("atrID")]
        public int RecordAtributeID
        {
            get { return (int)atribute; }
            set { atribute = (RecordAtributeType)value; }
        }

        [XmlElement("interval")]
        public int SamplingInterval
        {
            get { return samplingInterval; }
            set
            {
                // An interval of 0 falls back to 1000, and a negative value is stored as its
                // absolute value; for example, -500 becomes 500.
                if (value == 0)
                    samplingInterval = 1000;
                else samplingInterval = Math.Abs(value);


                if (onChange != null) onChange(this);
            }
        }


        /// <summary>
        /// Has only a getter, so the manager built in the constructor is the same object for the
        /// whole life of the sample.
        /// </summary>
        [XmlArray("vals")]
        public TrainingRecordSampleValuesManager Values
        {
            
            get { return manager; }
        }


        public delegate void TrainingRecordSampleAction(TrainingRecordSample s);
        public event TrainingRecordSampleAction onChange;
        public event TrainingRecordSampleAction onValuesChange;



        int samplingInterval = 1000;
        RecordAtributeType atribute = RecordAtributeType.HeartRate;

        #region - Constructors -
        TrainingRecordSampleValuesManager manager;

        public TrainingRecordSample()
        {
            // The manager and its three subscriptions must be set up before use, because Values
            // and UpdateIndexes both dereference it.
            manager = new TrainingRecordSampleValuesManager();
            manager.onValueAdded += new TrainingRecordSampleValue.TrainingRecordSampleValueAction(manager_onValueAction);
            manager.onValueChanged += new TrainingRecordSampleValue.TrainingRecordSampleValueAction(manager_onValueAction);
            manager.onValueRemoved += new TrainingRecordSampleValue.TrainingRecordSampleValueAction(manager_onValueAction);
        }

        public TrainingRecordSample(RecordAtributeType atr)
            : this()
        {
            // Writes the field directly, so building a sample with an attribute raises no
            // onChange.
            this.atribute = atr;
        }
        /// <summary>
        /// One handler serves add, change and remove alike, so subscribers learn only that the
        /// values changed, not how.
        /// </summary>
        void manager_onValueAction(TrainingRecordSampleValue val)
        {
            if (onValuesChange != null) onValuesChange(this);
        }
        #endregion


        /// <summary>
        /// Gives each value a 1-based SampleOrder that matches its current position, so the first
        /// value gets 1.
        /// </summary>
        internal void UpdateIndexes()
        {
            for (int i = 0; i < manager.Count; i++)
            {
                manager[i].SampleOrder = i + 1;
            }
        }
    }
}
