/*
 * A track point that ties a distance along the track to a position in a video, given in seconds.
 * It has a validity flag that is not serialized.
 */
using System;
using System.Xml.Serialization;


namespace Data.Track
{
	public sealed class VideoPoint:TrackPoint,ICloneable
	{
		double videoTime;
		private bool isValid = true;

		[XmlIgnore]
		public DateTime VideoTimeDateTime
		{
			get
			{
				// The seconds are added to a fixed base date, e.g. 3725.5 gives 01:02:05.5 on that
				// day.
				return new DateTime(1900,1,1).Add(TimeSpan.FromSeconds(this.videoTime));
			}
			set
			{
				// Only the hour, minute, second and millisecond are kept, and the int cast drops
				// fractions, e.g. 01:02:05.500 becomes 3725. The field is written directly, so no
				// onChange fires.
				TimeSpan ms = TimeSpan.FromMilliseconds(value.Millisecond);
				TimeSpan sec = TimeSpan.FromSeconds(value.Second);
                videoTime = (int)ms.Add(sec.Add(TimeSpan.FromMinutes(value.Minute).Add(TimeSpan.FromHours(value.Hour)))).TotalSeconds;  
			}
		}
		/// <summary>
		/// time of the video 
		/// </summary>
		[XmlAttribute]
		public double VideoTime
		{
			get
			{
				return videoTime;
			}
			set
			{
				this.videoTime=value;
				this.CallChange();
			}
		}
		/// <summary>
		/// Get/Set whether this video point is valid
		/// </summary>
		[XmlIgnore]
		public bool IsValid
		{
			get
			{
				return isValid;
			}
			set
			{
				isValid = value;
				CallChange();
			}
		}

		public VideoPoint() {}
		public VideoPoint(double distance,double videoTime):base(distance)
		{
			this.videoTime = videoTime;
		}

		#region ICloneable Members

		/// <summary>
		/// Copies only distance and video time; the copy has NaN coordinates and IsValid true.
		/// </summary>
		public override object Clone()
		{
			VideoPoint p = new VideoPoint(this.distance,this.videoTime);
			return p;
		}
		#endregion
	}
}
