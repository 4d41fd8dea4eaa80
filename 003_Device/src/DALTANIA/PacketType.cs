namespace Device.DALTANIA
{
    /// <summary>
    /// DALTANIA request and set packet kinds.
    /// </summary>
    public enum PacketType
    {
        WatReq,
        WatSet,
        RpmReq,
        TepReq,
        PrevodReq,
        PrevodSet,
        DataGet,
        
        TypeGet,
        NaklonSet,
        NaklonPrepare,
    }
}
