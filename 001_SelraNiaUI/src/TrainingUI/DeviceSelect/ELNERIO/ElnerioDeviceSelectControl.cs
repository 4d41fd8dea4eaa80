/*
 * Lists the devices of an ELNERIO manager by handing it to the shared list page; adds nothing of
 * its own.
 */
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.DeviceSelect.ELNERIO
{
    /// <summary>
    /// Device page for ELNERIO trainers.
    /// </summary>
    public class ElnerioDeviceSelectControl : DeviceListSelectControl
    {
        public ElnerioDeviceSelectControl(Device.ELNERIO.ElnerioDeviceManager m, WizzardHeader h)
            : base(m, h)
        {
        }
    }
}
