/*
 * Drives a profile ride from a physical trainer and records it as a training record. The
 * constructor builds the record's sample channels and, in races, the list of split points, then
 * hooks the training's start, pause, resume and finish events and the device's data and button
 * events. Each training timer tick samples the position once per running second, then advances
 * distance by elapsed time and device speed. It also detects the finish and any passed split, and
 * pushes a predicted slope to the device. The powerCtrlReal factor scales slope, recorded speed
 * and recorded distance together.
 */
using System;

namespace Training.Profile
{
    //clasa pro profilovy trenink, tj. ukazany je profil trati
    public class ProfileTrainingPositionDevice : ProfileTrainingPosition
    {
        /// <summary>
        /// The trainer that supplies speed, power, cadence and heart rate and receives slope; it is
        /// set to null on Dispose, so members that read it must not run after that.
        /// </summary>
        private Device.GeneralDevice device;
        /// <summary>
        /// The handler delegates are kept so Dispose can detach exactly the instances attached in
        /// the constructor.
        /// </summary>
        private Device.DeviceAction handlerDev;
        private Device.DeviceButtonAction buttonHandler;
        /// <summary>
        /// Running time in seconds and distance at which the current split section began; both move
        /// to the end of each section recorded in TrainingTimerTick.
        /// </summary>
        private double sectionStart;
        private double sectionStartDist;
        /// <summary>
        /// Split points in track order; empty unless the training is a race.
        /// </summary>
        Data.Track.InterestingPoint[] splits;
        /// <summary>
        /// Set when the ride ends through onFinished or by crossing the line in a race; from then
        /// on ticks only refresh listeners.
        /// </summary>
        private bool terminated;
        /// <summary>
        /// Whole running second up to which samples have been written; advanced by one per saved
        /// sample.
        /// </summary>
        private int lstSaveSec;
        /// <summary>
        /// Reports finished as soon as this position has terminated, even if the base position has
        /// not yet finished.
        /// </summary>
        public override bool Finished
        {
            get
            {
                if (terminated)
                    return true;
                return base.Finished;
            }
        }

        /// <summary>
        /// Scale applied to slope, speed and distance; kept above zero by PowerControlReality
        /// because slopes are divided by it.
        /// </summary>
        protected float powerCtrlReal = 1f;
        /// <summary>
        /// The extreme int values act as no watt limit until PowerControlMinWat or
        /// PowerControlMaxWat is set.
        /// </summary>
        protected int powerCtrlWatMin = int.MinValue;
        protected int powerCtrlWatMax = int.MaxValue;
        private float weight = 75f;
        /// <summary>
        /// Sentinel meaning no altitude sampled yet, so the first sample adds no ascent or descent.
        /// </summary>
        private double lstAlt = double.MinValue;

