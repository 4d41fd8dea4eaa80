namespace SelraNia
{
    using Data;
    using System;
    using System.Configuration;
    using System.IO;
    using System.Windows.Forms;

    public static class SettingsBackUp
    {
        public static void BackUp()
        {
            try
            {
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                // The existing backup is overwritten on each call, so a corrupt file backed up
                // here replaces the last good copy.
                File.Copy(configuration.FilePath, Utils.GetDataPath() + "settingsBackup.cfg", true);
            }
            catch (Exception exception)
            {
                Program.ProgramError(exception);
            }
        }

        public static bool Init()
        {
            try
            {
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                return true;
            }
            catch (ConfigurationException exception)
            {
                Program.ProgramError(Resource.SettingsCorupted, exception);
                string fileName = exception.Filename;
                bool reloaded = false;
                // Recover returns false when no backup exists or the copy fails, leaving reloaded
                // false so the file is deleted instead.
                if (Recover(fileName))
                {
                    try
                    {
                        // Opening again checks that the restored copy parses; a backup that is
                        // also corrupt falls through to deletion.
                        ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                        reloaded = true;
                    }
                    catch
                    {
                        reloaded = false;
                    }
                }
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
                // The application closes even when the file was restored or deleted, so the
                // repaired settings are read only on the next start.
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
