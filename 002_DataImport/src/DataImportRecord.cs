/*
 * Holds one imported training activity as an ordered list of per-sample rows plus splits and
 * summary values, and converts it to and from a TrainingRecord, which stores one column of values
 * per attribute. LoadRecord turns the record's attribute columns into rows and sets the Has flags
 * from the column IDs. SaveRecord does the reverse and writes a column only for attributes whose
 * flag is set. SetFlags derives the same flags from non-zero sample values, and
 * CalculateDistanceAndAscending fills per-sample and total distance and ascent.
 * MakeIntervalCorrection runs both when they have not yet run, then resamples the rows to
 * one-second spacing.
 */
using System;
using System.Collections.Generic;
using Data.Record;
using Data;

namespace DataImport
{
    /// <summary>
    /// The sample list is the shared working data: the calculation and correction methods rewrite
    /// its entries in place, and SaveRecord reads whatever state they leave.
    /// </summary>
    public class DataImportRecord
    {
        private int nRecordID;
        private double fCalories;
        /// <summary>
        /// Used as a duration rather than a calendar time: LoadRecord starts it at tick zero and
        /// adds the sampling interval once per row, and SaveRecord reads only its hour, minute,
        /// second and millisecond parts.
        /// </summary>
        private DateTime dtTotalTime;
        private DateTime dtStartTime;
        private int nSportID;
        private int nSamplingInterval;
        private string strDeviceName;
        /// <summary>
        /// Chooses the brand label that SaveRecord puts in front of the device name.
        /// </summary>
        private DeviceBrands nDeviceTypeId;
        /// <summary>
        /// One entry per time step, each holding every attribute for that moment; both the interval
        /// correction and the distance calculation modify these entries directly.
        /// </summary>
        private List<DataImportRecordSample> lstSamples;
        /// <summary>
        /// Split markers given as absolute times plus the distance covered in each split;
        /// SaveRecord turns them into sections that follow one another.
        /// </summary>
        private List<SplitPosition> lstSplits;
        private string strNote;
        /// <summary>
        /// Total distance; CalculateDistanceAndAscending sets it, and SaveRecord may overwrite it
        /// with the last sample's distance.
        /// </summary>
        private double nDistance;
        private double dAscending;
        private bool bIsSelectedForImport;
        /// <summary>
        /// Set by SaveRecord: true when its try block failed, false after a successful build.
        /// </summary>
        private bool bImportErrorOccured;
        private string szUserNick;
        private int nTimeZone;
        private double dTotalTimeMoving;

        /// <summary>
        /// Attribute presence flags. SaveRecord writes a sample column only for the attributes
        /// flagged here, so an unset flag drops that data from the output even when the samples
        /// contain it.
        /// </summary>
        private bool bHasHrm;
        private bool bHasWatt;
        private bool bHasCadence;
        private bool bHasAltitude;
        private bool bHasGPS;
        private bool bHasPedalIndex;
        private bool bHasPowerBalance;
        private bool bHasTemperature;
        private bool bHasPressure;
        private bool bHasGrade;
        private bool bHasTime;
        private bool bHasDistance;
        private bool bHasSpeed;
        private bool bHasTorq;
        /// <summary>
        /// Set when at least one sample has a Time different from the default DateTime.
        /// </summary>
        private bool bHasTimeGPX;

        /// <summary>
        /// Becomes true only when SetFlags runs on a non-empty sample list, so
        /// MakeIntervalCorrection calls SetFlags again until samples exist.
        /// </summary>
        private bool bIsFlagSet;
        /// <summary>
        /// Guards MakeIntervalCorrection from running the distance and ascent pass a second time,
        /// which would recompute it from distances it had already written into the samples.
        /// </summary>
        private bool bIsDistanceAndAltitudeCalculated;

        /// <summary>
        /// Starts with empty lists, every flag cleared, a sampling interval of 0 and a sport ID of
        /// 1.
        /// </summary>
        public DataImportRecord()
        {
            lstSamples = new List<DataImportRecordSample>();
            lstSplits = new List<SplitPosition>();
            dtStartTime = new DateTime();
            dtTotalTime = new DateTime();
            nDistance = 0;
            nSportID = 1;
            nSamplingInterval = 0;
            bHasAltitude = false;
            bHasCadence = false;
            bHasGPS = false;
            bHasHrm = false;
            bHasPedalIndex = false;
            bHasPowerBalance = false;
            bHasPressure = false;
            bHasTemperature = false;
            bHasWatt = false;
            bHasGrade = false;
            bHasTime = false;
            bHasDistance = false;
            bHasSpeed = false;
            bHasTorq = false;
            bHasTimeGPX = false;

            bIsSelectedForImport = false;
            bImportErrorOccured = false;
            bIsDistanceAndAltitudeCalculated = false;
            bIsFlagSet = false;

            dTotalTimeMoving = 0;
        }

        #region properties

        public bool HasAltitude { get { return bHasAltitude; } }
        public bool HasCadence { get { return bHasCadence; } }
        public bool HasGPS { get { return bHasGPS; } }
        public bool HasHrm { get { return bHasHrm; } }
        public bool HasPedalIndex { get { return bHasPedalIndex; } }
        public bool HasPowerBalance { get { return bHasPowerBalance; } }
        public bool HasPressure { get { return bHasPressure; } }
        public bool HasTemperature { get { return bHasTemperature; } }
        public bool HasWatt { get { return bHasWatt; } }
        public bool HasGrade { get { return bHasGrade; } }
        public bool HasSpeed { get { return bHasSpeed; } }
        public bool HasTime { get { return bHasTime; } }
        public bool HasDistance { get { return bHasDistance; } }
        public bool HasTorq { get { return bHasTorq; } }
        public bool HasTimeGPX { get { return bHasTimeGPX; } }