        public ProfileTrainingPositionDevice(ProfileTraining t, Device.GeneralDevice dev, float weight)
            : base(t)
        {
            this.weight = weight;
            // The device takes whole kilograms, so for example 72.6 becomes 73, while the float is
            // kept for watts per kilogram.
            dev.Weight = (int)Math.Round((double)weight);
            if (t.ProfileTrainingType == ProfileTrainingType.InternetRace ||
                t.ProfileTrainingType == ProfileTrainingType.LocalRace)
            {
                // Two passes: the first counts meantime points to size the array, the second fills
                // it in the same order.
                int c = 0;

                foreach (Data.Track.InterestingPoint p in t.Track.InterestingPoints)
                    if (p.IsMeantime)
                        c++;
                splits = new Data.Track.InterestingPoint[c];
                c = 0;
                foreach (Data.Track.InterestingPoint p in t.Track.InterestingPoints)
                    if (p.IsMeantime)
                    {
                        splits[c] = p;
                        c++;
                    }

				
            }
            else
                splits = new Data.Track.InterestingPoint[0];

            // These handlers tie device state to the training life cycle: slope control on start,
            // device pause and resume, and release on finish.
            t.onFinished += new Training.TrainingAction(t_onFinished);
            t.onStarted += new Training.TrainingAction(t_onStarted);

            t.onPause += new Training.TrainingAction(t_onPause);
            t.onResume += new Training.TrainingAction(t_onResume);

            emulationResult = new Data.Record.TrainingRecord();
            // A low-end style ANT device is marked with calculation version 0, every other device
            // with 1.
            if (dev is Device.ANTDevice.AntDevice && ((Device.ANTDevice.AntDevice)dev).LowEndDevoceStyle)
                emulationResult.CalculationVersion = 0;
            else
                emulationResult.CalculationVersion = 1;
            emulationResult.TrackID = t.Track.GID;
            emulationResult.TrackGeometryHash = t.Track.GetGeometryHash();
            switch (dev.DeviceSport)
            {
                case Device.DeviceSportType.cycling:
                    emulationResult.RecordSport = Data.Sport.Cycling;
                    break;
                case Device.DeviceSportType.running:
                    emulationResult.RecordSport = Data.Sport.Running;
                    break;
            }
			emulationResult.Samples.Add(new Data.Record.TrainingRecordSample(Data.Record.RecordAtributeType.Speed));
			emulationResult.Samples.Add(new Data.Record.TrainingRecordSample(Data.Record.RecordAtributeType.HeartRate));
			emulationResult.Samples.Add(new Data.Record.TrainingRecordSample(Data.Record.RecordAtributeType.Cadence));
			emulationResult.Samples.Add(new Data.Record.TrainingRecordSample(Data.Record.RecordAtributeType.Power));
            emulationResult.Samples.Add(new Data.Record.TrainingRecordSample(Data.Record.RecordAtributeType.WatKG));
            // Coordinate channels are only added for non-RLV tracks; TrainingTimerTick checks for
            // the Longitude sample before writing either coordinate.
            if (!t.Track.RLVTrack)
            {
                emulationResult.Samples.Add(new Data.Record.TrainingRecordSample(Data.Record.RecordAtributeType.Longitude));
                emulationResult.Samples.Add(new Data.Record.TrainingRecordSample(Data.Record.RecordAtributeType.Latidude));
            }
			emulationResult.DeviceName = Device.GeneralDevice.GetDeviceTypeName(dev);
            if (dev.Gearing)
                emulationResult.Samples.Add(new Data.Record.TrainingRecordSample(Data.Record.RecordAtributeType.GearIndex));
            emulationResult.Samples.Add(new Data.Record.TrainingRecordSample(Data.Record.RecordAtributeType.Dest));
            emulationResult.Samples.Add(new Data.Record.TrainingRecordSample(Data.Record.RecordAtributeType.Altitude));

            device = dev;
            // Pushes the current, initially unlimited, watt limits to the device; the property
            // setters keep them in sync afterwards.
            dev.WatHighLimit = powerCtrlWatMax;
            dev.WatLowLimit = powerCtrlWatMin;

			handlerDev = new Device.DeviceAction(device_DeviceDataReceive);
            device.DeviceDataReceive += handlerDev;
            buttonHandler = new Device.DeviceButtonAction(device_ButtonClick);
            device.ButtonClick += buttonHandler;
        }

        void t_onResume(Training t)
        {
            // Pause and resume reach only devices implementing the pausable interface; others keep
            // running.
            if (device is Device.IDevicePausable)
                ((Device.IDevicePausable)device).Resume();
        }

        void t_onPause(Training t)
        {
            if (device is Device.IDevicePausable)
                ((Device.IDevicePausable)device).Pause();
        }

        void t_onStarted(Training t)
        {
            // Resistance follows the slope only once the training starts.
            this.device.ControlMode = Device.ControlModeType.Slope;
        }

		/// <summary>
		/// Cuts trailing samples by the Speed attribute with 0 before the ride is marked
		/// terminated and the trainer is released to free mode.
		/// </summary>
		void t_onFinished(Training t)
		{
            emulationResult.TrimByAtribute(Data.Record.RecordAtributeType.Speed, 0);
            // Setting terminated makes Finished true, so later ticks skip sampling and movement;
            // control mode None frees the trainer's resistance.
            terminated = true;
            this.device.ControlMode = Device.ControlModeType.None;

        }

