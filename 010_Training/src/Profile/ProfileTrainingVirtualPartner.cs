/*
 * Replays a recorded training as a virtual partner beside the current profile training. The
 * constructor takes five sample series out of the record: heart rate, cadence, power, distance and
 * speed. The heart rate, cadence, power and speed getters index their series by the training's
 * elapsed whole seconds, so each series is read as one sample per second. They return 0 when a
 * series is missing or already used up. On each timer tick the partner's distance is interpolated
 * from the distance series and a change is signalled. The Distance and Slope setters are empty, so
 * writes to them have no effect.
 */
using System;
using Data.Record;
using Data;

namespace Training.Profile
{
    public class ProfileTrainingVirtualPartner : ProfileTrainingPosition
    {
        TrainingRecord record;
        TrainingRecordSample sHrm;
        TrainingRecordSample sCad;
        TrainingRecordSample sWat;
        TrainingRecordSample sDist;
        TrainingRecordSample sSpeed;
   

        public ProfileTrainingVirtualPartner(TrainingRecord r,ProfileTraining t) : base(t)
        {
            record = r;
            sHrm = record.Samples[RecordAtributeType.HeartRate];
            sCad = record.Samples[RecordAtributeType.Cadence];
            sWat = record.Samples[RecordAtributeType.Power];
            sDist = record.Samples[RecordAtributeType.Dest];
            sSpeed = record.Samples[RecordAtributeType.Speed];
        }

        public override double Distance
        {
            get
            {
                return base.Distance;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Counts the distance samples and reads that count as the seconds the recorded ride took;
        /// returns 0 when there is no distance series.
        /// </summary>
        public double PartnerFinishTime
        {
            get
            {
                if (sDist == null) return 0;
                return sDist.Values.Count;
            }
        }

        /// <summary>
        /// Scans for the first sample at or beyond dst and interpolates between it and the previous
        /// one, giving a fractional second. Example: samples 0, 5, 12 and dst 8 stop at i=2, so the
        /// result is 2 + (8-5)/(12-5) ≈ 2.43. A dst past the last sample returns the last index.
        /// </summary>
        public double GetPartnerTimeAtDistance(double dst)
        {           
            if ((sDist == null) || (sDist.Values.Count == 0)) return 0;

            int i = 0;
            while (sDist.Values[i].RecordValue < dst)
            {
                if (i == sDist.Values.Count - 1) return i;
                i++;
            }

            // Before the first sample, time is scaled from zero: a first sample of 4 and a dst of
            // 2 give 0.5.
            if (i == 0)
            {
                if (sDist.Values[i].RecordValue == 0) return 0;
                return (dst / sDist.Values[i].RecordValue);
            }

            // Equal neighbouring samples would divide by zero, so the bare index is returned.
            if (sDist.Values[i].RecordValue == sDist.Values[i - 1].RecordValue) return i;
            return (i + (dst - sDist.Values[i - 1].RecordValue) / (sDist.Values[i].RecordValue - sDist.Values[i - 1].RecordValue));
        }

        public override int HeartRate
        {
            get
            {
                if (sHrm == null) return 0;
                // Truncating elapsed time picks the sample for the current whole second; once time
                // passes the end of the series the partner reports 0.
                int time = (int)training.RunningTime.TotalSeconds;
                if (sHrm.Values.Count <= time) return 0;
                return (int)sHrm.Values[time].RecordValue; ;
            }
        }

        public override int Cadence
        {
            get
            {
                if (sCad == null) return 0;
                int time = (int)training.RunningTime.TotalSeconds;
                if (sCad.Values.Count <= time) return 0;
                return (int)sCad.Values[time].RecordValue;
            }
        }
        

        public override double Slope
        {
            get
            {
                // Slope is read at the partner's own distance, not at the rider's.
                return training.TrackOptimalized.GetSlopeInDistance(this.dist);
            }
            set
            {
                
            }
        }

        public override int RealWat
        {
            get
            {
                if (sWat == null) return 0;
                int time = (int)training.RunningTime.TotalSeconds;
                if (sWat.Values.Count <= time) return 0;
                return (int)sWat.Values[time].RecordValue;
            }
        }

        public override double Speed
        {
            get
            {
                if (sSpeed == null) return 0;
                int time = (int)training.RunningTime.TotalSeconds;
                if (sSpeed.Values.Count <= time) return 0;
                return sSpeed.Values[time].RecordValue;
            }
        }

        internal override void TrainingTimerTick()
        {
            base.TrainingTimerTick();
            if (sDist == null) return;

            int partnerTime = 0;

            // The sample index lags elapsed time by one second. Example: at 10.4 s the index is 9
            // and the fraction is 10.4-9-1 = 0.4, so dist lies 0.4 of the way from sample 9 to
            // sample 10. At or past the last sample, dist becomes the full track distance.
            partnerTime = (int)training.RunningTime.TotalSeconds-1;
            if (partnerTime < 0) dist = 0;
            else
                if (sDist.Values.Count-1 <= partnerTime) dist = training.Track.Distance;
                else
                {
                    dist = sDist.Values[partnerTime].RecordValue + ((sDist.Values[partnerTime + 1].RecordValue - sDist.Values[partnerTime].RecordValue) * (training.RunningTime.TotalSeconds - partnerTime - 1));
                }

            // Called only after dist is set, so anything it triggers reads the new position.
            CallChange();
        }
    }

   
}
