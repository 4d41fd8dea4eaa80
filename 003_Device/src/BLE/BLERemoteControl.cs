using System;

namespace Device.BLE
{
    /// <summary>
    /// Remote control: the last byte of a notification is the button code, the same codes the ANT
    /// remote page carries (0x08 left, 0x05 left long, 0x01 middle, 0x02 middle long, 0x07 right,
    /// 0x04 right long).
    /// </summary>
    public class BLERemoteControl : BLEDevice
    {
        public event DeviceButtonAction ButtonClick;

        public BLERemoteControl(int dIndex)
        {
            devTypeGuid = API.GUID_REMOTECONTROL;
            Init(dIndex);
        }

        public override BLEDeviceType DeviceType
        {
            get { return BLEDeviceType.RemoteControl; }
        }

        protected override void RecieveData(byte[] data, int CharIndex)
        {
            base.RecieveData(data, CharIndex);
            if (data.Length < 1 || ButtonClick == null)
                return;
            switch (data[data.Length - 1])
            {
                case 0x08: ButtonClick(null, DeviceButton.RemoteControlLeft); break;
                case 0x05: ButtonClick(null, DeviceButton.RemoteControlLeftLong); break;
                case 0x01: ButtonClick(null, DeviceButton.RemoteControlMiddle); break;
                case 0x02: ButtonClick(null, DeviceButton.RemoteControlMiddleLong); break;
                case 0x07: ButtonClick(null, DeviceButton.RemoteControlRight); break;
                case 0x04: ButtonClick(null, DeviceButton.RemoteControlRightLong); break;
            }
        }
    }
}
