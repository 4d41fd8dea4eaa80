/*
 * Runs a route download against a local sync server fixture and checks what the progress screen
 * shows along the way. The test puts a route's XML, a video file and its info JSON under the
 * fixture's routes/40 folder, and parses the same JSON into the TrackNetInfo it downloads. Through
 * reflection it installs the route manager, the transfer manager and the error manager into
 * Program's private static fields, since the download and the screen use them. While the transfer
 * runs, a segment handler records the routes the screen lists. Afterwards the test checks the list
 * is gone, the title has changed and the close button now works.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Data.Track;
using NetSync;
using SelraNia.Tests.NetSync;
using SelraNia.UI.Panels;
using SelraNia.UI.Tracks.Download;
using SelraNia.UI.Tracks.Local.GraphicTracksList;
using Xunit;

namespace SelraNia.Tests.UITracks
{
    /// <summary>
    /// The progress screen of a route download from the web service stand-in on 127.0.0.1.
    /// </summary>
    [Collection("UI")]
    public class DownloadProgressTests
    {
        static readonly Type program = typeof(global::SelraNia.UI.frmMain).Assembly.GetType("SelraNia.Program", true);

        /// <summary>
        /// Writes one of Program's private static fields, which outlive the test.
        /// </summary>
        static void SetProgram(string field, object value)
        {
            program.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        [Fact]
        public void ProgressShowsTheRouteWhileItComesAndThenTheResult()
        {
            using (SyncServerFixture fx = new SyncServerFixture())
            {
                Track route = new Track();
                route.Name = "River ride";
                route.Video = "river.avi";
                // The saved XML carries a GID of -1; replacing it with 40 makes the route file
                // carry the same id as the folder and the info JSON.
                string xml = route.SaveToString().Replace("<GID>-1</GID>", "<GID>40</GID>");
                Directory.CreateDirectory(fx.ServerPath("routes", "40", "video"));
                File.WriteAllText(fx.ServerPath("routes", "40", "route.xml"), xml);
                // 700 KiB of zero bytes, matching the videosize written into the info JSON just
                // below.
                File.WriteAllBytes(fx.ServerPath("routes", "40", "video", "river.avi"), new byte[700 * 1024]);
                File.WriteAllText(fx.ServerPath("routes", "40", "info.json"),
                    "{\"id\":40,\"name\":\"River ride\",\"version\":1,\"videosize\":" + (700 * 1024) + ",\"video\":\"" + fx.Server.BaseUrl + "/video/40\"}");
                // The TrackNetInfo is parsed from the same JSON the server holds, so the client
                // asks for exactly the route that was set up.
                TrackNetInfo net = TrackNetInfo.LoadFromJsonApiResult((System.Net.Json.JsonObjectCollection)new System.Net.Json.JsonTextParser().Parse(File.ReadAllText(fx.ServerPath("routes", "40", "info.json"))));

                TracksManager local = new TracksManager();
                NetSynchronization sync = new NetSynchronization();
                try
                {
                    NetTransfareManager transfers = new NetTransfareManager(new global::Data.User.UsersManager(), sync, new global::Data.Record.TrainingRecordManager(new DirectoryInfo(fx.ClientData)));
                    SetProgram("localTracks", local);
                    SetProgram("transfares", transfers);
                    SetProgram("errorManager", new global::Data.Error.ProgramErrorManager());

                    // The download starts here, before the screen exists, and the screen is built
                    // around the transfer it is handed.
                    NetTrackTransfareControl download = transfers.DownloadTrack(local, net, false);
                    using (tabDownloadProgress screen = new tabDownloadProgress(download))
                    {
                        GraphicLabel title = (GraphicLabel)screen.Controls.Find("lbTitle", true)[0];
                        Button close = (Button)screen.Controls.Find("btnClose", true)[0];
                        // Before the route data is in, the screen waits and cannot be closed.
                        Assert.False(close.Enabled);
                        // Kept for comparison: once the download is done, the title must read
                        // differently.
                        string waitTitle = title.LabelText;

                        string[] listed = null;
                        // Only the first segment that finds a GraphicTracksList on the screen
                        // records its names; later segments leave listed alone.
                        download.OnSegmentTransfered += delegate
                        {
                            GraphicTracksList list = screen.Controls.OfType<GraphicTracksList>().SingleOrDefault();
                            if (list != null && listed == null)
                                listed = list.Items.Select(i => ((LocalTracksListItem)i).Track.Name).ToArray();
                        };
                        // Lets the fixture run the sync operations until the transfer reports
                        // IsCompleted, and the test requires this to succeed.
                        Assert.True(SyncServerFixture.RunBehindGate(sync.Operations, () => download.IsCompleted));

                        // While the files came, the route was listed by itself on the screen.
                        Assert.Equal(new[] { "River ride" }, listed);
                        Assert.False(download.TransfareError);
                        // The list shown during the transfer must be gone once it has finished.
                        Assert.Empty(screen.Controls.OfType<GraphicTracksList>());
                        Assert.True(close.Enabled);
                        Assert.NotEqual(waitTitle, title.LabelText);

                        bool closed = false;
                        // Subscribed just before the click, so OnClose is counted only when raised
                        // by that click.
                        screen.OnClose += delegate { closed = true; };
                        close.PerformClick();
                        Assert.True(closed);
                    }
                }
                finally
                {
                    // Disposed in finally, so the sync object is released even when an assertion
                    // above fails.
                    sync.Dispose();
                }
            }
        }
    }
}
