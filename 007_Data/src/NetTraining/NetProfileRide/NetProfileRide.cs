using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Xml.Schema;

namespace Data.NetTraining.NetProfileRide
{
    #region Level 0

	/// <summary>
	/// Contains info about online training session
	/// </summary>
	[XmlInclude(typeof(NetProfileRace))]
	[XmlInclude(typeof(NetProfileTraining))]
	public abstract class NetProfileRide
	{
	    #region Serialize

		int rideID = -1;
		
		/// <summary>
		/// ID of ride
		/// </summary>
		[XmlElement]
		public int ID
		{
			get
			{
				return rideID;
			}
			set
			{
				rideID = value;
			}
		}

		string name = null;
		string owner = null;
		int userMaxCount = 1;
		int trackID=-1;
		string password = null;
		protected DateTime startTime = DateTime.UtcNow;
		protected List<NetProfileRider> riders = new List<NetProfileRider>();
		/// <summary>
		/// Unlike the rider profiles above, these are plain integers.
		/// </summary>
		protected List<int> netRiders = new List<int>();

		/// <summary>
		/// login of the owner of ride
		/// </summary>
		[XmlElement]
		public string OwnerUserName
		{
			get
			{
				return owner;
			}
			set
			{
				owner = value;
			}
		}
		/// <summary>
		/// id of track of this ride
		/// </summary>
		[XmlElement]
		public int TrackID
		{
			get
			{
				return this.trackID;
			}
			set
			{
				this.trackID = value;
			}
		}

		/// <summary>
		/// password to be entered in order to join netRide room
		/// </summary>
		[XmlElement]
		public string Password
		{
			get { return password; }
			set { password = value; }
		}

		/// <summary>
		/// returns a value indicating whether this netRide has password
		/// </summary>
		[XmlIgnore]
		public bool HasPassword
		{
			// An empty password counts as no password.
			get { return !string.IsNullOrEmpty(this.password); }
		}

		/// <summary>
		/// time of start
		/// </summary>
		[XmlElement]
		public DateTime StartTime
		{
			get
			{
				return startTime;
			}
			set
			{
				startTime = value;
			}
		}

		string trackGeoHash=null;
		
		/// <summary>
		/// GeoHash of the starting location of the track if defined
		/// </summary>
		[XmlElement]
		public string TrackGeoHash
		{
			get { return trackGeoHash; }
			set { trackGeoHash = value; }
		}

		bool videoEnabled = false;

		[XmlElement]
		public bool VideoEnabled
		{
			get { return videoEnabled; }
			set { videoEnabled = value; }
		}

		bool soundEnabled = false;
		
		/// <summary>
		/// whether sound of the ride is enabled
		/// </summary>
		[XmlElement]
		public bool SoundEnabled
		{
			get { return soundEnabled; }
			set { soundEnabled = value; }
		}

		int soundChannel = -1;
		[XmlElement]
		public int SoundChannel
		{
			get { return soundChannel; }
			set { soundChannel = value; }
		}
		#endregion

		#region Other

		public NetProfileRider GetRiderByGID(int gid)
		{
			foreach (NetProfileRider r in riders)
			{
				if (r.GID == gid) return r;
			}
			return null;
		}
		#endregion

		/// <summary>
		/// users limit
		/// </summary>
		[XmlElement]
		public int MaxUsersCount
		{
			get
			{
				return this.userMaxCount;
			}
			set
			{
				this.userMaxCount = value;
			}
		}
		/// <summary>
		/// time so far
		/// </summary>
		[XmlIgnore]
		public virtual TimeSpan RideTime
		{
			get
			{
				return TimeSpan.Zero;
			}
		}

		/// <summary>
		/// name of the ride
		/// </summary>
		[XmlElement]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// riders in room
		/// </summary>
		[XmlArray]
		public List<NetProfileRider> Riders
		{
			// Getter-only lists are filled in place by XmlSerializer during deserialization.
			get
			{
				return this.riders;
			}
		}

		/// <summary>
		/// net riders
		/// </summary>
		[XmlArray]
		public List<int> RidersNet
		{
			get
			{
				return this.netRiders;
			}
		}

		#region serialize xml string
		/// <summary>
		/// Any parse failure returns null; the XmlInclude attributes let the concrete race or
		/// training type be read back.
		/// </summary>
		public static NetProfileRide LoadFromString(string str)
		{
			try
			{
				using (System.IO.StringReader sr = new StringReader(str))
				{
					XmlSerializer Serializer = new XmlSerializer(typeof(NetProfileRide));

					object o = Serializer.Deserialize(sr);
					return o as NetProfileRide;
				}
			}
			catch 
			{
				return null;
			}
		}

		public string SaveToString()
		{
            StringBuilder sb = new StringBuilder();
			try
			{
				using (StringWriter w = new StringWriter(sb))
				{
					XmlSerializer s = new XmlSerializer(typeof(NetProfileRide));
					s.Serialize(w, this);
				}
                
				return sb.ToString();
			}
			catch (Exception e)
			{
				// Failures are reported through Program.ProgramError and null is returned.
				Program.ProgramError(e);
				return null;
			}
		}
		#endregion

		#region Constructors
		protected NetProfileRide()
		{
            
		}
		#endregion
	}
	#endregion level 0
}
