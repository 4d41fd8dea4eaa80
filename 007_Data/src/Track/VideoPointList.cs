/*
 * Holds a track's video points sorted by Distance and keeps their VideoTime order in step with
 * that Distance order, rejecting new points or snapping edited ones that would break it. Add,
 * AddRange and Remove attach or detach per-point handlers and raise the list's own events. Edits
 * to the track's altitude points only set RepositionNeeded, and a caller must then run Reposite to
 * project each point onto the altitude segments, re-sort and drop conflicting points.
 * recurzeControl, held by Reposite and from BeginEdit until EndEdit, stops p_onChange from
 * correcting points during bulk changes.
 */
using System;
using System.Collections.Generic;

namespace Data.Track {
  public class VideoPointList : List<VideoPoint> {
    /// <summary>
    /// Backing delegates for the events below: bg for PointChanged, bh for PointDeleted, bi for
    /// PointAdded and bj for PointSelectChange, raised directly after a null check.
    /// </summary>
    private TrackPoint.TrackPointAction bg;
    private TrackPoint.TrackPointAction bh;
    private TrackPoint.TrackPointAction bi;
    private TrackPoint.TrackPointAction bj;
    private Track track;
    private TrackPoint.TrackPointAction handlerChange;
    private TrackPoint.TrackPointAction handlerSelect;
    /// <summary>
    /// While true, p_onChange does nothing, so neither the ordering fix-up nor its PointChanged
    /// runs.
    /// </summary>
    private bool recurzeControl;
    private bool repositionNeed;

    private bool quickAdd;

    #region TrackEvent

    /// <summary>
    /// Each accessor here and in the three events below swaps in the combined or reduced delegate
    /// with Interlocked.CompareExchange, retrying if another thread changed the field between the
    /// read and the swap.
    /// </summary>
    public event TrackPoint.TrackPointAction PointChanged {
      add {
        TrackPoint.TrackPointAction method;
        var bg = this.bg;
        do {
          method = bg;
          var value2 = (TrackPoint.TrackPointAction)Delegate.Combine(method, value);
          bg = System.Threading.Interlocked.CompareExchange(ref this.bg, value2, method);
        } while ((object)bg != (object)method);
      }

      remove {
        TrackPoint.TrackPointAction method;
        var bg = this.bg;
        do {
          method = bg;
          var value2 = (TrackPoint.TrackPointAction)Delegate.Remove(method, value);
          bg = System.Threading.Interlocked.CompareExchange(ref this.bg, value2, method);
        } while ((object)bg != (object)method);
      }
    }

    public event TrackPoint.TrackPointAction PointDeleted {
      add {
        TrackPoint.TrackPointAction method;
        var bh = this.bh;
        do {
          method = bh;
          var value2 = (TrackPoint.TrackPointAction)Delegate.Combine(method, value);
          bh = System.Threading.Interlocked.CompareExchange(ref this.bh, value2, method);
        } while ((object)bh != (object)method);
      }

      remove {
        TrackPoint.TrackPointAction method;
        var bh = this.bh;
        do {
          method = bh;
          var value2 = (TrackPoint.TrackPointAction)Delegate.Remove(method, value);
          bh = System.Threading.Interlocked.CompareExchange(ref this.bh, value2, method);
        } while ((object)bh != (object)method);
      }
    }

    public event TrackPoint.TrackPointAction PointAdded {
      add {
        TrackPoint.TrackPointAction method;
        var bi = this.bi;
        do {
          method = bi;
          var value2 = (TrackPoint.TrackPointAction)Delegate.Combine(method, value);
          bi = System.Threading.Interlocked.CompareExchange(ref this.bi, value2, method);
        } while ((object)bi != (object)method);
      }

      remove {
        TrackPoint.TrackPointAction method;
        var bi = this.bi;
        do {
          method = bi;
          var value2 = (TrackPoint.TrackPointAction)Delegate.Remove(method, value);
          bi = System.Threading.Interlocked.CompareExchange(ref this.bi, value2, method);
        } while ((object)bi != (object)method);
      }
    }

    public event TrackPoint.TrackPointAction PointSelectChange {
      add {
        TrackPoint.TrackPointAction method;
        var bj = this.bj;
        do {
          method = bj;
          var value2 = (TrackPoint.TrackPointAction)Delegate.Combine(method, value);
          bj = System.Threading.Interlocked.CompareExchange(ref this.bj, value2, method);
        } while ((object)bj != (object)method);
      }

      remove {
        TrackPoint.TrackPointAction method;
        var bj = this.bj;
        do {
          method = bj;
          var value2 = (TrackPoint.TrackPointAction)Delegate.Remove(method, value);
          bj = System.Threading.Interlocked.CompareExchange(ref this.bj, value2, method);
        } while ((object)bj != (object)method);
      }
    }

    #endregion

