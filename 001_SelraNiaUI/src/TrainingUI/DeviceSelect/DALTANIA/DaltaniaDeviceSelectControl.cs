/*
 * Lists the devices of a DALTANIA manager by handing it to the shared list page; adds nothing of
 * its own.
 */
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.DeviceSelect.DALTANIA
{
    /// <summary>
    /// Device page for DALTANIA trainers.
    /// </summary>
    public class DaltaniaDeviceSelectControl : DeviceListSelectControl
    {
        public DaltaniaDeviceSelectControl(Device.DALTANIA.DaltaniaDeviceManager m, WizzardHeader h)
            : base(m, h)
        {
        }
    }
}
