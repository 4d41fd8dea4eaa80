/*
 * Reads the bytes of a FIT file into one import record. After checking the header and the file
 * checksum, it walks the message stream. For each of 16 local message types it keeps the last
 * definition seen, and uses it to read every data message that follows. Record messages become
 * samples, and session messages set the sport and calories. A timestamp, whether from a field or
 * from a compressed header, becomes the base for the next compressed one. Start, total time and
 * sampling interval come from the samples. A bad header or checksum, an undefined local type, or
 * no samples all give null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Data;
using Dynastream.Fit;

namespace DataImport.Fit
{
    /// <summary>
    /// FIT activity files (.fit) of any maker: the file checksum must hold; every record message
    /// becomes a sample (time, position, altitude, heart rate, cadence, distance, speed, power,
    /// temperature) and the session message gives the sport and the calories.
    /// </summary>
    public class OtherFITFile : ImportDataObject
    {
        /// <summary>
        /// These are the global message numbers the decoder acts on; other messages are read past
        /// and ignored.
        /// </summary>
        private const int MesgSession = 18;
        private const int MesgRecord = 20;
        // FIT times count seconds from 1989-12-31 00:00 UTC.
        private static readonly DateTime FitEpoch = new DateTime(1989, 12, 31, 0, 0, 0, DateTimeKind.Utc);


        private class FieldDef
        {
            public int Num;
            public int Size;
        }

        /// <summary>
        /// DevSize is the total byte length of the developer fields, which are skipped without
        /// being read.
        /// </summary>
        private class MesgDef
        {
            public int Global;
            public bool BigEndian;
            public List<FieldDef> Fields = new List<FieldDef>();
            public int DevSize;
        }

        public OtherFITFile()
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

            DescrFile = "FIT files";
            FileFilter = "FIT files (*.fit)|*.fit";

            devicetype = enumDeviceType.GeneralFile;
            comm_interface = enumCommInterface.File;
        }

        /// <summary>
        /// Returns 0, -1 when the interface is not File, -2 for a file that is not FIT or fails
        /// its checksum.
        /// </summary>
        public override int PreviewRecords(bool bIsRouteImport)
        {
            // Decode returns null for a file that is not FIT or fails its checksum.
            return PreviewFileRecords(bIsRouteImport, file => Decode(File.ReadAllBytes(file)));
        }

        private static long Read(byte[] data, int pos, int size, bool bigEndian)
        {
            long v = 0;
            for (int i = 0; i < size; i++)
            {
                // Bytes are taken most significant first, so for little-endian the walk starts at
                // the last byte: 34 12 read with size 2 gives 0x1234.
                int b = bigEndian ? data[pos + i] : data[pos + size - 1 - i];
                v = (v << 8) | (uint)b;
            }
            return v;
        }

        private DataImportRecord Decode(byte[] data)
        {
            // This is the minimum length for a 12-byte header plus the 2 checksum bytes.
            if (data.Length < 14)
                return null;
            int headerSize = data[0];
            // Byte 0 is the header length, and bytes 8 to 11 must spell ".FIT".
            if (headerSize < 12 || data[8] != '.' || data[9] != 'F' || data[10] != 'I' || data[11] != 'T')
                return null;
            // Bytes 4 to 7 hold the data length, little-endian. Messages run from the end of the
            // header to end, and the 2 checksum bytes follow.
            int dataSize = (int)Read(data, 4, 4, false);
            int end = headerSize + dataSize;
            // The checksum over header, data and the checksum itself comes to 0.
            if (end + 2 > data.Length || CRC.Calc16(data, end + 2) != 0)
                return null;

            DataImportRecord rec = new DataImportRecord();
            rec.DeviceTypeId = DeviceBrands.other_file;
            rec.Note = "FIT";
            rec.DeviceName = rec.Note;

            // A local type is 4 bits, so there are 16 slots; a new definition for a slot replaces
            // the old one.
            MesgDef[] defs = new MesgDef[16];
            long lastTimestamp = 0;
            int pos = headerSize;

            while (pos < end)
            {
                int header = data[pos++];
                int local;
                long timestamp = -1;

                if ((header & 0x80) != 0)
                {
                    // Compressed timestamp header: a 5 bit offset on the last full timestamp.
                    local = (header >> 5) & 0x03;
                    int offset = header & 0x1F;
                    // Example: last timestamp 30 (0x1E) and offset 2. 30 with its low 5 bits
                    // cleared is 0, and adding 2 gives 2. Since 2 is below 30, the 5-bit counter
                    // has wrapped, so 32 is added, giving 34.
                    timestamp = (lastTimestamp & ~0x1FL) + offset;
                    if (offset < (lastTimestamp & 0x1F))
                        timestamp += 0x20;
                    lastTimestamp = timestamp;
                }
                else if ((header & 0x40) != 0)
                {
                    local = header & 0x0F;
                    MesgDef def = new MesgDef();
                    // Byte pos is reserved. pos+1 is the architecture (1 means big-endian), pos+2
                    // and pos+3 the global number, and pos+4 the field count. Each field
                    // definition then takes 3 bytes: number, size and base type.
                    def.BigEndian = data[pos + 1] == 1;
                    def.Global = (int)Read(data, pos + 2, 2, def.BigEndian);
                    int count = data[pos + 4];
                    pos += 5;
                    for (int i = 0; i < count; i++, pos += 3)
                        def.Fields.Add(new FieldDef { Num = data[pos], Size = data[pos + 1] });
                    // Bit 0x20 marks developer fields; only their sizes are kept, summed into
                    // DevSize.
                    if ((header & 0x20) != 0)
                    {
                        int devCount = data[pos++];
                        for (int i = 0; i < devCount; i++, pos += 3)
                            def.DevSize += data[pos + 1];
                    }
                    defs[local] = def;
                    // A definition carries no field values, so nothing more is read for it.
                    continue;
                }
                else
                {
                    local = header & 0x0F;
                }

                MesgDef d = defs[local];
                // Data for a local type that was never defined cannot be sized, so the whole file
                // is rejected.
                if (d == null)
                    return null;

                Dictionary<int, long> values = new Dictionary<int, long>();
                foreach (FieldDef f in d.Fields)
                {
                    if (f.Size == 1 || f.Size == 2 || f.Size == 4)
                        values[f.Num] = Read(data, pos, f.Size, d.BigEndian) | ((long)f.Size << 40);
                    pos += f.Size;
                }
                pos += d.DevSize;

                long v;
                // Field 253 is the timestamp. A full timestamp also becomes the base for later
                // compressed headers.
                if (Value(values, 253, out v))
                {
                    timestamp = v;
                    lastTimestamp = v;
                }

                if (d.Global == MesgRecord)
                    AddSample(rec, values, timestamp);
                else if (d.Global == MesgSession)
                {
                    // Sport value 2 becomes road cycling and 1 outdoor running; other values leave
                    // SportID as it was.
                    if (Value(values, 5, out v))
                    {
                        if (v == 2) rec.SportID = (int)Sport.Roadcycling;
                        else if (v == 1) rec.SportID = (int)Sport.RunningOutdoor;
                    }
                    if (Value(values, 11, out v))
                        rec.Calories = v;
                }
            }

            if (rec.Samples.Count == 0)
                return null;

            rec.StartTime = rec.Samples[0].Time;
            // The span between the first and last samples is stored as a DateTime counted from
            // tick zero, so 1 h 20 min reads as the time of day 01:20:00.
            rec.TotalTime = new DateTime((rec.Samples[rec.Samples.Count - 1].Time - rec.StartTime).Ticks);
            if (rec.Samples.Count > 1)
                rec.SamplingInterval = Math.Max(1, (int)Math.Round((rec.Samples[1].Time - rec.Samples[0].Time).TotalSeconds));
            rec.CalculateDistanceAndAscending();
            return rec;
        }

        /// <summary>
        /// The field's value unless it holds the invalid value of its size (all bits set; for
        /// the signed position fields 0x7FFFFFFF).
        /// </summary>
        private static bool Value(Dictionary<int, long> values, int num, out long v)
        {
            v = 0;
            long raw;
            if (!values.TryGetValue(num, out raw))
                return false;
            int size = (int)(raw >> 40);
            // Masking to 32 bits drops the size bits and leaves the raw field.
            v = raw & 0xFFFFFFFFL;
            long invalid = size == 1 ? 0xFF : size == 2 ? 0xFFFF : 0xFFFFFFFFL;
            // All bits set is invalid for every size. Signed 32-bit fields such as positions use
            // 0x7FFFFFFF, and the signed temperature field 13 uses 0x7F.
            if (v == invalid || (size == 4 && v == 0x7FFFFFFF) || (size == 1 && v == 0x7F && num == 13))
                return false;
            return true;
        }

        private static void AddSample(DataImportRecord rec, Dictionary<int, long> values, long timestamp)
        {
            DataImportRecordSample s = new DataImportRecordSample();
            long v;
            double lat = 0, lon = 0;
            // Positions are in semicircles: 2^31 of them make 180 degrees.
            if (Value(values, 0, out v)) lat = (int)(uint)v * (180.0 / 2147483648.0);
            // The (int)(uint) cast restores the sign: raw 0xC0000000 is -2^30 semicircles, which
            // gives -90 degrees. Without a valid position, 0 and 0 are passed to SetPosition,
            // longitude first.
            if (Value(values, 1, out v)) lon = (int)(uint)v * (180.0 / 2147483648.0);
            s.GPS.SetPosition(lon, lat);
            // Enhanced altitude (78) wins over field 2. Both are in fifths of a metre, offset by
            // 500 m, so raw 2600 gives 20 m.
            if (Value(values, 78, out v)) s.Altitude = v / 5.0 - 500;
            else if (Value(values, 2, out v)) s.Altitude = v / 5.0 - 500;
            if (Value(values, 3, out v)) s.HRM = (int)v;
            if (Value(values, 4, out v)) s.Cadence = (int)v;
            // Raw distance is in hundredths of a metre, so 123456 becomes 1234.56 m.
            if (Value(values, 5, out v)) s.Distance = v / 100.0;
            // Enhanced speed (73) wins over field 6. Both are in mm/s and are turned into km/h, so
            // 5000 becomes 18.
            if (Value(values, 73, out v)) s.Speed = v / 1000.0 * 3.6;
            else if (Value(values, 6, out v)) s.Speed = v / 1000.0 * 3.6;
            if (Value(values, 7, out v)) s.Watts = (int)v;
            // Casting through byte to sbyte reads the value as signed, so 0xFB becomes -5 degrees.
            if (Value(values, 13, out v)) s.Temperature = (sbyte)(byte)v;
            // If no timestamp has been seen (-1), the sample keeps its default time. Otherwise the
            // FIT seconds are converted from UTC to local time.
            if (timestamp >= 0)
                s.Time = FitEpoch.AddSeconds(timestamp).ToLocalTime();
            rec.Samples.Add(s);
        }
    }
}