        public string DeviceName { get { return strDeviceName; } set { strDeviceName = value; } }
        public DeviceBrands DeviceTypeId { get { return nDeviceTypeId; } set { nDeviceTypeId = value; } }
        public bool IsSelectedForImport { get { return bIsSelectedForImport; } set { bIsSelectedForImport = value; } }
        public bool ImportErrorOccured { get { return bImportErrorOccured; } }

        public double Ascending { get { return this.dAscending; } set { this.dAscending = value; } }
        public double Distance { get { return this.nDistance; } set { this.nDistance = value; } }

        public int RecordID { get { return nRecordID; } set { nRecordID = value; } }
        public double Calories { get { return fCalories; } set { fCalories = value; } }
        public DateTime TotalTime { get { return dtTotalTime; } set { dtTotalTime = value; } }
        public DateTime StartTime { get { return dtStartTime; } set { dtStartTime = value; } }
        public int SportID { get { return nSportID; } set { nSportID = value; } }
        public int SamplingInterval { get { return nSamplingInterval; } set { nSamplingInterval = value; } }
        public string Note { get { return strNote; } set { strNote = value; } }
        public List<DataImportRecordSample> Samples { get { return lstSamples; } set { lstSamples = value; } }
        public List<SplitPosition> Splits { get { return lstSplits; } set { lstSplits = value; } }

        public bool IsDistAndAltCalculated { get { return bIsDistanceAndAltitudeCalculated; } set { bIsDistanceAndAltitudeCalculated = value; } }
        public bool AreFlagsSet { get { return bIsFlagSet; } set { bIsFlagSet = value; } }
        public int TimeZone { get { return this.nTimeZone; } set { this.nTimeZone = value; } }
        public string UserNick { get { return this.szUserNick; } set { this.szUserNick = value; } }

        public double TotalTimeMoving { get { return dTotalTimeMoving; } set { dTotalTimeMoving = value; } }



        #endregion

        /// <summary>
        /// Rebuilds every presence flag from the current samples. A flag becomes true as soon as
        /// any sample has a non-zero value for that attribute. A route import forces the altitude
        /// flag on even when all altitudes are zero.
        /// </summary>
        public void SetFlags(bool bIsRouteImport)
        {
            // Clears every flag first so that a repeated call reflects only the current samples
            // and not flags left by LoadRecord or by an earlier call.
            bHasAltitude = false;
            bHasCadence = false;
            bHasGPS = false;
            bHasHrm = false;
            bHasPedalIndex = false;
            bHasPowerBalance = false;
            bHasPressure = false;
            bHasTemperature = false;
            bHasWatt = false;
            bHasGrade = false;
            bHasTime = false;
            bHasDistance = false;
            bHasSpeed = false;
            bHasTorq = false;
            bHasTimeGPX = false;

            DateTime dtNoTime = new DateTime();

            // On a null or empty list, every flag stays false and AreFlagsSet stays false.
            if (this.lstSamples != null && this.lstSamples.Count > 0)
            {
                foreach (DataImportRecordSample rSample in this.lstSamples)
                {
                    if (rSample.AirPressure != 0)
                        this.bHasPressure = true;
                    if (rSample.Altitude != 0)
                        this.bHasAltitude = true;
                    if (rSample.Cadence != 0)
                        this.bHasCadence = true;
                    // GPS presence is judged by latitude alone; a sample with only a longitude
                    // does not count.
                    if (rSample.GPS.Latitude != 0)
                        this.bHasGPS = true;
                    if (rSample.HRM != 0)
                        this.bHasHrm = true;
                    if (rSample.PedallingIndex != 0)
                        this.bHasPedalIndex = true;
                    if (rSample.PowerBalance != 0)
                        this.bHasPowerBalance = true;
                    if (rSample.Temperature != 0)
                        this.bHasTemperature = true;
                    if (rSample.Watts != 0)
                        this.bHasWatt = true;

                    if (rSample.Grade != 0)
                        this.bHasGrade = true;
                    if (rSample.Time != null)
                        this.bHasTime = true;
                    // Compares against the default DateTime, so samples whose time was never
                    // assigned do not set this flag.
                    if (rSample.Time != dtNoTime)
                        this.bHasTimeGPX = true;
                    if (rSample.Distance != 0)
                        this.bHasDistance = true;
                    if (rSample.Speed != 0)
                        this.bHasSpeed = true;
                    if (rSample.Torq != 0)
                        this.bHasTorq = true;

                }

                this.bIsFlagSet = true;
            }

            if (bIsRouteImport == true)
                this.bHasAltitude = true;
        }

