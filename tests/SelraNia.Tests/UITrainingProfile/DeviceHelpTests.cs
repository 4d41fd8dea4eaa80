/*
 * Checks that starting a local profile ride, on a trainer whose maker has a control help, opens
 * that help once, and that ticking its box and pressing OK clears the start-help setting. The test
 * swaps the program's private static tracks, devices and main form by reflection, puts a track and
 * a prepared training into the panel's private fields, and then calls the private StartTraining. A
 * Windows Forms timer answers the help while StartTraining is still running, because the help is
 * shown within that call. The finally block puts the program's fields back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Data.Track;
using Data.User;
using Device;
using Device.TestDevice;
using SelraNia.UI.TrainingUI.Profile.ControlInfo;
using SelraNia.UI.TrainingUI.Profile.Presentation;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;
using Training.Profile;
using Xunit;

namespace SelraNia.Tests.UITrainingProfile
{
    /// <summary>
    /// Sharing the UI collection with the other screen tests keeps xUnit from running them in
    /// parallel while they replace the same static program fields and open forms.
    /// </summary>
    [Collection("UI")]
    public class DeviceHelpTests
    {
        /// <summary>A trainer of a maker that has a control help (its picture is the blank placeholder).</summary>
        class MakerDevice : PresentationDevice
        {
            /// <summary>
            /// The only change from PresentationDevice is that the maker is reported as TalroDor.
            /// </summary>
            public override ManufacturerType ManufacturerType { get { return ManufacturerType.TalroDor; } }
        }

        [Fact]
        public void RideStartShowsTheMakersHelpUntilItsBoxTurnsItOff()
        {
            Type program = typeof(PresentationProfileTrainingPanel).Assembly.GetType("SelraNia.Program");
            FieldInfo tracks = program.GetField("localTracks", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo devices = program.GetField("devices", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo mainForm = program.GetField("mainForm", BindingFlags.NonPublic | BindingFlags.Static);
            // The old values are kept before anything is replaced, so the finally block can
            // restore them for later tests.
            object oldTracks = tracks.GetValue(null), oldDevices = devices.GetValue(null), oldMain = mainForm.GetValue(null);
            typeof(global::GoogleEarth.UI.GooglePlug).GetField("mainInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            tracks.SetValue(null, new TracksManager());
            devices.SetValue(null, new DeviceManagersList());
            // Precondition: the help is turned on, so the final assert shows that it was the
            // ticked box that turned it off.
            SingleProfileTrainingSettings.Default.StartDevInfoHelp = true;
            Track t = new Track();
            t.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            // A latitude step of 0.00045 degrees is about 50 m north, which matches the 50 given
            // with this point; the altitude rises from 100 to 102.
            t.AltitudePoints.Add(new AltitudePoint(50, 102) { Latitude = 50.00045, Longitude = 14.0 });
            Form f = new Form();
            mainForm.SetValue(null, f);
            try
            {
                PresentationProfileTrainingPanel p = new PresentationProfileTrainingPanel(null, t);
                f.Controls.Add(p);
                f.Show();
                Type panel = typeof(PresentationProfileTrainingPanel).BaseType;
                panel.GetField("track", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(p, t);
                // The training that the start uses has one new user on the MakerDevice trainer,
                // with false passed as the race flag.
                typeof(SelraNia.UI.TrainingUI.TrainingPanel).GetField("training", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(p,
                    new ProfileTrainingLocal(t, new Dictionary<User, GeneralDevice> { { new User(), new MakerDevice() } }, false));

                // The rider ticks "don't show again" and presses OK.
                int shown = 0;
                // A Windows Forms timer ticks on the UI thread, so its handler runs in the message
                // loop that keeps going while StartTraining shows the help.
                using (Timer answer = new Timer { Interval = 50 })
                {
                    answer.Tick += delegate
                    {
                        // ToArray takes a snapshot first, because pressing OK closes the form and
                        // would change Application.OpenForms during enumeration; hidden forms are
                        // skipped.
                        foreach (frmDevControlInfo help in Application.OpenForms.OfType<frmDevControlInfo>().Where(h => h.Visible).ToArray())
                        {
                            // This counts every help seen over all ticks, and the timer runs until
                            // the using block ends, so a second help would also be counted.
                            shown++;
                            ((CheckBox)typeof(frmDevControlInfo).GetField("chkDontShow", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(help)).Checked = true;
                            // Clicking AcceptButton presses the help's OK, which lets
                            // StartTraining go on.
                            help.AcceptButton.PerformClick();
                        }
                    };
                    answer.Start();
                    panel.GetMethod("StartTraining", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p, null);
                }

                Assert.Equal(1, shown);
                Assert.False(SingleProfileTrainingSettings.Default.StartDevInfoHelp);
                // The main form must be enabled again once the help has closed.
                Assert.True(f.Enabled);
                p.Dispose();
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
