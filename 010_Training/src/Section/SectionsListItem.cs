/*
 * Describes one section of a workout: a length, two numeric values, a text and a media time,
 * stored as XML attributes and loadable from a JSON API object. Every setter raises OnChange.
 * Order, Selected and Focused fire only on a real change and are not serialized. The persisted
 * values fire even when written with the value they already hold.
 */
using System;
using System.Net.Json;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;

namespace Training.Section
{
	public class SectionsListItem
	{
		private double lenght;
		private double value1;
		private double value2;

		private int tempOrder;
		/// <summary>
		/// Stays -1 when the JSON has no mediatime entry or its value is null.
		/// </summary>
		private int mediaTime= -1;

		private bool selected;
		private bool focused;

		private string text;

		public event SectionsListItemAction OnChange;

		public SectionsListItem()
		{
		}

		/// <summary>
		/// Only the persisted values are copied; order, selection, focus and event subscribers
		/// start fresh on the copy.
		/// </summary>
		public SectionsListItem Clone()
		{
			SectionsListItem o = new SectionsListItem ();
			o.Lenght = lenght;
			o.Value1 = this.Value1;
			o.Value2 = this.Value2;
			o.Text = this.Text;
			o.mediaTime = this.MediaTime;
			return o;
		}

		[XmlIgnore]
		public int Order
		{
			get
			{
				return tempOrder;
			}
			set
			{
				if (tempOrder == value) return;
				tempOrder = value;
				if (OnChange != null) OnChange(this);
			}
		}


		[XmlIgnore]
		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				if (selected == value) return;
				selected = value;
				if (OnChange != null) OnChange(this);
			}
		}

		[XmlIgnore]
		public bool Focused
		{
			get
			{
				return focused;
			}
			set
			{
				if (focused == value) return;
				focused = value;
				if (OnChange != null) OnChange(this);
			}
		}

		[XmlAttribute]
		public double Value1
		{
			get
			{
				return value1;
			}
			set
			{
				value1 = value;
				if (OnChange != null) OnChange(this);
			}
		}

		[XmlAttribute]
		public double Value2
		{
			get
			{
				return value2;
			}
			set
			{
				value2 = value;
				if (OnChange != null) OnChange(this);
			}
		}

		[XmlAttribute]
		public double Lenght
		{
			get
			{
				return lenght;
			}
			set
			{
				// The value is truncated toward zero before being stored, so a duration of 90.7
				// becomes 90.
				lenght = (int)value;
				if (OnChange != null) OnChange(this);
			}
		}

		[XmlAttribute]
		public String Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
				if (OnChange != null) OnChange(this);
			}
		}

		[XmlAttribute]
		public int MediaTime
		{
			get
			{
				return mediaTime;
			}
			set
			{
				mediaTime = value;
				if (OnChange != null) OnChange(this);
			}
		}

		/// <summary>
		/// Each entry name is compared exactly. Unknown names and null values are skipped. Commas
		/// become dots before an invariant-culture parse, so "12,5" reads as 12.5, and a value that
		/// still fails to parse throws out of this method.
		/// </summary>
		public static SectionsListItem LoadFromJsonApiResult(JsonObjectCollection tJson)
		{
			SectionsListItem obj = new SectionsListItem ();
			foreach (JsonObject pair in tJson)
			{
				if (pair.Name.CompareTo("order") == 0 && pair.GetValue() != null)
				{
					obj.Order = int.Parse(pair.GetValue().ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (pair.Name.CompareTo("duration") == 0 && pair.GetValue() != null)
				{
					obj.Lenght = double.Parse(pair.GetValue().ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (pair.Name.CompareTo("value") == 0 && pair.GetValue() != null)
				{
					obj.Value1 = double.Parse(pair.GetValue().ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (pair.Name.CompareTo("value2") == 0 && pair.GetValue() != null)
				{
					obj.Value2 = double.Parse(pair.GetValue().ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
				}
				if (pair.Name.CompareTo("text") == 0 && pair.GetValue() != null)
				{
					obj.Text = pair.GetValue().ToString();
				}
				if (pair.Name.CompareTo("mediatime") == 0 && pair.GetValue() != null)
				{
					// Unlike the other numbers, this parse uses the current culture.
					obj.MediaTime = int.Parse(pair.GetValue().ToString().Replace(",", "."));
				}
			}
			return obj;
		}
	}
}
