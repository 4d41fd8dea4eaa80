/*
 * Rides one rider through the profile training screen from the rider step to the exit. The
 * program's static route list, users, main window, record manager and device managers are swapped
 * for test ones, and two settings are changed to skip the passage and rating questions. All of
 * these are put back in finally. The wizard's earlier steps are not clicked through; their results
 * go into private fields, and then the rider step's Next handler is called. From there the test
 * only clicks and waits, using RunUntil to pump the message loop while the countdown, the ride and
 * the exit panel follow in order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Data.Track;
using Data.User;
using Device;
using Device.TestDevice;
using SelraNia.UI.TrainingUI;
using SelraNia.UI.TrainingUI.ModeSelect;
using SelraNia.UI.TrainingUI.Profile;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;
using SelraNia.UI.TrainingUI.Profile.TrainingBody.RENVEVIAExitPanel;
using SelraNia.UI.TrainingUI.Profile.VirtualPartner;
using Xunit;

namespace SelraNia.Tests.UITrainingProfile
{
    [Collection("UI")]
    public class RouteRideTests
    {
        /// <summary>
        /// Depth-first list of all descendants, each parent before its children, without the
        /// control itself.
        /// </summary>
        static List<Control> All(Control c)
        {
            List<Control> l = new List<Control>();
            foreach (Control ch in c.Controls)
            {
                l.Add(ch);
                l.AddRange(All(ch));
            }
            return l;
        }

        /// <summary>
        /// Pumps messages every 10 ms until done holds or the time runs out. The last check is
        /// returned, so a condition met on the final pass still counts.
        /// </summary>
        static bool RunUntil(Func<bool> done, double seconds)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>
        /// Raises Click through the protected OnClick, for controls that have no PerformClick.
        /// </summary>
        static void Click(Control c)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// From the rider step on, as the route and device steps leave the wizard: the partner step
        /// (ride alone), the mode step's Next; the countdown starts the ride, which ends on its
        /// figures, the record is saved to Records/ToSend once and kept for upload, and the screen
        /// exits once. The test never starts the training itself.
        /// </summary>
        [Fact]
        public void OneRiderRideStartsAfterTheCountdownAndEndsOnItsFiguresWithTheRecordQueued()
        {
            string data = TestData.Root;
            Type program = typeof(ProfileTrainingPanel).Assembly.GetType("SelraNia.Program");
            // The indexes used below follow this order: 0 routes, 1 users, 2 main window, 3 record
            // manager, 4 devices.
            string[] names = { "localTracks", "users", "mainForm", "recordManager", "devices" };
            FieldInfo[] fields = names.Select(n => program.GetField(n, BindingFlags.NonPublic | BindingFlags.Static)).ToArray();
            object[] old = fields.Select(f => f.GetValue(null)).ToArray();
            int pass = ProgramSettings.Default.DefaultPass, rating = ProgramSettings.Default.DefaultRating;
            // Clears the globe instance that earlier tests may have left disposed.
            typeof(global::GoogleEarth.UI.GooglePlug).GetField("mainInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            Track t = new Track();
            t.Name = "short climb";
            t.GID = 7;
            t.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            // 0.0009 degrees of latitude is about 100 m, matching the second point's distance.
            t.AltitudePoints.Add(new AltitudePoint(100, 103) { Latitude = 50.0009, Longitude = 14.0 });
            User u = new User();
            u.UserName = "rider";
            u.Weight = 70;
            UsersManager users = new UsersManager();
            users.Add(u);
            PresentationDevice dev = new PresentationDevice();
            dev.SetPresentationData(40f, 220, 90, 135); // 40 m/s: the 100 m take 2.5 s
            // Emptying ToSend first means the later single-file check counts only this ride's
            // record.
            DirectoryInfo toSend = Directory.CreateDirectory(Path.Combine(data, "Records", "ToSend"));
            foreach (FileInfo f in toSend.GetFiles())
                f.Delete();

            Form main = new Form();
            fields[0].SetValue(null, new TracksManager());
            fields[1].SetValue(null, users);
            fields[2].SetValue(null, main);
            fields[3].SetValue(null, new global::Data.Record.TrainingRecordManager(Directory.CreateDirectory(Path.Combine(data, "Records"))));
            fields[4].SetValue(null, new DeviceManagersList());
            try
            {
                ProgramSettings.Default.DefaultPass = 0;   // no passage question
                ProgramSettings.Default.DefaultRating = 1; // no rating step
                ProfileTrainingPanel p = new ProfileTrainingPanel(null);
                p.Dock = DockStyle.Fill;
                main.Controls.Add(p);
                // As the main window does: the exit closes the training screen.
                int exits = 0;
                // Counts exits so the test can prove the screen exits exactly once.
                p.OnTrainingExit += delegate { exits++; main.Controls.Remove(p); p.Dispose(); };
                main.Show();

                // Where the route and device steps leave the wizard.
                typeof(ProfileTrainingPanel).GetField("track", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(p, t);
                ((List<GeneralDevice>)typeof(ProfileTrainingPanel).GetField("selectedDevices", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p)).Add(dev);
                // Turning off calibration and pairing while keeping the partner step makes the
                // wizard go from riders to partner to mode.
                ProfileTrainingWizzardHeader header = (ProfileTrainingWizzardHeader)typeof(TrainingPanel).GetField("wizzardNavigation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p);
                header.CalibrationStep = false;
                header.UserPairing = false;
                header.VirtualPartnerStep = true;
                // Creates the rider step and stores it where the base panel expects it, then calls
                // its Next handler as if the rider had been confirmed.
                object riders = typeof(ProfileTrainingPanel).GetMethod("CreateUserSelectControl", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p, null);
                typeof(TrainingPanel).GetField("usrSelectPanel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(p, riders);
                typeof(ProfileTrainingPanel).GetMethod("usrSelectPanel_WizzardStepNext", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p, new object[] { null, EventArgs.Empty });

                partnerSelectControl partner = p.Controls.OfType<partnerSelectControl>().Single();
                Click(All(partner).OfType<Button>().Single(b => b.Name == "btnTraining2")); // ride alone
                ModeSelectPanel mode = p.Controls.OfType<ModeSelectPanel>().Single();
                // The ">>" button is Next on the mode step; it leads to the ride body but does not
                // start the training.
                All(mode).OfType<Button>().Single(b => b.Text == ">>").PerformClick();

                global::Training.Training trn = p.SelectedTraining;
                singleGEBody body = p.Controls.OfType<singleGEBody>().Single();
                Assert.False(trn.IsRunning);
                Control countdown = All(body).OfType<SemaphoreControl>().Single();
                // The countdown must appear within 2 s, the ride must start within 5 s more, and
                // the countdown must be hidden once it has.
                Assert.True(RunUntil(() => countdown.Visible, 2), "the countdown does not begin");
                Assert.True(RunUntil(() => trn.IsRunning, 5), "the countdown does not start the ride");
                Assert.False(countdown.Visible);

                // At 40 m/s the ride itself takes about 2.5 s; 15 s leaves room for the countdown
                // and the exit panel.
                Assert.True(RunUntil(() => trn.Finished && p.Controls.OfType<RENVEVIASingleExitPanel>().Any(), 15), "the ride does not end on its figures");
                RENVEVIASingleExitPanel exit = p.Controls.OfType<RENVEVIASingleExitPanel>().Single();
                Assert.IsType<RENVEVIAExitPanelValues>(exit.Controls.OfType<RENVEVIAExitPanelStep>().Single());
                // Nothing is written while the exit panel shows its figures; the record reaches
                // ToSend only after Continue.
                Assert.Empty(toSend.GetFiles());
                All(exit).OfType<Button>().Single(b => b.Text == "Continue").PerformClick();

                FileInfo saved = Assert.Single(toSend.GetFiles());
                Assert.Equal(1, exits);
                global::Data.Record.TrainingRecord rec = Assert.Single(trn.Records);
                Assert.Contains(rec, (global::Data.Record.TrainingRecordManager)fields[3].GetValue(null));
                // The record must cover at least the whole 100 m route.
                Assert.True(rec.RecordDistance >= 100);
                Assert.Contains(t.RecordsList, r => r.UserNick == "rider");
            }
            finally
            {
                // Restored in finally, because the settings object is shared by every test in the
                // process.
                ProgramSettings.Default.DefaultPass = pass;
                ProgramSettings.Default.DefaultRating = rating;
                main.Dispose();
                for (int i = 0; i < fields.Length; i++)
                    fields[i].SetValue(null, old[i]);
            }
        }
    }
}
