/*
 * Requests a route's XML by its GID through the service's asynchronous GetTrackData call and turns
 * the answer into a Track. The constructor builds one completion delegate, Initialize attaches it
 * to GetTrackDataCompleted, CallWebMethod starts the call, and SuccessAction sorts the answer into
 * a NetGetTrackDataResult. On success the parsed route goes into TrackResult and, when a
 * TrackNetInfo was given, into its TrackData. Dispose detaches the delegate, so Initialize must
 * come before CallWebMethod.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Data.Track;

namespace NetSync.Operations
{
    /// <summary>
    /// Downloads a route's data (the route XML) from the service. The service answers the XML,
    /// "deactivated" or "locked" for a route that can't be had, or nothing when it doesn't know
    /// the route. The route read goes into TrackResult and into the net info's TrackData.
    /// </summary>
    public class NetGetTrackData : NetOperationLoged
    {
        /// <summary>
        /// Created once in the constructor, so the delegate Initialize adds is the same instance
        /// Dispose removes.
        /// </summary>
        private RENVEVIAService.GetTrackDataCompletedEventHandler handler;
        private TrackNetInfo trackNet = null;
        private Track track = null;
        private Track trackResult = null;
        /// <summary>
        /// Stays -1 when built without a route; only TrackGID is serialized, so it is all a
        /// restored operation has to name the route.
        /// </summary>
        private int trackGID = -1;
        /// <summary>
        /// Keeps this value when the call throws before any answer, since CallWebMethod's catch
        /// does not change it.
        /// </summary>
        private NetGetTrackDataResult result = NetGetTrackDataResult.communication;

        public NetGetTrackData(TrackNetInfo t)
        {
            this.trackNet = t;
            if (t != null)
                this.trackGID = t.GID;
            handler = new RENVEVIAService.GetTrackDataCompletedEventHandler(ResultProccessing);
        }

        /// <summary>
        /// Chains to the TrackNetInfo constructor, then sets trackGID again from the Track itself,
        /// so the Track's GID is the one sent even if its NetInfo carries another.
        /// </summary>
        public NetGetTrackData(Track t)
            : this(t == null ? null : t.NetInfo)
        {
            this.track = t;
            if (t != null)
                this.trackGID = t.GID;
        }

        //Constructor for XMLSerialization of NetOperation (not for using in code)
        public NetGetTrackData()
            : this((TrackNetInfo)null)
        {
        }

        [XmlElement]
        public int TrackGID
        {
            get { return trackGID; }
            set { trackGID = value; }
        }

        [XmlIgnore]
        public TrackNetInfo TrackNet
        {
            get { return trackNet; }
        }

        [XmlIgnore]
        public Track TrackResult
        {
            get { return trackResult; }
        }

        [XmlIgnore]
        public NetGetTrackDataResult Result
        {
            get { return result; }
        }

        public override bool HotOperation
        {
            get { return true; }
        }

        internal override void Initialize(RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            // Without this subscription the answer never reaches ResultProccessing.
            service.GetTrackDataCompleted += handler;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (service != null)
            {
                service.GetTrackDataCompleted -= handler;
                service = null;
            }
        }

        protected override void CallWebMethod()
        {
            try
            {
                service.GetTrackDataAsync(trackGID, logNumber);
            }
            catch (Exception e)
            {
                // A call that fails to start is final: these flags end the operation at once, and
                // Result stays communication.
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationGetTrackDataGeneralError;
                Program.ProgramError(e);
            }
        }

        protected override void SuccessAction(AsyncCompletedEventArgs e)
        {
            try
            {
                // Reading a.Result runs RaiseExceptionIfNecessary, so a failed or cancelled call
                // throws here and ends in the catch as parse.
                RENVEVIAService.GetTrackDataCompletedEventArgs a = (RENVEVIAService.GetTrackDataCompletedEventArgs)e;
                // A null or empty answer means the service does not know the route; this and the
                // two refusals below each end without retry and with their own message.
                if (String.IsNullOrEmpty(a.Result))
                {
                    result = NetGetTrackDataResult.notexist;
                    attempt = 999;
                    BadEndAction();
                    errorDescription = Resource.OperationGetTrackDataGeneralError;
                    return;
                }
                if (a.Result.CompareTo("deactivated") == 0)
                {
                    result = NetGetTrackDataResult.deactivated;
                    attempt = 999;
                    BadEndAction();
                    errorDescription = Resource.OperationGetTrackDataDeactivation;
                    return;
                }
                if (a.Result.CompareTo("locked") == 0)
                {
                    result = NetGetTrackDataResult.locked;
                    attempt = 999;
                    BadEndAction();
                    errorDescription = Resource.OperationGetTrackDataLocked;
                    return;
                }
                // Any text other than the markers above is taken as route XML; both a null from
                // LoadFromString and an exception end as parse.
                trackResult = Track.LoadFromString(a.Result, false);
                if (trackResult == null)
                {
                    result = NetGetTrackDataResult.parse;
                    attempt = 999;
                    BadEndAction();
                    errorDescription = Resource.OperationGetTrackDataParseError;
                    return;
                }
                // Null after the parameterless constructor, in which case the route is reachable
                // only through TrackResult.
                if (trackNet != null)
                    trackNet.TrackData = trackResult;
                result = NetGetTrackDataResult.success;
                base.SuccessAction(e);
            }
            catch (Exception ex)
            {
                result = NetGetTrackDataResult.parse;
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationGetTrackDataParseError;
                Program.ProgramError(ex);
            }
        }
    }
}
