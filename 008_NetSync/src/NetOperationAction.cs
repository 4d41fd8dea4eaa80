namespace NetSync
{
    /// <summary>
    /// Raised by a network operation with itself as sender (started, finished, pause change).
    /// </summary>
    public delegate void NetOperationAction(NetOperation op);
}
