using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.DeviceSelect.ErgoLine
{
    /// <summary>
    /// Device page for ErgoLine ergometers.
    /// </summary>
    public class ErgoLineSelectControl : DeviceListSelectControl
    {
        public ErgoLineSelectControl(WizzardHeader h)
            : base(Program.Devices.ErgoLineManager, h)
        {
        }
    }
}
