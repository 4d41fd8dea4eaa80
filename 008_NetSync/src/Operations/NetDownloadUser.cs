/*
 * Asks the web service for the rider behind an account, given the user name and password hash, and
 * turns the answer into a User. SuccessAction reads a null or empty answer as a wrong login, the
 * literal "deactivated" as a deactivated account, and anything else as the rider's data. The
 * outcome is exposed through BadAccessInfo, IsDeactivated or UserDownloaded. As with the other
 * operations, Initialize subscribes the handler to the service, Dispose detaches it, and
 * CallWebMethod starts the asynchronous call.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Data.User;

namespace NetSync.Operations {
    /// <summary>
    /// Downloads the rider of a web account by its user name and password (hashed as the
    /// program keeps it): the way a rider who has an account is added to this computer.
    /// </summary>
    public class NetDownloadUser : NetOperationLoged {

        private string userName = null;
        private string password = null;
        private User userDownloaded = null;

        private RENVEVIAService.DownloadUserCompletedEventHandler handler = null;

        private bool badAccess = false;
        private bool deactivated = false;

        public NetDownloadUser(string name, string passwordHash) {
            userName = name;
            password = passwordHash;
            handler = new RENVEVIAService.DownloadUserCompletedEventHandler(ResultProccessing);
        }

        /// <summary>
        /// ctor for internal serialization only
        /// do not uset it
        /// </summary>
        public NetDownloadUser()
            : this(null, null) {
            // Called outside serialization, this constructor throws, so code must pass a name and
            // a hash.
            if(!NetSynchronization.SerializationActive) {
                throw new ApplicationException("This ctor can use only serializer !!!");
            }
        }

        /// <summary>
        /// The name or the password is not that of an account.
        /// </summary>
        [XmlIgnore]
        public bool BadAccessInfo {
            get {
                return badAccess;
            }
        }

        [XmlIgnore]
        public bool IsDeactivated {
            get {
                return deactivated;
            }
        }

        [XmlIgnore]
        public string UserName {
            get {
                return userName;
            }
        }

        /// <summary>
        /// The rider downloaded; its passwords are already hashed.
        /// </summary>
        [XmlIgnore]
        public User UserDownloaded {
            get {
                return userDownloaded;
            }
        }

        public override bool HotOperation {
            get {
                return true;
            }
        }

        internal override void Initialize(RENVEVIAService.RENVEVIAService s) {
            base.Initialize(s);
            service.DownloadUserCompleted += handler;
        }

        public override void Dispose() {
            base.Dispose();
            if(service != null) {
                service.DownloadUserCompleted -= handler;
                service = null;
            }
        }

        protected override void CallWebMethod() {
            try {
                // logNumber comes from the NetOperationLoged base and is sent along with the
                // credentials.
                service.DownloadUserAsync(userName, password, logNumber);
            } catch(Exception e) {
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(e);
            }
        }

        protected override void SuccessAction(AsyncCompletedEventArgs e) {
            try {
                RENVEVIAService.DownloadUserCompletedEventArgs a = (RENVEVIAService.DownloadUserCompletedEventArgs)e;
                // The checks run in order: no answer, then the deactivated marker, then parsing.
                // Each failure sets its own flag or message, ends the operation and returns.
                if(String.IsNullOrEmpty(a.Result)) {
                    badAccess = true;
                    attempt = 999;
                    BadEndAction();
                    errorDescription = Resource.OperationErrorDownloadUserGIDSNotExist;
                    return;
                }
                // CompareTo compares with the current culture and is case-sensitive, so only this
                // exact lower-case word marks a deactivated account.
                if(a.Result.CompareTo("deactivated") == 0) {
                    deactivated = true;
                    attempt = 999;
                    BadEndAction();
                    errorDescription = Resource.OperationErrorDownloadUserDeactivated;
                    return;
                }
                userDownloaded = User.LoadUserFromString(a.Result, false); // passwords are already hashed
                // A null from LoadUserFromString counts as unreadable data and gets its own error
                // message.
                if(userDownloaded == null) {
                    attempt = 999;
                    BadEndAction();
                    errorDescription = Resource.OperationErrorDownloadUseParseError;
                    return;
                }
                base.SuccessAction(e);
            } catch(Exception ex) {
                // Failures thrown here leave BadAccessInfo and IsDeactivated false, so callers can
                // still tell a wrong login or a deactivated account apart from other errors.
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(ex);
            }
        }
    }
}
