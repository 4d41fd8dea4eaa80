/*
 * Runs whole trainings against a PresentationDevice, which gives fixed speed, power, cadence and
 * heart rate, and checks their effect on the device, the riders' positions and the records they
 * leave. The trainings advance on timers of the Windows Forms message loop, so RunUntil pumps that
 * loop until a training reports it is finished. Route is 200 m long, which makes a ride at 80 m/s
 * finish within seconds. Where a timer callback must run at one exact moment, the tests call the
 * private handler by reflection instead of waiting for the clock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Data.Record;
using Data.Track;
using Data.User;
using Device;
using Device.TestDevice;
using Training.Profile;
using Training.Section;
using Xunit;

namespace SelraNia.Tests.Training
{
    public class RideTests
    {
        /// <summary>200 m: 100 m at 5 % up, then 100 m flat.</summary>
        static Track Route()
        {
            // Each altitude point is a distance and an altitude in metres. Rising from 100 to 105
            // over the first 100 m gives a slope of 5 / 100 = 0.05, and the last 100 m keep 105,
            // so their slope is 0.
            Track t = new Track();
            t.Name = "test route";
            t.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            t.AltitudePoints.Add(new AltitudePoint(100, 105) { Latitude = 50.0009, Longitude = 14.0 });
            t.AltitudePoints.Add(new AltitudePoint(200, 105) { Latitude = 50.0018, Longitude = 14.0 });
            return t;
        }

        /// <summary>
        /// A rider with weight and FTP set, since trainings and their records read both.
        /// </summary>
        static User Rider()
        {
            User u = new User();
            u.UserName = "rider";
            u.Weight = 70;
            u.FTP = 250;
            return u;
        }

        /// <summary>Runs the Windows Forms message loop (the trainings' clock) until done or timeout.</summary>
        static void RunUntil(Func<bool> done, double seconds)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Stops at the time limit without failing, so the asserts after it report what did not
            // happen. The short sleep keeps the loop from spinning a core while it waits for the
            // next timer.
            while (!done() && sw.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        [Fact]
        public void RideAlongRouteMovesRiderSendsSlopeAndLeavesRecord()
        {
            User u = Rider();
            PresentationDevice dev = new PresentationDevice();
            dev.SetPresentationData(80f, 250, 90, 140); // 80 m/s: the 200 m take 2.5 s
            ProfileTrainingLocal training = new ProfileTrainingLocal(Route(), new Dictionary<User, GeneralDevice> { { u, dev } }, false);
            try
            {
                ProfileTrainingPosition pos = training.GetUserProfilePoint(u);
                List<double> seen = new List<double>();
                List<float> slopes = new List<float>();
                // Records the distance and the slope sent to the device at each position change,
                // so the climb can be checked after the ride.
                pos.onChange += p => { seen.Add(p.Distance); slopes.Add(dev.Slope); };
                bool finishedEvent = false;
                training.onFinished += t => finishedEvent = true;

                // Start returns true when the ride starts. The device must be in slope mode from
                // then on.
                Assert.True(training.Start());
                Assert.Equal(ControlModeType.Slope, dev.ControlMode);
                // The timeout of 10 s is four times the 2.5 s ride, to allow for a slow test
                // machine.
                RunUntil(() => training.Finished, 10);

                Assert.True(finishedEvent);
                Assert.True(pos.Finished);
                Assert.Equal(200, pos.Distance, 6);
                Assert.Contains(seen, d => d > 0 && d < 100);
                Assert.Contains(slopes, s => Math.Abs(s - 0.05f) < 1e-4); // the climb
                Assert.Equal(0f, dev.Slope, 4);                              // the flat end
                Assert.Equal(ControlModeType.None, dev.ControlMode);          // released at the finish

                TrainingRecord rec = Assert.Single(training.Records);
                Assert.Same(rec, training.GetUserRecord(u));
                Assert.Equal("rider", rec.UserNick);
                Assert.Equal(200, rec.RecordDistance, 6);
                Assert.NotEmpty(rec.Samples[RecordAtributeType.Power].Values);
                // The device gives a constant 250 W and 140 bpm, so every power and heart-rate
                // sample must hold exactly those values.
                Assert.All(rec.Samples[RecordAtributeType.Power].Values, v => Assert.Equal(250, v.RecordValue));
                Assert.All(rec.Samples[RecordAtributeType.HeartRate].Values, v => Assert.Equal(140, v.RecordValue));
                // The last distance sample must be greater than 0, which shows the record followed
                // the rider along the route.
                Assert.True(rec.Samples[RecordAtributeType.Dest].Values.Last().RecordValue > 0);
                Assert.True(rec.RecordAscent > 0);
            }
            finally
            {
                training.Dispose();
            }
        }

        [Fact]
        public void RaceKeepsRidersOnTheRouteAndTimesTheFinish()
        {
            User u = Rider();
            PresentationDevice dev = new PresentationDevice();
            dev.SetPresentationData(80f, 200, 90, 130);
            ProfileTrainingLocal race = new ProfileTrainingLocal(Route(), new Dictionary<User, GeneralDevice> { { u, dev } }, true);
            try
            {
                Assert.Equal(ProfileTrainingType.LocalRace, race.ProfileTrainingType);
                ProfileTrainingPosition pos = race.Points.Single();
                // Setting the distance of a race position has no effect, and it stays at 0 until
                // the race moves it.
                pos.Distance = 150; // a race position is not moved by hand
                Assert.Equal(0, pos.Distance);

                race.Start();
                RunUntil(() => race.Finished, 10);

                Assert.True(race.Finished);
                TrainingRecord rec = pos.Record;
                Assert.True(rec.TrackRecord);
                // At 80 m/s the 200 m take 2.5 s, and the range from 2 to 4 s allows for timer
                // steps.
                Assert.InRange(rec.RaceTime.TotalSeconds, 2, 4);
                Assert.InRange(pos.GetTimeAtDistance(1000), 1, 4); // past the end: the last second
            }
            finally
            {
                race.Dispose();
            }
        }

        [Fact]
        public void VirtualPartnerIsWhereItsRecordWasAtTheRunningTime()
        {
            TrainingRecord rec = new TrainingRecord();
            // A distance sample with one value per second of the partner's old ride: 10, 30 and 60
            // m.
            TrainingRecordSample dest = new TrainingRecordSample(RecordAtributeType.Dest);
            foreach (double d in new[] { 10.0, 30.0, 60.0 }) // the distance after 1, 2 and 3 s
                dest.Values.Add(new TrainingRecordSampleValue(d));
            rec.Samples.Add(dest);
            ProfileTrainingLocal training = new ProfileTrainingLocal(Route(), new Dictionary<User, GeneralDevice> { { Rider(), new PresentationDevice() } }, false);
            try
            {
                ProfileTrainingVirtualPartner partner = new ProfileTrainingVirtualPartner(rec, training);
                training.AddPosition(partner);
                // The partner's private timer handler is called once at a set running time,
                // instead of waiting for the training clock.
                System.Reflection.MethodInfo tick = typeof(ProfileTrainingVirtualPartner).GetMethod("TrainingTimerTick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                training.RunningTime = TimeSpan.FromSeconds(2.5);
                tick.Invoke(partner, null);
                // At 2.5 s the partner is between the samples for 2 s (30 m) and 3 s (60 m), so 30
                // + (60 - 30) × 0.5 = 45 m.
                Assert.InRange(partner.Distance, 45 - 1e-6, 48); // half way from 30 m to 60 m, and the clock runs on a little
            }
            finally
            {
                training.Dispose();
            }
        }

        [Fact]
        public void WorkoutSetsEachSectionsWattsAndWritesALapEach()
        {
            User u = Rider();
            PresentationDevice dev = new PresentationDevice();
            // The device's own power is 150 W, which is neither section's target, so the limits
            // seen must come from the sections.
            dev.SetPresentationData(8f, 150, 90, 120);
            SectionsProfile p = new SectionsProfile(SectionControlType.power);
            p.Name = "two steps";
            foreach (double w in new[] { 120.0, 240.0 })
            {
                SectionsListItem i = new SectionsListItem();
                // Each section has length 1, and the lap range below shows that this is about one
                // second of riding.
                i.Lenght = 1;
                i.Value1 = w;
                p.Sections.Add(i);
            }
            SectionsTraining training = new SectionsTraining(p, u, dev);
            try
            {
                List<int> limits = new List<int>();
                // Records the device's upper power limit only when it differs from the last one
                // recorded. This keeps one entry for each change and not one for each clock tick.
                training.onTrainingTimeChanged += t => { if (limits.Count == 0 || limits.Last() != dev.WatHighLimit) limits.Add(dev.WatHighLimit); };
                training.Start();
                RunUntil(() => training.Finished, 10);

                Assert.True(training.Finished);
                // Values of 0 and int.MaxValue are dropped before comparing, so only limits
                // between them count. The two sections must then give 120 W and then 240 W.
                Assert.Equal(new[] { 120, 240 }, limits.Where(l => l > 0 && l < int.MaxValue).Distinct().ToArray());
                TrainingRecord rec = Assert.Single(training.Records);
                // Each section leaves one lap in the record, named from its number and its watts.
                Assert.Equal(new[] { "Lap 1, 120W", "Lap 2, 240W" }, rec.Sections.Select(s => s.Name).ToArray());
                // The first lap must take about its one second, within timer steps.
                Assert.InRange(rec.Sections[0].End - rec.Sections[0].Start, 0.9, 1.5);
                Assert.NotEmpty(rec.Samples[RecordAtributeType.Power].Values);
                Assert.Equal("two steps", rec.TrainingName);
            }
            finally
            {
                training.Dispose();
            }
        }

        [Fact]
        public void ResistanceButtonsStepTheTargetOnlyWhereTheModeHasAStep()
        {
            User u = Rider();
            foreach (SectionControlType mode in new[] { SectionControlType.power, SectionControlType.cardio })
            {
                SectionsProfile p = new SectionsProfile(mode);
                SectionsListItem i = new SectionsListItem();
                i.Lenght = 60;
                // 648 W is 2 W below the cap, so the next step up is cut short at 650.
                i.Value1 = mode == SectionControlType.power ? 648 : 150;
                p.Sections.Add(i);
                SectionsTraining training = new SectionsTraining(p, u, new PresentationDevice());
                try
                {
                    training.AddResistance();
                    // In power mode, 648 plus one step stops at the 650 W cap. In cardio mode the
                    // buttons change nothing.
                    Assert.Equal(mode == SectionControlType.power ? 650 : 150, training.TargetSection.Value1); // power caps at 650 W
                    training.SubsractResistance();
                    // One step down from 650 gives 645, so the step is 5 W.
                    Assert.Equal(mode == SectionControlType.power ? 645 : 150, training.TargetSection.Value1);
                    Assert.Equal(mode == SectionControlType.power ? 648 : 150, i.Value1); // the training works on a copy
                }
                finally
                {
                    training.Dispose();
                }
            }
        }

        [Fact]
        public void DetailViewGoesToARiderStillRidingAndStopsWhenAllHaveFinished()
        {
            User a = Rider(), b = Rider();
            ProfileTrainingLocal training = new ProfileTrainingLocal(Route(), new Dictionary<User, GeneralDevice> { { a, new PresentationDevice() }, { b, new PresentationDevice() } }, false);
            try
            {
                System.Reflection.MethodInfo tick = typeof(ProfileTrainingDetailViewChanger).GetMethod("t_onTrainingTimeChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // Both riders start at 200 m, the end of the route, so no one is still riding.
                training.GetUserProfilePoint(a).SetInitDistance(200);
                training.GetUserProfilePoint(b).SetInitDistance(200);
                ProfileTrainingDetailViewChanger changer = new ProfileTrainingDetailViewChanger(training);
                // The handler runs on a separate task so that a search that never ends fails the
                // Wait below and does not hang the test run.
                System.Threading.Tasks.Task t = System.Threading.Tasks.Task.Run(() => tick.Invoke(changer, new object[] { training }));
                Assert.True(t.Wait(5000), "the search for a rider still riding does not end");
                Assert.DoesNotContain(training.Points, p => p.DetailView);
                changer.Dispose();

                // Rider b is moved back to 50 m and so is still riding. A new changer must pick b
                // and leave a.
                training.GetUserProfilePoint(b).SetInitDistance(50); // b rides on
                changer = new ProfileTrainingDetailViewChanger(training);
                tick.Invoke(changer, new object[] { training });
                Assert.Same(training.GetUserProfilePoint(b), changer.DetailViewPosition);
                Assert.True(training.GetUserProfilePoint(b).DetailView);
                Assert.False(training.GetUserProfilePoint(a).DetailView);
                changer.Dispose();
            }
            finally
            {
                training.Dispose();
            }
        }
    }
}
