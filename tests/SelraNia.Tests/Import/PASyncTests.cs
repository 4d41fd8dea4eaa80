/*
 * Tests the exchange folder synchronization on real files in a temporary folder. Each test builds
 * the user and record managers and a PowerAgentSynchronization over them. It then either drops a
 * file into the inbox and pumps the Windows Forms message loop until the exchange's timer takes
 * it, or changes a manager and checks the outbox at once. The program's private static data path
 * is pointed into the temp folder by reflection in the constructor and cleared in Dispose, so
 * saved users and records stay inside it. xUnit builds a new instance per test, so every test gets
 * its own folder, managers and exchange.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Data;
using Data.Record;
using Data.User;
using PASync;
using Xunit;

namespace SelraNia.Tests.Import
{
    /// <summary>
    /// The PowerAgent exchange folder as the program runs it: the inbox is read by the 2 s
    /// timer of the program's message loop, new local records go to the outbox at once.
    /// </summary>
    public class PASyncTests : IDisposable
    {
        /// <summary>
        /// Built by a field initializer, so it exists before the constructor body places every
        /// other path inside it; it is removed last in Dispose.
        /// </summary>
        private readonly TempDir dir = new TempDir();
        private readonly DirectoryInfo dirPA;
        private readonly UsersManager users = new UsersManager();
        private readonly UsersManager usersHidden = new UsersManager();
        /// <summary>
        /// Assigned only after the Records folder exists and dataPath has been redirected.
        /// </summary>
        private readonly TrainingRecordManager records;
        /// <summary>
        /// Stays null in tests that never build the exchange, which is why Dispose checks it.
        /// </summary>
        private PowerAgentSynchronization sync;

        public PASyncTests()
        {
            // The program's data folder (users, records) is moved into the temp folder.
            string data = Path.Combine(dir.Path, "data") + Path.DirectorySeparatorChar;
            // dataPath is static, so this redirect holds for everything in the process that reads
            // it until Dispose sets it back to null.
            typeof(Utils).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, data);
            Directory.CreateDirectory(Path.Combine(data, "Users"));
            Directory.CreateDirectory(Path.Combine(data, "Records"));
            records = new TrainingRecordManager(new DirectoryInfo(Path.Combine(data, "Records")));
            // Only the path is built; the tests never create this folder themselves.
            // File.WriteAllText does not create folders, so writing into Inbox right after the
            // exchange is built relies on the exchange's constructor making inbox and outbox.
            dirPA = new DirectoryInfo(Path.Combine(dir.Path, "PowerAgent"));
        }

        public void Dispose()
        {
            // The program runs one exchange for its whole life; here each test stops its timer
            // before its folder goes.
            if (sync != null)
                ((System.Windows.Forms.Timer)typeof(PowerAgentSynchronization).GetField("tmrSync", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sync)).Enabled = false;
            typeof(Utils).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            dir.Dispose();
        }

        private string Inbox { get { return Path.Combine(dirPA.FullName, "inbox"); } }
        private string Outbox { get { return Path.Combine(dirPA.FullName, "outbox"); } }

        /// <summary>
        /// Runs the message loop in 50 ms steps so the exchange's timer can fire on this thread. It
        /// returns when done is true, or after 10 s (about 200 rounds) without failing, and the
        /// asserts that follow then report the timeout.
        /// </summary>
        private static void PumpUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        [Fact]
        public void UserFileInInboxAddsTheUser()
        {
            sync = new PowerAgentSynchronization(dirPA, users, usersHidden, records);
            // The file is written only after the exchange exists, since the inbox folder comes
            // with it.
            File.WriteAllText(Path.Combine(Inbox, "sync_1.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><UserPASyncFile><UserName>anna</UserName><Operation>Added</Operation>" +
                "<data><UserName>anna</UserName><Password>secret</Password></data></UserPASyncFile>");

            // Polls the user list, the result under test, rather than the inbox.
            PumpUntil(() => users.ContainUserName("anna"));

            User anna = users.GetUserByUserName("anna");
            Assert.NotNull(anna);
            // The inbox file carries the plain password, and the stored user must hold its hash.
            Assert.Equal(Utils.GetPasswordHash("secret"), anna.Password);
            Assert.True(File.Exists(anna.FilePath));
            // A handled inbox file is expected to be deleted, not kept.
            Assert.Empty(Directory.GetFiles(Inbox));
            // The addition came from PowerAgent, so it is not sent back.
            Assert.Empty(Directory.GetFiles(Outbox));
        }

        // The program reads back the user file it writes into the outbox.
        [Fact]
        public void OwnOutboxUserFileReadsBack()
        {
            sync = new PowerAgentSynchronization(dirPA, users, usersHidden, records);
            User anna = new User();
            anna.UserName = "anna";
            anna.FirstName = "Anna";
            // No pumping follows: the outbox file is expected to be written inside users.Add, so
            // Assert.Single right after sees exactly one file.
            users.Add(anna);

            UserPASyncFile back = UserPASyncFile.LoadUserPASyncFileFromFile(Assert.Single(Directory.GetFiles(Outbox)));
            Assert.Equal(UserPASyncOperationType.Added, back.Operation);
            Assert.Equal("Anna", back.UserData.FirstName);
        }

        [Fact]
        public void IncomingEditIsKeptOnDisk()
        {
            User anna = new User();
            anna.UserName = "anna";
            anna.Save();
            users.Add(anna);
            // The user is saved and listed before the exchange is built, so the edit has an
            // existing user and file to change.
            sync = new PowerAgentSynchronization(dirPA, users, usersHidden, records);
            File.WriteAllText(Path.Combine(Inbox, "sync_1.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><UserPASyncFile><UserName>anna</UserName><Operation>Edited</Operation>" +
                "<data><UserName>anna</UserName><FirstName>Anna</FirstName></data></UserPASyncFile>");

            // An edit leaves the user count unchanged, so the test waits for the inbox to empty
            // instead.
            PumpUntil(() => Directory.GetFiles(Inbox).Length == 0);

            // The same User instance must change in place, and reloading from FilePath shows the
            // edit was saved too.
            Assert.Equal("Anna", anna.FirstName);
            Assert.Equal("Anna", User.LoadUserFromFile(anna.FilePath).FirstName);
            // The edit came from PowerAgent, so it is not sent back.
            Assert.Empty(Directory.GetFiles(Outbox));
        }

        [Fact]
        public void RecordFileInInboxAddsTheRecord()
        {
            User anna = new User();
            anna.UserName = "anna";
            users.Add(anna);
            sync = new PowerAgentSynchronization(dirPA, users, usersHidden, records);
            TrainingRecord ride = TalroDorTests.Ride("anna");
            // Unknown sport is written on purpose; the import is expected to turn it into
            // ErgoCycling.
            ride.RecordSport = Sport.Unknown;
            // Format 0 writes the text form, matching the .csv name, whose round trip
            // TalroDorTests checks.
            new DataImport.TalroDor.TalroDor().SaveToFile(Path.Combine(Inbox, "anna_1.csv"), ride, 0);

            PumpUntil(() => records.Count > 0);

            TrainingRecord rec = Assert.Single(records);
            Assert.Equal("anna", rec.UserNick);
            Assert.Equal(Sport.ErgoCycling, rec.RecordSport);
            Assert.Equal(new double[] { 120, 125, 130 }, TalroDorTests.Values(rec, RecordAtributeType.HeartRate));
            // The record is saved locally, taken from the inbox and not echoed to the outbox.
            Assert.True(File.Exists(rec.FilePath));
            Assert.Empty(Directory.GetFiles(Inbox));
            Assert.Empty(Directory.GetFiles(Outbox));
        }

        [Fact]
        public void NewLocalRecordLandsInTheOutbox()
        {
            // No user is registered in this test; the outbox file must come from records.Add
            // alone, before Add returns.
            sync = new PowerAgentSynchronization(dirPA, users, usersHidden, records);

            records.Add(TalroDorTests.Ride("anna"));

            string file = Assert.Single(Directory.GetFiles(Outbox, "anna_*.csv"));
            DataImport.TalroDor.TalroDor reader = new DataImport.TalroDor.TalroDor();
            reader.FilePath = new string[] { file };
            // PreviewRecords returns 0 when the file parses.
            Assert.Equal(0, reader.PreviewRecords(false));
            Assert.Equal("anna", reader.UserName);
            TrainingRecord back = Assert.Single(reader.Records).SaveRecord("anna", false);
            Assert.Equal(new double[] { 200, 210, 220 }, TalroDorTests.Values(back, RecordAtributeType.Power));
        }
    }
}
