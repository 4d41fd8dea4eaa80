/*
 * Sends a local UsersUpdateList to the service as an XML string and applies the list the server
 * returns. CallWebMethod serializes and uploads the list, and SuccessAction parses the reply into
 * listRecieved. CallFinish, which the manager runs for finished operations, merges that reply into
 * the original list with Update. When there is no reply list, it recertifies the current
 * synchronization and calls Update(null).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Data;
using System.Net.Json;
using System.Xml.Serialization;
using Data.User;

namespace NetSync.Operations {
    public class NetUsersListUpdate : NetOperationLoged {
        public NetUsersListUpdate(UsersUpdateList lst) {
            // The serialization constructor passes null, so this check lets null through only
            // while SerializationActive is true; that constructor then repeats the same test.
            if(lst == null && !NetSynchronization.SerializationActive) {
                throw new ApplicationException("List cannot be null !!!");
            }
            this.list = lst;
            //init handler
            handler = new RENVEVIAService.UsersListUpdateCompletedEventHandler(ResultProccessing);
        }

        /// <summary>
        /// Ctor for internal serialization only
        /// </summary>
        public NetUsersListUpdate()
            : this(null) {
            if(!NetSynchronization.SerializationActive) {
                throw new ApplicationException("This ctor can use only serializer !!!");
            }
        }

        protected override void CallWebMethod() {
            try {
                string xml = this.list.SaveToString();
                // An empty serialization stops the operation and reports an error instead of
                // sending an empty request.
                if(String.IsNullOrEmpty(xml)) {
                    Stop();
                    Program.ProgramError(new ApplicationException("Net UsersListUpdate- bad data from updateUsersList",null));
                    return;
                }
                service.UsersListUpdateAsync(logNumber,xml);
            } catch(Exception e) {
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(e);
            }
        }


        internal override void CallFinish() {
            try {

                // A failed parse in SuccessAction also leaves listRecieved null, so it too takes
                // the recertify branch.
                if(this.listRecieved != null) {
                    list.Update(listRecieved);
                } else { // listReceived can be null when a user has no changes
                    //update last update time --> information that synchro was successful
                    NetSynchronization.CurrentSynchronization.Recertificate();
                    list.Update(null);
                }
            } catch(Exception ex) {
                Program.ProgramError(ex);
            }
            // base.CallFinish runs even when the update throws; the exception is only reported.
            base.CallFinish();
        }

        protected override void SuccessAction(AsyncCompletedEventArgs e) {
            RENVEVIAService.UsersListUpdateCompletedEventArgs a = (RENVEVIAService.UsersListUpdateCompletedEventArgs)e;
            try {
                //reply is string of serialized list
                listRecieved = UsersUpdateList.LoadFromString(a.Result);
            } catch(Exception ex) {
                Program.ProgramError(ex);
                listRecieved = null;
            }
            // base.SuccessAction is called even if parsing failed, so the operation still
            // completes through the success path.
            base.SuccessAction(e);
        }

        internal override void Initialize(RENVEVIAService.RENVEVIAService s) {
            base.Initialize(s);
            service.UsersListUpdateCompleted += handler;
        }

        public override void Dispose() {
            base.Dispose();
            if(service != null) {
                service.UsersListUpdateCompleted -= handler;
                service = null;
            }
        }

        // ------ Using
        public override bool HotOperation {
            get {
                return true;
            }
        }

        protected UsersUpdateList list = null;
        private UsersUpdateList listRecieved = null;
        private RENVEVIAService.UsersListUpdateCompletedEventHandler handler = null;

    }
}
