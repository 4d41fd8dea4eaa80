using System.IO;
using System.Linq;
using Data.Track;
using NetSync;
using SelraNia.UI.GraphicList;
using SelraNia.UI.Tracks.Local.GraphicTracksList;
using Xunit;

namespace SelraNia.Tests.UITracks
{
    /// <summary>
    /// The local routes list: one row a route of the routes manager, kept in step with it.
    /// </summary>
    [Collection("UI")]
    public class TracksListTests
    {
        static NetTransfareManager Transfers()
        {
            NetSynchronization sync = new NetSynchronization();
            NetTransfareManager transfers = new NetTransfareManager(new global::Data.User.UsersManager(), sync,
                new global::Data.Record.TrainingRecordManager(TestData.NewDir("UITracks")));
            // No transfer runs here: the scheduler's timer is not needed.
            sync.Dispose();
            return transfers;
        }

        static Track Route(string name, int gid, float rating)
        {
            Track t = new Track();
            t.Name = name;
            t.GID = gid;
            if (rating >= 0)
            {
                t.NetInfo = new TrackNetInfo();
                t.NetInfo.Rating = rating;
            }
            return t;
        }

        static string[] Names(GraphicList list)
        {
            return list.Items.Select(i => ((LocalTracksListItem)i).Track.Name).ToArray();
        }

        [Fact]
        public void ListFollowsTheRoutesOfTheManager()
        {
            TracksManager routes = new TracksManager();
            Track lake = Route("Lake", 10, -1), hill = Route("Hill", 11, -1);
            routes.Add(lake);
            routes.Add(hill);
            using (GraphicTracksList list = new GraphicTracksList(routes, Transfers()))
            {
                Assert.Equal(new[] { "Lake", "Hill" }, Names(list));
                routes.Add(Route("Coast", 12, -1));
                routes.Remove(lake);
                Assert.Equal(new[] { "Hill", "Coast" }, Names(list));

                list.TrackFilter = hill;
                routes.Add(Route("Valley", 13, -1));
                Assert.Equal(new[] { "Hill" }, Names(list));

                // A newer version of a route (same GID) takes over its row, also under the filter.
                Track newer = Route("Hill", 11, -1);
                routes.UpdateTrack(newer);
                Assert.Same(newer, ((LocalTracksListItem)Assert.Single(list.Items)).Track);
                Assert.Same(newer, list.TrackFilter);

                // Without the filter the rows are in the order of the manager (the newer version last).
                list.TrackFilter = null;
                Assert.Equal(new[] { "Coast", "Valley", "Hill" }, Names(list));
            }
        }

        [Fact]
        public void RowsSortBestRatedFirstAndFollowTheNewerVersionOfTheirRoute()
        {
            TracksManager routes = new TracksManager();
            routes.Add(Route("Good", 1, 3f));
            routes.Add(Route("Local only", 2, -1));
            routes.Add(Route("Best", 3, 4.5f));
            using (GraphicTracksList list = new GraphicTracksList(routes, Transfers()))
            {
                // Column 2 is the rating: the best first, a route without net info last.
                list.Items.Sort(new GraphicListItemSorter(2, true));
                Assert.Equal(new[] { "Best", "Good", "Local only" }, Names(list));

                // The row of an updated route sorts by the newer version and follows its changes.
                Track newer = Route("Good", 1, 5f);
                routes.UpdateTrack(newer);
                list.Items.Sort(new GraphicListItemSorter(2, true));
                Assert.Equal(new[] { "Good", "Best", "Local only" }, Names(list));

                newer.Name = "Great";
                list.Items.Sort(new GraphicListItemSorter(1, true));
                Assert.Equal(new[] { "Best", "Great", "Local only" }, Names(list));
            }
        }
    }
}
