/*
 * Drives the transfer of one track between local storage and the server, in either direction, by
 * chaining queued operations. A download first fetches the track data with NetGetTrackData and
 * saves it. It then pulls each image, sound and video part segment by segment through
 * NetGetTrackFilePart, or pulls the video through ranged HTTP requests when a desktop video URL
 * and a licence or demo condition allow it. An upload sends each part through NetSetTrackFilePart
 * and lets the result code choose the next segment, the next file or the end. Each queued
 * operation reports back through its Finished event to a handler here, which updates the shared
 * PartStatus entries and byte counters, queues the next step and usually saves the sync state;
 * outcomes surface through three events and the IsCompleted, TransfareError and result properties.
 */
namespace NetSync
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Net.Json;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Video;

    /// <summary>
    /// Holds the state of one track's transfer. The constructors choose the starting point: a fresh
    /// download from net info, a download of a track already in hand, a resumed segment download or
    /// upload, an upload after NetSetTrackData, or a video-only resume by GID. No constructor
    /// raises an event, because no handler can be attached before it returns. Callers therefore
    /// read IsCompleted and TransfareError right after construction to catch transfers that ended
    /// at once.
    /// </summary>
    public class NetTrackTransfareControl
    {
        /// <summary>
        /// Segment download in flight; its Finished event is wired to
        /// currentDownOperation_Finished. SetPartsStats reads its part name and type to tell a
        /// partly written file from a finished one, and TerminateDownload and Paused act on it.
        /// </summary>
        private NetSync.Operations.NetGetTrackFilePart currentDownOperation;
        /// <summary>
        /// Upload operation in flight. SetPartsStats derives upload progress from its ActualFile,
        /// SegmentNumber and FinishedFiles, and currentSendOperation_Finished ignores callbacks
        /// once TerminateUpload has set it to null.
        /// </summary>
        private NetSync.Operations.NetSetTrackFilePart currentSendOperation;
        /// <summary>
        /// Gate for the ranged HTTP video path, checked together with the desktop URL and the
        /// licence or demo condition; nothing in this class assigns it after this initializer.
        /// </summary>
        private bool fastRequestEnabled = true;
        /// <summary>
        /// Non-null while the ranged video download is running or paused. Paused and
        /// IsPausePosiible use it to tell that path from the operation path, and it is cleared on
        /// finish, on an unpaused failure and on termination.
        /// </summary>
        private System.Net.HttpWebRequest fastRequest;
        /// <summary>
        /// Video file length when the current range request started;
        /// fastRequest_DownloadProgressChanged adds received bytes to it to get the video entry's
        /// size.
        /// </summary>
        private long fastRequestInitSize;
        /// <summary>
        /// downSize at the moment the current range request started, the base that received bytes
        /// are added to for overall progress.
        /// </summary>
        private long fastRequestInitTotalSize;
        /// <summary>
        /// Read buffer of 1024 bytes, reused for every BeginRead on the range response.
        /// </summary>
        private byte[] fastResponseBuffer;
        /// <summary>
        /// Response, open video file and response stream of the current range request; the end of
        /// each range and fastRequest_Fail close them.
        /// </summary>
        private System.Net.HttpWebResponse fastResponse;
        private System.IO.Stream fastResponseFile;
        private System.IO.Stream fastResponseStream;
        /// <summary>
        /// Upload only: set from the NetSetTrackData result or the persisted operation, and
        /// SetPartsStats includes the video as a part only when it is true.
        /// </summary>
        private bool videoNeed;
        /// <summary>
        /// Raised when the transfer ends in error or is terminated; DownloadResult or UploadResult
        /// holds the reason where a handler recorded one.
        /// </summary>
        public event NetTrackTransfareControlAction OnTransfareFailed;

        /// <summary>
        /// Raised when no unfinished part remains; IsCompleted is true and TransfareError false at
        /// that point on every path that raises it.
        /// </summary>
        public event NetTrackTransfareControlAction OnTransfareFinish;

        /// <summary>
        /// Raised after each progress step: a written download segment, a sent upload segment, the
        /// end of each video range, and pause changes on the operation path, so listeners can
        /// reread TransfaredSize and PartStats.
        /// </summary>
        public event NetTrackTransfareControlAction OnSegmentTransfered;
        private NetSynchronization sync;
        private Data.Track.TracksManager manager;
        private Data.Track.Track track;
        private Data.Track.TrackNetInfo trackNet;
        /// <summary>
        /// When set, a download does not fetch the video part; it is marked finished instead.
        /// </summary>
        private bool streamOnly;
        /// <summary>
        /// Byte total used for progress. Downloads take it from the track's net info and then from
        /// each segment result's TrackSize; uploads recompute it in SetPartsStats from local file
        /// sizes.
        /// </summary>
        private long totalSize;
        /// <summary>
        /// Bytes done in either direction, read through TransfaredSize and divided by totalSize in
        /// TransfareProgress.
        /// </summary>
        private long downSize;
        /// <summary>
        /// Reported through DownloadResult and UploadResult; both start as general errors and
        /// change only where a handler records a code.
        /// </summary>
        private NetSync.Operations.NetGetTrackFilePartResultType resultDown = NetSync.Operations.NetGetTrackFilePartResultType.GENERAL_ERROR;
        private NetSync.Operations.NetSetTrackFilePartResultType resultSend = NetSync.Operations.NetSetTrackFilePartResultType.ERROR_GENERAL;
        /// <summary>
        /// One entry per part file, keyed by full path, so two interesting points naming the same
        /// file share one entry. SetPartsStats updates existing entries in place, which keeps
        /// PartStatus objects already returned by PartStats current.
        /// </summary>
        private Dictionary<string, PartStatus> parts = new Dictionary<string, PartStatus>();
        /// <summary>
        /// Track-data request that begins a download; opGetData_Finished saves its result and
        /// starts the parts.
        /// </summary>
        private NetSync.Operations.NetGetTrackData opGetData;
        /// <summary>
        /// completed marks an ended transfer, error whether it failed, stoped an explicit
        /// termination, and paused the pause state copied onto each new operation.
        /// </summary>
        private bool completed;
        private bool error;
        private bool stoped;
        private bool paused;
        private TransfareDirection dir;

        /// <summary>
        /// Rebuilds the part entries and byte counters from the files on disk and the current
        /// operation, and is called again before each part is started and after each upload
        /// segment. In the download direction downSize restarts from the track file length and adds
        /// every existing part file, while totalSize is left as set elsewhere. In the upload
        /// direction totalSize restarts as the track file plus every part file, and downSize counts
        /// the track file plus what the send operation has passed.
        /// </summary>
        private void SetPartsStats()
        {
            System.IO.FileInfo info2;
            PartStatus status;
            System.IO.FileInfo info3;
            PartStatus status2;
            if (this.dir == TransfareDirection.download)
            {
                System.IO.FileInfo info = new System.IO.FileInfo(this.track.TrackFilePath);
                // A missing track file counts as 0 bytes rather than raising.
                this.downSize = info.Exists ? info.Length : 0L;
                foreach (Data.Track.InterestingPoint point in this.track.InterestingPoints)
                {
                    if (!string.IsNullOrEmpty(point.Image))
                    {
                        info2 = new System.IO.FileInfo(this.track.ImagesDir + point.Image);
                        status = null;
                        // Reuse the stored entry when one exists so its object identity stays
                        // stable; a new entry is added at the end of the method section.
                        if (this.parts.ContainsKey(info2.FullName))
                        {
                            status = this.parts[info2.FullName];
                        }
                        else
                        {
                            status = new PartStatus();
                        }
                        status.name = point.Image;
                        status.type = TransfarePartType.image;
                        if (info2.Exists)
                        {
                            this.downSize += info2.Length;
                            // A file that exists but is the target of the running segment download
                            // is still partial: its length counts as progress, but its total is
                            // unknown (-1) until the next segment result supplies it.
                            if (((this.currentDownOperation != null) && (this.currentDownOperation.PartName == point.Image)) && (this.currentDownOperation.PartType == NetSync.Operations.TrackFilePartType.image))
                            {
                                status.finished = false;
                                status.totalsize = -1L;
                                status.cursize = info2.Length;
                            }
                            else
                            {
                                // Any other existing image is taken as complete, with its own
                                // length as its total.
                                status.finished = true;
                                status.totalsize = info2.Length;
                                status.cursize = info2.Length;
                            }
                        }
                        else if (((this.currentDownOperation != null) && (this.currentDownOperation.PartName == point.Image)) && (this.currentDownOperation.PartType == NetSync.Operations.TrackFilePartType.image))
                        {
                            // A missing file is pending with an unknown total and no bytes,
                            // whether or not it is the running target.
                            status.finished = false;
                            status.totalsize = -1L;
                            status.cursize = 0L;
                        }
                        else
                        {
                            status.finished = false;
                            status.totalsize = -1L;
                            status.cursize = 0L;
                        }
                        if (!this.parts.ContainsKey(info2.FullName))
                        {
                            this.parts.Add(info2.FullName, status);
                        }
                    }
                    // Sounds follow the same rules as images, with the sounds directory and the
                    // sound part type.
                    if (!string.IsNullOrEmpty(point.Sound))
                    {
                        info3 = new System.IO.FileInfo(this.track.SoundsDir + point.Sound);
                        status2 = null;
                        if (this.parts.ContainsKey(info3.FullName))
                        {
                            status2 = this.parts[info3.FullName];
                        }
                        else
                        {
                            status2 = new PartStatus();
                        }
                        status2.name = point.Sound;
                        status2.type = TransfarePartType.sound;
                        if (info3.Exists)
                        {
                            this.downSize += info3.Length;
                            if (((this.currentDownOperation != null) && (this.currentDownOperation.PartName == point.Sound)) && (this.currentDownOperation.PartType == NetSync.Operations.TrackFilePartType.sound))
                            {
                                status2.finished = false;
                                status2.totalsize = -1L;
                                status2.cursize = info3.Length;
                            }
                            else
                            {
                                status2.finished = true;
                                status2.totalsize = info3.Length;
                                status2.cursize = info3.Length;
                            }
                        }
                        else if (((this.currentDownOperation != null) && (this.currentDownOperation.PartName == point.Sound)) && (this.currentDownOperation.PartType == NetSync.Operations.TrackFilePartType.sound))
                        {
                            status2.finished = false;
                            status2.totalsize = -1L;
                            status2.cursize = 0L;
                        }
                        else
                        {
                            status2.finished = false;
                            status2.totalsize = -1L;
                            status2.cursize = 0L;
                        }
                        if (!this.parts.ContainsKey(info3.FullName))
                        {
                            this.parts.Add(info3.FullName, status2);
                        }
                    }
                }
                // The running operation is matched to the video by part type alone, without
                // comparing names, since the track has a single VideoPath.
                if (!string.IsNullOrEmpty(this.track.Video))
                {
                    System.IO.FileInfo info5 = new System.IO.FileInfo(this.track.VideoPath);
                    PartStatus status4 = null;
                    if (this.parts.ContainsKey(info5.FullName))
                    {
                        status4 = this.parts[info5.FullName];
                    }
                    else
                    {
                        status4 = new PartStatus();
                    }
                    status4.name = this.track.Video;
                    status4.type = TransfarePartType.video;
                    if (info5.Exists)
                    {
                        this.downSize += info5.Length;
                        if ((this.currentDownOperation != null) && (this.currentDownOperation.PartType == NetSync.Operations.TrackFilePartType.video))
                        {
                            status4.finished = false;
                            status4.totalsize = -1L;
                            status4.cursize = info5.Length;
                        }
                        else
                        {
                            status4.finished = true;
                            status4.totalsize = info5.Length;
                            status4.cursize = info5.Length;
                        }
                    }
                    else if ((this.currentDownOperation != null) && (this.currentDownOperation.PartType == NetSync.Operations.TrackFilePartType.video))
                    {
                        status4.finished = false;
                        status4.totalsize = -1L;
                        status4.cursize = 0L;
                    }
                    else
                    {
                        status4.finished = false;
                        status4.totalsize = -1L;
                        status4.cursize = 0L;
                    }
                    if (!this.parts.ContainsKey(info5.FullName))
                    {
                        this.parts.Add(info5.FullName, status4);
                    }
                }
            }
            else
            {
                System.IO.FileInfo info6 = new System.IO.FileInfo(this.track.TrackFilePath);
                this.downSize = 0L;
                this.totalSize = 0L;
                // Upload counting starts with the track file itself as already sent; e.g. a
                // 40,000-byte track file, one 600,000-byte image and no send operation give
                // totalSize 640,000 and downSize 40,000.
                this.downSize += info6.Length;
                this.totalSize = this.downSize;
                foreach (Data.Track.InterestingPoint point2 in this.track.InterestingPoints)
                {
                    if (!string.IsNullOrEmpty(point2.Image))
                    {
                        System.IO.FileInfo info7 = new System.IO.FileInfo(this.track.ImagesDir + point2.Image);
                        PartStatus status5 = null;
                        if (this.parts.ContainsKey(info7.FullName))
                        {
                            status5 = this.parts[info7.FullName];
                        }
                        else
                        {
                            status5 = new PartStatus();
                        }
                        status5.name = point2.Image;
                        status5.type = TransfarePartType.image;
                        status5.totalsize = info7.Length;
                        this.totalSize += status5.totalsize;
                        // Without a current send operation every part starts at zero progress.
                        if (this.currentSendOperation != null)
                        {
                            // Case-insensitive path match against the file being sent. Its
                            // progress is the whole segments before the current one, e.g.
                            // SegmentNumber 3 gives 3 × 0x80000 = 1,572,864 bytes.
                            if (this.currentSendOperation.ActualFile.ToLower().CompareTo(info7.FullName.ToLower()) == 0)
                            {
                                status5.cursize = this.currentSendOperation.SegmentNumber * 0x80000L;
                                this.downSize += status5.cursize;
                                status5.finished = false;
                            }
                            else if (this.currentSendOperation.FinishedFiles.Contains(info7.FullName))
                            {
                                status5.finished = true;
                                status5.cursize = status5.totalsize;
                                this.downSize += status5.totalsize;
                            }
                            else
                            {
                                status5.cursize = 0L;
                                status5.finished = false;
                            }
                        }
                        else
                        {
                            status5.cursize = 0L;
                            status5.finished = false;
                        }
                        if (!this.parts.ContainsKey(info7.FullName))
                        {
                            this.parts.Add(info7.FullName, status5);
                        }
                    }
                    // Sounds use the same upload rules as images.
                    if (!string.IsNullOrEmpty(point2.Sound))
                    {
                        System.IO.FileInfo info8 = new System.IO.FileInfo(this.track.SoundsDir + point2.Sound);
                        PartStatus status6 = null;
                        if (this.parts.ContainsKey(info8.FullName))
                        {
                            status6 = this.parts[info8.FullName];
                        }
                        else
                        {
                            status6 = new PartStatus();
                        }
                        status6.name = point2.Sound;
                        status6.type = TransfarePartType.sound;
                        status6.totalsize = info8.Length;
                        this.totalSize += status6.totalsize;
                        if (this.currentSendOperation != null)
                        {
                            if (this.currentSendOperation.ActualFile.ToLower().CompareTo(info8.FullName.ToLower()) == 0)
                            {
                                status6.cursize = this.currentSendOperation.SegmentNumber * 0x80000L;
                                this.downSize += status6.cursize;
                                status6.finished = false;
                            }
                            else if (this.currentSendOperation.FinishedFiles.Contains(info8.FullName))
                            {
                                status6.finished = true;
                                status6.cursize = status6.totalsize;
                                this.downSize += status6.totalsize;
                            }
                            else
                            {
                                status6.cursize = 0L;
                                status6.finished = false;
                            }
                        }
                        else
                        {
                            status6.cursize = 0L;
                            status6.finished = false;
                        }
                        if (!this.parts.ContainsKey(info8.FullName))
                        {
                            this.parts.Add(info8.FullName, status6);
                        }
                    }
                }
                // The video counts toward the upload only when videoNeed is set.
                if (!string.IsNullOrEmpty(this.track.Video) && this.videoNeed)
                {
                    System.IO.FileInfo info9 = new System.IO.FileInfo(this.track.VideoPath);
                    PartStatus status7 = null;
                    if (this.parts.ContainsKey(info9.FullName))
                    {
                        status7 = this.parts[info9.FullName];
                    }
                    else
                    {
                        status7 = new PartStatus();
                    }
                    status7.name = this.track.Video;
                    status7.type = TransfarePartType.video;
                    status7.totalsize = info9.Length;
                    this.totalSize += status7.totalsize;
                    if (this.currentSendOperation != null)
                    {
                        if (this.currentSendOperation.ActualFile.ToLower().CompareTo(info9.FullName.ToLower()) == 0)
                        {
                            status7.cursize = this.currentSendOperation.SegmentNumber * 0x80000L;
                            this.downSize += status7.cursize;
                            status7.finished = false;
                        }
                        else if (this.currentSendOperation.FinishedFiles.Contains(info9.FullName))
                        {
                            status7.finished = true;
                            status7.cursize = status7.totalsize;
                            this.downSize += status7.totalsize;
                        }
                        else
                        {
                            status7.cursize = 0L;
                            status7.finished = false;
                        }
                    }
                    else
                    {
                        status7.cursize = 0L;
                        status7.finished = false;
                    }
                    if (!this.parts.ContainsKey(info9.FullName))
                    {
                        this.parts.Add(info9.FullName, status7);
                    }
                }
            }
        }

        /// <summary>
        /// Resumes a download from a persisted segment operation. A track GID that no longer
        /// resolves ends the transfer at once with LOCAL_SAVE_ERROR and leaves the operation
        /// unsubscribed. Otherwise the handler is attached and the part entries are built, so the
        /// running file shows as partial.
        /// </summary>
        public NetTrackTransfareControl(NetSynchronization sync, Data.Track.TracksManager manager, NetSync.Operations.NetGetTrackFilePart targetOP)
        {
            this.sync = sync;
            this.manager = manager;
            this.dir = TransfareDirection.download;
            this.currentDownOperation = targetOP;
            this.track = manager.GetTrackByGID(this.currentDownOperation.TrackGID);
            this.paused = targetOP.Puased;
            if (this.track == null)
            {
                this.completed = true;
                this.error = true;
                this.resultDown = NetSync.Operations.NetGetTrackFilePartResultType.LOCAL_SAVE_ERROR;
            }
            else
            {
                this.currentDownOperation.Finished += new NetOperationAction(this.currentDownOperation_Finished);
                if (this.track.NetInfo != null)
                {
                    // Without net info totalSize stays 0, and TransfareProgress reports 0 until
                    // the first segment result supplies TrackSize.
                    this.totalSize = this.track.NetInfo.TrackSize;
                }
                this.SetPartsStats();
            }
        }

        /// <summary>
        /// Handles the end of each segment download. It checks the target path, retries or fails on
        /// error, and writes the data at its offset. It then queues the next segment of the same
        /// part or the first unfinished part, or finishes. Each path that continues wires the new
        /// operation back to this handler, so the chain runs one operation at a time.
        /// </summary>
        private void currentDownOperation_Finished(NetOperation op)
        {
            // Callbacks after completion, such as from an operation stopped by TerminateDownload,
            // are ignored.
            if (!this.completed)
            {
                NetSync.Operations.NetGetTrackFilePart part = (NetSync.Operations.NetGetTrackFilePart) op;
                string targetPath = null;
                // Stays true for video, whose path comes from the track rather than from the part
                // name.
                bool targetInsideDir = true;
                switch (part.PartType)
                {
                    case NetSync.Operations.TrackFilePartType.image:
                    {
                        DirectoryInfo info2 = new DirectoryInfo(this.track.ImagesDir);
                        if (!info2.Exists)
                        {
                            info2.Create();
                        }
                        targetPath = this.track.ImagesDir + part.PartName;
                        // Rejects part names that resolve outside the images folder, such as names
                        // climbing out with .. segments.
                        targetInsideDir = IsInsideFolder(this.track.ImagesDir, targetPath);
                        break;
                    }
                    case NetSync.Operations.TrackFilePartType.sound:
                    {
                        DirectoryInfo info3 = new DirectoryInfo(this.track.SoundsDir);
                        if (!info3.Exists)
                        {
                            info3.Create();
                        }
                        targetPath = this.track.SoundsDir + part.PartName;
                        targetInsideDir = IsInsideFolder(this.track.SoundsDir, targetPath);
                        break;
                    }
                    case NetSync.Operations.TrackFilePartType.video:
                    {
                        DirectoryInfo info = new DirectoryInfo(this.track.VideoDir);
                        if (!info.Exists)
                        {
                            info.Create();
                        }
                        targetPath = this.track.VideoPath;
                        break;
                    }
                }
                System.IO.FileInfo info4 = new System.IO.FileInfo(targetPath);
                // A path outside its folder or a file that is not among the expected parts fails
                // the whole transfer and deletes the local track.
                if (!targetInsideDir || !this.parts.ContainsKey(info4.FullName))
                {
                    this.error = true;
                    this.completed = true;
                    this.manager.Delete(this.track);
                    this.sync.Save();
                    if (this.OnTransfareFailed != null)
                    {
                        this.OnTransfareFailed(this);
                    }
                }
                else if (this.manager.GetTrackByGID(this.track.GID) == null)
                {
                    this.error = true;
                    this.completed = true;
                    this.sync.Save();
                    if (this.OnTransfareFailed != null)
                    {
                        this.OnTransfareFailed(this);
                    }
                }
                else if (part.IsError)
                {
                    // The attempt count lives on the operation, which is itself requeued; the
                    // operation retries while the incremented count stays below 5, e.g. a count of
                    // 4 becomes 5 and the transfer fails.
                    part.TransfareAttemp++;
                    if (part.TransfareAttemp < 5)
                    {
                        // A missing result, a log error or a general error counts as transient:
                        // restart, requeue, Recertificate and save. Other result codes fail at
                        // once.
                        if (part.Result == null)
                        {
                            part.Restart();
                            this.sync.Operations.Add(part);
                            this.sync.Recertificate();
                            this.sync.Save();
                            return;
                        }
                        if ((part.Result.ResultCode == NetSync.Operations.NetGetTrackFilePartResultType.LOGERROR) || (part.Result.ResultCode == NetSync.Operations.NetGetTrackFilePartResultType.GENERAL_ERROR))
                        {
                            part.Restart();
                            this.sync.Operations.Add(part);
                            this.sync.Recertificate();
                            this.sync.Save();
                            return;
                        }
                    }
                    // Keep the result code for DownloadResult when there is one; otherwise the
                    // earlier value stays.
                    if (part.Result != null)
                    {
                        this.resultDown = part.Result.ResultCode;
                    }
                    this.error = true;
                    this.completed = true;
                    this.manager.Delete(this.track);
                    this.sync.Save();
                    if (this.OnTransfareFailed != null)
                    {
                        this.OnTransfareFailed(this);
                    }
                }
                else
                {
                    PartStatus status = this.parts[info4.FullName];
                    // The result carries the part's full size and the whole track's size,
                    // replacing the unknown -1 and the earlier total.
                    status.totalsize = part.Result.TotalSize;
                    this.totalSize = part.Result.TrackSize;
                    System.IO.FileStream stream = null;
                    BinaryWriter writer = null;
                    System.Exception exception = null;
                    // Up to five write attempts, 250 ms apart. Data goes to SegmentNumber ×
                    // 0x80000, e.g. segment 2 at byte 1,048,576, and OpenOrCreate keeps bytes
                    // already on disk.
                    for (int i = 0; i < 5; i++)
                    {
                        try
                        {
                            stream = new System.IO.FileStream(targetPath, FileMode.OpenOrCreate, FileAccess.Write);
                            stream.Seek(((long) part.SegmentNumber) * 0x80000L, SeekOrigin.Begin);
                            writer = new BinaryWriter(stream);
                            writer.Write(part.Result.Data);
                            exception = null;
                        }
                        catch (System.Exception exception2)
                        {
                            exception = exception2;
                        }
                        finally
                        {
                            // Close errors are swallowed so they cannot replace the write outcome
                            // or break out of the retry loop.
                            try
                            {
                                if (writer != null)
                                {
                                    writer.Close();
                                }
                                if (stream != null)
                                {
                                    stream.Close();
                                    stream.Dispose();
                                }
                            }
                            catch
                            {
                            }
                        }
                        if (exception == null)
                        {
                            break;
                        }
                        Thread.Sleep(250);
                    }
                    // All five attempts failed: report through Program.ProgramError, fail with
                    // LOCAL_SAVE_ERROR and delete the track.
                    if (exception != null)
                    {
                        Program.ProgramError(new System.ApplicationException("error during writing downloaded data into file" + info4.FullName, exception));
                        this.resultDown = NetSync.Operations.NetGetTrackFilePartResultType.LOCAL_SAVE_ERROR;
                        this.error = true;
                        this.completed = true;
                        this.manager.Delete(this.track);
                        this.sync.Save();
                        if (this.OnTransfareFailed != null)
                        {
                            this.OnTransfareFailed(this);
                        }
                    }
                    else
                    {
                        // Replace the part's old contribution with its new file length, e.g.
                        // cursize 524,288 and a file now 1,048,576 bytes long add 524,288 to
                        // downSize.
                        this.downSize -= status.cursize;
                        status.cursize = info4.Length;
                        this.downSize += info4.Length;
                        if (this.OnSegmentTransfered != null)
                        {
                            this.OnSegmentTransfered(this);
                        }
                        // The part is done once its file reaches the total from the result;
                        // otherwise request SegmentNumber + 1.
                        if (status.cursize >= status.totalsize)
                        {
                            status.finished = true;
                        }
                        else
                        {
                            NetSync.Operations.NetGetTrackFilePart operation = null;
                            if (status.type != TransfarePartType.video)
                            {
                                operation = new NetSync.Operations.NetGetTrackFilePart(this.track, part.SegmentNumber + 1, status.type, status.name);
                            }
                            else
                            {
                                // Video may switch to the ranged HTTP path when a desktop URL
                                // exists and the licence info is expirable or demo days remain.
                                // That path then drives the rest of the video and the remaining
                                // parts.
                                if ((this.fastRequestEnabled && !string.IsNullOrEmpty(this.track.NetInfo.VideoDesktopUrl)) && ((this.sync.LicenceExpirationInfo != null) && this.sync.LicenceExpirationInfo.IsExpiredAble))
                                {
                                    this.StartFastClient();
                                    this.sync.Save();
                                    return;
                                }
                                if ((this.fastRequestEnabled && !string.IsNullOrEmpty(this.track.NetInfo.VideoDesktopUrl)) && (this.sync.DemoFreeDays > 0))
                                {
                                    this.StartFastClient();
                                    this.sync.Save();
                                    return;
                                }
                                // Otherwise the next video segment uses the video form of the
                                // operation, which takes no part name.
                                operation = new NetSync.Operations.NetGetTrackFilePart(this.track, part.SegmentNumber + 1);
                            }
                            // The new operation takes over the pause state and this handler before
                            // it is queued and the queue is saved.
                            this.currentDownOperation = operation;
                            this.currentDownOperation.Finished += new NetOperationAction(currentDownOperation_Finished);
                            this.currentDownOperation.Puased = this.paused;
                            this.sync.Operations.Add(operation);
                            this.sync.Save();
                            return;
                        }
                        // A finished video gets a snapshot through TrackVideoShot.
                        if (status.type == TransfarePartType.video)
                        {
                            TrackVideoShot shot = new TrackVideoShot();
                            shot.TracksToSnapShot.Add(this.track);
                            shot.Start();
                        }
                        // Start the first unfinished part at segment 0, in the order PartStats
                        // returns them.
                        PartStatus[] partStats = this.PartStats;
                        for (int j = 0; j < partStats.Length; j++)
                        {
                            PartStatus status2 = partStats[j];
                            if (!status2.finished)
                            {
                                NetSync.Operations.NetGetTrackFilePart operation2 = null;
                                if (status2.type != TransfarePartType.video)
                                {
                                    operation2 = new NetSync.Operations.NetGetTrackFilePart(this.track, 0, status2.type, status2.name);
                                }
                                else
                                {
                                    // Stream-only downloads do not fetch the video. Marking the
                                    // shared PartStatus finished keeps it out of later scans.
                                    if (this.streamOnly)
                                    {
                                        status2.finished = true;
                                        continue;
                                    }
                                    if ((this.fastRequestEnabled && !string.IsNullOrEmpty(this.track.NetInfo.VideoDesktopUrl)) && ((this.sync.LicenceExpirationInfo != null) && this.sync.LicenceExpirationInfo.IsExpiredAble))
                                    {
                                        this.StartFastClient();
                                        this.sync.Save();
                                        return;
                                    }
                                    if ((this.fastRequestEnabled && !string.IsNullOrEmpty(this.track.NetInfo.VideoDesktopUrl)) && (this.sync.DemoFreeDays > 0))
                                    {
                                        this.StartFastClient();
                                        this.sync.Save();
                                        return;
                                    }
                                    operation2 = new NetSync.Operations.NetGetTrackFilePart(this.track, 0);
                                }
                                this.currentDownOperation = operation2;
                                this.currentDownOperation.Finished += new NetOperationAction(currentDownOperation_Finished);
                                this.currentDownOperation.Puased = this.paused;
                                this.sync.Operations.Add(operation2);
                                this.sync.Save();
                                return;
                            }
                        }
                        // No unfinished part remains, so the download has succeeded.
                        this.currentDownOperation = null;
                        this.error = false;
                        this.completed = true;
                        if (this.OnTransfareFinish != null)
                        {
                            this.OnTransfareFinish(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tells whether path resolves inside baseDir once both are made absolute. The base gets a
        /// trailing separator so a sibling such as images2 does not pass as inside images, the
        /// match ignores case, and an empty base means the current directory. E.g. base C:\t\images
        /// and path C:\t\images\..\a.jpg resolve to C:\t\a.jpg, which is outside.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Requests the next range of the video over HTTP, starting after the bytes already on
        /// disk. It records route_&lt;GID&gt; in the VideoRoutesToDownload setting and remembers
        /// the starting sizes for progress. It then asks for bytes initSize through initSize +
        /// 5,242,880; e.g. with 10,000,000 bytes on disk the range ends at 15,242,880. The response
        /// arrives asynchronously in fastRequest_DownloadDataCompleted.
        /// </summary>
        private void StartFastClient()
        {
            System.IO.FileInfo info = new System.IO.FileInfo(this.track.VideoPath);
            long initSize = 0L;
            this.trackNet = this.track.NetInfo;
            if (info.Exists)
            {
                initSize = info.Length;
            }
            // The setting list is created on first use, and the entry is added once and saved only
            // when it changes.
            if (NetSyncSettings.Default.VideoRoutesToDownload == null)
            {
                NetSyncSettings.Default.VideoRoutesToDownload = new StringCollection();
                NetSyncSettings.Default.VideoRoutesToDownload.Add(string.Format("route_{0}", this.track.GID));
                NetSyncSettings.Default.Save();
            }
            else if (!NetSyncSettings.Default.VideoRoutesToDownload.Contains(string.Format("route_{0}", this.track.GID)))
            {
                NetSyncSettings.Default.VideoRoutesToDownload.Add(string.Format("route_{0}", this.track.GID));
                NetSyncSettings.Default.Save();
            }
            this.fastRequestInitSize = initSize;
            this.fastRequestInitTotalSize = this.downSize;
            this.fastRequest = (System.Net.HttpWebRequest) WebRequest.Create(new Uri(this.track.NetInfo.VideoDesktopUrl));
            // AddRange takes an inclusive end, so one response holds up to 5,242,881 bytes.
            this.fastRequest.AddRange(initSize, initSize + 5242880L);
            this.fastRequest.BeginGetResponse(new AsyncCallback(this.fastRequest_DownloadDataCompleted), null);
        }

        /// <summary>
        /// Maps a progress report onto the video entry and downSize, offset by the sizes recorded
        /// when the request started; e.g. 8,000,000 bytes on disk and 100,000 received give cursize
        /// 8,100,000. An entry created here is not stored in parts.
        /// </summary>
        private void fastRequest_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            System.IO.FileInfo info = new System.IO.FileInfo(this.track.VideoPath);
            PartStatus status = null;
            if (this.parts.ContainsKey(info.FullName))
            {
                status = this.parts[info.FullName];
            }
            else
            {
                status = new PartStatus();
            }
            status.cursize = this.fastRequestInitSize + e.BytesReceived;
            this.downSize = this.fastRequestInitTotalSize + e.BytesReceived;
            if (this.OnSegmentTransfered != null)
            {
                this.OnSegmentTransfered(this);
            }
        }

        /// <summary>
        /// Common failure path for the ranged download. Whatever the state, it closes the response
        /// objects that exist. Only when neither paused nor stopped does it drop the route entry,
        /// fail with GENERAL_ERROR and delete the local track, so an abort caused by pausing or
        /// termination ends quietly.
        /// </summary>
        private void fastRequest_Fail()
        {
            if (this.fastResponseFile != null)
            {
                this.fastResponseFile.Dispose();
            }
            if (this.fastResponseStream != null)
            {
                this.fastResponseStream.Dispose();
            }
            if (this.fastResponse != null)
            {
                this.fastResponse.Close();
            }
            if (!this.paused && !this.stoped)
            {
                if (NetSyncSettings.Default.VideoRoutesToDownload.Contains(string.Format("route_{0}", this.track.GID)))
                {
                    NetSyncSettings.Default.VideoRoutesToDownload.Remove(string.Format("route_{0}", this.track.GID));
                    NetSyncSettings.Default.Save();
                }
                this.fastRequest = null;
                this.resultDown = NetSync.Operations.NetGetTrackFilePartResultType.GENERAL_ERROR;
                this.error = true;
                this.completed = true;
                this.error = true;
                this.manager.Delete(this.track);
                this.sync.Save();
                if (this.OnTransfareFailed != null)
                {
                    this.OnTransfareFailed(this);
                }
            }
        }

        /// <summary>
        /// Response callback that marshals handling to the main form's thread with Invoke. An
        /// exception from the handler, e.g. from an aborted request, comes back through Invoke and
        /// is routed to fastRequest_Fail; with no main form nothing further runs.
        /// </summary>
        private void fastRequest_DownloadDataCompleted(IAsyncResult e)
        {
            try
            {
                Program.MainForm.Invoke(new AsyncCallback(this.fastRequest_DownloadDataCompletedSaveCall), new object[] { e });
            }
            catch
            {
                if (Program.MainForm != null)
                {
                    Program.MainForm.Invoke(new ThreadStart(this.fastRequest_Fail));
                }
            }
        }

        /// <summary>
        /// Read callback, marshalled the same way as the response callback, with failures routed to
        /// fastRequest_Fail.
        /// </summary>
        private void fastRequest_SegmentRead(IAsyncResult e)
        {
            try
            {
                Program.MainForm.Invoke(new AsyncCallback(this.fastRequest_SegmentReadSafe), new object[] { e });
            }
            catch (System.Exception)
            {
                if (Program.MainForm != null)
                {
                    Program.MainForm.Invoke(new ThreadStart(this.fastRequest_Fail));
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread for each completed read. A positive count is appended to the file,
        /// added to downSize and followed by the next 1024-byte read; a zero count means the range
        /// response is exhausted.
        /// </summary>
        private void fastRequest_SegmentReadSafe(IAsyncResult e)
        {
            int len = this.fastResponseStream.EndRead(e);
            if (len > 0)
            {
                this.fastResponseFile.Write(this.fastResponseBuffer, 0, len);
                this.downSize += len;
                this.fastResponseStream.BeginRead(this.fastResponseBuffer, 0, 0x400, new AsyncCallback(this.fastRequest_SegmentRead), null);
            }
            else
            {
                // Range finished: close the streams and take the video's progress from the file
                // length on disk.
                this.fastResponseFile.Dispose();
                this.fastResponseStream.Close();
                this.fastResponse.Close();
                System.IO.FileInfo info = new System.IO.FileInfo(this.track.VideoPath);
                PartStatus status = this.parts[info.FullName];
                status.cursize = info.Length;
                // Still shorter than the video size in the net info: report progress and request
                // the next range from the new length.
                if (status.cursize < this.track.NetInfo.VideoSize)
                {
                    if (this.OnSegmentTransfered != null)
                    {
                        this.OnSegmentTransfered(this);
                    }
                    this.StartFastClient();
                }
                else
                {
                    // Video complete: drop the route entry, take a snapshot, mark the entry
                    // finished and continue with the remaining parts through segment operations.
                    if (NetSyncSettings.Default.VideoRoutesToDownload.Contains(string.Format("route_{0}", this.track.GID)))
                    {
                        NetSyncSettings.Default.VideoRoutesToDownload.Remove(string.Format("route_{0}", this.track.GID));
                        NetSyncSettings.Default.Save();
                    }
                    TrackVideoShot shot = new TrackVideoShot();
                    shot.TracksToSnapShot.Add(this.track);
                    shot.Start();
                    status.finished = true;
                    this.fastRequest = null;
                    PartStatus[] partStats = this.PartStats;
                    for (int i = 0; i < partStats.Length; i++)
                    {
                        PartStatus status2 = partStats[i];
                        if (!status2.finished)
                        {
                            NetSync.Operations.NetGetTrackFilePart operation = null;
                            // The video is finished by now, so any remaining part is fetched with
                            // the named-part form from segment 0.
                            operation = new NetSync.Operations.NetGetTrackFilePart(this.track, 0, status2.type, status2.name);
                            this.currentDownOperation = operation;
                            this.currentDownOperation.Finished += new NetOperationAction(currentDownOperation_Finished);
                            this.currentDownOperation.Puased = this.paused;
                            this.sync.Operations.Add(operation);
                            this.sync.Save();
                            return;
                        }
                    }
                    this.currentDownOperation = null;
                    this.error = false;
                    this.completed = true;
                    // Records SUCCESS as the download result before raising the finish event.
                    this.resultDown = NetSync.Operations.NetGetTrackFilePartResultType.SUCCESS;
                    if (this.OnTransfareFinish != null)
                    {
                        this.OnTransfareFinish(this);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the response on the UI thread. An incomplete call or no response fails the
        /// transfer unless paused, without deleting the track. Otherwise the file opens in Append
        /// mode, so new bytes follow the initSize bytes the range started at, and the first read
        /// begins.
        /// </summary>
        private void fastRequest_DownloadDataCompletedSaveCall(IAsyncResult e)
        {
            if (!e.IsCompleted || !this.fastRequest.HaveResponse)
            {
                if (!this.paused)
                {
                    if (NetSyncSettings.Default.VideoRoutesToDownload.Contains(string.Format("route_{0}", this.track.GID)))
                    {
                        NetSyncSettings.Default.VideoRoutesToDownload.Remove(string.Format("route_{0}", this.track.GID));
                        NetSyncSettings.Default.Save();
                    }
                    this.fastRequest = null;
                    this.resultDown = NetSync.Operations.NetGetTrackFilePartResultType.GENERAL_ERROR;
                    this.error = true;
                    this.completed = true;
                    if (this.OnTransfareFailed != null)
                    {
                        this.OnTransfareFailed(this);
                    }
                }
            }
            else
            {
                this.fastResponse = (System.Net.HttpWebResponse) this.fastRequest.EndGetResponse(e);
                System.IO.FileInfo info = new System.IO.FileInfo(this.track.VideoPath);
                // Creates the video folder when it does not exist yet.
                if (!info.Directory.Exists)
                {
                    info.Directory.Create();
                }
                this.fastResponseFile = new System.IO.FileStream(info.FullName, FileMode.Append, FileAccess.Write);
                this.fastResponseStream = this.fastResponse.GetResponseStream();
                this.fastResponseBuffer = new byte[0x400];
                this.fastResponseStream.BeginRead(this.fastResponseBuffer, 0, 0x400, new AsyncCallback(this.fastRequest_SegmentRead), null);
            }
        }

        /// <summary>
        /// Resumes a ranged video download for a stored track given by GID. A missing track, or one
        /// without net info, only marks the transfer completed, with no error flag and no sync or
        /// manager reference kept. Otherwise the part entries are built and a range request starts
        /// at once.
        /// </summary>
        public NetTrackTransfareControl(NetSynchronization sync, Data.Track.TracksManager manager, int TrackID)
        {
            Data.Track.Track trackByGID = manager.GetTrackByGID(TrackID);
            if (trackByGID == null)
            {
                this.completed = true;
            }
            else if (trackByGID.NetInfo == null)
            {
                this.completed = true;
            }
            else
            {
                this.sync = sync;
                this.manager = manager;
                this.track = trackByGID;
                this.trackNet = trackByGID.NetInfo;
                if (this.track.NetInfo != null)
                {
                    this.totalSize = this.track.NetInfo.TrackSize;
                }
                this.SetPartsStats();
                this.StartFastClient();
            }
        }

        /// <summary>
        /// Starts downloading a track known only by its net info. If the manager already has a
        /// track with that GID, the transfer is marked completed and nothing is queued. Otherwise a
        /// NetGetTrackData operation is queued, and its Finished event drives the rest.
        /// </summary>
        public NetTrackTransfareControl(NetSynchronization sync, Data.Track.TracksManager manager, Data.Track.TrackNetInfo t, bool streamOnly)
        {
            this.sync = sync;
            this.manager = manager;
            this.streamOnly = streamOnly;
            this.track = null;
            this.trackNet = t;
            this.dir = TransfareDirection.download;
            this.totalSize = t.TrackSize;
            if ((t == null) || (manager == null) || (sync == null))
            {
                throw new System.ArgumentException("wrong parameters track,manager,sync cannot by null!!!");
            }
            if (manager.GetTrackByGID(t.GID) != null)
            {
                this.completed = true;
            }
            else
            {
                this.opGetData = new NetSync.Operations.NetGetTrackData(t);
                this.opGetData.Finished += new NetOperationAction(opGetData_Finished);
                sync.Operations.Add(this.opGetData);
            }
        }

        /// <summary>
        /// Handles the track-data result. Errors map deactivated and locked results to their own
        /// codes and fail. Success saves the track locally, registers it with the manager, clears
        /// stale part files for a known track and starts the first part. Nothing happens once
        /// TerminateDownload has set stoped.
        /// </summary>
        private void opGetData_Finished(NetOperation op)
        {
            System.IO.FileInfo info;
            System.IO.DirectoryInfo info2;
            System.IO.DirectoryInfo info3;
            if (!this.stoped)
            {
                if (op.IsError)
                {
                    this.resultDown = NetSync.Operations.NetGetTrackFilePartResultType.GENERAL_ERROR;
                    if (this.opGetData.Result == NetSync.Operations.NetGetTrackDataResult.deactivated)
                    {
                        this.resultDown = NetSync.Operations.NetGetTrackFilePartResultType.TRACK_DEACTIVATED;
                    }
                    if (this.opGetData.Result == NetSync.Operations.NetGetTrackDataResult.locked)
                    {
                        this.resultDown = NetSync.Operations.NetGetTrackFilePartResultType.TRACK_LOCKED;
                    }
                    this.error = true;
                    this.completed = true;
                    if (this.OnTransfareFailed != null)
                    {
                        this.OnTransfareFailed(this);
                    }
                }
                else
                {
                    if (this.track == null)
                    {
                        // A new track gets the first unused downloadedtrack_N folder under the
                        // tracks path, counting from 1; e.g. with _1 and _2 present it creates
                        // downloadedtrack_3.
                        System.IO.DirectoryInfo info4 = new System.IO.DirectoryInfo(Data.Utils.GetTracksPath());
                        int num = 1;
                        while (new System.IO.DirectoryInfo(string.Format("{0}\\downloadedtrack_{1}", info4.FullName, num)).Exists)
                        {
                            num++;
                        }
                        System.IO.DirectoryInfo info5 = new System.IO.DirectoryInfo(string.Format("{0}\\downloadedtrack_{1}", info4.FullName, num));
                        info5.Create();
                        // The stream-only choice is stored with the saved track data.
                        this.opGetData.TrackNet.TrackData.StreamOnly = this.streamOnly;
                        if (!Data.Track.Track.Save(this.opGetData.TrackNet.TrackData, info5.FullName))
                        {
                            this.resultDown = NetSync.Operations.NetGetTrackFilePartResultType.LOCAL_SAVE_ERROR;
                            this.error = true;
                            this.completed = true;
                            if (this.OnTransfareFailed != null)
                            {
                                this.OnTransfareFailed(this);
                            }
                            return;
                        }
                        // Only after a successful save does the downloaded data become the tracked
                        // object, with the net info given at construction attached.
                        this.track = this.opGetData.TrackNet.TrackData;
                        this.track.NetInfo = this.trackNet;
                        this.manager.Add(this.track);
                    }
                    else
                    {
                        // A known track is overwritten in its own folder, and its manager entry is
                        // swapped for the new object, which keeps the old net info.
                        if (!Data.Track.Track.Save(this.opGetData.TrackResult, this.track.Dir))
                        {
                            this.resultDown = NetSync.Operations.NetGetTrackFilePartResultType.LOCAL_SAVE_ERROR;
                            this.error = true;
                            this.completed = true;
                            if (this.OnTransfareFailed != null)
                            {
                                this.OnTransfareFailed(this);
                            }
                            return;
                        }
                        this.manager.Remove(this.track);
                        this.opGetData.TrackResult.NetInfo = this.track.NetInfo;
                        this.track = this.opGetData.TrackResult;
                        if ((this.track.NetInfo != null) && !string.IsNullOrEmpty(this.track.Video))
                        {
                            info = new System.IO.FileInfo(this.track.VideoPath);
                            // A video file is kept only if its length equals the net info size or
                            // the original video size; any other length is deleted so it is
                            // fetched again, and delete errors are ignored.
                            if ((info.Exists && (info.Length != this.track.NetInfo.VideoSize)) && (info.Length != this.track.OriginalVideoSize))
                            {
                                try
                                {
                                    info.Delete();
                                }
                                catch
                                {
                                }
                            }
                        }
                        // Image and sound folders are removed entirely, so every image and sound
                        // is downloaded again; delete errors are ignored.
                        info2 = new System.IO.DirectoryInfo(this.track.ImagesDir);
                        try
                        {
                            if (info2.Exists)
                            {
                                info2.Delete(true);
                            }
                        }
                        catch
                        {
                        }
                        info3 = new System.IO.DirectoryInfo(this.track.SoundsDir);
                        try
                        {
                            if (info3.Exists)
                            {
                                info3.Delete(true);
                            }
                        }
                        catch
                        {
                        }
                        this.manager.Add(this.track);
                    }
                    // Build the part entries from the files now on disk before choosing what to
                    // fetch.
                    this.SetPartsStats();
                    PartStatus[] partStats = this.PartStats;
                    // No parts: the track data alone completes the download.
                    if (partStats.Length == 0)
                    {
                        this.error = false;
                        this.completed = true;
                        if (this.OnTransfareFinish != null)
                        {
                            this.OnTransfareFinish(this);
                        }
                    }
                    else if ((partStats[0].type == TransfarePartType.video) && (this.streamOnly && (partStats.Length == 1)))
                    {
                        // A stream-only track whose single part is the video needs nothing more.
                        partStats[0].finished = true;
                        this.error = false;
                        this.completed = true;
                        if (this.OnTransfareFinish != null)
                        {
                            this.OnTransfareFinish(this);
                        }
                    }
                    else
                    {
                        // Otherwise start the first entry PartStats returns, at segment 0. A video
                        // entry may switch to the ranged HTTP path under the same licence or demo
                        // condition as in the segment handler.
                        NetSync.Operations.NetGetTrackFilePart part = null;
                        PartStatus status = partStats[0];
                        if (status.type != TransfarePartType.video)
                        {
                            part = new NetSync.Operations.NetGetTrackFilePart(this.track, 0, status.type, status.name);
                        }
                        else
                        {
                            if ((this.fastRequestEnabled && !string.IsNullOrEmpty(this.track.NetInfo.VideoDesktopUrl)) && ((this.sync.LicenceExpirationInfo != null) && this.sync.LicenceExpirationInfo.IsExpiredAble))
                            {
                                this.StartFastClient();
                                this.sync.Save();
                                return;
                            }
                            if ((this.fastRequestEnabled && !string.IsNullOrEmpty(this.track.NetInfo.VideoDesktopUrl)) && (this.sync.DemoFreeDays > 0))
                            {
                                this.StartFastClient();
                                this.sync.Save();
                                return;
                            }
                            part = new NetSync.Operations.NetGetTrackFilePart(this.track, 0);
                        }
                        // This first operation does not copy the pause state; its Finished event
                        // leads into currentDownOperation_Finished.
                        this.currentDownOperation = part;
                        this.currentDownOperation.Finished += new NetOperationAction(currentDownOperation_Finished);
                        this.sync.Operations.Add(part);
                        this.sync.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Starts a transfer for a track object already in hand. A download needs a track that is
        /// not local-new and that has net info; it queues NetGetTrackData, and opGetData_Finished
        /// later replaces the local files. For an upload only the fields are set, and no operation
        /// is queued here.
        /// </summary>
        public NetTrackTransfareControl(NetSynchronization sync, Data.Track.TracksManager manager, Data.Track.Track t, TransfareDirection direction)
        {
            this.sync = sync;
            this.manager = manager;
            this.track = t;
            this.trackNet = null;
            this.dir = direction;
            this.streamOnly = t.StreamOnly;
            if ((t == null) || (manager == null) || (sync == null))
            {
                throw new System.ArgumentException("wrong parameters track,manager,sync cannot by null!!!");
            }
            if ((direction == TransfareDirection.download) && t.IsLocalNew)
            {
                throw new System.ApplicationException("New track is not possible to download from net !!!");
            }
            if (direction == TransfareDirection.download)
            {
                if (t.NetInfo == null)
                {
                    throw new System.ApplicationException("Net info of track to upload is not known it is neesecarry");
                }
                this.totalSize = t.NetInfo.TrackSize;
                this.opGetData = new NetSync.Operations.NetGetTrackData(t);
                this.opGetData.Finished += new NetOperationAction(opGetData_Finished);
                sync.Operations.Add(this.opGetData);
            }
        }

        /// <summary>
        /// Continues an upload after a NetSetTrackData operation. An error or unfinished operation
        /// ends the transfer with an error, and already-uploaded or reactivated results end it
        /// successfully with nothing to send. Other results build the part list, with the video
        /// included only for the with-video results, and queue the first part.
        /// </summary>
        public NetTrackTransfareControl(NetSynchronization sync, Data.Track.TracksManager manager, NetSync.Operations.NetSetTrackData opSend)
        {
            this.track = opSend.Track;
            this.trackNet = this.track.NetInfo;
            this.sync = sync;
            this.manager = manager;
            this.paused = opSend.Puased;
            this.dir = TransfareDirection.upload;
            if (opSend.IsError || !opSend.IsFinished)
            {
                this.completed = true;
                this.error = true;
            }
            else if ((opSend.ResultCode == NetSync.Operations.NetSetTrackData.NetSetTrackDataResultType.SUCCESS_TRACK_ALREADY_UPLOADED) || (opSend.ResultCode == NetSync.Operations.NetSetTrackData.NetSetTrackDataResultType.SUCCESS_ALL_REACTIVATED) || (opSend.ResultCode == NetSync.Operations.NetSetTrackData.NetSetTrackDataResultType.SUCCESS_TRACK_ALREADY_UPLOADED))
            {
                this.completed = true;
                this.error = false;
            }
            else
            {
                this.videoNeed = (opSend.ResultCode == NetSync.Operations.NetSetTrackData.NetSetTrackDataResultType.SUCCESS_WITH_VIDEO) || (opSend.ResultCode == NetSync.Operations.NetSetTrackData.NetSetTrackDataResultType.SUCCESS_WITH_VIDEO_REACTIVATED);
                this.SetPartsStats();
                PartStatus[] partStats = this.PartStats;
                // No part files: nothing beyond the track data is sent.
                if (partStats.Length == 0)
                {
                    this.completed = true;
                    this.error = false;
                }
                else
                {
                    // The first entry is sent first; its path here puts a backslash between folder
                    // and name.
                    PartStatus status = partStats[0];
                    System.IO.FileInfo actualFile = null;
                    switch (status.type)
                    {
                        case TransfarePartType.image:
                            actualFile = new System.IO.FileInfo(this.track.ImagesDir + @"\" + status.name);
                            break;

                        case TransfarePartType.sound:
                            actualFile = new System.IO.FileInfo(this.track.SoundsDir + @"\" + status.name);
                            break;

                        case TransfarePartType.video:
                            actualFile = new System.IO.FileInfo(this.track.VideoPath);
                            break;
                    }
                    // The cast between the two part-type enums relies on matching numeric values
                    // for image, sound and video; the last argument repeats the video decision.
                    this.currentSendOperation = new NetSync.Operations.NetSetTrackFilePart(this.track.GID, actualFile, (NetSync.Operations.TrackFilePartType) status.type, (opSend.ResultCode == NetSync.Operations.NetSetTrackData.NetSetTrackDataResultType.SUCCESS_WITH_VIDEO) || (opSend.ResultCode == NetSync.Operations.NetSetTrackData.NetSetTrackDataResultType.SUCCESS_WITH_VIDEO_REACTIVATED));
                    this.currentSendOperation.Puased = this.Paused;
                    this.currentSendOperation.Finished += new NetOperationAction(currentSendOperation_Finished);
                    this.sync.Operations.Add(this.currentSendOperation);
                    this.sync.Save();
                }
            }
        }

        /// <summary>
        /// Resumes an upload from a persisted file-part operation. A track GID that no longer
        /// resolves ends it with an error. Otherwise the operation's video flag is kept, its
        /// Finished event is wired, and the part entries are rebuilt from its progress.
        /// </summary>
        public NetTrackTransfareControl(NetSynchronization sync, Data.Track.TracksManager manager, NetSync.Operations.NetSetTrackFilePart op)
        {
            this.sync = sync;
            this.manager = manager;
            this.paused = op.Puased;
            this.dir = TransfareDirection.upload;
            this.track = manager.GetTrackByGID(op.TrackID);
            if (this.track == null)
            {
                this.completed = true;
                this.error = true;
            }
            else
            {
                this.trackNet = this.track.NetInfo;
                this.videoNeed = op.NeedVideo;
                this.currentSendOperation = op;
                this.currentSendOperation.Finished += new NetOperationAction(currentSendOperation_Finished);
                this.SetPartsStats();
            }
        }

        /// <summary>
        /// Handles the end of each upload operation. Errors retry or fail; success refreshes the
        /// part entries and follows the result code. SUCCESS_COMPLETED finishes,
        /// SUCCESS_NEXT_FILES_NEED moves to the next file not yet finished, and SUCCESS sends the
        /// next segment of the same file. Any other success code leaves nothing queued.
        /// </summary>
        private void currentSendOperation_Finished(NetOperation op)
        {
            // After TerminateUpload the field is null and late callbacks are ignored.
            if (this.currentSendOperation != null)
            {
                this.resultSend = this.currentSendOperation.Result;
                if (this.currentSendOperation.IsError)
                {
                    this.currentSendOperation.TransfareAttemp++;
                    // Log and connection errors retry after Recertificate while the incremented
                    // attempt count stays below 5; others fail at once, leaving the local track in
                    // place.
                    if (this.currentSendOperation.TransfareAttemp < 5)
                    {
                        if ((this.currentSendOperation.Result == NetSync.Operations.NetSetTrackFilePartResultType.ERROR_LOG) || (this.currentSendOperation.Result == NetSync.Operations.NetSetTrackFilePartResultType.ERROR_CONNECTION))
                        {
                            this.currentSendOperation.Restart();
                            this.sync.Operations.Add(this.currentSendOperation);
                            this.sync.Recertificate();
                            this.sync.Save();
                            return;
                        }
                    }
                    this.completed = true;
                    this.error = true;
                    if (this.OnTransfareFailed != null)
                    {
                        this.OnTransfareFailed(this);
                    }
                }
                else
                {
                    // Refreshed before the result is read, so counts reflect the operation that
                    // just ended, e.g. a file at segment 2 counts 1,048,576 bytes.
                    this.SetPartsStats();
                    if (this.currentSendOperation.Result == NetSync.Operations.NetSetTrackFilePartResultType.SUCCESS_COMPLETED)
                    {
                        this.completed = true;
                        this.error = false;
                        if (this.OnTransfareFinish != null)
                        {
                            this.OnTransfareFinish(this);
                        }
                        this.sync.Save();
                    }
                    else
                    {
                        if (this.OnSegmentTransfered != null)
                        {
                            this.OnSegmentTransfered(this);
                        }
                        if (this.currentSendOperation.Result == NetSync.Operations.NetSetTrackFilePartResultType.SUCCESS_NEXT_FILES_NEED)
                        {
                            PartStatus[] partStats = this.PartStats;
                            System.IO.FileInfo needFile = null;
                            PartStatus byStatus = null;
                            // Pick the first part, in PartStats order, whose full path is not in
                            // the operation's FinishedFiles.
                            foreach (PartStatus status in partStats)
                            {
                                switch (status.type)
                                {
                                    case TransfarePartType.image:
                                        needFile = new System.IO.FileInfo(this.track.ImagesDir + @"\" + status.name);
                                        break;

                                    case TransfarePartType.sound:
                                        needFile = new System.IO.FileInfo(this.track.SoundsDir + @"\" + status.name);
                                        break;

                                    case TransfarePartType.video:
                                        needFile = new System.IO.FileInfo(this.track.VideoPath);
                                        break;
                                }
                                if (!this.currentSendOperation.FinishedFiles.Contains(needFile.FullName))
                                {
                                    byStatus = status;
                                    break;
                                }
                            }
                            // The result asks for another file, but every local part is listed as
                            // finished: fail with ERROR_LOCALFILESTORE.
                            if (byStatus == null)
                            {
                                this.resultSend = NetSync.Operations.NetSetTrackFilePartResultType.ERROR_LOCALFILESTORE;
                                this.completed = true;
                                this.error = true;
                                this.sync.Save();
                                if (this.OnTransfareFailed != null)
                                {
                                    this.OnTransfareFailed(this);
                                }
                            }
                            else
                            {
                                // The next file starts at segment 0, and the finished operation is
                                // passed to the new one.
                                NetSync.Operations.NetSetTrackFilePart part2 = new NetSync.Operations.NetSetTrackFilePart(this.track.GID, needFile, (NetSync.Operations.TrackFilePartType) byStatus.type, 0, this.currentSendOperation) {
                                    Puased = this.paused
                                };
                                this.currentSendOperation = part2;
                                this.currentSendOperation.Finished += new NetOperationAction(currentSendOperation_Finished);
                                this.sync.Operations.Add(this.currentSendOperation);
                                this.sync.Save();
                            }
                        }
                        else if (this.currentSendOperation.Result == NetSync.Operations.NetSetTrackFilePartResultType.SUCCESS)
                        {
                            // SUCCESS continues the same file with SegmentNumber + 1.
                            System.IO.FileInfo actualFile = new System.IO.FileInfo(this.currentSendOperation.ActualFile);
                            NetSync.Operations.NetSetTrackFilePart part3 = new NetSync.Operations.NetSetTrackFilePart(this.track.GID, actualFile, this.currentSendOperation.ActualFilePartType, this.currentSendOperation.SegmentNumber + 1, this.currentSendOperation);
                            part3.Puased = this.paused;
                            this.currentSendOperation = part3;
                            this.currentSendOperation.Finished += new NetOperationAction(currentSendOperation_Finished);
                            this.sync.Operations.Add(this.currentSendOperation);
                            this.sync.Save();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops a download on request. It marks the transfer stopped and failed, aborts a range
        /// request and drops its route entry, stops and dequeues the current segment operation,
        /// deletes the local track and raises OnTransfareFailed. Calls in the upload direction do
        /// nothing. Setting stoped first makes a later fastRequest_Fail from the abort, and a
        /// pending opGetData_Finished, end without further action.
        /// </summary>
        public void TerminateDownload()
        {
            if (this.dir == TransfareDirection.download)
            {
                this.stoped = true;
                this.error = true;
                this.completed = true;
                if (this.fastRequest != null)
                {
                    this.fastRequest.Abort();
                    this.fastRequest = null;
                    if (NetSyncSettings.Default.VideoRoutesToDownload.Contains(string.Format("route_{0}", this.track.GID)))
                    {
                        NetSyncSettings.Default.VideoRoutesToDownload.Remove(string.Format("route_{0}", this.track.GID));
                        NetSyncSettings.Default.Save();
                    }
                }
                if (this.currentDownOperation != null)
                {
                    this.currentDownOperation.ManualStop();
                    this.sync.Operations.Remove(this.currentDownOperation);
                    this.currentDownOperation = null;
                }
                if (this.track != null)
                {
                    this.manager.Delete(this.track);
                }
                if (this.OnTransfareFailed != null)
                {
                    this.OnTransfareFailed(this);
                }
            }
        }

        /// <summary>
        /// Ends the upload when a finished, error-free termination operation names this same Track
        /// object, compared by reference. The current send operation is stopped and dequeued, the
        /// ManagedTracks update info is cleared and OnTransfareFailed is raised; any other
        /// operation is ignored.
        /// </summary>
        public void TerminateUpload(NetSync.Operations.NetTerminateTrackUpload op)
        {
            if (!(!op.IsFinished || op.IsError))
            {
                if (object.ReferenceEquals(op.Track, this.track))
                {
                    this.stoped = true;
                    this.error = true;
                    this.completed = true;
                    if (this.currentSendOperation != null)
                    {
                        this.currentSendOperation.ManualStop();
                        this.sync.Operations.Remove(this.currentSendOperation);
                        this.currentSendOperation = null;
                    }
                    this.sync.ManagedTracks.ClearUpdateInfo();
                    if (this.OnTransfareFailed != null)
                    {
                        this.OnTransfareFailed(this);
                    }
                }
            }
        }

        public bool Stopped
        {
            get
            {
                return this.stoped;
            }
        }

        public long TotalSize
        {
            get
            {
                return this.totalSize;
            }
        }

        public long TransfaredSize
        {
            get
            {
                return this.downSize;
            }
        }

        public bool StreamOnly
        {
            get
            {
                return this.streamOnly;
            }
        }

        /// <summary>
        /// Prefers the net info kept in the field, falls back to the track's current NetInfo, and
        /// returns null when neither exists.
        /// </summary>
        public Data.Track.TrackNetInfo TrackNet
        {
            get
            {
                if (this.trackNet != null)
                {
                    return this.trackNet;
                }
                if (this.track != null)
                {
                    return this.track.NetInfo;
                }
                return null;
            }
        }

        public Data.Track.Track Track
        {
            get
            {
                return this.track;
            }
        }

        public NetSync.Operations.NetGetTrackFilePartResultType DownloadResult
        {
            get
            {
                return this.resultDown;
            }
        }

        public NetSync.Operations.NetSetTrackFilePartResultType UploadResult
        {
            get
            {
                return this.resultSend;
            }
        }

        /// <summary>
        /// Fraction done from 0 to 1: 0 when no total is known, capped at 1; e.g. 3,000,000 of
        /// 12,000,000 bytes gives 0.25.
        /// </summary>
        public double TransfareProgress
        {
            get
            {
                if (this.totalSize <= 0L)
                {
                    return 0.0;
                }
                double num = ((double) this.downSize) / ((double) this.totalSize);
                if (num > 1.0)
                {
                    num = 1.0;
                }
                return num;
            }
        }

        /// <summary>
        /// Returns a fresh array over the same PartStatus objects, so changing an element's fields
        /// changes the stored entry, while entries added later do not appear in it.
        /// </summary>
        public PartStatus[] PartStats
        {
            get
            {
                PartStatus[] array = new PartStatus[this.parts.Values.Count];
                this.parts.Values.CopyTo(array, 0);
                return array;
            }
        }

        /// <summary>
        /// Together with TransfareError this gives the outcome: completed with no error is success.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return this.completed;
            }
        }

        public bool TransfareError
        {
            get
            {
                return this.error;
            }
        }

        public TransfareDirection Direction
        {
            get
            {
                return this.dir;
            }
        }

        /// <summary>
        /// Pausing a ranged download aborts the request, and fastRequest_Fail then only closes
        /// streams because paused is set. fastRequest stays non-null, so resuming starts a new
        /// range from the current file length. Without a range request the flag is copied onto the
        /// current operation for the direction, and OnSegmentTransfered lets listeners refresh.
        /// </summary>
        public bool Paused
        {
            get
            {
                return this.paused;
            }
            set
            {
                if (this.paused != value)
                {
                    this.paused = value;
                    if ((this.fastRequest != null) && this.paused)
                    {
                        this.fastRequest.Abort();
                    }
                    else if ((this.fastRequest != null) && !this.paused)
                    {
                        this.fastRequest = null;
                        this.StartFastClient();
                    }
                    else if (this.dir == TransfareDirection.download)
                    {
                        if ((this.currentDownOperation != null) && (this.currentDownOperation.Puased != value))
                        {
                            this.currentDownOperation.Puased = value;
                            if (this.OnSegmentTransfered != null)
                            {
                                this.OnSegmentTransfered(this);
                            }
                        }
                    }
                    else if ((this.currentSendOperation != null) && (this.currentSendOperation.Puased != value))
                    {
                        this.currentSendOperation.Puased = value;
                        if (this.OnSegmentTransfered != null)
                        {
                            this.OnSegmentTransfered(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True while a range request exists, or when an operation is current for the transfer's
        /// direction.
        /// </summary>
        public bool IsPausePosiible
        {
            get
            {
                if (this.fastRequest != null)
                {
                    return true;
                }
                if (this.dir == TransfareDirection.download)
                {
                    return (this.currentDownOperation != null);
                }
                return (this.currentSendOperation != null);
            }
        }
    }
}
