/*
 * Contract for reading and setting a device's DeviceMonitorStatus phase.
 */
namespace Device
{
    public interface IDeviceStatusMonitor
    {
        DeviceMonitorStatus MonitorStatus { get; set; }
    }
}
