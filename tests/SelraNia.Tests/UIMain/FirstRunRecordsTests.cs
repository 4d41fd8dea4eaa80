/*
 * Drives the real main window through its first-run wizard and its records screen. WithMainWindow
 * builds the dictionary of program parts that MainWindowHost.Run installs. It then starts a 50 ms
 * timer whose ticks play the user by answering message dialogs and pressing wizard buttons, and
 * pumps messages for two seconds before the body inspects the window. Answer remembers the dialogs
 * it has already handled and records each title, so tests can check which messages appeared and in
 * what order. Settings the wizard changes are put back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Data.Record;
using Data.Track;
using Data.User;
using NetSync;
using SelraNia.Tests.NetSync;
using SelraNia.UI;
using SelraNia.UI.Dialog;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicTextList;
using SelraNia.UI.Settings.FirstRun;
using Xunit;
using static SelraNia.Tests.UIMain.MainWindowHost;

namespace SelraNia.Tests.UIMain
{
    /// <summary>
    /// The main window's first-run wizard and its records area, with the program's parts set as
    /// its start sets them and a timer playing the user.
    /// </summary>
    [Collection("UI")]
    public class FirstRunRecordsTests : IClassFixture<SyncServerFixture>
    {
        /// <summary>
        /// The constructor points the client data at this shared fixture and creates Users/Hidden
        /// under it before any window starts.
        /// </summary>
        readonly SyncServerFixture fx;

        public FirstRunRecordsTests(SyncServerFixture fixture)
        {
            fx = fixture;
            fx.UseClientData();
            Directory.CreateDirectory(Path.Combine(fx.ClientData, "Users", "Hidden"));
        }

        /// <summary>
        /// Shows a main window (a first start or not) with the user's steps played by the timer,
        /// and runs the body once the window's start messages are done.
        /// </summary>
        void WithMainWindow(bool firstStart, EventHandler user, Action<frmMain> body)
        {
            NetSynchronization sync = new NetSynchronization();
            UsersManager users = new UsersManager();
            TracksManager local = new TracksManager();
            // These keys are the part names that MainWindowHost.Run installs. frstUIStart chooses
            // between a first start and a normal one.
            Dictionary<string, object> parts = new Dictionary<string, object>
            {
                { "users", users }, { "usersHidden", new UsersManager() }, { "netSync", sync },
                { "transfares", new NetTransfareManager(users, sync, new TrainingRecordManager(new DirectoryInfo(fx.ClientData))) },
                { "localTracks", local }, { "netTracks", new TrackNetManager(local) },
                { "errorManager", new global::Data.Error.ProgramErrorManager() },
                { "lstCountry", Countries() }, { "devices", new global::Device.DeviceManagersList() },
                { "frstUIStart", firstStart },
            };
            // The timer starts only in beforeShow, and its ticks keep arriving while the window's
            // modal dialogs run their own message loops.
            using (Timer t = new Timer { Interval = 50 })
            {
                t.Tick += user;
                MainWindowHost.Run(parts, main =>
                {
                    // Two seconds of pumping lets the start messages and the wizard be played
                    // through by the timer before the body looks at the window.
                    for (DateTime end = DateTime.Now.AddSeconds(2); DateTime.Now < end; )
                        Application.DoEvents();
                    body(main);
                }, beforeShow: main => t.Start());
            }
        }

        /// <summary>Presses the shown button of this text, if there is one (the shared Press wants one).</summary>
        static bool Press(Control c, string text)
        {
            // Only a visible button with exactly this text counts. A false return tells the caller
            // that nothing was pressed.
            Button b = Find<Button>(c).FirstOrDefault(x => x.Text == text && x.Visible);
            if (b != null)
                b.PerformClick();
            return b != null;
        }

        /// <summary>
        /// Lists the dialogs already answered. A clicked dialog can stay visible for another tick,
        /// and this list stops it from being answered or recorded twice.
        /// </summary>
        readonly List<Form> answered = new List<Form>();

        /// <summary>A message shown: its title is kept, and Yes, else Cancel, else OK answers it.</summary>
        bool Answer(List<string> asked)
        {
            // Takes the last visible, unanswered dialog in Application.OpenForms.
            RENVEVIADialog dlg = Application.OpenForms.OfType<RENVEVIADialog>().LastOrDefault(f => f.Visible && !answered.Contains(f));
            if (dlg == null)
                return false;
            answered.Add(dlg);
            asked.Add(dlg.DialogTitle);
            // The first visible button among Yes, Cancel and OK is clicked, so a question is
            // accepted whenever it offers Yes.
            foreach (string name in new[] { "btnYes", "btnCancel", "btnOK" })
            {
                Button b = (Button)dlg.Controls.Find(name, true)[0];
                if (b.Visible)
                {
                    b.PerformClick();
                    break;
                }
            }
            return true;
        }

        [Fact]
        public void WizardComesAtTheFirstStartOnlyAndItsChoicesAreKept()
        {
            // The wizard writes into the shared default settings, so these values are snapshotted
            // for the finally block to restore for later tests.
            ProgramSettings s = ProgramSettings.Default;
            string[] names = { "LangCode", "Units", "DevFindTalroDor", "DevFindANT", "DevFindElnerio", "DaltaniaFinding", "Cyclus2Finding", "EliteEnabled", "ErgoLineFindEnabled" };
            object[] kept = names.Select(n => s[n]).ToArray();
            try
            {
                int step = 0;
                bool busy = false;
                List<string> asked = new List<string>();
                WithMainWindow(true, delegate
                {
                    // busy stops a second step from being queued while the previous BeginInvoke
                    // has not run yet.
                    if (Answer(asked) || busy)
                        return;
                    frmFirstRun wizard = Application.OpenForms.OfType<frmFirstRun>().FirstOrDefault(f => f.Visible);
                    if (wizard == null)
                        return;
                    busy = true;
                    // Played after the tick: a message the step opens is answered by the ticks after.
                    wizard.BeginInvoke((MethodInvoker)delegate
                    {
                        // step counts the wizard pages played: language and units first, then
                        // device makers, then Finish.
                        switch (step++)
                        {
                            case 0:
                                // These indices are the ones the later asserts read back as the
                                // German language and English units.
                                Field<ComboBox>(wizard, "cmbLanguage").SelectedIndex = 2;
                                Field<ComboBox>(wizard, "cmbUnits").SelectedIndex = 1;
                                Press(wizard, "Next");
                                break;
                            case 1:
                                // No maker chosen: the rider is asked and chooses one.
                                Press(wizard, "Next");
                                ListBox makers = Field<ListBox>(wizard, "lstMakers");
                                makers.SelectedIndex = makers.Items.IndexOf("Diary only");
                                Press(wizard, "Next");
                                break;
                            case 2:
                                Press(wizard, "Finish");
                                break;
                        }
                        busy = false;
                    });
                }, main => { });
                // All three cases ran, so the wizard reached Finish.
                Assert.Equal(3, step);
                // Then the main window tells that no device is searched for.
                Assert.Equal(3, asked.Count);
                // The first two titles come from the maker step, where Next was pressed with no
                // maker chosen and then Diary only was chosen.
                Assert.Equal(new[] { "No trainer chosen", "Diary only" }, asked.Take(2));
                Assert.Equal("de", s.LangCode.TwoLetterISOLanguageName);
                Assert.Equal(global::Data.ProgramDataUnits.English, s.Units);
                // Choosing Diary only leaves these device searches switched off in the saved
                // settings.
                Assert.False(s.DevFindTalroDor || s.DevFindANT || s.Cyclus2Finding);

                bool shown = false;
                // In a window that is not a first start, a wizard seen on any tick would set
                // shown, and Answer still clears the window's start messages.
                WithMainWindow(false, delegate { shown |= Application.OpenForms.OfType<frmFirstRun>().Any(); Answer(asked); }, main => { });
                Assert.False(shown);
            }
            finally
            {
                // Restores every snapshotted value and saves, so the user config on disk is back
                // to what it was.
                for (int i = 0; i < names.Length; i++)
                    s[names[i]] = kept[i];
                s.Save();
            }
        }

        /// <summary>
        /// Writes one record into the folder of the given store, creating the folder first so that
        /// Save has somewhere to write.
        /// </summary>
        static void SaveRecord(string nick, TrainingRecord.TrainingRecordStoreType store, RecordSendErrorReason err)
        {
            Directory.CreateDirectory(TrainingRecord.GetRecordFolder(store));
            TrainingRecord r = new TrainingRecord();
            r.UserNick = nick;
            r.RecordStart = new DateTime(2026, 3, 1, 10, 0, 0);
            r.SendErrorReason = err;
            r.Save(store);
        }

        [Fact]
        public void RecordsAreaListsEachStoreWithStateAndErrorUnderItsHeaders()
        {
            // One record goes into each store, each with its own error reason, so each row's state
            // and error columns can be checked.
            SaveRecord("anna", TrainingRecord.TrainingRecordStoreType.OutBox, RecordSendErrorReason.Success);
            SaveRecord("karel", TrainingRecord.TrainingRecordStoreType.SentItems, RecordSendErrorReason.Success);
            SaveRecord("eva", TrainingRecord.TrainingRecordStoreType.ErrorItems, RecordSendErrorReason.UserPasswordIncorrect);
            List<string> asked = new List<string>();
            WithMainWindow(false, delegate { Answer(asked); }, main =>
            {
                Press(main, "Records");
                GraphicTextList list = Find<GraphicTextList>(main).Single();
                // Cells 0, 2 and 4 hold user, state and error. A successful record leaves the
                // error cell empty, which gives the trailing space.
                Assert.Equal(new[] { "anna To send ", "karel Sent ", "eva Not sent Wrong password" },
                    list.Items.Select(i => i[0].Text + " " + i[2].Text + " " + i[4].Text));

                // Each column is a header of its own, left to right.
                GraphicListColumn[] columns = Find<GraphicListColumn>(list).ToArray();
                Assert.Equal(new[] { "User", "Date", "State", "Size", "Error" }, columns.Select(c => c.ColumnText));
                // Each header must start at or after the previous header's right edge, and that
                // previous header must have a positive width.
                for (int i = 1; i < columns.Length; i++)
                    Assert.True(columns[i].Left >= columns[i - 1].Right && columns[i - 1].Width > 0);

                // Detail wants exactly one record, then shows it.
                Press(main, "Detail");
                // The first press, with no row selected, brought a message titled Record detail.
                // After selecting the third row, the next press opens a dialog titled with its
                // nick and the row's date text.
                list.Items[2].Selected = true;
                Press(main, "Detail");
                Assert.Equal(new[] { "Record detail", "eva, " + list.Items[2][1].Text }, asked);
            });
        }
    }
}
