/*
 * Tests the start-up rules of SelraNia.Program, which is not public and so is reached by
 * reflection. The Program type is resolved once from the assembly of frmMain. Invoke calls its
 * static methods and passes on their own exceptions. One test maps serial numbers to editions. The
 * other writes a workouts file in the old shared format, puts its own riders into the program's
 * static users list for one call to MigrateSectionsProfiles, and checks that each rider gets an
 * own list.
 */
using System;
using System.IO;
using System.Reflection;
using Data.User;
using Training.Section;
using Xunit;

namespace SelraNia.Tests.Start
{
    /// <summary>
    /// The start-up's own rules, through SelraNia.Program (internal to the program, so reached by
    /// reflection).
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Passing true makes GetType throw if the type is missing, so the whole class fails at
        /// once instead of failing later on a null reference.
        /// </summary>
        static readonly Type program = typeof(global::SelraNia.UI.frmMain).Assembly.GetType("SelraNia.Program", true);

        /// <summary>
        /// Calls a static method of Program, public or not, by name. If that method throws, its own
        /// exception is rethrown so tests see the real error and not the reflection wrapper.
        /// </summary>
        static object Invoke(string method, params object[] args)
        {
            try
            {
                return program.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// The expected edition for each serial comes from the data rows. A null serial and the one
        /// serial a character shorter than the others both give Lite.
        /// </summary>
        [Theory]
        [InlineData(null, "Lite")]
        [InlineData("2010123456789012345", "HOME")]
        [InlineData("2001123456789012345", "HOME")]
        [InlineData("2101123456789012345", "HOME")]
        [InlineData("2110123456789012345", "PROFI")]
        [InlineData("211012345678901234", "Lite")]
        [InlineData("2111123456789012345", "Lite")]
        public void EditionFollowsTheSerialNumber(string serial, string edition)
        {
            Assert.Equal(edition, Invoke("GetDistributionFromLicence", serial).ToString());
        }

        [Fact]
        public void OldWorkoutsFileBecomesAWorkoutsListOfEachRider()
        {
            string data = TestData.NewDir("Start").FullName + Path.DirectorySeparatorChar;
            // Moves the program's data path to a fresh folder, so the migration reads and writes
            // only there.
            typeof(global::Data.Utils).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, data);
            // The migration writes each rider's list into this Users folder.
            Directory.CreateDirectory(Path.Combine(data, "Users"));

            SectionsProfileList_Old old = new SectionsProfileList_Old();
            SectionsProfile_Old prof = new SectionsProfile_Old(SectionControlType.power);
            prof.Name = "Hills";
            SectionsListItem_Old item = new SectionsListItem_Old();
            item.Lenght = 60;
            item.Power = 150;
            prof.Sections.Add(item);
            old.Add(prof);
            // The file of older versions held the same classes under the names without _Old.
            File.WriteAllText(Path.Combine(data, "SectionsProfiles.xml"), old.SaveToString().Replace("_Old", ""));

            UsersManager users = new UsersManager();
            foreach (int gid in new[] { 9101, 9102 })
            {
                User u = new User();
                u.UserName = "rider" + gid;
                u.GID = gid;
                users.Add(u);
            }
            // MigrateSectionsProfiles works on the program's static users list. The test swaps in
            // its own two riders and restores the old value in the finally block, so later tests
            // never see them even if the migration throws.
            FieldInfo usersField = program.GetField("users", BindingFlags.Static | BindingFlags.NonPublic);
            object before = usersField.GetValue(null);
            usersField.SetValue(null, users);
            try
            {
                Invoke("MigrateSectionsProfiles");
            }
            finally
            {
                usersField.SetValue(null, before);
            }

            // The old shared file is deleted once every rider has a copy of its own.
            Assert.False(File.Exists(Path.Combine(data, "SectionsProfiles.xml")));
            foreach (User u in users)
            {
                // The rider's GID names the file, so each rider must get a separate file with the
                // one migrated workout.
                SectionsProfileList list = SectionsProfileList.LoadFromFile(Path.Combine(data, "Users", "SectionsProfiles_" + u.GID + ".xml"));
                SectionsProfile migrated = Assert.Single(list);
                Assert.Equal("Hills", migrated.Name);
                Assert.Equal(u.UserName, migrated.Author);
                Assert.Equal(u.GID, migrated.UserID);
                // The old Power value of 150 ends up as Value1 of the new section.
                Assert.Equal(150, Assert.Single(migrated.Sections).Value1);
            }
        }
    }
}
