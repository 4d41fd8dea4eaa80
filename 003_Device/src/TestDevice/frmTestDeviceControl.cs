/*
 * Shows a small fixed tool window whose controls a simulated device reads through the DeviceSport,
 * DeviceRealWat, DeviceHeartRate, DeviceCadence and DeviceConnectionStatus properties, and whose
 * actions reach it through events. The properties hold no state of their own; they read and write
 * the controls directly. Choosing a status in the list raises onConnectionStartEvent for
 * Connecting and DeviceConnectionStatusChanged for the others. The Fail button resets the list to
 * Disconnected without a list event and then raises onConnectionFailEvent. The Press button raises
 * DeviceButtonClick with the chosen button, and setting DeviceConnectionStatus from code raises
 * the same list events as a user choice whenever it changes the selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Device.TalroDor;

namespace Device.TestDevice
{
    /// <summary>
    /// The panel that drives TestDevice and TestTransformDevice: sport, power, heart rate, cadence,
    /// connection status and the device buttons are set here and read by the device.
    /// </summary>
    public class frmTestDeviceControl : Form
    {
        public event EventHandler DeviceConnectionStatusChanged;
        public event DeviceButtonAction DeviceButtonClick;
        /// <summary>
        /// Raised only by the Fail button, after the status list has already been put back to
        /// Disconnected.
        /// </summary>
        public event EventHandler onConnectionFailEvent;
        public event EventHandler onConnectionStartEvent;

        /// <summary>
        /// Each control is created here and placed by AddRow in the constructor; its current value
        /// is the only copy of the setting it shows.
        /// </summary>
        readonly ComboBox cmbSport = new ComboBox();
        readonly NumericUpDown numWat = new NumericUpDown();
        readonly NumericUpDown numHeartRate = new NumericUpDown();
        readonly NumericUpDown numCadence = new NumericUpDown();
        readonly ComboBox cmbStatus = new ComboBox();
        readonly Button btnFail = new Button();
        readonly ComboBox cmbButton = new ComboBox();
        readonly Button btnPress = new Button();

        public frmTestDeviceControl()
        {
            Text = "Virtual Ergometer";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(260, 250);

            cmbSport.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSport.Items.AddRange(new object[] { DeviceSportType.cycling, DeviceSportType.running, DeviceSportType.rowing, DeviceSportType.walking });
            cmbSport.SelectedItem = DeviceSportType.cycling;
            // Starting values: 100 W, heart rate 120 and cadence 80, each with a minimum of 0.
            SetUpNumber(numWat, 0, 2000, 100);
            SetUpNumber(numHeartRate, 0, 250, 120);
            SetUpNumber(numCadence, 0, 250, 80);

            cmbStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbStatus.Items.AddRange(new object[] { TalroDorDevice.CONNECTION_STATUS.Disconnected, TalroDorDevice.CONNECTION_STATUS.Connecting, TalroDorDevice.CONNECTION_STATUS.Connected });
            // The start value is chosen before the handler below is attached, so building the form
            // raises no status event.
            cmbStatus.SelectedItem = TalroDorDevice.CONNECTION_STATUS.Disconnected;
            cmbStatus.SelectedIndexChanged += new EventHandler(cmbStatus_SelectedIndexChanged);

            btnFail.Text = "Fail";
            btnFail.Click += new EventHandler(btnFail_Click);

            cmbButton.DropDownStyle = ComboBoxStyle.DropDownList;
            // Every DeviceButton value is listed in the enum's declared order, and index 0
            // preselects the first one.
            foreach (DeviceButton b in Enum.GetValues(typeof(DeviceButton)))
                cmbButton.Items.Add(b);
            cmbButton.SelectedIndex = 0;
            btnPress.Text = "Press";
            btnPress.Click += new EventHandler(btnPress_Click);

            // Rows are laid out top to bottom in this order; only the Status and Button rows get a
            // button on their right.
            AddRow(0, "Sport", cmbSport, null);
            AddRow(1, "Power [W]", numWat, null);
            AddRow(2, "Heart rate", numHeartRate, null);
            AddRow(3, "Cadence", numCadence, null);
            AddRow(4, "Status", cmbStatus, btnFail);
            AddRow(5, "Button", cmbButton, btnPress);
        }

        /// <summary>
        /// Sets the range before the value because NumericUpDown rejects a Value outside
        /// Minimum..Maximum; with the default maximum of 100, a start value of 120 would throw if
        /// it were set first.
        /// </summary>
        static void SetUpNumber(NumericUpDown n, int min, int max, int value)
        {
            n.Minimum = min;
            n.Maximum = max;
            n.Value = value;
        }

        void AddRow(int row, string caption, Control input, Button action)
        {
            // Rows sit 38 px apart below a 10 px top margin: row 5 starts at y = 10 + 5 * 38 =
            // 200, and its 24 px input ends at 224, inside the 250 px client height.
            int y = 10 + row * 38;
            Controls.Add(new Label { Text = caption, Location = new Point(10, y + 3), Size = new Size(75, 20) });
            input.Location = new Point(90, y);
            // With a button, the input shrinks to 100 px and ends at x = 190. That leaves a 5 px
            // gap before the 55 px button at x = 195, which ends 10 px from the 260 px right edge.
            input.Size = new Size(action == null ? 160 : 100, 24);
            Controls.Add(input);
            if (action != null)
            {
                action.Location = new Point(195, y - 1);
                action.Size = new Size(55, 26);
                Controls.Add(action);
            }
        }

        public DeviceSportType DeviceSport
        {
            // The cast holds because the list contains only DeviceSportType values and one is
            // selected from the start.
            get { return (DeviceSportType)cmbSport.SelectedItem; }
            set { cmbSport.SelectedItem = value; }
        }

        public int DeviceRealWat
        {
            get { return (int)numWat.Value; }
            // Out-of-range values are clamped, not rejected: 2500 becomes 2000 and -5 becomes 0.
            set { numWat.Value = Math.Max(numWat.Minimum, Math.Min(numWat.Maximum, value)); }
        }

        public int DeviceHeartRate
        {
            get { return (int)numHeartRate.Value; }
            set { numHeartRate.Value = Math.Max(numHeartRate.Minimum, Math.Min(numHeartRate.Maximum, value)); }
        }

        public int DeviceCadence
        {
            get { return (int)numCadence.Value; }
            set { numCadence.Value = Math.Max(numCadence.Minimum, Math.Min(numCadence.Maximum, value)); }
        }

        /// <summary>
        /// Choosing Connecting starts a connection; Connected and Disconnected report the change.
        /// </summary>
        public TalroDorDevice.CONNECTION_STATUS DeviceConnectionStatus
        {
            // The cast holds because the list contains only the three CONNECTION_STATUS values and
            // one is always selected.
            get { return (TalroDorDevice.CONNECTION_STATUS)cmbStatus.SelectedItem; }
            set { cmbStatus.SelectedItem = value; }
        }

        void cmbStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Connecting raises only the start event, while Connected and Disconnected raise only
            // the change event, so each listener sees just its own cases.
            if (DeviceConnectionStatus == TalroDorDevice.CONNECTION_STATUS.Connecting)
            {
                if (onConnectionStartEvent != null)
                    onConnectionStartEvent(this, EventArgs.Empty);
            }
            else if (DeviceConnectionStatusChanged != null)
                DeviceConnectionStatusChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// A connection that fails drops the status back to Disconnected without a status change.
        /// </summary>
        void btnFail_Click(object sender, EventArgs e)
        {
            // Removing a new delegate for the same method and target detaches the existing one, so
            // setting Disconnected raises no list event; the handler is then attached again for
            // later choices.
            cmbStatus.SelectedIndexChanged -= new EventHandler(cmbStatus_SelectedIndexChanged);
            DeviceConnectionStatus = TalroDorDevice.CONNECTION_STATUS.Disconnected;
            cmbStatus.SelectedIndexChanged += new EventHandler(cmbStatus_SelectedIndexChanged);
            if (onConnectionFailEvent != null)
                onConnectionFailEvent(this, EventArgs.Empty);
        }

        void btnPress_Click(object sender, EventArgs e)
        {
            // The sender is passed as null, so only the chosen button is reported.
            if (DeviceButtonClick != null)
                DeviceButtonClick(null, (DeviceButton)cmbButton.SelectedItem);
        }
    }
}
