/*
 * Contract for devices that expose a bike profile that can be read and assigned.
 */
namespace Device
{
    public interface IDeviceBikeProfiled
    {
        Data.User.BikeProfile BikeProfile { get; set; }
     }
}
