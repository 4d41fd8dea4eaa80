namespace Device.DALTANIA
{
    /// <summary>
    /// Command steps for the DALTANIA Ergo 2002 protocol.
    /// </summary>
    public enum DaltaniaDeviceErgo2002Status
    {
        GetAdress,
        SetProgram,
        StartProgram,
        GetVersion,
        SetInitGear,
        GetData,
        SetWat
    }
}
