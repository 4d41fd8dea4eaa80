/*
 * Contract exposing two read-only flags, SpeedUpFlag and SpeedDownFlag.
 */
namespace Device
{
    public interface IDeviceSpeedFlagControl
    {
        bool SpeedUpFlag { get; }
        bool SpeedDownFlag { get; }
    }
}
