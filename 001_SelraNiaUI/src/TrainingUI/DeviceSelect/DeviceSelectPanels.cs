using System.Drawing;
using System.Windows.Forms;
using Device.ANTDevice;
using Device.TalroDor;

namespace SelraNia.UI.TrainingUI.DeviceSelect
{
    /// <summary>
    /// A note over a device page: a text in the middle of a dark panel.
    /// </summary>
    public class pnlANTStickWait : SelraNia.UI.Panels.GraphicPanel
    {
        protected Label lbText;

        public pnlANTStickWait()
        {
            lbText = new Label();
            lbText.Dock = DockStyle.Fill;
            lbText.TextAlign = ContentAlignment.MiddleCenter;
            lbText.ForeColor = Color.White;
            lbText.BackColor = Color.Transparent;
            lbText.Text = "ANT+";
            BackColor = Color.FromArgb(200, Color.Black);
            Controls.Add(lbText);
        }
    }

    /// <summary>
    /// Covers the device page while an unsupported ANT+ stick is plugged in; ShadowedControl is
    /// the content it covers.
    /// </summary>
    public class pnlBadStick : pnlANTStickWait
    {
        public pnlBadStick()
        {
            lbText.Text = Resource.BadStickMessageText;
        }

        public Control ShadowedControl { get; set; }
    }

    /// <summary>
    /// The Joule row of a device page: whether the rider's Joule is in use and connected.
    /// </summary>
    public class ANTDeviceJouleBox : SelraNia.UI.Panels.GraphicPanel
    {
        private TalroDorDevice device;
        private Label lbStatus;

        public ANTDeviceJouleBox(AntDevicesManager antMan, AntDevice antDev, TalroDorDeviceManager man, TalroDorDevice dev, int index)
        {
            lbStatus = new Label();
            lbStatus.Dock = DockStyle.Fill;
            lbStatus.ForeColor = Color.White;
            lbStatus.BackColor = Color.Transparent;
            lbStatus.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(lbStatus);
            SetDevice(antDev, dev, index);
        }

        public TalroDorDeviceProfile RUProfile { get; set; }

        public void SetDevice(AntDevice antDev, TalroDorDevice dev, int index)
        {
            device = dev;
            RefreshData();
        }

        public void RefreshData()
        {
            if (device == null || !device.JouleEnabled)
                lbStatus.Text = "Joule: -";
            else
                lbStatus.Text = "Joule: " + device.Joule_Status;
        }
    }
}

namespace SelraNia.UI.TrainingUI.DeviceSelect.DeviceWizzard
{
    /// <summary>
    /// Helps to connect another device: each Find looks for new devices and shows how many the
    /// manager knows beside the ones already taken.
    /// </summary>
    public class frmDeviceConnectWizzard : Form
    {
        public frmDeviceConnectWizzard(TalroDorDeviceManager man, int selectedCount)
        {
            Text = "Devices";
            ClientSize = new Size(360, 120);
            StartPosition = FormStartPosition.CenterParent;
            Label lb = new Label();
            lb.SetBounds(10, 10, 340, 40);
            Button find = new Button();
            find.Text = "Find";
            find.SetBounds(10, 70, 100, 30);
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(250, 70, 100, 30);
            MethodInvoker show = delegate { lb.Text = string.Format("{0} / {1}", selectedCount, man.Devices.Count); };
            find.Click += delegate { man.FindNewDevices(); show(); };
            show();
            Controls.Add(lb);
            Controls.Add(find);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}

namespace SelraNia.UI.TrainingUI.DeviceSelect.JouleWizzard
{
    /// <summary>
    /// The steps of pairing a Joule with the trainer, one page at a time.
    /// </summary>
    public class frmJouleWizzard2 : Form
    {
        public frmJouleWizzard2()
        {
            Text = "Joule";
            ClientSize = new Size(360, 120);
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(250, 70, 100, 30);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
