// Stand-in for the maker's sync server (web service RENVEVIAService and REST API): the console
// program that runs it on 127.0.0.1. See SyncService.cs.
using System;
using System.IO;
using System.Threading;

namespace SyncServer
{
    public static class Program
    {
        /// <summary>
        /// SyncServer [--port 8780] [--data folder]; runs until Ctrl+C.
        /// </summary>
        public static int Main(string[] args)
        {
            int port = 8780;
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SyncServerData");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                else if (args[i] == "--data")
                    data = args[i + 1];
            }
            SyncService service = new SyncService(data, port);
            service.Start();
            Console.WriteLine("SyncServer on {0} (web service {1}, API {2}), data in {3}", service.BaseUrl, service.WebServiceUrl, service.ApiUrl, Path.GetFullPath(data));
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate (object s, ConsoleCancelEventArgs e) { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            service.Stop();
            return 0;
        }
    }
}
