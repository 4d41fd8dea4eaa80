/*
 * Lets the user pick a rider, edit that rider in two tab panels and add new riders. The combo box
 * holds the current rider. Choosing in the left list sets it, and its SelectedIndexChanged tears
 * down the old tab panels and builds new ones for that rider. UserAdded and UserRemoved on
 * Program.Users refill the combo and keep the earlier choice where it still exists. OnSave of
 * either panel saves the rider chosen in the combo, and OnClose returns to the home screen.
 */
using System;
using System.Windows.Forms;
using SelraNia.UI.Tab;
using SelraNia.UI.User.Add;
using SelraNia.UI.User.Edit;
using SelraNia.UI.User.GraphicUserRegionList;

namespace SelraNia.UI
{
    /// <summary>
    /// The users of the main window: the riders are listed on the left (edit chooses the rider,
    /// delete removes it); the rider chosen above is edited in the tabs below (general
    /// data, virtual bikes); a new rider is added through frmAddUser.
    /// </summary>
    public partial class frmMain
    {
        private Panel pnlUsers;
        private ComboBox cmbUsers;
        private GraphicTab tabUser;
        private TabUserGeneral tabUserGeneral;
        private tabUserVirtualBike tabUserBike;
        private GraphicUserRegionList lstUsers;

        partial void InitUsers()
        {
            this.pnlUsers = new Panel();
            this.tabUser = new GraphicTab();
            this.tabUser.Dock = DockStyle.Fill;
            this.pnlUsers.Controls.Add(this.tabUser);
            // The list is given both the visible and the hidden users.
            this.lstUsers = new GraphicUserRegionList(Program.Users, Program.UsersHidden);
            this.lstUsers.Dock = DockStyle.Left;
            this.lstUsers.Width = 360;
            // Setting SelectedItem raises cmbUsers_SelectedIndexChanged, which rebuilds the tabs
            // for that user.
            this.lstUsers.UserEdit += delegate(Data.User.User u) { this.cmbUsers.SelectedItem = u; };
            this.pnlUsers.Controls.Add(this.lstUsers);
            // When InvokeRequired is true, the user events arrived on another thread, so the
            // refill is posted to the UI thread with BeginInvoke.
            Data.User.UserAction refill = delegate { if (InvokeRequired) BeginInvoke(new MethodInvoker(FillUsers)); else FillUsers(); };
            Program.Users.UserAdded += refill;
            Program.Users.UserRemoved += refill;

            FlowLayoutPanel pnlUserTop = new FlowLayoutPanel();
            pnlUserTop.AutoSize = true;
            pnlUserTop.Dock = DockStyle.Top;
            this.cmbUsers = new ComboBox();
            this.cmbUsers.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbUsers.Width = 250;
            this.cmbUsers.SelectedIndexChanged += new EventHandler(cmbUsers_SelectedIndexChanged);
            pnlUserTop.Controls.Add(this.cmbUsers);
            Button btnAdd = new Button();
            btnAdd.AutoSize = true;
            btnAdd.Text = "+";
            btnAdd.Click += new EventHandler(btnAddUser_Click);
            pnlUserTop.Controls.Add(btnAdd);
            this.pnlUsers.Controls.Add(pnlUserTop);

            // This first fill runs after cmbUsers exists, which the refill needs. Selecting the
            // first user here builds the tabs before the screen is first shown.
            FillUsers();
            AddScreenButton("Users", delegate { ShowScreen(this.pnlUsers); });
        }

        private void FillUsers()
        {
            Data.User.User selected = this.cmbUsers.SelectedItem as Data.User.User;
            this.cmbUsers.Items.Clear();
            foreach (Data.User.User u in Program.Users)
                this.cmbUsers.Items.Add(u);
            // After a refill, the earlier rider stays chosen if still listed. Otherwise the first
            // rider is chosen, and with no users nothing is chosen.
            if (selected != null && this.cmbUsers.Items.Contains(selected))
                this.cmbUsers.SelectedItem = selected;
            else if (this.cmbUsers.Items.Count > 0)
                this.cmbUsers.SelectedIndex = 0;
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            // Nothing is read back from the dialog; a new rider reaches the combo only through the
            // UserAdded refill.
            using (frmAddUser frm = new frmAddUser())
                frm.ShowDialog(this);
        }

        private void cmbUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            Data.User.User u = this.cmbUsers.SelectedItem as Data.User.User;
            // Both panels are always created and removed together, so checking one is enough. They
            // are disposed because each was built for one particular rider.
            if (this.tabUserGeneral != null)
            {
                this.tabUser.Panels.Remove(this.tabUserGeneral);
                this.tabUser.Panels.Remove(this.tabUserBike);
                this.tabUserGeneral.Dispose();
                this.tabUserBike.Dispose();
                this.tabUserGeneral = null;
                this.tabUserBike = null;
            }
            // With no rider chosen, the tab control is left empty.
            if (u == null)
                return;

            this.tabUserGeneral = new TabUserGeneral(u);
            this.tabUserBike = new tabUserVirtualBike(u);
            this.tabUserGeneral.OnSave += new EventHandler(tabUser_OnSave);
            this.tabUserBike.OnSave += new EventHandler(tabUser_OnSave);
            this.tabUserGeneral.OnClose += new EventHandler(tabUser_OnClose);
            this.tabUserBike.OnClose += new EventHandler(tabUser_OnClose);
            this.tabUser.Panels.Add(this.tabUserGeneral);
            this.tabUser.Panels.Add(this.tabUserBike);
            this.tabUser.ActivatePanel(this.tabUserGeneral);
        }

        private void tabUser_OnSave(object sender, EventArgs e)
        {
            // The save goes to the rider chosen in the combo, not to the sender. Both are the same
            // rider, because the panels are rebuilt on every change of choice.
            Data.User.User u = this.cmbUsers.SelectedItem as Data.User.User;
            if (u != null)
                u.Save();
        }

        private void tabUser_OnClose(object sender, EventArgs e)
        {
            ShowHome();
        }
    }
}
