/*
 * Builds the ANT+ page on the shared tabDevicesPanel frame: rows for searching, the plain trainer
 * and its wheel circumference. When a device set is running, it also shows the ANT manager's
 * profile list with Rename and Delete buttons. Save writes the three values to ProgramSettings,
 * sets the global circumference and passes the flags to the manager. The manager and the list
 * exist only when Program.Devices was set at construction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Device.ANTDevice;
using Device.TalroDor.LowEndProfileFunction;

namespace SelraNia.UI.DeviceUI
{
    /// <summary>
    /// ANT+ sensors: searching, a plain trainer read through its wheel sensor (with the wheel
    /// circumference), and the sensor profiles the AntDevicesManager keeps (rename, delete). Saved
    /// values are handed to the running manager as at the start.
    /// </summary>
    public class tabDevicesANT : tabDevicesPanel
    {
        private CheckBox chkFind;
        private CheckBox chkLowEnd;
        private NumericUpDown upCircumference;
        private DeviceProfilesListANT lstProfiles;
        private Button btnRename;
        private Button btnDelete;
        private AntDevicesManager manager;

        public tabDevicesANT()
            : base(4, "ANT+", "ANT+ device settings.", Resource.ANTStickNotConnectedText)
        {
            chkFind = AddCheck("Enable searching of ANT+ devices", ProgramSettings.Default.DevFindANT);
            chkLowEnd = AddCheck(Resource.DevTypeTrainerOrIC, ProgramSettings.Default.DevLowEnd);
            upCircumference = AddNumber("Wheel circumference (mm)", 500, 10000, ProgramSettings.Default.DevLowEndCircumference, 0);
            // Without a running device set the page stops after the three rows. There is no list
            // and no buttons, and manager stays null, which Save and Dispose check for.
            if (Program.Devices == null)
                return;
            manager = Program.Devices.ANTManager;
            lstProfiles = new DeviceProfilesListANT(manager);
            lstProfiles.Location = new Point(12, rowTop);
            // The list fills the space from the current row down to 4 pixels above 240. After
            // three rows rowTop is 125, so the height is 240 − 125 − 4 = 111.
            lstProfiles.Size = new Size(440, 240 - rowTop - 4);
            pnlTabBody.Controls.Add(lstProfiles);
            btnRename = NewButton(Resource.RenameDialogTitle, new Point(458, rowTop), new Size(109, 28));
            btnDelete = NewButton(Resource.DeleteProfilleQuestionTitle, new Point(458, rowTop + 32), new Size(109, 28));
            btnRename.Anchor = btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRename.Click += delegate { RenameProfile(SelectedProfile(lstProfiles)); };
            btnDelete.Click += delegate { DeleteProfile(manager.Profiles, SelectedProfile(lstProfiles)); };
        }

        public override void Save()
        {
            ProgramSettings.Default.DevFindANT = chkFind.Checked;
            ProgramSettings.Default.DevLowEnd = chkLowEnd.Checked;
            ProgramSettings.Default.DevLowEndCircumference = (int)upCircumference.Value;
            ProgramSettings.Default.Save();
            // The static circumference is read back from the saved setting, so it equals the
            // number just chosen.
            TalroDorProfileFunctionManager.GlobalCircumference = ProgramSettings.Default.DevLowEndCircumference;
            if (manager != null)
            {
                // Searching stays on when either box is ticked, so ticking only the plain trainer
                // still keeps the manager searching.
                manager.FindingEnabled = chkFind.Checked || chkLowEnd.Checked;
                manager.LowEndStyle = chkLowEnd.Checked;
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
