using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NetSync;
using SelraNia.Tests.NetSync;
using SelraNia.UI;

namespace SelraNia.Tests.UIMain
{
    /// <summary>
    /// A main window over the program's parts (SelraNia.Program's static fields) as each test sets
    /// them, and the small steps the main window's tests share.
    /// </summary>
    static class MainWindowHost
    {
        static readonly Type program = typeof(frmMain).Assembly.GetType("SelraNia.Program", true);

        /// <summary>
        /// Sets the program's parts to these (mainForm, if named, to the window once made), shows a
        /// main window and runs the body, then puts the parts back and ends the parts' NetSync.
        /// beforeWindow runs once the parts are set, beforeShow once the window is made.
        /// </summary>
        public static void Run(Dictionary<string, object> parts, Action<frmMain> body, Action<frmMain> beforeShow = null, Action beforeWindow = null)
        {
            Dictionary<string, object> old = parts.Keys.ToDictionary(k => k, k => ProgramField(k).GetValue(null));
            foreach (KeyValuePair<string, object> p in parts)
                ProgramField(p.Key).SetValue(null, p.Value);
            try
            {
                if (beforeWindow != null)
                    beforeWindow();
                using (frmMain main = new frmMain())
                {
                    if (parts.ContainsKey("mainForm"))
                        ProgramField("mainForm").SetValue(null, main);
                    if (beforeShow != null)
                        beforeShow(main);
                    main.Show();
                    try
                    {
                        body(main);
                    }
                    finally
                    {
                        // The one map of the program outlives the window that shows it.
                        GoogleEarth.UI.GooglePlug.MainInstance.SetParentControl(null);
                    }
                }
            }
            finally
            {
                foreach (KeyValuePair<string, object> p in old)
                    ProgramField(p.Key).SetValue(null, p.Value);
                ((NetSynchronization)parts["netSync"]).Dispose();
            }
        }

        static FieldInfo ProgramField(string name)
        {
            return program.GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
        }

        /// <summary>
        /// The program's countries. An earlier test's window may still be writing the server's list
        /// into the shared data folder (its answer comes after that test has ended): a list caught
        /// half written is left out.
        /// </summary>
        public static SelraNia.UI.CountryList.CountryManager Countries()
        {
            try
            {
                return new SelraNia.UI.CountryList.CountryManager();
            }
            catch (InvalidOperationException)
            {
                System.IO.File.Delete(global::Data.Utils.GetDataPath() + "apiCountries.xml");
                return new SelraNia.UI.CountryList.CountryManager();
            }
        }

        /// <summary>The program's part of this name.</summary>
        public static T Part<T>(string name)
        {
            return (T)ProgramField(name).GetValue(null);
        }

        /// <summary>The object's own (non-public) field of this name.</summary>
        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        public static IEnumerable<T> Find<T>(Control c) where T : Control
        {
            foreach (Control child in c.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T t in Find<T>(child))
                    yield return t;
            }
        }

        public static void Press(Control c, string text)
        {
            Find<Button>(c).First(b => b.Text == text).PerformClick();
        }

        /// <summary>Pumps messages until done() holds, at most the seconds given.</summary>
        public static bool Pump(Func<bool> done, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return done();
        }

        /// <summary>
        /// The scheduler's work behind the certification gate (SyncServerFixture.RunBehindGate),
        /// one job at a time, with the window's messages pumped: the replies of the web service
        /// come back on the window's thread. NetSync's own timer is stopped, as the gate would.
        /// </summary>
        public static bool RunPumping(NetSynchronization sync, Func<bool> done)
        {
            Field<Timer>(sync, "timer").Stop();
            return Pump(() =>
            {
                int steps = 0;
                SyncServerFixture.RunBehindGate(sync.Operations, () => steps++ > 0 || done());
                return done();
            });
        }
    }
}
