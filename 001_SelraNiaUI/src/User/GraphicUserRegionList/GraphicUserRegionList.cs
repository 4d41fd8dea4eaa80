/*
 * A list of rider rows that follows a UsersManager. The constructor subscribes to UserAdded and
 * UserRemoved, adds one row per current rider and sorts once. Manager events may come from other
 * threads, so they are posted to the UI thread. The edit and delete handlers are kept in fields so
 * the same delegates can be detached in RemoveItem and Dispose. Deleting a rider asks for
 * confirmation, takes the rider out of the manager and deletes its file, then saves it as hidden
 * and adds it to the hidden manager.
 */
using System;
using Data.User;
using SelraNia.UI.Dialog;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicRegionList;

namespace SelraNia.UI.User.GraphicUserRegionList
{
    /// <summary>
    /// The riders of a UsersManager, one GraphicUserRegionListItem each, kept in step with the
    /// riders added and removed there. A row's edit button is handed on through UserEdit; its
    /// delete button removes the rider once confirmed: the rider leaves the list of riders and is
    /// kept among the hidden ones, as the synchronizations do with a rider deleted elsewhere.
    /// </summary>
    public class GraphicUserRegionList : SelraNia.UI.GraphicList.GraphicList
    {
        private GraphicRegionListPainter regionPainter;
        private UsersManager users;
        private UsersManager usersHidden;
        /// <summary>
        /// Keeping one delegate of each kind lets the same instance be used with += and -=, and
        /// with BeginInvoke.
        /// </summary>
        private UserAction handlerAdded, handlerRemoved, handlerEdit, handlerDelete;

        public event UserAction UserEdit;

        public GraphicUserRegionList(UsersManager manager, UsersManager hidden)
        {
            users = manager;
            usersHidden = hidden;
            // The `new` Painter property hides the base one, so code that holds this list as a
            // GraphicList gets the base painter, not this region painter.
            regionPainter = new GraphicRegionListPainter(this);
            regionPainter.ItemHeight = 80;
            handlerAdded = new UserAction(users_UserAdded);
            handlerRemoved = new UserAction(users_UserRemoved);
            handlerEdit = new UserAction(item_Edit);
            handlerDelete = new UserAction(item_Delete);
            users.UserAdded += handlerAdded;
            users.UserRemoved += handlerRemoved;
            foreach (Data.User.User u in users.ToArray())
                AddItem(u);
            // Sorting happens once, after all the current riders are added.
            SortItems();
        }

        public new GraphicRegionListPainter Painter
        {
            get { return regionPainter; }
        }

        private GraphicUserRegionListItem FindItem(Data.User.User u)
        {
            foreach (GraphicListItem i in items)
            {
                GraphicUserRegionListItem ui = i as GraphicUserRegionListItem;
                // A row matches when ui.User == u holds for the rider given.
                if (ui != null && ui.User == u)
                    return ui;
            }
            return null;
        }

        private void AddItem(Data.User.User u)
        {
            GraphicUserRegionListItem item = new GraphicUserRegionListItem(u);
            item.OnClickUserEdit += handlerEdit;
            item.OnClickUserDelete += handlerDelete;
            items.Add(item);
        }

        private void RemoveItem(GraphicUserRegionListItem item)
        {
            item.OnClickUserEdit -= handlerEdit;
            item.OnClickUserDelete -= handlerDelete;
            items.Remove(item);
            item.Dispose();
        }

        void users_UserAdded(Data.User.User u)
        {
            if (InvokeRequired)
            {
                // The same handler is posted to the UI thread with the same rider.
                BeginInvoke(handlerAdded, u);
                return;
            }
            // The lookup keeps one row per rider if the same rider is announced twice.
            if (FindItem(u) == null)
            {
                AddItem(u);
                SortItems();
            }
        }

        void users_UserRemoved(Data.User.User u)
        {
            if (InvokeRequired)
            {
                BeginInvoke(handlerRemoved, u);
                return;
            }
            GraphicUserRegionListItem item = FindItem(u);
            // A rider with no row is ignored.
            if (item != null)
                RemoveItem(item);
        }

        void item_Edit(Data.User.User u)
        {
            if (UserEdit != null)
                UserEdit(u);
        }

        void item_Delete(Data.User.User u)
        {
            RENVEVIADialog dlg = new RENVEVIADialog();
            dlg.Text = User.Resource.DeleteUserConfirmTitleForm;
            dlg.DialogTitle = User.Resource.DeleteUserConfirmTitle;
            dlg.DialogText = String.Format(User.Resource.DeleteUserConfirmText, u.ToString());
            dlg.DialogHelpText = User.Resource.DeleteUserConfirmHelp;
            dlg.DialogButtonsFormat = RENVEVIADialogButton.Yes | RENVEVIADialogButton.No;
            // Any answer other than Yes leaves the rider untouched.
            if (dlg.ShowDialog(FindForm()) != System.Windows.Forms.DialogResult.Yes)
                return;
            // The rider leaves the manager here; its row goes when the manager raises UserRemoved.
            users.Remove(u);
            // Errors deleting the file are ignored, and the rider is still hidden and saved.
            try
            {
                System.IO.File.Delete(u.FilePath);
            }
            catch
            {
            }
            // SerializationActive is true only while FilePath is cleared, and it is false again
            // before Hidden is set and Save runs.
            Data.User.User.SerializationActive = true;
            u.FilePath = null;
            Data.User.User.SerializationActive = false;
            u.Hidden = true;
            u.Save();
            // usersHidden may be null. Then the rider is saved as hidden but joins no hidden list.
            if (usersHidden != null)
                usersHidden.Add(u);
        }

        protected override void Dispose(bool disposing)
        {
            // users is set to null at the end, so a second Dispose skips the unsubscribing.
            if (disposing && users != null)
            {
                users.UserAdded -= handlerAdded;
                users.UserRemoved -= handlerRemoved;
                // The loop runs over a snapshot because RemoveItem removes from items. Each row is
                // detached from its handlers and disposed.
                foreach (GraphicListItem i in items.ToArray())
                {
                    GraphicUserRegionListItem ui = i as GraphicUserRegionListItem;
                    if (ui != null)
                        RemoveItem(ui);
                }
                users = null;
            }
            base.Dispose(disposing);
        }
    }
}
