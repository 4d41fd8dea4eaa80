using System;
using System.Collections.Generic;

namespace Data.Track
{
	/// <summary>
	/// Sort AltitudeList by distance
	/// </summary>
	public class AltitudePointsListSorter : IComparer<AltitudePoint>
	{
		#region IComparer<AltitudePoint> Members
		/// <summary>
		/// Compares two AltitudePoints
		/// </summary>
		/// <param name="x">First AltitudePoint</param>
		/// <param name="y">Second AltitudePoint</param>
		/// <returns>&lt;0=First item is before 2nd; 0=Same order; &gt;0=First item is after 2nd</returns>
		public int Compare(AltitudePoint x, AltitudePoint y)
		{
			// Points with equal distance compare as 0, and List.Sort is not stable, so their order
			// may change.
			return x.Distance.CompareTo(y.Distance);
		}
		#endregion
	}
	/// <summary>
	/// Handles a list of TrackPoints regarding geo infotion
	/// </summary>
	public class AltitudePointsList : List<AltitudePoint>
	{
		public AltitudePointsList()
		{
			// Delegates are created once so the same instances can be unsubscribed in Remove and
			// Clear.
			handler = new TrackPoint.TrackPointAction(p_onChange);
			handlerSel = new TrackPoint.TrackPointAction(p_onSelectChanged);
			handlerGeo = new TrackPoint.TrackPointAction(p_onChangeGeometry);
		}
		/// <summary>
		/// A property of one of my points has changed
		/// </summary>
		public event TrackPoint.TrackPointAction PointChanged;
		/// <summary>
		/// Point was deleted
		/// </summary>
		public event TrackPoint.TrackPointAction PointDeleted;
		/// <summary>
		/// Point was added
		/// </summary>
		public event TrackPoint.TrackPointAction PointAdded;
		/// <summary>
		/// The select property has change on one of my points
		/// </summary>
		public event TrackPoint.TrackPointAction PointSelectChange;
		/// <summary>
		/// The point has changed (moved or altitude value changed
		/// </summary>
		public event TrackPoint.TrackPointAction PointGeometryChange;
		/// <summary>
		/// Called when the editing has started
		/// </summary>
		public event TrackPoint.TrackPointAction TrackPointEditBegin;
		/// <summary>
		/// Called when the editing has finished
		/// </summary>
		public event TrackPoint.TrackPointAction TrackPointEditEnd;
		/// <summary>
		/// Prepares teh list for editing and stops events
		/// </summary>
		public void BeginEdit()
		{
			this.editing = true;
			this.editingDeleting = false;
			if (this.TrackPointEditBegin != null)
				TrackPointEditBegin(null);
		}
		/// <summary>
		/// Redistance all points in ascending order
		/// </summary>
		public void Redistance()
		{
			AltitudePoint pred = null;
			foreach (AltitudePoint tp in this)
			{
				if (pred == null) tp.Distance = 0;
				else tp.Distance = pred.Distance + GPSCalc.GetDistance(pred.Latitude, pred.Longitude,
							tp.Latitude, tp.Longitude) * 1000;
				pred = tp;
			}
		}
		/// <summary>
		/// Returns all points which are selected
		/// </summary>
		/// <returns>Selected points</returns>
		public AltitudePoint[] GetSelectedPoints()
		{
			List<AltitudePoint> result = new List<AltitudePoint>();
			foreach (AltitudePoint pt in this)
				if (pt.Selected) result.Add(pt);
			return result.ToArray();
		}
		/// <summary>
		/// Prepares the list for depicting and activates events back
		/// </summary>
		public void EndEdit()
		{
			this.editing = false;
			// Points added while editing were not sorted, so sorting here restores the ascending
			// distance order.
			this.Sort(new AltitudePointsListSorter());

			// Distances are only recalculated if something was deleted during editing; distances
			// of added points are trusted as given.
			if (editingDeleting) this.Redistance();
			this.UpdateCalc();

			if (TrackPointEditEnd != null)
				TrackPointEditEnd(null);
		}
		#region Properties for controlling
		/// <summary>
		/// Returns the mixlatitude value of all trackpoints
		/// </summary>
		/// <returns>Latitude</returns>
		public double MaxLatitude { get { return this.maxLat; } }
		/// <summary>
		/// Returns the mixlongitude value of all trackpoints
		/// </summary>
		/// <returns>Longitude</returns>
		public double MaxLongitude { get { return this.maxLon; } }
		/// <summary>
		/// Returns the minlatitude value of all trackpoints
		/// </summary>
		/// <returns>Latitude</returns>
		public double MinLatitude { get { return this.minLat; } }
		/// <summary>
		/// Returns the minlongitude value of all trackpoints
		/// </summary>
		/// <returns>Longitude</returns>
		public double MinLongitude { get { return this.minLon; } }
		/// <summary>
		/// Gets the minimal altitude in meters
		/// </summary>
		public double MinAltitude { get { return this.min; } }
		/// <summary>
		/// Gets the maximal altitude in meters
		/// </summary>
		public double MaxAltitude { get { return this.max; } }
		/// <summary>
		/// Gets the sum of all altitude decreasements
		/// </summary>
		public double Descent { get { return this.descent; } }
		/// <summary>
		/// Gets the sum of all altitude increasements
		/// </summary>
		public double Ascent { get { return this.ascent; } }
		/// <summary>
		/// Gets the length of the track in meters
		/// </summary>
		public double MaxDistance
		{
			get
			{
				if (this.Count == 0) return 0;
				return this[this.Count - 1].Distance;
			}
		}
		#endregion

