/*
 * Runs the NetSync jobs against the sync server and the files behind it. Server state is set up by
 * writing under fx.ServerPath and checked by reading those files back. Queued operations run
 * through SyncServerFixture.RunBehindGate, while OAuth operations and workout sync are awaited
 * through their finish events on a ManualResetEvent. OAuthConfig.Default is static and shared, so
 * each test starts with its token cleared.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Data.Record;
using Data.User;
using NetSync;
using NetSync.OAuth;
using NetSync.Operations;
using Training.Section;
using Xunit;

namespace SelraNia.Tests.NetSync
{
    [Collection("NetSync")]
    public class SyncJobsTests
    {
        private readonly SyncServerFixture fx;

        public SyncJobsTests(SyncServerFixture fixture)
        {
            fx = fixture;
            fx.UseClientData();
            // ApiRefusesACallWithABadSignature sets a forged token; clearing both here keeps a
            // leftover token from reaching the next test.
            OAuthConfig.Default.TokenKey = "";
            OAuthConfig.Default.TokenSecret = "";
        }

        /// <summary>
        /// The password is plain text fixed by the name, and the server accepts it only where the
        /// test writes the same text into the server's user file; gid is set only when positive.
        /// </summary>
        private static User NewUser(string name, int gid = -1)
        {
            User u = new User();
            u.UserName = name;
            u.Password = "hash-of-" + name;
            if (gid > 0)
                u.GID = gid;
            return u;
        }

        private static T RunOAuth<T>(T op) where T : OAuthOperation
        {
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // The handler is attached before Start so that a finish raised early is not
                // missed; 20 s without a finish fails the test.
                op.onFinish += delegate { done.Set(); };
                op.Start();
                Assert.True(done.WaitOne(20000), "the REST call did not finish");
            }
            return op;
        }

        [Fact]
        public void SchedulerStopsEveryJobWhileCertificationIsRefused()
        {
            NetSynchronization sync = new NetSynchronization();
            try
            {
                NetUserDownloadOperation hot = new NetUserDownloadOperation(NewUser("gate"));
                NetSetTrackFilePart waiting = new NetSetTrackFilePart();
                sync.Operations.Add(hot);
                sync.Operations.Add(waiting);
                bool failed = false;
                sync.CertificationFailed += delegate { failed = true; };

                // The scheduler is polled by hand every 50 ms, for up to 30 s, until
                // CertificationFailed fires.
                DateTime end = DateTime.Now.AddSeconds(30);
                while (!failed && DateTime.Now < end)
                {
                    sync.CheckState();
                    Thread.Sleep(50);
                }
                // Five more rounds after the failure show that the scheduler still does not start
                // the waiting job.
                for (int i = 0; i < 5; i++)
                    sync.CheckState();

                Assert.True(failed);
                Assert.False(sync.Certificated);
                Assert.True(sync.ActivationFailed);
                Assert.Equal(-1, sync.LogNumber);
                // The job that ran ends with an error and leaves the queue, while the waiting part
                // never started, has no attempt and is the only operation left.
                Assert.True(hot.IsFinished && hot.IsError);
                Assert.False(waiting.IsRunning || waiting.IsFinished);
                Assert.Equal(0, waiting.Attemp);
                Assert.Equal(new NetOperation[] { waiting }, sync.Operations.ToArray());
                Assert.False(sync.LicenceExpirationInfo.IsExpiredAble);
            }
            finally
            {
                sync.Dispose();
            }
        }

        [Fact]
        public void RecordUploadedInSegmentsArrivesWhole()
        {
            User rider = NewUser("rider", 7);
            Directory.CreateDirectory(fx.ServerPath("users"));
            // The server's user file holds the same password text as the rider, so the upload is
            // accepted.
            new XElement("User", new XElement("UserName", "rider"), new XElement("GID", 7), new XElement("Password", rider.Password))
                .Save(fx.ServerPath("users", "rider.xml"));
            UsersManager users = new UsersManager();
            users.Add(rider);

            TrainingRecord rec = new TrainingRecord();
            rec.UserNick = "rider";
            rec.RecordStart = DateTime.Now.AddHours(-1);
            rec.Energy = 500;
            rec.RecordAscent = 120;
            TrainingRecordSample altitude = new TrainingRecordSample(RecordAtributeType.Altitude);
            // Values cycle through 97 steps of 0.5 from 200: i = 3 gives 201.5 and i = 97 gives
            // 200 again. 40,000 of them make the saved file large.
            for (int i = 0; i < 40000; i++)
                altitude.Values.Add(new TrainingRecordSampleValue(200 + (i % 97) * 0.5));
            rec.Samples.Add(altitude);
            rec.Save(TrainingRecord.TrainingRecordStoreType.OutBox);
            byte[] sent = File.ReadAllBytes(rec.FilePath);
            // A file larger than twice the segment size needs at least three segments.
            Assert.True(sent.Length > 2 * NetRecordTransfareControl.UploadRecordData_SEGMENT_SIZE);

            NetSynchronization sync = new NetSynchronization();
            try
            {
                NetRecordTransfareControl upload = new NetRecordTransfareControl(rec, sync, users);
                Assert.True(SyncServerFixture.RunBehindGate(sync.Operations, () => upload.Finished));
                Assert.False(upload.Error);
                Assert.Equal(RecordSendErrorReason.Success, rec.SendErrorReason);
                // The server stores the joined upload as records/1.xml, which must equal the sent
                // file byte for byte.
                Assert.Equal(sent, File.ReadAllBytes(fx.ServerPath("records", "1.xml")));
                // After success the record file is expected to be moved to a path containing Sent.
                Assert.Contains("Sent", rec.FilePath);
            }
            finally
            {
                sync.Dispose();
            }
        }

        [Fact]
        public void RecordOfUnknownPasswordIsRefusedAndKeptAsError()
        {
            User rider = NewUser("stranger", 8);
            Directory.CreateDirectory(fx.ServerPath("users"));
            // The server's password other differs from the local hash-of-stranger, so the account
            // check fails.
            new XElement("User", new XElement("UserName", "stranger"), new XElement("GID", 8), new XElement("Password", "other"))
                .Save(fx.ServerPath("users", "stranger.xml"));
            UsersManager users = new UsersManager();
            users.Add(rider);
            TrainingRecord rec = new TrainingRecord();
            rec.UserNick = "stranger";
            rec.RecordStart = DateTime.Now.AddHours(-2);
            rec.Energy = 10;
            rec.RecordAscent = 1;
            // The record has no samples, so the refusal does not depend on its size or on
            // segmenting.
            rec.Save(TrainingRecord.TrainingRecordStoreType.OutBox);

            NetSynchronization sync = new NetSynchronization();
            try
            {
                NetRecordTransfareControl upload = new NetRecordTransfareControl(rec, sync, users);
                Assert.True(SyncServerFixture.RunBehindGate(sync.Operations, () => upload.Finished));
                Assert.True(upload.Error);
                Assert.Equal(NetRecordTransfareControl.NetRecordTransfareControlErrorType.PasswordOrUserIncorrect, upload.ErrorType);
                Assert.Equal(RecordSendErrorReason.UserPasswordIncorrect, rec.SendErrorReason);
                // A refused record is expected to be kept under a path containing ErrSent.
                Assert.Contains("ErrSent", rec.FilePath);
            }
            finally
            {
                sync.Dispose();
            }
        }

        [Fact]
        public void UserUploadedAndDownloaded()
        {
            User anna = NewUser("anna");
            anna.FirstName = "Anna";
            anna.City = "Brno";
            NetOperationManager ops = new NetOperationManager(new global::NetSync.RENVEVIAService.RENVEVIAService());
            NetUserUploadOperation upload = new NetUserUploadOperation(anna);
            ops.Add(upload);
            Assert.True(SyncServerFixture.RunBehindGate(ops, () => upload.IsFinished));
            Assert.False(upload.IsError);
            // The server file is read directly: it must hold the uploaded city and a positive GID,
            // although the user was created without one.
            XElement kept = XElement.Load(fx.ServerPath("users", "anna.xml"));
            Assert.Equal("Brno", (string)kept.Element("City"));
            Assert.True((int)kept.Element("GID") > 0);

            // A new User with the same name has the same password text, so only name and password
            // link it to the upload.
            NetUserDownloadOperation download = new NetUserDownloadOperation(NewUser("anna"));
            ops.Add(download);
            Assert.True(SyncServerFixture.RunBehindGate(ops, () => download.IsFinished));
            Assert.False(download.IsError);
            Assert.Equal("Anna", download.UserDownloaded.FirstName);
            Assert.Equal((int)kept.Element("GID"), download.UserDownloaded.GID);

            // No server file exists for this name, so the download must report bad access info.
            NetUserDownloadOperation unknown = new NetUserDownloadOperation(NewUser("nobody"));
            ops.Add(unknown);
            Assert.True(SyncServerFixture.RunBehindGate(ops, () => unknown.IsFinished));
            Assert.True(unknown.IsError && unknown.BadAccessInfo);
        }

        [Fact]
        public void RouteReconstructionJobsFinish()
        {
            NetOperationManager ops = new NetOperationManager(new global::NetSync.RENVEVIAService.RENVEVIAService());
            NetTracksReconstruction tracks = new NetTracksReconstruction();
            NetTrackReconstruction2 geometry = new NetTrackReconstruction2();
            ops.Add(tracks);
            ops.Add(geometry);
            Assert.True(SyncServerFixture.RunBehindGate(ops, () => tracks.IsFinished && geometry.IsFinished, 10));
            Assert.False(tracks.IsError || geometry.IsError);
        }

        [Fact]
        public void CountriesListAndRouteSearchThroughTheApi()
        {
            OAuthGetCountriesList countries = RunOAuth(new OAuthGetCountriesList());
            Assert.True(countries.SuccessFinished);
            Assert.Contains(countries.Countries, c => c.GECode == "CZ" && c.Name == "Czech Republic");

            Directory.CreateDirectory(fx.ServerPath("routes", "21"));
            // Route 21 has average slope 7.5, is certified and has a location.
            File.WriteAllText(fx.ServerPath("routes", "21", "info.json"),
                "{\"id\":21,\"name\":\"Alpine climb\",\"owner\":\"anna\",\"ownerid\":3,\"length\":12000,\"avgslope\":7.5,\"maxslope\":12,\"upclimb\":900,\"rating\":4,\"ratingcount\":2,\"sounds\":true,\"certification\":\"certified\",\"version\":2,\"location\":{\"latitude\":47.1,\"longitude\":11.4},\"difficulty\":3}");
            Directory.CreateDirectory(fx.ServerPath("routes", "22"));
            // Route 22 has average slope 0.5, is new and has no location.
            File.WriteAllText(fx.ServerPath("routes", "22", "info.json"),
                "{\"id\":22,\"name\":\"Flat lap\",\"owner\":\"petr\",\"ownerid\":4,\"length\":5000,\"avgslope\":0.5,\"maxslope\":2,\"upclimb\":20,\"rating\":3,\"ratingcount\":1,\"sounds\":false,\"certification\":\"new\",\"version\":1,\"difficulty\":1}");

            oAuthRouteFind find = new oAuthRouteFind();
            find.FilterAvgSlopeFrom = 3;
            find.FilterCertificated = true;
            // Both filters leave out route 22, since 0.5 is below 3 and it is not certified; route
            // 21 passes with 7.5.
            RunOAuth(find);
            Assert.True(find.SuccessFinished);
            global::Data.Track.TrackNetInfo found = Assert.Single(find.FoundRoutes.Tracks);
            Assert.Equal(21, found.GID);
            Assert.Equal("Alpine climb", found.Name);
            // Latitude comes from the nested location object.
            Assert.Equal(47.1, found.Latitude, 3);

            oAuthRouteFind byName = new oAuthRouteFind();
            // lap occurs only in route 22's name.
            byName.FilterName = "lap";
            RunOAuth(byName);
            Assert.Equal(22, Assert.Single(byName.FoundRoutes.Tracks).GID);
        }

        [Fact]
        public void ApiRefusesACallWithABadSignature()
        {
            OAuthConfig.Default.TokenKey = "forged-token";
            OAuthConfig.Default.TokenSecret = "forged-secret";
            OAuthGetCountriesList countries = RunOAuth(new OAuthGetCountriesList());
            // A refused call must fail and also clear the stored token key.
            Assert.False(countries.SuccessFinished);
            Assert.Equal("", OAuthConfig.Default.TokenKey);
        }

        [Fact]
        public void WorkoutsSynchronisedBothWays()
        {
            Directory.CreateDirectory(fx.ServerPath("workouts"));
            File.WriteAllText(fx.ServerPath("workouts", "1.json"),
                "{\"id\":1,\"name\":\"Server intervals\",\"userid\":42,\"username\":\"coach\",\"lastupdate\":1000,\"intervaltypeid\":0,\"segments\":[],\"instructions\":[]}");
            // Each line of links.txt pairs a user ID with a workout ID, as the last assert shows;
            // here user 42 owns workout 1.
            File.WriteAllText(fx.ServerPath("workouts", "links.txt"), "42 1\n");

            SectionsProfileList list = new SectionsProfileList();
            // The owner's GID of 42 matches the link line, so workout 1 belongs to this list.
            list.ListOwner = NewUser("coach", 42);
            SectionsProfile local = new SectionsProfile();
            local.Name = "Local pyramid";
            list.Add(local);

            NetWorkoutsSyncControl control = new NetWorkoutsSyncControl();
            control.Profiles = list;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                control.onSyncComplete += delegate { done.Set(); };
                // Synchronize returns before the work is done, so the test waits up to 20 s for
                // onSyncComplete.
                control.Synchronize();
                Assert.True(done.WaitOne(20000));
            }

            // The server workout arrives locally under ID 1, while the local one gets a new ID
            // above 1, a timestamp, a server file and a link line for user 42.
            Assert.Equal("Server intervals", list.GetProfileByID(1).Name);
            Assert.True(local.ID > 1);
            Assert.True(local.LastUpdate > 0);
            Assert.Equal("Local pyramid", (string)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(fx.ServerPath("workouts", local.ID + ".json")))["name"]);
            Assert.Contains("42 " + local.ID, File.ReadAllText(fx.ServerPath("workouts", "links.txt")));
        }
    }
}
