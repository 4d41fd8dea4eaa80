/*
 * Shows a device's connection state beside a combo box of three choices, whose index is loaded
 * from and saved to ProgramSettings.Default.JouleChoise. Any choice past the first shows the
 * status check box, the background panel needs that plus Connected, and antCommunication picks
 * which of two icons is visible.
 */
using System;
using System.Windows.Forms;
using Device.TalroDor;
using SelraNia.UI.Panels;
using SelraNia.UI.Tracks.LocalDetail.GraphicBoxes;
using SelraNia.UI.TrainingUI.DeviceSelect.JouleWizzard;

namespace SelraNia.UI.TrainingUI.DeviceSelect.JouleBox
{
    public partial class TalroDorJouleConnecting:GraphicControl
    {
        private int devPos = 0;
        /// <summary>
        /// The saved choice must be -1 to 2 or setting SelectedIndex throws; the handler is
        /// attached afterwards so loading it does not save it back.
        /// </summary>
        public TalroDorJouleConnecting(int dPos)
            : base() {
            devPos = dPos;
            InitializeComponent();
            cmbSelectDifferent.Items.Add(Resource.JOULE_USE_KEYBOARD);
            cmbSelectDifferent.Items.Add(Resource.JOULE_USE_MULTIREMOTE);
            cmbSelectDifferent.Items.Add(Resource.JOULE_USE_JOULE);
            cmbSelectDifferent.SelectedIndex = ProgramSettings.Default.JouleChoise;
            cmbSelectDifferent.SelectedIndexChanged += SelectedIndexChanged;
            chkStatus.Visible = cmbSelectDifferent.SelectedIndex > 0;
            Connected = false;
        }

        private void SelectedIndexChanged(object sender, EventArgs e) {
            chkStatus.Visible = cmbSelectDifferent.SelectedIndex > 0;
            imgBack.Visible = Connected && cmbSelectDifferent.SelectedIndex > 0;
            // Index -1 (no selection) is not stored, so the last real choice stays saved.
            if (cmbSelectDifferent.SelectedIndex >= 0) {
                ProgramSettings.Default.JouleChoise = cmbSelectDifferent.SelectedIndex;
                ProgramSettings.Default.Save();
            }
        }

        #region Properties

        /// <summary>
        /// Backed by the check box rather than a field; the setter reapplies the same imgBack rule
        /// as SelectedIndexChanged.
        /// </summary>
        public bool Connected {
            get {
                return chkStatus.CheckValue;
            }
            set {
                chkStatus.CheckValue = value;
                imgBack.Visible = value && cmbSelectDifferent.SelectedIndex > 0;
            }
        }

        public bool antCommunication {
            get {
                return imgAnt.Visible;
            }
            // After a set exactly one icon shows: true shows imgAnt, false shows imgBle.
            set {
                imgAnt.Visible = value;
                imgBle.Visible = !value;
            }
        }

        public int DevicePosition {
            get {
                return devPos;
            }
            set {
                devPos = value;
            }
        }

        #endregion

        /// <summary>
        /// Opens the wizard modally, owned by the main form, then refocuses the main form.
        /// </summary>
        private void btnSetConnection_Click(object sender, EventArgs e) {
            frmJouleWizzard2 jw = new frmJouleWizzard2();
            jw.ShowDialog(Program.MainForm);
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
        }
    }
}
