/*
 * Runs a workout for one user on one device by walking a copy of a section profile against the
 * clock. Each refresh tick moves the profile time tm forward by the run time the base tick added
 * and picks the section covering it. It then steers the device (fixed watts, slope and speed, or
 * heart-rate stepping), appends one sample per second to the record, closes a lap when the section
 * object changes and raises instruction events. End derives energy and distance from the recorded
 * series before calling the base End. Repeat, SkipSection and the resistance methods edit the
 * copied profile while the workout runs.
 */
using System;
using System.Collections.Generic;
using Training.Profile;
using Data.Record;
using Data.User;
using Device;
using Device.TalroDor;

namespace Training.Section
{
    public class SectionsTraining : Training
    {
		#region --- Variables ---

        /// <summary>
        /// The clone made in the constructor; Repeat, SkipSection and the resistance methods edit
        /// this copy.
        /// </summary>
        protected SectionsProfile prof;
		protected User user;
        protected TrainingRecord rec;
        protected GeneralDevice dev;

        #endregion

        #region --- Events ---
        public event EventHandler OnInstructionDisplay;
        public event EventHandler OnMediaSkip;

        #endregion

        #region --- Methods ---
        /// <summary>
        /// Appends a clone of every current section, so three 60 s sections become six and the
        /// total length goes from 180 s to 360 s. Reading from the array snapshot limits the loop
        /// to the original sections while the list grows. The state flags are then reset so that
        /// ticks carry on past the old end.
        /// </summary>
        public void Repeat()
        {
            // get current array of training sections
            SectionsListItem[] array = new SectionsListItem[prof.Sections.Count];
            prof.Sections.CopyTo(array,0);

			// add profile twice times
            foreach (SectionsListItem item in array)
                prof.Sections.Add(item.Clone() as SectionsListItem);

            // to get training running again
            this.finished = false;
			this.running = true;
			this.paused = false;

		}
        /// <summary>
        /// Cuts the current section so it ends one second after tm. Example: with lengths 60, 60,
        /// 60 and tm 75, i is 1 and the sum is 60, so the section becomes 16 s long and skippedTime
        /// grows by 44.
        /// </summary>
        public void SkipSection()
        {
            // calculate time to target section end
            int i = this.Profile.Sections.IndexOf(this.TargetSection);
            double tm = 0;
            // calculate sections from start
            for (int j = 0; j < i; j++)
                tm += this.Profile.Sections[j].Lenght;
                

            this.skippedTime += this.TargetSection.Lenght - (this.TargetTime - tm + 1);
            this.TargetSection.Lenght = this.TargetTime - tm + 1;
        }

