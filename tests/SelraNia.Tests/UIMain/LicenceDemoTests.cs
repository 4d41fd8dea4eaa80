/*
 * Tests what the main window does after the program's licence certification has been refused.
 * WithRefusedLicence installs the program parts and waits until the sync object reports
 * ActivationFailed before the window is built. It then runs a 50 ms timer that offers each visible
 * form other than the main window to the test's answer callback, and the first form the callback
 * handles ends that tick. Tests use reflection to call the private training-choice handler and to
 * see which panel opened. The earlier serial number is restored and the device manager disposed in
 * a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Data.Track;
using Data.User;
using NetSync;
using SelraNia.Tests.NetSync;
using SelraNia.UI;
using SelraNia.UI.Dialog;
using SelraNia.UI.ExpirationWarning.BuyDialog;
using SelraNia.UI.TrainingUI;
using SelraNia.UI.TrainingUI.Demo;
using SelraNia.UI.TrainingUI.Profile;
using SelraNia.UI.TrainingUI.Profile.Presentation;
using SelraNia.UI.TrainingUI.TrainingTypeSelect;
using Xunit;
using static SelraNia.Tests.UIMain.MainWindowHost;

namespace SelraNia.Tests.UIMain
{
    /// <summary>
    /// The licence as the main window handles it, with the sync server stand-in, whose
    /// certification refuses: choosing a training brings the demo dialog, whose choice leads on;
    /// the activation keeps the serial number and certifies again.
    /// </summary>
    [Collection("UI")]
    public class LicenceDemoTests : IClassFixture<SyncServerFixture>
    {
        readonly SyncServerFixture fx;

        public LicenceDemoTests(SyncServerFixture fixture)
        {
            fx = fixture;
            fx.UseClientData();
            Directory.CreateDirectory(Path.Combine(fx.ClientData, "Users", "Hidden"));
        }

        /// <summary>The main window's text of this name.</summary>
        static string Text(string name)
        {
            // The text is read from the program's resource table for the current UI culture, so
            // the asserts do not rely on literal strings.
            return new System.Resources.ResourceManager("SelraNia.UI.Resource", typeof(frmMain).Assembly).GetString(name);
        }

        static object Get(Type t, object o, string field)
        {
            // Only non-public fields are searched. A wrong name gives a null FieldInfo, and
            // GetValue then throws.
            return t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// The main window over the program's parts, once the certification has refused the
        /// licence; the dialogs it opens are handed to answer, which closes them.
        /// </summary>
        void WithRefusedLicence(TracksManager local, TrackNetManager net, Func<Form, bool> answer, Action<frmMain, NetSynchronization> body)
        {
            NetSynchronization sync = new NetSynchronization();
            UsersManager users = new UsersManager();
            // The TalroDor manager added here is disposed in the finally block once the window is
            // gone.
            global::Device.DeviceManagersList devices = new global::Device.DeviceManagersList();
            devices.AddManager(new global::Device.TalroDor.TalroDorDeviceManager());
            Dictionary<string, object> parts = new Dictionary<string, object>
            {
                { "users", users }, { "usersHidden", new UsersManager() }, { "netSync", sync },
                { "transfares", new NetTransfareManager(users, sync, new global::Data.Record.TrainingRecordManager(new DirectoryInfo(fx.ClientData))) },
                { "localTracks", local }, { "netTracks", net },
                { "errorManager", new global::Data.Error.ProgramErrorManager() },
                { "lstCountry", Countries() }, { "mainForm", null },
                { "devices", devices },
            };
            // The serial is kept because the activation test writes a new one into the shared
            // settings.
            ProgramSettings s = ProgramSettings.Default;
            string oldSerial = s.SerialNumber;
            try
            {
                MainWindowHost.Run(parts, main =>
                {
                    using (Timer t = new Timer { Interval = 50 })
                    {
                        // ToArray copies OpenForms because answering a form can close it while the
                        // loop is running. The loop stops at the first form answer handles.
                        t.Tick += delegate
                        {
                            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                                if (f != main && f.Visible && answer(f))
                                    return;
                        };
                        t.Start();
                        body(main, sync);
                    }
                }, beforeWindow: () => Assert.True(Pump(() => sync.ActivationFailed)));
            }
            finally
            {
                s.SerialNumber = oldSerial;
                s.Save();
                devices.TalroDorManager.Dispose();
            }
        }

        [Theory]
        [InlineData("btnClose", "choice")]
        [InlineData("btnDemo", "demo ride")]
        [InlineData("btnPresentation", "presentation")]
        [InlineData("btnBuy", "buy page")]
        [InlineData("btnActivation", "activation")]
        public void RouteRideWithoutLicenceBringsTheDemoDialogWhoseChoiceLeadsOn(string button, string expected)
        {
            // The demo route, downloaded and in the internet routes list.
            TracksManager local = new TracksManager();
            // The same GID goes into the local routes and into the internet routes list, so the
            // demo choice finds it in both.
            Track demo = new Track();
            demo.GID = 1368;
            demo.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            // A latitude step of 0.00045 degrees is about 50 m, which matches the distance of 50
            // given to this point.
            demo.AltitudePoints.Add(new AltitudePoint(50, 102) { Latitude = 50.00045, Longitude = 14.0 });
            local.Add(demo);
            TrackNetManager net = new TrackNetManager(local);
            net.Tracks.Add(new TrackNetInfo { GID = 1368 });

            string demoText = null;
            List<string> came = new List<string>();
            WithRefusedLicence(local, net, f =>
            {
                // Each branch closes or answers one form and returns true. Any other form returns
                // false, so the tick moves on to the next form.
                if (f is frmDemo)
                {
                    // The dialog text is kept for the assertion, and then the button named by the
                    // theory case is clicked.
                    demoText = ((frmDemo)f).DialogText;
                    ((Button)f.Controls.Find(button, true)[0]).PerformClick();
                }
                else if (f is frmBuyDialog)
                {
                    came.Add("buy page");
                    f.Close();
                }
                else if (f is RENVEVIADialogTextInput)
                {
                    came.Add("activation");
                    ((RENVEVIADialog)f).DialogResult = DialogResult.Cancel;
                }
                else if (f is RENVEVIADialog)
                    ((RENVEVIADialog)f).DialogResult = DialogResult.OK;
                else
                    return false;
                return true;
            }, (main, sync) =>
            {
                TrainingSelectPanel choice = (TrainingSelectPanel)Get(typeof(frmMain), main, "pnlTrainingSelect");
                // The private click handler of the training choice is called directly, with a null
                // sender.
                typeof(TrainingSelectPanel).GetMethod("btnProfileTraining_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(choice, new object[] { null, EventArgs.Empty });
                TrainingPanel ride = (TrainingPanel)Get(typeof(frmMain), main, "pnlTraining");
                // The panel now in pnlTraining shows where the choice led. It is either a
                // presentation panel, a profile ride on the demo route, or no panel with the
                // choice screen still active and nothing else recorded.
                if (ride is PresentationProfileTrainingPanel)
                    came.Add("presentation");
                else if (ride is ProfileTrainingPanel && Get(typeof(ProfileTrainingPanel), ride, "track") == demo)
                    came.Add("demo ride");
                else if (ride == null && came.Count == 0 && Get(typeof(frmMain), main, "activeScreen") == choice)
                    came.Add("choice");
                // The opened panel is disposed so the next theory case starts without a live ride.
                if (ride != null)
                    ride.Dispose();
            });
            // The demo dialog must show the activation-needed text whichever button is then
            // clicked.
            Assert.Equal(Text("TrainingActivationNeedText"), demoText);
            // Exactly one outcome is allowed per button, so a choice that also opened another form
            // fails here.
            Assert.Equal(new[] { expected }, came);
        }

        /// <summary>
        /// Offline, the internet routes list has no record of the demo route; the route is on
        /// disk, so Demo still rides it (the record is needed only to download it).
        /// </summary>
        [Fact]
        public void OfflineDemoRidesTheDownloadedDemoRoute()
        {
            TracksManager local = new TracksManager();
            Track demo = new Track();
            demo.GID = 1368;
            demo.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            demo.AltitudePoints.Add(new AltitudePoint(50, 102) { Latitude = 50.00045, Longitude = 14.0 });
            local.Add(demo);
            List<string> came = new List<string>();
            bool pressed = false;
            // Unlike the theory above, this internet routes list is left empty.
            WithRefusedLicence(local, new TrackNetManager(local), f =>
            {
                RENVEVIADialog dlg = f as RENVEVIADialog;
                if (f is frmDemo)
                {
                    // Demo is pressed once, after this tick, so that a later tick can answer a
                    // message it brings; once that message is answered, Close.
                    if (pressed && came.Count == 0)
                        return false;
                    f.BeginInvoke((MethodInvoker)((Button)f.Controls.Find(pressed ? "btnClose" : "btnDemo", true)[0]).PerformClick);
                    pressed = true;
                }
                else if (dlg != null)
                {
                    // Only messages after Demo was pressed are recorded; the window's start
                    // messages are just closed.
                    if (pressed)
                        came.Add(dlg.DialogTitle);
                    dlg.DialogResult = DialogResult.OK;
                }
                else
                    return false;
                return true;
            }, (main, sync) =>
            {
                TrainingSelectPanel choice = (TrainingSelectPanel)Get(typeof(frmMain), main, "pnlTrainingSelect");
                typeof(TrainingSelectPanel).GetMethod("btnProfileTraining_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(choice, new object[] { null, EventArgs.Empty });
                TrainingPanel ride = (TrainingPanel)Get(typeof(frmMain), main, "pnlTraining");
                if (ride is ProfileTrainingPanel && Get(typeof(ProfileTrainingPanel), ride, "track") == demo)
                    came.Add("demo ride");
                if (ride != null)
                    ride.Dispose();
            });
            // Only the demo ride is recorded, so pressing Demo brought no message before the ride
            // opened.
            Assert.Equal(new[] { "demo ride" }, came);
        }

        [Fact]
        public void ActivationKeepsTheSerialAndTheRefusalOfTheNewCertificationIsTold()
        {
            // Held in a const so the settings and PCIdentificator can both be compared with it.
            const string serial = "2010111122223333444";
            string told = null;
            bool emptied = false;
            WithRefusedLicence(new TracksManager(), new TrackNetManager(), f =>
            {
                RENVEVIADialog dlg = f as RENVEVIADialog;
                if (dlg == null)
                    return false;
                if (dlg is RENVEVIADialogTextInput)
                {
                    // First the box is typed in and emptied again, as with Backspace; then the serial.
                    TextBox box = (TextBox)dlg.Controls.Find("txtInput", true)[0];
                    // The first prompt is confirmed with an empty box, and the asserts below
                    // expect this to leave the serial and the certification unchanged. The second
                    // prompt receives the serial.
                    if (!emptied)
                    {
                        box.Text = "ab";
                        box.Text = "";
                        emptied = true;
                    }
                    else
                        ((RENVEVIADialogTextInput)dlg).DialogInputText = serial;
                    dlg.DialogResult = DialogResult.OK;
                }
                else
                {
                    // The window's own start messages aside, the activation's answer.
                    if (dlg.DialogTitle == Text("menuActivation"))
                        told = dlg.DialogText;
                    dlg.DialogResult = DialogResult.OK;
                }
                return true;
            }, (main, sync) =>
            {
                // This is the refused certification operation, kept so the test can see whether
                // activation replaced it.
                object refused = Get(typeof(NetSynchronization), sync, "certification");
                Assert.NotNull(refused);
                // The activation entry is found by its resource text among the buttons of the
                // window's single FlowLayoutPanel.
                Button entry = main.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == Text("menuActivation"));
                string before = ProgramSettings.Default.SerialNumber;
                entry.PerformClick();
                Assert.True(emptied);
                // An empty entry must change neither the saved serial nor the certification
                // object.
                Assert.Equal(before, ProgramSettings.Default.SerialNumber);
                Assert.Same(refused, Get(typeof(NetSynchronization), sync, "certification"));
                // On the second click the prompt receives the serial, which must be written both
                // to the settings and to the current PC identification.
                entry.PerformClick();
                Assert.Equal(serial, ProgramSettings.Default.SerialNumber);
                Assert.Equal(serial, global::Data.PCIdentificator.CurrentID.SerialNumber);
                // The new certification runs in the background, and Pump waits until its answer
                // message has been seen.
                Assert.True(Pump(() => told != null));
                NetOperation again = (NetOperation)Get(typeof(NetSynchronization), sync, "certification");
                // A new operation object shows that certification ran again. It was refused too,
                // and its error text is what the message showed.
                Assert.NotSame(refused, again);
                Assert.True(sync.ActivationFailed);
                Assert.Equal(again.ErrorDescription, told);
            });
            Assert.False(string.IsNullOrEmpty(told));
        }
    }
}
