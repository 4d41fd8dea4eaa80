/*
 * Supplies the ErgoLine serial settings: the port is created as "COM" plus the port number at 4800
 * baud, 8 data bits, no parity, two stop bits and no handshake.
 */
using Device.Communication;
using System.IO.Ports;

namespace Device.ErgoLine
{
    public class ErgoLineComCommunication : DeviceComCommunication
    {
        public ErgoLineComCommunication(int com) 
            : base(com) { }

        protected override void InitComSettings()
        {
            port = new System.IO.Ports.SerialPort("COM" + portNum);
            port.BaudRate = 4800;
            port.Parity = Parity.None;
            port.DataBits = 8;
            port.StopBits = StopBits.Two;
            port.Handshake = Handshake.None;
        }

    }
}
