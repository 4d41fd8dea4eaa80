/*
 * Fills a checked list with the devices the manager reports and returns the ticked ones as the
 * page's selection. The list is filled at construction, after StartFinding, and whenever the
 * manager raises device-created or device-connected. Filling only adds devices not already listed,
 * so it never removes or duplicates entries. Manager events are moved onto the UI thread before
 * the list is touched, and Dispose unsubscribes them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Device;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.DeviceSelect
{
    /// <summary>
    /// Device page of one maker: the devices its manager knows, to tick. StartFinding looks for
    /// new ones; devices the manager creates or connects later join the list.
    /// </summary>
    public class DeviceListSelectControl : DeviceSelectControl
    {
        private DeviceManager manager;
        private CheckedListBox lstDevices;
        private Button btnBack;
        private Button btnNext;
        private Button btnEnd;
        private DeviceAction deviceHandler;

        public DeviceListSelectControl(DeviceManager m, WizzardHeader h)
            : base(h)
        {
            manager = m;
            lstDevices = new CheckedListBox();
            lstDevices.Dock = DockStyle.Fill;
            lstDevices.CheckOnClick = true;
            lstDevices.FormattingEnabled = true;
            // Items are the device objects themselves; this handler only changes the shown text to
            // the device's type name, so checked items cast straight back to GeneralDevice.
            lstDevices.Format += delegate(object s, ListControlConvertEventArgs e) { e.Value = GeneralDevice.GetDeviceTypeName((GeneralDevice)e.ListItem); };
            pnlContent.Controls.Add(lstDevices);
            // Buttons are placed from the bottom panel's size at construction, e.g. a
            // 600-pixel-wide panel puts back at x=330 and next at x=420, both 40 pixels above its
            // bottom edge.
            btnBack = WizzardPagePanel.AddButton(pnlDown, "<<", new Point(pnlDown.Width - 270, pnlDown.Height - 40));
            btnNext = WizzardPagePanel.AddButton(pnlDown, ">>", new Point(pnlDown.Width - 180, pnlDown.Height - 40));
            btnEnd = WizzardPagePanel.AddButton(pnlDown, "X", new Point(40, pnlDown.Height - 40));
            btnBack.Click += delegate { CallPrevStep(); };
            btnNext.Click += delegate { CallNextStep(); };
            btnEnd.Click += delegate { CallEnd(); };
            // With a null manager the list stays empty and no events are subscribed; StartFinding
            // and Dispose check for this too.
            if (manager != null)
            {
                // One delegate serves both events and is stored so Dispose can remove it.
                deviceHandler = new DeviceAction(manager_onDevice);
                manager.onDeviceCreated += deviceHandler;
                manager.onDeviceConnected += deviceHandler;
                FillDevices();
            }
        }

        void manager_onDevice(GeneralDevice dev)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(FillDevices));
            else
                FillDevices();
        }

        private void FillDevices()
        {
            GeneralDevice[] devs = manager.GetDevices();
            // A null array is treated as no devices.
            if (devs == null)
                return;
            foreach (GeneralDevice d in devs)
                if (!lstDevices.Items.Contains(d))
                    lstDevices.Items.Add(d);
        }

        /// <summary>
        /// Asks the manager for new devices.
        /// </summary>
        public void StartFinding()
        {
            if (manager == null)
                return;
            manager.FindNewDevices();
            // Refills right away to show what the manager holds now; devices reported later still
            // arrive through the events.
            FillDevices();
        }

        public override GeneralDevice[] SelectedDevices
        {
            get
            {
                // Builds a new array on each read, in list order; it is empty when nothing is
                // ticked.
                List<GeneralDevice> l = new List<GeneralDevice>();
                foreach (object o in lstDevices.CheckedItems)
                    l.Add((GeneralDevice)o);
                return l.ToArray();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Runs whether or not disposing, and clearing the delegate makes a second Dispose skip
            // this block.
            if (manager != null && deviceHandler != null)
            {
                manager.onDeviceCreated -= deviceHandler;
                manager.onDeviceConnected -= deviceHandler;
                deviceHandler = null;
            }
            base.Dispose(disposing);
        }
    }
}
