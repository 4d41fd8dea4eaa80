/*
 * Starts the service's track reconstruction call, which takes only the log number, and completes
 * exactly as the base class does. The constructor creates the handler and Initialize subscribes it
 * to TracksReconstructionCompleted. HotOperation is true, so the manager may clear the operation
 * while it is idle.
 */
using System.ComponentModel;

namespace NetSync.Operations {
    public class NetTracksReconstruction : NetOperationLoged {
        public NetTracksReconstruction() {
            hander = new RENVEVIAService.TracksReconstructionCompletedEventHandler(ResultProccessing);
        }

        protected override void SuccessAction(System.ComponentModel.AsyncCompletedEventArgs e) {
            base.SuccessAction(e);
        }


        public override bool HotOperation {
            get {
                return true;
            }
        }

        protected override void CallWebMethod() {
            service.TracksReconstructionAsync(logNumber);
        }

        #region INetOperation kostra metody
        RENVEVIAService.TracksReconstructionCompletedEventHandler hander;

        /// <summary>
        /// adding event to RENVEVIAService
        /// </summary>
        internal override void Initialize(RENVEVIAService.RENVEVIAService s) {
            base.Initialize(s);
            service.TracksReconstructionCompleted += hander;
        }
        #endregion
    }
}
