/*
 * A criteria form for searching riders on the web service. Search first requires a certified
 * connection. It then disables itself and queues a NetUsersFindOperation built from the trimmed
 * fields. The Finished callback returns to the UI thread and turns each service result into a
 * FindResultItem. It replaces Results with those rows and raises OnResultGet, even when the search
 * failed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NetSync;
using NetSync.Operations;
using SelraNia.UI.Dialog;
using SelraNia.UI.Tab;

namespace SelraNia.UI.User.Add
{
    /// <summary>
    /// Searches the web service's riders by user name, name, team and city. The search needs the
    /// certified connection; its rows (Results) are announced through OnResultGet.
    /// </summary>
    public class tabSearch : GraphicTabPanel
    {
        public event EventHandler OnResultGet;
        public event EventHandler OnCloseClick;

        private TextBox txtUserName;
        private TextBox txtFirstName;
        private TextBox txtLastName;
        private TextBox txtTeam;
        private TextBox txtCity;
        private Button btnFind;
        private Button btnClose;
        /// <summary>
        /// Starting with an empty array keeps Results non-null before the first search.
        /// </summary>
        private FindResultItem[] results = new FindResultItem[0];
        private NetUsersFindOperation opFind;

        public tabSearch()
        {
            this.PanelIndex = 1;
            this.PanelTitle = "Search";
            this.Size = new Size(577, 329);
            txtUserName = NewRow(Resource.ClmUserName, 20);
            txtFirstName = NewRow("First name", 50);
            txtLastName = NewRow("Last name", 80);
            txtTeam = NewRow(Resource.ClmTeam, 110);
            txtCity = NewRow(Resource.ClmCity, 140);
            btnFind = NewButton("Search", 384);
            btnFind.Click += new EventHandler(btnFind_Click);
            btnClose = NewButton("Close", 484);
            btnClose.Click += delegate { if (OnCloseClick != null) OnCloseClick(this, null); };
        }

        /// <summary>The rows of the last search.</summary>
        public FindResultItem[] Results
        {
            get { return results; }
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            // Without a certified connection only the info dialog is shown, and nothing is queued.
            if (Program.NetControl == null || !Program.NetControl.Certificated)
            {
                RENVEVIADialogInfo dlg = new RENVEVIADialogInfo();
                dlg.DialogTitle = Resource.FindingNotCertificate;
                dlg.Text = Resource.FindingNotCertificate;
                dlg.DialogText = Resource.FindingNotCertificateText;
                dlg.DialogHelpText = Resource.FindingNotCertificateHelp;
                dlg.ShowDialog(ParentForm);
                return;
            }
            // The button stays disabled until opFind_Finished enables it again.
            btnFind.Enabled = false;
            opFind = new NetUsersFindOperation();
            // Empty fields go to the operation as empty strings.
            opFind.UserName = txtUserName.Text.Trim();
            opFind.FirstName = txtFirstName.Text.Trim();
            opFind.LastName = txtLastName.Text.Trim();
            opFind.Team = txtTeam.Text.Trim();
            opFind.City = txtCity.Text.Trim();
            opFind.Finished += new NetOperationAction(opFind_Finished);
            Program.NetControl.Operations.Add(opFind);
        }

        private void opFind_Finished(NetOperation op)
        {
            // Same thread hand-off as in tabInput: the call is posted to the UI thread and
            // returns.
            if (InvokeRequired)
            {
                BeginInvoke(new NetOperationAction(opFind_Finished), op);
                return;
            }
            // The button is enabled first, so failed searches restore it too.
            btnFind.Enabled = true;
            NetUsersFindOperation find = (NetUsersFindOperation)op;
            List<FindResultItem> rows = new List<FindResultItem>();
            // An error or null Results leaves rows empty. OnResultGet is still raised, so
            // listeners show an empty list.
            if (!op.IsError && find.Results != null)
            {
                foreach (NetSync.RENVEVIAService.FindUsersResult r in find.Results)
                {
                    int country;
                    // A Country that does not parse, such as "" or "x", leaves country at 0; "42"
                    // gives 42.
                    int.TryParse(r.Country, out country);
                    // The names are joined with a space and trimmed: "Ann" and "" give "Ann", and
                    // a null first name with "Lee" gives "Lee". The arguments go in the order
                    // country, user name, full name, city, team.
                    rows.Add(new FindResultItem(country, r.UserName, (r.FirstName + " " + r.LastName).Trim(), r.City, r.Team));
                }
            }
            // Each search replaces the previous rows wholesale.
            results = rows.ToArray();
            if (OnResultGet != null)
                OnResultGet(this, null);
        }

        /// <summary>
        /// Label and text box are made together. The label sits 2 pixels lower so its text lines up
        /// with the box.
        /// </summary>
        private TextBox NewRow(string text, int top)
        {
            Label lb = new Label();
            lb.Font = new Font("Arial", 9.75F);
            lb.ForeColor = Color.White;
            lb.Location = new Point(12, top + 2);
            lb.Size = new Size(150, 20);
            lb.Text = text;
            pnlTabBody.Controls.Add(lb);
            TextBox txt = new TextBox();
            txt.BorderStyle = BorderStyle.FixedSingle;
            txt.Font = new Font("Arial", 9.75F);
            txt.Location = new Point(170, top);
            txt.Size = new Size(240, 22);
            pnlTabBody.Controls.Add(txt);
            return txt;
        }

        private Button NewButton(string text, int left)
        {
            Button btn = new Button();
            btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn.BackColor = Color.WhiteSmoke;
            btn.ForeColor = Color.Black;
            btn.Font = new Font("Arial", 9.75F);
            btn.Location = new Point(left, 290);
            btn.Size = new Size(94, 28);
            btn.Text = text;
            btn.UseVisualStyleBackColor = false;
            pnlTabBody.Controls.Add(btn);
            return btn;
        }
    }
}
