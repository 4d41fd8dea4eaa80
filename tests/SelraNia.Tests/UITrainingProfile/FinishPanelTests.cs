/*
 * Drives the finish panel of a local profile ride step by step and checks which steps it shows and
 * what it writes into the rider's record. Helpers build a two-point stored route and a one-rider
 * training on a presentation trainer, and they find and click buttons by their text inside the
 * current step. The program's DefaultPass and DefaultRating settings decide which questions are
 * asked, so each test sets them and then restores the saved values in finally, where it also
 * disposes the training.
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
using SelraNia.UI.TrainingUI.Profile.TrainingBody.RENVEVIAExitPanel;
using Training.Profile;
using Xunit;

namespace SelraNia.Tests.UITrainingProfile
{
    /// <summary>
    /// The UI collection keeps these tests from running in parallel with other tests that change
    /// the same program settings.
    /// </summary>
    [Collection("UI")]
    public class FinishPanelTests
    {
        static Track Route()
        {
            Track t = new Track();
            t.Name = "test route";
            t.GID = 7; // a stored route: new local ones skip the passage and rating
            t.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            // 0.0009 degrees of latitude is about 100 m, which matches the 100 given with this
            // point.
            t.AltitudePoints.Add(new AltitudePoint(100, 105) { Latitude = 50.0009, Longitude = 14.0 });
            return t;
        }

        /// <summary>
        /// The race flag is handed to the training unchanged, and dev returns the trainer so that
        /// the finish panel is built for the device the training uses.
        /// </summary>
        static ProfileTrainingLocal Ride(bool race, out GeneralDevice dev)
        {
            User u = new User();
            u.UserName = "rider";
            u.Weight = 70;
            dev = new PresentationDevice();
            return new ProfileTrainingLocal(Route(), new Dictionary<User, GeneralDevice> { { u, dev } }, race);
        }

        /// <summary>
        /// Collects all descendants depth first, with each parent before its children; c itself is
        /// not in the list.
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
        /// Single throws unless exactly one step control is present, so every check made through
        /// here also proves that the previous step was removed.
        /// </summary>
        static RENVEVIAExitPanelStep Step(RENVEVIASingleExitPanel p)
        {
            return p.Controls.OfType<RENVEVIAExitPanelStep>().Single();
        }

        static void Click(Control step, string text)
        {
            // First throws when no button under the step has that text, which fails the test at
            // the click.
            Button b = All(step).OfType<Button>().First(x => x.Text == text);
            // The protected OnClick is called directly, which raises Click even though the panel
            // is never placed on a shown form.
            typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void LocalRaceWalksResultFiguresPassageAndRatingThenCloses()
        {
            // The current values are saved so that the finally block can put back the user's
            // settings.
            int pass = SelraNia.ProgramSettings.Default.DefaultPass, rating = SelraNia.ProgramSettings.Default.DefaultRating;
            GeneralDevice dev;
            ProfileTrainingLocal trn = Ride(true, out dev);
            try
            {
                // With DefaultPass 1 and DefaultRating 0, the panel asks both the passage question
                // and the rating question.
                SelraNia.ProgramSettings.Default.DefaultPass = 1;
                SelraNia.ProgramSettings.Default.DefaultRating = 0;
                RENVEVIASingleExitPanel p = new RENVEVIASingleExitPanel(trn, dev);
                // A race opens on the result step, before the figures.
                Assert.IsType<RENVEVIAExitPanelResult>(Step(p));
                Click(Step(p), "Continue");
                Assert.IsType<RENVEVIAExitPanelValues>(Step(p));
                Click(Step(p), "Continue");
                Assert.IsType<RENVEVIAExitPanelTrackPassage>(Step(p));
                Click(Step(p), "No");
                // Records[0] is the record of the only rider.
                Assert.False(trn.Records[0].TrackPassage);
                Assert.IsType<RENVEVIAExitPanelTrackRating>(Step(p));
                // The "****" button gives a rating of 4, and after the rating step the panel
                // disposes itself.
                Click(Step(p), "****");
                Assert.Equal(4, trn.Records[0].TrackRating);
                Assert.True(p.IsDisposed);
            }
            finally
            {
                SelraNia.ProgramSettings.Default.DefaultPass = pass;
                SelraNia.ProgramSettings.Default.DefaultRating = rating;
                trn.Dispose();
            }
        }

        [Fact]
        public void TrainingStartsWithFiguresAndSettingsSkipTheQuestions()
        {
            int pass = SelraNia.ProgramSettings.Default.DefaultPass, rating = SelraNia.ProgramSettings.Default.DefaultRating;
            GeneralDevice dev;
            ProfileTrainingLocal trn = Ride(false, out dev);
            try
            {
                // Passage recorded without asking, no rating step.
                SelraNia.ProgramSettings.Default.DefaultPass = 0;
                SelraNia.ProgramSettings.Default.DefaultRating = 1;
                RENVEVIASingleExitPanel p = new RENVEVIASingleExitPanel(trn, dev);
                // Without the race flag, the first step is the figures and there is no result
                // step.
                Assert.IsType<RENVEVIAExitPanelValues>(Step(p));
                Click(Step(p), "Continue");
                // The passage is stored as true when the figures step is left.
                Assert.True(trn.Records[0].TrackPassage);
                Assert.True(p.IsDisposed);
            }
            finally
            {
                SelraNia.ProgramSettings.Default.DefaultPass = pass;
                SelraNia.ProgramSettings.Default.DefaultRating = rating;
                trn.Dispose();
            }
        }
    }
}
