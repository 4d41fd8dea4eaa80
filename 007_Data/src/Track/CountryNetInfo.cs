using System;
using System.Xml.Serialization;

namespace Data.Track
{
	/// <summary>
	/// Stores the information about the country code and the net center of a track
	/// </summary>
	[XmlType("Cinfo")]
	public class CountryNetInfo
	{
		/// <summary>
		/// -1 and NaN mark a country and centre that are not yet known.
		/// </summary>
		private int cID = -1;
		private double lat = double.NaN;
		private double lon = double.NaN;
		/// <summary>
		/// The country id of the track
		/// </summary>
		[XmlAttribute("ID")]
		public int ComutryID
		{
			get { return this.cID; }
			set { this.cID = value; }
		}
		/// <summary>
		/// The longitude of the central point of the track
		/// </summary>
		[XmlAttribute("lon")]
		public Double Longitude
		{
			get { return this.lon; }
			set { this.lon = value; }
		}
		/// <summary>
		/// The latitude of the central point of the track
		/// </summary>
		[XmlAttribute("lat")]
		public Double Latitude
		{
			get { return this.lat; }
			set { this.lat = value; }
		}
	}
}
