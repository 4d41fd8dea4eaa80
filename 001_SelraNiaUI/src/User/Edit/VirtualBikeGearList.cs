/*
 * A list of gears and its row type. The list has Front, Rear and Ratio columns at 33 percent each,
 * allows multiple selection, and uses the same translucent row colours as the search results. Each
 * item wraps one Gear. It shows that gear's teeth counts and ratio as three subitems, each with
 * display text and a numeric sort value, and keeps the Gear so a chosen row can be mapped back to
 * it.
 */
using System.Drawing;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicTextList;

namespace SelraNia.UI.User.Edit
{
    /// <summary>
    /// The gears of a virtual bike: chainring teeth, sprocket teeth and their ratio, one gear a row
    /// (VirtualBikeGearListItem); several rows can be chosen to delete them.
    /// </summary>
    public class VirtualBikeGearList : GraphicTextList
    {
        private GraphicListColumn clmFront;
        private GraphicListColumn clmRear;
        private GraphicListColumn clmRatio;

        public VirtualBikeGearList()
        {
            clmFront = NewColumn(0, "Front");
            clmRear = NewColumn(1, "Rear");
            clmRatio = NewColumn(2, "Ratio");
            // The columns are created in index order but added to pnlTop from last to first.
            pnlTop.Controls.Add(clmRatio);
            pnlTop.Controls.Add(clmRear);
            pnlTop.Controls.Add(clmFront);

            Painter.RowBackColorNormal = Color.FromArgb(20, Color.LightGray);
            Painter.RowBackColorNormalEven = Color.FromArgb(20, Color.LightBlue);
            Painter.RowBackColorFocused = Color.FromArgb(50, Color.Gold);
            Painter.RowBackColorSelected = Color.FromArgb(100, Color.Green);
            Painter.Font = new Font("Arial", 12F, FontStyle.Regular);
            Painter.ForeColor = Color.White;
            Painter.MultiSelect = true;
        }

        private static GraphicListColumn NewColumn(int index, string text)
        {
            GraphicListColumn clm = new GraphicListColumn();
            clm.AllowSizing = true;
            clm.AutoFillToEnd = false;
            clm.BackColor = Color.Transparent;
            clm.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel);
            clm.ColumnIndex = index;
            // Every column starts with ColumnSortIndex 0.
            clm.ColumnSortIndex = 0;
            clm.ColumnText = text;
            clm.PercentSize = 33F;
            return clm;
        }
    }

    /// <summary>
    /// One gear of a virtual bike: its chainring and sprocket teeth and their ratio.
    /// </summary>
    public class VirtualBikeGearListItem : GraphicListItem
    {
        private Data.User.Gear gear;

        public VirtualBikeGearListItem(Data.User.Gear g)
        {
            gear = g;
            GraphicListSubItem front = new GraphicListSubItem();
            front.Text = g.FrontCount.ToString();
            // SortValue carries the number next to the text. As text, "11" comes before "9"; as
            // numbers, 9 comes first.
            front.SortValue = g.FrontCount;
            Add(front);
            GraphicListSubItem rear = new GraphicListSubItem();
            rear.Text = g.RearCount.ToString();
            rear.SortValue = g.RearCount;
            Add(rear);
            GraphicListSubItem ratio = new GraphicListSubItem();
            // "0.00" shows two decimals, so a ratio of 2.6667 is shown as 2.67 while SortValue
            // keeps the full value.
            ratio.Text = g.Ratio.ToString("0.00");
            ratio.SortValue = g.Ratio;
            Add(ratio);
        }

        public Data.User.Gear Gear
        {
            // This gives back the Gear the row was built from, so the rows chosen for deletion
            // lead to their gears.
            get { return gear; }
        }
    }
}
