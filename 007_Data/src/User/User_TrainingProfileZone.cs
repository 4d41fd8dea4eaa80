/*
 * A named, colored zone with a border value that belongs to a training profile. Each setter raises
 * OnChange, and OnDelete is raised through CallDelete. Construction is allowed only while
 * User.SerializationActive is true; Clone sets that flag for a moment, and Initialize attaches the
 * owner profile.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;


namespace Data.User
{
	public delegate void TrainingProfileZoneAction(TrainingProfileZone item);
	
	public class TrainingProfileZone:ICloneable
	{
		#region Privates
		private float borderValue;
		private Color clr=Color.White;
		private string longName = null;
		private string shortName = null;
		TrainingProfile profile = null;
		TrainingProfileZoneAction onChange;
		TrainingProfileZoneAction onDelete;

		public event TrainingProfileZoneAction OnChange
		{
			add { onChange += value; }
			remove { onChange -= value; }
		}

		public event TrainingProfileZoneAction OnDelete
		{
			add { onDelete += value; }
			remove { onDelete -= value; }
		}
		#endregion privates
		
		#region Serialize
		[XmlElement]
		public string LongName
		{
			get
			{
				return longName;
			}
			set
			{
				longName = value;
				if (onChange != null) onChange(this);
			}
		}
		#endregion serialize

		#region ICloneable Members

		public object Clone()
		{
			// Sets the flag so the constructor check passes, then restores the earlier value. The
			// copy has no owner profile and no subscribers.
			bool tmp = User.SerializationActive;
			User.SerializationActive = true;
			TrainingProfileZone ret = new TrainingProfileZone();
			User.SerializationActive = tmp;

			ret.BorderValue = BorderValue;
			ret.Color = Color;
			ret.LongName = LongName;
			ret.ShortName = ShortName;
			return ret;
		}

		#endregion

		#region Serialize
		[XmlIgnore]
		public Color Color
		{
			get
			{
				return clr;
			}
			set
			{
				clr = value;
				if (onChange != null) onChange(this);
			}
		}
		/// <summary>
		/// The serialized form of Color, as a 32-bit ARGB integer; Color itself is ignored by the
		/// serializer, and setting either one raises OnChange.
		/// </summary>
		[XmlElement("Color")]
		public int ColorValue
		{
			get
			{
				return clr.ToArgb();
			}
			set
			{
				clr = Color.FromArgb(value);
				if (onChange != null) onChange(this);
			}
		}
		[XmlElement]
		public string ShortName
		{
			get
			{
				return shortName;
			}
			set
			{
				shortName = value;
				if (onChange != null) onChange(this);
			}
		}
		[XmlElement]
		public float BorderValue
		{
			get
			{
				return borderValue;
			}
			set
			{
				borderValue = value;
				if (onChange != null) onChange(this);
			}
		}
		#endregion serialize

		#region Constructors
		public TrainingProfileZone(TrainingProfile prof)
		{
			// Throws unless User.SerializationActive is true, including when the parameterless
			// constructor is called.
			if (!User.SerializationActive) throw new Exception("This method is allowed only for serializer");
			profile = prof;
		}

		public TrainingProfileZone() : this(null) { }
		#endregion constructors

		#region Privates
		
		[XmlIgnore]
		public TrainingProfile OwnerProfile
		{
			get
			{
				return profile;
			}
		}

		internal void CallDelete()
		{
			if (onDelete != null)
			{
				onDelete(this);
			}
		}
		#endregion privates

		#region performance
		/// <summary>
		/// Sets the owner after construction, e.g. for a zone made with the parameterless
		/// constructor, whose owner is null.
		/// </summary>
		internal void Initialize(TrainingProfile prof)
		{
			profile = prof;
		}
		#endregion performance
	}
}
