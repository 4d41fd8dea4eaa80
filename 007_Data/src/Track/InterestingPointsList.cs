/*
 * Holds a track's interesting points sorted by distance, and deselects the other points whenever
 * one becomes selected. Add and Remove attach and detach two handler delegates on each point. A
 * point change re-sorts the list and raises PointChanged; a selection change clears the other
 * selections before raising PointSelectChange. The constructor also listens to the track's
 * altitude points, so any add, delete or edit there sets RepositionNeeded. Reposite then snaps
 * points that have coordinates to the nearest altitude point and clears that flag.
 */
using System;
using System.Collections.Generic;

namespace Data.Track
{
    /// <summary>
    /// List of interesting points...
    /// </summary>
    public class InterestingPointsList : List<Data.Track.InterestingPoint>
    {
        /// <summary>
        /// PointAdded is backed by ontrackpointChanged (capital C), which Add raises. PointChanged
        /// is backed by ontrackpointchanged, which p_onChange raises. The two names differ only in
        /// letter case.
        /// </summary>
        TrackPoint.TrackPointAction ontrackpointchanged;
        TrackPoint.TrackPointAction ontrackpointremoved;
        TrackPoint.TrackPointAction ontrackpointChanged;
        TrackPoint.TrackPointAction ontrackpointselected;

        /// <summary>
        /// Track witch this list belongs to
        /// </summary>
        private Data.Track.Track track;        

        /// <summary>
        /// Created once so that Remove detaches exactly the delegate instances that Add attached.
        /// </summary>
        private Data.Track.TrackPoint.TrackPointAction handlerChange;
        private Data.Track.TrackPoint.TrackPointAction handlerSelect;

        //point element changed
        // additions and removals are free-threaded
        public event TrackPoint.TrackPointAction PointChanged
        {
            add
            {
                TrackPoint.TrackPointAction prevHandler;
                TrackPoint.TrackPointAction newHandler;
                do
                {
                    prevHandler = this.ontrackpointchanged;
                    // The field is swapped only if no other thread replaced it since the read;
                    // otherwise the combine is retried with the newer value.
                    newHandler = (TrackPoint.TrackPointAction)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.ontrackpointchanged, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                TrackPoint.TrackPointAction prevHandler;
                TrackPoint.TrackPointAction newHandler;
                do
                {
                    prevHandler = this.ontrackpointchanged;
                    newHandler = (TrackPoint.TrackPointAction)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.ontrackpointchanged, newHandler, prevHandler) != prevHandler);
            }
        }

        //on point deleted
        // additions and removals are free-threaded
        public event TrackPoint.TrackPointAction PointDeleted
        {
            add
            {
                TrackPoint.TrackPointAction prevHandler;
                TrackPoint.TrackPointAction newHandler;
                do
                {
                    prevHandler = this.ontrackpointremoved;
                    newHandler = (TrackPoint.TrackPointAction)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.ontrackpointremoved, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                TrackPoint.TrackPointAction prevHandler;
                TrackPoint.TrackPointAction newHandler;
                do
                {
                    prevHandler = this.ontrackpointremoved;
                    newHandler = (TrackPoint.TrackPointAction)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.ontrackpointremoved, newHandler, prevHandler) != prevHandler);
            }
        }

        //on point added
        // additions and removals are free-threaded
        public event TrackPoint.TrackPointAction PointAdded
        {
            add
            {
                TrackPoint.TrackPointAction prevHandler;
                TrackPoint.TrackPointAction newHandler;
                do
                {
                    prevHandler = this.ontrackpointChanged;
                    newHandler = (TrackPoint.TrackPointAction)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.ontrackpointChanged, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                TrackPoint.TrackPointAction prevHandler;
                TrackPoint.TrackPointAction newHandler;
                do
                {
                    prevHandler = this.ontrackpointChanged;
                    newHandler = (TrackPoint.TrackPointAction)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.ontrackpointChanged, newHandler, prevHandler) != prevHandler);
            }
        }


        //point selected/deselceted
        // additions and removals are free-threaded
        public event TrackPoint.TrackPointAction PointSelectChange
        {
            add
            {
                TrackPoint.TrackPointAction prevHandler;
                TrackPoint.TrackPointAction newHandler;
                do
                {
                    prevHandler = this.ontrackpointselected;
                    newHandler = (TrackPoint.TrackPointAction)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.ontrackpointselected, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                TrackPoint.TrackPointAction prevHandler;
                TrackPoint.TrackPointAction newHandler;
                do
                {
                    prevHandler = this.ontrackpointselected;
                    newHandler = (TrackPoint.TrackPointAction)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.ontrackpointselected, newHandler, prevHandler) != prevHandler);
            }
        }



        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="t"></param>
        public InterestingPointsList(Track t)
        {
            // The track and its AltitudePoints must be non-null here. One handler serves all three
            // altitude events because each of them only needs to set the reposition flag.
            track = t;
            handlerSelect = new TrackPoint.TrackPointAction(p_onSelectChanged);
            handlerChange = new TrackPoint.TrackPointAction(p_onChange);

            track.AltitudePoints.PointAdded += new TrackPoint.TrackPointAction(AltitudePointsAction);
            track.AltitudePoints.PointDeleted += new TrackPoint.TrackPointAction(AltitudePointsAction);
            // These subscriptions are not removed anywhere in this class, so the track's altitude
            // list keeps a reference to this list.
            track.AltitudePoints.TrackPointEditEnd += new TrackPoint.TrackPointAction(AltitudePointsAction);
        }