    /// <summary>
    /// Adding, deleting or editing an altitude point only marks the list for repositioning; no
    /// video point moves until Reposite is called.
    /// </summary>
    public VideoPointList(Track t) {
      this.track = t;
      this.handlerSelect = new TrackPoint.TrackPointAction(this.p_onSelectChanged);
      this.handlerChange = new TrackPoint.TrackPointAction(this.p_onChange);

      this.track.AltitudePoints.PointAdded += new TrackPoint.TrackPointAction(this.AltitudePointsAction);
      this.track.AltitudePoints.PointDeleted += new TrackPoint.TrackPointAction(this.AltitudePointsAction);
      this.track.AltitudePoints.TrackPointEditEnd += new TrackPoint.TrackPointAction(this.AltitudePointsAction);
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool RepositionNeeded {
      get { return this.repositionNeed; }
      set { this.repositionNeed = value; }
    }

    public void Reposite() {
      // Fewer than two altitude points form no segment, so the method returns here with
      // RepositionNeeded and recurzeControl left as they were.
      if (this.track.AltitudePoints.Count < 2) return;
      this.recurzeControl = true;
      foreach (VideoPoint vpnt in this) {
        AltitudePoint a = null;
        AltitudePoint b = null;
        double dist = double.MaxValue;
        double realDist = double.MaxValue;
        // First pass over consecutive altitude point pairs: a segment is a candidate when rDist is
        // under 50 or below the best rDist so far, and the candidate whose alt lies nearest the
        // point's Distance wins. Example: (rDist, delta) of (30, 400), (80, 20), (10, 50) takes
        // the first, skips the second, then takes the third.
        for (int i = 0; i < this.track.AltitudePoints.Count - 1; i++) {
          AltitudePoint a1 = this.track.AltitudePoints[i];
          AltitudePoint a2 = this.track.AltitudePoints[i + 1];
          double lon, lat, alt;
          double rDist = GPSCalc.GetLineDest(a1, a2, vpnt.Latitude, vpnt.Longitude, out lon, out lat, out alt) * 1000.0;
          if (rDist < 50 || realDist > rDist) {
            double delta = Math.Abs(vpnt.Distance - alt);
            if (delta < dist) {
              dist = delta;
              realDist = rDist;
              a = a1;
              b = a2;
            }
          }
        }
        // Second pass: a segment whose delta is less than 100 above the best delta replaces the
        // choice when its rDist is smaller. Example: after delta 50 at rDist 10, a segment with
        // delta 120 and rDist 5 is chosen.
        for (int i = 0; i < this.track.AltitudePoints.Count - 1; i++) {
          AltitudePoint a1 = this.track.AltitudePoints[i];
          AltitudePoint a2 = this.track.AltitudePoints[i + 1];
          double lon, lat, alt;
          double rDist = GPSCalc.GetLineDest(a1, a2, vpnt.Latitude, vpnt.Longitude, out lon, out lat, out alt) * 1000.0;
          double delta = Math.Abs(vpnt.Distance - alt);
          if (delta - dist < 100 && realDist > rDist) {
            realDist = rDist;
            a = a1;
            b = a2;
          }
        }
        double lon1, lat1, alt1;
        GPSCalc.GetLineDest(a, b, vpnt.Latitude, vpnt.Longitude, out lon1, out lat1, out alt1);
        vpnt.SetLatLon(lon1, lat1);
        vpnt.Distance = alt1;
      }
      this.Sort(new VideoPointsSorter());
      //clear same altitude point
      {
        System.Collections.Generic.List<VideoPoint> toDel = new System.Collections.Generic.List<VideoPoint>();
        double distv = 0.0;
        double maxTime = double.MinValue;
        double minTime = double.MaxValue;
        int localCount = 0;
        // The list is sorted by Distance, so equal Distances form runs. When a run of more than
        // two points ends, each point of that Distance strictly between the run's earliest and
        // latest VideoTime is marked, and the inner scan stops at the first larger Distance.
        foreach (VideoPoint trPnt in this) {
          if (distv == trPnt.Distance) {
            localCount++;
            maxTime = Math.Max(trPnt.VideoTime, maxTime);
            minTime = Math.Min(trPnt.VideoTime, minTime);
          } else {
            if (localCount > 2) {
              foreach (VideoPoint del in this) {
                if (del.Distance > distv) break;
                if (del.Distance == distv && del.VideoTime > minTime && del.VideoTime < maxTime) toDel.Add(del);
              }
            }
            distv = trPnt.Distance;
            localCount = 1;
            maxTime = trPnt.VideoTime;
            minTime = trPnt.VideoTime;
          }
        }
        minTime = 0;
        maxTime = 0;
        distv = 0.0;
        // Marks points whose VideoTime is below minTime, the largest time among kept points before
        // the previous Distance group. Example: (Distance 10, time 5), (20, 3), (30, 8), (40, 4):
        // the point at 20 passes against 0 and sets minTime to 5, so the point at 40 with time 4
        // is marked.
        foreach (VideoPoint trPnt in this) {
          if (toDel.Contains(trPnt)) continue;
          if (trPnt.VideoTime < minTime) toDel.Add(trPnt);
          else {
            if (trPnt.Distance == distv) maxTime = Math.Max(maxTime, trPnt.VideoTime);
            else {
              distv = trPnt.Distance;
              minTime = maxTime;
              maxTime = Math.Max(maxTime, trPnt.VideoTime);
            }
          }
        }
        // Marked points are removed through track.VideoPoints, and PointChanged is then raised for
        // each point left there while recurzeControl is still set.
        foreach (VideoPoint del in toDel) this.track.VideoPoints.Remove(del);
        foreach (VideoPoint pnt in this.track.VideoPoints) if (bg != null) bg(pnt);
      }
      this.repositionNeed = false;
      this.recurzeControl = false;
    }

    private void AltitudePointsAction(TrackPoint pnt) { this.repositionNeed = true; }

    public VideoPoint[] GetSelectedPoints() {
      List<VideoPoint> ret = new List<VideoPoint>();
      foreach (VideoPoint trVPnt in this) if (trVPnt.Selected) ret.Add(trVPnt);
      return ret.ToArray();
    }

    /// <summary>
    /// These members hide rather than override List methods, so calls made through a
    /// List&lt;VideoPoint&gt; or IList&lt;VideoPoint&gt; reference skip the checks, handlers and
    /// events; quickAdd defers each Add's sort to one sort at the end.
    /// </summary>
    public new void AddRange(IEnumerable<VideoPoint> list) {
      this.quickAdd = true;
      foreach (VideoPoint pnt in list) this.Add(pnt);
      this.Sort(new VideoPointsSorter());
      this.quickAdd = false;
    }

    /// <summary>
    /// Returns without PointAdded if the point is present, or if another point is earlier in
    /// VideoTime but farther in Distance, or later but nearer. Example: beside a point at time 10
    /// and Distance 100, a new point at time 20 and Distance 50 is rejected; equal times or
    /// Distances pass.
    /// </summary>
    public new void Add(VideoPoint p) {
      if (this.Contains(p)) return;
      foreach (VideoPoint point in this) {
        if (point != p) {
          if (point.VideoTime < p.VideoTime && point.Distance > p.Distance) return;
          if (point.VideoTime > p.VideoTime && point.Distance < p.Distance) return;
        }
      }
      base.Add(p);
      p.onChange += this.handlerChange;
      p.onSelectChanged += this.handlerSelect;
      if (!this.quickAdd) this.Sort(new VideoPointsSorter());
      if (bi != null) bi(p);
    }

    private void p_onSelectChanged(TrackPoint p) { if (bj != null) bj(p); }

    /// <summary>
    /// Walking in Distance order, bVp keeps the latest point earlier in time but farther in
    /// Distance; the next point that does not conflict in that way ends the walk and vp takes bVp's
    /// Distance and position. With no such point, the first later-but-nearer point supplies them.
    /// Example: A (Distance 100, time 10), B (200, 30), vp moved to 150 at time 40: B conflicts and
    /// is last, so vp takes 200 after the loop.
    /// </summary>
    private void p_onChange(TrackPoint p) {
      if (!this.recurzeControl) {
        this.recurzeControl = true;
        VideoPoint vp = (VideoPoint)p;
        VideoPoint bVp = null;
        foreach (VideoPoint point in this) {
          if (point != vp) {
            if (point.VideoTime < vp.VideoTime && point.Distance > vp.Distance) bVp = point;
            else {
              if (bVp != null) {
                vp.Distance = bVp.Distance;
                vp.SetLatLon(bVp.Latitude, bVp.Longitude);
                bVp = null;
                break;
              } else {
                if (point.VideoTime > vp.VideoTime && point.Distance < vp.Distance) {
                  vp.Distance = point.Distance;
                  vp.SetLatLon(point.Latitude, point.Longitude);
                  break;
                }
              }
            }
          }
        }
        if (bVp != null) {
          vp.Distance = bVp.Distance;
          vp.SetLatLon(bVp.Latitude, bVp.Longitude);
        }
        this.Sort(new VideoPointsSorter());
        if (bg != null) bg(p);
        this.recurzeControl = false;
      }
    }

    /// <summary>
    /// EndEdit only re-sorts and clears the flag; points edited in between are not re-checked and
    /// no PointChanged is raised for them.
    /// </summary>
    public void BeginEdit() { this.recurzeControl = true; }
    public void EndEdit() {
      this.Sort(new VideoPointsSorter());
      this.recurzeControl = false;
    }

    public new bool Remove(VideoPoint p) {
      if (!this.Contains(p)) return false;
      base.Remove(p);
      p.onChange -= this.handlerChange;
      p.onSelectChanged -= this.handlerSelect;
      if (bh != null) bh(p);

      return true;
    }
  }

  /// <summary>
  /// Gives ascending Distance for every sort in this list; List.Sort is not stable, so points with
  /// equal Distance may change relative order.
  /// </summary>
  class VideoPointsSorter: IComparer<VideoPoint> {
    #region IComparer<VideoPoint> Members

    public int Compare(VideoPoint a, VideoPoint b) { return a.Distance.CompareTo(b.Distance); }

    #endregion
  }
}
