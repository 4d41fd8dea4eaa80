
/*
 * Starts a geometry reconstruction on the web service with a fixed argument and passes the
 * completion straight to the base success handling.
 */
namespace NetSync.Operations
{
    public class NetTrackReconstruction2: NetOperationLoged
    {
        RENVEVIAService.GeometryReconstructionCompletedEventHandler hander;


        /// <summary>
        /// Adds nothing to the base step; the reply is not inspected.
        /// </summary>
        protected override void SuccessAction(System.ComponentModel.AsyncCompletedEventArgs e)
        {
            base.SuccessAction(e);
        }

        public override bool HotOperation
        {
            get { return true; }
        }

        protected override void CallWebMethod()
        {
            // This is the asynchronous call, so the GeometryReconstructionCompleted handler
            // subscribed in Initialize is raised by it.
            service.GeometryReconstructionAsync("rakovnik");
            
        }

       
        public NetTrackReconstruction2()
        {
            // The handler delegate is created in the constructor so Initialize can subscribe it to
            // the service.
            hander = new RENVEVIAService.GeometryReconstructionCompletedEventHandler(this.ResultProccessing);
        }

        internal override void Initialize(NetSync.RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.GeometryReconstructionCompleted += hander;
        }
    }
}
