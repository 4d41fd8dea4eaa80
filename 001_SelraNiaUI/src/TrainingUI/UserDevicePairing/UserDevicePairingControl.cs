/*
 * Wizard page that pairs each user with one device before training. ShowData rebuilds a table with
 * a device panel per device in column 1 and a name label per user in column 0. SetUserSelection
 * then marks the first unpaired user as the current selection. Events from the device panels
 * assign that user to a panel or release it, keeping map and the labels in step. Next checks that
 * every user has a connected device, pushes bike profiles and Cyclus2 settings to the devices, may
 * ask about Joule status, disposes unpaired devices and advances the wizard.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.UI.TrainingUI.Wizzard;
using SelraNia.UI.Panels;
using Device;
using Device.Cyclus2;
using Data.User;
using Device.TalroDor;
using SelraNia.UI.Dialog;
using System.Drawing;

namespace SelraNia.UI.TrainingUI.UserDevicePairing
{
    using User = Data.User.User;

    public class UserDevicePairingControl : WizzardPanel
    {
        /// <summary>
        /// Holds the controls ShowData creates, so the next ShowData call can remove and dispose
        /// them before building new ones.
        /// </summary>
        private List<DeviceStatusControl> devPanels = new List<DeviceStatusControl>();
        private List<GraphicLabel> usrPanels = new List<GraphicLabel>();
        private GeneralDevice[] devices;
        private User[] users;
        /// <summary>
        /// Pairs each user with one device. A user is added only while unpaired and removed on
        /// release, so Add never meets a duplicate key.
        /// </summary>
        private Dictionary<User, GeneralDevice> map = new Dictionary<User, GeneralDevice>();
        /// <summary>
        /// First user in users order with no entry in map, or null once every user is paired;
        /// SetUserSelection recomputes it.
        /// </summary>
        private User selUser;

        private System.ComponentModel.IContainer components = null;
        private GraphicTablePanel table;
        private GraphicLabel lbDevices;
        private GraphicLabel lbUsers;
        protected Label lbHelp;
        private Button btnBack;
        private Button btnNext;
        private Button btnEnd;

        public UserDevicePairingControl(WizzardHeader h):base(h)
        {
            InitializeComponent();
            this.pnlContent.Paint += new PaintEventHandler(pnlContent_Paint);
        }

        /// <summary>
        /// Returns null for an unpaired user instead of throwing.
        /// </summary>
        public GeneralDevice GetUserDevice(User u)
        {
            if (!map.ContainsKey(u))
                return null;
            return map[u];
        }

        /// <summary>
        /// Hands out the live dictionary, so changes made by a caller change this page's pairings.
        /// </summary>
        public Dictionary<User,GeneralDevice> SelectedMap
        {
            get
            {
                return map;
            }
        }

        /// <summary>
        /// Draws a line under the header row and a divider right of the user column, both placed
        /// from lbUsers' bounds.
        /// </summary>
        private void pnlContent_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.DrawLine(Pens.White, new Point(10, lbUsers.Bottom), new Point(pnlContent.Width - 20, lbUsers.Bottom));
            g.DrawLine(Pens.White, new Point(lbUsers.Right + 3, lbUsers.Bottom + 5), new Point(lbUsers.Right + 3, pnlContent.Height - 10));
        }

        /// <summary>
        /// Must run before any panel event or Next click, since those read users and devices.
        /// Earlier pairings are cleared because they refer to the previous arrays.
        /// </summary>
        public void ShowData(GeneralDevice[] devs,User[] usrs)
        {
            users = usrs;
            devices = devs;
            map.Clear();

            foreach (DeviceStatusControl d in this.devPanels)
            {
                table.Controls.Remove(d);
                d.Dispose();
            }
            devPanels.Clear();
            foreach (GraphicLabel l in usrPanels)
            {
                table.Controls.Remove(l);
                l.Dispose();
            }
            usrPanels.Clear();
            for (int i = 0; i < devs.Length; i++)
            {
                GeneralDevice dev = devs[i];
                DeviceStatusControl g = new DeviceStatusControl(dev);
                g.DeviceClick += new EventHandler(c_DeviceClick);
                g.OnUserRemove += new EventHandler(c_OnUserRemove);
                g.OnUserSelect += new EventHandler(c_OnUserSelect);
                devPanels.Add(g);
                // Row 0 holds the headers, so device i goes to row i + 1.
                table.Controls.Add(g, 1, i + 1);
                g.Dock = DockStyle.Fill;
            }
            for (int i = 0; i < usrs.Length; i++)
            {
                User u = users[i];
                GraphicLabel l = new GraphicLabel();
                l.LabelText = u.LastName + " " + u.FirstName;
                table.Controls.Add(l, 0, i + 1);
                l.Dock = DockStyle.Fill;
                // The Tag carries the user so SetUserSelection can match labels against selUser
                // and map.
                l.Tag = u;
                l.ForeColor = Color.White;
                l.Font = new Font("Arial", 24, FontStyle.Bold);
                l.TextBackColoring = true;
                l.TextBackColor = Color.Black;
                l.TextBackDown = l.TextBackLeft = l.TextBackRight = l.TextBackTop = true;
                l.VerticalStringAligment = StringAlignment.Center;
                l.HorizontalTextAligment = StringAlignment.Center;
                usrPanels.Add(l);
            }
            int max = usrs.Length;
            if (devices.Length > max)
                max = devices.Length;
            // Rows 1..max share the height equally and the rest collapse to 0; row 0 holds the
            // headers. With 3 users and 4 devices, max is 4 and each row gets 100 / 4.
            for (int i = 1; i < this.table.RowCount; i++)
            {
                if (i <= max)
                    this.table.RowStyles[i].Height = 100f / ((float)max);
                else
                    this.table.RowStyles[i].Height = 0;
            }
            // With map empty, this selects users[0] and shows every label.
            SetUserSelection();
        }

        /// <summary>
        /// Ignores a panel that already holds a user, or a click when no user is waiting. Otherwise
        /// the waiting user moves to this panel. Example: with users A and B and A selected,
        /// clicking panel 1 stores A with device 1, and B becomes selected.
        /// </summary>
        private void c_OnUserSelect(object sender, EventArgs e)
        {
            DeviceStatusControl c = (DeviceStatusControl)sender;
            if (c.User != null)
                return;
            if (selUser == null)
                return;
            c.User = selUser;

            map.Add(selUser, c.SelectedDevice);

            SetUserSelection();
        }

        /// <summary>
        /// Hides labels of paired users, tints the selected user's label translucent gold (alpha
        /// 100) and leaves the rest transparent. When all are paired, selUser is null and every
        /// label is hidden.
        /// </summary>
        private void SetUserSelection()
        {
            selUser = null;
            foreach (User u in users)
            {
                if (map.ContainsKey(u))
                    continue;
                selUser = u;
                break;
            }
            foreach (GraphicLabel l in usrPanels)
            {
                // Compares references, since Tag is typed as object.
                if (l.Tag != selUser)
                {
                    if (map.ContainsKey((User)l.Tag))
                    {
                        l.Visible = false;
                    }
                    else
                    {
                        l.Visible = true;
                        l.BackColor = Color.Transparent;
                    }
                }
                else
                {
                    l.Visible = true;
                    l.BackColor = Color.FromArgb(100, Color.Gold);
                }
            }
        }

        /// <summary>
        /// Releases the panel's user. The released user can become selected again if it comes
        /// earlier in users. Example: A and B paired, C selected; removing A selects A.
        /// </summary>
        void c_OnUserRemove(object sender, EventArgs e)
        {
            DeviceStatusControl c = (DeviceStatusControl)sender;
            if (c.User == null)
                return;
            map.Remove(c.User);
            c.User = null;
            SetUserSelection();
        }

        /// <summary>
        /// Only an empty panel forwards the click. c_OnUserSelect repeats the check.
        /// </summary>
        private void c_DeviceClick(object sender, EventArgs e)
        {
            DeviceStatusControl c = (DeviceStatusControl)sender;
            if (c.User != null)
                return;
            this.c_OnUserSelect(sender, e);
        }
        

        private void btnBack_Click(object sender, EventArgs e)
        {
            this.CallPrevStep();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            
            // Starts with every device; paired devices are removed in the loop so the rest can be
            // disposed at the end.
            List<GeneralDevice> devList = new List<GeneralDevice>();
            devList.AddRange(devices);
            bool deviceAdjusted = false;

            foreach (User u in users)
            {
                // Stops at the first unpaired user, leaving the page open. Profiles and Cyclus2
                // settings for users earlier in the loop have already been written by then.
                if (!map.ContainsKey(u))
                {
                    RENVEVIADialogInfo info = new RENVEVIADialogInfo();
                    info.DialogTitle = Resource.UserNotPuttedTitle;
                    info.DialogText = Resource.UserNotPuttedText;
                    info.DialogHelpText = Resource.UserNotPuttedHelp;
                    info.Text = Resource.UserNotPuttedTitle;
                    info.ShowDialog(Program.MainForm);
                    Program.MainForm.Focus();
                    Program.MainForm.BringToFront();
                    return;
                }
                else
                {
                    GeneralDevice d = this.map[u];
                    // Every device type is checked against the TalroDor connection enum, not just
                    // TalroDor devices.
                    if (d.DeviceStatus != TalroDorDevice.CONNECTION_STATUS.Connected)
                    {
                        RENVEVIADialogInfo info = new RENVEVIADialogInfo();
                        info.DialogTitle = Resource.DeviceNotConnectedTitle;
                        info.DialogText = Resource.DeviceNotConnectedText;
                        info.DialogHelpText = Resource.DeviceNotConnectedHelp;
                        info.Text = Resource.DeviceNotConnectedTitle;
                        info.ShowDialog(Program.MainForm);
                        Program.MainForm.Focus();
                        Program.MainForm.BringToFront();
                        return;
                    }
                    devList.Remove(d);
                    // Any device with a bike profile gets the user's selected profile.
                    IDeviceBikeProfiled p = this.map[u] as IDeviceBikeProfiled;
                    if (p != null)
                        p.BikeProfile = u.Bikes.SelectedProfile;
                    // For a Cyclus2 device, finds its panel and copies crank, front count and rear
                    // count from the panel's DevSet into the device's RealSet, then saves. If the
                    // panel's manufacturer panel is not a Cyclus2 one, nothing is copied.
                    Cyclus2Device c = d as Cyclus2Device;
                    if (c != null)
                    {
                        foreach (DeviceStatusControl ctrl in devPanels)
                        {
                            if (ctrl.SelectedDevice == c)
                            {
                                Cyclus2DevStatusControl kk = ctrl.ManufacturerPanel as Cyclus2DevStatusControl;
                                if (kk == null)
                                    break;
                                c.RealSet.Crank = kk.DevSet.Crank;
                                c.RealSet.FrontCount = kk.DevSet.FrontCount;
                                c.RealSet.RearCount = kk.DevSet.RearCount;
                                kk.SaveRealSet();
                                deviceAdjusted = true;
                                break;
                            }
                        }
                    }
                }
            }

            // Settings are saved once, and only if at least one Cyclus2 device was adjusted.
            if (deviceAdjusted)
                ProgramSettings.Default.Save();

            // Only the first TalroDor device with Joule enabled but not connected triggers a
            // Yes/No prompt. Yes ends the check, even if other devices have the same state. Any
            // other answer stays on the page, after the device settings above were already saved.
            foreach (GeneralDevice d in devices)
            {
                TalroDorDevice j = d as TalroDorDevice;
                if (j == null)
                    continue;
                if (!j.JouleEnabled)
                    continue;
                if (j.Joule_Status == TalroDorDevice.CONNECTION_STATUS.Connected)
                    continue;
                RENVEVIADialog dialog = new RENVEVIADialog();
                dialog.DialogButtonsFormat = (RENVEVIADialogButton.Yes | RENVEVIADialogButton.No);
                dialog.DialogTitle = Resource.JouleNotConnectedTitle;
                dialog.DialogText = Resource.JouleNotConnectedText;
                dialog.DialogHelpText = Resource.JouleNotConnectedHelp;
                dialog.Text = Resource.JouleNotConnectedTitle;
                if (dialog.ShowDialog(Program.MainForm) != DialogResult.Yes)
                {
                    Program.MainForm.Focus();
                    Program.MainForm.BringToFront();
                    return;
                }
                Program.MainForm.Focus();
                Program.MainForm.BringToFront();
                break;
            }

            // Unpaired devices are disposed here. Paired ones stay reachable through map and
            // GetUserDevice for the next step.
            foreach (GeneralDevice dev in devList)
                dev.Dispose();
            this.CallNextStep();
        }

        private void btnEnd_Click(object sender, EventArgs e)
        {
            this.CallEnd();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout from resources. Row 0 of the table holds the lbUsers header in
        /// column 0 and lbDevices in column 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDevicePairingControl));
            this.table = new GraphicTablePanel();
            this.lbDevices = new GraphicLabel();
            this.lbUsers = new GraphicLabel();
            this.lbHelp = new Label();
            this.btnBack = new Button();
            this.btnNext = new Button();
            this.btnEnd = new Button();
            this.pnlBody.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlDown.SuspendLayout();
            this.table.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            resources.ApplyResources(this.pnlBody, "pnlBody");
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.table);
            resources.ApplyResources(this.pnlContent, "pnlContent");
            // 
            // pnlWizzardNavigation
            // 
            resources.ApplyResources(this.pnlWizzardNavigation, "pnlWizzardNavigation");
            // 
            // pnlDown
            // 
            this.pnlDown.Controls.Add(this.btnEnd);
            this.pnlDown.Controls.Add(this.lbHelp);
            this.pnlDown.Controls.Add(this.btnBack);
            this.pnlDown.Controls.Add(this.btnNext);
            resources.ApplyResources(this.pnlDown, "pnlDown");
            this.pnlDown.Controls.SetChildIndex(this.imgHelp, 0);
            this.pnlDown.Controls.SetChildIndex(this.btnNext, 0);
            this.pnlDown.Controls.SetChildIndex(this.btnBack, 0);
            this.pnlDown.Controls.SetChildIndex(this.lbHelp, 0);
            this.pnlDown.Controls.SetChildIndex(this.btnEnd, 0);
            // 
            // table
            // 
            resources.ApplyResources(this.table, "table");
            this.table.Controls.Add(this.lbDevices, 1, 0);
            this.table.Controls.Add(this.lbUsers, 0, 0);
            this.table.Name = "table";
            // 
            // lbDevices
            // 
            this.lbDevices.BackColor = Color.Transparent;
            resources.ApplyResources(this.lbDevices, "lbDevices");
            this.lbDevices.ForeColor = Color.Gold;
            this.lbDevices.HorizontalTextAligment = StringAlignment.Center;
            this.lbDevices.Name = "lbDevices";
            this.lbDevices.TextBackColor = Color.Black;
            this.lbDevices.TextBackColoring = true;
            this.lbDevices.TextBackDown = true;
            this.lbDevices.TextBackLeft = true;
            this.lbDevices.TextBackRight = true;
            this.lbDevices.TextBackTop = true;
            this.lbDevices.VerticalStringAligment = StringAlignment.Center;
            // 
            // lbUsers
            // 
            this.lbUsers.BackColor = Color.Transparent;
            resources.ApplyResources(this.lbUsers, "lbUsers");
            this.lbUsers.ForeColor = Color.Gold;
            this.lbUsers.HorizontalTextAligment = StringAlignment.Center;
            this.lbUsers.Name = "lbUsers";
            this.lbUsers.TextBackColor = Color.Black;
            this.lbUsers.TextBackColoring = true;
            this.lbUsers.TextBackDown = true;
            this.lbUsers.TextBackLeft = true;
            this.lbUsers.TextBackRight = true;
            this.lbUsers.TextBackTop = true;
            this.lbUsers.VerticalStringAligment = StringAlignment.Center;
            // 
            // lbHelp
            // 
            resources.ApplyResources(this.lbHelp, "lbHelp");
            this.lbHelp.ForeColor = Color.White;
            this.lbHelp.Name = "lbHelp";
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.BackColor = Color.WhiteSmoke;
            this.btnBack.ForeColor = Color.Black;
            this.btnBack.Name = "btnBack";
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.BackColor = Color.WhiteSmoke;
            this.btnNext.ForeColor = Color.Black;
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // btnEnd
            // 
            resources.ApplyResources(this.btnEnd, "btnEnd");
            this.btnEnd.BackColor = Color.WhiteSmoke;
            this.btnEnd.ForeColor = Color.Black;
            this.btnEnd.Name = "btnEnd";
            this.btnEnd.UseVisualStyleBackColor = false;
            this.btnEnd.Click += new EventHandler(this.btnEnd_Click);
            // 
            // UserDevicePairingControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "UserDevicePairingControl";
            this.pnlBody.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlDown.ResumeLayout(false);
            this.table.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
