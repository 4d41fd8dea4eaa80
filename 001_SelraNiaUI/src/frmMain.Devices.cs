using System;
using SelraNia.UI.DeviceUI;

namespace SelraNia.UI
{
    /// <summary>
    /// The devices of the main window: the devices settings window.
    /// </summary>
    public partial class frmMain
    {
        partial void InitDevices()
        {
            AddScreenButton("Devices", delegate
            {
                using (frmDevicesAll frm = new frmDevicesAll())
                    frm.ShowDialog(this);
            });
        }
    }
}
