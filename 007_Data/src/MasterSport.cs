/*
 * Maps specialised sports to the general sport they belong to, and builds sorted sport lists from
 * that mapping. A static constructor fills one dictionary from sub-sport to master, and every
 * query reads it. A sport counts as a master when it is not a key, and as having sub-sports when
 * it appears as a value. GetAllSports and GetSelectableSports walk a fixed range of enum values
 * and order them with MasterSportSorter, which compares the master of each sport.
 */
using System;
using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// Trida pro definovani a nastaveni podrazeneho stavu
    /// napr. SKI RUNNING a ROLLSKI
    /// </summary>
    public static class MasterSport
    {
        /// <summary>
        /// The key is the sub-sport and the value is its master. No value is also a key, so a
        /// single lookup always reaches the top level.
        /// </summary>
        private static Dictionary<Sport, Sport> mastertable;

        static MasterSport()
        {
            // Dictionary.Add throws on a repeated key, so each sub-sport may be listed only once.
            // A master may appear as the value of many entries.
            mastertable = new Dictionary<Sport, Sport>();
            mastertable.Add(Sport.InLine, Sport.Skating);
            mastertable.Add(Sport.Hiking, Sport.Walking);
            mastertable.Add(Sport.ErgoCycling, Sport.Cycling);
            mastertable.Add(Sport.ErgoRunning, Sport.Running);
            mastertable.Add(Sport.ErgoWalking, Sport.Walking);
            mastertable.Add(Sport.RollSkiing, Sport.SkiRunning);
            mastertable.Add(Sport.Spinning, Sport.Cycling);
            mastertable.Add(Sport.CycleCross, Sport.Cycling);
            mastertable.Add(Sport.Roadcycling, Sport.Cycling);
            mastertable.Add(Sport.MTBcycling, Sport.Cycling);
            mastertable.Add(Sport.Trackcycling, Sport.Cycling);
            mastertable.Add(Sport.CrossCountrySkiing_Classic, Sport.SkiRunning);
            mastertable.Add(Sport.CrossCountrySkiing_Freestyle, Sport.SkiRunning);
            mastertable.Add(Sport.Kolce_classic, Sport.SkiRunning);
            mastertable.Add(Sport.Downhillcycling, Sport.Cycling);
            mastertable.Add(Sport.Fourcrosscycling, Sport.Cycling);
            mastertable.Add(Sport.Rollerscycling, Sport.Cycling);
            mastertable.Add(Sport.RunningIndoor, Sport.Running);
            mastertable.Add(Sport.RunningOutdoor, Sport.Running);
            mastertable.Add(Sport.Chuzeoutdoor, Sport.Walking);
            mastertable.Add(Sport.Iceskating, Sport.Skating);
        }

        /// <summary>
        /// Funkce vraci pokud je dane sport zakladni
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsMasterSport(Sport s) {
            // True for masters, and also for any sport absent from the table, including one with
            // neither a master nor sub-sports.
            return !mastertable.ContainsKey(s);
           
        }

        /// <summary>
        /// Vraci pokud sport A veskere sporty, ktere na nejej odkazuji jsou master
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsMasterWithoutSubSport(Sport s)
        {
            if (mastertable.ContainsKey(s)) return false;
            // ContainsValue scans every entry. Example: Cycling is not a key but is the value for
            // Spinning, so the result is false; InLine is a key, so it is false as well.
            if (mastertable.ContainsValue(s)) return false;
            return true;
        }

        /// <summary>
        /// Funkce pro ziskani masteru na zaklade sportu
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Sport GetMasterSport(Sport s)
        {
            // Spinning returns Cycling. Cycling, or any sport not in the table, returns itself.
            if (!mastertable.ContainsKey(s)) return s;
            return mastertable[s];
        }
        /// <summary>
        /// Vrati seznam vsech moznych sportu
        /// </summary>
        /// <returns></returns>
        public static Sport[] GetAllSports()
        {
            List<Sport> sports = new List<Sport>();
            // Casts each integer in this fixed range to Sport, whether or not the enum names it:
            // 35 values in all.
            for (int i = 2; i < 37; i++)
            {
                Sport s = (Sport)i;
                sports.Add(s);
            }
            // Orders by master only. List.Sort is unstable, so sports that share a master may come
            // out in any order among themselves.
            sports.Sort(new MasterSportSorter());
            return sports.ToArray();
        }

        public static Sport[] GetSelectableSports()
        {
            List<Sport> sports = new List<Sport>();
            for (int i = 2; i < 37; i++)
            {
                Sport s = (Sport)i;
                // Keeps sub-sports and masters that have no sub-sports. A master with sub-sports,
                // such as Cycling, is left out, while Spinning and the other cycling variants
                // stay.
                if (!MasterSport.IsMasterSport(s) || MasterSport.IsMasterWithoutSubSport(s))
                    sports.Add(s);
            }
            sports.Sort(new MasterSportSorter());
            return sports.ToArray();
        }
    }
    public class MasterSportSorter : IComparer<Sport>
    {
        #region IComparer<Sport> Members

        public int Compare(Sport a, Sport b)
        {
            // Compares the underlying integers of the two masters. Spinning and Roadcycling
            // therefore compare as equal (both map to Cycling), and a master compares equal to its
            // own sub-sports.
            return ((int)MasterSport.GetMasterSport(a)).CompareTo((int)MasterSport.GetMasterSport(b));
            
        }

        #endregion
    }
}
