/*
 * Orders device profiles by ascending DevicePosition for the sort in FindNewDevices; List.Sort is
 * not stable, so profiles with equal positions may end up in any order.
 */
using System;
using System.Collections.Generic;

namespace Device.TalroDor
{
    /// <summary>
    /// Cridlo pro spravne razeni spravnich devices
    /// </summary>
    public class TalroDorDeviceProfileSorter : IComparer<TalroDorDeviceProfile>
    {
        #region IComparer<Profile> Members

        public int Compare(TalroDorDeviceProfile a, TalroDorDeviceProfile b)
        {
            return a.DevicePosition.CompareTo(b.DevicePosition);
        }

        #endregion

    }
}
