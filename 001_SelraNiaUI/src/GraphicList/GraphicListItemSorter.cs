/*
 * Compares list items by the sub-item at one column index, for sorting in either direction.
 */
using System;
using System.Collections.Generic;

namespace SelraNia.UI.GraphicList
{
    public class GraphicListItemSorter : IComparer<GraphicListItem>
    {
        private int Index;
        private int Asc = 1;

        public GraphicListItemSorter(int index, bool asc)
        {
            if (!asc) Asc = -1;
            else Asc = 1;
            Index = index;
        }

        public int Compare(GraphicListItem A, GraphicListItem B)
        {
            int res;
            // false sorts before true, so items that lack the sub-item, like those with a null
            // SortValue below, come after the rest in either direction.
            res = (A.Count <= Index).CompareTo(B.Count <= Index);
            if (res != 0) return res;
            if (A.Count <= Index) return res;

            GraphicListSubItem a = A[Index];
            GraphicListSubItem b = B[Index];

            res = (a.SortValue == null).CompareTo(b.SortValue == null);
            if (res != 0) return res;
            if (a.SortValue == null) return res;

            a.SortValue.ToString();
            b.SortValue.ToString();

            // Values of different types are compared as text instead, so 10 sorts before "9".
            if (a.SortValue.GetType() != b.SortValue.GetType())
                return a.SortValue.ToString().CompareTo(b.SortValue.ToString()) * Asc;

            return a.SortValue.CompareTo(b.SortValue) * Asc;
        }
    }
}
