/*
 * Holds one numeric sample of a training record, serialized as element sval with attributes ord
 * and val, and raises onChange when the value is set.
 */
using System;
using Data.Track;
using System.Xml.Serialization;
using Data.Record;
using Data;

namespace Data.Record
{
    [XmlType("sval")]
    public class TrainingRecordSampleValue
    {
        public delegate void TrainingRecordSampleValueAction(TrainingRecordSampleValue val);

        public event TrainingRecordSampleValueAction onChange;
        private int order;

        [XmlAttribute("ord")]
        public int SampleOrder
        {
            get { return order; }
            set
            {
                // Only the serializer may assign the order, while
                // TrainingRecord.SerializationActive is true; any other write throws.
                if (!TrainingRecord.SerializationActive)
                    throw new ApplicationException("This property can set only serializer. SampleOrder is given by index in manager collection.");
                order = value;
            }
        }

        private double recValue = double.NaN;
        [XmlAttribute("val")]
        public double RecordValue
        {
            get { return recValue; }
            set
            {
                recValue = value;
                // Fires after the field is stored, so listeners read the new value. The
                // constructor that takes a value sets the field directly and fires nothing.
                if (onChange != null) onChange(this);
            }
        }

        public TrainingRecordSampleValue()
        {

        }

        public TrainingRecordSampleValue(double recVal)
        {
            recValue = recVal;
        }
    }
}
