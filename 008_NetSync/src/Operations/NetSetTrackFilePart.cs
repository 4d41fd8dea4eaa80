/*
 * Uploads one fixed-size segment of a track file to the web service per operation. The properties
 * are XML-serialisable, so a pending upload can be stored and resumed. The five-argument
 * constructor builds the operation for the next segment or file from the previous one, carrying
 * over NeedVideo and FinishedFiles. SuccessAction stores the server's result code. When the server
 * reports a file as complete, it adds the file to FinishedFiles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using NetSync.RENVEVIAService;

namespace NetSync.Operations
{
    public class NetSetTrackFilePart : NetOperationLoged
    {
        /// <summary>
        /// Segment length in bytes: 1024 * 512 = 524288.
        /// </summary>
        public const long SEGMENT_SIZE = 1024 * 512;

        SetTrackFilePartCompletedEventHandler handler;
        TrackFilePartType partType = TrackFilePartType.video;
        string actualFile;
        int segmentNumber;
        /// <summary>
        /// Full paths of files the server has confirmed; the list is carried from operation to
        /// operation through prevOP.
        /// </summary>
        List<string> finishedFiles = new List<string>();
        
        int trackID = -1;

        bool videoUploadNeed = false;
        int transfareAttemp = 0;

        NetSetTrackFilePartResultType result = NetSetTrackFilePartResultType.ERROR_CONNECTION;

        [XmlElement]
        public int TransfareAttemp
        {
            get { return transfareAttemp; }
            set{transfareAttemp = value;}
        }
        
        [XmlElement]
        public bool NeedVideo
        {
            get { return videoUploadNeed; }
            set { videoUploadNeed = value; }
        }

        [XmlElement]
        public TrackFilePartType ActualFilePartType
        {
            get { return partType; }
            set {partType = value;}
        }
        [XmlIgnore]
        public NetSetTrackFilePartResultType Result
        {
            get { return result; }
        }

        [XmlElement]
         public int TrackID
        {
            get { return trackID; }
            set{trackID = value;}
        }

         [XmlElement]
         public int SegmentNumber
         {
             get { return segmentNumber; }
             set { segmentNumber = value; }
         }

         [XmlElement]
         public string ActualFile
         {
             get{return actualFile;}
             set{actualFile = value;}
         }

        [XmlArray]
         public List<string> FinishedFiles
         {
             get { return finishedFiles; }
         }

        public NetSetTrackFilePart()
        {
            this.handler = new SetTrackFilePartCompletedEventHandler(ResultProccessing);
        }

        /// <summary>
        /// file must not be null, since its full name is read at once; prevOP may be null for the
        /// first segment.
        /// </summary>
        public NetSetTrackFilePart(int TrackID, FileInfo file,
            TrackFilePartType pType, int segNumber, NetSetTrackFilePart prevOP)
        {
            this.trackID = TrackID;
            this.actualFile = file.FullName;
            this.partType = pType;
            this.segmentNumber = segNumber;
            if(prevOP != null)
            {
                this.videoUploadNeed = prevOP.NeedVideo;
                this.finishedFiles.AddRange(prevOP.FinishedFiles);
            }
            this.handler = new SetTrackFilePartCompletedEventHandler(ResultProccessing);
        }

        /// <summary>
        /// Starts at segment 0 with no prior history and sets the video flag explicitly.
        /// </summary>
        public NetSetTrackFilePart(int TrackID, FileInfo file, TrackFilePartType pType, bool videoNeed)
            : this(TrackID, file, pType, 0, null)
        {
            this.videoUploadNeed = videoNeed;
        }

       
        protected override void SuccessAction(AsyncCompletedEventArgs e)
        {
            try
            {
                SetTrackFilePartCompletedEventArgs ea = (SetTrackFilePartCompletedEventArgs)e;

                // The integer reply is stored as a result type before the sign check, so Result
                // also shows the failure code.
                this.result = (NetSetTrackFilePartResultType)ea.Result;

                if (ea.Result < 0)
                {
                    attempt = 999;
                    BadEndAction();
                    return;
                }

                // Only these two results record the current file as finished; other non-negative
                // results leave the list unchanged.
                if (result == NetSetTrackFilePartResultType.SUCCESS_COMPLETED ||
                    result == NetSetTrackFilePartResultType.SUCCESS_NEXT_FILES_NEED)
                {
                    finishedFiles.Add(this.actualFile);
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

        public override void Dispose()
        {
            if (handler != null && this.service != null)
            {
                this.service.SetTrackFilePartCompleted -= handler;    
            }
            base.Dispose();
        }

        internal override void Initialize(RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            this.service.SetTrackFilePartCompleted += this.handler;
        }

        /// <summary>
        /// Unlike the other operations here, this one is not marked as hot.
        /// </summary>
        public override bool HotOperation
        {
            get { return false; }
        }

        /// <summary>
        /// Reads the segment fresh from disk on each call. A missing path or file ends the
        /// operation as failed without contacting the service.
        /// </summary>
        protected override void CallWebMethod()
        {
            try
            {
                if (string.IsNullOrEmpty(actualFile))
                {
                    this.attempt = 999;
                    this.BadEndAction();
                    return;
                }

                FileInfo fInfo = new FileInfo(actualFile);
                if (!fInfo.Exists)
                {
                    this.attempt = 999;
                    this.BadEndAction();
                    return;
                }

                FileStream fs = new FileStream(fInfo.FullName, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);

                // The offset is computed as long because SEGMENT_SIZE is long; for example,
                // segment 3 starts at 3 * 524288 = 1572864.
                fs.Seek(segmentNumber * SEGMENT_SIZE, SeekOrigin.Begin);

                // At the end of the file fewer bytes are returned; a segment past the end gives an
                // empty array.
                byte[] data = br.ReadBytes((int)SEGMENT_SIZE);

                br.Close();
                fs.Close();
                fs.Dispose();


                // Sends the file name without its directory, the segment index and the total file
                // length along with the bytes.
                service.SetTrackFilePartAsync(this.trackID, logNumber, (int)this.partType, fInfo.Name, this.segmentNumber, fInfo.Length, data);
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
            }
        }
    }
}
