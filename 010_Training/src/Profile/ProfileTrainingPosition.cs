/*
 * Holds one rider's place in a profile training: the distance covered along the training's track,
 * its identifiers, race rank and a record of emulated results. It raises onChange whenever visible
 * state really changes. Distance changes go through ChangeDistance, which stores the value,
 * derives a slope from the optimized track's altitude points and then notifies listeners.
 * Subclasses override the zero-valued Slope, HeartRate, Cadence, Speed and RealWat members and the
 * timer hooks. The base class only records the training's running time at each tick or manual
 * clock change.
 */
using System;
using Data.Track;
using System.Windows.Forms;
using Device;
using System.Timers;
using Data.Record;
using Data;


namespace Training.Profile
{
	public abstract class ProfileTrainingPosition
	{
		public delegate void ProfileTrainingPositionAction(ProfileTrainingPosition p);
		public event ProfileTrainingPositionAction onChange;
		/// <summary>
		/// Only CallFinish raises this event, and the base class never calls it, so a subclass
		/// decides when a finish is reported.
		/// </summary>
		public event ProfileTrainingPositionAction onFinished;

		protected ProfileTraining training;
		protected double dist = 0;
		protected int locIDNumber;
		protected int netIDNumber;
		protected int rank;

		protected bool detailView;

		protected bool lastChangeDestManual;
		/// <summary>
		/// Created in the constructor and never replaced here, so Record is not null;
		/// GetTimeAtDistance reads its Dest samples.
		/// </summary>
		protected TrainingRecord emulationResult;

		public ProfileTrainingPosition(ProfileTraining trn)
		{
			training = trn;
			emulationResult = new TrainingRecord();
		}

		public int RaceRank
		{
			get
			{
				return rank;
			}
			set
			{
				rank = value;
			}
		}

		public bool DetailView
		{
			get
			{
				return detailView;
			}
			set
			{
				// Writing the current value returns early, so listeners are told only of real
				// changes; the two ID setters follow the same rule.
				if (detailView == value) return;
				detailView = value;
				CallChange();
			}
		}

		public int LocalIDNumber
		{
			get
			{
				return locIDNumber;
			}
			set
			{
				if (locIDNumber == value) return;
				locIDNumber = value;
				CallChange();
			}
		}

		public int InternetIDNumber
		{
			get
			{
				return netIDNumber;
			}
			set
			{
				if (netIDNumber == value) return;
				netIDNumber = value;
				CallChange();
			}
		}

		protected void CallChange()
		{
			if (onChange != null) onChange(this);
		}

		public virtual bool Finished
		{
			get
			{
				// Reaching the track length counts as finished: a distance of exactly
				// Track.Distance already returns true.
				return (dist >= training.Track.Distance);
			}
		}

		protected void CallFinish()
		{
			if (onFinished != null) onFinished(this);
		}

		public virtual double Distance
		{
			get
			{
				return dist;
			}
			set
			{
				// In race modes a written Distance is ignored; there the distance moves only
				// through ChangeDistance or SetInitDistance.
				if (training.ProfileTrainingType == ProfileTrainingType.LocalRace ||
					training.ProfileTrainingType == ProfileTrainingType.InternetRace)
				{
					// No changes in regim ProfileType_LocalRace and ProfileType_InternetRace
					return;
				}

				ChangeDistance(value);
				// ChangeDistance clears this flag, so it has to be set after the call to mark the
				// change as manual.
				lastChangeDestManual = true;
			}
		}

