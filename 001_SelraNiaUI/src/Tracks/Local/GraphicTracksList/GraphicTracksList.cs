/*
 * Keeps one LocalTracksListItem in 100-pixel rows for each track of a TracksManager, optionally
 * narrowed to a single track. The list is filled from the manager when created and whenever
 * TrackFilter changes. After that, the manager's added, removed and updated events keep it
 * current, each first re-posted to the control's thread. Dispose unsubscribes those events and
 * disposes every item.
 */
using System;
using Data.Track;
using NetSync;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicRegionList;

namespace SelraNia.UI.Tracks.Local.GraphicTracksList
{
    /// <summary>
    /// List of the local tracks: one LocalTracksListItem for each track of the tracks manager, kept
    /// in step with the tracks added, removed and updated there. With TrackFilter set, only that
    /// track is listed.
    /// </summary>
    public class GraphicTracksList : SelraNia.UI.GraphicList.GraphicList
    {
        private GraphicRegionListPainter regionPainter;
        private TracksManager tracks;
        private NetTransfareManager transfares;
        private Track trackFilter;

        /// <summary>
        /// The handlers are kept so the same delegate instances can be removed in Dispose and
        /// passed to BeginInvoke when an event arrives off the UI thread.
        /// </summary>
        private TrackEvent handlerAdded, handlerRemoved;
        private TrackUpdateAction handlerUpdated;

        public GraphicTracksList(TracksManager manager, NetTransfareManager transMan)
        {
            tracks = manager;
            transfares = transMan;

            regionPainter = new GraphicRegionListPainter(this);
            regionPainter.ItemHeight = 100;

            handlerAdded = new TrackEvent(tracks_TrackAdded);
            handlerRemoved = new TrackEvent(tracks_TrackRemoved);
            handlerUpdated = new TrackUpdateAction(tracks_TrackUpdated);
            tracks.TrackAdded += handlerAdded;
            tracks.TrackRemoved += handlerRemoved;
            tracks.TrackUpdated += handlerUpdated;

            FillItems();
        }

        public new GraphicRegionListPainter Painter
        {
            get { return regionPainter; }
        }

        /// <summary>
        /// The only track listed; null lists all tracks of the manager.
        /// </summary>
        public Track TrackFilter
        {
            get { return trackFilter; }
            set
            {
                // Setting the filter, even to the same value, rebuilds every item.
                trackFilter = value;
                FillItems();
            }
        }

        private bool Passes(Track t)
        {
            return trackFilter == null || t == trackFilter;
        }

        private LocalTracksListItem FindItem(Track t)
        {
            foreach (GraphicListItem i in items)
            {
                LocalTracksListItem li = i as LocalTracksListItem;
                if (li != null && li.Track == t)
                    return li;
            }
            return null;
        }

        private void ClearItems()
        {
            // Items are disposed before the list forgets them, while anything that is not a
            // LocalTracksListItem is dropped without being disposed.
            foreach (GraphicListItem i in items)
            {
                LocalTracksListItem li = i as LocalTracksListItem;
                if (li != null)
                    li.Dispose();
            }
            items.Clear();
        }

        private void FillItems()
        {
            ClearItems();
            foreach (Track t in tracks.ToArray())
            {
                if (Passes(t))
                    items.Add(new LocalTracksListItem(t, transfares));
            }
            SortItems();
        }

        void tracks_TrackAdded(Track t)
        {
            if (InvokeRequired)
            {
                BeginInvoke(handlerAdded, t);
                return;
            }
            // The FindItem check keeps a track that is already listed from appearing twice. A
            // track outside the filter is ignored.
            if (Passes(t) && FindItem(t) == null)
            {
                items.Add(new LocalTracksListItem(t, transfares));
                SortItems();
            }
        }

        void tracks_TrackRemoved(Track t)
        {
            if (InvokeRequired)
            {
                BeginInvoke(handlerRemoved, t);
                return;
            }
            // No filter test is needed here, because a track that was never listed has no item and
            // is skipped.
            LocalTracksListItem li = FindItem(t);
            if (li != null)
            {
                items.Remove(li);
                li.Dispose();
            }
        }

        void tracks_TrackUpdated(Track oldTrack, Track newtrack)
        {
            if (InvokeRequired)
            {
                BeginInvoke(handlerUpdated, oldTrack, newtrack);
                return;
            }
            // The filter follows the track's replacement object. Otherwise Passes would reject the
            // new track at the next refill and the list would come up empty.
            if (trackFilter == oldTrack)
                trackFilter = newtrack;
            LocalTracksListItem li = FindItem(oldTrack);
            // The existing item is updated in place, and the list is not sorted again.
            if (li != null)
                li.UpdateTrack(newtrack);
        }

        protected override void Dispose(bool disposing)
        {
            // Setting tracks to null makes a second Dispose skip this block.
            if (disposing && tracks != null)
            {
                tracks.TrackAdded -= handlerAdded;
                tracks.TrackRemoved -= handlerRemoved;
                tracks.TrackUpdated -= handlerUpdated;
                ClearItems();
                tracks = null;
            }
            base.Dispose(disposing);
        }
    }
}
