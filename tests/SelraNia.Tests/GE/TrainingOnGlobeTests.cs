/*
 * Drives a local profile training on the globe plugin from start to end. The route becomes a line
 * inside a parsed KML document, and the interest point and the rider become placemarks. After a
 * few seconds of riding, the rider marker and the camera must sit at the rider's distance along
 * the route. The route's equal latitude and longitude steps make the expected camera longitude and
 * heading easy to derive. The test starts the training and pumps the message loop while positions
 * advance, and it disposes everything in finally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Data.Track;
using Data.User;
using Device;
using Device.TestDevice;
using GEPlugin;
using GoogleEarth.GEObjects.GETraining;
using GoogleEarth.UI;
using Training.Profile;
using Xunit;

namespace SelraNia.Tests.GE
{
    [Collection(PluginHost.Collection)]
    public class TrainingOnGlobeTests
    {
        /// <summary>200 m to the north-east, with an interest point at 150 m.</summary>
        static Track Route()
        {
            Track t = new Track();
            t.Name = "globe route";
            t.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            t.AltitudePoints.Add(new AltitudePoint(100, 105) { Latitude = 50.0009, Longitude = 14.0009 });
            t.AltitudePoints.Add(new AltitudePoint(200, 105) { Latitude = 50.0018, Longitude = 14.0018 });
            t.InterestingPoints.Add(new InterestingPoint(150, "Chapel"));
            return t;
        }

        /// <summary>
        /// Looks only at top-level features, so the route line, which sits inside its KML document,
        /// is reached through that document instead.
        /// </summary>
        static KmlPlacemarkCoClass FindPlacemark(GEPluginCoClass plugin, string name)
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
        public void TrainingTrackDrawsRouteAndCameraFollowsRider()
        {
            GEPluginCoClass plugin;
            GooglePlug plug = PluginHost.StartGlobe(out plugin);
            Assert.True(plug.IsInitialized);

            User u = new User();
            u.UserName = "rider";
            u.Weight = 70;
            u.FTP = 250;
            PresentationDevice dev = new PresentationDevice();
            dev.SetPresentationData(25f, 250, 90, 140);
            ProfileTrainingLocal training = new ProfileTrainingLocal(Route(), new Dictionary<User, GeneralDevice> { { u, dev } }, false);
            // Declared before the try so that finally can dispose whatever was built before a
            // failure.
            GETrainingTrack gt = null;
            GEProfileTrainingCamera camera = null;
            try
            {
                gt = new GETrainingTrack(plug, training);

                // The route line: one placemark of the parsed document, the route's three points.
                KmlDocumentCoClass lineDoc = PluginHost.FindDocument(plugin, "LineStyle.kml");
                Assert.NotNull(lineDoc);
                Assert.Equal(1, lineDoc.getVisibility());
                // The route line is the document's first feature, named after the track.
                KmlPlacemarkCoClass line = (KmlPlacemarkCoClass)lineDoc.getFeatures().item(0);
                Assert.Equal("globe route", line.getName());
                KmlCoordArrayCoClass coords = ((KmlLineStringCoClass)line.getGeometry()).getCoordinates();
                Assert.Equal(3, coords.getLength());
                Assert.Equal(50.0018, coords.get(2).getLatitude(), 6);
                Assert.Equal(14.0018, coords.get(2).getLongitude(), 6);

                // The interest point, shown at its distance on the route.
                KmlPlacemarkCoClass chapel = FindPlacemark(plugin, "Chapel");
                Assert.NotNull(chapel);
                Assert.Equal(1, chapel.getVisibility());
                // 150 m lies halfway between the points at 100 m and 200 m, so its latitude is
                // (50.0009 + 50.0018) / 2 = 50.00135.
                Assert.Equal(50.00135, ((KmlPointCoClass)chapel.getGeometry()).getLatitude(), 5);

                // The rider's marker, labelled with the name.
                ProfileTrainingPosition pos = training.GetUserProfilePoint(u);
                GEProfileTrainingPosition marker = gt.GetTrainingPointGEPoint(pos);
                Assert.NotNull(marker);
                Assert.NotNull(FindPlacemark(plugin, "rider"));

                camera = new GEProfileTrainingCamera(plug, training);
                Assert.True(training.Start());
                Stopwatch sw = Stopwatch.StartNew();
                // Runs until 4 s of training time, the end of the route, or a 15 s wall-clock cap.
                // DoEvents lets queued window messages run while the test thread waits.
                while (training.RunningTime.TotalSeconds < 4 && !training.Finished && sw.Elapsed.TotalSeconds < 15)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }

                Assert.True(pos.Distance > 50);
                double lat, lon, alt;
                Assert.True(training.Track.GetLatLonFromDest(pos.Distance, out lat, out lon, out alt));
                // The marker must sit exactly where the track maps the rider's current distance.
                Assert.Equal(lat, marker.Latitude, 6);

                // The camera has moved from the start to the rider, looking along the route (the
                // rhumb-line bearing of the route is atan(cos 50°) = 32.7°).
                KmlLookAtCoClass look = plugin.getView().copyAsLookAt(plugin.ALTITUDE_RELATIVE_TO_GROUND);
                Assert.True(look.getLatitude() > 50.0003 && look.getLatitude() <= lat + 1e-9, "camera at " + look.getLatitude());
                // Every route point has longitude − 14 equal to latitude − 50, so a camera on the
                // route satisfies lon = lat − 50 + 14.
                Assert.Equal(look.getLatitude() - 50.0 + 14.0, look.getLongitude(), 6);
                // Precision 0 rounds both sides to whole degrees, so any heading that rounds to 33
                // passes.
                Assert.Equal(32.7, look.getHeading(), 0);
                Assert.True(look.getRange() >= GEProfileTrainingCamera.CAMERA_RANGE_MIN);
            }
            finally
            {
                // Disposes the camera first, then the track objects, then the training, each only
                // if it was created.
                if (camera != null) camera.Dispose();
                if (gt != null) gt.Dispose();
                training.Dispose();
            }
        }
    }
}
