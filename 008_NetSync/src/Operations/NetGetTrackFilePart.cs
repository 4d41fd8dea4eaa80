/*
 * Fetches one segment of a route file through the service's GetTrackFilePart call and keeps the
 * answer as a NetGetTrackFilePartResult. The route GID, part name and type, and segment number are
 * plain serializable properties, so a pending segment request can be written out and rebuilt
 * through the parameterless constructor. The completion delegate made in the constructor is
 * attached in Initialize and detached in Dispose, CallWebMethod starts the call, and SuccessAction
 * copies the answer and ends the operation as refused when the code is negative.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Data.Track;

namespace NetSync.Operations
{
    /// <summary>
    /// What the service answered for one segment of a route file.
    /// </summary>
    public class NetGetTrackFilePartResult
    {
        /// <summary>
        /// Negative values are refusals; SuccessAction ends the operation on them instead of taking
        /// the base success path.
        /// </summary>
        public NetGetTrackFilePartResultType ResultCode;
        /// <summary>Size of the whole file.</summary>
        public long TotalSize;
        /// <summary>Size of the whole route with all its files.</summary>
        public long TrackSize;
        /// <summary>
        /// Never null once SuccessAction has filled it in: a missing array becomes an empty one.
        /// </summary>
        public byte[] Data;
    }

    /// <summary>
    /// Downloads one 512 KiB segment of a route file (image, sound or the video). Its state is
    /// serialized so that a download can resume.
    /// </summary>
    public class NetGetTrackFilePart : NetOperationLoged
    {
        private RENVEVIAService.GetTrackFilePartCompletedEventHandler handler;
        /// <summary>
        /// Stays -1 when no Track is given, which is what the parameterless constructor yields
        /// before XmlSerializer sets TrackGID.
        /// </summary>
        private int trackGID = -1;
        private string partName;
        private TrackFilePartType partType = TrackFilePartType.video;
        private int segmentNumber;
        private int transfareAttemp = 0;
        private NetGetTrackFilePartResult result = null;

        public NetGetTrackFilePart(Track t, int segment, TransfarePartType type, string name)
        {
            if (t != null)
                this.trackGID = t.GID;
            this.segmentNumber = segment;
            // The cast keeps the numeric value, so TransfarePartType and TrackFilePartType have to
            // line up value for value; CallWebMethod later sends that number as an int.
            this.partType = (TrackFilePartType)type;
            this.partName = name;
            handler = new RENVEVIAService.GetTrackFilePartCompletedEventHandler(ResultProccessing);
        }

        /// <summary>
        /// A segment of the route's video.
        /// </summary>
        public NetGetTrackFilePart(Track t, int segment)
            : this(t, segment, TransfarePartType.video, t == null ? null : t.Video)
        {
        }

        //Constructor for XMLSerialization of NetOperation (not for using in code)
        public NetGetTrackFilePart()
            : this(null, 0)
        {
        }

        [XmlElement]
        public int TrackGID
        {
            get { return trackGID; }
            set { trackGID = value; }
        }

        [XmlElement]
        public string PartName
        {
            get { return partName; }
            set { partName = value; }
        }

        [XmlElement]
        public TrackFilePartType PartType
        {
            get { return partType; }
            set { partType = value; }
        }

        [XmlElement]
        public int SegmentNumber
        {
            get { return segmentNumber; }
            set { segmentNumber = value; }
        }

        [XmlElement]
        public int TransfareAttemp
        {
            get { return transfareAttemp; }
            set { transfareAttemp = value; }
        }

        /// <summary>
        /// Not serialized, so a rebuilt operation starts with a null Result until an answer
        /// arrives.
        /// </summary>
        [XmlIgnore]
        public NetGetTrackFilePartResult Result
        {
            get { return result; }
        }

        internal override void Initialize(RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.GetTrackFilePartCompleted += handler;
        }

        public override void Dispose()
        {
            // Detaching before base.Dispose stops the service from calling ResultProccessing on
            // this operation; the service check covers an operation whose service was never set.
            if (handler != null && service != null)
            {
                service.GetTrackFilePartCompleted -= handler;
            }
            base.Dispose();
        }

        protected override void CallWebMethod()
        {
            try
            {
                service.GetTrackFilePartAsync(trackGID, (int)partType, partName, segmentNumber, logNumber);
            }
            catch (Exception e)
            {
                // A call that fails to start is final: these flags end the operation at once and
                // leave Result null.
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
                // Reading a.Result runs RaiseExceptionIfNecessary, so a failed or cancelled call
                // throws here and ends in the catch below.
                RENVEVIAService.GetTrackFilePartCompletedEventArgs a = (RENVEVIAService.GetTrackFilePartCompletedEventArgs)e;
                // A new result object is built for each answer, so Result never mixes fields from
                // two answers.
                NetGetTrackFilePartResult r = new NetGetTrackFilePartResult();
                r.ResultCode = (NetGetTrackFilePartResultType)a.Result.ResultCode;
                r.TotalSize = a.Result.TotalSize;
                r.TrackSize = a.Result.TrackSize;
                r.Data = a.Result.Data ?? new byte[0];
                result = r;
                // A negative code is the service's refusal; it is kept in Result and not retried.
                if (a.Result.ResultCode < 0)
                {
                    attempt = 999;
                    BadEndAction();
                    return;
                }
                base.SuccessAction(e);
            }
            catch (Exception ex)
            {
                // Besides a failed call, a null a.Result ends here too, because reading its
                // ResultCode throws.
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
