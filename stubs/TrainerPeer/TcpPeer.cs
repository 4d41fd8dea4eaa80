// Part of the TrainerPeer stand-in (the TCP trainers): a listener on one port that serves one
// connection at a time and keeps the lines it was sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TrainerPeer
{
    public abstract class TcpPeer : IDisposable
    {
        readonly TcpListener listener;
        readonly Thread thread;
        readonly List<string> received = new List<string>();
        volatile bool stopped;
        TcpClient current;

        protected TcpPeer(IPAddress address, int port)
        {
            listener = new TcpListener(address, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            thread = new Thread(Run) { IsBackground = true };
            thread.Start();
        }

        /// <summary>The rider of the current (or last) connection.</summary>
        public Rider Rider { get; protected set; }

        public bool Stopped { get { return stopped; } }

        /// <summary>Commands received so far, in order.</summary>
        public string[] Received
        {
            get { lock (received) return received.ToArray(); }
        }

        public event Action<string> CommandReceived;

        protected void Log(string command)
        {
            lock (received) received.Add(command);
            var h = CommandReceived;
            if (h != null) h(command);
        }

        void Run()
        {
            while (!stopped)
            {
                try
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        current = client;
                        client.NoDelay = true;
                        Serve(client);
                    }
                }
                catch (SocketException) { }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
                catch (InvalidOperationException) { }
            }
        }

        protected abstract void Serve(TcpClient client);

        public void Dispose()
        {
            stopped = true;
            listener.Stop();
            var c = current;
            if (c != null) c.Close();
        }
    }
}
