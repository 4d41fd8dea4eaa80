/*
 * Asks the service to stop uploading a track identified by its GID, and records the numeric reply
 * as a NetTerminateTrackUploadResultType. Both constructors bind the handler, Initialize
 * subscribes it, and it runs on completion. A negative reply ends the operation through
 * BadEndAction instead of the success path.
 */
using System;
using System.ComponentModel;

using Data.Track;

using NetSync.RENVEVIAService;

namespace NetSync.Operations {
    public class NetTerminateTrackUpload : NetOperationLoged {
        public NetTerminateTrackUpload(Track t) {
            track = t;
            //init handler
            handler = new StopUploadingCompletedEventHandler(ResultProccessing);
        }

        /// <summary>
        /// ctor for serialization only
        /// dont use it !!
        /// </summary>
        public NetTerminateTrackUpload() {
            handler = new StopUploadingCompletedEventHandler(ResultProccessing);
        }

        internal override void Initialize(RENVEVIAService.RENVEVIAService s) {
            base.Initialize(s);
            service.StopUploadingCompleted += handler;
        }

        protected override void CallWebMethod() {
            // Exceptions while starting the call, such as from a null track, are caught and end
            // the operation with the general error text.
            try {
                service.StopUploadingAsync(track.GID,logNumber);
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
                RENVEVIAService.StopUploadingCompletedEventArgs a = (RENVEVIAService.StopUploadingCompletedEventArgs)e;
                // The reply is cast to the enum before the sign check, so Result holds the mapped
                // value even for a negative reply. Until a reply arrives, Result is
                // ERROR_COMMUNICATION.
                result = (NetTerminateTrackUploadResultType)a.Result;
                if(a.Result < 0) {
                    //bad result run bad action
                    //(mostly track is not on server)
                    attempt = 999;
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


        public Track Track {
            get {
                return track;
            }
        }

        public NetTerminateTrackUploadResultType Result {
            get {
                return result;
            }
        }

        #region INetOperation kostra metody

        // ------ Using
        public override bool HotOperation {
            // Because this is true, ClearHotOperations may remove the operation while it is idle.
            get {
                return true;
            }
        }


        RENVEVIAService.StopUploadingCompletedEventHandler handler = null;
        Track track = null;
        NetTerminateTrackUploadResultType result = NetTerminateTrackUploadResultType.ERROR_COMMUNICATION;
        #endregion
    }
}
