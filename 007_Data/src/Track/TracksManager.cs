/*
 * Holds the known tracks, matched by GID, and raises events when tracks are added, removed or
 * replaced. Add skips nulls and duplicates and stamps locally new tracks with version 1, saving
 * them; Delete also removes the track's directory.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Data.Track {
    public class TracksManager : List<Track> {

        public event TrackEvent TrackAdded;
        public event TrackEvent TrackRemoved;
        public event TrackUpdateAction TrackUpdated;


        /// <summary>
        /// Locally new tracks are skipped. A GID match is swapped through the base List methods, so
        /// only TrackUpdated fires and the new copy goes to the end; an unknown GID goes through
        /// Add and raises TrackAdded.
        /// </summary>
        public void UpdateTrack(Track t) {
            if (t.IsLocalNew)
                return;
            Track old = null;
            foreach (Track tt in this) {
                if (tt.GID.CompareTo(t.GID) == 0) {
                    old = tt;
                    break;
                }
            }
            if (old == null) {
                Add(t);
            } else {
                base.Remove(old);
                base.Add(t);
                if (TrackUpdated != null)
                    TrackUpdated(old, t);
            }
        }

        public Track GetTrackByGID(int gid) {
            foreach (Track t in this) 
                if (t.GID==gid) 
                    return t;
            return null;
        }

        public new void Add(Track t) {
            if (t == null)
                return;
            if (Contains(t))
                return;
            // Only tracks that are not locally new are checked for a GID clash; a locally new
            // track with Verze other than 1 is set to 1 and saved to its Dir.
            if (t.IsLocalNew == false) {
                foreach (Track tt in this) {
                    if(tt.GID.CompareTo(t.GID)==0)
                        return;
                }
            } else {
                if (t.Verze != 1) {
                    t.Verze = 1;
                    Track.Save(t, t.Dir);
                }
            }
            base.Add(t);
            if (TrackAdded != null)
                TrackAdded(t);
        }

        public new void AddRange(IEnumerable<Track> tracks) {
            foreach (Track t in tracks)
                Add(t);
        }

        public new bool Remove(Track t) {
            if (!Contains(t))
                return false;
            base.Remove(t);
            if (TrackRemoved != null)
                TrackRemoved(t);
            return true;
        }



        public bool Delete(Track t) {
            if (!Contains(t))
                return false;
            base.Remove(t);
            // A failed directory deletion is reported through Program.ProgramError; TrackRemoved
            // still fires and true is returned.
            try {
                DirectoryInfo di = new DirectoryInfo(t.Dir);
                di.Delete(true);
            } catch (Exception e) {
                Program.ProgramError(new ApplicationException(string.Format("Error during deleting track NAME={0} DIR={1}",t.Name,t.Dir),e));
            }
            if (TrackRemoved != null)
                TrackRemoved(t);
            return true;
        }

    }
}
