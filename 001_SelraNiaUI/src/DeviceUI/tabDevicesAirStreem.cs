/*
 * Builds the AirStreem page with one check box, and Save writes its state to ProgramSettings and
 * saves them. No running device manager is told, unlike on the ANT+, TalroDor, Cyclus2 and
 * DALTANIA pages.
 */
using System.Windows.Forms;

namespace SelraNia.UI.DeviceUI
{
    /// <summary>
    /// AirStreem devices: whether they are searched for.
    /// </summary>
    public class tabDevicesAirStreem : tabDevicesPanel
    {
        private CheckBox chkFind;

        public tabDevicesAirStreem()
            : base(5, "AirStreem", "AirStreem device settings.", "AirStreem devices are searched for on the serial ports.")
        {
            chkFind = AddCheck("Enable searching of AirStreem devices", ProgramSettings.Default.AirStreemEnabled);
        }

        public override void Save()
        {
            ProgramSettings.Default.AirStreemEnabled = chkFind.Checked;
            ProgramSettings.Default.Save();
        }
    }
}
