/*
 * Content of a device status entry: a selected user, OnUserSelect and OnUserRemove events, and a
 * ClickEvent method to trigger from outside.
 */
using System;
using Data.User;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.UserDevicePairing
{
    using User = Data.User.User;

    public interface IDeviceStatusControlContent
    {
        event EventHandler OnUserRemove;
        event EventHandler OnUserSelect;
        User SelectedUser { get;set; }
        /// <summary>
        /// Dock and Dispose match Control's own members, so a Control subclass satisfies them
        /// without extra code.
        /// </summary>
        DockStyle Dock { get; set; }
        void Dispose();

        void ClickEvent();
    }
}
