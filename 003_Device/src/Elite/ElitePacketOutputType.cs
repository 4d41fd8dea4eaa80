/*
 * Elite output packet kinds with explicit hex codes from 0x01 to 0x0a; ack and
 * reset_total_rollers_count both equal 0x04.
 */
namespace Device.Elite
{
    public enum ElitePacketOutputType
    {
        brake = 0x01,
        req_total_rollerts_count = 0x02,
        req_serial_number = 0x03,
        ack = 0x04,
        reset_total_rollers_count = 0x04,
        reset_console = 0x06,
        set_console_in_pause_state = 0x07,
        req_identification = 0x08,
        req_product_version = 0x09,
        survey_status = 0x0a
        
    }
}