		public override void End()
		{
            double power = 0;
            // Used when there is no heart-rate series or its average is 50 or less.
            double accualHeartRate = 140;

            // použije se prumer bpm
            TrainingRecordSample hrSample = rec.Samples.GetSampleByAtribute(RecordAtributeType.HeartRate);
            if (hrSample != null && hrSample.Values.Average > 50)
                accualHeartRate = hrSample.Values.Average;

            if (user.Sex == UserSex.Male)
            {
                // This is a per-minute value, with weight capped at 150 and age at 100. Example: a
                // male at 140 bpm, 80 kg and 30 years gives (-55.0969 + 88.326 + 15.904 + 6.051) /
                // 4.184 ≈ 13.19; over 30 minutes that is 395.7, stored as 395.
                power = (-55.0969 + (0.6309 * accualHeartRate) + (0.1988 * Math.Min(150, user.Weight)) + (0.2017 * Math.Min(100, user.Age))) / 4.184;
            }
            else
            {
                power = (-20.4022 + (0.4472 * accualHeartRate) - (0.1263 * Math.Min(150, user.Weight)) + (0.074 * Math.Min(100, user.Age))) / 4.184;
            }

            power = power * rec.RecordLengh.TotalMinutes;

            rec.Energy = (int)power;

            // vzdalenost se zmeri z rychlosti
            {
                // Distance is the average speed of the chosen series times the record length in
                // seconds; the sport of the user's device decides which series is used.
                if (user != null && userDevices.ContainsKey(user))
                {
                    // je-li v zaznamu sample se rychlosti a nema hodnotu, spocitam jí z výkonu
                    
                    TrainingRecordSample speedSample = rec.Samples.GetSampleByAtribute(RecordAtributeType.Speed);

                    // muze se tak stat, kdyz se jede v cyklovidu v Topech ergovidu
                    if (userDevices.Count > 0)
                    {
                        if (userDevices[user].DeviceSport == DeviceSportType.cycling)
                        {
                            // For cycling, speed comes from the average power through
                            // GetSpeedFromWat, using the user's weight plus 10 and 0.01. The
                            // constructor adds no Speed series for cycling devices, so one is
                            // normally built below, with one speed value per power value.
                            TrainingRecordSample wattsSample = rec.Samples.GetSampleByAtribute(RecordAtributeType.Power);
                            if (wattsSample != null)
                                rec.RecordDistance = TalroDorPowerMath.GetSpeedFromWat(wattsSample.Values.Average, user.Weight + 10, 0.01) * rec.RecordLengh.TotalSeconds;

                            if (speedSample == null)
                            {
                                speedSample = new TrainingRecordSample(RecordAtributeType.Speed);
                                foreach (TrainingRecordSampleValue value in wattsSample.Values)
                                {
                                    speedSample.Values.Add(new TrainingRecordSampleValue(TalroDorPowerMath.GetSpeedFromWat(value.RecordValue, user.Weight + 10, 0.01)));
                                }

                                rec.Samples.Add(speedSample);
                            }

                        }
                        else if (userDevices[user].DeviceSport == DeviceSportType.walking)
                        {
                            // Walking works the same way, from the cadence series through
                            // GetWalkSpeedFromCadence.
                            TrainingRecordSample cadenceSample = rec.Samples.GetSampleByAtribute(RecordAtributeType.Cadence);
                            if (cadenceSample != null)
                                rec.RecordDistance = SlopeTranformDevice.GetWalkSpeedFromCadence(cadenceSample.Values.Average) * rec.RecordLengh.TotalSeconds;

                            if (speedSample == null)
                            {
                                speedSample = new TrainingRecordSample(RecordAtributeType.Speed);
                                foreach (TrainingRecordSampleValue value in cadenceSample.Values)
                                {
                                    speedSample.Values.Add(new TrainingRecordSampleValue(SlopeTranformDevice.GetWalkSpeedFromCadence(value.RecordValue)));
                                }

                                rec.Samples.Add(speedSample);
                            }
                            

                        }
                        else if (userDevices[user].DeviceSport == DeviceSportType.running)
                        {
                            // Devices that report their own speed record it, so distance uses its
                            // average directly.
                            if (speedSample != null)
                                rec.RecordDistance = speedSample.Values.Average * rec.RecordLengh.TotalSeconds;
                        }
                    }
                 }
            }
                
			// Runs after energy and distance have been set on the record.
			base.End();
		}

		/// <summary>
		/// Time of the last cardio adjustment; MinValue makes the next check fire at once.
		/// </summary>
		private DateTime hrmLastSet = DateTime.MinValue;
		/// <summary>
		/// True until the first cardio adjustment has picked a starting wattage. It is never set
		/// back, so later sections go straight to stepping.
		/// </summary>
		private bool hrmFrstSet = true;
        #endregion

        #region --- Constructors ---
        /// <summary>
        /// Throws for a profile without sections, so the Sections[0] fallback in TargetSection
        /// always exists. Walking devices are recorded as indoor running, and any sport not listed
        /// is recorded as spinning. The user and record are registered in userDevices and
        /// userRecords, which End uses to find the device sport.
        /// </summary>
        public SectionsTraining(SectionsProfile p, User usr, GeneralDevice d)
        {
            if (p.Sections.Count == 0)
                throw new ApplicationException("Is not possible to use profile with none sections");
            
            dev = d;
            rec = new TrainingRecord();
			rec.TrainingName = p.Name;
			rec.WorkoutID = p.ID;
			user = usr;

			// zkopíruje profil
			prof = p.Clone();
            

			// udělá záznam
			rec.UserNick = user.UserName;
			// A heart-rate series is added for every device, and the tick writes to it each
			// second.
			rec.Samples.Add(new TrainingRecordSample(RecordAtributeType.HeartRate));
            switch (dev.DeviceSport)
            {
                case DeviceSportType.cycling:
                    rec.RecordSport = Data.Sport.Spinning;
                    break;
                case DeviceSportType.running:
                    rec.RecordSport = Data.Sport.RunningIndoor;
                    break;
                case DeviceSportType.walking:
                    rec.RecordSport = Data.Sport.RunningIndoor;
                    break;
                default:
                    rec.RecordSport = Data.Sport.Spinning;
                    break;
            }


            // nastavim jmeno zarizeni
			rec.DeviceName = GeneralDevice.GetDeviceTypeName(dev);



            // Which series are created here must match what tmrRefresh_Tick writes: speed for
            // devices that report their own speed, watts, watts per kilo and cadence for the others.
            if (dev.DeviceSport == DeviceSportType.running)
            {
                rec.Samples.Add(new TrainingRecordSample(RecordAtributeType.Speed));
            }
            else
            {
                rec.Samples.Add(new TrainingRecordSample(RecordAtributeType.Cadence));
                rec.Samples.Add(new TrainingRecordSample(RecordAtributeType.Power));
                rec.Samples.Add(new TrainingRecordSample(RecordAtributeType.WatKG));
            }

			userDevices.Add(user, dev);
			userRecords.Add(user, rec);


			// nastavi profil kola
			if (dev is IDeviceBikeProfiled)
			{
				(dev as IDeviceBikeProfiled).BikeProfile = user.Bikes.SelectedProfile;
			}
        }

