/*
 * Six ELNERIO connection states on one line; Connecting is first and so the default.
 */
namespace Device.ELNERIO
{
    public enum ElnerioConnectionStatus{Connecting,TypeSearching,TypeNameSearching,IdSearching,Connected,Disconnected}
}