        void device_ButtonClick(Device.GeneralDevice dev, Device.DeviceButton button)
        {
            // Gear buttons are ignored while the training is not running; left-style buttons shift
            // down, right-style buttons shift up.
            if (!training.IsRunning)
                return;
            switch (button)
            {
                case Device.DeviceButton.RemoteControlLeft:
                case Device.DeviceButton.CyclusLeft:
                case Device.DeviceButton.GearDownButton:
                    device.GearDown();
                    break;
                case Device.DeviceButton.RemoteControlRight:
                case Device.DeviceButton.CyclusRight:
                case Device.DeviceButton.GearUpButton:
                    device.GearUp();
                    break;
            }
        }

        void device_DeviceDataReceive(Device.GeneralDevice dev)
        {
            // Every device reading only triggers a change notification; movement itself happens in
            // TrainingTimerTick.
            CallChange();
        }

        public float PowerControlReality
        {
            get { return powerCtrlReal; }
            set
            {
                // Zero or negative values are ignored, which keeps the divisions in Slope and in
                // slope prediction defined.
                if (value <= 0) return;
                powerCtrlReal = value;
            }
        }

        public int PowerControlMaxWat
        {
            get { return powerCtrlWatMax; }
            set
            {
                // The device is updated only when the value actually changes.
                if (powerCtrlWatMax == value) return;
                powerCtrlWatMax = value;
                device.WatHighLimit = powerCtrlWatMax;
            }
        }
        public int PowerControlMinWat
        {
            get { return powerCtrlWatMin; }
            set
            {
                if (powerCtrlWatMin == value) return;
                powerCtrlWatMin = value;
                device.WatLowLimit = value;
            }
        }

        internal override void TimerClockChangedManually()
        {
            base.TimerClockChangedManually();
            // Resyncs sampling to the new clock; otherwise a jump from 10 to 60 seconds would
            // write one catch-up sample per tick for 50 ticks.
            lstSaveSec = (int)training.RunningTime.TotalSeconds;
        }
        /// <summary>
        /// Being static, it adds up the counted tick seconds of every instance; it only feeds the
        /// console line below.
        /// </summary>
        static double checkTime = 0;