		public override TrainingRecord[] Records
		{
			// The training keeps a single record, returned in a one-element array.
			get { return new TrainingRecord[] { rec }; }
		}

        #endregion

        #region --- Properties ---


        /// <summary>
        /// True once tm has reached the profile's total length; the tick calls End at that point.
        /// </summary>
        public bool Finished
        {
            get { return this.tm >= prof.Sections.ProfileLenght; }
        }


        public override bool Start()
        {
            // RecordStart is set only when the base accepts the start.
            bool result =  base.Start();
            if( result)
                rec.RecordStart = DateTime.Now;
            return result;
        }



        /// <summary>
        /// Seconds into the profile, kept within 0..ProfileLenght by ChangeTargetTime.
        /// </summary>
        double tm;
        public double TargetTime
        {
            get
            {
                return tm;
            }
            set
            {
                ChangeTargetTime(value);
            }
        }

        /// <summary>
        /// Example: with a 180 s profile, 200 is stored as 180 and -3 as 0.
        /// </summary>
        protected void ChangeTargetTime(double v)
        {
            tm = v;
            if (tm < 0)
            {
                tm = 0;
                return;
            }

            if (tm > prof.Sections.ProfileLenght)
                tm = prof.Sections.ProfileLenght;
        }

        #endregion

        #region --- Training ---
        public override bool Pause()
        {
            // The device is paused only when the base accepted the pause and the device implements
            // IDevicePausable; Resume works the same way.
            bool result = base.Pause();
            if (result)
                if (dev is IDevicePausable)
                    (dev as IDevicePausable).Pause();
            return result;
        }
        public override bool Resume()
        {
            bool result = base.Resume();
            if (result)
                if (dev is IDevicePausable)
                    (dev as IDevicePausable).Resume();
            return result;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Start time and section object of the lap that is still open.
        /// </summary>
        double lstRecTime;
        SectionsListItem lstRecSection;
        /// <summary>
        /// Closes the open lap when the section object differs from the last one. References are
        /// compared, so clones added by Repeat start new laps even when their values are equal. The
        /// first call only opens a lap, from lstRecTime 0, and passing null closes the last lap.
        /// Entering a section with MediaTime 0 or more raises OnMediaSkip with that section as
        /// sender.
        /// </summary>
        private void AddSectionRecordControl( SectionsListItem actualSection, double nTm)
        {
            SectionsListItem nSection = actualSection;
            // ziska aktualni sektoru

            // detekuje zmenu sekcni
            if (nSection != lstRecSection)
            {
                // overi, jestli neni zmena sekce
                if (lstRecSection != null)
                {
                    TrainingRecordSection section = new TrainingRecordSection();
                    section.DistanceEnd = 0;
                    section.End = nTm;
                    section.Start = lstRecTime;
                    // vytvori jmeno sekce
                    if (string.IsNullOrEmpty(lstRecSection.Text))
                    {
                        switch (prof.SectionsMode)
                        {
                            case SectionControlType.power:
                                // Laps are numbered from the count already recorded; for example,
                                // a third lap in power mode at 200 gives Lap 3, 200W. Modes not
                                // listed, such as cardioZone, leave the name unset.
                                section.Name = String.Format("Lap {0}, {1:0}W", rec.Sections.Count + 1, lstRecSection.Value1);
                                break;
                            case SectionControlType.powerWeight:
                                section.Name = String.Format("Lap {0}, {1:0.00}W/kg", rec.Sections.Count + 1, lstRecSection.Value1);
                                break;
                            case SectionControlType.running:
                                section.Name = String.Format("Lap {0}, {1:0.0}kph {2:0.0}%", rec.Sections.Count + 1, lstRecSection.Value2, lstRecSection.Value1);
                                break;
                            case SectionControlType.cardio:
                                section.Name = String.Format("Lap {0}, {1:0}bpm", rec.Sections.Count + 1, lstRecSection.Value1);
                                break;
                            case SectionControlType.slope:
                                section.Name = String.Format("Lap {0}, {1:0.0}%", rec.Sections.Count + 1, lstRecSection.Value1);
                                break;
                            case SectionControlType.ftp:
                                section.Name = String.Format("Lap {0}, {1:0}% FTP", rec.Sections.Count + 1, lstRecSection.Value1);
                                break;
                        }
                    }
                    else
                        section.Name = lstRecSection.Text;

                    lstRecTime = section.End;
                    rec.Sections.Add(section);
                }
                //vyvola event v nove sekci
                if (nSection != null)
                    if (nSection.MediaTime >= 0 && OnMediaSkip != null)
                        OnMediaSkip(nSection, null);

                lstRecSection = nSection;
            }
            
        }

        SectionsListItem lstSection;
        double lastSaveSec = 0;
        protected override void tmrRefresh_Tick(object sender, EventArgs e)
        {
            // Captured before the base tick, so the difference is the run time that tick added.
            TimeSpan lastTm = this.runTime;
            base.tmrRefresh_Tick(sender, e);
            
            // vypočte čas treninku
            double nTm = this.tm + runTime.Subtract(lastTm).TotalSeconds;
            
            ChangeTargetTime(nTm);

            // vyvola konec
            if (!this.finished)
                if (this.tm >= this.prof.Sections.ProfileLenght)
                {
                    // Closes the final lap at the end time before End is called.
                    AddSectionRecordControl(null, nTm);
                    this.End();
                }

            // ziska aktualni sektoru
            SectionsListItem nSection = this.TargetSection;
            AddSectionRecordControl(nSection, nTm);



            // nastavi odpor na zařízení, nastavi cílovou sektor a přídá odpor
            switch (this.prof.SectionsMode)
            {
                case SectionControlType.power:
                    // The low and high limits are set equal so the device holds one wattage.
                    dev.WatLowLimit = dev.WatHighLimit = (int)nSection.Value1;

                    break;
                case SectionControlType.powerWeight:
                    // Example: 75 kg at 2.5 W/kg gives 187.5, which is truncated to 187 W.
                    dev.WatHighLimit = dev.WatLowLimit = (int)(user.Weight * nSection.Value1);
                    break;
                case SectionControlType.running:
                    // Slope is given in percent and stored as a fraction. Speed is given in kph
                    // and divided by 3.6 for metres per second, so 15 kph becomes 4.17.
                    dev.Slope = (float)nSection.Value1 / 100;
                    dev.Speed = (float)nSection.Value2 / 3.6f;

                    break;
                case SectionControlType.ftp:
                    // Value1 is a percentage of the user's FTP; for example, 90 with an FTP of 250
                    // gives 225 W.
                    dev.WatLowLimit = dev.WatHighLimit = (int)(nSection.Value1 / 100 * user.FTP);
                    break;
                case SectionControlType.slope:
                    dev.Slope = (float)nSection.Value1 / 100;

                    if (dev is IDeviceSlopePredict)
                        (dev as IDeviceSlopePredict).SetPredictedSlope(dev.Slope);
                    

                    break;
                case SectionControlType.cardio:
                    bool sectionChange = false;
                    // A new section clears hrmLastSet so the adjustment below runs on this tick.
                    if (lstSection != nSection)
                    {
                        lstSection = nSection;
                        sectionChange = true;
                        hrmLastSet = DateTime.MinValue;
                    }
                    TimeSpan spn = DateTime.Now.Subtract(hrmLastSet);
                    // A negative span, from the clock moving back, restarts the timer and skips
                    // this tick.
                    if (spn.TotalSeconds < 0)
                    {
                        hrmLastSet = DateTime.Now;
                        break;
                    }

                    // nastavuje se maximalne jednou za 15 vterin
                    if (spn.TotalSeconds >= 15)
                    {
                        // Only the first adjustment of the training sets a start wattage from the
                        // target bpm; for example, a target of 145 gives 130 W.
                        if (hrmFrstSet)
                        {
							#region choose level
							//pokud je pod 100 AT, pak zvolím start 50w
						if (nSection.Value1 < 100)
							{
								this.dev.WatLowLimit = this.dev.WatHighLimit =  50;
							}
						//pokud je na stupni 100-129 AT, pak zvolím start 100w
							else if (nSection.Value1 < 130)
							{
								this.dev.WatLowLimit = this.dev.WatHighLimit = 100;
							}
						//pokud je na stupni 130-149 AT, pak zvolím start 130w
							else if (nSection.Value1 < 150)
							{
								this.dev.WatLowLimit = this.dev.WatHighLimit = 130;
							}
						//pokud je na stupni 150-169 AT, pak zvolím start 150w
							else if (nSection.Value1 < 170)
							{
								this.dev.WatLowLimit = this.dev.WatHighLimit = 150;
							}
						//pokud je na stupni 170+ AT, pak zvolím start 180w
							else
							{
								this.dev.WatLowLimit = this.dev.WatHighLimit = 180;
							}
						#endregion
                            hrmFrstSet = false;
                            hrmLastSet = DateTime.Now;
                        }
                        else
                        {
                            // delta is the current heart rate minus the target. Below the target,
                            // watts and speed rise by a step sized to the gap; at or above it,
                            // they fall. Example: a target of 140 and 128 bpm give -12, so +10 W
                            // and +0.5; an exact match counts as above and takes -5 W.
                            int delta = (int)(this.dev.HeartRate - nSection.Value1);

                            // y je menší, tedy si jedu tak akorát nebo tak trochu rychle, podle toho pridám odpor
                            if (delta < 0)
                            {
                                delta = Math.Abs(delta);
                                // hrm mi legitimne vychazí o 5bpm vys
                                if (delta < 5)
                                {
                                    this.dev.WatLowLimit = this.dev.WatHighLimit = this.dev.WatHighLimit + 5;
                                    this.dev.Speed = this.dev.Speed + 0.2f;
                                }
                                else if (delta < 20)
                                {
                                    this.dev.WatLowLimit = this.dev.WatHighLimit = this.dev.WatHighLimit + 10;
                                    this.dev.Speed = this.dev.Speed + 0.5f;
                                }
                                else
                                {
                                    this.dev.Speed = this.dev.Speed + 1.0f;
                                    this.dev.WatLowLimit = this.dev.WatHighLimit = this.dev.WatHighLimit + 25;
                                }
                            }
                                // x je větší, tedy jedu moc rychle, krokuju odpor
                            else
                            {
                                delta = Math.Abs(delta);

                                if (delta < 5)
                                {
                                    this.dev.WatLowLimit = this.dev.WatHighLimit = this.dev.WatHighLimit - 5;
                                    this.dev.Speed = this.dev.Speed - 0.2f;
                                }
                                else if (delta < 20)
                                {
                                    this.dev.WatLowLimit = this.dev.WatHighLimit = this.dev.WatHighLimit - 10;
                                    this.dev.Speed = this.dev.Speed - 0.5f;
                                }
                                else
                                {
                                    // A gap of 20 or more halves watts and speed, except on the
                                    // tick a new section starts, where only the 10 W step is
                                    // taken.
                                    if (!sectionChange)
                                    {
                                        this.dev.WatLowLimit = this.dev.WatHighLimit = this.dev.WatHighLimit / 2;
                                        this.dev.Speed = this.dev.Speed / 2;
                                    }
                                    else
                                    {
                                        this.dev.WatLowLimit = this.dev.WatHighLimit = this.dev.WatHighLimit - 10;
                                        this.dev.Speed = this.dev.Speed - 0.5f;
                                    }
                                }

                            }


                            hrmLastSet = DateTime.Now;
                        }
                    }

                    break;
            }

            // Appends one sample per second of run time and repeats the current device values to
            // catch up after long ticks. Example: lastSaveSec 0 and a run time of 2.3 s write
            // samples at 0, 1, 2 and 3, leaving lastSaveSec at 4.
            while (lastSaveSec < this.runTime.TotalSeconds + 1)
            {
                    rec.Samples[RecordAtributeType.HeartRate].Values.Add(new TrainingRecordSampleValue(dev.HeartRate));
					if (dev.DeviceSport == DeviceSportType.running)
					{
						rec.Samples[RecordAtributeType.Speed].Values.Add(new TrainingRecordSampleValue(dev.Speed));
					}
					else
					{
						rec.Samples[RecordAtributeType.Power].Values.Add(new TrainingRecordSampleValue(dev.RealWat));
						// Power per kilo is the real watts divided by the user's weight.
						rec.Samples[RecordAtributeType.WatKG].Values.Add(new TrainingRecordSampleValue(dev.RealWat/user.Weight));
						rec.Samples[RecordAtributeType.Cadence].Values.Add(new TrainingRecordSampleValue(dev.Cadence));
					}
					// --- sample ---
                    lastSaveSec += 1.0;

			}

            // vytvori se bannery k zobrazeni
            SectionInstruction targetInstr = null;
            // Profile time here is the record length plus skippedTime, so time cut by SkipSection
            // still counts. An instruction shows while that time is strictly between its start and
            // its start plus ShowTime; when several match, the last one in the list wins.
            foreach (SectionInstruction section in prof.Instructions)
            {
                // zobrazuj jen pokud je start sekce <= start+delka zaznamu
                if (section.TimeFromStart < rec.RecordLengh.TotalSeconds + skippedTime)
                    //pokud je konec sekce > start zaznamu
                    if (section.TimeFromStart + section.ShowTime > rec.RecordLengh.TotalSeconds + skippedTime)
                            targetInstr = section;
            }
            // vytvori nove
            if (curInstruction != targetInstr)
            {
                // The event fires only on a change, including a change to null when no instruction
                // matches.
                curInstruction = targetInstr;
                if (OnInstructionDisplay != null)
                    OnInstructionDisplay(targetInstr, null);
            }
        }

        /// <summary>
        /// Raises Value1 of the current section by one step for the mode, up to a mode cap. Running
        /// and cardio have no step and are left as they are.
        /// </summary>
        public void AddResistance()
        {
            // vypočte odpor ktery se ma pridat
            double add = 0;
            double max = 0;
            switch(prof.SectionsMode)
            {
                case SectionControlType.ftp:
                    add = 1;
                    max = 300;
                    break;
                case SectionControlType.power:
                    add = 5;
                    max = 650;
                    break;
                case SectionControlType.powerWeight:
                    add = 0.10;
                    max = 10;
                    break;
                case SectionControlType.slope:
                    add = 1;
                    max = 25;
                    break;
                default:
                    return;
            }

            // Example: power mode at 200 goes to 205, while 648 goes to 653 and is capped at 650.
            this.TargetSection.Value1 += add;
            if (this.TargetSection.Value1 > max)
                this.TargetSection.Value1 = max;
        }
        public void SubsractResistance()
        {
            // vypočte odpor ktery se ma pridat
            double add = 0;
            double min = 0;
            // Modes not listed keep add and min at 0, so Value1 changes only if it was negative,
            // when it is raised to 0; a running slope of -2 becomes 0.
            switch (prof.SectionsMode)
            {
                case SectionControlType.ftp:
                    add = -1;
                    min = 0;
                    break;
                case SectionControlType.power:
                    add = -5;
                    min = 0;
                    break;
                case SectionControlType.powerWeight:
                    add = -0.10;
                    min = 0;
                    break;
                case SectionControlType.slope:
                    add = -1;
                    min = 0;
                    break;
            }

            this.TargetSection.Value1 += add;
            if (this.TargetSection.Value1 < min)
                this.TargetSection.Value1 = min;
        }

        SectionInstruction curInstruction;
        public SectionInstruction CurrentInstruction
        {
            get { return this.curInstruction; }
        }

        /// <summary>
        /// Walks the cumulative lengths and returns the first section whose end is at or after tm,
        /// so a boundary belongs to the earlier section: with lengths 60 and 60, tm 60 gives the
        /// first. When no end reaches tm, the first section is returned.
        /// </summary>
        public SectionsListItem TargetSection
        {
            get
            {
                double tm = 0;
                foreach (SectionsListItem section in this.prof.Sections)
                {
                    tm += section.Lenght;
                    if (tm >= this.tm)
                        return section;
                }
                return prof.Sections[0];
            }
        }

        public SectionsProfile Profile
        {
            get
            {
                return this.prof;
            }
        }

        /// <summary>
        /// Seconds removed by SkipSection, added to the record length when matching instructions.
        /// </summary>
        double skippedTime = 0;
        #endregion
    }
}
