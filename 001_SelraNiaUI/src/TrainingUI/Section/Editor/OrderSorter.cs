/*
 * Orders media list items by their Position, ascending or, when constructed with false,
 * descending.
 */
using System;
using System.Collections.Generic;

namespace SelraNia.UI.TrainingUI.Section.Editor
{
    public class OrderSorter : IComparer<MediaListItem>
    {
        private int dir = 1;
        public OrderSorter(bool up)
        {
            if (!up)
                dir = -1;
        }
        #region IComparer<MediaListItem> Members

        public int Compare(MediaListItem x, MediaListItem y)
        {
            // Multiplying by dir reverses the order: positions 2 and 5 give -1 ascending and 1
            // descending.
            return x.Position.CompareTo(y.Position) * dir;
        }

        #endregion
    }
}