        /// <summary>
        /// Walks the samples in order, adding up the positive altitude changes as ascent and
        /// building a running distance. The distance comes from GPS when a sample has no distance
        /// of its own and is copied from the sample when it has one. Each sample's Distance is
        /// overwritten with the running total, and the totals are stored in Ascending and Distance.
        /// </summary>
        public void CalculateDistanceAndAscending()
        {
            double fDistance = 0;
            double fAscending = 0;
            double fTempDist = 0;
            // Holds a copy of the previous sample's altitude and position rather than a reference
            // to it, so the loop can update it without touching the list.
            DataImportRecordSample rPreviousSample = new DataImportRecordSample();
            bool bIsFirstSample = true;

            double fDelta = 0;

            foreach (DataImportRecordSample RecSample in this.Samples)
            {
                // Leading samples with no altitude, no distance and a missing coordinate are
                // skipped and keep their own Distance. The first usable sample seeds the previous
                // values, so its own altitude delta and GPS step are zero.
                if (bIsFirstSample == true)
                {
                    if (RecSample.Altitude == 0 && RecSample.Distance == 0 && (RecSample.GPS.Latitude == 0 || RecSample.GPS.Longitude == 0))
                        continue;
                    rPreviousSample.Altitude = RecSample.Altitude;
                    rPreviousSample.GPS.SetPosition(RecSample.GPS.Longitude, RecSample.GPS.Latitude);
                    bIsFirstSample = false;
                }

                // Worked example: altitudes 200, 205, 350, 352 give deltas 5, 145 and 2. The jump
                // of 145 falls outside the accepted range and is ignored, so the ascent is 7.
                fDelta = (RecSample.Altitude - rPreviousSample.Altitude);

                if (fDelta > 0 && fDelta < 100)
                {
                    //do sledovani koli senzoru
                    fAscending += RecSample.Altitude - rPreviousSample.Altitude;
                }

                // A GPS step is used only when this sample carries no distance and both this
                // position and the previous one have non-zero latitude and longitude.
                if (RecSample.Distance == 0 && rPreviousSample.GPS.Latitude != 0 && rPreviousSample.GPS.Longitude != 0 && RecSample.GPS.Latitude != 0 && RecSample.GPS.Longitude != 0)
                {
                    // The result of GPSCalc.GetDistance is scaled by 1000. A step of 100000 or
                    // more after scaling is not added, and the sample only receives the running
                    // total.
                    fTempDist = Math.Abs(GPSCalc.GetDistance(rPreviousSample.GPS.Latitude, rPreviousSample.GPS.Longitude, RecSample.GPS.Latitude, RecSample.GPS.Longitude)) * 1000;
                    if (fTempDist < 100000)
                    {
                        fDistance += fTempDist;
                        RecSample.Distance = fDistance;
                    }
                    else
                    {
                        RecSample.Distance = fDistance;
                    }
                }
                else if (RecSample.Distance > 0)
                {
                    fDistance = RecSample.Distance;
                }
                else
                {
                    RecSample.Distance = fDistance;
                }

                rPreviousSample.Altitude = RecSample.Altitude;
                rPreviousSample.GPS.SetPosition(RecSample.GPS.Longitude, RecSample.GPS.Latitude);
                rPreviousSample.Distance = RecSample.Distance;
            }

            this.Ascending = fAscending;
            this.Distance = fDistance;

            bIsDistanceAndAltitudeCalculated = true;
        }

