/*
 * Fetches the record list of one track from the web service and merges it into the track's
 * RecordsList. The completion handler is created once in the constructor, attached in Initialize
 * and detached in Dispose, and the detach needs that same delegate instance. As a hot operation,
 * the scheduler starts it ahead of ordinary operations once certification has succeeded.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Data;
using Data.Track;
using Data.User;

namespace NetSync.Operations
{
    public class NetGetTrackResultsOperation : NetOperationLoged
    {
        private Track track;
        private RENVEVIAService.GetTrackRecordListCompletedEventHandler handler;

        public NetGetTrackResultsOperation() : this(null)
        {
        }

        public NetGetTrackResultsOperation(Track t) : base()
        {
            this.track = t;
            handler = new NetSync.RENVEVIAService.GetTrackRecordListCompletedEventHandler(ResultProccessing);
        }

        public override bool HotOperation
        {
            get
            {
                return true;
            }
        }

        public override void Dispose()
        {
            if (service != null)
                this.service.GetTrackRecordListCompleted -= handler;
            base.Dispose();
        }

        protected override void SuccessAction(AsyncCompletedEventArgs e)
        {
            // The generated argument type is reached through object because the base method
            // receives it as AsyncCompletedEventArgs.
            NetSync.RENVEVIAService.GetTrackRecordListCompletedEventArgs ea =
            (NetSync.RENVEVIAService.GetTrackRecordListCompletedEventArgs)(object)e;
            // An empty reply is treated as a failure and ends the operation with an error without
            // reaching the base success path.
            if (String.IsNullOrEmpty(ea.Result))
            {
                this.attempt = 999;
                this.errorDescription = Resource.OpereationTrackResultsListError;
                this.BadEndAction();
                return;
            }
            try
            {
                Data.Track.TrackRecordList trl = TrackRecordList.LoadFromString(ea.Result);
                // When called from another thread, the merge runs on the main form's thread;
                // UpdateList matches EventHandler, so the list travels as the sender argument.
                if ((Program.MainForm != null) && (Program.MainForm.InvokeRequired))
                    Program.MainForm.Invoke(new EventHandler(this.UpdateList), new object[] { trl, null });
                else track.RecordsList.Update(trl);
            }
            catch (Exception exc)
            {
                Program.ProgramError(exc);
                this.attempt = 999;
                this.errorDescription = Resource.OpereationTrackResultsListSerializeError;
                this.BadEndAction();
                return;
            }
            base.SuccessAction(e);
        }

        private void UpdateList(object list, EventArgs e)
        {
            this.track.RecordsList.Update((TrackRecordList)list);
        }

        protected override void CallWebMethod()
        {
            try
            {
                // Exceptions thrown while starting the asynchronous call end the operation at once
                // with a general error, and the exception is reported to the program.
                this.service.GetTrackRecordListAsync(this.track.GID, this.track.GetGeometryHash(), this.logNumber);
            }
            catch (Exception exc)
            {
                this.attempt = 999;
                this.error = true;
                this.finish = true;
                this.running = false;
                this.errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(exc);
            }
        }

        internal override void Initialize(NetSync.RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.GetTrackRecordListCompleted += handler;
        }

    }
}
