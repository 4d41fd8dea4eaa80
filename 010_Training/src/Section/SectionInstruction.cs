/*
 * Holds one timed text instruction of a workout section, which XmlSerializer stores as three
 * attributes and which can also be built from a JSON API object; Clone returns a separate object
 * with the same three values.
 */
using System;
using System.Net.Json;
using System.Xml.Serialization;
using System.Globalization;

namespace Training.Section
{
	/// <summary>
	/// A text shown to the rider during a workout: from TimeFromStart for ShowTime seconds.
	/// </summary>
	public class SectionInstruction
	{
		private double timeFromStart;
		private double showTime;
		private string text;

		public SectionInstruction()
		{
		}

		public SectionInstruction Clone()
		{
			SectionInstruction o = new SectionInstruction();
			o.TimeFromStart = timeFromStart;
			o.ShowTime = showTime;
			o.Text = text;
			return o;
		}

		[XmlAttribute]
		public double TimeFromStart
		{
			get { return timeFromStart; }
			set { timeFromStart = value; }
		}

		[XmlAttribute]
		public double ShowTime
		{
			get { return showTime; }
			set { showTime = value; }
		}

		[XmlAttribute]
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public static SectionInstruction LoadFromJsonApiResult(JsonObjectCollection tJson)
		{
			SectionInstruction obj = new SectionInstruction();
			foreach (JsonObject pair in tJson)
			{
				// Keys match only exactly and case-sensitively, while unknown keys and null values
				// are skipped and leave 0 or null. A repeated key overwrites the earlier value. A
				// comma becomes a dot, so "12,5" parses as 12.5 under the invariant culture, and
				// text that is not a number throws FormatException.
				if (pair.Name.CompareTo("timefromstart") == 0 && pair.GetValue() != null)
					obj.TimeFromStart = double.Parse(pair.GetValue().ToString().Replace(",", "."), CultureInfo.InvariantCulture);
				if (pair.Name.CompareTo("showtime") == 0 && pair.GetValue() != null)
					obj.ShowTime = double.Parse(pair.GetValue().ToString().Replace(",", "."), CultureInfo.InvariantCulture);
				if (pair.Name.CompareTo("text") == 0 && pair.GetValue() != null)
					obj.Text = pair.GetValue().ToString();
			}
			return obj;
		}
	}
}
