// Stand-in for a Cyclus2 trainer on TCP port 25000 (part of the TrainerPeer stand-in). It speaks the
// line protocol of the device code: every command line ("slave=", "ctrl=", "data=", "cycle1=",
// "text=", "user1=", "rings=", "cassette=", "load=") is answered "ok", "vers?" with the firmware
// version, and after "data=7" a 15-field "data,..." line goes out twice a second. The device code
// parses only the first line of what one read brings, so a data line waits until the last answer has
// had time to be read on its own.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TrainerPeer
{
    public class Cyclus2Peer : TcpPeer
    {
        public const string VERSION = "4.2.4262.17043";

        int front, rear;

        public Cyclus2Peer(IPAddress address, int port) : base(address, port) { }

        protected override void Serve(TcpClient client)
        {
            var rider = new Rider();
            Rider = rider;
            var stream = client.GetStream();
            var writeLock = new object();
            bool streaming = false;
            DateTime lastAnswer = DateTime.MinValue;
            var reader = new StreamReader(stream, Encoding.ASCII);
            var sender = new Thread(() =>
            {
                DateTime start = DateTime.Now;
                try
                {
                    while (client.Connected && !Stopped)
                    {
                        Thread.Sleep(500);
                        if (!streaming)
                            continue;
                        TimeSpan sinceAnswer = DateTime.Now - lastAnswer;
                        if (sinceAnswer.TotalMilliseconds >= 0 && sinceAnswer.TotalMilliseconds < 150)
                            Thread.Sleep(150 - (int)sinceAnswer.TotalMilliseconds);
                        string line = string.Format(CultureInfo.InvariantCulture,
                            "data,{0:0},{1:0.0},0,0,{2:0},{3:0},{4:0.0},0,0,{5:0},0,0,{6},{7}\r\n",
                            (DateTime.Now - start).TotalSeconds, rider.Distance, rider.Cadence, rider.HeartRate,
                            rider.Speed * 3.6, rider.Power, front, rear);
                        Write(stream, writeLock, line);
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
                catch (InvalidOperationException) { }
            });
            sender.IsBackground = true;
            sender.Start();

            string cmd;
            while ((cmd = reader.ReadLine()) != null)
            {
                cmd = cmd.Trim();
                if (cmd.Length == 0)
                    continue;
                Log(cmd);
                if (cmd.StartsWith("vers?"))
                {
                    Write(stream, writeLock, "vers: version " + VERSION + "\r\n");
                    continue;
                }
                int eq = cmd.IndexOf('=');
                string name = eq < 0 ? cmd : cmd.Substring(0, eq);
                string value = eq < 0 ? "" : cmd.Substring(eq + 1);
                switch (name)
                {
                    case "ctrl":
                        // 1 runs the trainer; 0 (stopped, as in the handshake) and 2 (paused) hold the rider.
                        rider.SetPaused(value != "1");
                        break;
                    case "data":
                        streaming = value == "7";
                        break;
                    case "rings":
                        front = LastNumber(value);
                        break;
                    case "cassette":
                        rear = LastNumber(value);
                        break;
                    case "load":
                        string[] p = value.Split(',');
                        double v;
                        if (p.Length == 2 && double.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                        {
                            if (p[0] == "5")
                                rider.SetWatts(v);
                            else if (p[0] == "6")
                                rider.SetSlope(v);
                        }
                        break;
                }
                Write(stream, writeLock, "ok\r\n");
                lastAnswer = DateTime.Now;
            }
        }

        static int LastNumber(string list)
        {
            string[] parts = list.Split(',');
            int n;
            return int.TryParse(parts[parts.Length - 1], out n) ? n : 0;
        }

        static void Write(NetworkStream stream, object writeLock, string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text);
            lock (writeLock)
                stream.Write(b, 0, b.Length);
        }
    }
}
