/*
 * The base for points placed along a track by distance, with optional latitude and longitude.
 * Setters raise onChange; SetLatLon also raises onChangeGeometry, and Selected raises
 * onSelectChanged. Points compare by distance, which lets sorted lists be searched with
 * BinarySearchMinDistance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Data.Track
{
	public abstract class TrackPoint : IComparable,ICloneable
	{
		#region attributes
		public const double MaxDistance = 1000000;
		public delegate void TrackPointAction(TrackPoint p);
		public const double GapError = 0.001;
		public const double GapWarn = 0.01;
		#endregion

		#region changes handling
		/// <summary>
		/// These delegate fields sit behind the public event accessors; subclasses raise them only
		/// through CallChange and CallChangeGeometry.
		/// </summary>
		private TrackPointAction OnChange;
		private TrackPointAction OnChangeGeometry;
		private TrackPointAction OnSelectChanged;
		
		public event TrackPointAction onChange
		{
			add { OnChange += value;}
			remove { OnChange -= value; }
		}

		public event TrackPointAction onChangeGeometry
		{
			add { OnChangeGeometry += value; }
			remove { OnChangeGeometry -= value; }
		}

		public event TrackPointAction onSelectChanged
		{
			add { OnSelectChanged += value; }
			remove { OnSelectChanged -= value; }
		}
		#endregion

		#region is selected
		bool selected = false;
		
		/// <summary>
		/// whether the point is selected
		/// </summary>
		[XmlIgnore]
		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				// Setting the same value returns early with no events; otherwise onSelectChanged
				// fires before onChange.
				if (selected == value) return;
				selected = value;
				if (OnSelectChanged != null) OnSelectChanged(this);
				CallChange();
			}
		}
		#endregion

		#region call event
		protected void CallChange()
		{
			if (OnChange != null)
			{
				OnChange(this);
			}
		}

		protected void CallChangeGeometry()
		{
			if (OnChangeGeometry != null)
			{
				OnChangeGeometry(this);
			}
		}
		#endregion

		#region distance
		protected double distance = 0;
		
		/// <summary>
		/// distance of point along track
		/// </summary>
		[XmlAttribute]
		public double Distance
		{
			get
			{
				return distance;
			}
			set
			{
				if (distance == value) return;
				distance=value;
				CallChange();
			}
		}
		#endregion

		#region constructors
		public TrackPoint() { }
		public TrackPoint(double distance)
		{
			this.distance = distance;
		}
		#endregion

		#region IComparable Members

		/// <summary>
		/// Orders by distance alone, so sorting gives ascending distance. The direct cast throws
		/// for an argument that is not a TrackPoint.
		/// </summary>
		public int CompareTo(object other)
		{
			TrackPoint p = (TrackPoint)other;
			return this.distance.CompareTo(p.distance);
		}

		#endregion

		#region Abstract

		public abstract System.Object Clone();
		#endregion
	
		#region geocoordinates

		/// <summary>
		/// NaN means no coordinate. The matching Specified properties follow the XmlSerializer
		/// convention: when false, the Lat or Lng attribute is left out of the XML.
		/// </summary>
		protected double latitude = double.NaN;
		protected double longitude = double.NaN;
		
		[XmlAttribute(AttributeName = "Lat")]
		public virtual double Latitude
		{
			get
			{
				return latitude;
			}
			set
			{
				latitude = value;
				CallChange();
			}
		}

		[XmlIgnore]
		public bool LatitudeSpecified
		{
			get
			{
				return !double.IsNaN(latitude) && !double.IsInfinity(latitude);
			}
			// Setting true keeps the current value; setting false resets it to NaN; either way
			// onChange fires.
			set
			{
				if (!value)
				{
					latitude = double.NaN;
				}
				CallChange();
			}
		}

		[XmlAttribute(AttributeName = "Lng")]
		public virtual double Longitude
		{
			get
			{
				return longitude;
			}
			set
			{
				longitude = value;
				CallChange();
			}
		}

        /// <summary>
        /// Sets both coordinates, then raises onChangeGeometry before onChange, whereas the single
        /// Latitude and Longitude setters raise only onChange.
        /// </summary>
        public virtual void SetLatLon(double lat, double lon)
        {
			this.latitude = lat;
			this.longitude = lon;
			CallChangeGeometry();
			CallChange();
        }

		[XmlIgnore]
		public bool LongitudeSpecified
		{
			get
			{
				return !double.IsNaN(longitude) && !double.IsInfinity(longitude);
			}
			set
			{
				if (!value)
				{
					longitude = double.NaN;
				}
				CallChange();
			}
		}
		#endregion

		#region utility

		/// <summary>
		/// Needs a non-empty list sorted by ascending Distance. Returns the index of the last point
		/// whose Distance is at or below the given distance, or -1 if the distance is before the
		/// first point. Example with distances 0, 10, 20, 30 and query 25: the middle index 1 moves
		/// first to 1, index 2 moves first to 2, the loop ends, and 30 &gt; 25, so the result is 2.
		/// A query of 30 or 40 returns 3.
		/// </summary>
		public static int BinarySearchMinDistance<T>(IList<T> points, double distance) where T : TrackPoint
		{
			if (points == null)
				throw new ArgumentNullException();

			double dist1 = distance;
			T point1 = points[0];
			
			if (dist1 < point1.Distance)
			{
				return -1;
			}
			int last = points.Count - 1;
			// With a single point, every distance at or beyond it maps to index 0.
			if (last == 0)
				return 0;
			int CurrentIndex = 0;

			int first = 0;
			while (first < last - 1)
			{
				CurrentIndex = first + (last - first) / 2;

				double dist = distance;
				T p1 = points[CurrentIndex];
				
				// An exact hit stops at once; with repeated distances, it can be any of the equal
				// points.
				if (dist == p1.Distance)
				{
					first = last = CurrentIndex;
					break;
				}
				T p2 = points[CurrentIndex];
				
				if (p2.Distance > distance)
				{
					last = CurrentIndex;
				}
				else
				{
					first = CurrentIndex;
				}
			}
			// After the loop, first and last are adjacent; last wins if it is still at or below
			// the distance.
			if (first != last)
			{
				T p2 = points[last];
				
				if (p2.Distance <= distance)
				{
					CurrentIndex = last;
				}
				else
				{
					CurrentIndex = first;
				}
			}
			return CurrentIndex;
		}
		#endregion
	};
};
