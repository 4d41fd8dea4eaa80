/*
 * Leads the user through three wizard pages: information, entry of a licence number and a rider,
 * and the result. Each page is a panel filling the form, and ShowStep turns on a header step and
 * activates its panel. Upgrade checks the input and then either fails at once or queues a
 * NetUpgtadeToSubscription on Program.NetControl. The operation's Finished event, moved onto the
 * UI thread, and the local check both end in ShowResult, which records Upgraded and shows the last
 * page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NetSync;
using NetSync.Operations;
using SelraNia.UI.ExpirationWarning.BuyDialog;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.ExpirationWarning.UpgradeDialog
{
    /// <summary>
    /// Offers the subscription to a licence without one: the information page (pnlInfoWizzardPanel),
    /// then the rider and the subscription licence number sent to the web service
    /// (NetUpgtadeToSubscription), then the service's answer. Nothing is unlocked here: the
    /// subscription comes with the licence's next certification.
    /// </summary>
    public class frmUpgradeDialog : Form
    {
        private WizzardHeader header;
        private pnlInfoWizzardPanel pnlInfo;
        private WizzardPanel pnlUpgrade;
        private WizzardPanel pnlResult;
        private TextBox txtLicence;
        private ComboBox cmbUser;
        private Button btnUpgrade;
        private Label lbResult;
        private NetUpgtadeToSubscription opUpgrade;
        /// <summary>
        /// Set only by ShowResult, so a failed input check leaves it false as well.
        /// </summary>
        private bool? upgraded;

        public frmUpgradeDialog()
        {
            this.Text = Resource.TitleNormal;
            this.Icon = SelraNia.Resource.univetsystem3;
            this.BackColor = Color.FromArgb(47, 79, 79);
            this.ClientSize = new Size(663, 353);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);

            header = new WizzardHeader();
            // The step captions are fixed text. Only the first step starts enabled; the others
            // open as ShowStep reaches them.
            string[] steps = { "Subscription", "Upgrade", "Result" };
            for (int i = 0; i < steps.Length; i++)
            {
                WizzardButton b = new WizzardButton();
                b.Text = steps[i];
                b.StepPosition = i;
                b.StepEnabled = i == 0;
                header.Controls.Add(b);
            }

            pnlInfo = new pnlInfoWizzardPanel(header);
            pnlInfo.WizzardStepNext += delegate { ShowStep(pnlUpgrade, 1); };
            pnlInfo.WizzardEnd += delegate { Close(); };

            pnlUpgrade = new WizzardPanel(header);
            txtLicence = new TextBox();
            txtLicence.Location = new Point(200, 20);
            txtLicence.Size = new Size(300, 22);
            cmbUser = new ComboBox();
            cmbUser.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbUser.Location = new Point(200, 50);
            cmbUser.Size = new Size(300, 22);
            // Only users with a GID above zero are offered, since GID is what is sent as UserID.
            // With no such user nothing is selected and Upgrade fails at once.
            if (Program.Users != null)
                foreach (Data.User.User u in Program.Users)
                    if (u.GID > 0)
                        cmbUser.Items.Add(u);
            if (cmbUser.Items.Count > 0)
                cmbUser.SelectedIndex = 0;
            PanelContent(pnlUpgrade).Controls.Add(NewLabel("Subscription licence number", new Point(0, 22)));
            PanelContent(pnlUpgrade).Controls.Add(NewLabel("Rider", new Point(0, 52)));
            PanelContent(pnlUpgrade).Controls.Add(txtLicence);
            PanelContent(pnlUpgrade).Controls.Add(cmbUser);
            // The button is 83 wide, so at 474 it ends 3 pixels before Exit at 560.
            btnUpgrade = NewButton(pnlUpgrade, "Upgrade", 474);
            btnUpgrade.Click += new EventHandler(btnUpgrade_Click);
            NewButton(pnlUpgrade, "Exit", 560).Click += delegate { Close(); };

            pnlResult = new WizzardPanel(header);
            lbResult = NewLabel("", new Point(0, 0));
            lbResult.Dock = DockStyle.Fill;
            PanelContent(pnlResult).Controls.Add(lbResult);
            NewButton(pnlResult, "Finish", 560).Click += delegate { Close(); };

            // All three panels fill the form and start hidden; ShowStep(pnlInfo, 0) then brings up
            // the first one.
            foreach (WizzardPanel p in new WizzardPanel[] { pnlResult, pnlUpgrade, pnlInfo })
            {
                p.Dock = DockStyle.Fill;
                p.Visible = false;
                this.Controls.Add(p);
            }
            ShowStep(pnlInfo, 0);
        }

        /// <summary>The service's answer: null while none came.</summary>
        public bool? Upgraded
        {
            get { return upgraded; }
        }

        private void ShowStep(WizzardPanel p, int step)
        {
            // Steps are only ever enabled here and never disabled, so the header buttons of pages
            // already passed stay enabled.
            header.WizzardSteps[step].StepEnabled = true;
            header.WizzardSteps[step].StepActive = true;
            p.Activate();
        }

        /// <summary>
        /// Sends the upgrade; without the certified connection the service cannot be asked and the
        /// upgrade fails at once.
        /// </summary>
        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            Data.User.User u = cmbUser.SelectedItem as Data.User.User;
            // No NetControl, an uncertified connection, no rider or a blank licence number all go
            // straight to the failure page, and the service is not asked.
            if (Program.NetControl == null || !Program.NetControl.Certificated || u == null || txtLicence.Text.Trim().Length == 0)
            {
                ShowResult(false);
                return;
            }
            // The button stays disabled after sending, so this page cannot queue a second request.
            btnUpgrade.Enabled = false;
            opUpgrade = new NetUpgtadeToSubscription();
            opUpgrade.LicenceNumber = txtLicence.Text.Trim();
            opUpgrade.UserID = u.GID;
            opUpgrade.Finished += new NetOperationAction(opUpgrade_Finished);
            Program.NetControl.Operations.Add(opUpgrade);
        }

        private void opUpgrade_Finished(NetOperation op)
        {
            // The operation may finish off the UI thread; BeginInvoke repeats the call on the
            // form's thread before any control is touched.
            if (InvokeRequired)
            {
                BeginInvoke(new NetOperationAction(opUpgrade_Finished), op);
                return;
            }
            // Any error the operation reports counts as a failure, and its details are not shown.
            ShowResult(!op.IsError);
        }

        private void ShowResult(bool success)
        {
            upgraded = success;
            if (success)
                lbResult.Text = Resource.UpgradeSuccessTitle + "\n\n" + Resource.UpgradeSuccessText + "\n\n" + Resource.UpgradeSucessHelp;
            else
                lbResult.Text = Resource.UpgradeFailTitle + "\n\n" + Resource.UpgradeFailText + "\n\n" + Resource.UpgradeFailHelp;
            ShowStep(pnlResult, 2);
        }

        private static Control PanelContent(WizzardPanel p)
        {
            // Expects the panel's first child to hold a control named "pnlContent". The string
            // indexer gives null when there is none, and the callers' Controls access then fails.
            return p.Controls[0].Controls["pnlContent"];
        }

        private static Label NewLabel(string text, Point loc)
        {
            Label lb = new Label();
            lb.ForeColor = Color.White;
            // A size without a unit is in points, unlike the form's 10-pixel font.
            lb.Font = new Font("Arial", 12F);
            lb.Location = loc;
            lb.Size = new Size(195, 22);
            lb.Text = text;
            return lb;
        }

        private static Button NewButton(WizzardPanel p, string text, int left)
        {
            Button btn = new Button();
            btn.BackColor = Color.WhiteSmoke;
            btn.ForeColor = Color.Black;
            btn.Location = new Point(left, 55);
            btn.Size = new Size(83, 28);
            btn.Text = text;
            // Same expectation as PanelContent, here for a control named "pnlDown"; buttons sit 55
            // pixels down inside it.
            p.Controls[0].Controls["pnlDown"].Controls.Add(btn);
            return btn;
        }
    }
}
