/*
 * Downloads a user's record from the service by user name and parses it into a separate User
 * object. The constructor binds the handler, Initialize subscribes it and Dispose removes it.
 * SuccessAction sorts the reply into three outcomes: empty means bad access, the text
 * "deactivated" means a deactivated account, and anything else is parsed with
 * User.LoadUserFromString. On success UserDownloaded holds the parsed user next to the original
 * UserToUpdate, for the caller to merge.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters;
using System.Security.Cryptography;
using System.Xml.Serialization;

using System.Net.Json;
using Data.User;

namespace NetSync.Operations {
    public class NetUserDownloadOperation : NetOperationLoged {

        private User user=null;
        private User tmpUser = null;

        private RENVEVIAService.DownloadUserCompletedEventHandler handler = null;

        private bool badAccess = false;
        private bool deactivated = false;

        /// <summary>
        /// These flags are XmlIgnore, so a serialized operation does not carry them.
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

        /// <summary>
        /// Take user and convert it to
        /// </summary>
        /// <param name="usr"></param>
        public NetUserDownloadOperation(User usr) {
            user = usr;
            handler = new RENVEVIAService.DownloadUserCompletedEventHandler(ResultProccessing);
        }

        /// <summary>
        /// ctor for internal serialization only
        /// do not uset it
        /// </summary>
        public NetUserDownloadOperation()
            : this(null) {
            // Runs after the chained constructor, so the handler already exists while the user
            // stays null.
            if(!NetSynchronization.SerializationActive) {
                throw new ApplicationException("This ctor can use only serializer !!!");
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
                // A null user, as left by the serialization constructor, throws here and is
                // handled by the catch below.
                service.DownloadUserAsync(user.UserName,null,logNumber);
            } catch(Exception e) {
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(e);
            }
        }

        /// <summary>
        /// Return user with updated values
        /// This user has <code>local</code> flag set !!!
        /// </summary>
        [XmlIgnore]
        public User UserToUpdate {
            get {
                return user;
            }
        }

        /// <summary>
        /// Paired with UserToUpdate - This is downloaded user with all updated values till this date - in local mode
        /// Cannot pair with username of user becase username can be NULL I ask from name not login name 
        /// You can merge both users into one (user update)
        /// </summary>
        [XmlIgnore]
        public User UserDownloaded {
            get {
                return tmpUser;
            }
        }

        public override bool HotOperation {
            get {
                return true;
            }
        }

        protected override void SuccessAction(AsyncCompletedEventArgs e) {
            try {
                RENVEVIAService.DownloadUserCompletedEventArgs a = (RENVEVIAService.DownloadUserCompletedEventArgs)e;
                // A null or empty reply sets the bad-access flag before BadEndAction runs, so
                // BadInfoAccess is already true by then.
                if(String.IsNullOrEmpty(a.Result)) {
                    badAccess = true;
                    attempt = 999;
                    BadEndAction();
                    return;
                }
                // Compared with CompareTo, so the match is case-sensitive. errorDescription is set
                // after BadEndAction, so this text replaces whatever BadEndAction leaves there.
                if(a.Result.CompareTo("deactivated") == 0) {
                    deactivated = true;
                    attempt = 999;
                    BadEndAction();
                    errorDescription = Resource.OperationErrorDownloadUserDeactivated;
                    return;
                }
                //is xml
                tmpUser = User.LoadUserFromString(a.Result,false); // flase indicate tha passwords are already hashed
                // A parse that returns null ends badly without setting attempt, unlike the two
                // cases above.
                if(tmpUser == null) {
                    BadEndAction();
                    return;
                }

                base.SuccessAction(e);
            } catch(Exception ex) {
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
