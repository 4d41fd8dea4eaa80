/*
 * Orders training record sections ascending by Start, using Start's own CompareTo, for sorting
 * methods that take an IComparer.
 */
using System;
using System.Collections.Generic;

namespace Data.Record {
    public class TrainingRecordSectionSorter : IComparer<TrainingRecordSection> {

        #region IComparer<TrainingRecordSection> Members

        public int Compare(TrainingRecordSection a, TrainingRecordSection b) {
            return a.Start.CompareTo(b.Start);
        }

        #endregion
    }
}
