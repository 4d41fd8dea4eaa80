namespace DataImport
{
    /// <summary>
    /// The link an importer reads through: a device port, a radio link, a file or the network.
    /// </summary>
    public enum enumCommInterface
    {
        COM,
        USB,
        IrDA,
        ANT,
        BlueTooth,
        File,
        TCPIP
    }

    /// <summary>
    /// The kind of source an importer stands for.
    /// </summary>
    public enum enumDeviceType
    {
        Polar,
        Garmin,
        GeneralFile,
        GPX,
        KML
    }
}
