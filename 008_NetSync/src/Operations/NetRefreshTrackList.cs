/*
 * Asks the web service to refresh the track list for the logged-in session. The completion handler
 * is attached in Initialize and removed in Dispose. A boolean reply decides whether the operation
 * ends successfully or through BadEndAction.
 */
using System;
using NetSync.RENVEVIAService;
using System.ComponentModel;
using System.Xml.Serialization;

namespace NetSync.Operations
{    
    public class NetRefreshTrackList : NetOperationLoged
    {
        public NetRefreshTrackList()
        {
            handler = new UpdateTrackListCompletedEventHandler(ResultProccessing);
        }

        UpdateTrackListCompletedEventHandler handler;

        /// <summary>
        /// No progress for fast operation.
        /// </summary>
        public override bool HotOperation
        {
            get { return true; }
        }

        protected override void SuccessAction(AsyncCompletedEventArgs e)
        {
            try
            {
                UpdateTrackListCompletedEventArgs arg = (UpdateTrackListCompletedEventArgs)e;

                // A false reply ends the operation as failed; any exception while reading the
                // reply marks it failed and is reported.
                if (!arg.Result)
                {
                    attempt = 999;
                    BadEndAction();
                    return;
                }

                base.SuccessAction(e);
            }
            catch (Exception ex)
            {
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                this.errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(ex);
            }
        }

        /// <summary>
        /// Removes the handler before the base disposal, so completions are no longer delivered
        /// once disposed.
        /// </summary>
        public override void Dispose()
        {
            if (service != null)
            {
                service.UpdateTrackListCompleted -= handler;
                service = null;
            }
            base.Dispose();
        }

        protected override void CallWebMethod()
        {
            service.UpdateTrackListAsync(logNumber);
        }

        /// <summary>
        /// Must run before CallWebMethod so that the reply reaches ResultProccessing.
        /// </summary>
        internal override void Initialize(RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.UpdateTrackListCompleted += handler;
        }


        
    }

}
