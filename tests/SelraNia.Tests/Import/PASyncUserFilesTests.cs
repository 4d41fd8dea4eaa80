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
    /// User files of the PowerAgent exchange folder: the program's own outbox file and an edit
    /// coming in.
    /// </summary>
    public class PASyncUserFilesTests : IDisposable
    {
        private readonly TempDir dir = new TempDir();
        private readonly DirectoryInfo dirPA;
        private readonly UsersManager users = new UsersManager();
        private readonly TrainingRecordManager records;
        private PowerAgentSynchronization sync;

        public PASyncUserFilesTests()
        {
            string data = Path.Combine(dir.Path, "data") + Path.DirectorySeparatorChar;
            typeof(Utils).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, data);
            Directory.CreateDirectory(Path.Combine(data, "Users"));
            Directory.CreateDirectory(Path.Combine(data, "Records"));
            records = new TrainingRecordManager(new DirectoryInfo(Path.Combine(data, "Records")));
            dirPA = new DirectoryInfo(Path.Combine(dir.Path, "PowerAgent"));
        }

        public void Dispose()
        {
            if (sync != null)
                ((System.Windows.Forms.Timer)typeof(PowerAgentSynchronization).GetField("tmrSync", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sync)).Enabled = false;
            typeof(Utils).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            dir.Dispose();
        }

        [Fact]
        public void OwnOutboxUserFileReadsBack()
        {
            sync = new PowerAgentSynchronization(dirPA, users, new UsersManager(), records);
            User anna = new User();
            anna.UserName = "anna";
            anna.FirstName = "Anna";
            users.Add(anna);

            string file = Assert.Single(Directory.GetFiles(Path.Combine(dirPA.FullName, "outbox")));
            UserPASyncFile back = UserPASyncFile.LoadUserPASyncFileFromFile(file);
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
            sync = new PowerAgentSynchronization(dirPA, users, new UsersManager(), records);
            string inbox = Path.Combine(dirPA.FullName, "inbox");
            File.WriteAllText(Path.Combine(inbox, "sync_1.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><UserPASyncFile><UserName>anna</UserName><Operation>Edited</Operation>" +
                "<data><UserName>anna</UserName><FirstName>Anna</FirstName></data></UserPASyncFile>");

            DateTime end = DateTime.Now.AddSeconds(10);
            while (Directory.GetFiles(inbox).Length > 0 && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }

            Assert.Equal("Anna", anna.FirstName);
            Assert.Equal("Anna", User.LoadUserFromFile(anna.FilePath).FirstName);
            // The edit came from PowerAgent, so it is not sent back.
            Assert.Empty(Directory.GetFiles(Path.Combine(dirPA.FullName, "outbox")));
        }
    }
}
