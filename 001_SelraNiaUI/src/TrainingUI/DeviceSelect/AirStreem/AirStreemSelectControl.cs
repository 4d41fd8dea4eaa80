using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.DeviceSelect.AirStreem
{
    /// <summary>
    /// Device page for AirStreem devices.
    /// </summary>
    public class AirStreemSelectControl : DeviceListSelectControl
    {
        public AirStreemSelectControl(WizzardHeader h)
            : base(Program.Devices.AirStreemManager, h)
        {
        }
    }
}
