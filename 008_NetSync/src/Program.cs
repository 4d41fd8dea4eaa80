/*
 * Holds shared static state for the sync library: the service endpoints, the program culture, the
 * user and error managers, and the main form. It also offers one error channel: the ProgramError
 * overloads all route to the two-argument overload. That overload raises onProgramError, so errors
 * are only seen if the host subscribes. The host sets the managers and the main form; they start
 * null.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using Data.NetTraining;

namespace NetSync
{
    public static class Program
    {
        #region Constants

        /// <summary>
        /// Endpoints from the settings (NetSyncSettings, by default the sync server on this
        /// machine); the setters below let the host program replace them before any operation
        /// starts.
        /// </summary>
        private static string wEB_SERVICE_URL = NetSyncSettings.Default.WebServiceUrl;
        private static string nET_FILEURL = NetSyncSettings.Default.TracksFileUrl;
        private static string api_url = NetSyncSettings.Default.ApiUrl;
        #endregion

        public static string API_URL
        {
            get { return Program.api_url; }
            set { Program.api_url = value; }
        }
        public static string WEB_SERVICE_URL
        {
            get { return Program.wEB_SERVICE_URL; }
            set { Program.wEB_SERVICE_URL = value; }
        }
        public static string NET_TRACKSFILEURL
        {
            get { return Program.nET_FILEURL; }
            set { Program.nET_FILEURL = value; }
        }
        /// <summary>
        /// Neutral English culture until the host assigns another.
        /// </summary>
        private static CultureInfo appCulture = CultureInfo.GetCultureInfo("en");
        public static Data.User.UsersManager Users
        {
            get { return Program.usrsManager; }
            set { Program.usrsManager = value; }
        }
        public static Data.Error.ProgramErrorManager ErrorManager
        {
            get { return Program.errManager; }
            set { Program.errManager = value; }
        }

        private static Data.Error.ProgramErrorManager errManager = null;
        private static Data.User.UsersManager usrsManager = null;

        /// <summary>
        /// Event, code can subscribe, and handle error notification.
        /// </summary>
        public static event ErrorInput onProgramError;

        /// <summary>
        /// Local culture for program.
        /// </summary>
        public static CultureInfo ProgramCulture
        {
            get { return appCulture; }
            set { appCulture = value; }
        }
        

        private static Form frmMain = null;
        /// <summary>
        /// Used to marshal work onto the UI thread, such as merging a downloaded track list; while
        /// it is null that merge does not happen.
        /// </summary>
        public static Form MainForm
        {
            get { return Program.frmMain; }
            set { Program.frmMain = value; }
        }
        /// <summary>
        /// With no subscriber the error is dropped. Through the one-argument overloads either the
        /// message or the exception is null.
        /// </summary>
        public static void ProgramError(string usrMsg, Exception origException)
        {
            if (onProgramError != null)
                onProgramError(usrMsg, origException);

        }
        public static void ProgramError(string usrMsg)
        {
            Program.ProgramError(usrMsg, null);
        }
        public static void ProgramError(Exception origException)
        {
            Program.ProgramError(null, origException);
        }

        #region Device identification
        /// <summary>
        /// Returns PCIdentificator.CurrentID on every read; this class stores no identifier of its
        /// own.
        /// </summary>
        public static Data.PCIdentificator ID
        {
            get
            {
                return Data.PCIdentificator.CurrentID;
            }
        }
        #endregion
    }
}
