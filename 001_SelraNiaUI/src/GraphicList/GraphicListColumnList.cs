/*
 * Keeps a list of header columns in step with the GraphicListColumn controls on an owner panel,
 * and lays those columns out on the panel. Adding or removing a control on the panel, calling Add
 * or Remove, a column's Change event and a panel resize all end in column_Change. column_Change
 * sorts the columns by ColumnIndex, places them left to right, stretches one auto-fill column over
 * the leftover width, and then raises ColumnChange.
 */
using System;
using System.Collections.Generic;

namespace SelraNia.UI.GraphicList
{
    #region Collection
    public class GraphicListColumnList : List<GraphicListColumn>
    {
        System.Windows.Forms.Control owner;
        GraphicList list;
        //-------------------------
        bool rekControl = false;
        //-------------------------
        public event GraphicListColumnAction ColumnAdded;
        public event GraphicListColumnAction ColumnRemoved;
        public event GraphicListColumnAction ColumnChange;
        //-------------------------
        GraphicListColumnAction changeHandler;
        //-------------------------
        public GraphicListColumnList(System.Windows.Forms.Control ownerPanel, GraphicList lst)
        {
            this.list = lst;
            this.owner = ownerPanel;

            // The handlers are subscribed first, and then the loop adopts the columns already on
            // the panel; Add sees the panel as their parent, so it does not add them to the panel
            // again.
            ownerPanel.ControlAdded += new System.Windows.Forms.ControlEventHandler(ownerPanel_ControlAdded);
            ownerPanel.ControlRemoved += new System.Windows.Forms.ControlEventHandler(ownerPanel_ControlRemoved);
            ownerPanel.Resize += new EventHandler(ownerPanel_Resize);
            //---------
            changeHandler = new GraphicListColumnAction(column_Change);
            //-----------
            foreach (System.Windows.Forms.Control i in owner.Controls)
            {
                ownerPanel_ControlAdded(null, new System.Windows.Forms.ControlEventArgs(i));
            }
        }
        //---------
        void ownerPanel_Resize(object sender, EventArgs e)
        {
            column_Change(null);
        }
        //-------------------------
        void ownerPanel_ControlRemoved(object sender, System.Windows.Forms.ControlEventArgs e)
        {
            GraphicListColumn c = e.Control as GraphicListColumn;
            if (c == null)
                return;

            Remove(c);
        }
        //-------------------------
        void ownerPanel_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
        {
            GraphicListColumn c = e.Control as GraphicListColumn;
            if (c == null)
                return;

            Add(c);
        }
        //-------------------------
        public new void Add(GraphicListColumn c)
        {
            // Duplicates are ignored, so a column placed on the panel by Add itself is listed and
            // hooked only once when ControlAdded calls back into Add.
            if (this.Contains(c))
                return;

            base.Add(c);
            c.Change += changeHandler;
            // A column added to the list shows in the header panel as one put on the panel does.
            if (c.Parent != owner)
                owner.Controls.Add(c);
            

            if (ColumnAdded != null)
                ColumnAdded(c);

            column_Change(c);
        }
        //-------------------------
        void column_Change(GraphicListColumn c)
        {
            // Layout changes column properties; a call made while a layout runs returns at once,
            // and the flag is reset only at the end.
            if (rekControl)
                return;

            rekControl = true;

            Sort(new GraphicListColumnSorter());

            bool clearSort = false;
            bool clearFill = false;
            bool firstRun = false;

            GraphicListColumn fillControl = null;
            //-----------------
            if (c != null)
            {
                // A changed column that fills, or that has a sort index, takes that setting alone,
                // because the loop clears it on every other column.
                if(c.AutoFillToEnd)
                    clearFill = true;

                if (c.ColumnSortIndex != 0)
                    clearSort = true;
            }
            //----------------------
            while (true)
            {
                int d = 5;
                foreach (GraphicListColumn i in this)
                {
                    // This centres the column vertically; for a 24-pixel panel and a 20-pixel
                    // column, Top is (24-20+2)/2 = 3.
                    i.Top = (owner.Height - i.Height+2) / 2;

                    if (i != c)
                        if (clearSort) 
                            i.ColumnSortIndex = 0;

                    if (i != c)
                        if (clearFill) 
                            i.AutoFillToEnd = false;
                    
                    i.Left = d;

                    if (i.PercentSize > 0)
                    {
                        int val = (int)(owner.Width * (i.PercentSize / 100));
                        i.Width = val;
                    }

                    // Columns start 5 pixels in with 2-pixel gaps, so d ends past the last
                    // column's right edge.
                    d += i.Width + 2;

                    // If several columns fill, the last one is used; firstRun stops any column
                    // being picked on the second pass, so the loop runs at most twice.
                    if (i.AutoFillToEnd)
                        if(!firstRun)
                            fillControl = i;
                }

                if (fillControl == null)
                    break;

                // Example: on a 300-wide panel with widths 100 and 80, where the second column
                // fills, the first pass ends at d = 189, so that column grows by 111 to 191.
                fillControl.Width = fillControl.Width + (owner.Width - d);

                clearSort = false;
                fillControl = null;
                firstRun = true;
                clearFill = false;
            }


            

            if (ColumnChange != null)
                ColumnChange(c);

            rekControl = false;
        }

        //-------------------------
        public new bool Remove(GraphicListColumn c)
        {
            if (!this.Contains(c))
                return false;

            c.Change -= changeHandler;

            base.Remove(c);

            if (ColumnRemoved != null)
                ColumnRemoved(c);

            // The removed column is still passed in, so its fill and sort flags clear those
            // settings on the remaining columns.
            column_Change(c);

            return true;
        }
    }

    public class GraphicListColumnSorter : IComparer<GraphicListColumn>
    {
        #region IComparer<GraphicListColumn> Members

        /// <summary>
        /// Ascending ColumnIndex gives the left-to-right order used by the layout.
        /// </summary>
        public int Compare(GraphicListColumn x, GraphicListColumn y)
        {
            return x.ColumnIndex.CompareTo(y.ColumnIndex);
        }

        #endregion
    }
    #endregion
}
