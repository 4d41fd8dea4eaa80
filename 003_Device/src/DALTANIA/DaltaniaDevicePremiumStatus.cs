namespace Device.DALTANIA
{
    /// <summary>
    /// Connection states of a premium DALTANIA device.
    /// </summary>
    public enum DaltaniaDevicePremiumStatus
    {
        Connected,
        Connecting,
        TypeSearching,
        Disconnected
    }
}
