/*
 * A tab for adding a rider by account name and password. Add checks its input in a fixed order:
 * empty name, empty password, a rider already kept locally, then no certified connection. Only
 * after that does it queue a NetDownloadUser on Program.NetControl. The Finished callback returns
 * to the UI thread and restores the Add button. On success it saves the rider and adds it through
 * AddUser, then raises OnUserAdded. The social buttons take another path: a modal dialog returns a
 * name and token, and the rider is built from those directly, with no download.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Data;
using NetSync;
using NetSync.OAuth;
using NetSync.Operations;
using SelraNia.UI.Dialog;
using SelraNia.UI.Tab;

namespace SelraNia.UI.User.Add
{
    /// <summary>
    /// Adds a rider by the user name and password of the web account: the account's rider is
    /// downloaded (NetDownloadUser, behind the certification) and kept locally. The rider can also
    /// sign in through a social service (frmAddUserSocial).
    /// </summary>
    public class tabInput : GraphicTabPanel
    {
        public event EventHandler OnUserAdded;
        public event EventHandler OnCloseClick;

        private TextBox txtUserName;
        private TextBox txtPassword;
        private Button btnAdd;
        private Button btnClose;
        private Button btnFacebook;
        private Button btnTwitter;
        private NetDownloadUser opDownload;

        public tabInput()
        {
            // PanelIndex orders the tabs: this one is 0, the search tab is 1 and the results tab
            // is 2.
            this.PanelIndex = 0;
            this.PanelTitle = "User";
            this.Size = new Size(577, 329);
            // Each label sits 2 pixels below its text box: a label at 22 lines up with the box at
            // 20.
            NewLabel("User name", 20);
            txtUserName = NewText(20);
            NewLabel("Password", 50);
            txtPassword = NewText(50);
            txtPassword.UseSystemPasswordChar = true;
            btnFacebook = NewButton("Facebook", new Point(12, 100), AnchorStyles.Top | AnchorStyles.Left);
            // Each social button passes its own SocialType into the shared SocialLogin.
            btnFacebook.Click += delegate { SocialLogin(OAuthOpUserSocialInitLogin.SocialType.facebook); };
            btnTwitter = NewButton("Twitter", new Point(112, 100), AnchorStyles.Top | AnchorStyles.Left);
            btnTwitter.Click += delegate { SocialLogin(OAuthOpUserSocialInitLogin.SocialType.twitter); };
            btnAdd = NewButton("Add", new Point(384, 290), AnchorStyles.Bottom | AnchorStyles.Right);
            btnAdd.Click += new EventHandler(btnAdd_Click);
            btnClose = NewButton("Close", new Point(484, 290), AnchorStyles.Bottom | AnchorStyles.Right);
            // The event is raised with null EventArgs, so handlers must not read e.
            btnClose.Click += delegate { if (OnCloseClick != null) OnCloseClick(this, null); };
        }

        /// <summary>
        /// Fills the user name (a chosen search result) and lets the rider type the password.
        /// </summary>
        public void SetInputName(string userName)
        {
            txtUserName.Text = userName;
            txtPassword.Text = "";
            // The password is cleared and focused so the rider only has to type it after picking a
            // name.
            txtPassword.Focus();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The name is trimmed before every check and before the download. The password is only
            // tested for length, so a password of spaces passes.
            string name = txtUserName.Text.Trim();
            if (name.Length == 0)
            {
                ShowInfo(Resource.InputNoUserNameTitle, Resource.InputNoUserNameText, Resource.InputNoUserNameHelp);
                return;
            }
            if (txtPassword.Text.Length == 0)
            {
                ShowInfo(Resource.InputNoPassTitle, Resource.InputNoPassText, Resource.InputNoPassHelp);
                return;
            }
            // This local duplicate check saves a network round trip. AddUser checks again when the
            // download returns.
            if (Program.Users.ContainUserName(name))
            {
                ShowInfo(Resource.InputUserAlreadyAddedTitle, Resource.InputUserAlreadyAddedText, Resource.InputUserAlreadyAddedHelp);
                return;
            }
            // NetControl may be null as well as uncertified; either case stops here.
            if (Program.NetControl == null || !Program.NetControl.Certificated)
            {
                ShowInfo(Resource.FindingNotCertificate, Resource.FindingNotCertificateText, Resource.FindingNotCertificateHelp);
                return;
            }
            // The button stays disabled so a second click cannot queue another download.
            // opDownload_Finished enables it again on every outcome.
            btnAdd.Enabled = false;
            // The operation is given the hash from Utils.GetPasswordHash, not the typed password.
            opDownload = new NetDownloadUser(name, Utils.GetPasswordHash(txtPassword.Text));
            // Finished is hooked before the operation is queued, so even a quick finish is seen.
            opDownload.Finished += new NetOperationAction(opDownload_Finished);
            Program.NetControl.Operations.Add(opDownload);
        }

        /// <summary>
        /// The account's rider, as the server answers for the name and password, becomes a rider
        /// of this computer; a refusal says why.
        /// </summary>
        private void opDownload_Finished(NetOperation op)
        {
            // Finished may arrive on another thread. BeginInvoke posts the same call to the UI
            // thread and this call returns. On the posted call InvokeRequired is false.
            if (InvokeRequired)
            {
                BeginInvoke(new NetOperationAction(opDownload_Finished), op);
                return;
            }
            // The button is enabled before any checks, so errors restore it too.
            btnAdd.Enabled = true;
            NetDownloadUser down = (NetDownloadUser)op;
            // An error and a missing rider are both refusals. The dialog's title is the user name,
            // its text is the server's error description, and its help is empty.
            if (op.IsError || down.UserDownloaded == null)
            {
                ShowInfo(down.UserName, op.ErrorDescription, "");
                return;
            }
            // AddUser shows its own message for a duplicate. A failed Save returns false with no
            // message, and OnUserAdded is not raised.
            if (!AddUser(down.UserDownloaded))
                return;
            ShowInfo(Resource.InputUserDownloadedTitle, Resource.InputUserDownloadedText, Resource.InputUserDownloadedHelp);
            if (OnUserAdded != null)
                OnUserAdded(this, null);
        }

        /// <summary>
        /// Keeps the rider among the program's users; a name already there is refused.
        /// </summary>
        private bool AddUser(Data.User.User usr)
        {
            // This check uses the name of the rider being added and catches a rider added while
            // the download ran.
            if (Program.Users.ContainUserName(usr.UserName))
            {
                ShowInfo(Resource.InputUserAlreadyAddedTitle, Resource.InputUserAlreadyAddedText, Resource.InputUserAlreadyAddedHelp);
                return false;
            }
            // The rider is saved before it joins Program.Users, so a rider that cannot be written
            // never appears in the list.
            if (!usr.Save())
                return false;
            Program.Users.Add(usr);
            return true;
        }

        /// <summary>
        /// Signs in through the social service; the account it answers with becomes a rider
        /// (its token stands as the password).
        /// </summary>
        private void SocialLogin(OAuthOpUserSocialInitLogin.SocialType type)
        {
            string name;
            string token;
            bool newUser;
            using (frmAddUserSocial frm = new frmAddUserSocial(type))
            {
                // ShowDialog blocks until the dialog closes. The results are read inside the using
                // block, before the form is disposed.
                frm.ShowDialog(ParentForm);
                name = frm.UserName;
                token = frm.UserToken;
                newUser = frm.isNewUser;
            }
            // A dialog closed without a result leaves the name or token empty, and nothing is
            // added.
            if (String.IsNullOrEmpty(name) || String.IsNullOrEmpty(token))
                return;
            Data.User.User usr = new Data.User.User();
            usr.UserName = name;
            usr.Password = token;
            // MinValue: not changed locally, so the account's data is taken from the web.
            usr.LastChange = DateTime.MinValue;
            if (!AddUser(usr))
                return;
            // An existing account is added quietly. Only a newly created account gets the extra
            // message.
            if (newUser)
                ShowInfo(Resource.SocialNewUserTitle, Resource.SocialNewUserText, Resource.SocialNewUserHelp);
            if (OnUserAdded != null)
                OnUserAdded(this, null);
        }

        /// <summary>
        /// The title serves both as the dialog's heading and as its window caption.
        /// </summary>
        private void ShowInfo(string title, string text, string help)
        {
            RENVEVIADialogInfo dlg = new RENVEVIADialogInfo();
            dlg.DialogTitle = title;
            dlg.Text = title;
            dlg.DialogText = text;
            dlg.DialogHelpText = help;
            dlg.ShowDialog(ParentForm);
        }

        private void NewLabel(string text, int top)
        {
            Label lb = new Label();
            lb.Font = new Font("Arial", 9.75F);
            lb.ForeColor = Color.White;
            lb.Location = new Point(12, top + 2);
            lb.Size = new Size(150, 20);
            lb.Text = text;
            pnlTabBody.Controls.Add(lb);
        }

        /// <summary>
        /// Text boxes start at x 170 and are 240 wide, to the right of the 150-wide labels at x 12.
        /// </summary>
        private TextBox NewText(int top)
        {
            TextBox txt = new TextBox();
            txt.BorderStyle = BorderStyle.FixedSingle;
            txt.Font = new Font("Arial", 9.75F);
            txt.Location = new Point(170, top);
            txt.Size = new Size(240, 22);
            pnlTabBody.Controls.Add(txt);
            return txt;
        }

        private Button NewButton(string text, Point loc, AnchorStyles anchor)
        {
            Button btn = new Button();
            btn.Anchor = anchor;
            btn.BackColor = Color.WhiteSmoke;
            btn.ForeColor = Color.Black;
            btn.Font = new Font("Arial", 9.75F);
            btn.Location = loc;
            btn.Size = new Size(94, 28);
            btn.Text = text;
            btn.UseVisualStyleBackColor = false;
            pnlTabBody.Controls.Add(btn);
            return btn;
        }
    }
}