        /// <summary>
        /// Fills this object from a stored TrainingRecord. It copies the summary fields, turns
        /// sections into splits, checks that all attribute columns agree on sampling interval and
        /// length, and then builds one sample row per index. It returns false if any step throws.
        /// Values assigned before the failure, including splits already added, stay on the object.
        /// </summary>
        public bool LoadRecord(TrainingRecord recIn)
        {
            try
            {
                // Both the note and the device name take the record's device name.
                this.strNote = recIn.DeviceName;
                this.fCalories = Convert.ToDouble(recIn.Energy);
                this.Ascending = recIn.RecordAscent;
                this.Distance = recIn.RecordDistance;
                this.SportID = (int)recIn.RecordSport;
                this.StartTime = recIn.RecordStart;
                this.DeviceName = recIn.DeviceName;
                this.szUserNick = recIn.UserNick;
                this.nTimeZone = recIn.TimeZone;

                // Unnamed sections are numbered by their position among all sections, named or
                // not. For example, sections named null, "Climb", null become "Split 1", "Climb",
                // "Split 3".
                int nCount = 1;
                foreach (TrainingRecordSection rSection in recIn.Sections)
                {
                    SplitPosition rSplitPosition = new SplitPosition();
                    // Split times are absolute: the record start plus the section's start offset
                    // in seconds.
                    rSplitPosition.dtSplitTime = new DateTime(this.StartTime.Ticks).AddSeconds(rSection.Start);
                    if (rSection.Name == null)
                        rSplitPosition.strSplitName = "Split " + nCount.ToString();
                    else
                        rSplitPosition.strSplitName = rSection.Name;
                    nCount++;

                    rSplitPosition.nSplitDistance = rSection.Distance;

                    // Splits are appended, so loading into an object that already has splits keeps
                    // the old ones.
                    this.lstSplits.Add(rSplitPosition);
                }

                int nSamples = 0;
                //testuje se delka jednotlivych hodnot u atributov
                //netestuje se prazdna delka prvniho atributu

                if (recIn.Samples.Count <= 0)
                    throw new Exception("System data record is empty");
                // The first column sets the starting row count and the sampling interval, which
                // are then checked against every column, the first one included.
                nSamples = recIn.Samples.ToArray()[0].Values.Count;
                // Converts milliseconds to whole seconds by integer division, so an interval under
                // 1000 ms becomes 0.
                this.SamplingInterval = recIn.Samples.ToArray()[0].SamplingInterval / 1000;

                foreach (TrainingRecordSample rSample in recIn.Samples)
                {
                    //Sampling Internval
                    if ((rSample.SamplingInterval / 1000) != this.SamplingInterval)
                    {
                        throw new Exception("Sampling intervals of attributes are different...");
                    }
                    // A column may differ from the current row count by fewer than 50 values. A
                    // shorter one lowers the count and a longer one keeps it. For example, with
                    // 1000 rows a column of 960 lowers the count to 960, and a later column of
                    // 1040 is then 80 longer and causes a throw. Because the count only ever
                    // decreases, every accepted column has at least that many values, so the
                    // indexing below stays in range.
                    if (rSample.Values.Count != nSamples)
                    {
                        if ((rSample.Values.Count < nSamples) && ((rSample.Values.Count + 50) > nSamples))
                        {
                            nSamples = rSample.Values.Count;
                        }
                        else if ((rSample.Values.Count > nSamples) && (rSample.Values.Count - 50) < nSamples)
                        {
                            nSamples = nSamples;
                        }
                        else
                        {
                            throw new Exception("Attributes have different count of values...");
                        }
                    }

                    // The flags are set from column IDs but never cleared here, so flags set
                    // before the call remain. ID 19 fills longitude below but sets no flag of its
                    // own; GPS presence comes from ID 18.
                    switch (rSample.RecordAtributeID)
                    {
                        case 1:
                            bHasHrm = true;
                            break;
                        case 2:
                            bHasCadence = true;
                            break;
                        case 3:
                            bHasSpeed = true;
                            break;
                        case 4:
                            bHasWatt = true;
                            break;
                        case 5:
                            bHasAltitude = true;
                            break;
                        case 12:
                            bHasDistance = true;
                            break;
                        case 13:
                            bHasPressure = true;
                            break;
                        case 16:
                            bHasGrade = true;
                            break;
                        case 18:
                            bHasGPS = true;
                            break;
                        case 20:
                            bHasPedalIndex = true;
                            break;
                        case 21:
                            bHasTemperature = true;
                            break;
                        case 22:
                            bHasTorq = true;
                            break;
                    }
                }


                // Starts at tick zero, so sample times are offsets from DateTime zero rather than
                // clock times: row i gets i times the sampling interval in seconds.
                this.dtTotalTime = new DateTime(dtStartTime.Subtract(dtStartTime).Ticks);

                int nTimeTotalMoving = 0;
                for (int i = 0; i < nSamples; i++)
                {
                    DataImportRecordSample recSample = new DataImportRecordSample();
                    recSample.Time = this.dtTotalTime;
                    this.dtTotalTime = this.dtTotalTime.AddSeconds(this.SamplingInterval);

                    #region atributes
                    for (int q = 0; q < recIn.Samples.Count; q++)
                    {
                        switch (recIn.Samples[q].RecordAtributeID)
                        {
                            case 1:
                                // Convert.ToInt32 rounds to the nearest integer, with halves going
                                // to the even neighbour, for every integer attribute here.
                                recSample.HRM = Convert.ToInt32(recIn.Samples[q].Values[i].RecordValue);
                                break;
                            case 2:
                                recSample.Cadence = Convert.ToInt32(recIn.Samples[q].Values[i].RecordValue);
                                break;
                            case 3:
                                // Speed is scaled up by about 3.6 here and divided by exactly 3.6
                                // in SaveRecord, so a load followed by a save does not give back
                                // exactly the same value.
                                recSample.Speed = recIn.Samples[q].Values[i].RecordValue * 3.599999904632568;
                                if (recSample.Speed > 0)
                                {
                                    // Adds one interval of moving time for each row with positive
                                    // speed and stores the running sum on the row; the total is
                                    // not written to TotalTimeMoving.
                                    nTimeTotalMoving += this.SamplingInterval;
                                    recSample.TimeFromCourse = nTimeTotalMoving;
                                }
                                break;
                            case 4:
                                recSample.Watts = Convert.ToInt32(recIn.Samples[q].Values[i].RecordValue);
                                break;
                            case 5:
                                recSample.Altitude = recIn.Samples[q].Values[i].RecordValue;
                                break;
                            case 12:
                                recSample.Distance = recIn.Samples[q].Values[i].RecordValue;
                                break;
                            case 13:
                                recSample.AirPressure = Convert.ToInt32(recIn.Samples[q].Values[i].RecordValue);
                                break;
                            case 16:
                                recSample.Grade = recIn.Samples[q].Values[i].RecordValue;
                                break;
                            case 18:
                                recSample.GPS.Latitude = recIn.Samples[q].Values[i].RecordValue;
                                break;
                            case 19:
                                recSample.GPS.Longitude = recIn.Samples[q].Values[i].RecordValue;
                                break;
                            case 20:
                                recSample.PedallingIndex = Convert.ToInt32(recIn.Samples[q].Values[i].RecordValue);
                                break;
                            case 21:
                                recSample.Temperature = Convert.ToInt32(recIn.Samples[q].Values[i].RecordValue);
                                break;
                            case 22:
                                recSample.Torq = recIn.Samples[q].Values[i].RecordValue;
                                break;

                        }
                        #endregion


                    }
                    this.Samples.Add(recSample);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the record and also saves it to storage.
        /// </summary>
        public TrainingRecord SaveRecord(string szUserName)
        {
            return SaveRecord(szUserName, true);
        }

        /// <summary>
        /// Builds a TrainingRecord from this object: cumulative sections from the splits, summary
        /// fields, and one value column per flagged attribute, each holding one value per sample in
        /// list order. It saves the result only when saveIt is true. Any exception sets
        /// ImportErrorOccured and returns null.
        /// </summary>
        public TrainingRecord SaveRecord(string szUserName, bool saveIt)
        {
            try
            {
                TrainingRecord recOut = new TrainingRecord();

                // Sorts the object's own split list in place with DataImportSplitSorter before
                // building the sections from it.
                this.lstSplits.Sort(new DataImportSplitSorter());

                // Each section runs from the previous split time, or from the record start for the
                // first one, to this split's time, both in seconds from the start. Distances add
                // up. For example, splits at 600 s with 5 and at 1500 s with 8 give sections 0–600
                // covering 0–5 and 600–1500 covering 5–13.
                DateTime dtTempTime = dtStartTime;
                double fDistance = 0;
                foreach (SplitPosition rSplit in lstSplits)
                {
                    TrainingRecordSection rSection = new TrainingRecordSection();
                    rSection.Start = dtTempTime.Subtract(this.dtStartTime).TotalSeconds;
                    rSection.End = rSplit.dtSplitTime.Subtract(this.dtStartTime).TotalSeconds;
                    dtTempTime = rSplit.dtSplitTime;
                    rSection.Name = rSplit.strSplitName;
                    rSection.DistanceStart = fDistance;
                    rSection.DistanceEnd = fDistance + rSplit.nSplitDistance;
                    fDistance = rSection.DistanceEnd;
                    recOut.Sections.Add(rSection);
                }

                // This device name is replaced a few lines below; only the brand and device name
                // assignment survives.
                recOut.DeviceName = this.strNote;
                recOut.Energy = Convert.ToInt32(this.fCalories);
                // Work is derived from the calorie value divided by 1.1, then rounded.
                recOut.WorkKJ = Convert.ToInt32(this.fCalories / 1.1f);
                // Built from only the time-of-day parts of dtTotalTime; its day part is not read.
                recOut.RaceTime = new TimeSpan(0, dtTotalTime.Hour, dtTotalTime.Minute, dtTotalTime.Second, dtTotalTime.Millisecond);
                recOut.RaceTimeInSeconds = recOut.RaceTime.TotalSeconds;
                recOut.RecordAscent = this.dAscending;
                recOut.RecordDistance = this.nDistance;
                recOut.RecordSport = (Sport)this.nSportID;
                recOut.RecordStart = this.dtStartTime;

                // Brands without a label get the device name alone; brands with one get "Brand,
                // device".
                if (RetBrandName(this.DeviceTypeId) == "")
                    recOut.DeviceName = this.DeviceName;
                else
                    recOut.DeviceName = RetBrandName(this.DeviceTypeId) + ", " + this.DeviceName;

                recOut.UserNick = szUserName;

                // The seconds interval is written back in milliseconds, matching the unit
                // LoadRecord divided out.
                int nSamplingIntMillisec = this.nSamplingInterval * 1000;

                if (HasAltitude)
                {
                    TrainingRecordSample recSample = new TrainingRecordSample();
                    recSample.RecordAtribute = RecordAtributeType.Altitude;
                    recSample.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;
                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        recValue = new TrainingRecordSampleValue(rRecSample.Altitude);
                        // Altitudes below -100 are written as 0.
                        if (recValue.RecordValue < -100)
                            recValue.RecordValue = 0;
                        recSample.Values.Add(recValue);
                    }
                    recOut.Samples.Add(recSample);
                }

                if (HasCadence)
                {
                    TrainingRecordSample recSample = new TrainingRecordSample();

                    recSample.RecordAtribute = RecordAtributeType.Cadence;
                    recSample.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;

                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        recValue = new TrainingRecordSampleValue(Convert.ToDouble(rRecSample.Cadence));
                        recSample.Values.Add(recValue);
                    }
                    recOut.Samples.Add(recSample);
                }

                if (HasHrm)
                {
                    TrainingRecordSample recSample = new TrainingRecordSample();
                    recSample.RecordAtribute = RecordAtributeType.HeartRate;
                    recSample.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;

                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        recValue = new TrainingRecordSampleValue(Convert.ToDouble(rRecSample.HRM));
                        recSample.Values.Add(recValue);
                    }
                    recOut.Samples.Add(recSample);
                }

                if (HasPedalIndex)
                {
                    TrainingRecordSample recSample = new TrainingRecordSample();
                    recSample.RecordAtribute = RecordAtributeType.PedalIndex;
                    recSample.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;

                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        recValue = new TrainingRecordSampleValue(Convert.ToDouble(rRecSample.PedallingIndex));
                        recSample.Values.Add(recValue);
                    }
                    recOut.Samples.Add(recSample);
                }

                if (HasPowerBalance)
                {
                    TrainingRecordSample recSample = new TrainingRecordSample();
                    recSample.RecordAtribute = RecordAtributeType.LeftRightLegAspect;
                    recSample.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;

                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        recValue = new TrainingRecordSampleValue(Convert.ToDouble(rRecSample.PowerBalance));
                        recSample.Values.Add(recValue);
                    }
                    recOut.Samples.Add(recSample);
                }

