/*
 * A track point that carries a name, a description, image, sound and video paths, and a meantime
 * flag. Most setters raise the base onChange event through CallChange. Clone copies the serialized
 * data into a new point with no subscribers.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Data.Track
{
	public sealed class InterestingPoint : TrackPoint, ICloneable
	{
		private string name;		
		private string	description;		
		private bool isMeantime = false;		
		private string image;
		private System.Drawing.Image imageLoaded;
		private string editPath;
		private string editSoundPath;
		
		/// <summary>
		/// 10485760 is 10 × 1024 × 1024.
		/// </summary>
		public const int MAX_IMAGES_SIZE = 10485760; //10 MB

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
				CallChange();
			}
		}

		/// <summary>
		/// Unlike Name or Image, the EditPath and EditSoundPath setters do not call CallChange, so
		/// changing them raises no onChange.
		/// </summary>
		[XmlElement]
		public string	EditPath
		{
			get { return editPath; }
			set { editPath = value; }
		}

		[XmlElement]
		public string EditSoundPath
		{
			get { return editSoundPath; }
			set { editSoundPath = value; }
		}

		/// <summary>
		/// Not serialized; assigning it still raises onChange.
		/// </summary>
		[XmlIgnore]
		public System.Drawing.Image LoadedImage
		{
			get
			{
				return imageLoaded;
			}
			set
			{
				imageLoaded = value;
				CallChange();
			}
		}

		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
				CallChange();
			}
		}

		[XmlAttribute]

		public bool IsMeantime
		{
			get
			{
				return isMeantime;
			}
			set
			{
				isMeantime = value;
				CallChange();
			}
		}

		public string Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
				CallChange();
			}
		}

		private string sound;

		public string Sound
		{
			get
			{
				return sound;
			}
			set
			{
				sound = value;
				CallChange();
			}
		}
		
		private string video;
		
		public string Video
		{
			get
			{
				return video;
			}
			set
			{
				video = value;
				CallChange();
			}
		}

		#region Constructors
		public InterestingPoint() { }

		/// <summary>
		/// Constructors chain distance to the base, then name, then the flag; they write fields
		/// directly, so no change event fires during construction.
		/// </summary>
		public InterestingPoint(double distance, string name, bool isMeantime):this(distance,name)
		{
			this.isMeantime = isMeantime;
		}

		public InterestingPoint(double distance, string name)
			: this(distance)
		{
			this.name = name;
		}

		public InterestingPoint(double distance)
			: base(distance)
		{
			
		}
		#endregion constructors

		#region ICloneable Members

		/// <summary>
		/// Copies distance, coordinates, texts, the meantime flag and media paths. It leaves out
		/// the loaded image, the edit paths, selection and subscribers, so the copy starts
		/// unselected with no listeners.
		/// </summary>
		public override object Clone()
		{
			InterestingPoint p = new InterestingPoint(this.distance);
			p.latitude = this.latitude;
			p.longitude = this.longitude;
			p.name = this.name;
			p.description = this.description;
			p.isMeantime = this.isMeantime;
			p.image = this.image;
			p.sound = this.sound;
			p.video = this.video;

			return p;
		}

		#endregion
	}
}
