/*
 * Saves a training record to two file layouts that carry the same fields in the same order, and
 * reads it back from either one. SaveToFile loads a DataImportRecord from the TrainingRecord and
 * hands it to WriteCsv or WriteBin. PreviewRecords picks ReadBin or ReadCsv by extension, and both
 * readers build the record through NewRecord and AddSample, so the two layouts give the same
 * record. Sample times are stored as seconds from the start: Seconds turns a sample's DateTime,
 * counted from tick zero, into seconds, and AddSample turns them back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Data;
using Data.Record;

namespace DataImport.TalroDor
{
    /// <summary>
    /// Records of the TalroDor trainer program (the PowerAgent exchange), read and written as a
    /// .csv text file (nFormat 0) or a .bin file (nFormat 1). Both hold one record of one user:
    /// a header (user, start, sport, device, sampling interval, distance, ascent, calories) and
    /// one row a sample (seconds from the start, heart rate, cadence, speed km/h, power,
    /// altitude, distance, latitude, longitude, temperature).
    /// </summary>
    public class TalroDor : ImportDataObject
    {
        /// <summary>
        /// ReadBin checks the magic and then FormatVersion. ReadCsv checks only that the first line
        /// starts with the magic word and the separator.
        /// </summary>
        private const string CsvMagic = "TalroDor";
        private const string BinMagic = "TDRB";
        private const int FormatVersion = 1;
        private const char Separator = ';';
        /// <summary>
        /// The invariant culture keeps '.' as the decimal mark, so numbers never contain the ';'
        /// separator and a file reads the same under any regional settings.
        /// </summary>
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;


        public TalroDor()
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

            DescrFile = "TalroDor records";
            FileFilter = "TalroDor records (*.csv;*.bin)|*.csv;*.bin";

            devicetype = enumDeviceType.GeneralFile;
            comm_interface = enumCommInterface.File;
        }

        /// <summary>
        /// Reads every file of FilePath; UserName becomes the user the (last) file names.
        /// Returns 0, -1 when the interface is not File, -2 for a file that is not a TalroDor
        /// record.
        /// </summary>
        public override int PreviewRecords(bool bIsRouteImport)
        {
            return PreviewFileRecords(bIsRouteImport, file =>
            {
                // ToUpper makes the test ignore case: 'ride.Bin' goes to ReadBin, and any other
                // name, .csv or not, goes to ReadCsv.
                DataImportRecord rec = file.ToUpper().EndsWith(".BIN") ? ReadBin(file) : ReadCsv(file);
                if (rec != null)
                    rec.DeviceTypeId = DeviceBrands.talrodor;
                return rec;
            });
        }

        /// <summary>
        /// Writes the record to szFileName as CSV (nFormat 0) or BIN (nFormat 1). Returns 0, or
        /// -1 for another format.
        /// </summary>
        public override int SaveToFile(String szFileName, TrainingRecord record, int nFormat)
        {
            DataImportRecord rec = new DataImportRecord();
            // A record without samples still fills the header fields before LoadRecord gives up.
            rec.LoadRecord(record);

            // The user name comes from the TrainingRecord, not from the loaded record. An unknown
            // format returns -1 without writing a file, after the record has already been loaded.
            if (nFormat == 0)
                WriteCsv(szFileName, record.UserNick, rec);
            else if (nFormat == 1)
                WriteBin(szFileName, record.UserNick, rec);
            else
                return -1;
            return 0;
        }

        private static double Seconds(DataImportRecordSample s)
        {
            // A sample 90.5 s into the record has a Time of 905,000,000 ticks, which gives 90.5.
            return s.Time.Ticks / (double)TimeSpan.TicksPerSecond;
        }

        private void WriteCsv(string path, string user, DataImportRecord rec)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(CsvMagic + Separator + FormatVersion);
            sb.AppendLine("User" + Separator + user);
            // Written without fractions of a second, so a start of 08:00:00.7 reads back as
            // 08:00:00; the BIN layout keeps all ticks.
            sb.AppendLine("Start" + Separator + rec.StartTime.ToString("yyyy-MM-ddTHH:mm:ss", Inv));
            sb.AppendLine("Sport" + Separator + rec.SportID.ToString(Inv));
            sb.AppendLine("Device" + Separator + rec.DeviceName);
            sb.AppendLine("Interval" + Separator + rec.SamplingInterval.ToString(Inv));
            // "R" writes each double so that it parses back to the same value.
            sb.AppendLine("Distance" + Separator + rec.Distance.ToString("R", Inv));
            sb.AppendLine("Ascent" + Separator + rec.Ascending.ToString("R", Inv));
            sb.AppendLine("Calories" + Separator + rec.Calories.ToString("R", Inv));
            // ReadCsv ends the header at the first line that starts with 'Time;', so no header key
            // may begin that way.
            sb.AppendLine("Time;HeartRate;Cadence;Speed;Power;Altitude;Distance;Latitude;Longitude;Temperature");
            foreach (DataImportRecordSample s in rec.Samples)
            {
                sb.AppendLine(string.Join(Separator.ToString(), new string[] {
                    Seconds(s).ToString("R", Inv), s.HRM.ToString(Inv), s.Cadence.ToString(Inv),
                    s.Speed.ToString("R", Inv), s.Watts.ToString(Inv), s.Altitude.ToString("R", Inv),
                    s.Distance.ToString("R", Inv), s.GPS.Latitude.ToString("R", Inv),
                    s.GPS.Longitude.ToString("R", Inv), s.Temperature.ToString(Inv) }));
            }
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }

        private DataImportRecord ReadCsv(string path)
        {
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            // Ten lines is the smallest record: the magic line, the eight header lines and the
            // column line, with no samples.
            if (lines.Length < 10 || !lines[0].StartsWith(CsvMagic + Separator))
                return null;

            Dictionary<string, string> head = new Dictionary<string, string>();
            int row = 1;
            // Each header line is split at its first ';'. The value keeps everything after it, so
            // a device name that contains ';' survives. A line with no ';', or one that starts
            // with it, is ignored, and a repeated key keeps its last value.
            for (; row < lines.Length && !lines[row].StartsWith("Time" + Separator); row++)
            {
                int pos = lines[row].IndexOf(Separator);
                if (pos > 0)
                    head[lines[row].Substring(0, pos)] = lines[row].Substring(pos + 1);
            }
            // No column line was found, so the file is not a record.
            if (row >= lines.Length)
                return null;

            // If any of the eight keys is missing, the lookup throws, and a value that does not
            // parse throws too; only a bad first line or a missing column line gives null.
            DataImportRecord rec = NewRecord(head["User"],
                DateTime.ParseExact(head["Start"], "yyyy-MM-ddTHH:mm:ss", Inv),
                int.Parse(head["Sport"], Inv), head["Device"], int.Parse(head["Interval"], Inv),
                double.Parse(head["Distance"], Inv), double.Parse(head["Ascent"], Inv),
                double.Parse(head["Calories"], Inv));

            for (row++; row < lines.Length; row++)
            {
                // Blank rows, such as one left after the last newline, are passed over.
                if (lines[row].Trim().Length == 0)
                    continue;
                string[] c = lines[row].Split(Separator);
                // One short row rejects the whole file, even after good rows; columns past the
                // tenth are ignored.
                if (c.Length < 10)
                    return null;
                AddSample(rec, double.Parse(c[0], Inv), int.Parse(c[1], Inv), int.Parse(c[2], Inv),
                    double.Parse(c[3], Inv), int.Parse(c[4], Inv), double.Parse(c[5], Inv),
                    double.Parse(c[6], Inv), double.Parse(c[7], Inv), double.Parse(c[8], Inv),
                    int.Parse(c[9], Inv));
            }
            return rec;
        }

        private void WriteBin(string path, string user, DataImportRecord rec)
        {
            // Strings are written with a length prefix in UTF-8 and numbers in BinaryWriter's
            // fixed little-endian sizes. ReadBin must read the same fields in the same order and
            // with the same types.
            using (BinaryWriter w = new BinaryWriter(File.Create(path), Encoding.UTF8))
            {
                // The four magic bytes are written without a length prefix, which matches
                // ReadBytes(4).
                w.Write(Encoding.ASCII.GetBytes(BinMagic));
                w.Write(FormatVersion);
                // BinaryWriter rejects a null string, so a null is written as an empty one.
                w.Write(user ?? "");
                w.Write(rec.StartTime.Ticks);
                w.Write(rec.SportID);
                w.Write(rec.DeviceName ?? "");
                w.Write(rec.SamplingInterval);
                w.Write(rec.Distance);
                w.Write(rec.Ascending);
                w.Write(rec.Calories);
                // The count comes before the rows so that ReadBin knows how many to read.
                w.Write(rec.Samples.Count);
                foreach (DataImportRecordSample s in rec.Samples)
                {
                    w.Write(Seconds(s));
                    w.Write(s.HRM);
                    w.Write(s.Cadence);
                    w.Write(s.Speed);
                    w.Write(s.Watts);
                    w.Write(s.Altitude);
                    w.Write(s.Distance);
                    w.Write(s.GPS.Latitude);
                    w.Write(s.GPS.Longitude);
                    w.Write(s.Temperature);
                }
            }
        }

        private DataImportRecord ReadBin(string path)
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(path), Encoding.UTF8))
            {
                // A file shorter than four bytes gives a shorter string and fails the check; the
                // version is read only after the magic matches.
                if (Encoding.ASCII.GetString(r.ReadBytes(4)) != BinMagic || r.ReadInt32() != FormatVersion)
                    return null;

                // C# evaluates arguments left to right, which is exactly the order WriteBin wrote
                // the fields. The start keeps every tick, but its DateTimeKind is not stored.
                DataImportRecord rec = NewRecord(r.ReadString(), new DateTime(r.ReadInt64()), r.ReadInt32(),
                    r.ReadString(), r.ReadInt32(), r.ReadDouble(), r.ReadDouble(), r.ReadDouble());
                // The count is taken from the file; a file that ends early throws an end-of-stream
                // exception instead of giving null.
                int count = r.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    AddSample(rec, r.ReadDouble(), r.ReadInt32(), r.ReadInt32(), r.ReadDouble(), r.ReadInt32(),
                        r.ReadDouble(), r.ReadDouble(), r.ReadDouble(), r.ReadDouble(), r.ReadInt32());
                }
                return rec;
            }
        }

        private DataImportRecord NewRecord(string user, DateTime start, int sport, string device, int interval,
            double distance, double ascent, double calories)
        {
            UserName = user;
            DataImportRecord rec = new DataImportRecord();
            rec.UserNick = user;
            rec.StartTime = start;
            rec.SportID = sport;
            rec.DeviceName = device;
            // The device name also serves as the note.
            rec.Note = device;
            rec.SamplingInterval = interval;
            rec.Distance = distance;
            rec.Ascending = ascent;
            rec.Calories = calories;
            return rec;
        }

        private static void AddSample(DataImportRecord rec, double seconds, int hr, int cadence, double speed,
            int power, double altitude, double distance, double lat, double lon, int temperature)
        {
            DataImportRecordSample s = new DataImportRecordSample();
            // Seconds are rounded back to ticks, the reverse of Seconds: 90.5 s gives 905,000,000
            // ticks.
            s.Time = new DateTime((long)Math.Round(seconds * TimeSpan.TicksPerSecond));
            s.HRM = hr;
            s.Cadence = cadence;
            s.Speed = speed;
            s.Watts = power;
            s.Altitude = altitude;
            s.Distance = distance;
            // Longitude is passed first and latitude second, the same order the Sony reader uses.
            s.GPS.SetPosition(lon, lat);
            s.Temperature = temperature;
            // Each added sample moves TotalTime on: with a 5 s interval and the last sample at
            // 3600 s, TotalTime ends at 3605 s counted from tick zero.
            rec.Samples.Add(s);
            // The duration runs to the last sample plus one interval, as LoadRecord counts it.
            rec.TotalTime = s.Time.AddSeconds(rec.SamplingInterval);
        }
    }
}
