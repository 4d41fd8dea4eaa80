using System.Collections.Generic;

namespace SelraNia.UI.GraphicList
{
    /// <summary>
    /// One row of a list: its cells in column order, its selection and a caller's tag.
    /// </summary>
    public class GraphicListItem : List<GraphicListSubItem>
    {
        private bool selected = false;
        private object tag;
        private GraphicListSubItemAction subChange;

        /// <summary>
        /// Raised when a cell of the row or the row itself changes.
        /// </summary>
        public event GraphicListItemAction Change;
        /// <summary>
        /// Raised when the row is selected or unselected.
        /// </summary>
        public event GraphicListItemAction SelectChange;

        public GraphicListItem()
        {
            subChange = new GraphicListSubItemAction(sub_Change);
        }

        public virtual bool Selected
        {
            get { return selected; }
            set
            {
                if (selected == value)
                    return;
                selected = value;
                if (SelectChange != null)
                    SelectChange(this);
            }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public new void Add(GraphicListSubItem s)
        {
            base.Add(s);
            s.Change += subChange;
            CallChange();
        }

        public new bool Remove(GraphicListSubItem s)
        {
            s.Change -= subChange;
            bool ret = base.Remove(s);
            CallChange();
            return ret;
        }

        void sub_Change(GraphicListSubItem s)
        {
            CallChange();
        }

        protected void CallChange()
        {
            if (Change != null)
                Change(this);
        }
    }
}
