/*
 * Names two ANT device kinds, GENERAL_ANT and SRM, numbered 0 and 1 implicitly.
 */
namespace Device.ANTDevice
{
    public enum ANT_DeviceType
    {
        GENERAL_ANT,
        SRM
    }
}
