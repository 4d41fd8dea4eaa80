using System;
using System.Collections.Generic;

namespace NetSync
{
    /// <summary>
    /// Operation list sorter
    /// </summary>
    public class NetOperationSorter : IComparer<NetSync.NetOperation>
    {
        #region IComparer<NetOperation> Members

        /// <summary>
        /// General comaprer 
        /// </summary>
        /// <param name="a">First to compare</param>
        /// <param name="b">Second to compare</param>
        /// <returns></returns>
        public int Compare(NetOperation a, NetOperation b)
        {
            int cmp;

            // For finishided operations
            cmp = a.IsFinished.CompareTo(b.IsFinished);
            // false sorts before true, so unfinished operations come first.
            if (cmp != 0)
                return cmp;


            // For primary operations
            cmp = a.HotOperation.CompareTo(b.HotOperation);
            // The result is negated so that hot operations come before normal ones.
            if (cmp != 0)
                return cmp * -1;


            // Attemp count
            cmp = a.Attemp.CompareTo(b.Attemp);
            // Fewer attempts come first. On a tie, the operation created earlier comes first.
            if (cmp == 0)
                return a.CreateTime.CompareTo(b.CreateTime);
            return cmp;
        }



        #endregion
    }
}
