/*
 * Holds one route as a data model and reads and writes it as XML. The model combines altitude
 * points, interesting points and video points, plus descriptive fields and a working directory.
 * Loading goes through XmlSerializer and then a check value derived from GID; saving refreshes
 * that value first so the saved file passes the check. Every setter and every point-list event
 * leads to CallChange, so subscribers to onChange see any edit. The rest of the code turns a
 * distance into a position, slope or video time and back again, and matches a GPS fix to the
 * nearest spot on the profile.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Drawing;

namespace Data.Track
{
    public class Track
    {
        /// <summary>
        /// Limit for the absolute value of Utils.GetSlopeValue between neighbouring altitude
        /// points; CheckOptimalization fails the track if any segment goes past it.
        /// </summary>
        public const double MAXIMUM_ALLOWED_SLOPE = 25;
        


        /// <summary>
        /// Linear scan of preinstaleed_tracks_id. A match exempts the track from the check-value
        /// test in both load paths.
        /// </summary>
        private static bool IsPreinstalledID(int id)
        {
            foreach (int i in preinstaleed_tracks_id)
            {
                if (i == id)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Loads with errors reported (not silent) and with the check-value test turned on.
        /// </summary>
        public static Track Load(string dir)
        {
            return LoadTrack(dir, false, true);
        }

        /// <summary>
        /// Same as Load(dir) but lets the caller hide the error report; the check-value test stays
        /// on.
        /// </summary>
        public static Track Load(string dir, bool silentMode)
        {
            return LoadTrack(dir, silentMode, true);
        }

        /// <summary>
        /// Exposes every LoadTrack option; with checking false, a file whose CheckValue does not
        /// match GID still loads.
        /// </summary>
        public static Track Load(string dir, bool silentMode, bool checking)
        {
            return LoadTrack(dir, silentMode, checking);
        }

        /// <summary>
        /// Same checks as LoadTrack, but the XML comes from a string and is not tied to a folder,
        /// so Dir stays null and the path properties built on it (VideoDir, TrackFilePath,
        /// ImagesDir) return null. Any exception is always reported and gives null.
        /// </summary>
        public static Track LoadFromString(string s, bool checking)
        {
            Track t = null;

            try
            {
                System.Xml.Serialization.XmlSerializer tr = new System.Xml.Serialization.XmlSerializer(typeof(Track));

                StringReader sr = new StringReader(s);

                t = tr.Deserialize(sr) as Track;
                sr.Close();
                sr.Dispose();

                if (t != null)
                {
                    // When GID is positive, GetCheckValue returns a hash, and the stored
                    // CheckValue must exist and match it exactly. When GID is zero or negative
                    // there is no hash, and any stored CheckValue rejects the track. Preinstalled
                    // IDs skip both tests.
                    if (checking && !IsPreinstalledID(t.GID))
                    {
                        string hash = GetCheckValue(t);

                        if (hash != null)
                        {
                            if (t.CheckValue == null)
                                return null;
                            if (t.CheckValue.CompareTo(hash) != 0)
                                return null;
                        }
                        else
                        {
                            if (t.CheckValue != null)
                                return null;
                        }
                    }
                }

                // Also covers XML whose root element did not deserialize into a Track.
                if (t == null)
                    return null;

                // Clears the video-point reposition flag, so a track that was just read does not
                // start with a pending reposition.
                t.VideoPoints.RepositionNeeded = false;
                // Clearing Dir goes through the setter, which may call CallChange; no handlers are
                // attached to a freshly deserialized object yet.
                t.Dir = null;
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
                return null;
            }

            return t;
        }


        /// <summary>
        /// Shared body of the Load overloads. It resolves the folder, deserializes track.xml from
        /// it, applies the same check-value test as LoadFromString and records the folder in Dir.
        /// The silent flag only suppresses the error report; a failure still returns null.
        /// </summary>
        private static Track LoadTrack(string dir, bool silent, bool checking)
        {
            Track t = null;

            // A null result from Utils.FullDirPath ends the load with null before any file access.
            dir = Utils.FullDirPath(dir);
            if (dir == null)
                return null;

            // TRACK_FILE is appended directly with no separator, so this only names a file inside
            // the folder if the resolved path ends with a separator.
            string file = dir;
            file += Track.TRACK_FILE;

            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(file))
                {
                    System.Xml.Serialization.XmlSerializer tr = new System.Xml.Serialization.XmlSerializer(typeof(Track));

                    t = tr.Deserialize(sr) as Track;
                }

                if (t != null)
                {
                    // Same test as in LoadFromString: a positive GID needs a matching CheckValue,
                    // and a non-positive GID must have none, unless the ID is preinstalled.
                    if (checking && !IsPreinstalledID(t.GID))
                    {
                        string hash = GetCheckValue(t);

                        if (hash != null)
                        {
                            if (t.CheckValue == null)
                                return null;
                            if (t.CheckValue.CompareTo(hash) != 0)
                                return null;
                        }
                        else
                        {
                            if (t.CheckValue != null)
                                return null;
                        }
                    }
                }

                if (t == null)
                    return null;

                t.VideoPoints.RepositionNeeded = false;

                // The Dir setter adds a trailing separator if one is missing and raises a change
                // only when the path differs from the current one.
                if (dir != null)
                    t.Dir = dir;
            }
            catch (Exception ex)
            {
                // Missing files, malformed XML and unreadable streams all end here. They give null
                // instead of throwing, so callers must test the result.
                if (!silent)
                    Program.ProgramError("error in loading track", ex);
                return null;
            }

            return t;
        }



        /// <summary>
        /// Writes the track as track.xml. With dir null, it writes back to the track's own
        /// TrackFilePath; otherwise it writes into the resolved folder, which then becomes the
        /// track's Dir. Returns false on any failure and reports it.
        /// </summary>
        public static bool Save(Track track, string dir)
        {

            string file;

            // If the track has no Dir either, TrackFilePath is null, the StreamWriter constructor
            // throws, and the catch below reports it and returns false.
            if (dir == null)
            {
                file = track.TrackFilePath;
            }
            else
            {
                dir = Utils.FullDirPath(dir);
                if (dir == null)
                    return false;

                file = dir;
                file += Track.TRACK_FILE;
            }


            try
            {
                // The check value is recomputed from GID before serializing, so the file carries
                // the value that LoadTrack compares against. A GID of zero or less stores null,
                // which the loader also accepts.
                track.CheckValue = GetCheckValue(track);
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(file))
                {
                    System.Xml.Serialization.XmlSerializer tr = new System.Xml.Serialization.XmlSerializer(typeof(Track));
                    tr.Serialize(sw, track);
                }

                // Dir is updated only after the write succeeded, so a failed save to a new folder
                // leaves the old Dir in place.
                if (dir != null)
                    track.Dir = dir;
            }
            catch (Exception ex)
            {
                Program.ProgramError(new ApplicationException("Error during saving track", ex));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Serializes this track into an in-memory buffer and returns the XML text, or null after
        /// reporting an error. Like Save, it refreshes the check value first, so LoadFromString
        /// with checking on accepts the result.
        /// </summary>
        public string SaveToString()
        {
            try
            {
                // Writes the backing field directly, so no change event is raised for the
                // refreshed check value.
                checkHash = GetCheckValue(this);

                MemoryStream ms = new MemoryStream();
                StreamWriter sw = new StreamWriter(ms);
                System.Xml.Serialization.XmlSerializer tr = new System.Xml.Serialization.XmlSerializer(typeof(Track));
                tr.Serialize(sw, this);

                // The stream must be rewound after writing, or ReadToEnd would start at the end
                // and return an empty string.
                ms.Seek(0, SeekOrigin.Begin);

                StreamReader sr = new StreamReader(ms);

                string s = sr.ReadToEnd();

                sw.Close();
                sw.Dispose();

                sr.Close();
                sr.Dispose();

                ms.Close();
                ms.Dispose();

                return s;
            }
            catch (Exception ex)
            {
                Program.ProgramError(new ApplicationException("Error during saving track", ex));
                return null;
            }
        }

        /// <summary>
        /// Writes the XML from SaveToString to the given file. A null from SaveToString stops the
        /// save before the file is created or truncated.
        /// </summary>
        public bool SaveToFile(FileInfo file)
        {
            try
            {
                string xmlText = this.SaveToString();
                if (xmlText == null)
                    return false;
                // FileMode.Create replaces any existing file of that name.
                using (FileStream fs = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(xmlText);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Program.ProgramError(new ApplicationException("Error during saving track into file User.SaveToFile ", ex));
                return false;
            }
        }


        /// <summary>
        /// Folder names below Dir, each ending in a backslash, so a file name can be appended
        /// directly.
        /// </summary>
        public const string VIDEO_DIR = @"Video\";
        public const string IMAGE_DIR = @"Images\";
        public const string SOUND_DIR = @"Sounds\";
        public const string TRACK_FILE = "track.xml";

        /// <summary>
        /// Compared in IsDistanceVideoSynchronized and GetNextVideoSyncPartStart with the speed
        /// between two video points, where distance over time is multiplied by 3.6.
        /// </summary>
        public const int TRACK_VIDEO_SYNC_SPEED_LIMIT = 100;
        //  km/h


        #region attributes
        private AltitudePointsList altitudePoints;
        private string name = null;
        private string description = null;
        /// <summary>
        /// A new Track is stamped with the time it was created; a value read from XML replaces it.
        /// </summary>
        DateTime date = System.DateTime.Now;
        private string location = null;
        private TrackAction action = TrackAction.NOT_SPECIFIED;
        private TrackDifficulty difficulty = TrackDifficulty.NOT_SPECIFIED;
        private TrackMode mode = TrackMode.PLAIN;
        private int verze = 1;
        private TrackNetInfo netInfo = null;
        private bool videoBroken = false;
        private TrackRecordList recList = null;

        /// <summary>
        /// One delegate instance is created in each constructor so that the NetInfo setter can
        /// later remove exactly the handler it added.
        /// </summary>
        private TrackNetInfoAction changeNetHandler = null;


        // cache track
        private bool rlvTrack = false;

        /// <summary>
        /// Runtime-only switch, not stored in XML; the Video getter hides the video name of a
        /// stream-only track while it is false.
        /// </summary>
        [XmlIgnore]
        public bool VideoStreamAllowed { get { return this.videoStreamAllowed; } set { this.videoStreamAllowed = value; } }

        /// <summary>
        /// Backing field of CheckValue; the save paths refresh it with GetCheckValue just before
        /// serializing.
        /// </summary>
        private string checkHash = null;

        /// <summary>
        /// Stored in the XML and compared by the loaders with GetCheckValue of the loaded GID.
        /// </summary>
        [XmlElement]
        public string CheckValue { get { return checkHash; } set { checkHash = value; } }
        /// <summary>
        /// Returns null for a GID of zero or less; otherwise the MD5 string from
        /// Utils.GetHashStringFormatMD5 of the GID's decimal text with a fixed suffix. The value
        /// depends only on GID, so two tracks with the same GID share it.
        /// </summary>
        public static string GetCheckValue(Track t)
        {
            // Covers both local-new tracks (negative GID) and GID 0, neither of which gets a check
            // value.
            if (t.GID <= 0)
                return null;

            string s = t.GID.ToString();
            string hash = Utils.GetHashStringFormatMD5(s + "**hash**");

            return hash;
        }

        /// <summary>
        /// Runtime flag that is never written to XML, so a reloaded track always starts with it
        /// false.
        /// </summary>
        [XmlIgnore]
        public bool RLVTrack
        {
            get { return this.rlvTrack; }
            set { this.rlvTrack = value; }
        }

        public override string ToString()
        {
            return Name;
        }

        private string editVideoPath = null;


        /// <summary>
        /// Not stored; when set, VideoPath returns this file instead of the file in the track's
        /// Video folder.
        /// </summary>
        [XmlIgnore]
        public string VideoEditFile
        {
            get { return this.editVideoPath; }
            set { this.editVideoPath = value; CallChange(); }
        }

        [XmlIgnore]
        public TrackRecordList RecordsList
        {
            get { return recList; }
        }

        #endregion

        #region object change action

        /// <summary>
        /// Backing delegate for the onChange event, written only through the compare-and-swap loops
        /// below.
        /// </summary>
        private TrackEvent onChangeHandlers;

        /// <summary>
        /// Custom accessors that keep adding or removing a handler atomic without a lock.
        /// </summary>
        public event TrackEvent onChange
        {
            add
            {
                // Each pass builds a new combined delegate from the value last seen and installs
                // it only if the field still holds that value. If another thread changed it
                // meanwhile, the loop retries with the fresh value, so no concurrent add or remove
                // is lost.
                TrackEvent eb = this.onChangeHandlers;
                TrackEvent ebupd;
                do
                {
                    ebupd = eb;
                    TrackEvent ebnew = (TrackEvent)Delegate.Combine(ebupd, value);
                    eb = System.Threading.Interlocked.CompareExchange(ref this.onChangeHandlers, ebnew, ebupd);
                }
                while (eb != ebupd);
            }
            remove
            {
                TrackEvent eb = this.onChangeHandlers;
                TrackEvent ebupd;
                do
                {
                    ebupd = eb;
                    TrackEvent ebnew = (TrackEvent)Delegate.Remove(ebupd, value);
                    eb = System.Threading.Interlocked.CompareExchange(ref this.onChangeHandlers, ebnew, ebupd);
                }
                while (eb != ebupd);
            }
        }
        /// <summary>
        /// Central change notification, called by nearly every setter, by the three point-list
        /// event handlers and by NetInfo changes. The handlers receive this track.
        /// </summary>
        private void CallChange()
        {
            if (this.onChangeHandlers != null)
                this.onChangeHandlers(this);
        }

        #endregion

        #region properties

        [XmlElement(IsNullable = true)]
        public string Name
        {
            get { return this.name; }
            // Assigning the same value is ignored, so it raises no change event; the other guarded
            // setters below follow the same rule.
            set { if (this.name == value) return; this.name = value; CallChange(); }
        }
        [XmlElement(IsNullable = true)]
        public string Description
        {
            get { return this.description; }
            set { if (this.description == value) return; this.description = value; CallChange(); }
        }
        [XmlElement]
        public DateTime Date
        {
            get { return this.date; }
            set { if (this.date == value) return; this.date = value; CallChange(); }
        }
        [XmlElement]
        public string Location
        {
            get { return this.location; }
            set { if (this.location == value) return; this.location = value; CallChange(); }
        }
        [XmlElement]
        public TrackAction Action
        {
            get { return this.action; }
            set { if (this.action == value) return; this.action = value; CallChange(); }
        }
        [XmlElement]
        public TrackDifficulty Difficulty
        {
            get { return difficulty; }
            set { if (this.difficulty == value) return; this.difficulty = value; CallChange(); }
        }

        private bool videoStreamAllowed = true;


        /// <summary>
        /// Not every setter checks for equality: this one, PhaseID, Mode, Verze, StreamOnly,
        /// ErgoTrack and VideoBroken raise a change on every assignment.
        /// </summary>
        [XmlElement]
        public string Video
        {
            get
            {
                // A stream-only track hides its video name while streaming is not allowed.
                // XmlSerializer reads this getter too, so saving in that state writes no video
                // name.
                if (this.stream && !this.videoStreamAllowed)
                    return null;
                else
                    return this.video;
            }
            set { this.video = value; CallChange(); }
        }
        private string video = null;

        private int countryCode = 0;
        private string kraj = null;
        private string mesto = null;

        [XmlElement]
        public int CountryCode
        {
            get { return this.countryCode; }
            set { if (this.countryCode == value) return; this.countryCode = value; CallChange(); }
        }
        [XmlElement]
        public string Kraj
        {
            get { return this.kraj; }
            set { if (this.kraj == value) return; this.kraj = value; CallChange(); }
        }
        [XmlElement]
        public string Mesto
        {
            get { return this.mesto; }
            set { if (this.mesto == value) return; this.mesto = value; CallChange(); }
        }


        /// <summary>
        /// Start coordinates are those of the first altitude point; an empty profile yields NaN
        /// instead of throwing.
        /// </summary>
        [XmlIgnore]
        public double Latitude
        {
            get
            {
                if (this.altitudePoints.Count == 0)
                    return double.NaN;

                return this.altitudePoints[0].Latitude;
            }
        }
        [XmlIgnore]
        public double Longitude
        {
            get
            {
                if (this.altitudePoints.Count == 0)
                    return double.NaN;
                return this.altitudePoints[0].Longitude;
            }
        }
        [XmlIgnore]
        public double LeftUpLongitude
        {
            get { return altitudePoints.MinLongitude; }
        }
        [XmlIgnore]
        public double LeftUpLatitude
        {
            get { return altitudePoints.MinLatitude; }
        }
        [XmlIgnore]
        public double RightDownLatitude
        {
            get { return altitudePoints.MaxLatitude; }
        }
        [XmlElement]
        public double RightDownLongitude
        {
            get { return altitudePoints.MaxLongitude; }
        }

        /// <summary>
        /// -1 marks a track without a global ID, which IsLocalNew reports; GetCheckValue gives null
        /// for this value and also for 0.
        /// </summary>
        private int gid = -1;
        [XmlElement]
        public int GID
        {
            get { return this.gid; }
            set { if (this.gid == value) return; this.gid = value; CallChange(); }
        }
        /// <summary>
        /// True only for negative GIDs; a GID of 0 is not local-new but still gets no check value.
        /// </summary>
        [XmlIgnore]
        public bool IsLocalNew
        {
            get { return this.gid < 0; }
        }

        /// <summary>
        /// -1 by default, in the same way as gid.
        /// </summary>
        private int userOwnerGID = -1;
        [XmlElement]
        public int UserOwnerGID
        {
            get { return this.userOwnerGID; }
            set { if (this.userOwnerGID == value) return; this.userOwnerGID = value; CallChange(); }
        }

        /// <summary>
        /// -1 means no phase; PhaseIDSpecified reports and controls this for XmlSerializer.
        /// </summary>
        private int phaseID = -1;

        [XmlElement]
        public int PhaseID
        {
            get { return phaseID; }
            set { this.phaseID = value; CallChange(); }
        }

        /// <summary>
        /// Stored in XML, but the setter raises no change event.
        /// </summary>
        private long origVideoSize;

        [XmlElement]
        public long OriginalVideoSize
        {
            get { return origVideoSize; }
            set { origVideoSize = value; }
        }



        [XmlElement]
        public bool ErgoTrack
        {
            get { return eTrack; }
            set { eTrack = value; CallChange(); }
        }

        /// <summary>
        /// XmlSerializer's Specified pattern: PhaseID is written only while this is true, and
        /// reading a PhaseID element sets it true. Setting it false resets the ID to -1; setting it
        /// true turns a negative ID into 0 and leaves a non-negative one alone.
        /// </summary>
        [XmlIgnore]
        public bool PhaseIDSpecified
        {
            get
            {
                return this.phaseID >= 0;
            }
            set
            {
                // Example: phaseID 5, then false → -1, then true → 0.
                if (!value)
                {
                    this.phaseID = -1;
                }
                else
                {
                    if (this.phaseID < 0)
                        this.phaseID = 0;
                }
            }
        }

        [XmlElement]
        public TrackMode Mode
        {
            get { return this.mode; }
            set { this.mode = value; CallChange(); }
        }

        [XmlElement]
        public int Verze
        {
            get { return this.verze; }
            set { this.verze = value; CallChange(); }
        }

        /// <summary>
        /// Also gates the Video getter together with VideoStreamAllowed.
        /// </summary>
        [XmlElement]
        public bool StreamOnly
        {
            get { return this.stream; }
            set { this.stream = value; CallChange(); }
        }
        /// <summary>
        /// Measures the video file on disk, returning -1 when there is no video name or the file at
        /// VideoPath does not exist. It reads the raw field, so it works even while the Video
        /// getter hides the name.
        /// </summary>
        [XmlIgnore]
        public long VideoSize
        {
            get
            {
                if (string.IsNullOrEmpty(this.video))
                    return -1;
                if (!File.Exists(this.VideoPath))
                    return -1;

                FileInfo fi = new FileInfo(this.VideoPath);

                return fi.Length;
            }
        }


        private bool stream = false;



        /// <summary>
        /// Get-only collections: XmlSerializer fills the existing lists created in the constructor
        /// instead of replacing them, so the event wiring made there survives loading.
        /// </summary>
        [XmlArray]
        public AltitudePointsList AltitudePoints
        {
            get { return this.altitudePoints; }
        }
        [XmlArray]
        public InterestingPointsList InterestingPoints
        {
            get { return this.interestingPoints; }
        }
        [XmlArray]
        public VideoPointList VideoPoints
        {
            get { return this.videoPoints; }
        }
        /// <summary>
        /// An edit file set through VideoEditFile wins. Otherwise VideoDir and Video are joined,
        /// and a null VideoDir (no Dir) becomes empty in concatenation, giving just the file name.
        /// </summary>
        [XmlIgnore]
        public string VideoPath
        {
            get
            {
                // The same choice pattern as the interesting-point image and sound paths: a
                // non-empty edit path overrides the file in the track folder.
                if (string.IsNullOrEmpty(this.editVideoPath))
                    return this.VideoDir + this.Video;
                else
                    return editVideoPath;
            }
        }
        [XmlIgnore]
        public string VideoSnapShotPath
        {
            get { return this.VideoDir + "snapshot.jpg"; }
        }

        private InterestingPointsList interestingPoints;
        private VideoPointList videoPoints;

        private string dir;

        private bool eTrack = false;

        /// <summary>
        /// Working folder of the track; it is not stored in XML and is set by the loaders and by
        /// Save. The setter stores it with a trailing separator, which the derived folder and file
        /// paths depend on, because they append names directly.
        /// </summary>
        [XmlIgnore]
        public string Dir
        {
            get { return this.dir; }
            set
            {
                // Example: "C:\tracks\a" becomes "C:\tracks\a\"; a null value is stored as is.
                if (value != null)
                {
                    if (!(value.EndsWith(Path.DirectorySeparatorChar.ToString())))
                        value += Path.DirectorySeparatorChar;
                }
                // An equivalent path (per Utils.PathsAreEquivalent) causes no assignment and no
                // change event.
                if (Utils.PathsAreEquivalent(dir, value))
                    return;

                this.dir = value; CallChange();
            }
        }
        /// <summary>
        /// VideoDir, ImagesDir and SoundsDir return null without a Dir instead of a relative name.
        /// </summary>
        [XmlIgnore]
        public string VideoDir
        {
            get
            {
                if (this.dir == null)
                    return null;

                return this.dir + VIDEO_DIR;
            }
        }
        [XmlIgnore]
        public string ImagesDir
        {
            get
            {
                if (this.dir == null)
                    return null;

                return this.dir + IMAGE_DIR;
            }
        }
        [XmlIgnore]
        public string SoundsDir
        {
            get
            {
                if (this.dir == null)
                    return null;

                return this.dir + SOUND_DIR;
            }
        }

        

        /// <summary>
        /// Image path of an interesting point: its edit path if it has one, otherwise ImagesDir
        /// plus the stored image name. Null for a null point.
        /// </summary>
        public string GetIneterstingPointPath(InterestingPoint p)
        {
            if (p == null)
                return null;

            if (String.IsNullOrEmpty(p.EditPath))
                return this.ImagesDir + p.Image;
            else
                return p.EditPath;
        }

        /// <summary>
        /// Sound counterpart of GetIneterstingPointPath, using EditSoundPath and SoundsDir.
        /// </summary>
        public string GetIneterstingPointSoundPath(InterestingPoint p)
        {
            if (p == null)
                return null;
            
            if (String.IsNullOrEmpty(p.EditSoundPath))
                return this.SoundsDir + p.Sound;
            else
                return p.EditSoundPath;
        }


        #endregion

        #region optimalizace

        /// <summary>
        /// Returns true when no pair of neighbouring altitude points has a slope whose absolute
        /// value exceeds MAXIMUM_ALLOWED_SLOPE; a profile with fewer than two points always passes.
        /// It stops at the first steep segment.
        /// </summary>
        public bool CheckOptimalization()
        {
            // zkontroluju každý zvlášť
            // pokud je zlobí
            for (int i = 1; i < this.altitudePoints.Count; i++)
            {
                double sk = Utils.GetSlopeValue(this.altitudePoints[i-1].Distance,
                    this.altitudePoints[i].Distance,
                    this.altitudePoints[i-1].Altitude,
                    this.altitudePoints[i].Altitude);

                if (Math.Abs(sk) > MAXIMUM_ALLOWED_SLOPE)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Does nothing when the profile already passes CheckOptimalization. Otherwise it replaces
        /// all altitude points with those of the track returned by SmoothTool.OptimalizeAuto.
        /// </summary>
        public void AutoOptimalize()
        {
            if (CheckOptimalization())
                return;

            double p, w,f,u,b;

            // The five out values of the smoothing call are not used here.
            Track t = SmoothTool.OptimalizeAuto(this, out p, out w, out f, out u, out b);
            this.altitudePoints.Clear();
            this.altitudePoints.AddRange(t.AltitudePoints);
        }

        #endregion

        /// <summary>
        /// Runtime-only flag, not stored in XML; every assignment raises a change.
        /// </summary>
        [XmlIgnore]
        public bool VideoBroken
        {
            get { return videoBroken; }
            set 
            { 
                videoBroken = value;
                CallChange();
            }
        }
        
        /// <summary>
        /// Null without a Dir, which makes Save(track, null) fail for such a track.
        /// </summary>
        [XmlIgnore]
        public string TrackFilePath
        {
            get
            {
                if (this.dir == null)
                    return null;

                return this.dir + TRACK_FILE;
            }
        }

        [XmlIgnore]
        public double Distance
        {
            get { return this.altitudePoints.MaxDistance; }
        }
        [XmlIgnore]
        public double MaxAltitude
        {
            get { return this.altitudePoints.MaxAltitude; }
        }
        [XmlIgnore]
        public double MinAltitude
        {
            get { return this.altitudePoints.MinAltitude; }
        }
        [XmlIgnore]
        public double Descent
        {
            get { return this.altitudePoints.Descent; }
        }
        /// <summary>
        /// Moves the change forwarding from the old net info to the new one, so edits on the
        /// current TrackNetInfo raise this track's onChange and a replaced one no longer does.
        /// Every assignment raises a change, even the same object or null.
        /// </summary>
        [XmlIgnore]
        public TrackNetInfo NetInfo
        {
            get { return this.netInfo; }
            set
            {
                // Removal uses the same delegate instance that was added, which is why
                // changeNetHandler is built once per track.
                if (this.netInfo != null)
                {
                    this.netInfo.onChange -= this.changeNetHandler;
                }

                this.netInfo = value;

                if (this.netInfo != null)
                {
                    this.netInfo.onChange += this.changeNetHandler;
                }
                CallChange();
            }
        }

        private void netInfo_onChange(TrackNetInfo t)
        {
            CallChange();
        }

        [XmlIgnore]
        public double Ascent
        {
            get { return this.altitudePoints.Ascent; }
        }

        /// <summary>
        /// Parameterless constructor used by XmlSerializer and by callers. It creates the three
        /// point lists and connects their add, delete and change events to CallChange before
        /// anything is loaded into them.
        /// </summary>
        public Track()
        {
            this.altitudePoints = new AltitudePointsList();
            this.altitudePoints.PointAdded += new TrackPoint.TrackPointAction(AltitudePointsAction);
            this.altitudePoints.PointDeleted += new TrackPoint.TrackPointAction(AltitudePointsAction);
            this.altitudePoints.PointChanged += new TrackPoint.TrackPointAction(AltitudePointsAction);

            this.interestingPoints = new InterestingPointsList(this);
            this.interestingPoints.PointAdded += new TrackPoint.TrackPointAction(interestingPointsAction);
            this.interestingPoints.PointDeleted += new TrackPoint.TrackPointAction(interestingPointsAction);
            this.interestingPoints.PointChanged += new TrackPoint.TrackPointAction(interestingPointsAction);

            this.videoPoints = new VideoPointList(this);
            this.videoPoints.PointAdded += new TrackPoint.TrackPointAction(videoPointsAction);
            this.videoPoints.PointDeleted += new TrackPoint.TrackPointAction(videoPointsAction);
            this.videoPoints.PointChanged += new TrackPoint.TrackPointAction(videoPointsAction);

            // Created before any NetInfo can be assigned, because the NetInfo setter subscribes
            // this delegate.
            this.changeNetHandler = new TrackNetInfoAction(netInfo_onChange);

            this.recList = new TrackRecordList(this);
        }

        /// <summary>
        /// Tells whether the video can follow the ride at distance dist. Fewer than two video
        /// points count as synchronized. Inside a segment, the implied speed must stay below
        /// TRACK_VIDEO_SYNC_SPEED_LIMIT. Example: points at 0 m/0 s and 500 m/10 s give 500/10*3.6
        /// = 180 → false; 100 m over 10 s gives 36 → true.
        /// </summary>
        public bool IsDistanceVideoSynchronized(double dist, double videoDuration)
        {
            if (this.VideoPoints.Count < 2)
                return true;

            // Before the first video point, it is unsynchronized only if that point sits at the
            // video's start (time below 0.1).
            if (dist < this.videoPoints[0].Distance && this.videoPoints[0].VideoTime < 0.1)
                return false;

            // Past the last video point, it is unsynchronized only if that point sits at the
            // video's end (within 0.1 of videoDuration).
            if (dist > this.videoPoints[this.videoPoints.Count - 1].Distance &&
                Math.Abs(this.videoPoints[this.videoPoints.Count - 1].VideoTime - videoDuration) < 0.1)
                return false;

            // Strict comparisons: a dist exactly on a video point matches no segment and falls
            // through to true.
            for (int i = 0; i < this.VideoPoints.Count - 1; i++)
            {
                if (dist > this.videoPoints[i].Distance && dist < this.videoPoints[i + 1].Distance)
                {
                    double deltat = this.videoPoints[i + 1].VideoTime - this.videoPoints[i].VideoTime;
                    double deltad = this.videoPoints[i + 1].Distance - this.videoPoints[i].Distance;

                    if (deltat == 0)
                        return false;

                    // Metres per second times 3.6 gives km/h, matching the unit of the limit.
                    double speed = (deltad / deltat * 3.6);

                    return (speed < TRACK_VIDEO_SYNC_SPEED_LIMIT);
                }
            }

            return true;
        }

        /// <summary>
        /// Finds where the next synchronized stretch begins at or after actDist and returns it in
        /// startPartDist. Returns false with startPartDist = actDist when there is nothing to find:
        /// fewer than two video points, past a last point that sits at the video's end, on a video
        /// point exactly, or only too-fast segments up to the end.
        /// </summary>
        public bool GetNextVideoSyncPartStart(double actDist, double videoDuration, out double startPartDist)
        {
            startPartDist = actDist;

            if (this.VideoPoints.Count < 2)
                return false;

            // Before a first video point at time about 0, the synced part starts at that point.
            if (actDist < this.videoPoints[0].Distance && this.videoPoints[0].VideoTime < 0.1)
            {
                startPartDist = this.videoPoints[0].Distance;
                return true;
            }


            // Past a last point that sits at the end of the video there is no later part.
            if (actDist > this.videoPoints[this.videoPoints.Count - 1].Distance &&
                Math.Abs(this.videoPoints[this.videoPoints.Count - 1].VideoTime - videoDuration) < 0.1)
                return false;

            for (int i = 0; i < this.VideoPoints.Count - 1; i++)
            {
                if (actDist > this.videoPoints[i].Distance && actDist < this.videoPoints[i + 1].Distance)
                {
                    int j = 0;

                    // Walks forward from the segment that holds actDist, skipping zero-duration or
                    // too-fast segments. Example: segments at 180, 150 and 40 km/h starting at 0,
                    // 500 and 900 m give startPartDist 900.
                    while (i + j + 1 < this.VideoPoints.Count)
                    {
                        double deltat = this.videoPoints[i + j + 1].VideoTime - this.videoPoints[i + j].VideoTime;
                        double deltad = this.videoPoints[i + j + 1].Distance - this.videoPoints[i + j].Distance;

                        bool unsync = false;

                        if (deltat == 0)
                        {
                            unsync = true;
                        }
                        else
                        {
                            double speed = (deltad / deltat * 3.6);

                            unsync = (speed >= TRACK_VIDEO_SYNC_SPEED_LIMIT);
                        }

                        if (unsync)
                        {
                            j++;
                        }
                        else
                        {
                            // When the very first segment checked is slow enough, this is its
                            // start, which can lie before actDist.
                            startPartDist = this.videoPoints[i + j].Distance;
                            return true;
                        }
                    }
                }
            }

            return false;
        }


        void videoPointsAction(TrackPoint p)
        {
            CallChange();
        }

        void interestingPointsAction(TrackPoint p)
        {
            CallChange();
        }



        void AltitudePointsAction(TrackPoint p)
        {
            CallChange();
        }

        /// <summary>
        /// Builds a track from a ready profile. The lists are wired as in the parameterless
        /// constructor before the points are added, so each added point goes through
        /// AltitudePointsAction; no onChange handlers exist yet at that point.
        /// </summary>
        public Track(List<AltitudePoint> pnts)
        {
            this.altitudePoints = new AltitudePointsList();
            this.altitudePoints.PointAdded += new TrackPoint.TrackPointAction(AltitudePointsAction);
            this.altitudePoints.PointDeleted += new TrackPoint.TrackPointAction(AltitudePointsAction);
            this.altitudePoints.PointChanged += new TrackPoint.TrackPointAction(AltitudePointsAction);

            this.interestingPoints = new InterestingPointsList(this);
            this.interestingPoints.PointAdded += new TrackPoint.TrackPointAction(interestingPointsAction);
            this.interestingPoints.PointDeleted += new TrackPoint.TrackPointAction(interestingPointsAction);
            this.interestingPoints.PointChanged += new TrackPoint.TrackPointAction(interestingPointsAction);

            this.videoPoints = new VideoPointList(this);
            this.videoPoints.PointAdded += new TrackPoint.TrackPointAction(videoPointsAction);
            this.videoPoints.PointDeleted += new TrackPoint.TrackPointAction(videoPointsAction);
            this.videoPoints.PointChanged += new TrackPoint.TrackPointAction(videoPointsAction);

            this.recList = new TrackRecordList(this);

            this.changeNetHandler = new TrackNetInfoAction(netInfo_onChange);

            // The points are added by reference; no copies are made here.
            this.altitudePoints.AddRange(pnts);
        }

        #region Aktualni GPS pozice

        /// <summary>
        /// Gives the interpolated position and altitude at distance dest along the profile. A dest
        /// at or below 0 clamps to the first point, and one at or past the last point's distance
        /// clamps to the last. Returns false only for an empty profile, or if no point reaches
        /// dest.
        /// </summary>
        public bool GetLatLonFromDest(double dest, out double lat, out double lon, out double alt)
        {
            lat = Double.NaN;
            lon = Double.NaN;
            alt = Double.NaN;

            if (this.altitudePoints.Count == 0)
                return false;

            double dst = this.AltitudePoints[this.AltitudePoints.Count - 1].Distance;

            if (dest <= 0)
            {
                lat = this.altitudePoints[0].Latitude;
                lon = this.altitudePoints[0].Longitude;
                alt = this.altitudePoints[0].Altitude;
                return true;
            }

            if (dest >= this.AltitudePoints[this.AltitudePoints.Count - 1].Distance)
            {
                lat = this.altitudePoints[this.altitudePoints.Count - 1].Latitude;
                lon = this.altitudePoints[this.altitudePoints.Count - 1].Longitude;
                alt = this.altitudePoints[this.altitudePoints.Count - 1].Altitude;
                return true;
            }

            // Interpolation starts from distance 0, not from the first point's distance, so a dest
            // before the first point blends from the first point's coordinates at 0.
            double prevDest = 0;
            double prevLat = this.altitudePoints[0].Latitude;
            double prevLon = this.altitudePoints[0].Longitude;
            double prevAlt = this.altitudePoints[0].Altitude;

            // Finds the first point at or past dest and interpolates between it and the previous
            // point. Example: points at 100 m (altitude 200) and 300 m (altitude 240) with dest
            // 150 give fraction 50/200 = 0.25 and altitude 210.
            for (int i = 0; i < this.altitudePoints.Count; i++)
            {
                AltitudePoint p = this.altitudePoints[i];

                if (p.Distance >= dest)
                {
                    // A segment shorter than 0.01 returns the point itself instead of dividing by
                    // a near-zero length.
                    if (p.Distance - prevDest < 0.01)
                    {
                        lat = p.Latitude;
                        lon = p.Longitude;
                        alt = p.Altitude;
                        return true;
                    }

                    // Latitude and longitude use the same linear fraction (dest -
                    // prevDest)/(segment length).
                    lat = prevLat + (p.Latitude - prevLat) * ((dest - prevDest) / (p.Distance - prevDest));
                    lon = prevLon + (p.Longitude - prevLon) * ((dest - prevDest) / (p.Distance - prevDest));
                    // Altitude uses the same interpolation written as slope times offset; unlike
                    // lat and lon it is not reset from NaN below.
                    alt = prevAlt + ((p.Altitude - prevAlt) / (p.Distance - prevDest)) * (dest - prevDest);

                    // A NaN coordinate (for example from NaN stored in a point) is turned into 0
                    // so callers always get a number for lat and lon.
                    if (Double.IsNaN(lat))
                        lat = 0;

                    if (Double.IsNaN(lon))
                        lon = 0;

                    return true;
                }

                prevDest = p.Distance;
                prevLon = p.Longitude;
                prevLat = p.Latitude;
                prevAlt = p.Altitude;
            }

            return false;
        }

        /// <summary>
        /// Returns the first altitude point strictly beyond dest, with the same clamping at both
        /// ends as GetLatLonFromDest; nothing is interpolated.
        /// </summary>
        public bool GetLatLonOfNextTrackPoint(double dest, out double lat, out double lon, out double alt)
        {
            lat = Double.NaN;
            lon = Double.NaN;
            alt = Double.NaN;

            if (this.altitudePoints.Count == 0)
                return false;

            double dst = this.AltitudePoints[this.AltitudePoints.Count - 1].Distance;

            if (dest <= 0)
            {
                lat = this.altitudePoints[0].Latitude;
                lon = this.altitudePoints[0].Longitude;
                alt = this.altitudePoints[0].Altitude;
                return true;
            }

            if (dest >= this.AltitudePoints[this.AltitudePoints.Count - 1].Distance)
            {
                lat = this.altitudePoints[this.altitudePoints.Count - 1].Latitude;
                lon = this.altitudePoints[this.altitudePoints.Count - 1].Longitude;
                alt = this.altitudePoints[this.altitudePoints.Count - 1].Altitude;
                return true;
            }

            
            // Strict '>' means a dest exactly on a point returns the following point.
            for (int i = 0; i < this.altitudePoints.Count; i++)
            {
                AltitudePoint p = this.altitudePoints[i];

                if (p.Distance > dest)
                {
                    lat = p.Latitude;
                    lon = p.Longitude;
                    alt = p.Altitude;
                    return true;

                }
            }

            return false;
        }

        /// <summary>
        /// Returns the last altitude point at or before dest, by taking the one before the first
        /// point strictly beyond it. The clamping at both ends is the same as in the two methods
        /// above.
        /// </summary>
        public bool GetLatLonOfPrevTrackPoint(double dest, out double lat, out double lon, out double alt)
        {
            lat = Double.NaN;
            lon = Double.NaN;
            alt = Double.NaN;

            if (this.altitudePoints.Count == 0)
                return false;

            double dst = this.AltitudePoints[this.AltitudePoints.Count - 1].Distance;

            if (dest <= 0)
            {
                lat = this.altitudePoints[0].Latitude;
                lon = this.altitudePoints[0].Longitude;
                alt = this.altitudePoints[0].Altitude;
                return true;
            }

            if (dest >= this.AltitudePoints[this.AltitudePoints.Count - 1].Distance)
            {
                lat = this.altitudePoints[this.altitudePoints.Count - 1].Latitude;
                lon = this.altitudePoints[this.altitudePoints.Count - 1].Longitude;
                alt = this.altitudePoints[this.altitudePoints.Count - 1].Altitude;
                return true;
            }

          
            for (int i = 0; i < this.altitudePoints.Count; i++)
            {
                AltitudePoint p = this.altitudePoints[i];

                // When even the first point lies beyond dest, the index stays 0 and that first
                // point is returned.
                if (p.Distance > dest)
                {
                    if (i > 0)
                        i--;

                    p = this.altitudePoints[i];

                    lat = p.Latitude;
                    lon = p.Longitude;
                    alt = p.Altitude;
                    return true;

                }
            }

            return false;
        }

        #endregion

        #region cteni delsi trate

        /// <summary>
        /// Video speed at dist as the distance per video time between the video points around it,
        /// with the start taken as distance 0 at time 0. Past the last video point it uses the rest
        /// of the track over the rest of the video.
        /// </summary>
        public double GetVideoSpeedFromDest(double dist, double videoDuration)
        {
            double prevVt = 0;
            double prevD = 0;

            foreach (VideoPoint p in this.VideoPoints)
            {
                if (p.Distance >= dist)
                {
                    if (p.Distance == prevD)
                        return 0;
                    else
                        return (p.Distance - prevD) / (p.VideoTime - prevVt);
                }
                else
                {
                    prevVt = p.VideoTime;
                    prevD = p.Distance;
                }
            }



            // With a zero duration or a zero-length track it returns 0 instead of dividing.
            if (videoDuration == 0 || this.Distance == 0)
                return 0;


            // Example: last video point at 800 m and 80 s, track 1000 m, video 100 s → 200/20 =
            // 10.
            return (this.Distance - prevD) / (videoDuration - prevVt);
        }

        /// <summary>
        /// True when at least one video point exists and the last one is at or beyond dist.
        /// </summary>
        public bool IsVideoSynchronizedInDistance(double dist)
        {
            if (this.VideoPoints.Count == 0)
                return false;

            if (this.VideoPoints[this.VideoPoints.Count - 1].Distance < dist)
                return false;

            return true;
        }

        /// <summary>
        /// Maps a video time to a distance by linear interpolation between the video points around
        /// it, starting from 0 s/0 m. After the last point it interpolates toward the full track
        /// Distance at VideoDuration. Example: points at 0 s/0 m and 10 s/100 m, videoTime 5 → 50
        /// m.
        /// </summary>
        public double GetDistanceFromVideoTime(double videoTime, double VideoDuration)
        {
            double prevVt = 0;
            double prevD = 0;

            foreach (VideoPoint p in this.VideoPoints)
            {
                if (p.VideoTime >= videoTime)
                {
                    if (prevVt == p.VideoTime)
                        return p.Distance;
                    else
                        return prevD + ((p.Distance - prevD) * ((videoTime - prevVt) / (p.VideoTime - prevVt)));
                }
                else
                {
                    prevVt = p.VideoTime;
                    prevD = p.Distance;
                }
            }

            // At the very end of the video, the whole track distance is returned without dividing.
            if (prevVt == VideoDuration)
                return this.Distance;
            else
                return prevD + ((this.Distance - prevD) * ((videoTime - prevVt) / (VideoDuration - prevVt)));
        }

        /// <summary>
        /// Inverse of GetDistanceFromVideoTime: maps a distance to a video time between the video
        /// points around it. Beyond the last point it interpolates toward VideoDuration at the
        /// track's full Distance. Example: last point 900 m/90 s, track 1000 m, video 100 s, dist
        /// 950 → 90 + 10 × 0.5 = 95.
        /// </summary>
        public double GetVideoTimeFromDistance(double dist, double VideoDuration)
        {
            double prevVt = 0;
            double prevD = 0;

            foreach (VideoPoint p in this.VideoPoints)
            {
                if (p.Distance >= dist)
                {
                    if (prevD == p.Distance)
                        return p.VideoTime;
                    else
                        return prevVt + ((p.VideoTime - prevVt) * ((dist - prevD) / (p.Distance - prevD)));
                }
                else
                {
                    // Running maxima keep the lower bounds from moving backwards if a video point
                    // has smaller values than one before it.
                    prevVt = Math.Max(p.VideoTime, prevVt);
                    prevD = Math.Max(p.Distance, prevD);
                }
            }

            // Exactly the track length maps to the end of the video without dividing.
            if (dist == this.Distance)
                return VideoDuration;
            else
                return prevVt + ((VideoDuration - prevVt) * ((dist - prevD) / (this.Distance - prevD)));
        }

        /// <summary>
        /// Slope of the altitude segment that contains dist, as given by Utils.GetSlopeValue.
        /// Returns 0 before the first point, after the last point and for profiles with fewer than
        /// two points.
        /// </summary>
        public double GetSlopeInDistance(double dist)
        {
            AltitudePoint prev = null;
            AltitudePoint act = null;

            foreach (AltitudePoint p in this.AltitudePoints)
            {
                // The first point only sets up the scan; a dist before it returns 0 at once.
                if (act == null)
                {
                    act = p;

                    if (dist < act.Distance)
                        return 0;
                }
                else
                {
                    prev = act;
                    act = p;
                    

                    // Inclusive bounds: a dist exactly on an inner point takes the segment that
                    // ends there.
                    if (prev.Distance <= dist && act.Distance >= dist)
                    {
                        return Utils.GetSlopeValue(prev.Distance, act.Distance, prev.Altitude, act.Altitude);
                    }
                }
            }

            return 0;
        }

        #endregion

        #region video

        /// <summary>
        /// Time counterpart of IsVideoSynchronizedInDistance: true when there is a video point and
        /// the last one is at or after time.
        /// </summary>
        public bool IsVideoSynchronizedInTime(double time)
        {
            if (this.VideoPoints.Count == 0)
                return false;

            if (this.VideoPoints[this.VideoPoints.Count - 1].VideoTime < time)
                return false;

            return true;
        }

        #endregion

        #region global functions

        

        /// <summary>
        /// 0 when the track has no folder; otherwise whatever Utils.GetDirectorySize reports for
        /// Dir with argument 1.
        /// </summary>
        public long GetTrackSizeOnDisk()
        {
            if (this.Dir == null)
                return 0;

            long s = Utils.GetDirectorySize(new DirectoryInfo(this.Dir), 1);

            return s;
        }

        #region optimalizace profilu nejblizsim bodum

        /// <summary>
        /// Projects a GPS fix onto the profile. It finds the nearest altitude point, picks one of
        /// its two adjacent segments, and returns a new point holding the projected latitude,
        /// longitude and distance from GPSCalc.GetLineDest. Altitude is left at its default. Fewer
        /// than two points give null.
        /// </summary>
        public AltitudePoint GetNearestPoint(double lat, double lon)
        {
            AltitudePoint ret = null;

            if (this.altitudePoints.Count < 2)
                return null;

            // Search nearest point
            double near_dist = Double.MaxValue;
            
            // On equal distances the earlier point is kept because the comparison is strict.
            foreach(AltitudePoint p in this.AltitudePoints)
            {
                double d = GPSCalc.GetDistance(lat, lon, p.Latitude, p.Longitude);
                if (d < near_dist)
                {
                    ret = p;
                    near_dist = d;
                }
            }
            // found nearest point 'ret'
                                    
            int nearIndex = this.altitudePoints.IndexOf(ret);
            AltitudePoint p1 = null;
            AltitudePoint p2 = null;

            // At the ends only one segment exists; in the inner case the segment closer to the fix
            // per GetLineDest is kept, with ret as one of its ends.
            if (nearIndex == 0) // first
            {
                p2 = ret;
                p1 = this.altitudePoints[nearIndex + 1];
            }
            else if (nearIndex == this.altitudePoints.Count - 1) // last
            {
                p1 = ret;
                p2 = this.altitudePoints[nearIndex - 1];
            }
            else // each inner point
            {
                // The out values of these two calls are thrown away; only the returned line
                // distances are compared.
                p1 = this.altitudePoints[nearIndex + 1];
                p2 = this.altitudePoints[nearIndex - 1];
                double d1o;
                double d2o;
                double disto;
                double dist1 = GPSCalc.GetLineDest(ret, p1, lat, lon, out disto, out d1o, out d2o);
                double dist2 = GPSCalc.GetLineDest(p2, ret, lat, lon, out disto, out d1o, out d2o);
                if (dist1 < dist2)
                    p2 = ret;
                else
                    p1 = ret;
            }

            double lon2;
            double lat2;
            double d3;

            // The segment is passed from its earlier point to its later point, as in the precise
            // overload's scan.
            GPSCalc.GetLineDest(p2, p1, lat, lon, out lat2, out lon2, out d3);

            // A new point is returned; the profile itself is not changed.
            AltitudePoint ret2 = new AltitudePoint();
            ret2.Latitude = lat2;
            ret2.Longitude = lon2;
            ret2.Distance = d3;


            return ret2;
        }

        /// <summary>
        /// Lists candidate profile positions for a GPS fix where the route passes the same place
        /// more than once, sorted with AltitudePointsListSorter. Each altitude point nearly as
        /// close as the nearest one is projected onto its best adjacent segment. The projections
        /// are then grouped around prevDist, and one point is kept per group. Fewer than two points
        /// give null.
        /// </summary>
        public List<AltitudePoint> GetNearestPointGroupsForVideo(double lat, double lon, double prevDist)
        {
            AltitudePoint ret = null;

            if (this.altitudePoints.Count < 2)
                return null;

            double near_dist = double.MaxValue;

            foreach (AltitudePoint p in this.AltitudePoints)
            {
                double d = GPSCalc.GetDistance(lat, lon, p.Latitude, p.Longitude);
                if (d < near_dist)
                {
                    ret = p;
                    near_dist = d;
                }
            }
            // found nearest point 


            // select possible points
            List<AltitudePoint> interests = new List<AltitudePoint>();

            // A point stays a candidate when its distance exceeds the nearest distance by a value
            // that, times 1000, is under 250. Example: nearest 0.10, point at 0.30 → 200, kept;
            // point at 0.40 → 300, dropped.
            foreach (AltitudePoint p in this.AltitudePoints)
            {
                double nearAlt = GPSCalc.GetDistance(lat, lon, p.Latitude, p.Longitude);

                if ((nearAlt - near_dist) * 1000 < 250)
                {
                    interests.Add(p);
                }
            }

            List<AltitudePoint> interestsIntegrated = new List<AltitudePoint>();

            double minDiff = double.MaxValue;

            // Each candidate is projected exactly as in GetNearestPoint(lat, lon), and minDiff
            // tracks the smallest gap between a projection's distance and prevDist.
            foreach (AltitudePoint p in interests)
            {
                ret = p;
                int nearIndex = this.altitudePoints.IndexOf(ret);
                AltitudePoint p1 = null;
                AltitudePoint p2 = null;

                if (nearIndex == 0) // first
                {
                    p2 = ret;
                    p1 = this.altitudePoints[nearIndex + 1];
                }
                else if (nearIndex == this.altitudePoints.Count - 1) // last
                {
                    p1 = ret;
                    p2 = this.altitudePoints[nearIndex - 1];
                }
                else // each inner point
                {
                    p1 = this.altitudePoints[nearIndex + 1];
                    p2 = this.altitudePoints[nearIndex - 1];
                    double d1o;
                    double d2o;
                    double disto;
                    double dist1 = GPSCalc.GetLineDest(ret, p1, lat, lon, out disto, out d1o, out d2o);
                    double dist2 = GPSCalc.GetLineDest(p2, ret, lat, lon, out disto, out d1o, out d2o);
                    if (dist1 < dist2)
                        p2 = ret;
                    else
                        p1 = ret;
                }

                double lon2;
                double lat2;
                double d3;

                GPSCalc.GetLineDest(p2, p1, lat, lon, out lat2, out lon2, out d3);

                AltitudePoint ret2 = new AltitudePoint();
                ret2.Latitude = lat2;
                ret2.Longitude = lon2;
                ret2.Distance = d3;

                interestsIntegrated.Add(ret2);
                // minDiff is fixed after this loop and sets the group width max(100, 2·minDiff) in
                // every round below.
                minDiff = Math.Min(minDiff, Math.Abs(ret2.Distance - prevDist));
            }

            // now I have one point, but points maybe not in distance order
            // to select best point in distance I will now select points in near order

            double parMinDiff = minDiff;


            // Each round takes every remaining projection whose gap to prevDist is within that
            // width of the smallest remaining gap, keeps the one nearest to the fix, and removes
            // the whole group. The projection with the smallest gap always qualifies, so each
            // round removes at least one and the loop ends.
            List<AltitudePoint> voted = new List<AltitudePoint>();
            while (interestsIntegrated.Count > 0)
            {
                // select my best
                AltitudePoint currentBestield = null;
                List<AltitudePoint> filterd = new List<AltitudePoint>();
                double minVal = double.MaxValue;

                // select best 
                foreach (AltitudePoint p in interestsIntegrated)
                {
                    // Example: prevDist 1000, minDiff 20, projections at 1020, 1090 and 3000 →
                    // first round groups 1020 and 1090 (gaps 20 and 90 against limit 100) and
                    // keeps the nearer one; 3000 forms the next round.
                    if (Math.Abs(p.Distance - prevDist) - parMinDiff <= Math.Max(100, minDiff * 2))
                    {
                        filterd.Add(p);

                        double l1 = GPSCalc.GetDistance(p.Latitude, p.Longitude, lat, lon);

                        if (l1 < minVal)
                        {
                            minVal = l1;
                            currentBestield = p;
                        }
                    }
                }

                // clear filtered
                foreach (AltitudePoint rem in filterd)
                {
                    // Every member of the group is removed, not only the winner, so near-duplicate
                    // positions yield one result.
                    interestsIntegrated.Remove(rem);
                }

                voted.Add(currentBestield);

                // evaluate new minval
                parMinDiff = double.MaxValue;

                // The next round starts from the smallest gap among what is left; it becomes
                // MaxValue once the list is empty, which ends the loop.
                foreach (AltitudePoint p in interestsIntegrated)
                {
                    parMinDiff = Math.Min(parMinDiff, Math.Abs(p.Distance - prevDist));
                }

            } // end while

            // The groups were picked in order of closeness to prevDist, so the result is re-sorted
            // before returning.
            voted.Sort(new AltitudePointsListSorter());

            return voted;
        }

        /// <summary>
        /// With precize false this is the vertex-based GetNearestPoint. With true, it projects the
        /// fix onto every segment and keeps the one with the smallest line distance, so a fix near
        /// a long segment is not matched to a far-off vertex.
        /// </summary>
        public AltitudePoint GetNearestPoint(double lat, double lon, bool precize)
        {
            if (!precize)
                return GetNearestPoint(lat, lon);

            if (this.altitudePoints.Count < 2)
                return null;

            AltitudePoint act = null;
            AltitudePoint prev = this.altitudePoints[0];

            double retr = double.MaxValue;
            double r_lat = double.MinValue;
            double r_lon = double.MinValue;
            double r_dest= double.MinValue;

            // Despite the names, act is the earlier point of each segment and prev the later one.
            for (int i = 1; i < this.altitudePoints.Count; i++)
            {
                act = prev;
                prev = this.altitudePoints[i];

                double n_lat = double.MinValue;
                double n_lon = double.MinValue;
                double n_dest = double.MinValue;

                // GetLineDest returns the line distance and gives back the projected latitude,
                // longitude and route distance.
                double dist = GPSCalc.GetLineDest(act, prev, lat, lon, out n_lat, out n_lon, out n_dest);

                if (dist < retr)
                {
                    retr = dist;
                    r_lat = n_lat;
                    r_lon = n_lon;
                    r_dest = n_dest;
                }
            }

            // return point

            AltitudePoint ret = new AltitudePoint();
            ret.Latitude = r_lat;
            ret.Longitude = r_lon;
            ret.Distance = r_dest;

            return ret;
        }
        #endregion

        /// <summary>
        /// Both hashes are computed by TrackHash; these methods only pass this track.
        /// </summary>
        public string GetMainHash()
        {
            return TrackHash.GetTrackMainHash(this);
        }

        public string GetGeometryHash()
        {
            return TrackHash.GetTrackGeometryHash(this);
        }

        /// <summary>
        /// Averages slope over the first 200 distance units of the profile, turns it into a
        /// power-based estimate through Utils.GetSpeedFromWat with a fixed 150, and divides that by
        /// circumference and 1.5. Fewer than two points give 0.
        /// </summary>
        public double GetRecomandedInitialGearRatio(double userWeight, double circumference)
        {
            if (this.AltitudePoints.Count < 2)
                return 0;

            double slope = 0;
            double prevD = 0;
            double prevA = this.AltitudePoints[0].Altitude;

            // The first point only seeds prevA; zero-length steps are skipped, so no weight is
            // added for them.
            foreach (AltitudePoint p in this.AltitudePoints)
            {
                if (p == this.AltitudePoints[0])
                    continue;

                if (p.Distance == prevD)
                    continue;

                // Each segment's slope is weighted by its length clipped at 200. Example: segments
                // 0–100 with slope s1 and 100–250 with slope s2 add 100·s1 + 100·s2, which becomes
                // (s1 + s2)/2 after dividing by 200.
                slope += ((Math.Min(p.Distance, 200) - prevD) * Utils.GetSlopeValue(prevD, p.Distance, prevA, p.Altitude));

                prevD = p.Distance;
                prevA = p.Altitude;

                // Stops after the first segment that reaches 200, so later points do not count.
                if (p.Distance >= 200)
                    break;
            }

            // Dividing by the fixed 200 averages over the window even when the profile is shorter,
            // which lowers the result for short tracks.
            slope /= 200;
            slope /= 100;
            // percent of slope

            // estimate target power
            double powerEstimation = Utils.GetSpeedFromWat(150, userWeight, slope);

            // from power estimate minu value

            double recRatio = powerEstimation / circumference / 1.5;

            return recRatio;
        }

        #endregion

        #region default track id

        /// <summary>
        /// IDs that IsPreinstalledID accepts, so tracks with these GIDs load without the
        /// check-value test.
        /// </summary>
        private static int[] preinstaleed_tracks_id = new int[]{
            1334,
            129,
            114,
            107,
            222,
            1325,
            103,
            115,
            1341,
            1136,
            126,
            127,
            128,
            1123,
            124,
            1143,
            1084,
            116,
            1338,
            600,
        };

        #endregion
    }
}
