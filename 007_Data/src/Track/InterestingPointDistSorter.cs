/*
 * Compares two InterestingPoint values by Distance alone, giving ascending Distance order when
 * passed to a sort.
 */
using System;
using System.Collections.Generic;

namespace Data.Track {
  public class InterestingPointDistSorter: IComparer<InterestingPoint> {
    public int Compare(InterestingPoint a, InterestingPoint b) {
      return a.Distance.CompareTo(b.Distance);
    }
  }
}
