/*
 * Sets up a single-select text list for place search results, with white 12-point text and four
 * headed columns. Country, region and town each take a share of 20, and the address fills the
 * remaining width.
 */
using System.Drawing;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicTextList;

namespace SelraNia.UI.Tracks.Internet
{
    /// <summary>
    /// List of the places found by a place search: country, region, town and address columns of
    /// GraphicLocResultListItem rows.
    /// </summary>
    public class LocationResultList : GraphicTextList
    {
        public LocationResultList()
        {
            this.Painter.MultiSelect = false;
            this.Painter.Font = new Font("Arial", 12, FontStyle.Regular);
            this.Painter.ForeColor = Color.White;
            AddColumn(0, Resource.LocResultCountry, 20F);
            AddColumn(1, Resource.LocResultRegion, 20F);
            AddColumn(2, Resource.LocResultTown, 20F);
            AddColumn(3, Resource.LocResultAddress, 0F).AutoFillToEnd = true;
        }

        /// <summary>
        /// Puts the header into the top panel and returns it so the caller can set more, as
        /// AutoFillToEnd on the address column.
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
    }
}
