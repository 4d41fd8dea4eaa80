/*
 * Elite input packet kinds, each fixed to an explicit hex code from 0x01 to 0x09.
 */
namespace Device.Elite
{
    public enum ElitePacketInputType
    {
        info = 0x01,
        total_roller_counts = 0x02,
        serial_number = 0x03,
        ack = 0x05,
        identification = 0x08,
        product_version = 0x09
    }
}
