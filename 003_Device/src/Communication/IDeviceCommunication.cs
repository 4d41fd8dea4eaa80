/*
 * A device link contract. Callers subscribe to connect, disconnect and data-received events, read
 * incoming text, and write text or bytes. The link also exposes its status, a lock flag and a
 * waiting device.
 */
namespace Device.Communication
{
    public delegate void DeviceCommunicationAction(IDeviceCommunication c);
    public interface IDeviceCommunication
    {
        int RecieveLimit { get; set; }

        event DeviceCommunicationAction onConnect;

        event DeviceCommunicationAction onDisconnect;

        event DeviceCommunicationAction onDataRecieve;

        bool Locked { get; set; }

        GeneralDevice lockwaitObject { get; set; }

        Device.TalroDor.TalroDorDevice.CONNECTION_STATUS ConnectionStatus { get; }

        string ReadIncommingData();

        void WriteData(string data);
        void WriteData(byte[] data);

        void Dispose();

    }
}
