using Data.User;

namespace Device
{
    /// <summary>
    /// Device,that create gears from RunTemp and Wat
    /// </summary>
    public interface IDeviceAutoGear
    {
        /// <summary>
        /// Limits and rates used when gears are derived from power.
        /// </summary>
        int MaxGearWattage { get; }
        int WATT_EFFECT_DOWN_SPEED { get; }
        int WATT_EFFECT_UP_SPEED { get; }
    }
}
