/*
 * Buckets each sample of the profile's control attribute into a zone and totals time and distance
 * per zone. The constructor does all the work and sorts the profile's zones in place; when the
 * record lacks that attribute, both arrays stay null.
 */
using System;

namespace Data.Record
{
	public class TrainingRecordUserProfileStatistic
	{
		private TrainingRecord rec;
		private Data.User.TrainingProfile profile;
		private TimeSpan[] times;
		private double[] dist;
		private TimeSpan totaltime = TimeSpan.Zero;

		public TrainingRecordUserProfileStatistic(TrainingRecord r, Data.User.TrainingProfile p)
		{
			this.rec = r;
			this.profile = p;
			totaltime = rec.RecordLengh;
			TrainingRecordSample sample = r.Samples.GetSampleByAtribute(p.ControlRecordType);
			if (sample == null) return;
			TrainingRecordSample speedSample = r.Samples.GetSampleByAtribute(RecordAtributeType.Speed);

			int[] zoneCounts = new int[p.Zones.Count];
			double[] zoneDist = new double[p.Zones.Count];
			p.Zones.Sort(new Data.User.TrainingProfileZoneComparer());

			int i = 0;
			foreach (TrainingRecordSampleValue sv in sample.Values)
			{
				int j = 0;
				foreach (Data.User.TrainingProfileZone z in p.Zones)
				{
					// Counts the borders at or below the value, stopping at 4: borders 100, 120,
					// 140 and value 125 give zone 2.
					if (j == 4 || sv.RecordValue < z.BorderValue)
						break;
					j++;
				}
				if (j >= p.Zones.Count) j = p.Zones.Count - 1;
				zoneCounts[j]++;
				if (speedSample != null && speedSample.Values.Count > i)
					zoneDist[j] += speedSample.Values[i].RecordValue * (speedSample.SamplingInterval / 1000.0);
				i++;
			}
			this.times = new TimeSpan[zoneCounts.Length];
			for (int j = 0; j < zoneCounts.Length; j++)
				this.times[j] = TimeSpan.FromSeconds(zoneCounts[j] * (sample.SamplingInterval / 1000.0));
			this.dist = zoneDist;
		}
		public TimeSpan[] ZoneTimes { get { return this.times; } }
		public double[] ZoneDistances { get { return this.dist; } }
		public TrainingRecord Record { get { return this.rec; } }
		public Data.User.TrainingProfile Profile { get { return this.profile; } }
	}
}
