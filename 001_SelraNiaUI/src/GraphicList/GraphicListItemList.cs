/*
 * Wraps List<GraphicListItem> so that adding and removing rows raises ItemAdded and ItemRemoved,
 * and each row's Change and SelectChange are passed on as ItemChange and ItemSelectChange. Hooking
 * follows membership: an item is hooked when it enters through Add, AddRange or Insert and
 * unhooked when it leaves through Remove, RemoveAt or Clear. These methods hide the List ones
 * rather than override them. Calls made through a List<GraphicListItem> or interface reference,
 * the indexer setter and other List methods therefore change the rows with no hooks and no events.
 */
using System.Collections.Generic;

namespace SelraNia.UI.GraphicList
{
    /// <summary>
    /// Rows of a GraphicList; adding, removing, changing or selecting a row is reported to the list.
    /// </summary>
    public class GraphicListItemList : List<GraphicListItem>
    {
        /// <summary>
        /// One delegate pair per list is hooked on every item, and the same pair is used to unhook.
        /// </summary>
        private GraphicListItemAction changeHandler;
        private GraphicListItemAction selectHandler;

        public event GraphicListItemAction ItemAdded;
        public event GraphicListItemAction ItemRemoved;
        public event GraphicListItemAction ItemChange;
        public event GraphicListItemAction ItemSelectChange;

        public GraphicListItemList()
        {
            changeHandler = new GraphicListItemAction(item_Change);
            selectHandler = new GraphicListItemAction(item_SelectChange);
        }

        public new void Add(GraphicListItem item)
        {
            // The item is already in the list and hooked when ItemAdded runs, so handlers can find
            // it and see its later changes.
            base.Add(item);
            Hook(item);
            if (ItemAdded != null)
                ItemAdded(item);
        }

        public new void AddRange(IEnumerable<GraphicListItem> items)
        {
            foreach (GraphicListItem i in items)
                Add(i);
        }

        public new void Insert(int index, GraphicListItem item)
        {
            base.Insert(index, item);
            Hook(item);
            if (ItemAdded != null)
                ItemAdded(item);
        }

        public new bool Remove(GraphicListItem item)
        {
            // An item that is not in the list returns false; nothing is unhooked and no event is
            // raised.
            if (!base.Remove(item))
                return false;
            Unhook(item);
            if (ItemRemoved != null)
                ItemRemoved(item);
            return true;
        }

        public new void RemoveAt(int index)
        {
            // Goes through Remove so the row is unhooked and reported the same way.
            Remove(this[index]);
        }

        public new void Clear()
        {
            // The rows are copied first, so every ItemRemoved handler sees the list already empty.
            GraphicListItem[] old = ToArray();
            base.Clear();
            foreach (GraphicListItem i in old)
            {
                Unhook(i);
                if (ItemRemoved != null)
                    ItemRemoved(i);
            }
        }

        void Hook(GraphicListItem item)
        {
            item.Change += changeHandler;
            item.SelectChange += selectHandler;
        }

        void Unhook(GraphicListItem item)
        {
            item.Change -= changeHandler;
            item.SelectChange -= selectHandler;
        }

        void item_Change(GraphicListItem item)
        {
            if (ItemChange != null)
                ItemChange(item);
        }

        void item_SelectChange(GraphicListItem item)
        {
            if (ItemSelectChange != null)
                ItemSelectChange(item);
        }
    }
}