                if (HasPressure)
                {
                    TrainingRecordSample recSample = new TrainingRecordSample();
                    recSample.RecordAtribute = RecordAtributeType.AirPresure;
                    recSample.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;

                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        recValue = new TrainingRecordSampleValue(Convert.ToDouble(rRecSample.AirPressure));
                        recSample.Values.Add(recValue);
                    }
                    recOut.Samples.Add(recSample);
                }

                if (HasTemperature)
                {
                    TrainingRecordSample recSample = new TrainingRecordSample();

                    recSample.RecordAtribute = RecordAtributeType.Temperature;
                    recSample.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;

                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        recValue = new TrainingRecordSampleValue(Convert.ToDouble(rRecSample.Temperature));
                        recSample.Values.Add(recValue);
                    }
                    recOut.Samples.Add(recSample);
                }

                if (HasWatt)
                {
                    TrainingRecordSample recSample = new TrainingRecordSample();
                    recSample.RecordAtribute = RecordAtributeType.Power;
                    recSample.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;

                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        recValue = new TrainingRecordSampleValue(Convert.ToDouble(rRecSample.Watts));
                        recSample.Values.Add(recValue);
                    }
                    recOut.Samples.Add(recSample);
                }

                if (bHasGrade)
                {
                    TrainingRecordSample recSample = new TrainingRecordSample();
                    recSample.RecordAtribute = RecordAtributeType.Inclination;
                    recSample.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;

                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        recValue = new TrainingRecordSampleValue(rRecSample.Grade);
                        recSample.Values.Add(recValue);
                    }
                    recOut.Samples.Add(recSample);
                }

                if (bHasSpeed)
                {
                    TrainingRecordSample recSample = new TrainingRecordSample();
                    recSample.RecordAtribute = RecordAtributeType.Speed;
                    recSample.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;

                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        // Divides by 3.6, the reverse of the scaling applied in LoadRecord.
                        recValue = new TrainingRecordSampleValue(rRecSample.Speed / 3.6);
                        recSample.Values.Add(recValue);
                    }
                    recOut.Samples.Add(recSample);
                }

                if (bHasDistance)
                {
                    // Keeps the total calculated earlier, because the loop below overwrites
                    // nDistance, and therefore the object's Distance property, with each sample's
                    // distance.
                    double fSplit = this.nDistance;
                    TrainingRecordSample recSample = new TrainingRecordSample();
                    recSample.RecordAtribute = RecordAtributeType.Dest;
                    recSample.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;

                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        recValue = new TrainingRecordSampleValue(rRecSample.Distance);
                        nDistance = rRecSample.Distance;
                        recSample.Values.Add(recValue);
                    }
                    // nemam total distanci nastavim ji uvnitr foreachu
                    if (fSplit > 0)
                        recOut.RecordDistance = fSplit;
                    else
                        recOut.RecordDistance = nDistance;

                    recOut.Samples.Add(recSample);
                }

                if (this.bHasTorq)
                {
                    TrainingRecordSample recSample = new TrainingRecordSample();
                    recSample.RecordAtribute = RecordAtributeType.Torq;
                    recSample.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;

                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        recValue = new TrainingRecordSampleValue(rRecSample.Torq);
                        recSample.Values.Add(recValue);
                    }
                    recOut.Samples.Add(recSample);
                }

                // Position becomes two parallel columns, latitude then longitude, with equal
                // length.
                if (bHasGPS)
                {
                    TrainingRecordSample recSampleLat = new TrainingRecordSample();
                    TrainingRecordSample recSampleLon = new TrainingRecordSample();
                    recSampleLat.RecordAtribute = RecordAtributeType.Latidude;
                    recSampleLat.SamplingInterval = nSamplingIntMillisec;
                    recSampleLon.RecordAtribute = RecordAtributeType.Longitude;
                    recSampleLon.SamplingInterval = nSamplingIntMillisec;
                    TrainingRecordSampleValue recValue = null;

                    foreach (DataImportRecordSample rRecSample in this.lstSamples)
                    {
                        recValue = new TrainingRecordSampleValue(rRecSample.GPS.Latitude);
                        recSampleLat.Values.Add(recValue);

                        recValue = new TrainingRecordSampleValue(rRecSample.GPS.Longitude);
                        recSampleLon.Values.Add(recValue);
                    }

                    recOut.Samples.Add(recSampleLat);
                    recOut.Samples.Add(recSampleLon);
                }

                if (saveIt == true)
                    recOut.Save(TrainingRecord.TrainingRecordStoreType.Root);

                // Reset on success so an earlier failure does not stay reported.
                this.bImportErrorOccured = false;

                return recOut;
            }
            catch
            {
                this.bImportErrorOccured = true;
                return null;
            }
        }

        /// <summary>
        /// Prepares and regularises the samples to one-second spacing. It first makes sure flags
        /// and distances are calculated, then walks the list. Gaps of more than 1 and up to 300
        /// seconds are filled with interpolated samples, and every sample is then renumbered to the
        /// first sample's time plus its index in seconds. Returns 0 on success or on an empty list,
        /// and -1 when there is neither a sampling interval nor a time flag.
        /// </summary>
        public int MakeIntervalCorrection(bool bIsRouteImport)
        {
            if (AreFlagsSet == false)
                SetFlags(bIsRouteImport);

            if (IsDistAndAltCalculated == false)
                CalculateDistanceAndAscending();

            if (this.Samples.Count == 0)
                return 0;
            if ((this.SamplingInterval == 0) && (this.HasTime == false))
                return -1;

            // Both holders copy the first sample field by field, so later in-place changes to list
            // entries do not alter them.
            DataImportRecordSample rPreviousSample = new DataImportRecordSample();
            rPreviousSample.AirPressure = this.Samples[0].AirPressure;
            rPreviousSample.Altitude = this.Samples[0].Altitude;
            rPreviousSample.Cadence = this.Samples[0].Cadence;
            rPreviousSample.Distance = this.Samples[0].Distance;
            rPreviousSample.GPS.SetPosition(this.Samples[0].GPS.Longitude, this.Samples[0].GPS.Latitude);
            rPreviousSample.Grade = this.Samples[0].Grade;
            rPreviousSample.HRM = this.Samples[0].HRM;
            rPreviousSample.PedallingIndex = this.Samples[0].PedallingIndex;
            rPreviousSample.PowerBalance = this.Samples[0].PowerBalance;
            rPreviousSample.Speed = this.Samples[0].Speed;
            rPreviousSample.Temperature = this.Samples[0].Temperature;
            rPreviousSample.Time = this.Samples[0].Time;
            rPreviousSample.Torq = this.Samples[0].Torq;
            rPreviousSample.Watts = this.Samples[0].Watts;

            DataImportRecordSample rStartSample = new DataImportRecordSample();
            rStartSample.AirPressure = this.Samples[0].AirPressure;
            rStartSample.Altitude = this.Samples[0].Altitude;
            rStartSample.Cadence = this.Samples[0].Cadence;
            rStartSample.Distance = this.Samples[0].Distance;
            rStartSample.GPS.SetPosition(this.Samples[0].GPS.Longitude, this.Samples[0].GPS.Latitude);
            rStartSample.Grade = this.Samples[0].Grade;
            rStartSample.HRM = this.Samples[0].HRM;
            rStartSample.PedallingIndex = this.Samples[0].PedallingIndex;
            rStartSample.PowerBalance = this.Samples[0].PowerBalance;
            rStartSample.Speed = this.Samples[0].Speed;
            rStartSample.Temperature = this.Samples[0].Temperature;
            rStartSample.Time = this.Samples[0].Time;
            rStartSample.Torq = this.Samples[0].Torq;
            rStartSample.Watts = this.Samples[0].Watts;

            DateTime dtTime = new DateTime(0);

            // The list grows during the loop, and inserts advance nPos, so the bound is re-read
            // each pass and the index always points at the original sample being handled.
            for (var nPos = 0; nPos < this.Samples.Count; nPos++)
            {
                DataImportRecordSample rRecTemp = this.Samples[nPos];

                // Measured against the previous sample's original time, because rPreviousSample is
                // updated before rRecTemp.Time is overwritten at the end of the pass.
                TimeSpan timeDiff = rRecTemp.Time - rPreviousSample.Time;

                // A gap of more than 300 s is not filled; the sample is simply renumbered to
                // follow its predecessor, so the long pause collapses to one second.
                if (timeDiff.TotalSeconds > 300)
                {
                    dtTime = rStartSample.Time.AddSeconds(nPos);
                }
                else if (timeDiff.TotalSeconds > 1 && timeDiff.TotalSeconds <= 300)
                {
                    // Altitude, distance and position are interpolated linearly across the gap.
                    // All other attributes are copied from the later sample. For example, a 4 s
                    // gap with altitude going from 100 to 108 inserts three samples at 102, 104
                    // and 106.
                    double fDist = rRecTemp.Distance - rPreviousSample.Distance;
                    double fAlt = rRecTemp.Altitude - rPreviousSample.Altitude;
                    double fLat = rRecTemp.GPS.Latitude - rPreviousSample.GPS.Latitude;
                    double fLon = rRecTemp.GPS.Longitude - rPreviousSample.GPS.Longitude;

                    for (int x = 0; x < timeDiff.TotalSeconds - 1; x++)
                    {
                        DataImportRecordSample rNewRec = new DataImportRecordSample();
                        rNewRec.AirPressure = rRecTemp.AirPressure;
                        rNewRec.Altitude = rPreviousSample.Altitude + ((x + 1) * (fAlt / timeDiff.TotalSeconds));
                        rNewRec.Cadence = rRecTemp.Cadence;
                        rNewRec.Distance = rPreviousSample.Distance + ((x + 1) * (fDist / timeDiff.TotalSeconds));

                        rNewRec.GPS.SetPosition(rPreviousSample.GPS.Longitude + ((x + 1) * (fLon / timeDiff.TotalSeconds)), (rPreviousSample.GPS.Latitude + ((x + 1) * (fLat / timeDiff.TotalSeconds))));
                        rNewRec.Grade = rRecTemp.Grade;
                        rNewRec.HRM = rRecTemp.HRM;
                        rNewRec.PedallingIndex = rRecTemp.PedallingIndex;
                        rNewRec.PowerBalance = rRecTemp.PowerBalance;
                        rNewRec.Speed = rRecTemp.Speed;
                        rNewRec.Temperature = rRecTemp.Temperature;
                        // dtTime still holds the renumbered time of the previous sample, so
                        // inserted sample x gets that time plus x+1 seconds, which equals the
                        // start time plus its list index.
                        rNewRec.Time = dtTime.AddSeconds(x + 1);
                        rNewRec.Torq = rRecTemp.Torq;
                        rNewRec.Watts = rRecTemp.Watts;

                        // Each insert lands just before rRecTemp and moves nPos on, so rRecTemp
                        // stays at nPos after the inner loop finishes.
                        this.Samples.Insert(nPos++, rNewRec);
                    }

                    // The inner loop has already moved nPos past the inserted samples. nPos is
                    // rRecTemp's new index, so rRecTemp's time is one second after the last
                    // inserted sample.
                    dtTime = rStartSample.Time.AddSeconds(nPos);
                }
                else
                {// already counted time is ok
                    dtTime = rStartSample.Time.AddSeconds(nPos);
                }

                // Copies the original values, including the time, before this sample's time is
                // renumbered below.
                rPreviousSample.AirPressure = rRecTemp.AirPressure;
                rPreviousSample.Altitude = rRecTemp.Altitude;
                rPreviousSample.Cadence = rRecTemp.Cadence;
                rPreviousSample.Distance = rRecTemp.Distance;
                rPreviousSample.GPS.SetPosition(rRecTemp.GPS.Longitude, rRecTemp.GPS.Latitude);
                rPreviousSample.Grade = rRecTemp.Grade;
                rPreviousSample.HRM = rRecTemp.HRM;
                rPreviousSample.PedallingIndex = rRecTemp.PedallingIndex;
                rPreviousSample.PowerBalance = rRecTemp.PowerBalance;
                rPreviousSample.Speed = rRecTemp.Speed;
                rPreviousSample.Temperature = rRecTemp.Temperature;
                rPreviousSample.Time = rRecTemp.Time;
                rPreviousSample.Torq = rRecTemp.Torq;
                rPreviousSample.Watts = rRecTemp.Watts;

                rRecTemp.Time = dtTime;
            }

            // After the pass every sample is one second from its neighbour, so the interval is
            // fixed at 1.
            this.SamplingInterval = 1;

            return 0;
        }

        /// <summary>
        /// Maps a device brand to its display label; brands not listed get an empty string.
        /// </summary>
        private string RetBrandName(DeviceBrands id)
        {
            switch (id)
            {
                case DeviceBrands.talrodor:
                    return "TalroDor";
                case DeviceBrands.cyclus2:
                    return "Cyclus 2";
                case DeviceBrands.daltania:
                    return "DALTANIA Electronic";
                case DeviceBrands.garmin:
                    return "Garmin";
                case DeviceBrands.elnerio:
                    return "ELNERIO";
                case DeviceBrands.other_ant:
                    return "Other ANT+";
                case DeviceBrands.other_file:
                    return "Other file";
                case DeviceBrands.polar:
                    return "Polar";
                case DeviceBrands.suunto:
                    return "Suunto";
                case DeviceBrands.trainingpeaks:
                    return "TrainingPeaks";
                case DeviceBrands.file_gpx:
                    return "GPX";
                case DeviceBrands.file_kml:
                    return "KML";
                case DeviceBrands.sonylog:
                    return "Sony Action Cam";
                case DeviceBrands.suuntoxml:
                    return "Suunto XML";
                default:
                    return "";
            };
        }

        /// <summary>
        /// Finds the position at a given distance along the samples by linear interpolation between
        /// the two samples around it. Distances at or before the first sample, or at or after the
        /// last one, clamp to that sample's position, and an empty list gives 0, 0.
        /// </summary>
        public void GetLatLonFromDest(double dist, out double lat, out double lon)
        {
            if (lstSamples.Count == 0)
            {
                lon = 0;
                lat = 0;
                return;
            }
            if (dist <= lstSamples[0].Distance)
            {
                lat = lstSamples[0].GPS.Latitude;
                lon = lstSamples[0].GPS.Longitude;

                return;
            }
            if (dist >= lstSamples[lstSamples.Count - 1].Distance)
            {
                lat = lstSamples[lstSamples.Count - 1].GPS.Latitude;
                lon = lstSamples[lstSamples.Count - 1].GPS.Longitude;

                return;
            }

            // Stops at the first pos whose next sample lies beyond dist. Because dist is below the
            // last sample's distance, that happens by pos = Count - 2 at the latest. Every earlier
            // pos was passed over, so the sample at pos is at or below dist and the divisor below
            // is positive.
            int pos = 0;
            for (pos = 0; pos < lstSamples.Count; pos++)
            {
                if (lstSamples[pos + 1].Distance > dist)
                    break;
            }

            // Fraction of the way from sample pos to the next one. For example, samples at 100
            // with latitude 50.0 and at 200 with latitude 50.1 give a fraction of 0.5 for dist
            // 150, and latitude 50.05.
            double koef = (dist - lstSamples[pos].Distance) / (lstSamples[pos + 1].Distance - lstSamples[pos].Distance);

            lat = lstSamples[pos].GPS.Latitude + ((lstSamples[pos + 1].GPS.Latitude - lstSamples[pos].GPS.Latitude) * koef);
            lon = lstSamples[pos].GPS.Longitude + ((lstSamples[pos + 1].GPS.Longitude - lstSamples[pos].GPS.Longitude) * koef);
        }
    }
}
