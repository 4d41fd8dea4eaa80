/*
 * Turns one NMEA text log into a single import record. PreviewRecords hands ReadLog to
 * PreviewFileRecords, and ReadLog walks the lines once. It keeps the time and height of the last
 * GGA sentence and the time of the last accepted RMC sentence, so a height joins its fix whichever
 * sentence of the pair comes first. Coordinate converts each position field, and the totals are
 * worked out after the last line.
 */
using System;
using System.Globalization;
using System.IO;
using Data;

namespace DataImport.SonyLOG
{
    /// <summary>
    /// GPS logs of the Sony action cameras (.log): NMEA 0183 sentences. Each valid $GPRMC fix
    /// becomes a sample (UTC time and date, position, speed in knots); the height comes from the
    /// $GPGGA fix of the same time.
    /// </summary>
    public class SonyLogFile : ImportDataObject
    {

        public SonyLogFile()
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

            DescrFile = "Sony GPS logs";
            FileFilter = "Sony GPS logs (*.log)|*.log";

            devicetype = enumDeviceType.GeneralFile;
            comm_interface = enumCommInterface.File;
        }

        /// <summary>
        /// Returns 0, -1 when the interface is not File, -2 for a file without a valid fix.
        /// </summary>
        public override int PreviewRecords(bool bIsRouteImport)
        {
            return PreviewFileRecords(bIsRouteImport, ReadLog);
        }

        private DataImportRecord ReadLog(string file)
        {
            DataImportRecord rec = new DataImportRecord();
            rec.DeviceTypeId = DeviceBrands.sonylog;
            rec.Note = "Sony Action Cam";
            rec.DeviceName = rec.Note;

            string ggaTime = null;
            string rmcTime = null;
            double ggaAltitude = 0;

            foreach (string raw in File.ReadAllLines(file))
            {
                // The checksum starts at '*' and sticks to the last field, so it is cut off before
                // splitting; a '*' at the very start of a line is left in place.
                string line = raw.Trim();
                int star = line.IndexOf('*');
                if (star > 0)
                    line = line.Substring(0, star);
                string[] f = line.Split(',');

                if (f[0] == "$GPGGA" && f.Length > 9)
                {
                    ggaTime = f[1];
                    if (!ParseDouble(f[9], out ggaAltitude))
                        ggaAltitude = 0;
                    // The height of a fix whose RMC sentence came first.
                    if (ggaTime == rmcTime && rec.Samples.Count > 0)
                        rec.Samples[rec.Samples.Count - 1].Altitude = ggaAltitude;
                }
                else if (f[0] == "$GPRMC" && f.Length > 9 && f[2] == "A")
                {
                    DateTime utc;
                    // The date field (ddmmyy) and the time field (hhmmss) are joined with the
                    // fraction of a second dropped, so time 123519.00 gives 123519; a line whose
                    // date or time does not parse is skipped.
                    if (!DateTime.TryParseExact(f[9] + f[1].Split('.')[0], "ddMMyyHHmmss", CultureInfo.InvariantCulture,
                        DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out utc))
                        continue;

                    DataImportRecordSample s = new DataImportRecordSample();
                    s.GPS.SetPosition(Coordinate(f[5], f[6]), Coordinate(f[3], f[4]));
                    double knots;
                    if (ParseDouble(f[7], out knots))
                        s.Speed = knots * 1.852;
                    // Takes the height of a GGA sentence with the same time text that came before
                    // this RMC sentence; otherwise a GGA that follows fills it in.
                    if (ggaTime == f[1])
                        s.Altitude = ggaAltitude;

                    DateTime local = utc.ToLocalTime();
                    if (rec.Samples.Count == 0)
                        rec.StartTime = local;
                    s.Time = local;
                    rec.Samples.Add(s);
                    // Set only after the sample is added, so a later GGA of the same time updates
                    // this sample.
                    rmcTime = f[1];
                }
            }

            if (rec.Samples.Count == 0)
                return null;

            // The span from the first sample to the last, kept as a DateTime counted from tick
            // zero: samples at 10:00:00 and 10:30:15 give 00:30:15.
            rec.TotalTime = new DateTime((rec.Samples[rec.Samples.Count - 1].Time - rec.StartTime).Ticks);
            if (rec.Samples.Count > 1)
                rec.SamplingInterval = Math.Max(1, (int)Math.Round((rec.Samples[1].Time - rec.Samples[0].Time).TotalSeconds));
            rec.CalculateDistanceAndAscending();
            return rec;
        }

        /// <summary>
        /// NMEA ddmm.mmmm / dddmm.mmmm with its hemisphere to signed degrees.
        /// </summary>
        private double Coordinate(string value, string hemisphere)
        {
            double v;
            if (!ParseDouble(value, out v))
                return 0;
            // For 4807.038 with N: degrees 48, minutes 7.038, result 48.1173; with S it is
            // -48.1173. An unreadable value gives 0.
            double degrees = Math.Floor(v / 100);
            double result = degrees + (v - degrees * 100) / 60.0;
            return (hemisphere == "S" || hemisphere == "W") ? -result : result;
        }
    }
}