		/// <summary>
		/// Vnutorný handler na zmenu vzdialenosti, - pri simulácii
		/// </summary>
		/// <param name="dst">double dst</param>
		protected void ChangeDistance(double dst)
		{
			lastChangeDestManual = false;
			dist = dst;

			// set track slope
			for (int i = 0; i < training.TrackOptimalized.AltitudePoints.Count; i++)
			{
				AltitudePoint ap = training.TrackOptimalized.AltitudePoints[i];
				// The first altitude point past the current distance closes the segment the rider
				// is in, and the slope is taken from the point before it to this one.
				if (ap.Distance > dist)
				{
					if (i == 0)
					{
						// A distance before the first altitude point has no previous point, so the
						// slope is flat; past the last point no match is found and the slope keeps
						// its earlier value.
						Slope = 0.0;
						break;
					}
					Slope =	Utils.GetSlopeValue(training.TrackOptimalized.AltitudePoints[i - 1].Distance, ap.Distance, training.TrackOptimalized.AltitudePoints[i - 1].Altitude, ap.Altitude) / 100;
					break;
				}

				if (i == training.TrackOptimalized.AltitudePoints.Count)
				{	// there is no next altitudepoint
					Slope =	Utils.GetSlopeValue(training.TrackOptimalized.AltitudePoints[i - 1].Distance, ap.Distance, training.TrackOptimalized.AltitudePoints[i - 1].Altitude, ap.Altitude) / 100;
					break;
				}
			}
			// Listeners are called only after both the distance and the slope are updated, so they
			// see a consistent state.
			CallChange();
		}

		/// <summary>
		/// Vráti čas, kedy bola vzdialenosť na polohe dosiahnuť
		/// </summary>
		/// <param name="dst">double dst</param>
		/// <returns>čas jazdy v sekundách</returns>
		public double GetTimeAtDistance(double dst)
		{
			// Sample indices stand for elapsed time, and the result is interpolated between the
			// two samples around dst; with no samples it returns 0.
			TrainingRecordSample dtr = emulationResult.Samples[RecordAtributeType.Dest];
			if (dtr == null || dtr.Values.Count == 0) return 0;

			int r = 0;
			// Scans from the first sample until one reaches dst; with no such sample it returns
			// the last index.
			while (dtr.Values[r].RecordValue < dst)
			{
				if (r == dtr.Values.Count - 1)
				{
					// Past the last sample, the time of the last sample is returned.
					return r;
				}
				r++;
			}

			if (r == 0)
			{
				if (dtr.Values[r].RecordValue == 0) return 0;
				// Before the first sample the time is scaled from zero, for example 3 / 6 = 0.5
				// for a first value of 6; a first value of 0 returns 0 to avoid dividing by zero.
				return dst / dtr.Values[r].RecordValue;
			}
			// Equal neighbouring values would divide by zero, so the later index is returned
			// instead.
			if (dtr.Values[r].RecordValue == dtr.Values[r - 1].RecordValue) return r;
			// Example: with values 0, 5, 12 and dst 8, r stops at 2, giving 2 + (8 − 5) / (12 − 5)
			// ≈ 2.43.
			return r + (dst - dtr.Values[r - 1].RecordValue) / (dtr.Values[r].RecordValue - dtr.Values[r - 1].RecordValue);
		}


		public virtual double Slope
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public virtual int HeartRate
		{
			get
			{
				return 0;
			}
		}

		public virtual void Dispose()
		{
		}

		/// <summary>
		/// probehlý čas v targete
		/// </summary>
		protected TimeSpan lastTickTime = TimeSpan.Zero;
		internal virtual void TimerClockChangedManually()
		{
			// Stores the running time as the new reference point, so a subclass measures later
			// ticks from here and not from before the manual change.
			lastTickTime = training.RunningTime;
		}
		
		internal virtual void TrainingTimerTick()
		{
			lastTickTime = training.RunningTime;
		}

		public virtual int Cadence
		{
			get
			{
				return 0;
			}
		}

		public virtual double Speed
		{
			get
			{
				return 0;
			}
		}

		public TrainingRecord Record
		{
			get { return emulationResult; }
		}

		public virtual int RealWat
		{
			get
			{
				return 0;
			}
		}

		public ProfileTraining Training
		{
			get
			{
				return training;
			}
		}

		/// <summary>
		/// Unlike the Distance setter, this has no race-mode guard, so it also sets the starting
		/// distance in race modes; the change is then marked as manual.
		/// </summary>
		public void SetInitDistance(double dst)
		{
			ChangeDistance(dst);
			lastChangeDestManual = true;
		}
	}
}
