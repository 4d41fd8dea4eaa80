/*
 * A list of old-style sections that keeps a total length and five length-weighted statistics
 * current as items are added, removed, cleared or edited. Adding updates the totals step by step,
 * while removal, clearing and item edits rebuild them from scratch through CalcStat. Each item's
 * OnChange is wired to one shared handler while the item is in the list, and list events report
 * each addition, removal and edit.
 */
using System;
using System.Net.Json;
using System.Collections.Generic;
using Data.User;
using Data;
using System.Xml.Serialization;


namespace Training.Section
{
	public class SectionsList_Old: List<SectionsListItem_Old>
	{
		protected SectionControlType type;
		private ProfileControlTypeStatistic statWat = new ProfileControlTypeStatistic();
		private ProfileControlTypeStatistic statWatkg = new ProfileControlTypeStatistic();
		private ProfileControlTypeStatistic statSlope = new ProfileControlTypeStatistic();
		private ProfileControlTypeStatistic statSpeed = new ProfileControlTypeStatistic();
		private ProfileControlTypeStatistic statHrm = new ProfileControlTypeStatistic();
		private double len = 0.0;
		/// <summary>
		/// Kept as a single delegate instance so the same one can be unsubscribed later.
		/// </summary>
		private SectionsListItemOldAction changeHandler;

		//event
		public event SectionsListItemOldAction onSectionAdded;
		public event SectionsListItemOldAction onSectionRemoved;
		public event SectionsListItemOldAction onSectionChanged;

		public SectionsList_Old(): base()
		{
			changeHandler = new SectionsListItemOldAction(itm_OnChange);
		}

		/// <summary>
		/// These members hide List&lt;T&gt;'s own and are not overrides, so calls made through a
		/// List&lt;T&gt; or interface reference bypass the statistics and events.
		/// </summary>
		public new void Insert(int index, SectionsListItem_Old itm)
		{
			// An item already in the list is ignored, so it is neither counted twice nor
			// subscribed twice.
			if (Contains(itm)) return;
			// Totals grow step by step here; a section of 60 at 100 W added to one of 120 at 200 W
			// gives an average of 30000 / 180 ≈ 166.7.
			len += itm.Lenght;
			statWat.AddValue(itm.Power, itm.Lenght);
			statWatkg.AddValue(itm.PowerPerKg, itm.Lenght);
			statSpeed.AddValue(itm.Speed, itm.Lenght);
			statSlope.AddValue(itm.Slope, itm.Lenght);
			statHrm.AddValue(itm.HeartRate, itm.Lenght);
			itm.OnChange += changeHandler;
			base.Insert(index, itm);

			if (onSectionAdded != null)	onSectionAdded(itm);
		}

		public new void Add(SectionsListItem_Old itm)
		{
			if (Contains(itm)) return;
			len += itm.Lenght;
			statWat.AddValue(itm.Power, itm.Lenght);
			statWatkg.AddValue(itm.PowerPerKg, itm.Lenght);
			statSpeed.AddValue(itm.Speed, itm.Lenght);
			statSlope.AddValue(itm.Slope, itm.Lenght);
			statHrm.AddValue(itm.HeartRate, itm.Lenght);
			itm.OnChange += changeHandler;
			base.Add(itm);

			if (onSectionAdded != null) onSectionAdded(itm);
		}

		[XmlIgnore]
		public ProfileControlTypeStatistic StatisticPower
		{
			get { return statWat; }
		}

		[XmlIgnore]
		public ProfileControlTypeStatistic StatisticPowerOnWeight
		{
			get { return statWatkg; }
		}

		[XmlIgnore]
		public ProfileControlTypeStatistic StatisticSpeed
		{
			get { return statSpeed; }
		}

		[XmlIgnore]
		public ProfileControlTypeStatistic StatisticSlope
		{
			get{ return statSlope; }
		}

		[XmlIgnore]
		public ProfileControlTypeStatistic StatisticHeartRate
		{
			get { return statHrm; }
		}

		/// <summary>
		/// Returns true and raises onSectionRemoved even when the item was not in the list; the
		/// statistics are rebuilt after the item is gone.
		/// </summary>
		public new bool Remove(SectionsListItem_Old itm)
		{	// calc data
			if (Contains(itm)) itm.OnChange -= changeHandler;
			base.Remove(itm);
			this.CalcStat();
			if (onSectionRemoved != null) onSectionRemoved(itm);
			return true;
		}

		public new void Clear()
		{
			// Handlers are detached before the base clear so removed items stop triggering
			// recalculation; Clear raises no removal events.
			foreach (SectionsListItem_Old i in this)
			{
				i.OnChange -= changeHandler;
			}

			base.Clear();
			CalcStat();
		}

		public double ProfileLenght
		{
			get
			{
				return len;
			}
		}

		private void CalcStat()
		{
			// Rebuilds from zero. On an empty list, Maximum stays Double.MinValue, Minimum
			// Double.MaxValue and Average 0.
			len = 0;
			statHrm.InitCalc();
			statSlope.InitCalc();
			statSpeed.InitCalc();
			statWat.InitCalc();
			statWatkg.InitCalc();

			//Stat
			foreach (SectionsListItem_Old item in this)
			{
				len += item.Lenght;
				statWat.AddValue(item.Power, item.Lenght);
				statWatkg.AddValue(item.PowerPerKg, item.Lenght);
				statSpeed.AddValue(item.Speed, item.Lenght);
				statSlope.AddValue(item.Slope, item.Lenght);
				statHrm.AddValue(item.HeartRate, item.Lenght);
			}
		}

		private void itm_OnChange(SectionsListItem_Old i)
		{
			// Any edit to an item rebuilds all totals before listeners are told which item
			// changed.
			this.CalcStat();
			if (onSectionChanged != null) onSectionChanged(i);
		}

		[XmlIgnore]
		public SectionControlType Type
		{
			get { return type; }
			set { type = value; }
		}
	}
}
