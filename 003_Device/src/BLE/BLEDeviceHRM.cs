using System;

namespace Device.BLE
{
    /// <summary>
    /// Heart rate strap: parses the heart rate measurement (flag bit 0 set means a 16-bit value).
    /// </summary>
    public class BLEDeviceHRM : BLEDevice
    {
        int hrm;
        DateTime lastRecieve = DateTime.MinValue;

        public BLEDeviceHRM(int dIndex)
        {
            devTypeGuid = API.GUID_HEARTRATE;
            Init(dIndex);
        }

        public override BLEDeviceType DeviceType
        {
            get { return BLEDeviceType.HeratRate; }
        }

        /// <summary>
        /// Beats per minute; 0 when no value arrived for more than 5 seconds.
        /// </summary>
        public int HRM
        {
            get
            {
                if (DateTime.Now.Subtract(lastRecieve).TotalSeconds > 5)
                    return 0;
                return hrm;
            }
        }

        protected override void RecieveData(byte[] data, int CharIndex)
        {
            base.RecieveData(data, CharIndex);
            if (data.Length < 2)
                return;
            if ((data[0] & 1) != 0)
            {
                if (data.Length < 3)
                    return;
                hrm = data[1] + data[2] * 256;
            }
            else
                hrm = data[1];
            lastRecieve = DateTime.Now;
        }
    }
}
