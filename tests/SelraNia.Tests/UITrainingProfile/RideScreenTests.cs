/*
 * Tests parts of the ride screen in isolation: the secondary window's view switching, the partner
 * step's ride-alone choices, the profile box's mapping from route distance to pixels, and the
 * values box's figures after a short simulated ride. Private handlers and fields are reached
 * through reflection, and click handlers are invoked directly, so no real mouse input is needed.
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
using SelraNia.UI.FilterPanel;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;
using SelraNia.UI.TrainingUI.Profile.VirtualPartner;
using SelraNia.UI.TrainingUI.Wizzard;
using Training.Profile;
using Xunit;

namespace SelraNia.Tests.UITrainingProfile
{
    [Collection("UI")]
    public class RideScreenTests
    {
        /// <summary>
        /// Calls a non-public instance method that takes only an EventArgs, passing
        /// EventArgs.Empty; the method must be declared on the type given, not merely inherited.
        /// </summary>
        static void Invoke(object o, Type t, string method)
        {
            t.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Collects every descendant depth-first, each parent before its children; the control
        /// passed in is not included.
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

        [Fact]
        public void SecondaryWindowShowsTheViewChosenInItsMenuAndTheCrossHidesIt()
        {
            using (Form f = new Form())
            {
                SingleSecondaryWindow w = new SingleSecondaryWindow();
                w.Size = new System.Drawing.Size(300, 260);
                f.Controls.Add(w);
                Label values = new Label(), splits = new Label();
                w.AddView(SingleSecondaryWindow.DisplayMode.Values, values);
                w.AddView(SingleSecondaryWindow.DisplayMode.Splits, splits);
                f.Show();
                // Right after Show, Splits is the visible view even though Values was added first.
                Assert.True(splits.Visible);
                Assert.False(values.Visible);

                FilterButton btnValues = All(w).OfType<FilterButton>().Single(b => b.Name == "btnValues");
                // Calling OnClick raises the button's Click as a user click would, without needing
                // the button on screen.
                Invoke(btnValues, typeof(Control), "OnClick");
                Assert.True(btnValues.Activated);
                Assert.True(values.Visible);
                Assert.False(splits.Visible);

                Invoke(All(w).Single(c => c.Name == "pnlClose"), typeof(Control), "OnClick");
                Assert.False(w.Visible);
            }
        }

        [Fact]
        public void PartnerStepRidingAloneGoesOnWithoutPartner()
        {
            Track t = new Track();
            t.GID = 7;
            using (partnerSelectControl p = new partnerSelectControl(new WizzardHeader()))
            {
                int next = 0;
                // Counts how often the step asks the wizard to move on.
                p.WizzardStepNext += delegate { next++; };
                p.DataInit(t, new PresentationDevice());
                Control choise = All(p).Single(c => c is partnerDownloadStep);
                // The private handler is invoked with a null sender, so it must not depend on its
                // sender.
                typeof(partnerDownloadStep).GetMethod("btnTraining2_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(choise, new object[] { null, EventArgs.Empty });
                Assert.Equal(1, next);
                Assert.Null(p.PartnerRecord);
                Assert.Null(p.PartnerTrackRecord);

                // Asking for a partner on a route nobody rode yet also rides alone.
                typeof(partnerDownloadStep).GetMethod("btnDownload_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(choise, new object[] { null, EventArgs.Empty });
                Assert.Equal(2, next);
                Assert.Null(p.PartnerRecord);
            }
        }

        [Fact]
        public void ProfileBoxPlacesDistancesAlongTheRouteAndHeightsUpward()
        {
            Track t = new Track();
            t.AltitudePoints.Add(new AltitudePoint(0, 100));
            t.AltitudePoints.Add(new AltitudePoint(1000, 200));
            t.AltitudePoints.Add(new AltitudePoint(2000, 100));
            User u = new User();
            ProfileTrainingLocal trn = new ProfileTrainingLocal(t, new Dictionary<User, GeneralDevice> { { u, new PresentationDevice() } }, false);
            try
            {
                using (singleProfileBox box = new singleProfileBox(trn))
                {
                    box.ProfileWindow.Dock = DockStyle.None;
                    // With a 201 by 101 window, x runs 0 to 200 and y 0 to 100. For the 2000 m
                    // route, 1000 m maps to x = 1000 / 2000 × 200 = 100.
                    box.ProfileWindow.Size = new System.Drawing.Size(201, 101);
                    System.Drawing.Point start = box.ProfileWindow.GetPointFromDest(0);
                    System.Drawing.Point top = box.ProfileWindow.GetPointFromDest(1000);
                    System.Drawing.Point half = box.ProfileWindow.GetPointFromDest(500);
                    System.Drawing.Point end = box.ProfileWindow.GetPointFromDest(5000); // past the end: the end
                    Assert.Equal(0, start.X);
                    Assert.Equal(100, top.X);
                    Assert.Equal(200, end.X);
                    Assert.Equal(100, start.Y);          // lowest point at the bottom
                    Assert.True(top.Y < half.Y && half.Y < start.Y);
                    // Start and end share the height of 100, so they share the same y.
                    Assert.Equal(start.Y, end.Y);
                }
            }
            finally
            {
                // The training is disposed in finally so its device and timers end even when an
                // assertion fails.
                trn.Dispose();
            }
        }
            [Fact]
        public void ValuesBoxFollowsTheRidersRecord()
        {
            Track t = new Track();
            t.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            t.AltitudePoints.Add(new AltitudePoint(100, 100) { Latitude = 50.0009, Longitude = 14.0 });
            User u = new User();
            u.UserName = "rider";
            u.Weight = 80;
            PresentationDevice dev = new PresentationDevice();
            // The four values follow the control window's bar order: speed 40 m/s, power 240 W,
            // cadence 90, heart rate 140. At 40 m/s the 100 m route ends in about 2.5 s.
            dev.SetPresentationData(40f, 240, 90, 140);
            ProfileTrainingLocal trn = new ProfileTrainingLocal(t, new Dictionary<User, GeneralDevice> { { u, dev } }, false);
            try
            {
                using (valuesSecondaryBox box = new valuesSecondaryBox())
                {
                    // The box is bound to the rider's point before the ride starts, so it follows
                    // the record while the ride runs.
                    box.Position = trn.GetUserProfilePoint(u);
                    Assert.True(trn.Start());
                    System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
                    // Pumps messages until the ride finishes or 10 s pass; the training's work is
                    // driven through the message loop.
                    while (!trn.Finished && sw.Elapsed.TotalSeconds < 10)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }
                    // The labels are private fields, read by name through reflection.
                    Func<string, string> text = name => ((SelraNia.UI.Panels.GraphicLabel)typeof(valuesSecondaryBox)
                        .GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box)).LabelText;
                    Assert.Equal("rider", text("lbUserName"));
                    Assert.Equal("140", text("lbHrmMax"));
                    Assert.Equal("240", text("lbWatAvg"));
                    // 240 W over 80 kg is 3.0; the expected text is formatted with the current
                    // culture, as the box's own text would be.
                    Assert.Equal((240.0 / 80).ToString("0.0"), text("lbWatKgAvg"));
                }
            }
            finally
            {
                trn.Dispose();
            }
        }
    }
}
