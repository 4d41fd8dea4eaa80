/*
 * Routes errors from the sync module: to the onPASyncError subscriber when one is attached,
 * otherwise as a text block appended to errors.log in the application's base directory. The two
 * one-argument overloads pass null for whichever part they lack. MainForm only stores and returns
 * a form reference kept in a static field.
 */
namespace PASync
{
    using System;
    using System.Windows.Forms;

    public delegate void ErrorInput(string usrMsg, Exception origException);
    public static class Program
    {
        public static event ErrorInput onPASyncError;
        public static System.Windows.Forms.Form MainForm
        {
            get
            {
                return frmMain;
            }
            set
            {
                frmMain = value;
            }
        }

        /// <summary>
        /// When a handler is attached, nothing is written to the log; the handler gets both
        /// arguments unchanged, nulls included.
        /// </summary>
        public static void ProgramError(string usrMsg, Exception origException)
        {
            if (onPASyncError != null)
            {
                onPASyncError(usrMsg, origException);
            }
            else
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("PA SYNC MODULE---------------------");
                sb.AppendLine(string.Format("error time: {0:dd.MM.yyyy HH:mm:ss}", DateTime.Now));
                if (!string.IsNullOrEmpty(usrMsg))
                {
                    sb.AppendLine(string.Format("user message: {0}", usrMsg));
                }
                if (origException != null)
                {
                    sb.AppendLine("original error message");
                    Exception e = origException;
                    // Walks the InnerException chain and writes one "-" line per level, outermost
                    // first, but only the outermost exception's stack trace is written.
                    while (e != null)
                    {
                        sb.AppendLine("-" + e.Message);
                        e = e.InnerException;
                    }
                    sb.AppendLine("stacktrace:");
                    sb.AppendLine(origException.StackTrace);
                }
                // AppendAllText creates the log if it is absent, so each call adds one block after
                // the earlier ones.
                System.IO.File.AppendAllText(System.AppDomain.CurrentDomain.BaseDirectory + "errors.log", sb.ToString());
            }
        }
        public static void ProgramError(string usrMsg)
        {
            ProgramError(usrMsg, null);
        }
        public static void ProgramError(Exception origException)
        {
            ProgramError(null, origException);
        }
        /* fields */
        private static System.Windows.Forms.Form frmMain = null;
    }
}
