/*
 * Holds process-wide settings for the module: a settable web-service address string and central
 * error reporting. ProgramError hands errors to onProgramError subscribers. When no handler is
 * attached, it appends a text block to errors.log in the application base directory.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace GoogleEarth
{
    public static class Program
    {


        /// <summary>
        /// Backed by a static field with a fixed default; any code can replace it.
        /// </summary>
        public static string AADR_WEBSERVICE
        {
            get { return aADR_WEBSERVICE; }
            set { aADR_WEBSERVICE = value; }
        }
        /// <summary>
        /// Metoda je volana pri chybe
        /// </summary>
        public static event ErrorInput onProgramError;
        /// <summary>
        /// When a handler is attached, it gets the message and exception and nothing is written to
        /// the log. Either argument may be null; a null or empty message and a null exception are
        /// simply left out of the log entry.
        /// </summary>
        public static void ProgramError(string usrMsg, Exception origException)
        {

            if (onProgramError != null)
                onProgramError(usrMsg, origException);
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("GE MODULE---------------------");
                sb.AppendLine(string.Format("error time: {0:dd:MM:yyyy HH:mm:ss}", DateTime.Now));
                if (!string.IsNullOrEmpty(usrMsg))
                    sb.AppendLine(string.Format("user message: {0}", usrMsg));

                if (origException != null)
                {
                    sb.AppendLine("original error message");

                    // Logs the message of the outer exception and of each inner exception, one per
                    // line, while the stack trace comes only from the outermost exception.
                    for (Exception e = origException; e != null; e = e.InnerException)
                        sb.AppendLine("-" + e.Message);

                    sb.AppendLine("stacktrace:");
                    sb.AppendLine(origException.StackTrace);
                }
                // Appends rather than overwrites, so entries from earlier errors are kept.
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "errors.log", sb.ToString());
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

        private static string aADR_WEBSERVICE = "http://ws2.service.example";

    }
}
