/*
 * Drives a presentation ride end to end: it swaps the program's static route list, device managers
 * and main window for fresh ones and clears the shared globe instance. It then starts the
 * presentation on a two-point route and sets a speed on the control window. Next it pumps the
 * message loop until the rider's distance falls back sharply, which shows the route started over.
 * The finally block puts the saved statics back even when an assertion fails.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Data.Track;
using SelraNia.UI.TrainingUI.Profile.Presentation;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;
using Xunit;

namespace SelraNia.Tests.UITrainingProfile
{
    [Collection("UI")]
    public class PresentationRideTests
    {
        [Fact]
        public void PresentationRidesTheRouteOnTheRideScreenAndLoops()
        {
            // The program's routes and device managers, as the start sets them up.
            Type program = typeof(PresentationProfileTrainingPanel).Assembly.GetType("SelraNia.Program");
            // These static fields are read before being replaced so the finally block can restore
            // them for the tests that run after this one.
            FieldInfo tracks = program.GetField("localTracks", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo devices = program.GetField("devices", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo mainForm = program.GetField("mainForm", BindingFlags.NonPublic | BindingFlags.Static);
            object oldTracks = tracks.GetValue(null), oldDevices = devices.GetValue(null), oldMain = mainForm.GetValue(null);
            // The program keeps one globe for its life; other tests disposed theirs with their forms.
            typeof(global::GoogleEarth.UI.GooglePlug).GetField("mainInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            tracks.SetValue(null, new TracksManager());
            devices.SetValue(null, new global::Device.DeviceManagersList());
            Track t = new Track();
            t.GID = 7;
            // The two points differ by 0.00045 degrees of latitude, which is about 50 m and
            // matches the 50 m distance given to the second point.
            t.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            t.AltitudePoints.Add(new AltitudePoint(50, 102) { Latitude = 50.00045, Longitude = 14.0 });
            Form f = new Form();
            mainForm.SetValue(null, f);
            try
            {
                // The panel is built with a null first argument and only the route, and it must be
                // ready to start before it is shown.
                PresentationProfileTrainingPanel p = new PresentationProfileTrainingPanel(null, t);
                Assert.True(p.PreparedForStart);
                p.Dock = DockStyle.Fill;
                f.Controls.Add(p);
                f.Show();
                p.StartTrackPresentation(t);
                Assert.Same(t, p.PresentationTrack);
                singleGEBody body = p.Controls.OfType<singleGEBody>().Single();
                Assert.Single(body.Cursors);

                frmPresentationControl ctl = Application.OpenForms.OfType<frmPresentationControl>().Single();
                TrackBar speed = ctl.Controls.OfType<TrackBar>().First();
                speed.Value = 60; // 16.7 m/s: the 50 m take 3 s
                global::Training.Training trn = p.SelectedTraining;
                Stopwatch sw = Stopwatch.StartNew();
                double max = 0;
                bool looped = false;
                // Loops for at most 8 s. A loop is detected when the distance drops more than 20 m
                // below the best seen so far; for example, a best of 48 followed by 2 counts, but
                // jitter of a few metres does not.
                while (sw.Elapsed.TotalSeconds < 8 && !looped)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                    double d = ((global::Training.Profile.ProfileTraining)trn).Points[0].Distance;
                    if (d < max - 20)
                        looped = true;
                    max = Math.Max(max, d);
                }
                // Above 20 m proves the rider moved, and a training that is not finished proves
                // the presentation started over instead of ending at 50 m.
                Assert.True(max > 20);
                Assert.True(looped);
                Assert.False(trn.Finished);
                p.Dispose();
                // Disposing the panel must also close the control window it opened.
                Assert.True(ctl.IsDisposed);
            }
            finally
            {
                f.Dispose();
                tracks.SetValue(null, oldTracks);
                devices.SetValue(null, oldDevices);
                mainForm.SetValue(null, oldMain);
            }
        }
    }
}
