/*
 * Builds the ELNERIO page with a single search check box. Save writes its state to
 * ProgramSettings.DevFindElnerio and saves, and no running device manager is told.
 */
using System.Windows.Forms;

namespace SelraNia.UI.DeviceUI
{
    /// <summary>
    /// ELNERIO devices: whether they are searched for.
    /// </summary>
    public class tabDevicesElnerio : tabDevicesPanel
    {
        private CheckBox chkFind;

        public tabDevicesElnerio()
            : base(1, "ELNERIO", "ELNERIO device settings.", "ELNERIO devices are searched for on the serial ports.")
        {
            chkFind = AddCheck("Enable searching of ELNERIO devices", ProgramSettings.Default.DevFindElnerio);
        }

        public override void Save()
        {
            ProgramSettings.Default.DevFindElnerio = chkFind.Checked;
            ProgramSettings.Default.Save();
        }
    }
}
