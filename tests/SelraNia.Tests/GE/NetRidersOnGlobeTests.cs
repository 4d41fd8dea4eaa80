/*
 * Checks on a live globe plugin that the other riders of a network ride appear as placemarks,
 * placed by their distance along the track. They move when the ride is refreshed, vanish when they
 * leave the ride, and are all removed when the list is disposed. The local user's own rider is
 * never drawn. Placemarks are looked up by name among the plugin's top-level features.
 */
using Data.NetTraining.NetProfileRide;
using Data.Track;
using Data.User;
using GEPlugin;
using GoogleEarth.GEObjects.GETraining;
using GoogleEarth.UI;
using Xunit;

namespace SelraNia.Tests.GE
{
    /// <summary>
    /// Shares the xUnit collection with the other globe tests, so those tests run one at a time
    /// against the one plugin host.
    /// </summary>
    [Collection(PluginHost.Collection)]
    public class NetRidersOnGlobeTests
    {
        /// <summary>
        /// Sets only the three fields the list reads in this test: GID, name and distance along the
        /// track.
        /// </summary>
        static NetProfileTrainingRider Rider(int gid, string name, double distance)
        {
            NetProfileTrainingRider r = new NetProfileTrainingRider();
            r.GID = gid;
            r.UserName = name;
            r.Distance = distance;
            return r;
        }

        /// <summary>
        /// Scans only the plugin's top-level features, and the first placemark with that name wins;
        /// null means no such placemark was added.
        /// </summary>
        static KmlPlacemarkCoClass Find(GEPluginCoClass plugin, string name)
        {
            GEFeatureContainerCoClass f = plugin.getFeatures();
            for (int i = 0; i < f.getLength(); i++)
            {
                KmlPlacemarkCoClass p = f.item(i) as KmlPlacemarkCoClass;
                if (p != null && p.getName() == name) return p;
            }
            return null;
        }

        [Fact]
        public void OtherRidersAreShownMovedAndRemoved()
        {
            GEPluginCoClass plugin;
            GooglePlug plug = PluginHost.StartGlobe(out plugin);
            Track t = new Track();
            t.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            t.AltitudePoints.Add(new AltitudePoint(200, 100) { Latitude = 50.0018, Longitude = 14.0 });

            User me = new User();
            me.UserName = "me";
            me.GID = 1;

            NetProfileTraining ride = new NetProfileTraining();
            ride.Riders.Add(Rider(1, "me", 10));
            ride.Riders.Add(Rider(2, "Anna", 50));
            ride.Riders.Add(Rider(3, "Ben", 100));
            GENetTrainingUserList list = new GENetTrainingUserList(new[] { me }, t, ride, plug);
            list.RefreshRide(ride);

            // The rider that shares GID and name with the local user gets no placemark. Latitudes
            // interpolate along the 200 m, 0.0018° track: 50 m gives 50 + 0.0018 × 50/200 =
            // 50.00045, and 100 m gives 50.0009.
            Assert.Null(Find(plugin, "me"));
            Assert.Equal(50.00045, ((KmlPointCoClass)Find(plugin, "Anna").getGeometry()).getLatitude(), 6);
            Assert.Equal(50.0009, ((KmlPointCoClass)Find(plugin, "Ben").getGeometry()).getLatitude(), 6);

            // The next state of the ride: Anna has moved on, Ben has left.
            NetProfileTraining next = new NetProfileTraining();
            next.Riders.Add(Rider(1, "me", 20));
            next.Riders.Add(Rider(2, "Anna", 150));
            list.RefreshRide(next);

            // 150 m gives 50 + 0.0018 × 150/200 = 50.00135; the rider missing from the new state
            // loses its placemark.
            Assert.Equal(50.00135, ((KmlPointCoClass)Find(plugin, "Anna").getGeometry()).getLatitude(), 6);
            Assert.Null(Find(plugin, "Ben"));

            list.Dispose();
            Assert.Null(Find(plugin, "Anna"));
        }
    }
}
