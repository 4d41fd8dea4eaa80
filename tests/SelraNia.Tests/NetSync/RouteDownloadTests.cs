/*
 * Places a route in the server folders the way the sync server serves it: route XML, an image, a
 * video and an info.json. It then downloads the route through NetTransfareManager into an empty
 * TracksManager. The download runs as operations on the NetSynchronization queue, driven by
 * RunBehindGate until the transfer control reports completion. The test then compares the files
 * byte for byte and reloads the route from disk. The synchronization is disposed in finally so a
 * failed assert does not leave it running.
 */
using System;
using System.IO;
using System.Linq;
using Data.Track;
using NetSync;
using Xunit;

namespace SelraNia.Tests.NetSync
{
    [Collection("NetSync")]
    public class RouteDownloadTests
    {
        private readonly SyncServerFixture fx;

        public RouteDownloadTests(SyncServerFixture fixture)
        {
            fx = fixture;
            fx.UseClientData();
        }

        /// <summary>
        /// A seeded Random gives the same bytes on every run, and seeds 1 and 2 make the image and
        /// video differ.
        /// </summary>
        private static byte[] Bytes(int length, int seed)
        {
            byte[] b = new byte[length];
            new Random(seed).NextBytes(b);
            return b;
        }

        [Fact]
        public void RouteDownloadedInPartsLandsAsLocalRoute()
        {
            Track route = new Track();
            route.Name = "Lake loop";
            route.Video = "loop.avi";
            InterestingPoint view = new InterestingPoint(1200, "View");
            view.Image = "view.png";
            route.InterestingPoints.Add(view);
            // A new Track is serialized with GID -1; replacing it ties the XML to folder
            // routes/30, and the Contains check fails early if the element is written another way.
            string xml = route.SaveToString().Replace("<GID>-1</GID>", "<GID>30</GID>");
            Assert.Contains("<GID>30</GID>", xml);

            Directory.CreateDirectory(fx.ServerPath("routes", "30", "images"));
            Directory.CreateDirectory(fx.ServerPath("routes", "30", "video"));
            File.WriteAllText(fx.ServerPath("routes", "30", "route.xml"), xml);
            byte[] image = Bytes(600 * 1024, 1);
            // 600 × 1024 = 614,400 bytes for the image and 1100 × 1024 = 1,126,400 bytes for the
            // video.
            byte[] video = Bytes(1100 * 1024, 2);
            File.WriteAllBytes(fx.ServerPath("routes", "30", "images", "view.png"), image);
            File.WriteAllBytes(fx.ServerPath("routes", "30", "video", "loop.avi"), video);
            // videosize must equal the bytes written, and video points at the server's address for
            // route 30.
            File.WriteAllText(fx.ServerPath("routes", "30", "info.json"),
                "{\"id\":30,\"name\":\"Lake loop\",\"version\":1,\"videosize\":" + video.Length + ",\"video\":\"" + fx.Server.BaseUrl + "/video/30\"}");

            // Parsed with the same JSON types an API result uses, giving the TrackNetInfo that
            // DownloadTrack takes.
            TrackNetInfo net = TrackNetInfo.LoadFromJsonApiResult((System.Net.Json.JsonObjectCollection)new System.Net.Json.JsonTextParser().Parse(File.ReadAllText(fx.ServerPath("routes", "30", "info.json"))));
            TracksManager local = new TracksManager();
            NetSynchronization sync = new NetSynchronization();
            try
            {
                // The users and record managers passed in are empty; sync carries the operations
                // that the gate runs.
                NetTransfareManager transfers = new NetTransfareManager(new global::Data.User.UsersManager(), sync, new global::Data.Record.TrainingRecordManager(new DirectoryInfo(fx.ClientData)));
                NetTrackTransfareControl download = transfers.DownloadTrack(local, net, false);
                Assert.True(SyncServerFixture.RunBehindGate(sync.Operations, () => download.IsCompleted));
                Assert.False(download.TransfareError);

                Track got = local.GetTrackByGID(30);
                Assert.NotNull(got);
                Assert.Equal("Lake loop", got.Name);
                // ImagesDir is joined by plain concatenation, so it ends with a separator.
                Assert.Equal(image, File.ReadAllBytes(got.ImagesDir + "view.png"));
                Assert.Equal(video, File.ReadAllBytes(got.VideoPath));
                // Reloading from the route folder shows the route was written to disk, not only
                // listed in memory.
                Assert.NotNull(Track.Load(got.Dir, true, false));
            }
            finally
            {
                sync.Dispose();
            }
        }
    }
}
