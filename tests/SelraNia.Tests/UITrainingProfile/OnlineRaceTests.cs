/*
 * Runs a full online race through the group-ride screens, using the local sync server held by the
 * shared fixture. A second operation manager acts as the other computer: it uploads both accounts,
 * creates the race and reports its own rider as finished. The test then swaps the program's
 * private static managers for prepared ones, picks the race in the rides browser, fills the device
 * and rider pages by reflection, and pumps the sync until the ride is finished. Next it clicks
 * through the finish pages, checks the queued record and the race stored on the server, and opens
 * the results window, which a timer answers. Everything that was replaced is put back in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Data.NetTraining.NetProfileRide;
using Data.Track;
using Data.User;
using Device;
using Device.TestDevice;
using NetSync;
using NetSync.Operations;
using SelraNia.Tests.NetSync;
using SelraNia.Tests.UIUsersDevices;
using SelraNia.UI.GraphicList;
using SelraNia.UI.TrainingUI.Profile.NetTraining;
using SelraNia.UI.TrainingUI.Profile.NetTraining.ResultList;
using SelraNia.UI.TrainingUI.Profile.TrainingBody.RENVEVIAExitPanel;
using Xunit;

namespace SelraNia.Tests.UITrainingProfile
{
    /// <summary>
    /// An online race on the ride screens, behind the certification and the group-ride licence
    /// gates: the rider joins a race of the sync server stand-in that another computer (the
    /// test's own client) rides too, rides it to the finish and ends with the race's results.
    /// </summary>
    [Collection("UI")]
    public class OnlineRaceTests : IClassFixture<SyncServerFixture>
    {
        static readonly Type program = typeof(NetProfileTrainingPanel).Assembly.GetType("SelraNia.Program");
        /// <summary>
        /// These flags cover private instance fields and methods; the user-page field is looked up
        /// with Public added as well.
        /// </summary>
        static readonly BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic;
        readonly SyncServerFixture fx;

        /// <summary>
        /// xUnit builds a new instance for each test but only one fixture for the class; the
        /// Users/Hidden folder is created in the client data before the test body runs.
        /// </summary>
        public OnlineRaceTests(SyncServerFixture fixture)
        {
            fx = fixture;
            fx.UseClientData();
            Directory.CreateDirectory(Path.Combine(fx.ClientData, "Users", "Hidden"));
        }

        /// <summary>
        /// Queues the operation, runs the manager until the operation reports finished, and fails
        /// the test on a timeout or an error. The operation is returned so that later steps can
        /// read what it filled in, such as the new race's ID.
        /// </summary>
        static T Run<T>(NetOperationManager ops, T op) where T : NetOperation
        {
            ops.Add(op);
            Assert.True(SyncServerFixture.RunBehindGate(ops, () => op.IsFinished));
            Assert.False(op.IsError);
            return op;
        }

        static void Pump(NetSynchronization sync, Func<bool> done, int seconds = 40)
        {
            // The deadline is wall-clock time, 40 s by default, and the final assert fails the
            // test if done never becomes true.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                int steps = 0;
                // Each round stops at the second check. The first call sees steps as 0, so 0 > 0
                // is false and done() is tried; the second call sees 1 and ends the round without
                // calling done. Short rounds give the UI its turn.
                SyncServerFixture.RunBehindGate(sync.Operations, () => steps++ > 0 || done(), 1);
                // Window messages are processed here, so the panels' timers and events run between
                // sync rounds.
                Application.DoEvents();
            }
            Assert.True(done());
        }

        static NetProfileRaceRider Rider(string name, int gid, NetProfileRaceRiderStatus status, double distance, double time)
        {
            return new NetProfileRaceRider { UserName = name, GID = gid, Status = status, Distance = distance, RideTime = time };
        }

        [Fact]
        public void RaceJoinedRiddenWithAnotherRiderAndEndedWithItsResults()
        {
            Track route = new Track();
            route.Name = "Sprint";
            // GID 40 is the TrackID the race names, so the ride finds this route among the local
            // tracks.
            route.GID = 40;
            route.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            // 0.0009 degrees of latitude is about 100 m, and the route stays flat at altitude 100.
            route.AltitudePoints.Add(new AltitudePoint(100, 100) { Latitude = 50.0009, Longitude = 14.0 });
            TracksManager local = new TracksManager();
            local.Add(route);
            User rita = new User { UserName = "rita", GID = 31, Password = global::Data.Utils.GetPasswordHash("rita-pass"), Weight = 70 };
            User otto = new User { UserName = "otto", GID = 32, Password = global::Data.Utils.GetPasswordHash("otto-pass") };
            UsersManager users = new UsersManager();
            // Only the first rider is a local user; the other one reaches the server only through
            // the other computer's upload.
            users.Add(rita);

            // The other computer: both riders' accounts, the race it creates with both registered,
            // and its rider, who has already crossed the line after 20 s.
            NetOperationManager other = new NetOperationManager(new global::NetSync.RENVEVIAService.RENVEVIAService());
            Run(other, new NetUserUploadOperation(rita));
            Run(other, new NetUserUploadOperation(otto));
            NetProfileRace race = new NetProfileRace();
            race.Name = "Evening sprint";
            race.OwnerUserName = "otto";
            race.TrackID = 40;
            race.MaxUsersCount = 2;
            race.DeviceFilter = 7;
            // Voice on: the ride joins its channel through the voice client (no voice server
            // answers its stand-in).
            race.SoundEnabled = true;
            race.SoundChannel = 3;
            // The start time is one second in the past, so the race is already under way when it
            // is joined.
            race.StartTime = DateTime.UtcNow.AddSeconds(-1);
            race.Riders.Add(Rider("rita", 31, NetProfileRaceRiderStatus.registred, 0, 0));
            race.Riders.Add(Rider("otto", 32, NetProfileRaceRiderStatus.registred, 0, 0));
            Run(other, new NetCreateNetRide(race));
            // This update holds only the other rider's state, finished after 100 with a ride time
            // of 20, and it is tied to the race by the ID that the create filled in.
            NetProfileRace ottoRides = new NetProfileRace { ID = race.ID };
            ottoRides.Riders.Add(Rider("otto", 32, NetProfileRaceRiderStatus.finished, 100, 20));
            Run(other, new NetRefreshRideData(ottoRides, race));

            NetSynchronization sync = new NetSynchronization();
            // The client's synchronisation is prepared by the same helper that the user download
            // tests use.
            AddUserDownloadTests.BehindGate(sync);
            typeof(global::GoogleEarth.UI.GooglePlug).GetField("mainInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Form main = new Form();
            DeviceManagersList devices = new DeviceManagersList();
            devices.AddManager(new global::Device.TalroDor.TalroDorDeviceManager());
            devices.AddManager(new global::Device.ANTDevice.AntDevicesManager());
            // Each key is the name of a private static field of the program, and each value is
            // what that field is set to for this test.
            Dictionary<string, object> parts = new Dictionary<string, object>
            {
                { "users", users }, { "netSync", sync }, { "localTracks", local }, { "netTracks", new TrackNetManager(local) },
                { "devices", devices }, { "mainForm", main }, { "errorManager", new global::Data.Error.ProgramErrorManager() }, { "lstCountry", new SelraNia.UI.CountryList.CountryManager() },
                { "recordManager", new global::Data.Record.TrainingRecordManager(new DirectoryInfo(fx.ClientData)) },
            };
            // All old values are read before any field is set, so a missing name fails here with
            // nothing changed yet; the finally block writes them back under the same keys.
            Dictionary<string, object> old = parts.ToDictionary(p => p.Key, p => program.GetField(p.Key, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
            foreach (KeyValuePair<string, object> p in parts)
                program.GetField(p.Key, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, p.Value);
            try
            {
                main.Show();
                // The group ride's browser lists the race of Rita's profile; she picks it.
                NetRidesBrowser browser = new NetRidesBrowser();
                NetProfileRide picked = null;
                browser.onRideSelect += delegate(NetProfileRide r) { picked = r; };
                // The download is only queued on sync, and Pump runs it until the browser holds
                // the single race.
                browser.DownloadRides(users);
                Pump(sync, () => browser.Items.Count == 1);
                DoubleClickFirst(browser);
                Assert.Equal("Evening sprint", picked.Name);

                NetProfileTrainingPanel panel = new NetProfileTrainingPanel(devices.TalroDorManager, picked);
                bool exited = false;
                panel.OnTrainingExit += delegate { exited = true; };
                panel.Dock = DockStyle.Fill;
                main.Controls.Add(panel);
                // The device page's choice: one fast trainer. The rider page has one rider
                // registered for the race and goes on by itself to the connecting step.
                PresentationDevice trainer = new PresentationDevice();
                trainer.SetPresentationData(50f, 250, 90, 140);
                ((List<GeneralDevice>)typeof(SelraNia.UI.TrainingUI.Profile.ProfileTrainingPanel).GetField("selectedDevices", any).GetValue(panel)).Add(trainer);
                // A trainer that needs no calibration.
                ((SelraNia.UI.TrainingUI.ProfileTrainingWizzardHeader)typeof(SelraNia.UI.TrainingUI.TrainingPanel).GetField("wizzardNavigation", any).GetValue(panel)).CalibrationStep = false;
                // The rider page is made by the panel's own private factory and stored in the
                // field the wizard reads, and then its next-step handler is invoked with a null
                // sender and null arguments, as if Next had been pressed.
                object userPage = typeof(NetProfileTrainingPanel).GetMethod("CreateUserSelectControl", any).Invoke(panel, null);
                typeof(SelraNia.UI.TrainingUI.TrainingPanel).GetField("usrSelectPanel", any | BindingFlags.Public).SetValue(panel, userPage);
                typeof(NetProfileTrainingPanel).GetMethod("usrSelectPanel_WizzardStepNext", any).Invoke(panel, new object[] { null, null });

                global::Training.Training training = null;
                // The assignment inside the lambda keeps the last training seen, so the asserts
                // below can use it once it has finished.
                Pump(sync, () => (training = panel.SelectedTraining) != null && training.Finished);
                Assert.Equal(global::Training.Profile.ProfileTrainingType.InternetRace, ((global::Training.Profile.ProfileTraining)training).ProfileTrainingType);
                Assert.Single(panel.Controls.OfType<SelraNia.UI.TrainingUI.Profile.NetTraining.SinglePanel.netSinglePanel>());
                // The other rider's name among the ride's riders shows that the other computer's
                // update reached this ride.
                Assert.Contains(panel.Ride.Riders, r => r.UserName == "otto");

                // The rider walks through the finish pages; the ride ends and leaves the race.
                Pump(sync, () => panel.Controls.OfType<RENVEVIASingleExitPanel>().Any());
                RENVEVIASingleExitPanel exit = panel.Controls.OfType<RENVEVIASingleExitPanel>().Single();
                // Each pass clicks the first visible, enabled button of the step that is showing
                // and lets messages run, until the exit panel disposes itself after its last step;
                // First throws if a step has no such button.
                while (!exit.IsDisposed)
                {
                    Button b = All(exit).OfType<Button>().First(x => x.Visible && x.Enabled);
                    typeof(Button).GetMethod("OnClick", any).Invoke(b, new object[] { EventArgs.Empty });
                    Application.DoEvents();
                }
                Pump(sync, () => exited);
                Assert.Single(Directory.GetFiles(Path.Combine(fx.ClientData, "Records", "ToSend")));

                // The race is over on the server; its results list both riders, Rita (a few
                // seconds) before Otto (20 s).
                NetProfileRace kept = (NetProfileRace)NetProfileRide.LoadFromString(File.ReadAllText(fx.ServerPath("rides", race.ID + ".xml")));
                Assert.Equal(NetProfileRaceStatus.Finished, kept.Status);
                Assert.Equal(NetProfileRaceRiderStatus.finished, kept.Riders.Cast<NetProfileRaceRider>().Single(r => r.UserName == "rita").Status);
                // The rides are downloaded again so that the browser's entry carries the finished
                // race.
                browser.DownloadRides(users);
                Pump(sync, () => browser.Items.Count == 1);
                // The results window loads its background by the path the program writes, from the
                // base folder, which in the test host has no closing separator: that name is made
                // here, as a folder (the existence check) and a file of that name (GDI+'s open).
                string baseDir = AppDomain.CurrentDomain.BaseDirectory, blank = Path.Combine(baseDir, "imgs", "background_bellelio.jpg");
                // With a base folder such as /x/bin, this creates the folder /x/binimgs and copies
                // the image into it.
                Directory.CreateDirectory(baseDir + "imgs");
                File.Copy(blank, Path.Combine(baseDir + "imgs", "background_bellelio.jpg"), true);
                // On a host where the backslash is not a path separator, cp writes the same image
                // as one file in /x named binimgs\background_bellelio.jpg; WaitForExit makes sure
                // the file exists before the window opens.
                System.Diagnostics.Process.Start("cp", "'" + blank + "' '" + baseDir + "imgs\\background_bellelio.jpg'").WaitForExit();
                frmResultList shown = null;
                // DoubleClickFirst opens the results window, and this timer, ticking on the UI
                // thread, finds the window, checks it and closes it from inside the loop that
                // shows it.
                using (Timer close = new Timer { Interval = 50 })
                {
                    close.Tick += delegate
                    {
                        shown = Application.OpenForms.OfType<frmResultList>().FirstOrDefault(f => f.Visible);
                        if (shown != null)
                        {
                            // The timer is stopped first so that a later tick cannot check or
                            // close the window a second time.
                            close.Stop();
                            // The rider behind each item is read from the item's private racer
                            // field, and the names are compared in list order.
                            Assert.Equal(new[] { "rita", "otto" }, ((GraphicList)typeof(frmResultList).GetField("list", any).GetValue(shown)).Items.Cast<GraphicListItem>()
                                .Select(i => ((NetProfileRaceRider)i.GetType().GetField("racer", any).GetValue(i)).UserName));
                            shown.Close();
                        }
                    };
                    close.Start();
                    DoubleClickFirst(browser);
                }
                // This fails if the window never became visible while the double-click ran.
                Assert.NotNull(shown);
                panel.Dispose();
            }
            finally
            {
                foreach (KeyValuePair<string, object> p in old)
                    program.GetField(p.Key, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, p.Value);
                main.Dispose();
                sync.Dispose();
                // The device page found the ANT stick stand-in: it is shut for the tests after.
                devices.TalroDorManager.Dispose();
                // A foreach variable is read-only and cannot be passed by ref, so each device is
                // copied to a local before shutdownDeviceInstance is called; the loop runs over a
                // copy, and the list itself is cleared afterwards.
                foreach (ANT_Managed_Library.ANT_Device s in global::Device.ANTDevice.GlobalANT.freeAlocatedDevices.ToArray())
                {
                    ANT_Managed_Library.ANT_Device stick = s;
                    ANT_Managed_Library.ANT_Device.shutdownDeviceInstance(ref stick);
                }
                global::Device.ANTDevice.GlobalANT.freeAlocatedDevices.Clear();
            }
        }

        static void DoubleClickFirst(NetRidesBrowser browser)
        {
            // A left press at (10, 10), near the top of the browser's Painter, is followed by a
            // double-click, and both are raised through Control's protected handlers.
            typeof(Control).GetMethod("OnMouseDown", any).Invoke(browser.Painter, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });
            typeof(Control).GetMethod("OnDoubleClick", any).Invoke(browser.Painter, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// This is a lazy depth-first walk with parents before children; because First stops at the
        /// first match, only part of the tree may be visited.
        /// </summary>
        static IEnumerable<Control> All(Control c)
        {
            foreach (Control ch in c.Controls)
            {
                yield return ch;
                foreach (Control d in All(ch))
                    yield return d;
            }
        }
    }
}
