/*
 * Shows the list of devices held by whichever Cyclus2 manager its caller passes in, under the
 * given wizard header.
 */
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.DeviceSelect.CYCLUS
{
    /// <summary>
    /// Device page for Cyclus2 trainers.
    /// </summary>
    public class CyclusDeviceSelectControl : DeviceListSelectControl
    {
        /// <summary>
        /// The caller supplies the manager, whereas the AirStreem, Elite and ErgoLine pages take
        /// theirs from Program.Devices.
        /// </summary>
        public CyclusDeviceSelectControl(Device.Cyclus2.Cyclus2DeviceManager m, WizzardHeader h)
            : base(m, h)
        {
        }
    }
}
