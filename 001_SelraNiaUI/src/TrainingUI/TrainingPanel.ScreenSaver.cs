/*
 * Keeps the screen saver and sleep away during a training: check-in stores the user's screen saver
 * timeout and a reset flag in the program settings, then raises the timeout; check-out restores it
 * only while that flag is set.
 */
namespace SelraNia.UI.TrainingUI
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The screen saver part of TrainingPanel (Program restores the screen saver at the start
    /// through ScreenSaverCheckOut).
    /// </summary>
    public partial class TrainingPanel
    {
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", CharSet = CharSet.Auto)]
        static extern bool SystemParametersInfo(int uAction, int uParam, ref int lpvParam, int flags);


        const int SPI_GETSCREENSAVERACTIVE = 16;
        const int SPIF_SENDWININICHANGE = 2;
        const int SPI_SETSCREENSAVERACTIVE = 17;
        const int SPI_GETSCREENSAVERTIMEOUT = 14;
        const int SPI_SETSCREENSAVERTIMEOUT = 15;

        #region Screen Saver
        public static void ScreenSaverCheckIn()
        {
            SleepPrevent.PreventSleep();
            int old_Timeout = 0;
            // Reads the current timeout, in seconds.
            SystemParametersInfo(SPI_GETSCREENSAVERTIMEOUT, 0, ref old_Timeout, 0);
            ProgramSettings.Default.ScreenSaverResetNeed = true;
            ProgramSettings.Default.ScreenSaverResetTime = old_Timeout;
            // Saved before the change, so the old timeout is on disk first.
            ProgramSettings.Default.Save();
            // 99999 seconds is about 27.8 hours; SPIF_SENDWININICHANGE broadcasts the change.
            SystemParametersInfo(SPI_SETSCREENSAVERTIMEOUT, 99999, ref old_Timeout, SPIF_SENDWININICHANGE);
        }
        public static void ScreenSaverCheckOut()
        {
            if (ProgramSettings.Default.ScreenSaverResetNeed)
            {
                int old_Timeout = 0;
                SystemParametersInfo(SPI_SETSCREENSAVERTIMEOUT,
                                    ProgramSettings.Default.ScreenSaverResetTime,
                                    ref old_Timeout, SPIF_SENDWININICHANGE);
                // Clearing the flag makes a repeated check-out leave the timeout alone.
                ProgramSettings.Default.ScreenSaverResetNeed = false;
                ProgramSettings.Default.Save();
            }
            // Sleep is enabled even when no timeout needed restoring.
            SleepPrevent.EnableSleep();
        }
        #endregion
    }
}
