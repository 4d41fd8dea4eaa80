/*
 * A distance and elapsed-time pair, serialized as the "dist" and "time" attributes; Time is an
 * unserialized TimeSpan view of the same seconds value.
 */
using System.Xml.Serialization;
using System;

namespace Data.Track
{
	#region TrackRecordSplit
	public class TrackRecordSplit
	{
		double time;
		double dist;

		[XmlAttribute("dist")]
		public double Distance
		{
			get { return this.dist; }
			set { this.dist = value; }
		}

		public TrackRecordSplit() { }

		/// <summary>
		/// The distance comes first and the time second, in the opposite order to the fields.
		/// </summary>
		public TrackRecordSplit(double dst, double tm)
		{
			this.time = tm;
			this.dist=dst;
		}
		
		[XmlAttribute("time")]
		public double TimeInSeconds
		{
			get
			{
				return time;
			}
			set
			{
				this.time = value;
			}
		}

		[XmlIgnore]
		public TimeSpan Time
		{
			get
			{
				return TimeSpan.FromSeconds(time);
			}
			set
			{
				this.time = value.TotalSeconds;
			}
		}
	}
	#endregion
}
