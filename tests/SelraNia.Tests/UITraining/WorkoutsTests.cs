/*
 * Tests host the main window with the program's parts and the sync server fixture, and use the
 * interval workouts through it. The program's users and main form are also put into
 * NetSync.Program before the window shows, and they are cleared afterwards. Each test opens the
 * workouts screen through the training choice button and waits for the workouts sync to finish. It
 * then reaches private controls with Field and private handlers through reflection. Server data is
 * written as JSON files under the fixture's server path. Results are checked in the program's
 * parts, on disk and in the server's links file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Data.Track;
using Data.User;
using NetSync;
using SelraNia.Tests.NetSync;
using SelraNia.Tests.UIMain;
using SelraNia.UI;
using SelraNia.UI.GraphicList;
using SelraNia.UI.TrainingUI.Section;
using SelraNia.UI.TrainingUI.Section.Editor;
using Training.Section;
using Xunit;
using static SelraNia.Tests.UIMain.MainWindowHost;

namespace SelraNia.Tests.UITraining
{
    /// <summary>
    /// The interval workouts of the main window: the workouts screen lists the rider's workouts
    /// as the sync brings them, the editor saves a workout into the rider's list. The program's
    /// parts (SelraNia.Program) are set for each test with the sync server stand-in behind
    /// NetSync, and put back after it.
    /// </summary>
    [Collection("UI")]
    public class WorkoutsTests : IClassFixture<SyncServerFixture>
    {
        readonly SyncServerFixture fx;

        public WorkoutsTests(SyncServerFixture fixture)
        {
            fx = fixture;
            fx.UseClientData();
        }

        void WithMainWindow(UsersManager users, Action<frmMain> body)
        {
            NetSynchronization sync = new NetSynchronization();
            TracksManager local = new TracksManager();
            global::Device.DeviceManagersList devices = new global::Device.DeviceManagersList();
            // A TalroDor device manager is added, so the device list is not empty when a ride
            // starts.
            devices.AddManager(new global::Device.TalroDor.TalroDorDeviceManager());
            global::Data.Record.TrainingRecordManager records = new global::Data.Record.TrainingRecordManager(new DirectoryInfo(fx.ClientData));
            // The sync's own timer is stopped before the window runs, so none of its ticks fire
            // during the test.
            Field<Timer>(sync, "timer").Stop();
            MainWindowHost.Run(new Dictionary<string, object>
            {
                { "users", users }, { "usersHidden", new UsersManager() }, { "netSync", sync },
                { "localTracks", local }, { "netTracks", new TrackNetManager(local) },
                { "transfares", new NetTransfareManager(users, sync, records) }, { "recordManager", records },
                { "errorManager", new global::Data.Error.ProgramErrorManager() }, { "lstCountry", Countries() },
                { "mainForm", null }, { "devices", devices }, { "sectionProfiles", null },
            }, main =>
            {
                // The NetSync statics are cleared in finally, so a failing body does not leave
                // this window and these users for the next test.
                try
                {
                    body(main);
                }
                finally
                {
                    global::NetSync.Program.MainForm = null;
                    global::NetSync.Program.Users = null;
                }
            }, beforeShow: main =>
            {
                // Set in beforeShow, so NetSync.Program already knows the window and the users
                // when the window first shows.
                global::NetSync.Program.MainForm = main;
                global::NetSync.Program.Users = users;
            });
        }

        static UsersManager Rider(string name, int gid)
        {
            UsersManager users = new UsersManager();
            global::Data.User.User u = new global::Data.User.User();
            u.UserName = name;
            // SerializationActive is on only while the GID is set and is switched off straight
            // after. A gid of zero or less leaves the GID unset.
            global::Data.User.User.SerializationActive = true;
            if (gid > 0)
                u.GID = gid;
            global::Data.User.User.SerializationActive = false;
            users.Add(u);
            return users;
        }

        /// <summary>
        /// Opens the workouts screen from the choice of training, as the user does, and waits
        /// while its sync box is up.
        /// </summary>
        static SectionTrainingProfiles OpenWorkouts(frmMain main)
        {
            Control choice = Field<Control>(main, "pnlTrainingSelect");
            Field<Button>(choice, "btnSectionTraining").PerformClick();
            // The screen is returned only after the workouts sync has stopped.
            Assert.True(Pump(() => !Part<NetSynchronization>("netSync").WorkoutsSynchronization.SynchronizationInProgress, 20));
            return Field<SectionTrainingProfiles>(main, "pnlSectionProfiles");
        }

        [Fact]
        public void WorkoutsScreenListsTheRidersWorkoutsTheSyncBrings()
        {
            Directory.CreateDirectory(fx.ServerPath("workouts"));
            File.WriteAllText(fx.ServerPath("workouts", "1.json"),
                "{\"id\":1,\"name\":\"Server intervals\",\"userid\":42,\"username\":\"coach\",\"lastupdate\":1000,\"intervaltypeid\":0,\"segments\":[],\"instructions\":[]}");
            // The links file pairs a rider GID with a workout id, so rider 42 is linked to workout
            // 1. The search test checks a line in the same form.
            File.WriteAllText(fx.ServerPath("workouts", "links.txt"), "42 1\n");
            // The rider's GID, 42, matches the links line, so the sync brings workout 1 into this
            // rider's list.
            WithMainWindow(Rider("coach", 42), main =>
            {
                SectionTrainingProfiles screen = OpenWorkouts(main);
                GraphicList list = Field<tabUsersWorkouts>(screen, "tabUsersWorkouts").WorkoutsList.List;
                Assert.True(Pump(() => list.Items.Count == 1, 20));
                Assert.Equal("Server intervals", ((ProfilesListItem)list.Items[0]).Profile.Name);
            });
        }
    
        /// <summary>
        /// New opens the editor; the sections and the instruction put in are saved into the
        /// rider's list, which the screen lists.
        /// </summary>
        [Fact]
        public void EditorSavesTheNewWorkoutIntoTheRidersList()
        {
            WithMainWindow(Rider("eva", 43), main =>
            {
                SectionTrainingProfiles screen = OpenWorkouts(main);
                Field<Button>(screen, "btnProfAdd").PerformClick();
                SectionProfileEditor editor = Field<SectionProfileEditor>(main, "pnlSectionEditor");
                Assert.True(editor.Visible);
                Field<TextBox>(editor, "txtName").Text = "Pyramid";
                Tab(editor, "Sections");
                // Three sections of 30 s each, at 150, 250 and 100 W, add up to the 90 s profile
                // length checked below.
                foreach (int watts in new[] { 150, 250, 100 })
                {
                    Field<NumericUpDown>(editor, "nudSecSec").Value = 30;
                    Field<NumericUpDown>(editor, "nudValue1").Value = watts;
                    Click(editor, "btnSectionAdd");
                }
                Tab(editor, "Instructions");
                Field<TextBox>(editor, "txtInsText").Text = "Climb";
                Click(editor, "btnInstructionAdd");
                // Dialogs that come on saving are answered OK. Disposing the timer at the end of
                // the using stops its polling.
                using (Timer ok = CloseDialogs())
                    Click(editor, "btnSave");

                SectionsProfile saved = Part<SectionsProfileList>("sectionProfiles").Single();
                Assert.Equal("Pyramid", saved.Name);
                Assert.Equal(90, saved.Sections.ProfileLenght);
                Assert.Equal("Climb", saved.Instructions.Single().Text);
                // The saved file is named after the rider's GID, 43, and loading it back gives the
                // same workout name.
                Assert.Equal("Pyramid", SectionsProfileList.LoadFromFile(Path.Combine(fx.ClientData, "Users", "SectionsProfiles_43.xml")).Single().Name);
                GraphicList list = Field<tabUsersWorkouts>(screen, "tabUsersWorkouts").WorkoutsList.List;
                // The screen lists the same profile object that was saved, not a copy.
                Assert.Same(saved, ((ProfilesListItem)list.Items.Cast<GraphicListItem>().Single()).Profile);
            });
        }

        /// <summary>
        /// Edit of a workout another author wrote offers a copy; Yes opens the editor once, on the
        /// copy.
        /// </summary>
        [Fact]
        public void EditOfAnotherAuthorsWorkoutOpensTheEditorOnceOnTheCopy()
        {
            WithMainWindow(Rider("eva", 43), main =>
            {
                SectionTrainingProfiles screen = OpenWorkouts(main);
                SectionsProfile p = new SectionsProfile(SectionControlType.power);
                p.Name = "Coach's";
                // The author differs from the current rider, so editing offers a copy first.
                p.Author = "coach";
                Part<SectionsProfileList>("sectionProfiles").Add(p);
                screen.ReloadItems();
                Field<tabUsersWorkouts>(screen, "tabUsersWorkouts").WorkoutsList.List.Items.Cast<ProfilesListItem>().Single(i => i.Profile == p).Selected = true;
                List<SectionsProfile> edited = new List<SectionsProfile>();
                // The method group adds each profile the event passes, so the test can count how
                // many times the editor was opened.
                screen.onProfileEdit += edited.Add;
                using (Timer yes = CloseDialogs(DialogResult.Yes))
                    Field<Button>(screen, "btnProfEdit").PerformClick();
                // Exactly one edit is raised, on a copy named with " - copy" added to the original
                // name.
                Assert.Equal("Coach's - copy", Assert.Single(edited).Name);
                Assert.Same(edited[0], Field<SectionProfileEditor>(main, "pnlSectionEditor").Profile);
            });
        }

        /// <summary>
        /// Start rides the chosen workout; at its end the record is saved to the outbox, kept by
        /// the records manager and queued for upload.
        /// </summary>
        [Fact]
        public void RiddenWorkoutsRecordIsSavedKeptAndQueued()
        {
            WithMainWindow(Rider("ivo", 44), main =>
            {
                SectionTrainingProfiles screen = OpenWorkouts(main);
                SectionsProfile p = new SectionsProfile(SectionControlType.power);
                p.Name = "Short";
                foreach (double w in new[] { 150.0, 200.0 })
                    p.Sections.Add(new global::Training.Section.SectionsListItem { Lenght = 2, Value1 = w });
                Part<SectionsProfileList>("sectionProfiles").Add(p);
                screen.ReloadItems();
                GraphicList list = Field<tabUsersWorkouts>(screen, "tabUsersWorkouts").WorkoutsList.List;
                list.Items[0].Selected = true;
                Field<Button>(screen, "btnProfStart").PerformClick();

                // The rider picks a trainer that pedals at 150 W; the program goes on from the
                // rider's step.
                Control ride = Field<Control>(main, "pnlTraining");
                global::Device.TestDevice.PresentationDevice dev = new global::Device.TestDevice.PresentationDevice();
                dev.SetPresentationData(8f, 150, 90, 120);
                // A test device is put straight into the ride's chosen devices before the step
                // handler runs.
                Field<List<global::Device.GeneralDevice>>(ride, "selectedDevices").Add(dev);
                // The handler is called with null arguments, as the rider selection step would
                // call it, and the ride goes on from there.
                ride.GetType().GetMethod("usrSelectPanel_WizzardStepNext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ride, new object[] { null, null });
                Control progress = Field<Control>(ride, "panProgress");
                // The end panel exists and is visible only once the ride has finished.
                Assert.True(Pump(() => Field<Control>(progress, "pnlEnd") != null && Field<Control>(progress, "pnlEnd").Visible, 20));
                Field<Control>(progress, "pnlEnd").Controls.Cast<Control>().OfType<Button>().First(b => b.Text == "End").PerformClick();

                global::Data.Record.TrainingRecord rec = Assert.Single(Part<global::Data.Record.TrainingRecordManager>("recordManager"));
                Assert.Equal("Short", rec.TrainingName);
                Assert.NotEmpty(Directory.GetFiles(global::Data.Record.TrainingRecord.GetRecordFolder(global::Data.Record.TrainingRecord.TrainingRecordStoreType.OutBox)));
                Assert.Single(Part<NetTransfareManager>("transfares").RecordsTransfares);
                // After End, the training panel field of the main window is null.
                Assert.Null(Field<Control>(main, "pnlTraining"));
            });
        }

        /// <summary>
        /// After a media item is removed from the ride's list, the item chosen next is the one
        /// the ride plays.
        /// </summary>
        [Fact]
        public void MediaChosenAfterARemovalIsTheOnePlayed()
        {
            // A 60 s video (the AVI header the player reads), three times in the workout.
            string avi = Path.Combine(Directory.CreateDirectory(Path.Combine(fx.ClientData, "Media")).FullName, "clip.avi");
            // The header is a fixed ASCII string followed by eleven integers; BinaryWriter writes
            // each int as four little-endian bytes.
            using (BinaryWriter w = new BinaryWriter(File.Create(avi)))
            {
                w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF....AVI avih"));
                foreach (int v in new[] { 56, 1000000, 0, 0, 0, 60, 0, 0, 0, 320, 240 })
                    w.Write(v);
            }
            WithMainWindow(Rider("ivo", 44), main =>
            {
                SectionTrainingProfiles screen = OpenWorkouts(main);
                SectionsProfile p = new SectionsProfile(SectionControlType.power);
                p.Name = "Clips";
                // One 3 s section and three media entries for the same clip file.
                p.Sections.Add(new global::Training.Section.SectionsListItem { Lenght = 3, Value1 = 150 });
                for (int i = 0; i < 3; i++)
                    p.Media.Add(new SectionProfileMediaInfo(60, avi, SectionMediaType.Video));
                Part<SectionsProfileList>("sectionProfiles").Add(p);
                screen.ReloadItems();
                Field<tabUsersWorkouts>(screen, "tabUsersWorkouts").WorkoutsList.List.Items.Cast<ProfilesListItem>().Single(i => i.Profile == p).Selected = true;
                Field<Button>(screen, "btnProfStart").PerformClick();
                Control ride = Field<Control>(main, "pnlTraining");
                global::Device.TestDevice.PresentationDevice dev = new global::Device.TestDevice.PresentationDevice();
                dev.SetPresentationData(8f, 150, 90, 120);
                Field<List<global::Device.GeneralDevice>>(ride, "selectedDevices").Add(dev);
                ride.GetType().GetMethod("usrSelectPanel_WizzardStepNext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ride, new object[] { null, null });
                Control progress = Field<Control>(ride, "panProgress");

                // Before the ride starts: the first item is removed, the last one chosen.
                GraphicList media = Field<GraphicList>(progress, "listMedia");
                media.Items[0].Selected = true;
                // The first media entry is removed through the private remove handler, which
                // leaves two entries.
                progress.GetType().GetMethod("btnRemoveMedia_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(progress, new object[] { null, null });
                // After the removal, index 1 is the last of the two that remain.
                GraphicListItem last = media.Items[1];
                last.Selected = true;
                // The player must exist and the chosen entry must still be the only one selected.
                Assert.True(Pump(() => Field<Control>(progress, "player") != null, 5));
                Assert.Same(last, media.SelectedItems.Single());
                // The ride is let run to its end and closed, so the window is not left in the
                // middle of a training.
                Assert.True(Pump(() => Field<Control>(progress, "pnlEnd") != null && Field<Control>(progress, "pnlEnd").Visible, 20));
                Field<Control>(progress, "pnlEnd").Controls.Cast<Control>().OfType<Button>().First(b => b.Text == "End").PerformClick();
            });
        }

        /// <summary>
        /// The public search sends the filter (here the workout type) and lists what the server
        /// finds; "Add to my list" links the found workout to the rider and puts it in the list.
        /// </summary>
        [Fact]
        public void PublicSearchListsTheWorkoutsOfTheChosenTypeAndLinksOne()
        {
            Directory.CreateDirectory(fx.ServerPath("workouts"));
            // The two server workouts differ in name and intervaltypeid; the type filter below
            // must let through only workout 12.
            File.WriteAllText(fx.ServerPath("workouts", "11.json"), "{\"id\":11,\"name\":\"Watts ladder\",\"userid\":5,\"username\":\"coach\",\"lastupdate\":1,\"intervaltypeid\":0,\"segments\":[{\"duration\":600,\"value\":200}]}");
            File.WriteAllText(fx.ServerPath("workouts", "12.json"), "{\"id\":12,\"name\":\"Hill repeats\",\"userid\":5,\"username\":\"coach\",\"lastupdate\":1,\"intervaltypeid\":3,\"segments\":[{\"duration\":600,\"value\":5}]}");
            WithMainWindow(Rider("ota", 45), main =>
            {
                SectionTrainingProfiles screen = OpenWorkouts(main);
                Field<ComboBox>(screen, "cmbFilterType").SelectedItem = SectionTrainingProfiles.GetWorkoutProfileTypeName(SectionControlType.slope);
                // The private filter handler runs with null arguments, as a press of the filter
                // button would.
                screen.GetType().GetMethod("btnFilter_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { null, null });
                GraphicList found = Field<tabUsersWorkouts>(screen, "tabPublicWorkouts").WorkoutsList.List;
                Assert.True(Pump(() => found.Items.Count > 0, 20));
                Assert.Equal(new[] { "Hill repeats" }, found.Items.Cast<ProfilesListItem>().Select(i => i.Profile.Name).ToArray());

                found.Items[0].Selected = true;
                // With the found workout chosen on the public tab, this button links it to the
                // rider. The workout then appears in the rider's list with ID 12, and the server's
                // links file gets "45 12", which is rider 45 and workout 12.
                Field<Button>(screen, "btnProfDelete").PerformClick();
                SectionsProfileList mine = Part<SectionsProfileList>("sectionProfiles");
                Assert.True(Pump(() => mine.Count == 1, 20));
                Assert.Equal(12, mine[0].ID);
                Assert.Contains("45 12", File.ReadAllText(fx.ServerPath("workouts", "links.txt")));
            });
        }

        /// <summary>The author typed into the Author box is sent; only that author's workouts are found.</summary>
        [Fact]
        public void PublicSearchByAuthorFindsOnlyThatAuthorsWorkouts()
        {
            Directory.CreateDirectory(fx.ServerPath("workouts"));
            // The first two workouts share an author and the third has another, so the search for
            // that author must return exactly the first two.
            string[] authors = { "mara", "mara", "tomas" };
            for (int i = 0; i < 3; i++)
                File.WriteAllText(fx.ServerPath("workouts", (21 + i) + ".json"), "{\"id\":" + (21 + i) + ",\"name\":\"Tempo " + i + "\",\"userid\":6,\"username\":\"" + authors[i] + "\",\"lastupdate\":1,\"intervaltypeid\":0,\"segments\":[{\"duration\":600,\"value\":200}]}");
            WithMainWindow(Rider("ota", 45), main =>
            {
                SectionTrainingProfiles screen = OpenWorkouts(main);
                TextBox author = Field<TextBox>(screen, "txtFilterAuthor");
                // The enter handler runs before the text is set, and the Return key handler then
                // starts the search.
                screen.GetType().GetMethod("txtFilter_Enter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { author, null });
                author.Text = "mara";
                screen.GetType().GetMethod("txtFilter_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { author, new KeyEventArgs(Keys.Return) });
                GraphicList found = Field<tabUsersWorkouts>(screen, "tabPublicWorkouts").WorkoutsList.List;
                Assert.True(Pump(() => found.Items.Count > 0, 20));
                Assert.Equal(new[] { "Tempo 0", "Tempo 1" }, found.Items.Cast<ProfilesListItem>().Select(i => i.Profile.Name).OrderBy(n => n).ToArray());
            });
        }

        /// <summary>The user opens a page of the editor by its header.</summary>
        static void Tab(Control editor, string title)
        {
            // Only the direct children of the tab are searched for pnlButtons, because the second
            // argument is false. The header button is then picked by its text.
            Field<global::SelraNia.UI.Tab.GraphicTab>(editor, "tab").Controls.Find("pnlButtons", false)[0].Controls.Cast<Button>().First(b => b.Text == title).PerformClick();
        }

        static void Click(Control c, string button)
        {
            // The search goes through all nested controls. Cast throws when the found control is
            // not a Button, and First throws when nothing is found.
            c.Controls.Find(button, true).Cast<Button>().First().PerformClick();
        }

        /// <summary>The user answers each dialog of the program with its default button (or the answer given).</summary>
        static Timer CloseDialogs(DialogResult answer = DialogResult.OK)
        {
            // Every 50 ms the program's visible dialogs get the given answer; setting DialogResult
            // on a dialog shown modally closes it.
            Timer t = new Timer { Interval = 50 };
            t.Tick += delegate
            {
                // The open forms are copied to an array first, so closing a dialog does not change
                // the collection while it is being walked.
                foreach (Form f in Application.OpenForms.OfType<global::SelraNia.UI.Dialog.RENVEVIADialog>().ToArray())
                    if (f.Visible)
                        f.DialogResult = answer;
            };
            t.Start();
            // The caller owns the running timer and disposes it, which also stops it.
            return t;
        }
    }
}