        /// <summary>
        /// Each point goes through Add, so duplicates are skipped and every point gets handlers, a
        /// re-sort and a PointAdded event. Adding n points therefore sorts the list n times.
        /// </summary>
        public void AddRange(IEnumerable<Data.Track.InterestingPoint> list)
        {
            foreach (InterestingPoint p in list)
                Add(p);
        }

        /// <summary>
        /// return array of selected points
        /// </summary>
        /// <returns></returns>
        public InterestingPoint[] GetSelectedPoints()
        {
            // Returns a new array in the current list order, which is distance order; it is empty
            // when nothing is selected.
            List<InterestingPoint> jjj = new List<InterestingPoint>();
            foreach (InterestingPoint p in this)
            {
                if (p.Selected)
                    jjj.Add(p);
            }

            return jjj.ToArray();
        }

        /// <summary>
        /// Returns true if list needs reposition
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool RepositionNeeded
        {
            get { return repositionNeed; }
        }

        /// <summary>
        /// Starts false, is set by any altitude point change, and is cleared only when Reposite
        /// gets past its early return.
        /// </summary>
        private bool repositionNeed;

        /// <summary>
        /// Repossition all of the points this list contains because programm doesn't distinct between add distance and ride average points
        /// </summary>
        public void Reposite()
        {
            // With fewer than two altitude points nothing moves, and RepositionNeeded keeps its
            // current value.
            if (track.AltitudePoints.Count < 2)
                return;

            // The loop runs over a copy, so it stays valid even if a change to a point triggers
            // p_onChange, which re-sorts this list.
            InterestingPoint[] arr = new InterestingPoint[Count];
            CopyTo(arr, 0);

            foreach (InterestingPoint p in arr)
            {
                // Points without a latitude keep their stored distance and are not moved.
                if (p.LatitudeSpecified)
                {
                    // The point takes both the distance and the coordinates of the nearest
                    // altitude point on the track.
                    AltitudePoint p1 = track.GetNearestPoint(p.Latitude, p.Longitude); 
                    p.Distance = p1.Distance;
                    p.SetLatLon(p1.Latitude, p1.Longitude);
                }
            }

            repositionNeed = false;
        }

        private void AltitudePointsAction(TrackPoint pnt)
        {
            // This only records that positions are stale. Callers read RepositionNeeded and call
            // Reposite themselves.
            repositionNeed = true;
        }

        /// <summary>
        /// Add interesting point
        /// </summary>
        /// <param name="p"></param>
        public void Add(InterestingPoint p)
        {
            // A point already in the list is ignored, with no second subscription and no event.
            if (Contains(p))
                return;

            base.Add(p);
            p.onChange += handlerChange;
            p.onSelectChanged += handlerSelect;

            // The list is re-sorted after every add to keep it in ascending Distance order.
            // List.Sort is not stable, so points with equal Distance may swap places.
            Sort((IComparer<InterestingPoint>)new InterestPointsSorter());

            // This raises the PointAdded event.
            if (ontrackpointChanged != null)
                ontrackpointChanged(p);
        }

        /// <summary>
        /// On selection changed
        /// </summary>
        /// <param name="p"></param>
        private void p_onSelectChanged(TrackPoint p)
        {
            // When a point becomes selected, every other point is deselected. If that setter
            // raises onSelectChanged again, the nested call sees Selected false and skips this
            // loop.
            if (p.Selected)
            {
                // The loop runs over a copy because the nested notifications raised while
                // deselecting may reach subscribers that change the list.
                InterestingPoint[] arr = new InterestingPoint[Count];
                CopyTo(arr, 0);

                foreach (InterestingPoint p1 in arr)
                {
                    if (p1 != p)
                        p1.Selected = false;
                }
            }

            if (ontrackpointselected != null)
                ontrackpointselected(p);
        }

        /// <summary>
        /// on point changed
        /// </summary>
        /// <param name="p"></param>
        private void p_onChange(TrackPoint p)
        {
            // The list is re-sorted before notifying, because the change may have altered Distance
            // and subscribers should see the list in order.
            Sort((IComparer<InterestingPoint>)new InterestPointsSorter());
            if (ontrackpointchanged != null)
                ontrackpointchanged(p);
        }

        /// <summary>
        /// Remove interesting point...
        /// </summary>
        /// <param name="p"></param>
        public bool Remove(InterestingPoint p)
        {
            if (!Contains(p))
                return false;

            // No re-sort is needed, because removing an item keeps the remaining points in order.
            base.Remove(p);
            p.onChange -= handlerChange;
            p.onSelectChanged -= handlerSelect;

            if (ontrackpointremoved != null)
                ontrackpointremoved(p);

            return true;
        }
    }


    /// <summary>
    /// Sort points en the list...
    /// </summary>
    class InterestPointsSorter : System.Collections.Generic.IComparer<InterestingPoint>
    {
        public int Compare(InterestingPoint a, InterestingPoint b)
        {
            // Orders by Distance ascending; for example, a point at 3.2 comes before one at 10.0.
            return a.Distance.CompareTo(b.Distance);
        }
    }
}
