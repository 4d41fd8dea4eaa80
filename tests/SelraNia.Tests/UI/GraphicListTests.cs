/*
 * Tests sorting in the graphic list. A click on a column's header sorts the rows by that column's
 * SortValue, and a second click on the same column reverses the order. Clicking another column
 * clears the first one's sort index. Selected rows stay selected as objects through every sort,
 * and rows without a SortValue in the sorted column always go last. ClickableColumn exposes the
 * protected OnClick, so the tests can click a header without showing the list.
 */
using System;
using System.Linq;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicTextList;
using Xunit;

namespace SelraNia.Tests.UI
{
    [Collection("UI")]
    public class GraphicListTests
    {
        class ClickableColumn : GraphicListColumn
        {
            public void ClickHeader() { OnClick(EventArgs.Empty); }
        }

        /// <summary>
        /// A row with a name column and a number column. Each column's SortValue holds its own
        /// type, so the number column sorts as a number and not as text.
        /// </summary>
        static GraphicListItem Row(string name, int value)
        {
            GraphicListItem item = new GraphicListItem();
            item.Add(new GraphicListSubItem { Text = name, SortValue = name });
            item.Add(new GraphicListSubItem { Text = value.ToString(), SortValue = value });
            return item;
        }

        static string[] Names(GraphicList list)
        {
            return list.Items.Select(i => i[0].Text).ToArray();
        }

        [Fact]
        public void ClickedColumnSortsRowsAndKeepsSelection()
        {
            using (GraphicTextList list = new GraphicTextList())
            {
                ClickableColumn name = new ClickableColumn { ColumnIndex = 0 };
                ClickableColumn value = new ClickableColumn { ColumnIndex = 1 };
                list.Columns.Add(name);
                list.Columns.Add(value);
                list.Items.Add(Row("b", 30));
                list.Items.Add(Row("a", 20));
                GraphicListItem c = Row("c", 10);
                list.Items.Add(c);
                c.Selected = true;

                // The first click sorts ascending by value: c (10), a (20), b (30).
                value.ClickHeader();
                Assert.Equal(new[] { "c", "a", "b" }, Names(list));
                value.ClickHeader();
                Assert.Equal(new[] { "b", "a", "c" }, Names(list));
                // Sorting by another column clears the sort mark of the first.
                name.ClickHeader();
                Assert.Equal(new[] { "a", "b", "c" }, Names(list));
                // A sort index of 0 means the column is not sorted.
                Assert.Equal(0, value.ColumnSortIndex);

                Assert.Equal(new[] { c }, list.SelectedItems);
            }
        }

        [Fact]
        public void RowsWithoutSortValueGoLastInBothDirections()
        {
            using (GraphicTextList list = new GraphicTextList())
            {
                ClickableColumn value = new ClickableColumn { ColumnIndex = 1 };
                list.Columns.Add(value);
                GraphicListItem empty = new GraphicListItem();
                empty.Add(new GraphicListSubItem { Text = "none" });
                // This row's sorted column has text but no SortValue.
                empty.Add(new GraphicListSubItem { Text = "" });
                list.Items.Add(empty);
                list.Items.Add(Row("x", 1));
                list.Items.Add(Row("y", 2));

                value.ClickHeader();
                Assert.Equal(new[] { "x", "y", "none" }, Names(list));
                value.ClickHeader();
                // In descending order too, the row without a SortValue stays after the rows that
                // have one.
                Assert.Equal(new[] { "y", "x", "none" }, Names(list));
            }
        }
    }
}
