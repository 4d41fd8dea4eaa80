/*
 * Contract for devices that report a DeviceDistance value and a GetDistanceAdd result, both
 * doubles.
 */
namespace Device
{
    public interface IDeviceDistanceProvider
    {
        double GetDistanceAdd();

        double DeviceDistance { get; }
    }
}
