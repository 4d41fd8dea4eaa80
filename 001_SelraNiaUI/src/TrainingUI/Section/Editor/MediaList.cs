/*
 * Builds the four column headers of a workout's media list, each paired with the size at the same
 * index.
 */
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicTextList;

namespace SelraNia.UI.TrainingUI.Section.Editor
{
    /// <summary>
    /// The media of a workout (MediaListItem rows): position, name, length and kind.
    /// </summary>
    public class MediaList : GraphicTextList
    {
        public MediaList()
        {
            string[] columns = { "#", "Media", "Length", "Type" };
            // These sum to 100, half to Media; sizes must be at least as long as columns, which
            // drives the loop.
            float[] sizes = { 10, 50, 20, 20 };
            for (int i = 0; i < columns.Length; i++)
            {
                GraphicListColumn col = new GraphicListColumn();
                col.ColumnText = columns[i];
                col.ColumnIndex = i;
                col.PercentSize = sizes[i];
                Columns.Add(col);
            }
        }
    }
}
