/*
 * Uploads a user's data to the web service and records the server's change time locally. The
 * serialized user and the log number are sent. When the reply is a plausible date, SuccessAction
 * copies it into the user's LastChange and saves the user, so the local and server change times
 * match.
 */
using System;
using System.Xml.Serialization;
using Data.User;

namespace NetSync.Operations
{
    public class NetUserUploadOperation : NetOperationLoged
    {
        User userToUpload;
        RENVEVIAService.UploadUserSyncCompletedEventHandler hander;

        [XmlIgnore]
        public User User
        {
            get
            {
                return userToUpload;
            }
        }

        public NetUserUploadOperation(User usr)
        {
            userToUpload = usr;
            hander = new RENVEVIAService.UploadUserSyncCompletedEventHandler(this.ResultProccessing);
        }

        public NetUserUploadOperation()
            : this(null)
        {
            if (!NetSynchronization.SerializationActive) throw new Exception("This ctor is only for serializer !!");
        }

        internal override void Initialize(NetSync.RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.UploadUserSyncCompleted += hander;
        }

        public override void Dispose()
        {
            base.Dispose ();
            if (service != null)
            {
                service.UploadUserSyncCompleted -= hander;
                service = null;   
            }
        }
        public override bool HotOperation
        {
            get { return true; }
        }
        protected override void CallWebMethod()
        {
            try
            {
                // A null user makes SaveToString throw; the catch ends the operation with the
                // general error and reports it.
                service.UploadUserSyncAsync(userToUpload.SaveToString(), logNumber);
            }
            catch (Exception e)
            {
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(e);
            }
        }

        protected override void SuccessAction(System.ComponentModel.AsyncCompletedEventArgs e)
        {
            try
            {
                RENVEVIAService.UploadUserSyncCompletedEventArgs el =
                (RENVEVIAService.UploadUserSyncCompletedEventArgs)e;

                // Any date before 1 January 1900, such as DateTime.MinValue, counts as a rejected
                // upload. errorDescription is set after BadEndAction, so the upload-specific
                // message is the one left in place.
                if (el.Result < new DateTime(1900, 1, 1))
                {
                    BadEndAction();
                    errorDescription = Resource.OperationErrorUploadUser;
                    return;
                }

                // The server's timestamp replaces the local one and is saved before the base
                // success step.
                userToUpload.LastChange = el.Result;
                userToUpload.Save();

                base.SuccessAction(e);
            }
            catch (Exception ex)
            {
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