        internal override void TrainingTimerTick()
        {
            // After termination, no further samples or distance are added.
            if (terminated)
            {
                CallChange();
                return;
            }
            TimeSpan rt = training.RunningTime;
            double altKm = double.MinValue;
            // Example: running time 5.3 s with lstSaveSec 3 saves a sample and sets lstSaveSec to
            // 4; the next tick, still at least 5, saves again, so lagging seconds are filled one
            // per tick.
            if (rt.TotalSeconds >= lstSaveSec + 1) // Ulozte udaje
            {
                if (!Finished) // Pokud je finished, neprojizdim tam, uz je to ulozeny
                {
                    double lat = -1;
                    double lng = -1;
                    double alt = -1;
                    training.TrackOptimalized.GetLatLonFromDest(dist, out lat, out lng, out alt);
                    altKm = alt;

                    // A rise counts as ascent only when the position was not last changed
                    // manually; every other change goes to descent.
                    if (lstAlt != double.MinValue)
                    {
                        if (alt > lstAlt && !lastChangeDestManual)
                            // Chrani to proti ulozeni stouparni pri treningu, kdy je zmeneno pozici vzad
                            emulationResult.RecordAscent += alt - lstAlt; // Jen stouparni x/
                        else
                            emulationResult.RecordDecent += lstAlt - alt;
                    }
                    lstAlt = alt;

                    emulationResult.Samples[Data.Record.RecordAtributeType.Altitude].Values.Add(new Data.Record.TrainingRecordSampleValue(alt));
                    if (emulationResult.Samples.GetSampleByAtribute(Data.Record.RecordAtributeType.Longitude) != null)
                    {
                        emulationResult.Samples[Data.Record.RecordAtributeType.Latidude].Values.Add(new Data.Record.TrainingRecordSampleValue(lat));
                        emulationResult.Samples[Data.Record.RecordAtributeType.Longitude].Values.Add(new Data.Record.TrainingRecordSampleValue(lng));
                    }
					emulationResult.Samples[Data.Record.RecordAtributeType.Dest].Values.Add(new Data.Record.TrainingRecordSampleValue(emulationResult.RecordDistance));
					emulationResult.Samples[Data.Record.RecordAtributeType.Power].Values.Add(new Data.Record.TrainingRecordSampleValue(this.RealWat));
                    // A weight of zero or less is replaced by 75 so watts per kilogram never
                    // divides by zero.
                    if (weight <= 0)
                        weight = 75;
					emulationResult.Samples[Data.Record.RecordAtributeType.WatKG].Values.Add(new Data.Record.TrainingRecordSampleValue(this.RealWat / weight));
                    // Recorded speed is reduced when the reality factor is below 1 and never
                    // increased: 0.5 halves it, 1.5 leaves it unchanged.
                    emulationResult.Samples[Data.Record.RecordAtributeType.Speed].Values.Add(new Data.Record.TrainingRecordSampleValue(Speed * Math.Min(1, (double)powerCtrlReal)));
					emulationResult.Samples[Data.Record.RecordAtributeType.Cadence].Values.Add(new Data.Record.TrainingRecordSampleValue(Cadence));
					emulationResult.Samples[Data.Record.RecordAtributeType.HeartRate].Values.Add(new Data.Record.TrainingRecordSampleValue(HeartRate));
					if (device.Gearing)
						emulationResult.Samples[Data.Record.RecordAtributeType.GearIndex].Values.Add(new Data.Record.TrainingRecordSampleValue(device.GearRatio));
                }
                // Advances by exactly one second per sample, not to the current time, which
                // produces the catch-up behaviour.
                lstSaveSec++;
            }
            // When finished or not running, lastTickTime is moved to now so the idle gap is not
            // later counted as ride time.
            if (Finished)
            {
                lastTickTime = training.RunningTime;
                CallChange();
                return;
            }
            if (!training.IsRunning)
            {
                lastTickTime = training.RunningTime;
                CallChange();
                return;
            }
            TimeSpan currTime = training.RunningTime;
            // Time since the last counted tick, used to turn device speed into distance moved.
            TimeSpan tickNeeded = currTime.Subtract(lastTickTime);
            checkTime+=tickNeeded.TotalSeconds;
            System.Console.WriteLine("Rtime:"+training.RunningTime.TotalSeconds+"  Check time:" + checkTime);
            double speedBy = tickNeeded.TotalSeconds * device.Speed;
        
            // A device that reports its own distance replaces the speed times time estimate.
            if (device is Device.IDeviceDistanceProvider)
                speedBy = ((Device.IDeviceDistanceProvider)device).GetDistanceAdd();
            
            if (device is Device.IDeviceStatusMonitor)
                ((Device.IDeviceStatusMonitor)device).MonitorStatus = Device.DeviceMonitorStatus.status_Ride;
            // Position monitors receive the distance projected after this tick; altitude is sent
            // only on ticks that took a sample, since altKm otherwise keeps its sentinel.
            if (device is Device.IDevicePositionMonitor)
            {
                ((Device.IDevicePositionMonitor)device).SetDistance(emulationResult.RecordDistance + speedBy);
                ((Device.IDevicePositionMonitor)device).SetRideTime(training.RunningTime.TotalSeconds);
                if (altKm != double.MinValue)
                    ((Device.IDevicePositionMonitor)device).SetAltitude(altKm);
            }
            // Crossing the track length finishes the ride; the recorded distance only gains the
            // part up to the line.
            if (dist + speedBy >= training.Track.Distance) // Check the Finish..
            {
                //Training finished..
                emulationResult.RecordDistance += (training.Track.Distance - dist) * Math.Min(1, (double)powerCtrlReal);
                // Only races stop the trainer and store race time and the track record flag here;
                // other profile trainings just end at the track length.
                if (training.ProfileTrainingType == ProfileTrainingType.InternetRace ||
                    training.ProfileTrainingType == ProfileTrainingType.LocalRace)
                {
                    emulationResult.RaceTime = training.RunningTime;
                    emulationResult.TrackRecord = true;
                    terminated = true;
                    this.device.ControlMode = Device.ControlModeType.None;
                }
                // The position is clamped to the exact track end before the finish is raised.
                this.ChangeDistance(training.Track.Distance);
                CallFinish();

            }
            else
            {
                emulationResult.RecordDistance += speedBy * Math.Min(1, (double)powerCtrlReal);
                ChangeDistance(dist + speedBy);
                // Sections.Count is the index of the next split, so at most one split is closed
                // per tick and sections must be added only here; the length check stops indexing
                // past the last split.
                if (emulationResult.Sections.Count < splits.Length &&
                    splits[emulationResult.Sections.Count].Distance < dist) //Training rozdeleni na useky
                {
                    Data.Record.TrainingRecordSection sec = new Data.Record.TrainingRecordSection();
                    sec.Start = sectionStart;
                    sec.DistanceStart = sectionStartDist;
                    sec.DistanceEnd = this.dist;
                    sec.End = training.RunningTime.TotalSeconds;
                    sec.Name = splits[emulationResult.Sections.Count].Name;
                    sectionStart = sec.End;
                    sectionStartDist = sec.DistanceEnd;
                    emulationResult.Sections.Add(sec);
                }
                if (device is Device.IDeviceSlopePredict)
                {
                    // The look-ahead distance is the current position plus the device's prediction
                    // time multiplied by its current speed.
                    double pdst = dist + ((Device.IDeviceSlopePredict)device).TimePredict * device.Speed;
                    float slopePredict = GetPredictDistanceSlope(pdst);
                    // Same rule as the Slope setter: with reality 0.5, a 4 percent climb becomes 2
                    // and a 4 percent descent becomes 8.
                    if (slopePredict > 0)
                        slopePredict = slopePredict * powerCtrlReal;
                    else
                        slopePredict = slopePredict / powerCtrlReal;
                    ((Device.IDeviceSlopePredict)device).SetPredictedSlope(slopePredict);
                }
            }
            // Remembers when this tick was counted, so the next elapsed interval starts here.
            lastTickTime = currTime;
        }

