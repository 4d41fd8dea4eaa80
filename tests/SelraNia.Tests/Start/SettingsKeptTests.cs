/*
 * Keeps the program's settings file apart from the user's real one and checks what survives a save
 * and a later new instance. Each test moves the XDG data and config folders into its own temporary
 * folder and puts them back afterwards. One test checks that a first start keeps the defaults. The
 * other checks that SettingsBackUp copies the settings file and can rebuild it after it is broken.
 * The class shares the "UI" collection so that its changes to process-wide environment variables
 * never overlap other tests in that collection.
 */
using System;
using System.Configuration;
using System.IO;
using Xunit;

namespace SelraNia.Tests.Start
{
    /// <summary>
    /// The program's settings file across starts, in a folder of the test's own (XDG_DATA_HOME and
    /// XDG_CONFIG_HOME moved, as UI/SettingsTests does).
    /// </summary>
    [Collection("UI")]
    public class SettingsKeptTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "selrania-settings-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the values from before
        /// the test changed them.
        /// </summary>
        readonly string oldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public SettingsKeptTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldData);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            // Deletes the whole folder and everything under it, including the user.config that the
            // settings wrote there.
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        [Fact]
        public void FirstStartSaveKeepsTheDefaults()
        {
            // The first start upgrades and saves settings of which it set almost none.
            ProgramSettings first = new ProgramSettings();
            first.Upgrade();
            first.LastVersion = 4210;
            first.Save();

            // A new instance reads the file again, so the asserts below see only what Save wrote
            // and the defaults it kept.
            ProgramSettings next = new ProgramSettings();
            Assert.Equal(4210, next.LastVersion);
            Assert.Equal("en", next.LangCode.Name);
            Assert.Equal("127.0.0.1", next.Cyclus2IPList[0]);
            Assert.Equal("http://127.0.0.1:8780/scgservice.asmx", next.SyncServiceURL);
            Assert.True(next.CorrectLastExit);
        }

        [Fact]
        public void BackUpCopiesTheSettingsFileAndABrokenOneIsRecoveredFromIt()
        {
            // The backup is written to TestData.Root as settingsBackup.cfg, next to the program's
            // data and outside the moved settings folder.
            string data = TestData.Root;
            ProgramSettings s = new ProgramSettings();
            s.ShellCount = 7;
            s.Save();
            SettingsBackUp.BackUp();
            // The settings file sits somewhere below the test folder, so the search covers all
            // subfolders and expects exactly one file.
            string file = Assert.Single(Directory.GetFiles(dir, "user.config", SearchOption.AllDirectories));
            Assert.Equal(File.ReadAllText(file), File.ReadAllText(data + "settingsBackup.cfg"));

            // Cuts the file to an unclosed tag, so the next read of any setting throws.
            File.WriteAllText(file, "<configuration");
            ConfigurationException broken = Assert.ThrowsAny<ConfigurationException>(() => new ProgramSettings().ShellCount);
            // The exception gives the path of the broken file, and Recover gets it from there.
            // Reading ShellCount again then gives back the 7 saved before the backup.
            Assert.True(SettingsBackUp.Recover(broken.Filename));
            Assert.Equal(7, new ProgramSettings().ShellCount);
        }
    }
}
