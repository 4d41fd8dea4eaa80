/*
 * Contract that lets callers push distance, ride time and altitude into a device.
 */
namespace Device
{
    public interface IDevicePositionMonitor
    {
        void SetDistance(double dist);

        void SetRideTime(double time);

        void SetAltitude(double alt);

    }
}
