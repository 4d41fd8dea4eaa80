/*
 * Requests licence deactivation for the session identified by logNumber and treats a false reply
 * as a failed end. The completed handler is attached in Initialize and detached in Dispose before
 * the base cleanup runs.
 */
using System;

namespace NetSync.Operations
{
    public class NetLicenceDeactivation : NetOperationLoged
    {
        RENVEVIAService.DeactivateLicenceCompletedEventHandler handler;

        public override bool HotOperation
        {
            get { return true; }
        }


        public NetLicenceDeactivation()
        {
            handler = new RENVEVIAService.DeactivateLicenceCompletedEventHandler(this.ResultProccessing);
        }
        protected override void SuccessAction(System.ComponentModel.AsyncCompletedEventArgs e)
        {
            try
            {
                RENVEVIAService.DeactivateLicenceCompletedEventArgs el =
                (RENVEVIAService.DeactivateLicenceCompletedEventArgs)e;
                // A false result stops here with attempt at 999 and BadEndAction, so
                // base.SuccessAction runs only for true.
                if (!el.Result)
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
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(ex);
            }
        }

        public override void Dispose()
        {
            if (service != null)
            {
                service.DeactivateLicenceCompleted -= handler;
                service = null;
            }
            base.Dispose();
        }

        protected override void CallWebMethod()
        {
            // This call has no try block, so an exception from starting the request reaches the
            // caller instead of setting the error state.
            service.DeactivateLicenceAsync(logNumber);
        }

        internal override void Initialize(NetSync.RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.DeactivateLicenceCompleted += handler;
        }
    }
}