        public override void Dispose()
        {
            base.Dispose();
            // The device handlers are detached only once, because device is nulled afterwards.
            if (device != null)
            {
                device.DeviceDataReceive -= handlerDev;
                device.ButtonClick -= buttonHandler;
                device = null;
            }
        }

        public override double Slope
        {
            get
            {
                    // Reverses the setter's scaling: with reality 0.5, a device value of 2 reads
                    // back as 4 and -8 reads back as -4.
                    double distOrig = device.Slope;
                if (distOrig < 0)
                    distOrig *= (double)powerCtrlReal;
                else
                    distOrig /= (double)powerCtrlReal;
                return distOrig;
            }
            set
            {
                float slp = (float)value;
                // Climbs are multiplied and descents divided by the factor before reaching the
                // device.
                if (slp > 0)
                    slp *= powerCtrlReal;
                else
                    slp /= powerCtrlReal;
                device.Slope = slp;
            }
        }

        protected float GetPredictDistanceSlope(double dst)
        {
            double distOrig = dst;
            // Finds the first altitude point beyond the distance and returns the slope of the
            // segment ending there; with points at 0, 100 and 200, a distance of 150 uses the
            // segment from 100 to 200.
            for (int i = 0; i < this.training.TrackOptimalized.AltitudePoints.Count; i++)
            {
                Data.Track.AltitudePoint p = training.TrackOptimalized.AltitudePoints[i];
                if (p.Distance > distOrig)
                {
                    // A distance before the first altitude point has no preceding segment, so no
                    // slope is predicted.
                    if (i == 0) return 0;
                    return (float)Data.Utils.GetSlopeValue(training.TrackOptimalized.AltitudePoints[i - 1].Distance,
                        p.Distance,
                        training.TrackOptimalized.AltitudePoints[i - 1].Altitude,
                        p.Altitude) / 100;
                }
                else
                    if (i == training.TrackOptimalized.AltitudePoints.Count)
                        return (float)Data.Utils.GetSlopeValue(training.TrackOptimalized.AltitudePoints[i - 1].Distance,
                        p.Distance,
                        training.TrackOptimalized.AltitudePoints[i - 1].Altitude,
                        p.Altitude) / 100;
            }
            // A distance at or past the last altitude point yields a slope of 0.
            return 0;
        }

        public override double Speed
        {
            get
            {
                return device.Speed;
            }
        }

        public Device.GeneralDevice PointDevice
        {
            get { return device; }
        }
        public override int RealWat
        {
            get { return device.RealWat; }
        }
        public override int Cadence
        {
            get { return device.Cadence; }
        }
        public override int HeartRate
        {
            get { return device.HeartRate; }
        }

    }
}
