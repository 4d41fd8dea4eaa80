/*
 * Keeps a TCP link to one device endpoint on its own worker thread, which wakes every 100 ms to
 * send queued messages, connect again while disconnected, read incoming bytes into a text buffer,
 * and close the link after silence or repeated errors. Callers queue outgoing data with WriteData
 * from any thread, and the worker shares that queue with them under the queue's lock. Connect,
 * disconnect and data events are raised on the main form's thread through Invoke, and a data
 * handler collects the buffered text with ReadIncommingData. Dispose ends the loop when no wait
 * object is set, and the worker then closes the socket itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using Device.TalroDor;
using System.Windows.Forms;

namespace Device.Communication
{
    public class DeviceIPCommunication : IDeviceCommunication
    {
        public event DeviceCommunicationAction onConnect;
        public event DeviceCommunicationAction onDisconnect, onDataRecieve;

        /// <summary>
        /// connectingFinished is set by the connect callback on another thread and read by the
        /// worker in the Connecting state; disposed ends the worker loop.
        /// </summary>
        private bool locked=false, connectingFinished=false, disposed = false;

        /// <summary>
        /// Seconds of silence allowed on a connected link before it is closed; the worker also uses
        /// twice this value to spot clock jumps.
        /// </summary>
        private int timeLimit = 10;
        public int RecieveLimit
        {
            get { return timeLimit; }
            set { timeLimit = value; }
        }

        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }
        private GeneralDevice waitDev = null;
        /// <summary>
        /// While this is set, Dispose does nothing, so the worker thread keeps running.
        /// </summary>
        public GeneralDevice lockwaitObject
        {
            get { return waitDev; }
            set { waitDev = value; }
        }

        TcpClient cliect = null;
        private System.Net.IPEndPoint adress = null;
        public System.Net.IPEndPoint EndPoint
        {
            get { return adress; }
        }

        private Thread thCom;
        /// <summary>
        /// Outgoing messages in send order; the send path and the connect callback also use this
        /// list as their lock object.
        /// </summary>
        private List<byte[]> dataToSend = new List<byte[]>();
        /// <summary>
        /// Counts of consecutive failures; three in a row close the connection, and a success
        /// resets the count.
        /// </summary>
        private int errSendCounter = 0, errRecieveCounter=0;
        /// <summary>
        /// With lastConnectAttemp at MinValue the span is huge, so the first pass connects at once;
        /// later attempts wait at least 10 seconds.
        /// </summary>
        private DateTime lastConnectAttemp = DateTime.MinValue, lastDataInput = DateTime.MinValue;

        /// <summary>
        /// Received text piles up here until ReadIncommingData takes it, so bytes from several
        /// reads can come out in one call.
        /// </summary>
        private StringBuilder buffer = new StringBuilder();

        /// <summary>
        /// The thread starts at once, and the first connection attempt is made on its first pass.
        /// </summary>
        public DeviceIPCommunication(IPEndPoint pnt)
        {
            this.adress = pnt;
            thCom = new Thread(ThreadOperation);
            thCom.Priority = ThreadPriority.Highest;
            thCom.Start();
        }

        /// <summary>
        /// Marshals to the UI thread with a blocking Invoke, so the worker waits until the handlers
        /// finish. Once the main window is gone (the program ending), they run on this thread, so a
        /// device still hears the answer to its last command.
        /// </summary>
        private void CallDataRecieve()
        {
            if (Program.MainForm.InvokeRequired && Program.MainForm.IsHandleCreated)
            {
                Program.MainForm.Invoke(new ThreadStart(CallDataRecieve));
                return;
            }
            if (onDataRecieve != null)
            {
                onDataRecieve(this);
            }
        }
        /// <summary>
        /// Any exception from marshalling or from the handlers is swallowed, so closing a link
        /// never fails because of it.
        /// </summary>
        private void CallDisconnect()
        {
            try
            {
                if (Program.MainForm.InvokeRequired)
                {
                    Program.MainForm.Invoke(new ThreadStart(CallDisconnect));
                    return;
                }
                if (onDisconnect != null)
                {
                    onDisconnect(this);
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Only the worker thread and the methods it calls change this; other threads read it
        /// through ConnectionStatus.
        /// </summary>
        TalroDorDevice.CONNECTION_STATUS status = TalroDorDevice.CONNECTION_STATUS.Disconnected;
        public TalroDorDevice.CONNECTION_STATUS ConnectionStatus
        {
            get { return status; }
        }

        /// <summary>
        /// Exceptions from the handlers reach the worker loop's catch, where they count as receive
        /// errors.
        /// </summary>
        private void CallConnect()
        {
            if (Program.MainForm.InvokeRequired)
            {
                Program.MainForm.Invoke(new ThreadStart(CallConnect));
                return;
            }
            if (onConnect != null)
            {
                onConnect(this);
            }
        }

        private void ThreadOperation()
        {
            while (!disposed)
            {
                try
                {
                    // Send Data
                    lock (dataToSend)
                    {
                        // SendData writes only the head of the queue, so each pass sends one
                        // message; five queued messages take about half a second.
                        if (dataToSend.Count > 0)
                        {
                            SendData();
                        }
                    }

                    // Operate Connection
                    switch (status)
                    {
                        case TalroDorDevice.CONNECTION_STATUS.Connecting:
                            {
                                // Until the callback sets connectingFinished the worker just waits
                                // here on each pass.
                                if (connectingFinished)
                                {
                                    if (cliect.Connected)
                                    {
                                        status = TalroDorDevice.CONNECTION_STATUS.Connected;
                                        lastDataInput = DateTime.Now;
                                        CallConnect();
                                    }
                                    else
                                    {
                                        // A failed attempt waits in Disconnected until 10 seconds
                                        // have passed since lastConnectAttemp.
                                        status = TalroDorDevice.CONNECTION_STATUS.Disconnected;
                                    }
                                }
                            } break;
                        case TalroDorDevice.CONNECTION_STATUS.Disconnected:
                            {
                                TimeSpan span = DateTime.Now.Subtract(lastConnectAttemp);
                                // A negative span means the clock was set back, and it also
                                // triggers a new attempt.
                                if (span.TotalSeconds > 10 || span.TotalSeconds < 0)
                                    Connect();
                            } break;
                        case TalroDorDevice.CONNECTION_STATUS.Connected:
                            {
                                if (cliect.Connected)
                                {
                                    // Only the bytes that have arrived so far are read, so one
                                    // device message can be split over passes or merged with the
                                    // next.
                                    if (cliect.Available > 0)
                                    {
                                        lastDataInput = DateTime.Now;
                                        byte[] data = new byte[cliect.Available];
                                        cliect.GetStream().Read(data, 0, data.Length);
                                        buffer.Append(Encoding.ASCII.GetString(data));
                                        try
                                        {
                                            CallDataRecieve();
                                        }
                                        catch { }
                                        // Handler exceptions were ignored above, so a successful
                                        // read alone resets the error count.
                                        errRecieveCounter = 0;
                                    }
                                    else
                                    {
                                        TimeSpan span = DateTime.Now.Subtract(lastDataInput);
                                        // With timeLimit 10, silence grows in 0.1-second steps and
                                        // closes the link just past 10 s; a span over 20 s or
                                        // below zero can only come from a long stall or a clock
                                        // change, so the timer restarts instead.
                                        if (span.TotalSeconds < 0 || span.TotalSeconds > timeLimit * 2)
                                        {
                                            lastDataInput = DateTime.Now;
                                        }
                                        else if(span.TotalSeconds > timeLimit)
                                        {
                                            CloseConnection();
                                        }
                                    }
                                }
                                else
                                {
                                    CloseConnection();
                                }
                            } break;
                        default: break;
                    }
                }
                catch (Exception ex)
                {
                    // Three failing passes in a row close the link, and the next pass reconnects
                    // once the 10-second wait is over.
                    Program.ProgramError(ex);
                    errRecieveCounter++;
                    if (errRecieveCounter >= 3)
                    {
                        CloseConnection();
                    }
                }
                Thread.Sleep(100);
            }
            // Runs once the loop ends after Dispose, so the socket is closed on the worker thread.
            CloseConnection();
        }

        /// <summary>
        /// Starts a non-blocking connect; ConnectFinished runs later on another thread, and the
        /// worker picks up the result on a later pass.
        /// </summary>
        private void Connect()
        {
                cliect = new TcpClient();
                cliect.SendTimeout = 50;
                cliect.ReceiveTimeout = 50;
                lastConnectAttemp = DateTime.Now;
                connectingFinished = false;
                status = TalroDorDevice.CONNECTION_STATUS.Connecting;
                cliect.BeginConnect(adress.Address, adress.Port, new AsyncCallback(ConnectFinished), null);
        }

        /// <summary>
        /// Clearing under the lock drops every message queued before the attempt ended, whether it
        /// worked or failed, so a device never gets commands meant for an older connection.
        /// </summary>
        private void ConnectFinished(IAsyncResult res)
        {
            lock (dataToSend)
            {
                connectingFinished = true;
                dataToSend.Clear();
            }
        }

        /// <summary>
        /// Returns all text received since the last call and empties the buffer, or returns an
        /// empty string if nothing came; a data handler usually calls it while the worker waits in
        /// Invoke.
        /// </summary>
        public string ReadIncommingData()
        {
            string ret = buffer.ToString();
            buffer.Remove(0, buffer.Length);
            return ret;
        }

        /// <summary>
        /// Resets both error counters; onDisconnect is raised only when a Connected link closes, so
        /// failed attempts stay silent.
        /// </summary>
        private void CloseConnection()
        {
            errSendCounter = 0;
            errRecieveCounter = 0;

            if (status == TalroDorDevice.CONNECTION_STATUS.Connecting)
            {
                try
                {
                    // Any exception from ending the pending connect is ignored.
                    cliect.EndConnect(null);
                }
                catch { }
            }
            try
            {
                cliect.Close();
                cliect = null;
            }
            catch
            {
                cliect = null;
            }

            if (status == TalroDorDevice.CONNECTION_STATUS.Connected)
            {
                status = TalroDorDevice.CONNECTION_STATUS.Disconnected;
                CallDisconnect();
            }
            else
            {
                status = TalroDorDevice.CONNECTION_STATUS.Disconnected;
            }
        }

        /// <summary>
        /// ASCII encoding turns every character outside ASCII into '?'.
        /// </summary>
        public void WriteData(string data)
        {
            lock (dataToSend)
            {
                dataToSend.Add(Encoding.ASCII.GetBytes(data));
            }
        }

        /// <summary>
        /// The caller holds the queue lock; the head is removed only after a successful write, so a
        /// failed write is tried again on the next pass.
        /// </summary>
        private void SendData()
        {
            try
            {
                if (cliect != null)
                {
                    if (cliect.Connected)
                    {
                        cliect.GetStream().Write(dataToSend[0], 0, dataToSend[0].Length);
                        dataToSend.RemoveAt(0);
                    }
                }
                // With no client or no connection nothing is sent and the count still resets; the
                // message waits until it can be sent or a connect clears the queue.
                errSendCounter = 0;
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
                errSendCounter++;
                if (errSendCounter >= 3)
                {
                    // SendData runs under the queue lock; release it while the disconnect event
                    // is raised on the UI thread.
                    Monitor.Exit(dataToSend);
                    try
                    {
                        CloseConnection();
                    }
                    finally
                    {
                        Monitor.Enter(dataToSend);
                    }
                }
            }
        }

        /// <summary>
        /// The array itself goes into the queue, so the caller must not change it before it is
        /// sent.
        /// </summary>
        public void WriteData(byte[] data)
        {
            lock (dataToSend)
            {
                dataToSend.Add(data);
            }
        }


        /// <summary>
        /// With a wait object set this does nothing, and the worker keeps polling.
        /// </summary>
        public void Dispose()
        {
            if (waitDev == null)
                disposed = true;
        }
    }
}
