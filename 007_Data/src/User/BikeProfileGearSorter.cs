/*
 * Orders Gear instances by ascending Ratio for sorting.
 */
using System;
using System.Collections.Generic;

namespace Data.User
{
    public class BikeProfileGearSorter : IComparer<Gear>
    {

        public int Compare(Gear a, Gear b)
        {
            return a.Ratio.CompareTo(b.Ratio);
        }
    }
}
