using System;
using System.Net.Json;
using System.Collections.Generic;
using Data.User;
using System.Xml.Serialization;

namespace Training.Section
{
	/// <summary>
	/// Sections of a workout. Keeps the length-weighted statistics of Value1 and Value2, the total
	/// length and, for the power modes, IF, TSS and difficulty against the owner's FTP, in step
	/// with the items it holds; forwards add, remove and change events.
	/// </summary>
	public class SectionsList : List<SectionsListItem>
	{
		protected SectionControlType type;
		private User user;
		private ProfileControlTypeStatistic statValue1 = new ProfileControlTypeStatistic();
		private ProfileControlTypeStatistic statValue2 = new ProfileControlTypeStatistic();
		private double len = 0.0;
		private double iff, tss, difficulity;
		private SectionsListItemAction changeHandler;

		public event SectionsListItemAction onSectionAdded;
		public event SectionsListItemAction onSectionRemoved;
		public event SectionsListItemAction onSectionChanged;

		public SectionsList() : base()
		{
			changeHandler = new SectionsListItemAction(itm_OnChange);
		}

		public new void Insert(int index, SectionsListItem itm)
		{
			if (Contains(itm)) return;
			itm.OnChange += changeHandler;
			base.Insert(index, itm);
			CalcStat();
			if (onSectionAdded != null) onSectionAdded(itm);
		}

		public new void Add(SectionsListItem itm)
		{
			Insert(Count, itm);
		}

		public new bool Remove(SectionsListItem itm)
		{
			if (Contains(itm)) itm.OnChange -= changeHandler;
			bool ret = base.Remove(itm);
			CalcStat();
			if (onSectionRemoved != null) onSectionRemoved(itm);
			return ret;
		}

		public new void Clear()
		{
			foreach (SectionsListItem i in this)
				i.OnChange -= changeHandler;
			base.Clear();
			CalcStat();
		}

		[XmlIgnore]
		public User User
		{
			get { return user; }
			set { user = value; CalcStat(); }
		}

		[XmlIgnore]
		public SectionControlType Type
		{
			get { return type; }
			set { type = value; CalcStat(); }
		}

		public double ProfileLenght
		{
			get { return len; }
		}

		[XmlIgnore]
		public ProfileControlTypeStatistic StatisticValue1
		{
			get { return statValue1; }
		}

		[XmlIgnore]
		public ProfileControlTypeStatistic StatisticValue2
		{
			get { return statValue2; }
		}

		/// <summary>
		/// Training stress score: hours times IF squared times 100.
		/// </summary>
		[XmlIgnore]
		public double TSS
		{
			get { return tss; }
		}

		/// <summary>
		/// Intensity factor: the fourth-power mean of the sections' share of FTP, weighted by length.
		/// </summary>
		[XmlIgnore]
		public double IFF
		{
			get { return iff; }
		}

		/// <summary>
		/// Difficulty on the library's scale of 1 to 10: IF times 10; 0 when IF is unknown.
		/// </summary>
		[XmlIgnore]
		public double Difficulity
		{
			get { return difficulity; }
		}

		/// <summary>
		/// Share of FTP a section asks for, or -1 where the mode or a missing owner or FTP gives none.
		/// </summary>
		private double GetFtpShare(SectionsListItem item)
		{
			if (type == SectionControlType.ftp) return item.Value1 / 100;
			if (user == null || user.FTP <= 0) return -1;
			if (type == SectionControlType.power) return item.Value1 / user.FTP;
			if (type == SectionControlType.powerWeight) return item.Value1 * user.Weight / user.FTP;
			return -1;
		}

		private void CalcStat()
		{
			len = 0;
			statValue1.InitCalc();
			statValue2.InitCalc();
			double sum4 = 0;
			bool power = true;
			foreach (SectionsListItem item in this)
			{
				len += item.Lenght;
				statValue1.AddValue(item.Value1, item.Lenght);
				statValue2.AddValue(item.Value2, item.Lenght);
				double share = GetFtpShare(item);
				if (share < 0) power = false;
				sum4 += Math.Pow(share, 4) * item.Lenght;
			}
			iff = tss = difficulity = 0;
			if (power && len > 0)
			{
				iff = Math.Pow(sum4 / len, 0.25);
				tss = len / 3600 * iff * iff * 100;
				difficulity = Math.Min(10, Math.Max(1, iff * 10));
			}
		}

		private void itm_OnChange(SectionsListItem i)
		{
			CalcStat();
			if (onSectionChanged != null) onSectionChanged(i);
		}

		/// <summary>
		/// The sections in the library's JSON shape, under the keys SectionsListItem reads back.
		/// </summary>
		public JsonArrayCollection SaveToJson()
		{
			JsonArrayCollection array = new JsonArrayCollection();
			for (int i = 0; i < Count; i++)
			{
				SectionsListItem itm = this[i];
				JsonObjectCollection obj = new JsonObjectCollection();
				obj.Add(new JsonNumericValue("order", i));
				obj.Add(new JsonNumericValue("duration", itm.Lenght));
				obj.Add(new JsonNumericValue("value", itm.Value1));
				obj.Add(new JsonNumericValue("value2", itm.Value2));
				obj.Add(new JsonStringValue("text", itm.Text));
				obj.Add(new JsonNumericValue("mediatime", itm.MediaTime));
				array.Add(obj);
			}
			return array;
		}
	}
}
