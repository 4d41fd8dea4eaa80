/*
 * Contract for devices that hold a settable Data.User.User.
 */
namespace Device
{
    public interface IDeviceUserProfiled
    {
        Data.User.User User { get; set; }
     }
}
