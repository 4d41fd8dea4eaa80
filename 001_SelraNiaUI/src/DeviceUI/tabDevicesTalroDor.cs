/*
 * Builds the TalroDor page: check boxes for searching, cadence and heart rate. When a device set
 * is running, it adds the manager's profile list with Rename, Delete and PowerBeam calibration
 * buttons. A change of selection re-evaluates which buttons are enabled, and calibration opens
 * frmPowerBeamCalibration on the manager's first device. Save writes the three flags to
 * ProgramSettings and passes them to the manager.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Device.TalroDor;
using SelraNia.UI.DeviceUI.Calibration;

namespace SelraNia.UI.DeviceUI
{
    /// <summary>
    /// TalroDor devices: searching, the cadence and heart rate sensors, and the device profiles the
    /// TalroDorDeviceManager keeps (rename, delete, PowerBeam calibration). Saved values are handed
    /// to the running manager as at the start.
    /// </summary>
    public class tabDevicesTalroDor : tabDevicesPanel
    {
        private CheckBox chkFind;
        private CheckBox chkCadence;
        private CheckBox chkHeartRate;
        private DeviceProfilesList lstProfiles;
        private Button btnRename;
        private Button btnDelete;
        private Button btnCalibrate;
        private TalroDorDeviceManager manager;

        public tabDevicesTalroDor()
            : base(0, "TalroDor", "TalroDor device settings.", "TalroDor devices are searched for through the ANT+ stick. A PowerBeam trainer is calibrated from its profile.")
        {
            chkFind = AddCheck("Enable searching of TalroDor devices", ProgramSettings.Default.DevFindTalroDor);
            chkCadence = AddCheck(Resource.deviceCadence, ProgramSettings.Default.DevRENVEVIACadenceEnabled);
            chkHeartRate = AddCheck(Resource.deviceHeartRate, ProgramSettings.Default.DevRENVEVIAHeartRateEnabled);
            // Without a running device set only the three check boxes exist. The manager, list and
            // buttons stay null, which Save and Dispose allow for, and UpdateButtons is never
            // reached.
            if (Program.Devices == null)
                return;
            manager = Program.Devices.TalroDorManager;
            lstProfiles = new DeviceProfilesList(manager);
            lstProfiles.Location = new Point(12, rowTop);
            // After three rows rowTop is 125, so the list is 240 − 125 − 4 = 111 pixels high and
            // ends above the help text.
            lstProfiles.Size = new Size(440, 240 - rowTop - 4);
            pnlTabBody.Controls.Add(lstProfiles);
            btnRename = NewButton(Resource.RenameDialogTitle, new Point(458, rowTop), new Size(109, 28));
            btnDelete = NewButton(Resource.DeleteProfilleQuestionTitle, new Point(458, rowTop + 32), new Size(109, 28));
            btnCalibrate = NewButton(Resource.deviceRU_PowerBeam, new Point(458, rowTop + 64), new Size(109, 28));
            btnRename.Anchor = btnDelete.Anchor = btnCalibrate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRename.Click += delegate { RenameProfile(SelectedProfile(lstProfiles)); };
            btnDelete.Click += delegate { DeleteProfile(manager.Profiles, SelectedProfile(lstProfiles)); };
            btnCalibrate.Click += new EventHandler(btnCalibrate_Click);
            lstProfiles.Items.ItemSelectChange += delegate { UpdateButtons(); };
            // Called once here so all three buttons start disabled while nothing is selected.
            UpdateButtons();
        }

        /// <summary>
        /// Calibration needs a PowerBeam profile and a TalroDor device to run it through.
        /// </summary>
        private void UpdateButtons()
        {
            TalroDorDeviceProfile p = SelectedProfile(lstProfiles);
            btnRename.Enabled = btnDelete.Enabled = p != null;
            // The device count is read only when the selection changes. A device that connects or
            // drops later does not update the button until then, so the click handler checks
            // again.
            btnCalibrate.Enabled = p != null && p.ProfileType == TalroDorDeviceProfileType.RU_PowerBeam && manager.Devices.Count > 0;
        }

        private void btnCalibrate_Click(object sender, EventArgs e)
        {
            TalroDorDeviceProfile p = SelectedProfile(lstProfiles);
            // These checks are repeated because the devices can change after the button was
            // enabled.
            if (p == null || manager.Devices.Count == 0)
                return;
            // The first device in the manager's list runs the calibration, and using disposes the
            // form once ShowDialog returns.
            using (frmPowerBeamCalibration frm = new frmPowerBeamCalibration(manager.Devices[0], p))
                frm.ShowDialog(ParentForm);
        }

        public override void Save()
        {
            ProgramSettings.Default.DevFindTalroDor = chkFind.Checked;
            ProgramSettings.Default.DevRENVEVIACadenceEnabled = chkCadence.Checked;
            ProgramSettings.Default.DevRENVEVIAHeartRateEnabled = chkHeartRate.Checked;
            ProgramSettings.Default.Save();
            if (manager != null)
            {
                // The values are set on the manager before its Save is called, so that call sees
                // them.
                manager.FindingEnabled = chkFind.Checked;
                manager.CadenceEnabled = chkCadence.Checked;
                manager.HeartRateEnabled = chkHeartRate.Checked;
                manager.Save();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && lstProfiles != null)
                lstProfiles.Dispose();
            base.Dispose(disposing);
        }
    }
}
