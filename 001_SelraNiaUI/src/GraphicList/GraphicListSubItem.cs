using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.GraphicList
{
    /// <summary>
    /// One cell of a list row: its text, image, text format and the value the row sorts by.
    /// </summary>
    public class GraphicListSubItem
    {
        protected string text;
        protected IComparable sortVal;
        protected Image image;
        protected TextFormatFlags textFormat = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;

        /// <summary>
        /// Raised when the cell changes, so the row and the list can repaint.
        /// </summary>
        public event GraphicListSubItemAction Change;

        public GraphicListSubItem()
        {
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                CallChange();
            }
        }

        public IComparable SortValue
        {
            get { return sortVal; }
            set { sortVal = value; }
        }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                CallChange();
            }
        }

        public TextFormatFlags TextFormat
        {
            get { return textFormat; }
            set
            {
                textFormat = value | TextFormatFlags.VerticalCenter;
                CallChange();
            }
        }

        protected void CallChange()
        {
            if (Change != null)
                Change(this);
        }
    }
}
