using System;

namespace Device.BLE
{
    /// <summary>
    /// Speed and cadence sensor: parses the CSC measurement (flag bit 0 wheel data, a 32-bit count and
    /// a 16-bit time; bit 1 crank data, a 16-bit count and a 16-bit time; times in 1/1024 s).
    /// Cadence is in crank revolutions per second, as BLEPowerMeter gives it.
    /// </summary>
    public class BLEDeviceCombo : BLEDevice
    {
        uint lastRevCrank = 0;
        uint lastTimeCrank = 0;
        double cadence = 0;
        DateTime lastRecieveCadence = DateTime.MinValue;

        public BLEDeviceCombo(int dIndex)
        {
            devTypeGuid = API.GUID_COMBO;
            Init(dIndex);
        }

        public override BLEDeviceType DeviceType
        {
            get { return BLEDeviceType.Combo; }
        }

        public double Cadence
        {
            get
            {
                if (DateTime.Now.Subtract(lastRecieveCadence).TotalSeconds > 5)
                    return 0;
                return cadence;
            }
        }

        protected override void RecieveData(byte[] data, int CharIndex)
        {
            base.RecieveData(data, CharIndex);
            if (data.Length < 1 || (data[0] & 2) == 0)
                return;
            int inx = 1;
            if ((data[0] & 1) != 0)
                inx += 6;
            if (data.Length < inx + 4)
                return;
            uint revCount = (uint)(data[inx] + data[inx + 1] * 256);
            uint revTime = (uint)(data[inx + 2] + data[inx + 3] * 256);
            if (lastTimeCrank > 0 && lastRevCrank > 0 && revCount >= lastRevCrank && revTime > lastTimeCrank)
            {
                lastRecieveCadence = DateTime.Now;
                cadence = (revCount - lastRevCrank) / ((revTime - lastTimeCrank) / 1024.0);
            }
            lastTimeCrank = revTime;
            lastRevCrank = revCount;
        }
    }
}
