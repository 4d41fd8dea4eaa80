/*
 * Round-trips program settings through disk. XDG_DATA_HOME and XDG_CONFIG_HOME are pointed at a
 * fresh temporary folder, one settings object saves there, and a second object reads the values
 * back. Afterwards the variables are restored and the folder is removed.
 */
using System;
using System.IO;
using Xunit;

namespace SelraNia.Tests.UI
{
    [Collection("UI")]
    public class SettingsTests
    {
        [Fact]
        public void ProgramSettingsSavesAndReloadsAValue()
        {
            // A GUID-named folder starts empty, so the defaults asserted next cannot come from an
            // earlier file.
            string dir = Path.Combine(Path.GetTempPath(), "selrania-settings-" + Guid.NewGuid().ToString("N"));
            string oldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            try
            {
                ProgramSettings first = new ProgramSettings();
                Assert.True(first.CorrectLastExit);
                Assert.Equal("127.0.0.1", first.Cyclus2IPList[0]);
                // From the empty start ShellCount is 0, so after the increment the reloaded object
                // must read 1.
                first.ShellCount++;
                first.UserRouteDir = dir;
                first.LangCode = new System.Globalization.CultureInfo("de");
                first.Units = global::Data.ProgramDataUnits.English;
                first.Save();

                ProgramSettings second = new ProgramSettings();
                Assert.Equal(1, second.ShellCount);
                Assert.Equal(dir, second.UserRouteDir);
                Assert.Equal("de", second.LangCode.TwoLetterISOLanguageName);
                Assert.Equal(global::Data.ProgramDataUnits.English, second.Units);
                // A user.config file somewhere under the temporary folder proves the save went
                // there and not to the real profile.
                Assert.NotEmpty(Directory.GetFiles(dir, "user.config", SearchOption.AllDirectories));
            }
            finally
            {
                // Passing null back removes any variable that was unset before the test, so either
                // way the environment returns to its earlier state.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldData);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }
    }
}
