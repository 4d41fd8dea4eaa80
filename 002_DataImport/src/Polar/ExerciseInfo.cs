/*
 * Holds one exercise's date, duration, distance, sampling settings and per-type sample arrays,
 * plus an ID that only a constructor sets.
 */
using System;
using System.Collections.Generic;


namespace DataImport.Polar
{
    public class ExerciseInfo
    {
		private Int32 sampleNumber;
		private Int32 samplingInterval;
		private DateTime date;
		private TimeSpan duration;
		private Int32 distance;
		/// <summary>
		/// Created with the object and exposed only through a getter, so callers can add or replace
		/// arrays but can't swap the dictionary itself.
		/// </summary>
		private Dictionary<ExerciseInfoSampleType, Int32[]> samples = new Dictionary<ExerciseInfoSampleType, Int32[]>();
		public ExerciseInfoStatistics Statistics;

        public Int32 SamplingInterval { get { return this.samplingInterval; } set { this.samplingInterval = value; } }
        public DateTime Date { get { return this.date; } set { this.date = value; } }
        public TimeSpan Duration { get { return this.duration; } set { this.duration = value; } }
        public Int32 SampleNumber { get { return this.sampleNumber; } set { this.sampleNumber = value; } }
        public IDictionary<ExerciseInfoSampleType, Int32[]> Samples { get { return this.samples; } }
		public Int32 Distance { get { return this.distance; } set { this.distance = value; } }

		private Int32 id;
		public Int32 ID
		{
			get { return this.id; }
		}

		public ExerciseInfo()
		{
		}

		/// <summary>
		/// The only place the ID is set; the parameterless constructor leaves it at zero.
		/// </summary>
		public ExerciseInfo(Int32 id)
			: this()
		{
			this.id = id;
		}
    }
}
