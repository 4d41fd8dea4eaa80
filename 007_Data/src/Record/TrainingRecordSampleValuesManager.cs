/*
 * Keeps a list of training record sample values with a running maximum, minimum, sum and count, so
 * the statistics read without rescanning. Adding and inserting update the totals step by step and
 * hook one shared handler to each value's onChange; a change rescans the whole list. Removal
 * either corrects the totals at once or, with KeepConsistneciOnRemove false, only marks them stale
 * until MakeConsistentControl rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Data.Record {
    public class TrainingRecordSampleValuesManager : List<TrainingRecordSampleValue> {
        /// <summary>
        /// Totals of the values folded into the statistics; cnt is kept apart from Count and drives
        /// Average and the NaN checks.
        /// </summary>
        private double sum;
        private int cnt;
        private bool keepconsist = true;
        private bool consistent = true;
        private double max = double.MinValue;
        private double min = double.MaxValue;

        /// <summary>
        /// One delegate instance, so the same handler that is added to each value can later be
        /// removed with -=.
        /// </summary>
        private TrainingRecordSampleValue.TrainingRecordSampleValueAction changeHandler;


        public event TrainingRecordSampleValue.TrainingRecordSampleValueAction onValueAdded;
        public event TrainingRecordSampleValue.TrainingRecordSampleValueAction onValueRemoved;
        public event TrainingRecordSampleValue.TrainingRecordSampleValueAction onValueChanged;


        [XmlIgnore]
        public bool KeepConsistneciOnRemove { get { return keepconsist; } set { keepconsist = value; } }

        [XmlIgnore]
        public bool IsConsistent { get { return consistent; } }

        /// <summary>
        /// All three statistics give NaN while cnt is 0, hiding the starting extremes of max and
        /// min.
        /// </summary>
        [XmlIgnore]
        public double Maximum { get { if (cnt == 0) return double.NaN; return max; } }
        [XmlIgnore]
        public double Minimum { get { if (cnt == 0) return double.NaN; return min; } }
        [XmlIgnore]
        public double Average { get { if (cnt == 0) return double.NaN; return sum / cnt; } }

        public TrainingRecordSampleValuesManager() {
            changeHandler = new TrainingRecordSampleValue.TrainingRecordSampleValueAction(val_onChange);
        }


        /// <summary>
        /// NaN and infinity become 0 here, while Insert and InsertRange throw on them.
        /// </summary>
        public new void Add(TrainingRecordSampleValue val) {
            if (double.IsNaN(val.RecordValue))
                val.RecordValue = 0;
            if (double.IsInfinity(val.RecordValue))
                val.RecordValue = 0;
            
            // Values below -99000 are stored as 0 and counted, pulling Average toward zero, but
            // leave max and min alone, get no change handler and raise no onValueAdded.
            if(val.RecordValue < -99000){
                val.RecordValue = 0;
                base.Add(val);
                cnt++;
                return;
            }
            
            base.Add(val);
            if (val.RecordValue > max)
                max = val.RecordValue;
            if (val.RecordValue < min)
                min = val.RecordValue;
            sum += val.RecordValue;
            cnt++;
            val.onChange += changeHandler;
            if (onValueAdded != null) onValueAdded(val);
        }

        /// <summary>
        /// Rebuilds max, min, sum and cnt from every item instead of adjusting by the difference.
        /// The NaN and infinity checks run before the reset, so a throw leaves the old statistics
        /// in place.
        /// </summary>
        private void val_onChange(TrainingRecordSampleValue val) {
            if (double.IsNaN(val.RecordValue))
                throw new ApplicationException("Incorrect value of record sample value !!! (infinity or NaN)");
            if (double.IsInfinity(val.RecordValue))
                throw new ApplicationException("Incorrect value of record sample value !!! (infinity or NaN)");

            max = double.MinValue;
            min = double.MaxValue;
            sum = 0;
            cnt = Count;
            foreach (TrainingRecordSampleValue t in this) {
                if (t.RecordValue > max)
                    max = t.RecordValue;
                if (t.RecordValue < min)
                    min = t.RecordValue;
                sum += t.RecordValue;
            }

            if (onValueChanged != null)
                onValueChanged(val);
        }

        public new void Insert(int index,TrainingRecordSampleValue val) {
            if (double.IsNaN(val.RecordValue))
                throw new ApplicationException("Incorrect value of record sample value !!! (infinity or NaN)");
            if (double.IsInfinity(val.RecordValue))
                throw new ApplicationException("Incorrect value of record sample value !!! (infinity or NaN)");
            base.Insert(index,val);
            if (val.RecordValue > max)
                max = val.RecordValue;
            if (val.RecordValue < min)
                min = val.RecordValue;
            sum += val.RecordValue;
            cnt++;
            val.onChange += changeHandler;
            if (onValueAdded != null) onValueAdded(val);
        }

        /// <summary>
        /// Checks the whole batch first, so one NaN, infinite or already-present item throws with
        /// the list unchanged; values is enumerated twice, so it must yield the same items both
        /// times.
        /// </summary>
        public new void InsertRange(int index, IEnumerable<TrainingRecordSampleValue> values) {
            foreach (TrainingRecordSampleValue v in values) {
                if (double.IsNaN(v.RecordValue))
                    throw new ApplicationException("Incorrect value of record sample value !!! (infinity or NaN)");
                if (double.IsInfinity(v.RecordValue))
                    throw new ApplicationException("Incorrect value of record sample value !!! (infinity or NaN)");
                if (Contains(v))
                    throw new ApplicationException("Record sample value in inserted collection is already in manager.");
            }

            base.InsertRange(index,values);
            foreach (TrainingRecordSampleValue val in values) {
                if (val.RecordValue > max)
                    max = val.RecordValue;
                if (val.RecordValue < min)
                    min = val.RecordValue;
                sum += val.RecordValue;
                cnt++;
                val.onChange += changeHandler;
                if (onValueAdded != null) onValueAdded(val);
            }
        }

        /// <summary>
        /// Acts only after a Remove marked the statistics stale; it seeds max and min from the
        /// first item, and an empty list gets the starting extremes back so the properties give
        /// NaN.
        /// </summary>
        public void MakeConsistentControl() {
            if (!consistent) {
                sum = 0;
                cnt = 0;
                if (Count > 0) {
                    max = min = base[0].RecordValue;
                    foreach (TrainingRecordSampleValue t in this) {
                        if (t.RecordValue > max)
                            max = t.RecordValue;
                        if (t.RecordValue < min)
                            min = t.RecordValue;
                        cnt++;
                        sum += t.RecordValue;
                    }
                } else {
                    max = double.MinValue;
                    min = double.MaxValue;
                }
                consistent = true;
            }
        }

        /// <summary>
        /// When consistency is kept, a rescan runs only if the removed value was the max or min:
        /// for 3, 7, 5, removing 7 rescans to max 5 and min 3, while removing 5 just takes sum from
        /// 15 to 10 and cnt to 2. Otherwise consistent becomes false and onValueRemoved is not
        /// raised.
        /// </summary>
        public new bool Remove(TrainingRecordSampleValue val) {
            if (!this.Contains(val))
                return false;
            base.Remove(val);
            if (keepconsist) {
                if (val.RecordValue == max || val.RecordValue == min) {
                    if (Count > 0) {
                        max = min = base[0].RecordValue;
                        foreach (TrainingRecordSampleValue t in this) {
                            if (t.RecordValue > max)
                                max = t.RecordValue;
                            if (t.RecordValue < min)
                                min = t.RecordValue;
                        }
                    } else {
                        max = double.MinValue;
                        min = double.MaxValue;
                    }
                }
                sum -= val.RecordValue;
                cnt--;
            } else {
                consistent = false;
            }
            val.onChange -= changeHandler;
            if (onValueRemoved != null && keepconsist)
                onValueRemoved(val);
            return true;
        }

        public new void RemoveAt(int index) {
            // An index at or past Count is ignored; a negative one reaches the indexer, which
            // throws.
            if (Count > index) {
                Remove(base[index]);
            }
        }

        public new void RemoveRange(int index, int count) {
            // Each removal shifts later items down, so index 2 with count 3 removes the items
            // first at 2, 3 and 4.
            for (int a = 0; a < count; a++)
                RemoveAt(index);
        }

        public new void Clear() {
            // The copy lets each former value be unhooked and reported through onValueRemoved
            // after the list and totals are reset.
            TrainingRecordSampleValue[] values = new TrainingRecordSampleValue[Count];
            CopyTo(values,0);
            base.Clear();
            max = double.MinValue;
            min = double.MaxValue;
            cnt = 0;
            sum = 0;
            foreach (TrainingRecordSampleValue val in values) {
                val.onChange -= changeHandler;
                if (onValueRemoved != null)
                    onValueRemoved(val);
            }
        }
    }
}
