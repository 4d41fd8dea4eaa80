/*
 * Names six BLE device kinds, numbered implicitly from 0 in declared order.
 */
namespace Device.BLE
{
    public enum BLEDeviceType
    {
        HeratRate,
        Combo,
        PowerMeter,
        PowerBeam,
        Kicker,
        RemoteControl
    }
}
