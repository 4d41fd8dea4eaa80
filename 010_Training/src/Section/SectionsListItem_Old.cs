/*
 * An older section form with fixed fields for power, power per kg, slope, speed and heart rate,
 * serialized as XML elements. Setters raise OnChange, while numbers outside a field's range are
 * dropped without any event.
 */
using Device;
using Data;
using System.Xml.Serialization;
namespace Training.Section
{
	public delegate void SectionsListItemOldAction(SectionsListItem_Old i);

	public class SectionsListItem_Old
	{
		private double lenght;
		private double wat, watkg, slope, speed, hrm;
		private bool selected, focused;

		public event SectionsListItemOldAction OnChange;

		public SectionsListItem_Old()
		{
		}

		/// <summary>
		/// Values are copied through the setters, so range checks apply; selection, focus and
		/// subscribers are not carried over.
		/// </summary>
		public SectionsListItem_Old Clone()
		{
			SectionsListItem_Old o = new SectionsListItem_Old();
			o.Lenght = lenght;
			o.Power = this.Power;
			o.PowerPerKg = this.PowerPerKg;
			o.Slope = this.Slope;
			o.Speed = speed;
			o.HeartRate = HeartRate;
			return o;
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

		[XmlElement]
		public double Power
		{
			get
			{
				return wat;
			}
			set
			{
				// Only 0 to 1000 inclusive is stored; 1200 leaves the old value and raises
				// nothing. PowerPerKg allows 0–15, Speed 0–30 and HeartRate 0–250, while Slope and
				// Lenght take any value.
				if (value < 0 || value > 1000) return;
				wat = value;
				if (OnChange != null) OnChange(this);
			}
		}

		[XmlElement]
		public double PowerPerKg
		{
			get
			{
				return watkg;
			}
			set
			{
				if (value < 0 || value > 15) return;
				watkg = value;
				if (OnChange != null) OnChange(this);
			}
		}

		[XmlElement]
		public double Slope
		{
			get
			{
				return slope;
			}
			set
			{
				slope = value;
				if (OnChange != null) OnChange(this);
			}
		}


		[XmlElement]
		public double Speed
		{
			get
			{
				return speed;
			}
			set
			{
				if (value < 0 || value > 30) return;
				speed = value;
				if (OnChange != null) OnChange(this);
			}
		}

		[XmlElement]
		public double HeartRate
		{
			get
			{
				return hrm;
			}
			set
			{
				if (value < 0 || value > 250) return;
				hrm = value;
				if (OnChange != null) OnChange(this);
			}
		}

		[XmlElement]
		public double Lenght
		{
			get
			{
				return lenght;
			}
			set
			{
				lenght = value;
				if (OnChange != null) OnChange(this);
			}
		}
	}
}
