// TrainerPeer: stand-in for the TCP trainers (Cyclus2 and DALTANIA Premium) on 127.0.0.1.
// Usage: TrainerPeer.exe [--cyclus2-port 25000] [--daltania-port 51955] [--address 127.0.0.1]
using System;
using System.Net;
using System.Threading;

namespace TrainerPeer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            IPAddress address = IPAddress.Loopback;
            int cyclusPort = 25000, daltaniaPort = 51955;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--cyclus2-port": cyclusPort = int.Parse(args[i + 1]); break;
                    case "--daltania-port": daltaniaPort = int.Parse(args[i + 1]); break;
                    case "--address": address = IPAddress.Parse(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine("usage: TrainerPeer.exe [--cyclus2-port N] [--daltania-port N] [--address IP]");
                        return 2;
                }
            }
            using (var cyclus = new Cyclus2Peer(address, cyclusPort))
            using (var daltania = new DaltaniaPeer(address, daltaniaPort))
            {
                cyclus.CommandReceived += c => Console.WriteLine("cyclus2   < " + c);
                daltania.CommandReceived += c => Console.WriteLine("daltania  < " + c);
                Console.WriteLine("Cyclus2 on {0}:{1}, DALTANIA Premium on {0}:{2}; Ctrl+C stops.", address, cyclusPort, daltaniaPort);
                var done = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
                done.WaitOne();
            }
            return 0;
        }
    }
}
