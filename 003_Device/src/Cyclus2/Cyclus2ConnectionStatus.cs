/*
 * Three Cyclus2 connection states; Connected is first and so the default value.
 */
namespace Device.Cyclus2
{
    public enum Cyclus2ConnectionStatus { Connected, Connecting, Disconnected }
}