		#region Private paramters
		/// <summary>
		/// Start values are reversed extremes, so on an empty list MinAltitude is double.MaxValue
		/// and MaxAltitude is double.MinValue.
		/// </summary>
		private double min = double.MaxValue;
		private double max = double.MinValue;
		private double maxLon = double.MinValue;
		private double maxLat = double.MinValue;
		private double minLon = double.MaxValue;
		private double minLat = double.MaxValue;
		private bool editing;
		private bool editingDeleting;
		private double ascent;
		private double descent;
		private TrackPoint.TrackPointAction handler;
		private TrackPoint.TrackPointAction handlerSel;
		private TrackPoint.TrackPointAction handlerGeo;
		private bool rekChangeControl;
		#endregion
		/// <summary>
		/// Adds a range of trackpoints
		/// </summary>
		/// <param name="e">List of trackpoints</param>
		public new void AddRange(IEnumerable<AltitudePoint> e)
		{
			foreach (AltitudePoint pt in e)
				this.Add((AltitudePoint)pt.Clone());
		}
		/// <summary>
		/// Adds a new AltituePoint p
		/// </summary>
		/// <param name="p">AltituePoints to add</param>
		public new void Add(AltitudePoint p)
		{
			// Adding a point that is already in the list does nothing and raises no event.
			if (this.Contains(p)) return;
			if (p.Altitude > max) max = p.Altitude;
			if (p.Altitude < min) min = p.Altitude;
			if (this.minLat > p.Latitude) this.minLat = p.Latitude;
			if (this.minLon > p.Longitude) this.minLon = p.Longitude;
			if (this.maxLat < p.Latitude) this.maxLat = p.Latitude;
			if (this.maxLon < p.Longitude) this.maxLon = p.Longitude;

			p.onChange += this.handler;
			p.onSelectChanged += this.handlerSel;
			p.onChangeGeometry += this.handlerGeo;

			// A point beyond the current end only adds the climb or drop from the last point; any
			// other point forces a re-sort and full recalculation unless editing.
			if (this.Count == 0)
				base.Add(p);
			else if (p.Distance > MaxDistance)
			{
				if (base[this.Count - 1].Altitude > p.Altitude)
					descent += (base[this.Count - 1].Altitude - p.Altitude);
				else ascent += (p.Altitude - base[this.Count - 1].Altitude);
				base.Add(p);
			}
			else
			{
				base.Add(p);
				if (!editing)
				{
					this.Sort(new AltitudePointsListSorter());
					UpdateCalc();
				}
			}

			if (PointAdded != null) PointAdded(p);
		}
		void p_onChangeGeometry(TrackPoint p)
		{
			if (this.PointGeometryChange != null)
				PointGeometryChange(p);
		}
		void p_onSelectChanged(TrackPoint p)
		{
			if (this.PointSelectChange != null)
				PointSelectChange(p);
		}
		private void UpdateCalc()
		{
			this.ascent = 0;
			this.descent = 0;
			this.max = double.MinValue;
			this.min = double.MaxValue;
			this.maxLat = double.MinValue;
			this.maxLon = double.MinValue;
			this.minLat = double.MaxValue;
			this.minLon = double.MaxValue;
			if (this.Count == 0) return;
			// Starting with the first point's own altitude makes the first step add zero climb.
			double pred = base[0].Altitude;
			foreach (AltitudePoint tp in this)
			{
				if (pred < tp.Altitude) ascent += tp.Altitude - pred;
				else descent += pred - tp.Altitude;
				pred = tp.Altitude;
				if (tp.Altitude > max) max = tp.Altitude;
				if (tp.Altitude < min) min = tp.Altitude;
				if (this.minLat > tp.Latitude) this.minLat = tp.Latitude;
				if (this.minLon > tp.Longitude) this.minLon = tp.Longitude;
				if (this.maxLat < tp.Latitude) this.maxLat = tp.Latitude;
				if (this.maxLon < tp.Longitude) this.maxLon = tp.Longitude;
			}
		}
		private struct KeyPointInfo
		{
			public double Altitude;
			public double Distance;
			public KeyPointInfo(double dist, double alt)
			{
				this.Distance = dist;
				this.Altitude = alt;
			}
		}
		void p_onChange(TrackPoint p)
		{
			// rekChangeControl stops the distance and altitude changes made below from running
			// this block again for the other points.
			if (!rekChangeControl && ((AltitudePoint)p).GeometryChanging)
			{
				if (this.TrackPointEditBegin != null)
					TrackPointEditBegin(p);

				AltitudePoint tp = (AltitudePoint)p;
				rekChangeControl = true;
				int i = this.IndexOf(tp);
				double dist = 0.0;
				AltitudePoint pred;
				AltitudePoint next;
				// The moved point's distance comes from its predecessor; distances are in metres
				// because GetDistance is scaled by 1000.
				if (i > 0)
				{
					pred = base[i - 1];
					dist = pred.Distance + GPSCalc.GetDistance(pred.Latitude, pred.Longitude,
						tp.Latitude, tp.Longitude) * 1000;
					tp.Distance = dist;
				}

				if (i < this.Count - 1)
				{
					next = base[i + 1];
					dist += GPSCalc.GetDistance(next.Latitude, next.Longitude,
						tp.Latitude, tp.Longitude) * 1000;
					double oldnext = next.Distance;
					next.Distance = dist;
					// Later points keep their original gaps; for example old distances 100, 150,
					// 230 with the next point now at 120 give 120, 170, 250.
					for (int ii = i + 2; ii < this.Count; ii++)
					{
						AltitudePoint ntp = base[ii];
						double d = ntp.Distance - oldnext;
						oldnext = ntp.Distance;
						dist += d;
						ntp.Distance = dist;
					}
				}
				this.Sort(new AltitudePointsListSorter());

				List<KeyPointInfo> kpoints = new List<KeyPointInfo>();
				foreach (AltitudePoint t in this)
					if (t.KeyPoint) kpoints.Add(new KeyPointInfo(t.Distance, t.Altitude));

				// Points between two key points are set on a straight line between them; for
				// example key points at 0 m/100 m and 200 m/140 m put a point at 50 m to 110 m.
				// Points after the last key point are left alone.
				if (kpoints.Count > 1)
				{
					int actKPoint = -1;
					KeyPointInfo p1 = new KeyPointInfo();
					KeyPointInfo p2 = new KeyPointInfo();
					for (int j = 0; j < this.Count; j++)
					{
						AltitudePoint t = base[j];
						if (t.KeyPoint)
						{
							actKPoint++;
							if (actKPoint == kpoints.Count - 1)
								break;

							p1 = kpoints[actKPoint];
							p2 = kpoints[actKPoint + 1];
						}
						else
							if (actKPoint != -1)
							{
								t.Altitude = p1.Altitude + (p2.Altitude - p1.Altitude) *
									((t.Distance - p1.Distance) / (p2.Distance - p1.Distance));
							}

					}
				}

				UpdateCalc();

				this.rekChangeControl = false;
				if (this.TrackPointEditEnd != null)
					TrackPointEditEnd(p);
				return;
			}
			if (this.PointChanged != null)
				PointChanged(p);
		}
		/// <summary>
		/// Removes a AltitudePoint
		/// </summary>
		/// <param name="p">AltitudePoint to remove</param>
		/// <returns>true=AltitudePoint could be removed</returns>
		public new bool Remove(AltitudePoint p)
		{
			// Returns false without raising PointDeleted when the point is not in the list.
			if (!this.Contains(p)) return false;
			int index = this.IndexOf(p);
			base.Remove(p);
			p.onChange -= this.handler;
			p.onSelectChanged -= this.handlerSel;
			p.onChangeGeometry -= this.handlerGeo;
			// Removing the last point needs no redistancing; in edit mode the work is deferred to
			// EndEdit.
			if (index < this.Count)
			{
				if (!editing)
				{
					AltitudePoint pred = null;
					if (index > 0)
						pred = base[index - 1];
					for (int i = index; i < this.Count; i++)
					{
						AltitudePoint cur = base[i];
						if (pred != null)
							cur.Distance = pred.Distance +
								GPSCalc.GetDistance(pred.Latitude, pred.Longitude,
										cur.Latitude, cur.Longitude) * 1000;
						else
							cur.Distance = 0;

						pred = cur;
					}
					this.UpdateCalc();
				}
				else this.editingDeleting = true;
			}
			else if (!editing) this.UpdateCalc();
			if (PointDeleted != null) PointDeleted(p);
			return true;
		}
		public bool EditMode { get { return this.editing; } }
		/// <summary>
		/// Removes a TrackPoint from the list
		/// </summary>
		/// <param name="index">TrackPoint index</param>
		public new void RemoveAt(int index)
		{
			if (index < 0 || index >= this.Count) return;
			this.Remove(base[index]);
		}
		/// <summary>
		/// Clear the list
		/// </summary>
		public new void Clear()
		{
			// A copy is taken so handlers can be detached and PointDeleted raised after the list
			// is already empty.
			AltitudePoint[] ps = new AltitudePoint[Count];
			CopyTo(ps, 0);
			base.Clear();
			this.UpdateCalc();
			foreach (AltitudePoint p in ps)
			{
				p.onChange -= this.handler;
				p.onSelectChanged -= this.handlerSel;
				p.onChangeGeometry -= this.handlerGeo;
				if (PointDeleted != null) PointDeleted(p);
			}
			if (this.editing) this.editingDeleting = true;
		}
	}
}
