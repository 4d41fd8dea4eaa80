/*
 * Shows one location search result as a list row with four text columns: `Country`, `Kraj`,
 * `Mesto` and `Address`, in that order. Each column sorts by the same string it shows. The
 * original `FindResult` is kept and exposed through `Result`, so the caller can get it back from
 * the selected row.
 */
using SelraNia.UI.GraphicList;
using GoogleEarth.UI;

namespace SelraNia.UI.Tracks.Internet
{
    public class GraphicLocResultListItem : GraphicListItem
    {
        FindResult result;
        public GraphicLocResultListItem(FindResult result)
        {
            this.result = result;
            GraphicListSubItem itmz = new GraphicListSubItem();
            itmz.Text = result.Country;
            itmz.SortValue = result.Country;
            Add(itmz);

            GraphicListSubItem itmz1 = new GraphicListSubItem();
            itmz1.Text = result.Kraj;
            itmz1.SortValue = result.Kraj;
            Add(itmz1);

            GraphicListSubItem itmz2 = new GraphicListSubItem();
            itmz2.Text = result.Mesto;
            itmz2.SortValue = result.Mesto;
            Add(itmz2);

            GraphicListSubItem itmz3 = new GraphicListSubItem();
            itmz3.Text = result.Address;
            itmz3.SortValue = result.Address;
            Add(itmz3);
        }
        public FindResult Result { get { return result; } }
    }
}
