using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.DeviceSelect.ELITE
{
    /// <summary>
    /// Device page for Elite trainers.
    /// </summary>
    public class EliteSelectControl : DeviceListSelectControl
    {
        public EliteSelectControl(WizzardHeader h)
            : base(Program.Devices.EliteManager, h)
        {
        }
    }
}
