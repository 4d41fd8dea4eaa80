/*
 * Keeps a copy of the settings file in the data folder and restores it when the settings fail to
 * load. Init reads the settings; on a ConfigurationException it restores the copy over the failing
 * file through Recover and retries, deleting the file if that fails.
 */
namespace SelraNia
{
    using Data;
    using System;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;

    public static class SettingsBackUp
    {
        public static void BackUp()
        {
            try
            {
                // Overwrites any earlier backup; errors are reported, not thrown, so the caller
                // carries on.
                File.Copy(SettingsFile(), Utils.GetDataPath() + "settingsBackup.cfg", true);
            }
            catch (Exception exception)
            {
                Program.ProgramError(exception);
            }
        }

        /// <summary>
        /// The file the program's settings are kept in. Under Mono the settings provider keeps it
        /// in a folder of its own, not the one OpenExeConfiguration names; its provider tells it.
        /// </summary>
        private static string SettingsFile()
        {
            object provider = ProgramSettings.Default.Providers["LocalFileSettingsProvider"];
            // When LocalFileSettingsProvider has no private impl field, the path comes from
            // OpenExeConfiguration instead.
            FieldInfo impl = typeof(LocalFileSettingsProvider).GetField("impl", BindingFlags.NonPublic | BindingFlags.Instance);
            if (impl == null)
                return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
            // Reads the provider's internal path object and its UserLocalFullPath property by
            // reflection; the binding flags accept any visibility.
            object paths = impl.GetValue(provider);
            return (string)paths.GetType().GetProperty("UserLocalFullPath", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(paths, null);
        }

        /// <summary>
        /// Opening the configuration and reading the program's settings checks the file they are
        /// kept in (under Mono only the reading reaches it).
        /// </summary>
        private static void Open()
        {
            ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            ProgramSettings.Default.Reload();
            // The value is unused; reading a property makes the settings load, which is what
            // raises a ConfigurationException on a damaged file.
            int version = ProgramSettings.Default.LastVersion;
        }

        public static bool Init()
        {
            try
            {
                Open();
                return true;
            }
            catch (ConfigurationException exception)
            {
                Program.ProgramError(Resource.SettingsCorupted, exception);
                string fileName = exception.Filename;
                bool reloaded = false;
                if (Recover(fileName))
                {
                    try
                    {
                        Open();
                        reloaded = true;
                    }
                    catch
                    {
                        reloaded = false;
                    }
                }
                // If there is no backup, the copy fails, or the restored file still cannot be
                // read, the damaged file is deleted.
                if (!reloaded)
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (Exception exception2)
                    {
                        Program.ProgramError(string.Format(Resource.SettingFixingError, fileName), exception2);
                    }
                }
                // The program exits and Init returns false even after a successful restore, so the
                // repaired settings take effect on the next start.
                Application.Exit();
                return false;
            }
        }

        public static bool Recover(string setFile)
        {
            if (!File.Exists(Utils.GetDataPath() + "settingsBackup.cfg"))
            {
                return false;
            }
            try
            {
                // Overwrites the damaged file; any copy error is swallowed and shows only as
                // false.
                File.Copy(Utils.GetDataPath() + "settingsBackup.cfg", setFile, true);
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
