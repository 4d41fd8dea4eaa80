/*
 * Contract for devices that can be paused and then resumed.
 */
namespace Device
{
    public interface IDevicePausable
    {
        void Pause();
        void Resume();
    }
}
