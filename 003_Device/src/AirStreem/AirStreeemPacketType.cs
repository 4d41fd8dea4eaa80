/*
 * Lists AirStreem packet kinds, numbered implicitly from 0 in declared order.
 */
namespace Device.AirStreem
{
    public enum AirStreeemPacketType
    {
        InitCheck,
        ACK,
        NACK,
        ProgramType,
        GetRPM,
        GetPulse,
        GetWat,
        SetWat,
        GetTime
    }
}
