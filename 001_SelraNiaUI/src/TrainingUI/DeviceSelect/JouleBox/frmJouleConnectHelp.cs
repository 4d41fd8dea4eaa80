/*
 * Help dialog that waits for a device to connect: it shows one of two help texts based on the
 * saved choice, polls both devices on a timer and closes as soon as either reports Connected.
 * button1 opens the connection wizard over it.
 */
using System;
using System.Windows.Forms;
using Device.TalroDor;
using SelraNia.UI.Panels;
using SelraNia.UI.TrainingUI.DeviceSelect.JouleWizzard;

namespace SelraNia.UI.TrainingUI.DeviceSelect.JouleBox
{
    public partial class frmJouleConnectHelp : Form
    {
        private Device.TalroDor.TalroDorDevice deviceTalrodor;
        private Device.ANTDevice.AntDevice deviceANt;

        public frmJouleConnectHelp(Device.ANTDevice.AntDevice dAnt, Device.TalroDor.TalroDorDevice dTalrodor) {
            InitializeComponent();
            deviceANt = dAnt;
            deviceTalrodor = dTalrodor;
            // Choice 1 keeps only the multiremote text; every other value keeps only the Joule
            // text.
            if ((ProgramSettings.Default.JouleChoise == 1)) {
                lbJouleHelp.Visible = false;
            } else {
                lbMultiremoteHelp.Visible = false;
            }
            tmrCheck.Enabled = true;
        }

        private void btnNext_Click(object sender, EventArgs e) {
            // Closing ends the dialog; the timer is stopped so the polling ends with it.
            tmrCheck.Enabled = false;
            base.Close();
        }

        private void tmrCheck_Tick(object sender, EventArgs e) {
            // Either device may be null; each is checked on its own, so a connection on either one
            // closes the form.
            if((deviceANt!=null)&&(deviceANt.Joule_Status==TalroDorDevice.CONNECTION_STATUS.Connected)) {
                btnNext_Click(null,null);
            }
            if((deviceTalrodor!=null)&&(deviceTalrodor.Joule_Status==TalroDorDevice.CONNECTION_STATUS.Connected)) {
                btnNext_Click(null, null);
            }
        }

        /// <summary>
        /// Modal, so this handler returns only after the wizard closes.
        /// </summary>
        private void button1_Click(object sender, EventArgs e) {
            frmJouleWizzard2 jw = new frmJouleWizzard2();
            jw.ShowDialog(this);
            jw = null;
        }
    }
}
