/*
 * Drives the manual tab of the add-user form against the sync server fixture. An account is
 * uploaded first through a separate operation manager. The form is then asked for that account
 * three times: without certification, with a wrong password, and with the right one. The
 * synchronization's timer is stopped, so its queued operations run only when Pump steps them, and
 * each round lets the form handle the results. The program's users, synchronization and error
 * manager are swapped through UiHelp.SetProgram and restored in finally.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Data.User;
using NetSync;
using NetSync.Operations;
using SelraNia.Tests.NetSync;
using SelraNia.UI.Dialog;
using SelraNia.UI.User.Add;
using Xunit;

namespace SelraNia.Tests.UIUsersDevices
{
    /// <summary>
    /// The Add user form's manual tab adds the rider of a web account by its name and password,
    /// downloaded from the sync server stand-in, and only behind the certification.
    /// </summary>
    [Collection("UI")]
    public class AddUserDownloadTests : IClassFixture<SyncServerFixture>
    {
        /// <summary>
        /// Shared by every test in the class through the class fixture.
        /// </summary>
        readonly SyncServerFixture fx;

        public AddUserDownloadTests(SyncServerFixture fixture)
        {
            fx = fixture;
            fx.UseClientData();
            // The client data must hold a Users/Hidden folder before a user can be added and
            // saved.
            Directory.CreateDirectory(Path.Combine(fx.ClientData, "Users", "Hidden"));
        }

        /// <summary>
        /// The test begins behind the certification gate: the synchronization holds a certification
        /// that has answered with success (the stand-in server always refuses one).
        /// </summary>
        public static void BehindGate(NetSynchronization sync)
        {
            ((Timer)typeof(NetSynchronization).GetField("timer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sync)).Stop();
            // The certification's private result is filled in directly, so it reports success
            // without a server call; ReturnCode 0 and LogID 1 are the values the test relies on.
            NetCertification cert = new NetCertification();
            global::NetSync.RENVEVIAService.CertificateResult answer = new global::NetSync.RENVEVIAService.CertificateResult();
            answer.ReturnCode = 0;
            answer.LogID = 1;
            typeof(NetCertification).GetField("result", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cert, answer);
            typeof(NetSynchronization).GetField("certification", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sync, cert);
        }

        /// <summary>
        /// Steps the operations for at most 30 s. On each round, the predicate lets the first check
        /// pass (steps goes from 0 to 1) and then reports true, so each call runs little more
        /// before messages are pumped for the form.
        /// </summary>
        static void Pump(NetSynchronization sync, Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < end)
            {
                int steps = 0;
                SyncServerFixture.RunBehindGate(sync.Operations, () => steps++ > 0 || done(), 1);
                Application.DoEvents();
            }
        }

        [Fact]
        public void ManualTabAddsTheAccountsRiderByNameAndPasswordBehindTheCertification()
        {
            User account = new User();
            account.UserName = "iva";
            // The account stores the hash of the password, while the form is given the plain text.
            account.Password = global::Data.Utils.GetPasswordHash("iva-pass");
            account.City = "Zlin";
            NetOperationManager other = new NetOperationManager(new global::NetSync.RENVEVIAService.RENVEVIAService());
            NetUserUploadOperation upload = new NetUserUploadOperation(account);
            other.Add(upload);
            // The account must exist on the server before the form can download it.
            Assert.True(SyncServerFixture.RunBehindGate(other, () => upload.IsFinished));

            UsersManager users = new UsersManager();
            NetSynchronization sync = new NetSynchronization();
            ((Timer)typeof(NetSynchronization).GetField("timer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sync)).Stop();
            object oldUsers = UiHelp.SetProgram("users", users);
            object oldSync = UiHelp.SetProgram("netSync", sync);
            object oldErrors = UiHelp.SetProgram("errorManager", new global::Data.Error.ProgramErrorManager());
            try
            {
                // Message boxes are answered automatically, and each info dialog is closed with
                // its OK button and counted by ok.
                using (UiHelp.AnswerMessageBoxes())
                using (ModalAnswer ok = UiHelp.Answer<RENVEVIADialogInfo>("btnOK"))
                {
                    frmAddUser frm = new frmAddUser();
                    frm.Show();
                    tabInput input = UiHelp.Get<tabInput>(frm, "tabManual");
                    UiHelp.Get<TextBox>(input, "txtUserName").Text = "iva";
                    UiHelp.Get<TextBox>(input, "txtPassword").Text = "iva-pass";
                    // Without the certification the account cannot be asked for.
                    UiHelp.Get<Button>(input, "btnAdd").PerformClick();
                    // The refusal shows one info dialog and queues no operation.
                    Assert.Equal(1, ok.Answered);
                    Assert.Empty(sync.Operations);

                    BehindGate(sync);
                    UiHelp.Get<TextBox>(input, "txtPassword").Text = "guess";
                    UiHelp.Get<Button>(input, "btnAdd").PerformClick();
                    Pump(sync, () => ok.Answered == 2);
                    // A wrong password ends in a second dialog that names the account and adds no
                    // user.
                    Assert.Equal("iva", ok.LastText);
                    Assert.Empty(users);

                    UiHelp.Get<TextBox>(input, "txtPassword").Text = "iva-pass";
                    UiHelp.Get<Button>(input, "btnAdd").PerformClick();
                    // With the right password the form closes itself once the rider is added.
                    Pump(sync, () => frm.IsDisposed);
                    User iva = Assert.Single(users);
                    Assert.Equal("Zlin", iva.City);
                    // A downloaded rider has a positive GID and a file saved on disk, and a third
                    // dialog was shown.
                    Assert.True(iva.GID > 0);
                    Assert.True(File.Exists(iva.FilePath));
                    Assert.Equal(3, ok.Answered);
                }
            }
            finally
            {
                UiHelp.SetProgram("users", oldUsers);
                UiHelp.SetProgram("netSync", oldSync);
                UiHelp.SetProgram("errorManager", oldErrors);
                // The synchronization is disposed even when an assertion fails.
                sync.Dispose();
            }
        }
    }
}
