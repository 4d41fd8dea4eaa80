/*
 * Builds workouts in code and checks how the workout editor shows them. Each test fills a
 * SectionsProfile with sections from the Section helper. It then either wraps one section in an
 * editor Row and checks the cell texts and sort values, or draws the whole workout with
 * SectionMiniProfile and compares pixels.
 */
using System.Drawing;
using SelraNia.UI.TrainingUI.Section.TrainingProgress;
using Training.Section;
using Xunit;
using Row = SelraNia.UI.TrainingUI.Section.Editor.SectionsListItem;

namespace SelraNia.Tests.UITraining
{
    /// <summary>
    /// The rows of the workout editor: one a section, its values as the workout's mode reads them.
    /// </summary>
    [Collection("UI")]
    public class WorkoutRowsTests
    {
        /// <summary>
        /// The helper does not know the workout's mode, so Value1 and Value2 mean what the mode
        /// makes of them: in the running test Value1 4.5 shows as the 4.5 % slope and Value2 25 as
        /// the 25.0 km/h speed.
        /// </summary>
        static SectionsListItem Section(double len, double v1, double v2)
        {
            SectionsListItem s = new SectionsListItem();
            s.Lenght = len;
            s.Value1 = v1;
            s.Value2 = v2;
            return s;
        }

        [Fact]
        public void SpeedWorkoutShowsSpeedAndSlopeColumns()
        {
            // Units are set on the shared program settings because the expected speed text is in
            // km/h.
            global::SelraNia.ProgramSettings.Default.Units = global::Data.ProgramDataUnits.Metric;
            SectionsProfile prof = new SectionsProfile(SectionControlType.running);
            SectionsListItem s = Section(90, 4.5, 25);
            prof.Sections.Add(s);

            Row row = new Row(prof, s);
            Assert.Equal(5, row.Count);
            // The length of 90 is taken as seconds: 90 s shows as 00:01:30.
            Assert.Equal("00:01:30", row[0].Text);
            // The comma is swapped so the check also holds under a culture with a decimal comma,
            // and StartsWith lets more text follow the speed.
            Assert.StartsWith("25.0 km/h", row[1].Text.Replace(',', '.'));
            Assert.Equal("4.5 %", row[2].Text.Replace(',', '.'));
        }

        [Fact]
        public void PowerWorkoutShowsWatts()
        {
            SectionsProfile prof = new SectionsProfile(SectionControlType.power);
            SectionsListItem first = Section(60, 100, 0), second = Section(120, 250, 0);
            prof.Sections.Add(first);
            prof.Sections.Add(second);

            // The row is for the second section, at index 1 of the list, which is the sort value
            // checked below.
            Row row = new Row(prof, second);
            Assert.Equal(4, row.Count);
            Assert.Equal("250 W", row[1].Text);
            // Every column sorts by the section's place in the workout.
            Assert.Equal(1, row[0].SortValue);
            Assert.Equal(1, row[1].SortValue);
        }

        // The ride's mini profile: a section at 0 W draws no bar but keeps its place.
        [Fact]
        public void MiniProfileLeavesTheGapOfAZeroSection()
        {
            SectionsProfile prof = new SectionsProfile(SectionControlType.power);
            prof.Sections.Add(Section(60, 100, 0));
            prof.Sections.Add(Section(60, 0, 0));
            prof.Sections.Add(Section(60, 100, 0));
            using (SectionMiniProfile mini = new SectionMiniProfile(prof) { Width = 180, Height = 60 })
            using (Bitmap bmp = new Bitmap(180, 60))
            {
                mini.DrawToBitmap(bmp, new Rectangle(0, 0, 180, 60));
                // Three 60 s sections over 180 px give 60 px each, so x 30 and 150 fall in the two
                // 100 W bars and x 90 falls in the zero section; y 55 is near the bottom, where a
                // bar is drawn.
                Assert.Equal(bmp.GetPixel(30, 55), bmp.GetPixel(150, 55));
                Assert.NotEqual(bmp.GetPixel(30, 55), bmp.GetPixel(90, 55));
            }
        }
    }
}
