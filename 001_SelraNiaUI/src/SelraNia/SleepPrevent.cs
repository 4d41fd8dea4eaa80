using System;
using System.Runtime.InteropServices;

namespace SelraNia
{
    /// <summary>
    /// Keeps the computer and the display awake during a ride.
    /// </summary>
    public static class SleepPrevent
    {
        const uint ES_SYSTEM_REQUIRED = 0x00000001;
        const uint ES_DISPLAY_REQUIRED = 0x00000002;
        const uint ES_CONTINUOUS = 0x80000000;

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern uint SetThreadExecutionState(uint esFlags);

        public static void PreventSleep()
        {
            SetState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED | ES_DISPLAY_REQUIRED);
        }

        public static void EnableSleep()
        {
            SetState(ES_CONTINUOUS);
        }

        private static void SetState(uint flags)
        {
            try
            {
                SetThreadExecutionState(flags);
            }
            catch (DllNotFoundException)
            {
                // A system without the Windows power call has no sleep to hold back.
            }
            catch (EntryPointNotFoundException)
            {
            }
        }
    }
}
