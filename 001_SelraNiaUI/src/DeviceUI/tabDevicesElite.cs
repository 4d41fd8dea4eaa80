/*
 * Builds the Elite page with a single search check box. Save writes its state to
 * ProgramSettings.EliteEnabled and saves, and no running device manager is told.
 */
using System.Windows.Forms;

namespace SelraNia.UI.DeviceUI
{
    /// <summary>
    /// Elite devices: whether they are searched for.
    /// </summary>
    public class tabDevicesElite : tabDevicesPanel
    {
        private CheckBox chkFind;

        public tabDevicesElite()
            : base(6, "Elite", "Elite device settings.", "Elite devices are searched for on the serial ports.")
        {
            chkFind = AddCheck("Enable searching of Elite devices", ProgramSettings.Default.EliteEnabled);
        }

        public override void Save()
        {
            ProgramSettings.Default.EliteEnabled = chkFind.Checked;
            ProgramSettings.Default.Save();
        }
    }
}
