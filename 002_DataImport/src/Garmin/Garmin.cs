/*
 * Reads activity files chosen by path and hands each session to the base importer's AddRecord as a
 * DataImportRecord with splits and samples. PreviewRecords walks FilePath and picks a loader from
 * the file extension. TCX files are parsed here through TcxParser, turning each Activity or Course
 * phase into one record. HST files go to HSTFile.Decode. The nRecordID counter is reset at the
 * start of each preview and advanced by both loaders, so record IDs run in sequence across all
 * files in one call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using DataImport;using Data;
using System.Windows.Forms;

namespace DataImport.Garmin
{
    public class Garmin : ImportDataObject
    {       
        #region ConstFields
        /// <summary>
        /// Next ID to give a record. PreviewRecords resets it to 0, each record takes the current
        /// value and bumps it, and LoadHSTFile passes it by ref so HSTFile.Decode continues the
        /// same sequence.
        /// </summary>
        int nRecordID = 0; //indentyfikator zdarzenia
        #endregion

        //kostruktor
        public Garmin() : base()
        {
            //ustawienie świadomości połączenia
            CanConnectViaUSB = false;
            CanConnectViaIrDA = false;
            // File is the only transport flagged as available. Together with comm_interface being
            // set to File below, this is what lets PreviewRecords walk FilePath.
            CanConnectViaFile = true;
            CanConnectViaCOM = false;
            CanConnectViaANT = false;
            CanConnectViaBlueTooth = false;
            CanConnectViaTCPIP = false;
            CanConnectViaRegDevice = false;

            COMPort = "COM1";

            //opis pliku
            DescrFile = GarminResources.DescrFile;
            DescrANT = GarminResources.DescrANT;
            FileFilter = GarminResources.FileFilter;

            this.devicetype = enumDeviceType.Garmin;
            this.comm_interface = enumCommInterface.File;
        }

        #region ImportDataObject overrids
      
        public override int Save()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override int DeleteRecords()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override int LoadRecords()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns 0 on success, -1 if a TCX load fails or anything throws, -3 if an HST load
        /// fails, and -99 for an unrecognised extension. It stops at the first failing file, so
        /// records from earlier files have already been passed to AddRecord.
        /// </summary>
        public override int PreviewRecords(bool bIsRouteImport)
        {
            try
            {
                // Restarting at 0 makes every preview number its records from 0, whether they come
                // from TCX or HST files.
                nRecordID = 0;
                if (comm_interface == enumCommInterface.File)
                    foreach (string strPath in FilePath)
                    {
                        // The test is a case-insensitive substring match, not an extension check.
                        // TCX is tested first, so a path such as "ride.tcx.hst" is loaded as TCX.
                        if( strPath.ToUpper().IndexOf(".TCX") >= 0 )
                        {
                            if( LoadTCXFile(strPath, bIsRouteImport) == false )
                                return -1;
                            continue;
                        }
                        // FIT paths are skipped without adding any record and without an error
                        // code.
                        if (strPath.ToUpper().IndexOf(".FIT") >= 0)
                            continue;

                        if (strPath.ToUpper().IndexOf(".HST") >= 0)
                        {
                            if (LoadHSTFile(strPath, bIsRouteImport) == false)
                                return -3;
                            continue;
                        }
                        // Any other path ends the whole loop at once, even if earlier files
                        // loaded.
                        return -99;
                    }
            }
            catch (Exception ex)
            {
                // LoadTCXFile calls XmlDocument.Load outside its own try. A missing file or
                // malformed XML therefore throws up to here and gives -1, the same code as a parse
                // failure.
                Program.ProgramError(ex);
                return -1;
            }

            return 0;
        }
        #endregion

        #region typ pliku TCX
        bool LoadTCXFile(string szFile, bool bIsRouteImport)
        {
            XmlDocument objXmlDoc = new XmlDocument();
            // With no resolver, the document does not fetch external DTDs or entities it
            // references.
            objXmlDoc.XmlResolver = null;

            objXmlDoc.Load(szFile);

            try
            {
                TcxParser objParser = new TcxParser();
                // A null phase list is treated as a parse error: the exception is thrown and then
                // caught below, so the method returns false.
                List<TcxFaze> lista_faz = objParser.MakeParsing(objXmlDoc);
                if (lista_faz == null)
                    throw new Exception(GarminResources.ErrorDuringParsing);

                foreach (TcxFaze mFaza in lista_faz)
                {
                    if (mFaza.Typfaze == TcxFaze.TypFaze.Activity)
                    {
                        Activity act = (Activity)mFaza;
                        Activity temp_faza = (Activity)lista_faz[0];
                        DataImportRecord rec = new DataImportRecord();
                        int calories = 0;
                        double act_time = 0;

                        rec.StartTime = act.StartTime;
                        rec.Note = act.Author;
                        // Duration is stored as a DateTime whose ticks equal the activity length,
                        // counted from year 1. For example, a length of 1h30m gives 0001-01-01
                        // 01:30:00.
                        rec.TotalTime = new DateTime(act.Lenght.Ticks);
                        rec.Distance = 0;

                        // The match is exact and case-sensitive: only "Running" and "Biking" get
                        // their own IDs, and every other sport string gets 1.
                        switch (act.GetSport())
                        {
                            case "Running":
                                rec.SportID = 30; //bieg
                                break;
                            case "Biking":
                                rec.SportID = 19; //rower
                                break;
                            default:
                                rec.SportID = 1; //inne
                                break;
                        }

                        //przedzialy czasowe
                        foreach (ActivityLap lap in act.laps)
                        {
                            // Each lap becomes one split. Only start time, heart rates, cadence,
                            // distance and notes come from the lap; the other fields are zeroed.
                            SplitPosition split = new SplitPosition();
                            split.dtSplitTime = lap.StartTime;
                            split.fSpeed = 0;
                            split.nActualHRM = 0;
                            split.nAltitude = 0;
                            split.nAvgHRM = lap.AvgHeartRateBpm;
                            split.nCadence = lap.AvgCadence;
                            split.nMaxHRM = lap.MaxHeartRateBpm;
                            split.nMinHRM = 0;
                            split.nPower = 0;
                            split.nSplitDistance = lap.DistanceMeters;
                            split.nTemperature = 0;
                            split.strSplitName = lap.Notes;

                            // Record distance is the sum of lap distances. For example, laps of
                            // 5000 m and 3200 m give 8200.
                            rec.Distance += lap.DistanceMeters;
                            rec.Splits.Add(split);
                            act_time += lap.TotalTimeSeconds;

                            calories += lap.Calories;

                            // Track points from every track of every lap are flattened, in file
                            // order, into one sample list for the record.
                            foreach (TcxTrack track in lap.track)
                            {
                                foreach (TrackPoint track_point in track.tracks)
                                {
                                    DataImportRecordSample sample = new DataImportRecordSample();

                                    sample.AirPressure = 0;
                                    sample.Altitude = track_point.AltitudeMeters;
                                    sample.Cadence = track_point.Cadence;
                                    sample.Distance = track_point.DistanceMeters;
                                    sample.HRM = track_point.HeartRateBpm;

                                    // SetPosition takes longitude first, then latitude. HSTFile
                                    // uses the same order.
                                    sample.GPS.SetPosition(track_point.GetPosition().LongitudeDegress, track_point.GetPosition().LatitudeDegress);
                                    sample.Watts = Convert.ToInt32(track_point.Watts);
                                    sample.Time = track_point.Time;
                                    sample.Speed = track_point.Speed;

                                    rec.Samples.Add(sample);
                                }
                            }
                        }

                        // Post-increment: the record gets the current value, and the shared
                        // counter moves on.
                        rec.RecordID = nRecordID++;

                        rec.Calories = calories;

                        // DeviceName repeats Note, which holds the activity Author.
                        rec.DeviceName = rec.Note;
                        rec.DeviceTypeId = DeviceBrands.garmin;

                        this.AddRecord(rec, bIsRouteImport);
                    }//if (mFaza.Typfaze == TcxFaze.TypFaze.Activity)

                    // For a course, SportID is not set, and duration comes from the sample times
                    // rather than from lap lengths.
                    if (mFaza.Typfaze == TcxFaze.TypFaze.Course)
                    {

                        Course act = (Course)mFaza;

                        DataImportRecord recr = new DataImportRecord();
                        int calories = 0;
                        double act_time = 0;

                        recr.StartTime = act.StartTime;

                        // The course's own StartTime is the default. When a first track exists,
                        // that track's StartTime replaces it.
                        if (act.tracks.Count > 0 && act.tracks[0] != null)
                            if (act != null)
                                recr.StartTime = act.tracks[0].StartTime;

                        recr.Note = act.Author;
                        foreach (CourseLap lap in act.laps)
                        {
                            SplitPosition split = new SplitPosition();
                            split.dtSplitTime = lap.StartTime;
                            split.fSpeed = 0;
                            split.nActualHRM = 0;
                            // Course laps also supply a begin altitude, converted to int for the
                            // split.
                            split.nAltitude = Convert.ToInt32(lap.BeginAltitudeMeters);
                            split.nAvgHRM = lap.AvgHeartRateBpm;
                            split.nCadence = lap.AvgCadence;
                            split.nMaxHRM = lap.MaxHeartRateBpm;
                            split.nMinHRM = 0;
                            split.nPower = 0;
                            split.nSplitDistance = lap.DistanceMeters;
                            split.nTemperature = 0;
                            split.strSplitName = lap.Notes;

                            recr.Splits.Add(split);

                            calories += lap.Calories;
                            act_time += lap.TotalTimeSeconds;
                        }

                        DateTime st = new DateTime();
                        DateTime end = new DateTime();
                        bool next = true;

                        // Both bounds start at the same moment. With no track points the span is
                        // therefore zero, and TotalTime becomes 0001-01-01 00:00.
                        st = DateTime.Now;
                        end = DateTime.Now;

                        foreach (TcxTrack track in act.tracks)
                        {
                            foreach (TrackPoint track_point in track.tracks)
                            {
                                DataImportRecordSample sample = new DataImportRecordSample();

                                sample.AirPressure = 0;
                                sample.Altitude = track_point.AltitudeMeters;
                                sample.Cadence = track_point.Cadence;
                                sample.Distance = track_point.DistanceMeters;
                                sample.HRM = track_point.HeartRateBpm;

                                sample.GPS.SetPosition(track_point.GetPosition().LongitudeDegress, track_point.GetPosition().LatitudeDegress);
                                sample.Watts = Convert.ToInt32(track_point.Watts);
                                sample.Time = track_point.Time;
                                sample.Speed = track_point.Speed;

                                recr.Samples.Add(sample);

                                // The first sample sets st and every sample overwrites end, so the
                                // duration is the last point's time minus the first. For example,
                                // 10:00:00 to 11:15:30 gives 01:15:30. If the times run backwards,
                                // the negative ticks make the DateTime constructor throw, and the
                                // catch below returns false.
                                if (next == true)
                                {
                                    st = sample.Time;
                                    next = false;
                                }

                                end = sample.Time;
                            }
                        }
                        TimeSpan rrr = end.Subtract(st);
                        recr.TotalTime = new DateTime(rrr.Ticks);

                        recr.Calories = calories;

                        recr.RecordID = nRecordID++;

                        recr.DeviceName = recr.Note;
                        recr.DeviceTypeId = DeviceBrands.garmin;

                        this.AddRecord(recr, bIsRouteImport);
                    }
                }
            }
            catch
            {
                // Any exception during parsing or conversion becomes false, and PreviewRecords
                // returns -1. Records already passed to AddRecord for earlier phases are not taken
                // back here.
                return false;
            }

            return true;
        }
        #endregion

        #region typ pliku HST
        /// <summary>
        /// Delegates decoding to HSTFile, sharing the ID counter by ref. A null result means the
        /// file failed and maps to -3 in PreviewRecords.
        /// </summary>
        bool LoadHSTFile(string szFile, bool bIsRouteImport)
        {
            List<DataImportRecord> lstDataRecords = new List<DataImportRecord>();

            HSTFile objHSTFile = new HSTFile();

            lstDataRecords = objHSTFile.Decode(szFile,ref nRecordID);

            if( lstDataRecords == null )
                return false;

            foreach (DataImportRecord objData in lstDataRecords)
            {
                // Decode fills Note with a fixed resource text, so that text becomes the device
                // name.
                objData.DeviceName = objData.Note;
                objData.DeviceTypeId = DeviceBrands.garmin;

                this.AddRecord(objData, bIsRouteImport);
            }

            return true;
        } 
        #endregion
    }
}
