namespace NetSync
{
    /// <summary>
    /// Raised by a route transfer with itself as sender.
    /// </summary>
    public delegate void NetTrackTransfareControlAction(NetTrackTransfareControl t);
}
