/*
 * Opens the Elite device's serial link as "COM" plus the given port number, with one stop bit and
 * even parity, leaving other settings at SerialPort defaults.
 */
using System.IO.Ports;

namespace Device.Elite
{
    public class EliteComCommunication : Device.Communication.DeviceComCommunication
    {
        public EliteComCommunication(int portNum)
            : base(portNum)
        {

        }

        protected override void InitComSettings()
        {
            port = new SerialPort("COM" + portNum.ToString());
            port.StopBits = StopBits.One;
            port.Parity = Parity.Even;
        }

        
    }
}
