using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using NetSync;
using NetSync.Operations;
using Xunit;

namespace SelraNia.Tests.NetSync
{
    /// <summary>
    /// The sync server (stubs/SyncServer) on a free port of 127.0.0.1 with its data in a temp
    /// folder, and NetSync pointed at it with its own data folder.
    /// </summary>
    public class SyncServerFixture : IDisposable
    {
        public readonly string Root;
        public readonly string ClientData;
        public readonly global::SyncServer.SyncService Server;

        public SyncServerFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "netsync-tests-" + Guid.NewGuid().ToString("N"));
            ClientData = Path.Combine(Root, "client") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(ClientData);
            Directory.CreateDirectory(Path.Combine(ClientData, "Routes"));
            foreach (string d in new[] { "Records", "Users" })
                Directory.CreateDirectory(Path.Combine(ClientData, d));
            foreach (string d in new[] { "ToSend", "Sent", "ErrSent" })
                Directory.CreateDirectory(Path.Combine(ClientData, "Records", d));
            UseClientData();
            global::Data.PCIdentificator.CurrentID = global::Data.PCIdentificator.GetPCIdentificator("TEST-SERIAL", "rider@example.invalid", "");
            global::NetSync.Program.ErrorManager = new global::Data.Error.ProgramErrorManager();

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new global::SyncServer.SyncService(Path.Combine(Root, "server"), port);
            Server.Start();
            global::NetSync.Program.WEB_SERVICE_URL = Server.WebServiceUrl;
            global::NetSync.Program.API_URL = Server.ApiUrl;
            // A new server has given out no token yet: the program asks it for one.
            global::NetSync.OAuth.OAuthConfig.Default.TokenKey = "";
            global::NetSync.OAuth.OAuthConfig.Default.TokenSecret = "";
        }

        /// <summary>
        /// Points the program's data and routes folders at this fixture's (other tests may have
        /// moved them).
        /// </summary>
        public void UseClientData()
        {
            typeof(global::Data.Utils).GetField("dataPath", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, ClientData);
            global::Data.Utils.SetUserRoutesDir(Path.Combine(ClientData, "Routes"));
        }

        public string ServerPath(params string[] parts)
        {
            string p = Server.DataFolder;
            foreach (string s in parts)
                p = Path.Combine(p, s);
            return p;
        }

        /// <summary>
        /// Does the scheduler's work behind the certification gate: every pending job gets a
        /// log number and runs, one at a time, and finished jobs are cleared (which raises their
        /// Finished events), until done() holds.
        /// </summary>
        public static bool RunBehindGate(NetOperationManager operations, Func<bool> done, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                operations.ClearFinishOperations();
                if (done())
                    return true;
                if (!operations.IsOperationRunning)
                {
                    foreach (NetOperation op in operations.ToArray())
                    {
                        if (op.IsFinished || op.IsRunning || op.Puased)
                            continue;
                        NetOperationLoged logged = op as NetOperationLoged;
                        if (logged != null)
                            logged.LogNumber = 1;
                        op.Start();
                        break;
                    }
                }
                Thread.Sleep(20);
            }
            return done();
        }

        public void Dispose()
        {
            Server.Stop();
            try
            {
                Directory.Delete(Root, true);
            }
            catch
            {
            }
        }
    }

    [CollectionDefinition("NetSync", DisableParallelization = true)]
    public class NetSyncCollection : ICollectionFixture<SyncServerFixture>
    {
    }
}
