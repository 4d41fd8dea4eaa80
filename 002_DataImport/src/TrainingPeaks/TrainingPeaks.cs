using System;
using System.Globalization;
using System.Xml;
using Data;

namespace DataImport.TrainingPeaks
{
    /// <summary>
    /// TrainingPeaks workout files (.pwx, XML): each workout element becomes one record, each of
    /// its sample elements one sample (timeoffset s, hr, spd m/s, pwr, cad, dist m, alt m, lat,
    /// lon, temp).
    /// </summary>
    public class TrainingPeaks : ImportDataObject
    {
        private int nRecordId;

        public TrainingPeaks()
        {
            CanConnectViaUSB = false;
            CanConnectViaIrDA = false;
            CanConnectViaFile = true;
            CanConnectViaCOM = false;
            CanConnectViaANT = false;
            CanConnectViaBlueTooth = false;
            CanConnectViaTCPIP = false;
            CanConnectViaRegDevice = false;

            COMPort = "COM1";

            DescrFile = "TrainingPeaks files";
            FileFilter = "TrainingPeaks files (*.pwx)|*.pwx";

            devicetype = enumDeviceType.GeneralFile;
            comm_interface = enumCommInterface.File;
        }

        /// <summary>
        /// Returns 0, -1 when the interface is not File, -2 for a file that is not PWX.
        /// </summary>
        public override int PreviewRecords(bool bIsRouteImport)
        {
            if (comm_interface != enumCommInterface.File)
                return -1;

            nRecordId = 0;
            foreach (string file in FilePath)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(file);
                    if (doc.DocumentElement.LocalName != "pwx")
                        return -2;

                    foreach (XmlNode workout in doc.DocumentElement.ChildNodes)
                    {
                        if (workout.LocalName == "workout")
                            AddRecord(ReadWorkout(workout), bIsRouteImport);
                    }
                }
                catch (Exception ex)
                {
                    Program.ProgramError(ex);
                    return -2;
                }
            }
            return 0;
        }

        private DataImportRecord ReadWorkout(XmlNode workout)
        {
            DataImportRecord rec = new DataImportRecord();
            rec.RecordID = nRecordId++;
            rec.DeviceTypeId = DeviceBrands.trainingpeaks;
            double lastOffset = 0;
            double dValue;

            foreach (XmlNode node in workout.ChildNodes)
            {
                switch (node.LocalName)
                {
                    case "sportType":
                        // Bike and Run as the TCX reader numbers them; anything else stays
                        // the default.
                        if (node.InnerText == "Bike")
                            rec.SportID = (int)Sport.Roadcycling;
                        else if (node.InnerText == "Run")
                            rec.SportID = (int)Sport.RunningOutdoor;
                        break;
                    case "title":
                        rec.Note = node.InnerText;
                        break;
                    case "device":
                        rec.DeviceName = node.InnerText.Trim();
                        break;
                    case "time":
                        rec.StartTime = XmlConvert.ToDateTime(node.InnerText, XmlDateTimeSerializationMode.Local);
                        break;
                    case "summarydata":
                        foreach (XmlNode sum in node.ChildNodes)
                        {
                            if (sum.LocalName == "work" && ParseDouble(sum.InnerText, out dValue))
                                rec.Calories = dValue / 4.184;   // kJ of work as kcal
                            if (sum.LocalName == "dist" && ParseDouble(sum.InnerText, out dValue))
                                rec.Distance = dValue;
                            if (sum.LocalName == "climbingelevation" && ParseDouble(sum.InnerText, out dValue))
                                rec.Ascending = dValue;
                        }
                        break;
                    case "sample":
                        DataImportRecordSample s = new DataImportRecordSample();
                        double lat = 0, lon = 0;
                        foreach (XmlNode v in node.ChildNodes)
                        {
                            if (!ParseDouble(v.InnerText, out dValue))
                                continue;
                            switch (v.LocalName)
                            {
                                case "timeoffset": lastOffset = dValue; break;
                                case "hr": s.HRM = (int)Math.Round(dValue); break;
                                case "spd": s.Speed = dValue * 3.6; break;
                                case "pwr": s.Watts = (int)Math.Round(dValue); break;
                                case "cad": s.Cadence = (int)Math.Round(dValue); break;
                                case "dist": s.Distance = dValue; break;
                                case "alt": s.Altitude = dValue; break;
                                case "lat": lat = dValue; break;
                                case "lon": lon = dValue; break;
                                case "temp": s.Temperature = (int)Math.Round(dValue); break;
                            }
                        }
                        s.GPS.SetPosition(lon, lat);
                        s.Time = rec.StartTime.AddSeconds(lastOffset);
                        rec.Samples.Add(s);
                        break;
                }
            }

            rec.TotalTime = new DateTime(TimeSpan.FromSeconds(lastOffset).Ticks);
            if (rec.Samples.Count > 1)
            {
                // PWX samples come at a fixed step; the first step gives the interval.
                rec.SamplingInterval = (int)Math.Round((rec.Samples[1].Time - rec.Samples[0].Time).TotalSeconds);
            }
            if (rec.Distance == 0 && rec.Samples.Count > 0)
                rec.CalculateDistanceAndAscending();
            if (string.IsNullOrEmpty(rec.DeviceName))
                rec.DeviceName = rec.Note;
            return rec;
        }
    }
}
