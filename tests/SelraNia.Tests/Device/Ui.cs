using System;
using System.Threading;
using System.Windows.Forms;

namespace SelraNia.Tests.Device
{
    /// <summary>
    /// The device code raises its events on Device.Program.MainForm's thread, as in the program:
    /// the test thread owns that form and pumps its messages while it waits. MainForm is one for
    /// the process, so the tests that use it run one at a time, in one collection.
    /// </summary>
    static class Ui
    {
        public const string Collection = "Device.Program.MainForm";

        [ThreadStatic] static Form form;

        public static void EnsureMainForm()
        {
            if (form == null)
            {
                form = new Form();
                IntPtr h = form.Handle;
            }
            global::Device.Program.MainForm = form;
        }

        public static bool WaitFor(Func<bool> condition, double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (condition())
                    return true;
                Thread.Sleep(20);
            }
            return condition();
        }
    }
}
