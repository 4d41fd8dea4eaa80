using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Video
{
    /// <summary>
    /// The video part's shared state: the program's main window (for Invoke) and its error
    /// reporting.
    /// </summary>
    public static class Program
    {
        public static Form MainForm { get; set; }

        /// <summary>
        /// Raised on an error of the video part. Without a subscriber the error is appended to
        /// errors.log in the application folder.
        /// </summary>
        public static event ErrorInput OnVideoError;

        public static void ProgramError(string usrMsg, Exception origException)
        {
            if (OnVideoError != null)
                OnVideoError(usrMsg, origException);
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("VIDEO MODULE---------------------");
                sb.AppendLine(string.Format("error time: {0:dd:MM:yyyy HH:mm:ss}", DateTime.Now));
                if (!string.IsNullOrEmpty(usrMsg))
                    sb.AppendLine(string.Format("user message: {0}", usrMsg));

                if (origException != null)
                {
                    sb.AppendLine("original error message");

                    for (Exception e = origException; e != null; e = e.InnerException)
                        sb.AppendLine("-" + e.Message);

                    sb.AppendLine("stacktrace:");
                    sb.AppendLine(origException.StackTrace);
                }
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
    }
}
