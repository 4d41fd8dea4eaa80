/*
 * Keeps a serial port open on a background thread and turns its input into events on the main
 * form's thread. The constructor starts ThreadOperation, which runs every 100 ms. While
 * disconnected it retries Connect at most every 10 seconds; while connected it appends all waiting
 * bytes to an internal buffer and raises onDataRecieve. Consumers drain that buffer with the
 * ReadIncomming methods and send with WriteData, which writes only while connected. Any port
 * error, a failed write, or silence longer than RecieveLimit seconds goes through CloseConnection,
 * after which the loop reconnects; Dispose stops the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO.Ports;

namespace Device.Communication
{
    public class DeviceComCommunication : IDeviceCommunication
    {
        public event DeviceCommunicationAction onConnect;
        public event DeviceCommunicationAction onDisconnect;
        public event DeviceCommunicationAction onDataRecieve;

        bool locked = false;
        public bool Locked { get { return locked; } set { locked = value; } }
        /// <summary>
        /// Of the lock members, only this one is consulted in this class: Dispose does nothing
        /// while it is set.
        /// </summary>
        GeneralDevice waitDev = null;
        public GeneralDevice lockwaitObject { get { return waitDev; } set { waitDev = value; } }

        protected SerialPort port;
        protected Int32 portNum;

        public Int32 COMPort { get { return portNum; } }


        Thread thCom = null;
        bool disposed = false;

        /// <summary>
        /// Silence limit in seconds used by ThreadOperation. The default is 10.
        /// </summary>
        Int32 timeLimit = 10;
        public int RecieveLimit
        {
            get
            {
                return timeLimit;
            }
            set
            {
                timeLimit = value;
            }
        }

        DateTime lastDataInput = DateTime.MinValue;
        DateTime lastConnectAttemp = DateTime.MinValue;

        public DeviceComCommunication(Int32 portnum)
        {
            portNum = portnum;
            // InitComSettings is not called in this constructor; it runs first on the new thread.
            thCom = new Thread(new ThreadStart(ThreadOperation));
            thCom.Start();

        }
        /// <summary>
        /// Invoke blocks the polling thread until the handlers return, so no new bytes are read in
        /// the meantime.
        /// </summary>
        void CallDataRecieve()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(CallDataRecieve));
                return;
            }
            if (onDataRecieve != null)
                onDataRecieve(this);
        }
        void CallDisconnect()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(CallDisconnect));
                return;
            }
            if (onDisconnect != null)
                onDisconnect(this);
        }

        /// <summary>
        /// Data is dropped without notice unless connected. A failed write closes the port, and the
        /// loop reconnects later.
        /// </summary>
        public void WriteData(byte[] data)
        {
            
            try
            {
                if (status == Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected)
                {
                    port.Write(data, 0, data.Length);
                }
            }
            catch (System.Exception ex)
            {
                CloseConnection();
            }

        }

        /// <summary>
        /// Only names the port. Settings such as baud rate keep the SerialPort defaults unless a
        /// subclass overrides this method.
        /// </summary>
        protected virtual void InitComSettings()
        {
            port = new SerialPort("COM" + portNum.ToString());
        }
        /// <summary>
        /// Filled by the polling thread and emptied by ReadIncommingByteData and ReadIncommingData.
        /// </summary>
        List<byte> buffer = new List<byte>();

        void ThreadOperation()
        {
            InitComSettings();
            while (true)
            {
                // Dispose only sets this flag. The port is closed here, within one loop pass.
                if (disposed)
                {
                    CloseConnection();
                    return;
                }
                try
                {
                    switch (status)
                    {
                        case Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Disconnected:
                            {
                                TimeSpan pastSpan = DateTime.Now.Subtract(lastConnectAttemp);
                                // A negative span, as after the clock is set back, also allows a
                                // retry, so the loop does not wait out the difference.
                                if (pastSpan.TotalSeconds > 10 || pastSpan.TotalSeconds < 0)
                                {
                                    Connect();
                                }
                            }
                            break;
                        case Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected:
                            {
                                if (port.BytesToRead > 0)
                                {
                                    // Reads exactly the count reported, so bytes that arrive
                                    // afterwards are picked up on the next pass.
                                    byte[] tmpBuffer = new byte[port.BytesToRead];
                                    port.Read(tmpBuffer, 0, tmpBuffer.Length);
                                    buffer.AddRange(tmpBuffer);

                                    lastDataInput = DateTime.Now;
                                    CallDataRecieve();
                                }
                                else
                                {
                                    TimeSpan lastdatapast = DateTime.Now.Subtract(lastDataInput);
                                    // Example with the default limit of 10: 10.1 s of silence
                                    // closes the port. A gap that jumps past 20 s, or turns
                                    // negative, only restarts the timer; with polling every 100 ms
                                    // a steady gap passes 10 s first.
                                    if (lastdatapast.TotalSeconds < 0 || lastdatapast.TotalSeconds > (timeLimit * 2))
                                        lastDataInput = DateTime.Now;
                                    else if (lastdatapast.TotalSeconds > timeLimit)
                                        CloseConnection();
                                }
                            }
                            break;

                    }
                }
                catch (System.Exception ex)
                {
                    CloseConnection();
                }

                Thread.Sleep(100);
            }
        }

        private TalroDor.TalroDorDevice.CONNECTION_STATUS status = Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Disconnected;
        public Device.TalroDor.TalroDorDevice.CONNECTION_STATUS ConnectionStatus
        {
            get
            {
                return status;
            }
        }

        /// <summary>
        /// Status passes through Connecting. An open failure reaches CloseConnection, which resets
        /// the status to Disconnected without raising onDisconnect, and lastConnectAttemp sets the
        /// 10-second delay before the next try.
        /// </summary>
        void Connect()
        {
            lastConnectAttemp = DateTime.Now;
            status = Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connecting;
            try
            {
                port.Open();
                port.DtrEnable = true;
                port.RtsEnable = true;
                status = Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected;
                // The silence timer starts at connect time, so the port gets a full RecieveLimit
                // before its first data.
                lastDataInput = DateTime.Now;
                CallConnect();
            }
            catch (System.Exception ex)
            {
                CloseConnection();
            }
        }
        void CallConnect()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(CallConnect));
                return;
            }
            if (onConnect != null)
                onConnect(this);
        }

        /// <summary>
        /// Returns and clears everything buffered since the last read, or an empty array when
        /// nothing arrived.
        /// </summary>
        public byte[] ReadIncommingByteData()
        {
            byte[] result= buffer.ToArray();
            buffer.Clear();
            return result;
        }

        public string ReadIncommingData()
        {
            // Decodes the whole buffer with Encoding.Default, then clears it the same way the byte
            // version does.
            string result = Encoding.Default.GetString(buffer.ToArray(), 0, buffer.Count);
            buffer.Clear();
            return result;
        }


        /// <summary>
        /// onDisconnect fires only on a move from Connected. Closing while Connecting or
        /// Disconnected only sets the status.
        /// </summary>
        void CloseConnection()
        {
            try
            {
                port.Close();
            }
            catch { }
            if (status == Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected)
            {
                status = Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Disconnected;
                CallDisconnect();
            }
            else
            {
                status = Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Disconnected;
            }
        }

        public void WriteData(string data)
        {
            try
            {
                if (status == Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected)
                {
                    port.Write(data);
                }
            }
            catch (System.Exception ex)
            {
                CloseConnection();
            }
        }



        /// <summary>
        /// Ignored while lockwaitObject is set. Otherwise the polling thread closes the port and
        /// exits on its next pass.
        /// </summary>
        public void Dispose()
        {
            if (waitDev != null) return;
            disposed = true;
        }
    }
}
