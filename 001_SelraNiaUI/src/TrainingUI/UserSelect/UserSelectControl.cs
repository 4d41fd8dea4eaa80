/*
 * Lists users in a checked list and caps how many may be checked, both when an item is ticked and
 * when the cap is lowered. SelectedUsers returns the checked users. CallNextStep lets the wizard
 * advance only when enough users are checked. The protected constructor lets derived pages fill
 * the list from any user sequence through FillUsers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.UserSelect
{
    /// <summary>
    /// Wizard page choosing the riders: one rider a selected device, at most MaximumUsers. A single
    /// rider on offer is chosen from the start.
    /// </summary>
    public class UserSelectControl : WizzardPagePanel, IUserSelectControl
    {
        protected CheckedListBox lstUsers;
        private int maxUsers;

        public UserSelectControl(Data.User.UsersManager users, WizzardHeader h, int max)
            : this(h, max)
        {
            FillUsers(users);
        }

        protected UserSelectControl(WizzardHeader h, int max)
            : base(h)
        {
            lstUsers = AddList();
            lstUsers.DisplayMember = "UserName";
            maxUsers = max;
            lstUsers.ItemCheck += new ItemCheckEventHandler(lstUsers_ItemCheck);
        }

        protected void FillUsers(IEnumerable<Data.User.User> users)
        {
            foreach (Data.User.User u in users)
                lstUsers.Items.Add(u);
            // Auto-checking a lone user still passes through the ItemCheck cap, so with a cap of
            // zero that user stays unchecked.
            if (lstUsers.Items.Count == 1)
                lstUsers.SetItemChecked(0, true);
        }

        /// <summary>
        /// ItemCheck fires before the state changes, so CheckedItems still counts the old set; with
        /// a cap of 2 and two users checked, a third tick is turned back to unchecked.
        /// </summary>
        void lstUsers_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // No more riders than devices.
            if (e.NewValue == CheckState.Checked && lstUsers.CheckedItems.Count >= maxUsers)
                e.NewValue = CheckState.Unchecked;
        }

        public int MaximumUsers
        {
            get { return maxUsers; }
            set
            {
                maxUsers = value;
                // Unchecks the highest-index checked entries until the count fits; e.g. with
                // indices 0, 2 and 5 checked and the cap set to 1, it drops 5, then 2, leaving 0.
                while (lstUsers.CheckedIndices.Count > maxUsers)
                    lstUsers.SetItemChecked(lstUsers.CheckedIndices[lstUsers.CheckedIndices.Count - 1], false);
            }
        }

        public Data.User.User[] SelectedUsers
        {
            get
            {
                List<Data.User.User> l = new List<Data.User.User>();
                foreach (object o in lstUsers.CheckedItems)
                    l.Add((Data.User.User)o);
                return l.ToArray();
            }
        }

        public WizzardPanel WizzardControl
        {
            // The page acts as its own wizard control for the IUserSelectControl interface.
            get { return this; }
        }

        /// <summary>
        /// The riders on offer.
        /// </summary>
        public int UsersToSel
        {
            get { return lstUsers.Items.Count; }
        }

        /// <summary>
        /// need is the cap, or every user when fewer are on offer; e.g. a cap of 4 with 3 users
        /// needs all 3 checked, and a cap of 2 with 5 users needs 2. The zero test blocks advancing
        /// even when need is zero.
        /// </summary>
        protected override void CallNextStep()
        {
            // Every device needs its rider, unless there are fewer riders than devices.
            int need = Math.Min(maxUsers, lstUsers.Items.Count);
            if (lstUsers.CheckedItems.Count == 0 || lstUsers.CheckedItems.Count < need)
                return;
            base.CallNextStep();
        }
    }
}
