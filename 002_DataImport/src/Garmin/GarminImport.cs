/*
 * Plain data holders for laps, tracks, course points and positions read from Garmin files.
 * CourseLap and CoursePoint each own their Position objects. Their setters copy coordinates into
 * those objects, while the getters hand out the live instance. ActivityLap holds a list of
 * TcxTrack segments, and each segment holds its TrackPoint list. Several numeric setters silently
 * ignore out-of-range values and keep the previous value, so a default of 0 stands for "not set".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace DataImport.Garmin
{
	class CourseLap
	{
		/// <summary>
		/// Each lap owns this instance for its whole life, and SetBeginPosition overwrites its
		/// fields rather than replacing it. Changing a caller's Position afterwards therefore
		/// leaves the lap unchanged, but edits made through GetBeginPosition's result change the
		/// lap directly.
		/// </summary>
		private Position posBeginPosition = new Position();
		private double dBeginAltitudeMeters = 0;
		private Position posEndPosition = new Position();
		private double dEndAltitudeMeters = 0;
		private double dTotalTimeSeconds = 00;
		private double dDistanceMeters = 00;
		private double dMaximumSpeed = 00;
		private int nCalories = 00;
		private intensityEnum enumIntensity = intensityEnum.Active;
		private short nAvgCadence;
		private int nAvgHeartRateBpm;
		private int nMaxHeartRateBpm;
		private DateTime dtStartTime = DateTime.MinValue;
		private string szNotes = "";
		private double dAvgWatts = 0;
		private double dMinWatts = 0;
		private double dMaxWatts = 0;

		public enum intensityEnum
		{
			Active,
			Resting
		}
		
		public CourseLap(){}

		public Position GetBeginPosition()
		{
			return posBeginPosition;
		}

		public void SetBeginPosition( Position pos )
		{
			// A null argument is ignored, so the coordinates keep their previous values, which
			// start at 0,0.
			if ( pos != null )
			{
				posBeginPosition.LatitudeDegress = pos.LatitudeDegress;
				posBeginPosition.LongitudeDegress = pos.LongitudeDegress;
			}
		}

		public Position GetEndPosition()
		{
			return posEndPosition;
		}

		public void SetEndPosition( Position pos )
		{
			if ( pos != null )
			{
				posEndPosition.LatitudeDegress = pos.LatitudeDegress;
				posEndPosition.LongitudeDegress = pos.LongitudeDegress;
			}
		}

		public double BeginAltitudeMeters
		{
			get
			{
				return dBeginAltitudeMeters;
			}
			set
			{
				dBeginAltitudeMeters = value;
			}
		}

		public double EndAltitudeMeters
		{
			get
			{
				return dEndAltitudeMeters;
			}
			set
			{
				dEndAltitudeMeters = value;
			}
		}
		
		public DateTime StartTime
		{
			get
			{
				return dtStartTime;
			}
			set
			{
				dtStartTime = value;
			}
		}

		public double TotalTimeSeconds
		{
			get
			{
				return dTotalTimeSeconds;
			}
			set
			{
				dTotalTimeSeconds = value;
			}
		}

		/// <summary>
		/// Converts the duration to a DateTime on 1 Jan of year 1 so it can be shown as a time of
		/// day. For 3725.6 s the cast comes before the division: 3725 / 3600 gives 1 hour, 3725.6 %
		/// 3600 = 125.6 gives 125, then 125 / 60 = 2 minutes and 125 % 60 = 5 seconds, so the
		/// result is 01:02:05 and the fraction is dropped. A duration of 24 hours or more rolls
		/// into later days; for example 90000 s gives 2 Jan 01:00:00. A negative duration makes
		/// AddHours go below DateTime.MinValue and throw ArgumentOutOfRangeException.
		/// </summary>
		public DateTime GetTotalTimeSeconds()
		{
			int tmp = (int)dTotalTimeSeconds / 3600;
			int tmp1 = (int)(dTotalTimeSeconds % 3600.0) / 60;
			int tmp2 = (int)(dTotalTimeSeconds % 3600.0) % 60;
			
			return new DateTime(1, 1, 1).AddHours(tmp).AddMinutes(tmp1).AddSeconds(tmp2);
		}

		public double DistanceMeters
		{
			get
			{
				return dDistanceMeters;
			}

			set
			{
				dDistanceMeters = value;
			}
		}

		public double MaximumSpeed
		{
			get
			{
				return dMaximumSpeed;
			}
			set
			{
				dMaximumSpeed = value;
			}
		}

		public int Calories
		{
			get
			{
				return nCalories;
			}
			set
			{
				// A negative value is ignored and the previous count is kept.
				if (value >= 0)
					nCalories = value;
			}
		}

		public intensityEnum Intensity
		{
			get
			{
				return enumIntensity;
			}
			set
			{
				enumIntensity = value;
			}
		}

		public short AvgCadence
		{
			get
			{
				return nAvgCadence;
			}
			set
			{
				// A value outside 0 to 254 is ignored and the previous cadence is kept.
				if (value >= 0 && value <= 254)
					nAvgCadence = value;
			}
		}

		public int AvgHeartRateBpm
		{
			get
			{
				return nAvgHeartRateBpm;
			}
			set
			{
				// Zero or negative readings are ignored, so a missing sample of 0 can't overwrite
				// a heart rate that was already set.
				if (value > 0)
					nAvgHeartRateBpm = value;
			}
		}

		public int MaxHeartRateBpm
		{
			get
			{
				return nMaxHeartRateBpm;
			}
			set
			{
				if (value > 0)
					nMaxHeartRateBpm = value;
			}
		}

		public string Notes
		{
			get
			{
				return szNotes;
			}
			set
			{
				szNotes = value;
			}
		}

		public double AvgWatts
		{
			get
			{
				return dAvgWatts;
			}
			set
			{
				dAvgWatts = value;
			}
		}

		public double MinWatts
		{
			get
			{
				return dMinWatts;
			}
			set
			{
				dMinWatts = value;
			}
		}

		public double MaxWatts
		{
			get
			{
				return dMaxWatts;
			}
			set
			{
				dMaxWatts = value;
			}
		}

	}

	/// <summary>
	/// Same lap figures as CourseLap but with no begin or end position or altitude; it adds how the
	/// lap was triggered and the recorded track segments.
	/// </summary>
	class ActivityLap
	{
		private double dTotalTimeSeconds = 00;
		private double dDistanceMeters = 00;
		private double dMaximumSpeed = 00;
		private int nCalories = 0;
		private intensityEnum enumIntensity = intensityEnum.Active;
		private short nAvgCadence;
		/// <summary>
		/// Defaults to Manual when the source gives no trigger.
		/// </summary>
		private triggerEnum trigger = triggerEnum.Manual;
		private int nAvgHeartRateBpm;
		private int nMaxHeartRateBpm;
		private DateTime dtStartTime = DateTime.MinValue;
		private string szNotes = "";
		private double dAvgWatts = 0;
		private double dMinWatts = 0;
		private double dMaxWatts = 0;
		
		public enum intensityEnum
		{
			Active,
			Resting
		}

		public enum triggerEnum
		{
			Manual,
			Distance,
			Location,
			Time,
			HeartRate
		}

		public DateTime StartTime
		{
			get
			{
				return dtStartTime;
			}
			set
			{
				dtStartTime = value;
			}
		}

		public double TotalTimeSeconds
		{
			get
			{
				return dTotalTimeSeconds;
			}
			set
			{
				dTotalTimeSeconds = value;
			}
		}

		/// <summary>
		/// Same whole-second conversion as CourseLap.GetTotalTimeSeconds; for example, 59.9 s gives
		/// 00:00:59.
		/// </summary>
		public DateTime GetTotalTimeSeconds()
		{
			int tmp = (int)dTotalTimeSeconds / 3600;
			int tmp1 = (int)(dTotalTimeSeconds % 3600.0) / 60;
			int tmp2 = (int)(dTotalTimeSeconds % 3600.0) % 60;

			return new DateTime(1, 1, 1).AddHours(tmp).AddMinutes(tmp1).AddSeconds(tmp2);
		}

		public double DistanceMeters
		{
			get
			{
				return dDistanceMeters;
			}
			set
			{
				dDistanceMeters = value;
			}
		}

		public double MaximumSpeed
		{
			get
			{
				return dMaximumSpeed;
			}
			set
			{
				dMaximumSpeed = value;
			}
		}

		public int Calories
		{
			get
			{
				return nCalories;
			}
			set
			{
				if (value >= 0)
					nCalories = value;
			}
		}

		public intensityEnum Intensity
		{
			get
			{
				return enumIntensity;
			}
			set
			{
				enumIntensity = value;
			}
		}

		public short AvgCadence
		{
			get
			{
				return nAvgCadence;
			}
			set
			{
				if (value >= 0 && value <= 254)
					nAvgCadence = value;
			}
		}

		public triggerEnum TriggerMethod
		{
			get
			{
				return trigger;
			}
			set
			{
				trigger = value;
			}
		}

		public int AvgHeartRateBpm
		{
			get
			{
				return nAvgHeartRateBpm;
			}
			set
			{
				// As with CourseLap, only positive readings are stored.
				if (value > 0)
					nAvgHeartRateBpm = value;
			}
		}

		public int MaxHeartRateBpm
		{
			get
			{
				return nMaxHeartRateBpm;
			}
			set
			{
				if (value > 0)
					nMaxHeartRateBpm = value;
			}
		}

		public string Notes
		{
			get
			{
				return szNotes;
			}
			set
			{
				szNotes = value;
			}
		}

		public double AvgWatts
		{
			get
			{
				return dAvgWatts;
			}
			set
			{
				dAvgWatts = value;
			}
		}

		public double MinWatts
		{
			get
			{
				return dMinWatts;
			}
			set
			{
				dMinWatts = value;
			}
		}

		public double MaxWatts
		{
			get
			{
				return dMaxWatts;
			}
			set
			{
				dMaxWatts = value;
			}
		}

		/// <summary>
		/// A lap may hold several track segments, each with its own start time and point list; the
		/// list starts empty rather than null.
		/// </summary>
		public List<TcxTrack> track = new List<TcxTrack>();
	}

	/// <summary>
	/// One track segment; StartTime is virtual so a derived class can supply the time differently.
	/// </summary>
	class TcxTrack
	{
		/// <summary>
		/// Not initialised, so it reads as DateTime.MinValue until set.
		/// </summary>
		protected DateTime dtStartTime ;
		
		public virtual DateTime StartTime
		{
			get
			{
				return dtStartTime;
			}
			set
			{
				dtStartTime = value;
			}
		}
		
		public List<TrackPoint> tracks = new List<TrackPoint>();
	}

	/// <summary>
	/// A named point on a course with a time, position, altitude, notes and a category taken from
	/// the file's text label.
	/// </summary>
	class CoursePoint
	{
		public enum CoursePointType
		{
			Generic,
			Summit,
			Valley,
			Water,
			Food,
			Danger,
			Left,
			Right,
			Straight,
			First_Aid,
			category_4th,
			category_3rd,
			category_2nd,
			category_1st,
			category_Hors,
			Sprint
		}

		private string szName = "";
		/// <summary>
		/// DateTime.MinValue marks a point with no time.
		/// </summary>
		private DateTime dtTime = DateTime.MinValue ;
		private Position position = new Position () ;
		private double dAltitudeMeters = 0;
		private string szNotes = "";
		private CoursePointType enumPointType = CoursePointType.Generic;

		public CoursePoint()
		{
		}

		public string Name
		{
			get
			{
				return szName;
			}
			set
			{
				szName = value;
			}
		}

		public DateTime Time
		{
			get
			{
				return dtTime;
			}
			set
			{
				dtTime = value;
			}
		}

		/// <summary>
		/// Takes longitude first and latitude second, so callers must pass the arguments in that
		/// order.
		/// </summary>
		public void SetPosition ( double dLongitude, double dLatitude )
		{
			position.LongitudeDegress = dLongitude;
			position.LatitudeDegress = dLatitude;
		}
		
		/// <summary>
		/// Returns the owned instance itself, so changes made to it alter this point.
		/// </summary>
		public Position GetPosition () 
		{
			return position ;
		}

		public double AltitudeMeters
		{
			get
			{
				return dAltitudeMeters;
			}
			set
			{
				dAltitudeMeters = value;
			}
		}

		public string Notes
		{
			get
			{
				return szNotes;
			}
			set
			{
				szNotes = value;
			}
		}

		public CoursePointType PointType
		{
			get
			{
				return enumPointType;
			}
			set
			{
				enumPointType = value;
			}
		}

		/// <summary>
		/// Maps the file's text label to the enum by exact, case-sensitive match. Some labels
		/// differ from the enum names: "First Aid" has a space, and "4th Category" maps to
		/// category_4th. Any unknown label, and also null, falls to default and gives Generic.
		/// </summary>
		public void SetPointType ( string szType )
		{
			switch (szType)
			{
				case "Generic":
					enumPointType = CoursePointType.Generic ;
					break ;

				case "Summit":
					enumPointType = CoursePointType.Summit;
					break ;

				case "Valley":
					enumPointType = CoursePointType.Valley;
					break ;

				case "Water":
					enumPointType = CoursePointType.Water ;
					break ;

				case "Food":
					enumPointType = CoursePointType.Food;
					break ;

				case "Danger":
					enumPointType = CoursePointType.Danger;
					break ;

				case "Left":
					enumPointType = CoursePointType.Left;
					break ;

				case "Right":
					enumPointType = CoursePointType.Right;
					break ;

				case "Straight":
					enumPointType = CoursePointType.Straight;
					break ;

				// The label has a space where the enum name has an underscore.
				case "First Aid":
					enumPointType = CoursePointType.First_Aid;
					break ;

				case "4th Category":
					enumPointType = CoursePointType.category_4th;
					break ;
				
				case "3rd Category":
					enumPointType = CoursePointType.category_3rd;
					break ;

				case "2nd Category":
					enumPointType = CoursePointType.category_2nd;
					break ;

				case "1st Category":
					enumPointType = CoursePointType.category_1st;
					break ;

				case "Hors Category":
					enumPointType = CoursePointType.category_Hors;
					break ;

				case "Sprint":
					enumPointType = CoursePointType.Sprint;
					break ;

				default:
					enumPointType = CoursePointType.Generic;
					break;
			}
		}
	}

	/// <summary>
	/// A latitude/longitude pair in degrees; a new instance starts at 0,0.
	/// </summary>
	class Position
	{
		private double dLatitudeDegress;
		private double dLongitudeDegress;
		
		public double LatitudeDegress
		{
			get
			{
				return dLatitudeDegress ;
			}
			set
			{
				dLatitudeDegress = value ;
			}
		}

		public double LongitudeDegress
		{
			get
			{
				return dLongitudeDegress ;
			}
			set
			{
				dLongitudeDegress = value ;
			}
		}

		public Position () {}
	}
}
