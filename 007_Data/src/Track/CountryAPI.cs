/*
 * Holds a country's name and code, both serialized as XML attributes, and builds one from a JSON
 * API result.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Json;

namespace Data.Track
{
	public class CountryAPI
	{
        #region Private
        private string name = "Unknown country name";
		private string geCode = "UN";

	    #endregion

        #region Implementation
        public override string ToString()
		{
			return this.name;
		}

		#region Serialize



		[XmlAttribute]
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		[XmlAttribute]
		public string GECode
		{
			get
			{
				return this.geCode;
			}
			set
			{
				this.geCode = value;
			}
		}

		#endregion

		#region Loading API results
		/// <summary>
		/// Scans every member of the JSON object; members named "name" or "gcode" (compared with
		/// CompareTo) that have a non-null value overwrite the defaults, and all other members are
		/// ignored, so a missing key leaves the default value set in the field.
		/// </summary>
		public static CountryAPI LoadFromJsonApiResult(JsonObjectCollection tJson)
		{
			CountryAPI ret = new CountryAPI();


			foreach (JsonObject j in tJson)
			{
				if (j.Name.CompareTo("name") == 0 && j.GetValue() != null)
				{
					ret.Name=j.GetValue().ToString();
				}

				if (j.Name.CompareTo("gcode") == 0 && j.GetValue() != null)
				{
					ret.GECode = j.GetValue().ToString();
				}
			}

			return ret;
		}

	}

	#endregion

	#endregion
}
