/*
 * Checks how each saved record file becomes one row of the records list. SaveRecord saves a real
 * record with a fixed rider and start time into a fresh data folder and returns its file, and each
 * test builds a RecordItem from that file and its store. The tests then read the row's parsed
 * fields and the text of its state column (index 2) and error column (index 4). A record's file
 * name carries its send error after the last underscore, and a file without the program's name
 * pattern gives no valid row.
 */
using System;
using System.IO;
using System.Reflection;
using Data.Record;
using SelraNia.UI.Settings.RecordsManager;
using Xunit;

namespace SelraNia.Tests.Start
{
    /// <summary>
    /// The rows of the main window's records: each record file the program keeps gives its
    /// rider, state and send error.
    /// </summary>
    public class RecordRowsTests
    {
        /// <summary>
        /// Saves a record of rider "anna" into the given store under a new test folder and returns
        /// its file, so each test starts from a file written by the program's own Save.
        /// </summary>
        static FileInfo SaveRecord(TrainingRecord.TrainingRecordStoreType store)
        {
            string data = TestData.NewDir("Records").FullName + Path.DirectorySeparatorChar;
            // Points the private static data path of Data.Utils at the test folder, ending in the
            // directory separator. This must come before GetRecordFolder and Save, because both
            // build their paths from it.
            typeof(global::Data.Utils).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, data);
            Directory.CreateDirectory(TrainingRecord.GetRecordFolder(store));
            TrainingRecord r = new TrainingRecord();
            r.UserNick = "anna";
            r.RecordStart = new DateTime(2026, 3, 1, 10, 0, 0);
            r.Save(store);
            return new FileInfo(r.FilePath);
        }

        [Fact]
        public void RecordToSendShowsRiderAndState()
        {
            RecordItem row = new RecordItem(SaveRecord(TrainingRecord.TrainingRecordStoreType.OutBox), TrainingRecord.TrainingRecordStoreType.OutBox);

            Assert.True(row.CorrectRecord);
            Assert.Equal("anna", row.RecordUserName);
            Assert.Equal(new DateTime(2026, 3, 1, 10, 0, 0), row.RecordDateTime);
            Assert.Equal("To send", row[2].Text);
            Assert.Equal("", row[4].Text);
        }

        [Fact]
        public void FailedRecordShowsItsSendError()
        {
            FileInfo file = SaveRecord(TrainingRecord.TrainingRecordStoreType.ErrorItems);
            // Keeps the file name up to and including its last underscore and puts the numeric
            // error reason after it. For a name ending in "_X.xml" the result ends in "_" + the
            // reason's number + ".xml", and RecordItem reads ErrorCode from that part.
            string name = file.Name.Substring(0, file.Name.LastIndexOf('_') + 1) + (int)RecordSendErrorReason.UserPasswordIncorrect + ".xml";
            file.MoveTo(Path.Combine(file.DirectoryName, name));

            RecordItem row = new RecordItem(file, TrainingRecord.TrainingRecordStoreType.ErrorItems);

            Assert.Equal(RecordSendErrorReason.UserPasswordIncorrect, row.ErrorCode);
            Assert.Equal("Not sent", row[2].Text);
            Assert.Equal("Wrong password", row[4].Text);
        }

        [Fact]
        public void FileNotNamedByTheProgramIsNoRow()
        {
            FileInfo file = SaveRecord(TrainingRecord.TrainingRecordStoreType.SentItems);
            // A plain name without the program's pattern, so RecordItem cannot parse it and marks
            // the row as not correct.
            file.MoveTo(Path.Combine(file.DirectoryName, "anna.xml"));

            Assert.False(new RecordItem(file, TrainingRecord.TrainingRecordStoreType.SentItems).CorrectRecord);
        }
    }
}
