/*
 * Shows one device in the pairing grid as an inner panel picked by device type, which this control
 * wraps, sizes to fill and forwards events from. The inner panel shows the device name, the
 * rider's name and a remove button. Its remove and select events are re-raised by the wrapper with
 * the wrapper as sender. A click on the wrapper, the inner panel or one of its labels first runs
 * the content's ClickEvent and then raises DeviceClick. ClickEvent raises OnUserSelect only when
 * no rider is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Device;
using Device.Cyclus2;

namespace SelraNia.UI.TrainingUI.UserDevicePairing
{
    /// <summary>
    /// One device in the pairing grid: its maker's panel (ManufacturerPanel) showing the device and
    /// the rider put on it. A click asks for the rider; the panel's remove takes the rider off.
    /// Both are reported with this control as sender.
    /// </summary>
    public class DeviceStatusControl : SelraNia.UI.Panels.GraphicPanel
    {
        public event EventHandler DeviceClick;
        public event EventHandler OnUserRemove;
        public event EventHandler OnUserSelect;

        private GeneralDevice device;
        private IDeviceStatusControlContent content;

        public DeviceStatusControl(GeneralDevice dev)
        {
            device = dev;
            // Cyclus2 devices get the panel with gearing inputs; any other device type gets the
            // plain content.
            Cyclus2Device c = dev as Cyclus2Device;
            if (c != null)
                content = new Cyclus2DevStatusControl(c);
            else
                content = new DeviceStatusContent(dev);
            // Listeners get this control as sender, not the inner panel, so they can read
            // SelectedDevice from it.
            content.OnUserRemove += delegate { if (OnUserRemove != null) OnUserRemove(this, EventArgs.Empty); };
            content.OnUserSelect += delegate { if (OnUserSelect != null) OnUserSelect(this, EventArgs.Empty); };
            content.Dock = DockStyle.Fill;
            Controls.Add((Control)content);
            ((Control)content).Click += delegate { CallClick(); };
        }

        private void CallClick()
        {
            // ClickEvent runs before DeviceClick, so on a device without a rider OnUserSelect is
            // raised first.
            content.ClickEvent();
            if (DeviceClick != null)
                DeviceClick(this, EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            CallClick();
        }

        public GeneralDevice SelectedDevice
        {
            get { return device; }
        }

        public IDeviceStatusControlContent ManufacturerPanel
        {
            get { return content; }
        }

        /// <summary>
        /// The rider on the device, null for none.
        /// </summary>
        public Data.User.User User
        {
            get { return content.SelectedUser; }
            set { content.SelectedUser = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && content != null)
            {
                // The content is taken out of Controls before it is disposed and then set to null,
                // so a second Dispose call skips this block.
                Controls.Remove((Control)content);
                content.Dispose();
                content = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The device's name, the rider's name and a button taking the rider off.
    /// </summary>
    public class DeviceStatusContent : SelraNia.UI.Panels.GraphicPanel, IDeviceStatusControlContent
    {
        public event EventHandler OnUserRemove;
        public event EventHandler OnUserSelect;

        private Data.User.User user;
        protected Label lbDevice;
        protected Label lbUser;
        private Button btnRemove;

        public DeviceStatusContent(GeneralDevice dev)
        {
            lbDevice = AddLabel(GeneralDevice.GetDeviceTypeName(dev), new Point(5, 5), Color.White);
            lbUser = AddLabel("", new Point(5, 30), Color.Gold);
            btnRemove = new Button();
            btnRemove.Text = "X";
            btnRemove.Size = new Size(30, 24);
            btnRemove.Location = new Point(210, 28);
            btnRemove.BackColor = Color.WhiteSmoke;
            btnRemove.Visible = false;
            // The button only raises OnUserRemove and leaves the user in place; a listener has to
            // set SelectedUser to null to clear the label and hide the button.
            btnRemove.Click += delegate { if (OnUserRemove != null) OnUserRemove(this, EventArgs.Empty); };
            Controls.Add(btnRemove);
        }

        protected Label AddLabel(string text, Point p, Color c)
        {
            Label l = new Label();
            l.Text = text;
            l.Location = p;
            l.Size = new Size(200, 22);
            l.ForeColor = c;
            l.BackColor = Color.Transparent;
            // A label click is passed to this panel's OnClick, which raises its Click event; the
            // wrapper listens to that event, so label clicks also reach CallClick.
            l.Click += delegate { OnClick(EventArgs.Empty); };
            Controls.Add(l);
            return l;
        }

        public Data.User.User SelectedUser
        {
            get { return user; }
            set
            {
                user = value;
                // Shows the last name, a space, then the first name; null clears the label and
                // hides the remove button.
                lbUser.Text = (user == null) ? "" : user.LastName + " " + user.FirstName;
                btnRemove.Visible = user != null;
            }
        }

        /// <summary>
        /// A click on a device without a rider asks for the one in turn.
        /// </summary>
        public void ClickEvent()
        {
            if (user == null && OnUserSelect != null)
                OnUserSelect(this, EventArgs.Empty);
        }
    }
}
