/*
 * Tests two online-ride operations run through NetOperationManager against the sync server of
 * SyncServerFixture. One downloads a rider by user name and password hash; the other lists a
 * profile's rides after they are created, joined and refreshed. Every step is added to the manager
 * and driven by RunBehindGate until it reports finished. The NetSync collection keeps these
 * classes from running in parallel with one another, as they share the fixture's server and client
 * data.
 */
using System.Linq;
using Data.NetTraining.NetProfileRide;
using Data.User;
using NetSync;
using NetSync.Operations;
using Xunit;

namespace SelraNia.Tests.NetSync
{
    /// <summary>
    /// The two operations of the online rides' accounts against the sync server stand-in: a
    /// rider downloaded by name and password, and the rides of a rider's web profile.
    /// </summary>
    [Collection("NetSync")]
    public class NetRidesOperationsTests
    {
        private readonly SyncServerFixture fx;

        /// <summary>
        /// xUnit builds a new instance per test, so UseClientData runs before every test.
        /// </summary>
        public NetRidesOperationsTests(SyncServerFixture fixture)
        {
            fx = fixture;
            fx.UseClientData();
        }

        /// <summary>
        /// Fails the test when RunBehindGate returns false; otherwise it returns the same op so its
        /// results can be read in one expression.
        /// </summary>
        static T Run<T>(NetOperationManager ops, T op) where T : NetOperation
        {
            ops.Add(op);
            Assert.True(SyncServerFixture.RunBehindGate(ops, () => op.IsFinished));
            return op;
        }

        static User Rider(string name)
        {
            User u = new User();
            u.UserName = name;
            // The password is the hash of the name plus -pass, so a download can rebuild it from
            // the name alone.
            u.Password = global::Data.Utils.GetPasswordHash(name + "-pass");
            return u;
        }

        [Fact]
        public void RiderDownloadedByNameAndPasswordOnly()
        {
            NetOperationManager ops = new NetOperationManager(new global::NetSync.RENVEVIAService.RENVEVIAService());
            User dana = Rider("dana");
            dana.City = "Olomouc";
            // The upload comes first so the server has the account the downloads ask for.
            Assert.False(Run(ops, new NetUserUploadOperation(dana)).IsError);

            NetDownloadUser down = Run(ops, new NetDownloadUser("dana", global::Data.Utils.GetPasswordHash("dana-pass")));
            Assert.False(down.IsError);
            Assert.Equal("Olomouc", down.UserDownloaded.City);
            // Rider never sets GID, so a positive value shows it was filled in by the round trip.
            Assert.True(down.UserDownloaded.GID > 0);

            // A hash of another word must give an access error and no user.
            NetDownloadUser wrong = Run(ops, new NetDownloadUser("dana", global::Data.Utils.GetPasswordHash("guess")));
            Assert.True(wrong.IsError && wrong.BadAccessInfo);
            Assert.Null(wrong.UserDownloaded);
        }

        [Fact]
        public void ProfileListsTheRidesTheRiderCreatedOrJoined()
        {
            NetOperationManager ops = new NetOperationManager(new global::NetSync.RENVEVIAService.RENVEVIAService());
            User eva = Rider("eva"), filip = Rider("filip");
            Run(ops, new NetUserUploadOperation(eva));
            Run(ops, new NetUserUploadOperation(filip));

            NetProfileTraining mine = new NetProfileTraining();
            mine.Name = "Eva's loop";
            mine.OwnerUserName = "eva";
            NetProfileTraining other = new NetProfileTraining();
            other.Name = "Filip's hills";
            other.OwnerUserName = "filip";
            Run(ops, new NetCreateNetRide(mine));
            Run(ops, new NetCreateNetRide(other));
            // Right after creation, the second rider's list holds only his own ride, which Single
            // checks; its ID is then used to join that ride.
            NetProfileRide joined = Run(ops, new NetGetProfileRidesList(filip)).RidesList.Rides.Single();

            // Eva rides in Filip's ride: her rider is sent with it.
            NetProfileTraining sent = new NetProfileTraining();
            // Only the ID and one rider are sent, and the refreshed ride must list exactly that
            // rider.
            sent.ID = joined.ID;
            sent.Riders.Add(new NetProfileTrainingRider { UserName = "eva", GID = 7, Distance = 120 });
            NetRefreshRideData refresh = Run(ops, new NetRefreshRideData(sent, joined));
            Assert.Equal("eva", refresh.RideRefreshed.Riders.Single().UserName);

            NetGetProfileRidesList list = Run(ops, new NetGetProfileRidesList(eva));
            Assert.False(list.IsError);
            // Names are sorted before comparing so the server's order does not matter: the list
            // holds the ride she created and the ride she joined.
            Assert.Equal(new[] { "Eva's loop", "Filip's hills" }, list.RidesList.Rides.Select(r => r.Name).OrderBy(n => n));

            // The user name matches but the password is not the stored hash, so the list call must
            // fail.
            User stranger = Rider("eva");
            stranger.Password = "wrong";
            Assert.True(Run(ops, new NetGetProfileRidesList(stranger)).IsError);
        }
    }
}
