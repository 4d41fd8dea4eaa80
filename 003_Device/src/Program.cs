/*
 * Keeps a static reference to the application's main form and reports errors from one place.
 * ProgramError sends each error to onProgramError subscribers when any exist; otherwise it appends
 * a timestamped text block to errors.log in the application's base directory.
 */
using System;
using System.Windows.Forms;

namespace Device
{
    public static class Program
    {

        #region Fields

        private static System.Windows.Forms.Form mainForm = null;

        #endregion

        #region Events

        /// <summary>
        /// Once any handler is attached, errors go only to the handlers and nothing is written to
        /// the log file.
        /// </summary>
        public static event ErrorInput onProgramError;

        #endregion

        #region Properties

        public static System.Windows.Forms.Form MainForm
        {
            get { return Program.mainForm; }
            set { Program.mainForm = value; }
        }


        #endregion

        #region Methods

        #region Exceptions Handling

        internal static void ProgramError(string usrMsg, Exception origException)
        {
            if (onProgramError != null)
            {
                onProgramError(usrMsg, origException);
            }
            else
            {
                System.Text.StringBuilder strBuild = new System.Text.StringBuilder();
                strBuild.AppendLine("DEVICE MODULE---------------------");
                strBuild.AppendLine(string.Format("error time: {0:dd:MM:yyyy HH:mm:ss}", DateTime.Now));
                if (!string.IsNullOrEmpty(usrMsg))
                {
                    strBuild.AppendLine(string.Format("user message: {0}", usrMsg));
                }
                if (origException != null)
                {
                    strBuild.AppendLine("original error message");
                    Exception exept = origException;
                    // Walks the InnerException chain so each nested message gets its own "-" line,
                    // outermost first; the stack trace below belongs to the outer exception only.
                    while (exept != null)
                    {
                        strBuild.AppendLine("-" + exept.Message);
                        exept = exept.InnerException;
                    }
                    strBuild.AppendLine("stacktrace:");
                    strBuild.AppendLine(origException.StackTrace);
                }
                // Appends rather than overwrites, so entries pile up across errors; an IO failure
                // here throws out of ProgramError itself.
                System.IO.File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "errors.log", strBuild.ToString());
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

        #endregion

        #endregion

    }
}
