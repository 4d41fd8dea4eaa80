/*
 * Lays out the eleven columns of the route search results on a region-painted list. A gold notice
 * along the bottom appears only while TooMany is set. Rows are 30 pixels high and only one can be
 * selected at a time.
 */
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicRegionList;

namespace SelraNia.UI.Tracks.Internet.Find
{
    /// <summary>
    /// List of the routes found on the internet (NetFindResultListItem rows, one cell a column).
    /// TooMany shows that the search found more routes than are listed.
    /// </summary>
    public class NetFindResultList : SelraNia.UI.GraphicList.GraphicList
    {
        private GraphicRegionListPainter regionPainter;
        private Label lbTooMany;
        private bool tooMany = false;

        public NetFindResultList()
        {
            regionPainter = new GraphicRegionListPainter(this);
            regionPainter.ItemHeight = 30;
            regionPainter.MultiSelect = false;

            lbTooMany = new Label();
            lbTooMany.Dock = DockStyle.Bottom;
            lbTooMany.Height = 24;
            lbTooMany.BackColor = Color.Transparent;
            lbTooMany.ForeColor = Color.Gold;
            lbTooMany.TextAlign = ContentAlignment.MiddleCenter;
            lbTooMany.Text = Internet.Resource.ResultTooMany;
            lbTooMany.Visible = false;
            // The notice sits in the body, docked to the bottom under the rows, and stays hidden
            // until TooMany turns it on.
            pnlBody.Controls.Add(lbTooMany);

            // The columns follow the order in which NetFindResultListItem adds its cells.
            AddColumn(0, "", 4F);
            AddColumn(1, "", 4F);
            // The name column has no fixed share and fills the width left by the other columns,
            // whose shares add up to 73.
            AddColumn(2, Internet.Resource.ResultColumnName, 0F).AutoFillToEnd = true;
            AddColumn(3, Internet.Resource.ResultColumnLength, 8F);
            AddColumn(4, Internet.Resource.ResultColumnVideo, 6F);
            AddColumn(5, Internet.Resource.ResultColumnRating, 10F);
            AddColumn(6, Internet.Resource.ResultColumnAscent, 7F);
            AddColumn(7, Internet.Resource.ResultColumnAvgGrade, 7F);
            AddColumn(8, Internet.Resource.ResultColumnMaxGrade, 7F);
            AddColumn(9, Internet.Resource.ResultColumnSize, 8F);
            AddColumn(10, Internet.Resource.ResultColumnAuthor, 12F);
        }

        /// <summary>
        /// Creates a header column, places it in the top panel and returns it so the caller can set
        /// more, such as AutoFillToEnd. The index is the cell position in each row.
        /// </summary>
        private GraphicListColumn AddColumn(int index, string text, float percent)
        {
            GraphicListColumn c = new GraphicListColumn();
            c.BackColor = Color.Transparent;
            c.ColumnIndex = index;
            c.ColumnText = text;
            c.PercentSize = percent;
            c.Height = 26;
            pnlTop.Controls.Add(c);
            return c;
        }

        /// <summary>
        /// Hides the base Painter with the region painter built here, but code that holds this list
        /// as a GraphicList still gets the base member.
        /// </summary>
        public new GraphicRegionListPainter Painter
        {
            get { return regionPainter; }
        }

        public bool TooMany
        {
            get { return tooMany; }
            // The flag and the label's visibility change together, so the getter matches what is
            // shown.
            set { tooMany = value; lbTooMany.Visible = value; }
        }
    }
}
