/*
 * Checks the data layer by round trips: users, training profiles and records are written to test
 * folders and loaded back, routes are saved, loaded and measured, and route and country entries
 * are read from JSON API results. Each test builds its data in memory, saves it with the library's
 * own methods and reads it back through a manager or loader, so a change to a file format shows up
 * as a failed round trip. Two tests change a GID inside a saved file. They check that loading with
 * the check on refuses the file while loading with the check off still returns it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Json;
using Data.Record;
using Data.Track;
using Data.User;
using Xunit;

namespace SelraNia.Tests.Data
{
    public class UsersTests
    {
        static User NewUser(string name, int gid)
        {
            User u = new User();
            u.UserName = name;
            u.GID = gid;
            u.Weight = 72;
            return u;
        }

        [Fact]
        public void UsersSavedAndLoadedBackIncludingHidden()
        {
            DirectoryInfo dir = TestData.NewDir("Users");
            DirectoryInfo hiddenDir = dir.CreateSubdirectory("Hidden");
            // anna goes in the top folder and ghost in its Hidden subfolder; loading the top
            // folder must give anna alone, so subfolders are not read along with it.
            Assert.True(NewUser("anna", 11).SaveToFile(new FileInfo(Path.Combine(dir.FullName, "anna.xml"))));
            Assert.True(NewUser("ghost", 12).SaveToFile(new FileInfo(Path.Combine(hiddenDir.FullName, "ghost.xml"))));

            UsersManager users = new UsersManager();
            users.LoadUsersFromDirectory(dir, true);
            UsersManager hidden = new UsersManager();
            hidden.LoadUsersFromDirectory(hiddenDir, true);

            User anna = Assert.Single(users);
            Assert.Equal(11, anna.GID);
            Assert.Equal(72f, anna.Weight);
            // Lookup by user name ignores case: "ANNA" must return the very instance loaded as
            // "anna".
            Assert.Same(anna, users.GetUserByUserName("ANNA"));
            Assert.Equal("ghost", Assert.Single(hidden).UserName);
        }

        [Fact]
        public void TamperedUserFileIsRejectedAndDeleted()
        {
            DirectoryInfo dir = TestData.NewDir("Users");
            string file = Path.Combine(dir.FullName, "eve.xml");
            NewUser("eve", 21).SaveToFile(new FileInfo(file));
            // Only the GID text changes, from 21 to 22, so the file is still well-formed XML and
            // only the check passed as true can catch the edit.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<GID>21</GID>", "<GID>22</GID>"));

            Assert.Null(User.LoadUserFromFile(file, true));
            Assert.NotNull(User.LoadUserFromFile(file, false));

            UsersManager users = new UsersManager();
            // With the check on, the manager skips the edited file and also deletes it from disk,
            // as the last assertion expects.
            users.LoadUsersFromDirectory(dir, true);
            Assert.Empty(users);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void SameNameIsAddedOnce()
        {
            UsersManager users = new UsersManager();
            users.Add(NewUser("Bob", 1));
            // "Bob" and "bob" count as the same name, so the second Add must leave a single user.
            users.Add(NewUser("bob", 2));
            Assert.Single(users);
        }

        [Fact]
        public void WheelSizeIsCappedAtTenMetres()
        {
            BikeProfile o = new BikeProfile();
            // A value above 10 is cut to 10, while 2.096 is kept exactly.
            o.WheelSize = 50;
            Assert.Equal(10, o.WheelSize);
            o.WheelSize = 2.096;
            Assert.Equal(2.096, o.WheelSize);
        }

        [Fact]
        public void ProfilesSortThePowerDefaultFirstThenTheHeartRateDefault()
        {
            TrainingProfileManager profiles = NewUser("ema", 5).TrainingProfiles;
            TrainingProfile wat = profiles.DefaultWatProfile, hrm = profiles.DefaultHRMProfile;
            TrainingProfile own = profiles.CreateTrainingProfile(RecordAtributeType.Power, "own");
            TrainingProfileComparer comparer = new TrainingProfileComparer();
            Assert.Equal(0, comparer.Compare(wat, wat));
            Assert.True(comparer.Compare(hrm, wat) > 0);
            System.Collections.Generic.List<TrainingProfile> list = new System.Collections.Generic.List<TrainingProfile> { own, hrm, wat };
            list.Sort(comparer);
            // Sorting {own, hrm, wat} must give the power default, then the heart rate default,
            // then the rest.
            Assert.Equal(new[] { wat, hrm, own }, list);
        }
    }

    public class RecordsTests
    {
        [Fact]
        public void RecordSavedIntoStoreFolderIsLoadedByManager()
        {
            // The test's own data folder (other tests point it elsewhere for a while).
            string root = TestData.Root;
            // The OutBox folder is derived from the data root, so this fails if another test has
            // left the root pointing elsewhere.
            string folder = TrainingRecord.GetRecordFolder(TrainingRecord.TrainingRecordStoreType.OutBox);
            Assert.StartsWith(root, folder);
            Directory.CreateDirectory(folder);

            TrainingRecord r = new TrainingRecord();
            r.UserNick = "anna";
            r.RecordStart = new DateTime(2026, 3, 1, 10, 0, 0);
            r.RecordDistance = 12345;
            TrainingRecordSample power = new TrainingRecordSample(RecordAtributeType.Power);
            power.Values.Add(new TrainingRecordSampleValue(200));
            power.Values.Add(new TrainingRecordSampleValue(250));
            r.Samples.Add(power);
            r.Save(TrainingRecord.TrainingRecordStoreType.OutBox);

            Assert.True(File.Exists(r.FilePath));
            TrainingRecordManager manager = new TrainingRecordManager(new DirectoryInfo(folder));
            // Single with a predicate lets other records share the folder; this one is matched by
            // nick and start time.
            TrainingRecord loaded = Assert.Single(manager, x => x.UserNick == "anna" && x.RecordStart == r.RecordStart);
            Assert.Equal(12345, loaded.RecordDistance);
            // Samples are indexed by attribute type, and the two power values must come back in
            // the order they were added.
            Assert.Equal(new double[] { 200, 250 }, loaded.Samples[RecordAtributeType.Power].Values.Select(v => v.RecordValue).ToArray());
        }
    }

    public class TrackTests
    {
        static Track NewTrack(int gid)
        {
            Track t = new Track();
            t.Name = "loop";
            t.GID = gid;
            // Three points 1000 m apart, 50 m up and then 20 m down, with a point of interest at
            // 1500 m; the later tests rely on these numbers.
            t.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            t.AltitudePoints.Add(new AltitudePoint(1000, 150) { Latitude = 50.01, Longitude = 14.0 });
            t.AltitudePoints.Add(new AltitudePoint(2000, 130) { Latitude = 50.02, Longitude = 14.0 });
            t.InterestingPoints.Add(new InterestingPoint(1500, "view"));
            return t;
        }

        [Fact]
        public void RouteSavedAndLoadedByTrackLoaderAndManager()
        {
            DirectoryInfo root = TestData.NewDir("Tracks");
            DirectoryInfo dir = root.CreateSubdirectory("loop");
            Assert.True(Track.Save(NewTrack(501), dir.FullName));

            TracksManager tracks = new TracksManager();
            // The route is saved in the loop subfolder but loading starts at root, so the loader
            // must look below the folder it is given.
            tracks.AddRange(TrackLoader.LoadDirectoryTrack(root.FullName, 2, true));

            Track t = tracks.GetTrackByGID(501);
            Assert.NotNull(t);
            Assert.Equal(3, t.AltitudePoints.Count);
            // The route's distance is that of its last altitude point, 2000 m.
            Assert.Equal(2000, t.Distance);
            Assert.Equal("view", Assert.Single(t.InterestingPoints).Name);
        }

        [Fact]
        public void TamperedRouteIsNotLoaded()
        {
            DirectoryInfo dir = TestData.NewDir("Tracks");
            Track.Save(NewTrack(502), dir.FullName);
            string file = Path.Combine(dir.FullName, Track.TRACK_FILE);
            // Only the GID changes, 502 to 503, so only loading with the check on may refuse the
            // route.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<GID>502</GID>", "<GID>503</GID>"));

            Assert.Null(Track.Load(dir.FullName, true, true));
            Assert.NotNull(Track.Load(dir.FullName, true, false));
        }

        [Fact]
        public void DistanceSlopeAndPositionMaths()
        {
            Track t = NewTrack(504);
            Assert.Equal(50, t.Ascent, 6);
            Assert.Equal(20, t.Descent, 6);
            // At 500 m the segment climbs 50 m over 1000 m, which gives 5 %; at 1500 m it drops 20
            // m over 1000 m, which gives -2 %.
            Assert.Equal(5.0, t.GetSlopeInDistance(500), 6);
            Assert.Equal(-2.0, t.GetSlopeInDistance(1500), 6);

            double lat, lon, alt;
            Assert.True(t.GetLatLonFromDest(500, out lat, out lon, out alt));
            // Halfway along the first segment the latitude is 50.005 and the altitude 125, so both
            // are interpolated linearly between the points.
            Assert.Equal(50.005, lat, 6);
            Assert.Equal(125, alt, 6);
            // 5000 m lies past the 2000 m end and still succeeds, giving the last point's latitude
            // of 50.02.
            Assert.True(t.GetLatLonFromDest(5000, out lat, out lon, out alt));
            Assert.Equal(50.02, lat, 6);
        }

        [Fact]
        public void AutoOptimalizedRouteKeepsItsEndAndRecountsTheClimb()
        {
            // 50 % up over the first 100 m, then flat to 200 m (a whole number of 50 m grid steps)
            Track t = new Track();
            t.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            t.AltitudePoints.Add(new AltitudePoint(100, 150) { Latitude = 50.0009, Longitude = 14.0 });
            t.AltitudePoints.Add(new AltitudePoint(200, 150) { Latitude = 50.0018, Longitude = 14.0 });

            t.AutoOptimalize();
            // Optimizing must keep the end altitude of 150 and the 50 m climb, with no descent.
            Assert.Equal(150, t.AltitudePoints[2].Altitude, 3);
            Assert.Equal(50, t.Ascent, 3);
            Assert.Equal(0, t.Descent, 3);

            t.AltitudePoints.RemoveAt(2); // the last point
            // Ascent and MaxAltitude are recounted from the points that remain: 25 m and 125 m
            // once the point at index 2 is removed.
            Assert.Equal(25, t.Ascent, 3);
            Assert.Equal(125, t.MaxAltitude, 3);
        }
    }

    public class NetInfoTests
    {
        [Fact]
        public void TrackNetInfoAndCountryParsedFromJson()
        {
            JsonObjectCollection track = (JsonObjectCollection)new JsonTextParser().Parse(
                "{\"id\":77,\"name\":\"Col\",\"length\":\"12,5\",\"upclimb\":830,\"rating\":3.5,\"ergo\":true," +
                "\"location\":{\"latitude\":45.1,\"longitude\":6.2}}");
            TrackNetInfo info = TrackNetInfo.LoadFromJsonApiResult(track);
            Assert.Equal(77, info.GID);
            Assert.Equal("Col", info.Name);
            // The length "12,5" uses a comma as the decimal separator and still comes out as 12.5.
            Assert.Equal(12.5f, info.Lenght);
            Assert.Equal(3.5f, info.Rating);
            Assert.Equal(45.1, info.Latitude, 6);

            JsonObjectCollection country = (JsonObjectCollection)new JsonTextParser().Parse("{\"name\":\"Czechia\",\"gcode\":\"CZ\",\"other\":null}");
            // gcode fills GECode, and the unknown field with a null value must not stop the parse.
            CountryAPI c = CountryAPI.LoadFromJsonApiResult(country);
            Assert.Equal("Czechia", c.Name);
            Assert.Equal("CZ", c.GECode);
        }
    }
}
