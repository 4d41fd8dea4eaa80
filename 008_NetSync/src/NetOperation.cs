/*
 * Runs one queued web service call on its own worker thread and tracks its state, retries and
 * results for the sync queue. Initialize attaches the shared service, then Start opens a thread
 * that runs the overridden CallWebMethod, which only issues the asynchronous request. A subclass
 * routes the service's completion event into ResultProccessing, which picks SuccessAction or
 * BadEndAction. BadEndAction retries on a fresh thread until five attempts have failed. The
 * running, finish and error flags are shared by all of these and by Stop and ManualStop, and the
 * XmlInclude list lets one XML serializer persist every listed operation type through this base.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace NetSync
{
    /// <summary>
    /// Network operation
    /// </summary>
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetDeactivateRide))]
   [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetTracksReconstruction))]
   [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetUploadRecordOperation))]
   [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetApplicationUpdateOperation))]
   [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetLicenceDeactivation))]
   [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetTerminateTrackUpload))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetGetProfileRidesList))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetConnectToRide))]
   [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetCreateNetRide))]
   [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetRefreshRideData))]
   [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetDisconnectFromRide))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetCertification))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetLicenceExtensionInfoOperation))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetDownloadRecord))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetUsersListUpdate))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetSetTrackData))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetSetTrackFilePart))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetOperationLoged))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetUsersFindOperation))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetDownloadUser))]
   [global::System.Xml.Serialization.XmlInclude(typeof(global::NetSync.Operations.NetUserUploadOperation))]
    [global::System.Xml.Serialization.XmlInclude(typeof(global::NetSync.Operations.NetUserDownloadOperation))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetRefreshTrackList))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetTracksListUpdate))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetGetTrackResultsOperation))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetGetTrackData))]
    [global::System.Xml.Serialization.XmlInclude(typeof(Operations.NetGetTrackFilePart))]
    public abstract class NetOperation : IDisposable
    {


        /// <summary>
        /// Begin time of operation
        /// </summary>
        protected DateTime strtTime = DateTime.MinValue;
        /// <summary>
        /// Attempts fo operation
        /// </summary>
        protected int attempt = 0;
        /// <summary>
        /// Error flag
        /// </summary>
        protected bool error = false;
        /// <summary>
        /// Finishing flag
        /// </summary>
        protected bool finish = false;
        /// <summary>
        /// Status flag running
        /// </summary>
        protected bool running = false;
        /// <summary>
        /// Operation paused
        /// </summary>
        protected bool paused = false;
        /// <summary>
        /// Source web sevrice
        /// </summary>
        protected NetSync.RENVEVIAService.RENVEVIAService service = null;
        /// <summary>
        /// Error operation description
        /// </summary>
        protected string errorDescription = null;
        /// <summary>
        /// Create time
        /// </summary>
        protected DateTime createTime = DateTime.Now;
        /// <summary>
        /// Sequence Number
        /// </summary>
        protected int sequnceNumber = 0;
        /// <summary>
        /// Comunications thread
        /// </summary>
        Thread thCall = null;


        /// <summary>
        /// Gets position in sending sequence
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public virtual int SequencePosition
        {
            get
            {
                // Plain read of the field; nothing in this class changes it from zero, so ordering
                // by it depends on derived types.
                return sequnceNumber;
            }
        }

        /// <summary>
        /// Gets flag if is hot operation
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public virtual bool HotOperation
        {
            get
            {
                // Base operations are not hot; the sorter places hot operations ahead of others
                // with the same finished state.
                return false;
            }
        }



        /// <summary>
        /// Gets or sets paused status
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public bool Puased
        {
            // Changes are refused while the operation runs or after it finished, and setting the
            // current value again raises no event, so listeners only hear real transitions.
            set
            {
                // Do not save if is finished or running or hasn't chanch
                if (finish || running || paused == value)
                    return;
                paused = value;
                // The event is raised synchronously on the caller's thread, after the new value is
                // stored.
                if (PausedStatusChange != null)
                    PausedStatusChange(this);
            }
            get
            {
                return paused;
            }
        }

        /// <summary>
        /// Gets or sets operation create time
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public DateTime CreateTime
        {
            set
            {
                // Written by the serializer so a restored operation keeps its original creation
                // time, which the sorter uses as the last tie-breaker.
                createTime = value;
            }
            get
            {
                return createTime;
            }
        }



        /// <summary>
        /// Gets or Sets operation attempts
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public int Attemp
        {
            get
            {
                return attempt;
            }
            set
            {
                // Only the deserializer may restore the count; any other caller gets an exception.
                // Start resets the count to zero anyway, so a restored value matters mainly for
                // queue ordering before the restart.
                if (!NetSync.NetSynchronization.SerializationActive)
                    throw new Exception("This property can set only serializer !!!");
                attempt = value;
            }
        }

        /// <summary>
        /// Gets error flag
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsError
        {
            get
            {
                return error;
            }
        }

        /// <summary>
        /// Gets description occuring error
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ErrorDescription
        {
            get
            {
                return errorDescription;
            }
        }

        /// <summary>
        /// Getse is running
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsRunning
        {
            get
            {
                return running;
            }
        }
        /// <summary>
        /// Gets is finished operation
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public bool IsFinished
        {
            get
            {
                return finish;
            }
            set
            {
                // Same guard as Attemp: a finished flag can be restored from a saved queue but not
                // set by ordinary code.
                if (!NetSync.NetSynchronization.SerializationActive)
                    throw new Exception("This property can set only serializer !!!");
                finish = value;
            }
        }
        /// <summary>
        /// Gets operation running time
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public TimeSpan RunningTime
        {
            get
            {
                // Calculate running time
                TimeSpan t= DateTime.Now.Subtract(strtTime);
               
                // Test time setup
                if (t.TotalSeconds<0)
                {
                    // A negative span means the clock now reads earlier than the recorded start;
                    // the start is moved to now and zero is returned, so later reads count from
                    // this point.
                    strtTime = DateTime.Now;
                    t = TimeSpan.Zero;
                }
                return t;
            }
        }


        

        /// <summary>
        /// Raises when operation changes status
        /// </summary>
        public event NetOperationAction PausedStatusChange = null;




        #region Internal methods

        /// <summary>
        /// Starts call thread
        /// </summary>
        internal virtual void Start()
        {
            
            // If alsready runing, do not start once more
            if (running || finish)
                return;
            // Set atributes
            attempt = 0;
            // Set before the thread starts so a second Start call returns early instead of opening
            // a parallel call.
            running = true;
            // Spuštění potřebných událostí
            strtTime = DateTime.Now;
            // The worker thread only issues the request; the result comes back later through the
            // service's completion event and ResultProccessing.
            thCall = new Thread(new ThreadStart(this.CallWebMethod));
            thCall.Start();
            // Raise event
            if (Started != null)
                Started(this);
        }


        /// <summary>
        /// Restart operation as new atempt
        /// </summary>
        internal void Restart()
        {
            // A running operation is left alone. Otherwise finish and error are cleared, because
            // Start returns at once while finish is set, so this is needed before a finished
            // operation can be started again.
            if (running)
                return;
            running = false;
            finish = false;
            error = false;

        }


        /// <summary>
        /// Stops operation
        /// </summary>
        internal virtual void Stop()
        {
            //Test if is running
            if (!running)
                return;
            // Flags change before anything is cancelled: once running is false, ResultProccessing
            // ignores any completion that still arrives.
            error = true;
            running = false;
            finish = true;
            // Abort Comms
            try
            {
                // Each cancellation step has its own try so that a failure in one, for example a
                // null service when Initialize was skipped, does not prevent the next.
                service.CancelAsync(null);
            }
            catch
            {

            }
            try
            {
                service.Abort();
            }
            catch
            {
            }
            // Abort working thread
            try
            {
                // Ends the worker thread if it is still inside CallWebMethod.
                thCall.Abort();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stop operation by buttons
        /// </summary>
        public void ManualStop()
        {
            // A finished operation is ignored, so the user-input error text never overwrites an
            // earlier result.
            if (finish)
                return;
            // The request is cancelled but the worker thread is not aborted; the cancelled
            // completion is ignored because running turns false below.
            if (running)
                service.CancelAsync(null);
            error = true;
            errorDescription = Resource.OperationErrorUserInput;
            running = false;
            finish = true;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="s"></param>
        internal virtual void Initialize(NetSync.RENVEVIAService.RENVEVIAService s)
        {
            // Must run before Start because CallWebMethod and the stop methods use this service;
            // derived types override it to attach their completion handlers.
            service = s;
        }


        #endregion

        #region Protected methods

        /// <summary>
        /// Rsult processing
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        protected virtual void ResultProccessing(object sender, AsyncCompletedEventArgs e)
        {
            // The outer try turns any exception here, including one thrown by SuccessAction, into
            // a failed attempt.
            try
            {
                try
                {
                    // Completion callbacks arrive on another thread; setting the UI culture makes
                    // resource strings looked up here, such as the error descriptions, follow
                    // Program.ProgramCulture.
                    Thread.CurrentThread.CurrentUICulture = Program.ProgramCulture;
                }
                catch
                {
                }
                // Test cancellation
                if (!running)
                    return;
                // Test error
                if (e == null)
                {
                    // Missing event arguments are counted as a failed attempt and may trigger a
                    // retry.
                    BadEndAction();
                    return;
                }
                // Cancellation
                if (e.Cancelled)
                    return;
                // Error
                if (e.Error != null)
                {
                    // A service error counts as a failed attempt. Cancelled results, as produced
                    // by Stop or ManualStop, returned above without touching the attempt count.
                    BadEndAction();
                    return;
                }
                // Else OK
                SuccessAction(e);
            }
            catch
            {
                try
                {
                    BadEndAction(); 
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Main call method
        /// </summary>
        protected virtual void CallWebMethod()
        {
        }


        internal virtual void CallFinish()
        {
            // Overridable hook; derived types can change what happens at the end and still call
            // MainCallFinish to raise Finished.
            MainCallFinish();
        }

        protected void MainCallFinish()
        {
            // Finished runs on whichever thread calls CallFinish.
            if (Finished != null)
            {
                Finished(this);
            }
        }

        /// <summary>
        /// Successful action result
        /// </summary>
        /// <param name="e">Wev serveice async call arguments</param>
        protected virtual void SuccessAction(AsyncCompletedEventArgs e)
        {
            // Counts the successful call too: a call that succeeds first time leaves attempt at 1.
            attempt++;
            finish = true;
            error = false;
            running = false;
            errorDescription = null;
        }



        /// <summary>
        /// Bad call result processing
        /// </summary>
        protected virtual void BadEndAction()
        {
            // Start sets attempt to 0, so failures 1 to 4 each restart the call and the fifth ends
            // the operation: at most five calls. A derived type that sets attempt to 999 first
            // gets 1000 here and ends without retrying.
            attempt++;
            if (attempt >= 5)
            {
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                try
                {
                    // When BadEndAction runs on the worker thread itself, as from a derived
                    // CallWebMethod, this aborts the current thread.
                    thCall.Abort();
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    thCall.Abort();
                }
                catch
                {
                }
                // The retry reuses the same fields, so it repeats the same request on a new
                // thread; the old thread was aborted just above.
                thCall = new Thread(new ThreadStart(this.CallWebMethod));
                thCall.Start();
            }

        }





        #endregion

        #region Events

        /// <summary>
        /// Occurs when operation is started
        /// </summary>
        public event NetOperationAction Started = null;
        /// <summary>
        /// Occurs when operation finished
        /// </summary>
        public event NetOperationAction Finished = null;

        #endregion


        #region IDisposable Members

        // Releases only the worker thread here; derived types detach their service handlers and
        // then call this.
        public virtual void Dispose()
        {
            // thCall stays null if the operation was never started.
            if (thCall != null)
            {
                try
                {
                    thCall.Abort();
                }
                catch
                {
                }
            }



        }

        #endregion
    }
}
