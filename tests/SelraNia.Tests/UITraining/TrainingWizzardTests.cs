/*
 * Tests build each page of the route training wizard on its own, with a new WizzardHeader, and
 * never show it in a window. They drive the pages through their buttons, lists and setters, and
 * check when WizzardStepNext fires and which selection results. The helpers at the end walk the
 * control tree recursively to find controls by type or text. Click calls the protected OnClick
 * method through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Data.User;
using Device;
using SelraNia.UI.TrainingUI;
using SelraNia.UI.TrainingUI.ModeSelect;
using SelraNia.UI.TrainingUI.TrackSelect;
using SelraNia.UI.TrainingUI.UserDevicePairing;
using SelraNia.UI.TrainingUI.UserSelect;
using SelraNia.UI.TrainingUI.Wizzard;
using Xunit;

namespace SelraNia.Tests.UITraining
{
    /// <summary>
    /// The pages of the route training wizard, as ProfileTrainingPanel joins them.
    /// </summary>
    [Collection("UI")]
    public class TrainingWizzardTests
    {
        /// <summary>
        /// A bare rider with the given user name and GID; only the GID matters when the tests match
        /// riders to race entries.
        /// </summary>
        static User Rider(string name, int gid)
        {
            User u = new User();
            u.UserName = name;
            u.FirstName = name;
            u.LastName = "R";
            u.GID = gid;
            return u;
        }

        static UsersManager Riders(params User[] users)
        {
            UsersManager m = new UsersManager();
            foreach (User u in users)
                m.Add(u);
            return m;
        }

        [Fact]
        public void OptionalStepsDropOutOfTheHeaderInOrder()
        {
            using (ProfileTrainingWizzardHeader h = new ProfileTrainingWizzardHeader())
            {
                // As at the start of the wizard, six steps can be switched off one by one.
                h.VirtualPartnerStep = false;
                // The step list is built again on each read of WizzardSteps, so every flag set
                // before a read counts.
                Assert.Equal(6, h.WizzardSteps.Length);

                // One device that needs calibration: no pairing step, the mode comes last.
                h.UserPairing = false;
                h.VirtualPartnerStep = true;
                WizzardButton[] steps = h.WizzardSteps;
                Assert.Equal(new[] { "Route", "Devices", "Riders", "Calibration", "Partner", "Mode" }, steps.Select(s => s.Text));

                // Several devices: riders are paired to them instead.
                h.CalibrationStep = false;
                h.UserPairing = true;
                h.VirtualPartnerStep = false;
                Assert.Equal(new[] { "Route", "Devices", "Riders", "Pairing", "Mode" }, h.WizzardSteps.Select(s => s.Text));
                // Turning pairing on does not turn calibration back on.
                Assert.False(h.CalibrationStep);
            }
        }

        [Fact]
        public void RouteIsNeededToGoOn()
        {
            global::Data.Track.TracksManager tracks = new global::Data.Track.TracksManager();
            global::Data.Track.Track t = new global::Data.Track.Track();
            // One empty route is enough; the page only needs a route to be chosen.
            tracks.Add(t);
            using (TrackSelectControl page = new TrackSelectControl(tracks, new WizzardHeader()))
            {
                int next = 0;
                page.WizzardStepNext += delegate { next++; };
                Button btnNext = Buttons(page).First(b => b.Text == ">>");
                // With nothing chosen, the next button does not raise WizzardStepNext.
                btnNext.PerformClick();
                Assert.Equal(0, next);

                ((ListBox)Find<ListBox>(page)).SelectedIndex = 0;
                Assert.Same(t, page.SelectedTrack);
                btnNext.PerformClick();
                Assert.Equal(1, next);
            }
        }

        [Fact]
        public void RidersAreChosenUpToTheDevices()
        {
            User anna = Rider("anna", 1), bob = Rider("bob", 2), cyril = Rider("cyril", 3);
            // One rider and one place: the page fills its selection at once.
            using (UserSelectControl page = new UserSelectControl(Riders(anna), new WizzardHeader(), 1))
            {
                // The only rider on offer is taken at once, so the wizard skips the page.
                Assert.Equal(1, page.UsersToSel);
                Assert.Equal(new[] { anna }, page.SelectedUsers);
            }
            // Three riders are offered for two places.
            using (UserSelectControl page = new UserSelectControl(Riders(anna, bob, cyril), new WizzardHeader(), 2))
            {
                CheckedListBox list = Find<CheckedListBox>(page);
                int next = 0;
                page.WizzardStepNext += delegate { next++; };
                // One checked rider out of two places is not enough to go on.
                list.SetItemChecked(0, true);
                Buttons(page).First(b => b.Text == ">>").PerformClick();
                Assert.Equal(0, next);

                // Checking a third rider does not enlarge the selection past two; only the first
                // two checked are kept.
                list.SetItemChecked(1, true);
                list.SetItemChecked(2, true);
                Assert.Equal(new[] { anna, bob }, page.SelectedUsers);
                Buttons(page).First(b => b.Text == ">>").PerformClick();
                Assert.Equal(1, next);

                // Lowering the maximum trims the selection to the first rider.
                page.MaximumUsers = 1;
                Assert.Equal(new[] { anna }, page.SelectedUsers);
            }
        }

        [Fact]
        public void RaceOffersOnlyItsRegisteredRiders()
        {
            global::Data.NetTraining.NetProfileRide.NetProfileRace race = new global::Data.NetTraining.NetProfileRide.NetProfileRace();
            // The race entry is made from the first non-abstract type in its assembly that derives
            // from NetProfileRider. Activator needs that type to have a public parameterless
            // constructor.
            global::Data.NetTraining.NetProfileRide.NetProfileRider rider = (global::Data.NetTraining.NetProfileRide.NetProfileRider)
                Activator.CreateInstance(typeof(global::Data.NetTraining.NetProfileRide.NetProfileRider).Assembly.GetTypes()
                    .First(t => typeof(global::Data.NetTraining.NetProfileRide.NetProfileRider).IsAssignableFrom(t) && !t.IsAbstract));
            // GID 2 matches the second rider, so only that rider is offered and is taken at once.
            rider.GID = 2;
            race.Riders.Add(rider);
            User anna = Rider("anna", 1), bob = Rider("bob", 2);
            using (UserSelectNetRace page = new UserSelectNetRace(Riders(anna, bob), new WizzardHeader(), 1, race))
            {
                Assert.Equal(1, page.UsersToSel);
                Assert.Equal(new[] { bob }, page.SelectedUsers);
            }
        }

        [Fact]
        public void RaceModeOnlyWhereTheRouteAllowsIt()
        {
            using (ModeSelectPanel page = new ModeSelectCSG(null, new WizzardHeader(), false, true))
            {
                RadioButton race = Find<RadioButton>(page, r => r.Text == "Race");
                // Race is checked while race mode is not enabled, and RaceMode stays false.
                race.Checked = true;
                Assert.False(page.RaceMode);
                // A route whose video is only streamed keeps streaming on.
                Assert.True(page.VideoStreamAllowed);
                // The first check box of the page stays disabled for such a route.
                Assert.False(Find<CheckBox>(page).Enabled);

                // Once race mode is enabled, checking Race again turns RaceMode on.
                page.RaceModeEnabled = true;
                Find<RadioButton>(page, r => r.Text == "Race").Checked = true;
                Assert.True(page.RaceMode);
            }
        }

        [Fact]
        public void RidersArePairedToTheClickedDevices()
        {
            GeneralDevice[] devs = { new global::Device.TestDevice.TestDevice(), new global::Device.TestDevice.TestDevice() };
            User anna = Rider("anna", 1), bob = Rider("bob", 2);
            using (UserDevicePairingControl page = new UserDevicePairingControl(new WizzardHeader()))
            {
                // Two riders are shown against two test devices, one device cell each.
                page.ShowData(devs, new[] { anna, bob });
                List<DeviceStatusControl> cells = All<DeviceStatusControl>(page).ToList();
                Assert.Equal(2, cells.Count);

                // The riders go in turn onto the devices clicked.
                Click(cells.First(c => c.SelectedDevice == devs[1]));
                Click(cells.First(c => c.SelectedDevice == devs[0]));
                Assert.Same(devs[1], page.GetUserDevice(anna));
                Assert.Same(devs[0], page.GetUserDevice(bob));

                // A device taken stays with its rider; taking the rider off frees both.
                Click(cells.First(c => c.SelectedDevice == devs[1]));
                // Clicking a taken device again adds no third pair.
                Assert.Equal(2, page.SelectedMap.Count);
                DeviceStatusControl first = cells.First(c => c.SelectedDevice == devs[1]);
                // The X button of the cell takes the rider off; the cell's User then reads null
                // and the device is free for the next click.
                Buttons(first).First(b => b.Text == "X").PerformClick();
                Assert.Null(page.GetUserDevice(anna));
                Assert.Null(first.User);
                Click(first);
                Assert.Same(devs[1], page.GetUserDevice(anna));
            }
        }

        static void Click(Control c)
        {
            // OnClick is protected, and GetMethod finds it on the runtime type with NonPublic set.
            // It raises Click as a mouse click would.
            c.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Walks the whole tree depth-first, giving a parent before its children. It is lazy, so
        /// First stops the walk at the first match.
        /// </summary>
        static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T t in All<T>(c))
                    yield return t;
            }
        }

        static IEnumerable<Button> Buttons(Control root)
        {
            // Keeps visible buttons, plus every button whose handle was never created, as on these
            // pages that are never shown in a window.
            return All<Button>(root).Where(b => b.Visible || !b.Created);
        }

        static T Find<T>(Control root, Func<T, bool> which = null) where T : Control
        {
            // First throws InvalidOperationException when no control matches, which fails the test
            // at the lookup.
            return All<T>(root).First(c => which == null || which(c));
        }
    }
}
