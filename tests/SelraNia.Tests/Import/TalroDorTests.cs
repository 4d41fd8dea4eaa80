/*
 * Checks the TalroDor writer and reader used by the exchange folder. Ride builds a fixed
 * three-sample record, SaveToFile writes it in one of two formats, and a fresh reader's
 * PreviewRecords followed by SaveRecord must give the same record back. A file of another layout
 * is refused with -2. Ride and Values are internal so the exchange tests reuse them.
 */
using System;
using Data;
using Data.Record;
using DataImport;
using Xunit;

namespace SelraNia.Tests.Import
{
    public class TalroDorTests
    {
        /// <summary>
        /// Every sample holds three values 1000 ms apart, so the record read back lasts 3 s: 3 ×
        /// 1000 ms.
        /// </summary>
        internal static TrainingRecord Ride(string nick)
        {
            TrainingRecord rec = new TrainingRecord();
            rec.UserNick = nick;
            rec.RecordStart = new DateTime(2024, 5, 1, 10, 0, 0);
            rec.RecordSport = Sport.Roadcycling;
            rec.DeviceName = "Trainer";
            rec.RecordDistance = 20;
            Add(rec, RecordAtributeType.HeartRate, 120, 125, 130);
            Add(rec, RecordAtributeType.Power, 200, 210, 220);
            Add(rec, RecordAtributeType.Speed, 5, 5.5, 6);
            // Dest rises to 20, the same value as RecordDistance.
            Add(rec, RecordAtributeType.Dest, 0, 10, 20);
            return rec;
        }

        private static void Add(TrainingRecord rec, RecordAtributeType type, params double[] values)
        {
            TrainingRecordSample s = new TrainingRecordSample();
            s.RecordAtribute = type;
            // The interval is in milliseconds, as the 3 s length asserted below follows from it.
            s.SamplingInterval = 1000;
            foreach (double v in values)
                s.Values.Add(new TrainingRecordSampleValue(v));
            rec.Samples.Add(s);
        }

        // What PASync writes with SaveToFile comes back the same through PreviewRecords and
        // SaveRecord, in both of the program's formats.
        [Theory]
        [InlineData(0, "ride.csv")]
        [InlineData(1, "ride.bin")]
        public void WrittenRecordReadsBack(int format, string name)
        {
            using (TempDir dir = new TempDir())
            {
                string file = System.IO.Path.Combine(dir.Path, name);
                // SaveToFile returns 0 on success; formats 0 and 1 are the .csv and .bin cases.
                Assert.Equal(0, new DataImport.TalroDor.TalroDor().SaveToFile(file, Ride("anna"), format));

                DataImport.TalroDor.TalroDor reader = new DataImport.TalroDor.TalroDor();
                reader.FilePath = new string[] { file };
                // FilePath takes an array of files; PreviewRecords returns 0 when they parse and
                // fills Records and UserName.
                Assert.Equal(0, reader.PreviewRecords(false));
                Assert.Equal("anna", reader.UserName);

                TrainingRecord back = Assert.Single(reader.Records).SaveRecord("anna", false);
                Assert.NotNull(back);
                Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), back.RecordStart);
                Assert.Equal(Sport.Roadcycling, back.RecordSport);
                // Values that pass through a file are compared to six decimals, not exactly.
                Assert.Equal(20, back.RecordDistance, 6);
                Assert.Equal(3, back.RecordLengh.TotalSeconds, 6);
                Assert.Equal(new double[] { 120, 125, 130 }, Values(back, RecordAtributeType.HeartRate));
                Assert.Equal(new double[] { 200, 210, 220 }, Values(back, RecordAtributeType.Power));
                Assert.Equal(new double[] { 0, 10, 20 }, Values(back, RecordAtributeType.Dest));
                // Speed is checked only at its middle value and within a tolerance.
                double[] speed = Values(back, RecordAtributeType.Speed);
                Assert.Equal(5.5, speed[1], 5);
            }
        }

        [Fact]
        public void FileOfAnotherProgramIsRefused()
        {
            using (TempDir dir = new TempDir())
            {
                DataImport.TalroDor.TalroDor reader = new DataImport.TalroDor.TalroDor();
                // Write returns the full path of a semicolon-separated file in another layout.
                reader.FilePath = new string[] { dir.Write("other.csv", "a;b;c\n1;2;3\n") };
                // The refusal gives -2 and leaves no partly read record behind.
                Assert.Equal(-2, reader.PreviewRecords(false));
                Assert.Empty(reader.Records);
            }
        }

        internal static double[] Values(TrainingRecord rec, RecordAtributeType type)
        {
            // A missing sample fails here instead of with a NullReferenceException at s.Values.
            TrainingRecordSample s = rec.Samples.GetSampleByAtribute(type);
            Assert.NotNull(s);
            double[] r = new double[s.Values.Count];
            for (int i = 0; i < r.Length; i++)
                r[i] = s.Values[i].RecordValue;
            return r;
        }
    }
}
