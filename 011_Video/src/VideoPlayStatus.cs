/*
 * Defines a paused-or-running play state and imports the Windows multimedia mciSendString function
 * for sending MCI command strings.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Video
{
    public enum VideoPlayStatus
    {
        Paused,
        Running,
    }

    public static class MCI
    {
        [DllImport("winmm.dll", EntryPoint = "mciSendString")]
        public static extern long mciSendString(string strCommand, System.Text.StringBuilder strReturn, int iReturnLength, IntPtr hwndCallback);
    }
}
