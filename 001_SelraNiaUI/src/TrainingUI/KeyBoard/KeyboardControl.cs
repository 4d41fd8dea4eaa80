/*
 * Tracks held keys by installing a message filter on the first query and recording key-down and
 * key-up messages in a shared set. Keys pressed before that first call are not known. Every read
 * and write of the set is locked, since queries and the filter may run on different threads.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.KeyBoard
{
    /// <summary>
    /// Which keys are held down in the program now: the key messages of the program's windows are
    /// watched from the first call on.
    /// </summary>
    public static class KeyboardControl
    {
        private static readonly HashSet<int> down = new HashSet<int>();
        private static KeyFilter filter;

        private class KeyFilter : IMessageFilter
        {
            const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105;

            public bool PreFilterMessage(ref Message m)
            {
                // Only the low byte of WParam is kept, which holds the virtual-key code, e.g. 0x0D
                // for Return; down and up messages of one key therefore map to the same entry.
                int key = (int)(m.WParam.ToInt64() & 0xFF);
                lock (down)
                {
                    if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
                        down.Add(key);
                    else if (m.Msg == WM_KEYUP || m.Msg == WM_SYSKEYUP)
                        down.Remove(key);
                }
                // Returning false lets every message go on to its window, so watching never
                // swallows keys.
                return false;
            }
        }

        private static void Watch()
        {
            // Later calls return here without adding another filter.
            if (filter != null)
                return;
            filter = new KeyFilter();
            Application.AddMessageFilter(filter);
        }

        public static bool IsAnyKeyPressed()
        {
            Watch();
            lock (down)
                return down.Count > 0;
        }

        /// <summary>
        /// True while the last message seen for this key was a key-down.
        /// </summary>
        public static bool GeyKeyDownStatus(NativeImport.VirtualKeyStates key)
        {
            Watch();
            lock (down)
                return down.Contains((int)key);
        }
    }
}

namespace SelraNia.UI.TrainingUI.KeyBoard.NativeImport
{
    /// <summary>
    /// Windows virtual-key codes of the keys the section ride reads.
    /// </summary>
    public enum VirtualKeyStates
    {
        VK_RETURN = 0x0D,
        VK_SPACE = 0x20,
        VK_UP = 0x26,
        VK_RIGHT = 0x27,
        VK_DOWN = 0x28,
        VK_D = 0x44,
        VK_P = 0x50,
        VK_R = 0x52,
        VK_S = 0x53,
        VK_W = 0x57,
        VK_NUMPAD2 = 0x62,
        VK_NUMPAD6 = 0x66,
        VK_NUMPAD7 = 0x67,
        VK_NUMPAD8 = 0x68,
        VK_ADD = 0x6B,
        VK_SUBTRACT = 0x6D,
    }
}
