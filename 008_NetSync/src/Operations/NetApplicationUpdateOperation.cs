/*
 * Fetches one segment of an application update from the web service as a queued net operation. The
 * constructor binds the completion handler to the base's ResultProccessing. Initialize subscribes
 * that handler to the service's GetUpdateSegmentCompleted event and Dispose detaches it, so
 * Initialize must run before CallWebMethod starts the asynchronous call. SuccessAction either
 * keeps the returned bytes in Result or ends the operation as failed.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace NetSync.Operations
{
    /// <summary>
    /// Downloads one 512 KiB segment of an application update; NetApplicationUpdater writes it
    /// at SegmentNumber * 512 KiB of the install file.
    /// </summary>
    public class NetApplicationUpdateOperation : NetOperation
    {
        private RENVEVIAService.GetUpdateSegmentCompletedEventHandler handler;
        private int updateID;
        private int segmentNumber;
        /// <summary>
        /// Segment bytes stay in memory only; Result is XmlIgnore, so a serialized operation keeps
        /// just UpdateID and SegmentNumber.
        /// </summary>
        private byte[] result = null;

        public NetApplicationUpdateOperation(int updateID, int segment)
        {
            this.updateID = updateID;
            this.segmentNumber = segment;
            handler = new RENVEVIAService.GetUpdateSegmentCompletedEventHandler(ResultProccessing);
        }

        //Constructor for XMLSerialization of NetOperation (not for using in code)
        public NetApplicationUpdateOperation()
            : this(-1, 0)
        {
        }

        [XmlElement]
        public int UpdateID
        {
            get { return updateID; }
            set { updateID = value; }
        }

        /// <summary>
        /// For example, segment 3 lands at 3 * 512 KiB = 1,572,864 bytes in the install file.
        /// </summary>
        [XmlElement]
        public int SegmentNumber
        {
            get { return segmentNumber; }
            set { segmentNumber = value; }
        }

        [XmlIgnore]
        public byte[] Result
        {
            get { return result; }
        }

        internal override void Initialize(RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.GetUpdateSegmentCompleted += handler;
        }

        public override void Dispose()
        {
            base.Dispose();
            // The null check lets Dispose run when no service was ever set, and again after the
            // service has been cleared.
            if (service != null)
            {
                service.GetUpdateSegmentCompleted -= handler;
                service = null;
            }
        }

        protected override void CallWebMethod()
        {
            try
            {
                service.GetUpdateSegmentAsync(updateID, segmentNumber);
            }
            catch (Exception e)
            {
                // A call that cannot even start is final: attempt goes to 999, the value every
                // operation here sets before giving up, and the state flags are set straight to
                // failed.
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(e);
            }
        }

        protected override void SuccessAction(AsyncCompletedEventArgs e)
        {
            try
            {
                RENVEVIAService.GetUpdateSegmentCompletedEventArgs a = (RENVEVIAService.GetUpdateSegmentCompletedEventArgs)e;
                // An empty segment means the service has no such update.
                if (a.Result == null || a.Result.Length == 0)
                {
                    attempt = 999;
                    BadEndAction();
                    return;
                }
                // Result is set before base.SuccessAction, so it is already in place when the base
                // completes the operation.
                result = a.Result;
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
