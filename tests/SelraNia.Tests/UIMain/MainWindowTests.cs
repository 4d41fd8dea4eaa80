/*
 * Runs the real main window against program parts built for each test and checks where its screens
 * lead. Importing a GPX file opens it in the route editor, and uploading a route keeps the id the
 * server returns. The riders list edits and deletes riders, and the online rides list shows the
 * rider's server rides and opens the one picked. Server content is written under fx.ServerPath
 * before the window starts. 50 ms timers act for the user inside modal windows, and reflection
 * reaches private fields and handlers.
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
using SelraNia.UI;
using SelraNia.UI.Dialog;
using SelraNia.UI.GraphicList;
using SelraNia.UI.TrackEditorUI.RouteImport;
using SelraNia.UI.TrainingUI.Profile.NetTraining;
using Data.NetTraining;
using Data.NetTraining.NetProfileRide;
using SelraNia.UI.User.GraphicUserRegionList;
using Xunit;
using static SelraNia.Tests.UIMain.MainWindowHost;

namespace SelraNia.Tests.UIMain
{
    /// <summary>
    /// The main window hands on what its screens ask for: the route editor's import and upload,
    /// the riders list's edit and delete. The program's parts (SelraNia.Program) are set for each
    /// test, with the sync server stand-in behind NetSync, and put back after it.
    /// </summary>
    [Collection("UI")]
    public class MainWindowTests : IClassFixture<SyncServerFixture>
    {
        readonly SyncServerFixture fx;

        public MainWindowTests(SyncServerFixture fixture)
        {
            fx = fixture;
            fx.UseClientData();
            Directory.CreateDirectory(Path.Combine(fx.ClientData, "Users", "Hidden"));
        }

        /// <summary>
        /// Runs the body with the program's parts set to these and a main window shown, then puts
        /// the parts back.
        /// </summary>
        void WithMainWindow(UsersManager users, TracksManager local, Action<frmMain, NetSynchronization, NetTransfareManager> body)
        {
            // The transfer manager shares the users and sync objects with the window and is handed
            // to the body so tests can watch its events.
            NetSynchronization sync = new NetSynchronization();
            NetTransfareManager transfers = new NetTransfareManager(users, sync, new global::Data.Record.TrainingRecordManager(new DirectoryInfo(fx.ClientData)));
            MainWindowHost.Run(new Dictionary<string, object>
            {
                { "users", users }, { "usersHidden", new UsersManager() }, { "netSync", sync },
                { "transfares", transfers }, { "localTracks", local }, { "netTracks", new TrackNetManager(local) },
                { "errorManager", new global::Data.Error.ProgramErrorManager() },
                { "lstCountry", Countries() }, { "mainForm", null },
                { "devices", new global::Device.DeviceManagersList() },
            }, main => body(main, sync, transfers));
        }

        /// <summary>
        /// Builds a route whose points are 0.001 degrees of latitude apart and climb 1 m each, so
        /// four points run from 200 to 203. Every point starts at distance 0, and Redistance then
        /// sets the distances from the coordinates.
        /// </summary>
        static Track Route(string name, int points)
        {
            Track t = new Track();
            t.Name = name;
            for (int i = 0; i < points; i++)
            {
                AltitudePoint p = new AltitudePoint(0, 200 + i);
                p.SetLanLon(50.0 + i * 0.001, 14.0, 200 + i);
                t.AltitudePoints.Add(p);
            }
            t.AltitudePoints.Redistance();
            return t;
        }

        [Fact]
        public void ImportOfTheRouteEditorOpensTheImportedRouteInTheEditor()
        {
            string gpx = Path.Combine(TestData.NewDir("MainImport").FullName, "Ridge.gpx");
            // The file has three track points, so the editor must end up with three altitude
            // points, and its file name gives the route name Ridge.
            File.WriteAllText(gpx, "<gpx creator=\"test\"><trk><trkseg>" +
                "<trkpt lat=\"50.0\" lon=\"14.0\"><ele>200</ele></trkpt>" +
                "<trkpt lat=\"50.001\" lon=\"14.0\"><ele>205</ele></trkpt>" +
                "<trkpt lat=\"50.002\" lon=\"14.0\"><ele>212</ele></trkpt>" +
                "</trkseg></trk></gpx>");
            fx.UseClientData();
            WithMainWindow(new UsersManager(), new TracksManager(), (main, sync, transfers) =>
            {
                int imports = 0;
                using (Timer t = new Timer { Interval = 50 })
                {
                    // The user picks a GPX file in the import window and goes on.
                    t.Tick += delegate
                    {
                        frmRouteImport import = Application.OpenForms.OfType<frmRouteImport>().FirstOrDefault(f => f.Visible);
                        if (import == null)
                            return;
                        // Counts every tick that finds the import window. The assert expects
                        // exactly one, so clicking Next must close the window.
                        imports++;
                        ((RadioButton)import.Controls.Find("chkGPX", true)[0]).Checked = true;
                        ((RadioButton)import.Controls.Find("chkInterfaceFILE", true)[0]).Checked = true;
                        ((pnlDeviceSelect)import.Controls[0]).selectedImportObject.FilePath = new string[] { gpx };
                        ((Button)import.Controls.Find("btnNext", true)[0]).PerformClick();
                    };
                    t.Start();
                    // The timer's ticks do the picking in the import window that the editor's
                    // Import button opens, and they run while PerformClick has not yet returned.
                    Press(main, "Route editor");
                    ((Button)main.PanelEditor.Controls.Find("btnImport", true)[0]).PerformClick();
                }
                Assert.Equal(1, imports);
                // EditActive shows the imported route is open for editing, not just listed.
                Assert.True(main.PanelEditor.EditActive);
                Track edited = main.PanelEditor.EditorControler.Track;
                Assert.Equal("Ridge", edited.Name);
                Assert.Equal(3, edited.AltitudePoints.Count);
            });
        }

        [Fact]
        public void UploadOfTheRouteEditorSendsTheRouteAndItsNewIdIsKept()
        {
            string routes = TestData.NewDir("MainUpload").FullName;
            fx.UseClientData();
            Track route = Route("Hill", 4);
            // The route is saved into its own folder first, so it has a Dir that is reloaded at
            // the end.
            Assert.True(Track.Save(route, Directory.CreateDirectory(Path.Combine(routes, "Hill")).FullName));
            TracksManager local = new TracksManager();
            local.Add(route);
            WithMainWindow(new UsersManager(), local, (main, sync, transfers) =>
            {
                List<NetTrackTransfareControl> finished = new List<NetTrackTransfareControl>();
                // The finish event marks the end of the upload, and RunPumping pumps messages
                // until it has fired.
                transfers.OnTrackTransfareFinish += delegate(NetTrackTransfareControl c) { finished.Add(c); };
                Press(main, "Route editor");
                main.PanelEditor.EditTrack(route);
                Press(main.PanelEditor, "Upload");
                Assert.True(RunPumping(sync, () => finished.Count > 0));
            });
            // A positive GID shows the server gave the route an id.
            Assert.True(route.GID > 0);
            // The server holds the route under a folder named by that id.
            Assert.True(File.Exists(fx.ServerPath("routes", route.GID.ToString(), "route.xml")));
            // Reloading from disk shows the new id was also written into the local route file.
            Assert.Equal(route.GID, Track.Load(route.Dir, true, false).GID);
        }

        [Fact]
        public void RidersListEditsTheChosenRiderAndDeletesARiderOnceConfirmed()
        {
            fx.UseClientData();
            UsersManager users = new UsersManager();
            foreach (string name in new[] { "eva", "karel" })
            {
                global::Data.User.User u = new global::Data.User.User();
                u.UserName = name;
                // GID is assigned while SerializationActive is on, and the flag is turned off
                // again before Save.
                global::Data.User.User.SerializationActive = true;
                u.GID = name == "eva" ? 7 : 8;
                global::Data.User.User.SerializationActive = false;
                u.Save();
                users.Add(u);
            }
            WithMainWindow(users, new TracksManager(), (main, sync, transfers) =>
            {
                Press(main, "Users");
                GraphicUserRegionList list = Find<GraphicUserRegionList>(main).Single();
                // The riders combo box is private, so reflection reads it to check that it follows
                // the list.
                ComboBox riders = (ComboBox)typeof(frmMain).GetField("cmbUsers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                Assert.Equal(2, list.Items.Count);

                GraphicUserRegionListItem karel = list.Items.Cast<GraphicUserRegionListItem>().Single(i => i.User.UserName == "karel");
                // Edit on a row must select the same rider in the window's combo box.
                Click(karel, "rectButtonEdit");
                Assert.Equal("karel", ((global::Data.User.User)riders.SelectedItem).UserName);

                using (Timer yes = new Timer { Interval = 50 })
                {
                    // Delete asks for confirmation, and the timer clicks Yes on whatever message
                    // is visible.
                    yes.Tick += delegate
                    {
                        RENVEVIADialog dlg = Application.OpenForms.OfType<RENVEVIADialog>().FirstOrDefault(f => f.Visible);
                        if (dlg != null)
                            ((Button)dlg.Controls.Find("btnYes", true)[0]).PerformClick();
                    };
                    yes.Start();
                    Click(karel, "rectButtonDel");
                }
                // One more message pump runs before the list and the combo box are checked for the
                // deletion.
                Application.DoEvents();
                Assert.Equal("eva", ((global::Data.User.User)list.Items.Cast<GraphicUserRegionListItem>().Single().User).UserName);
                Assert.Equal(new[] { "eva" }, riders.Items.Cast<global::Data.User.User>().Select(u => u.UserName));
            });
        }

        [Fact]
        public void OnlineRidesListTheRidersRidesOfTheServerAndThePickedOneIsRidden()
        {
            fx.UseClientData();
            Directory.CreateDirectory(fx.ServerPath("users"));
            // The server user file carries the same name and password as the local rider added
            // below.
            new System.Xml.Linq.XElement("User", new System.Xml.Linq.XElement("UserName", "gina"), new System.Xml.Linq.XElement("GID", 12),
                new System.Xml.Linq.XElement("Password", "hash-of-gina")).Save(fx.ServerPath("users", "gina.xml"));
            Directory.CreateDirectory(fx.ServerPath("rides"));
            NetProfileTraining offered = new NetProfileTraining();
            offered.ID = 5;
            offered.Name = "Evening loop";
            offered.OwnerUserName = "gina";
            File.WriteAllText(fx.ServerPath("rides", "5.xml"), offered.SaveToString());
            // A second ride belongs to another owner, and Single() below fails if the list shows
            // it.
            NetProfileTraining others = new NetProfileTraining();
            others.ID = 6;
            others.OwnerUserName = "hugo";
            File.WriteAllText(fx.ServerPath("rides", "6.xml"), others.SaveToString());
            UsersManager users = new UsersManager();
            users.Add(new User { UserName = "gina", Password = "hash-of-gina" });
            WithMainWindow(users, new TracksManager(), (main, sync, transfers) =>
            {
                // The group ride button, once its licence gate has let the rider through.
                typeof(frmMain).GetMethod("pnlTrainingSelect_onProfileNetTraining", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { null, EventArgs.Empty });
                NetRidesBrowser browser = Find<NetRidesBrowser>(main).Single();
                Assert.True(browser.Visible);
                // RunPumping pumps messages until the browser list has rows.
                Assert.True(RunPumping(sync, () => browser.Items.Count > 0));
                netRideTrainingItem row = (netRideTrainingItem)browser.Items.Cast<GraphicListItem>().Single();
                Assert.Equal("Evening loop", row.Training.Name);

                // Both device managers are added only for the ride step, and the finally block
                // shuts them down again.
                global::Device.DeviceManagersList devices = Part<global::Device.DeviceManagersList>("devices");
                devices.AddManager(new global::Device.TalroDor.TalroDorDeviceManager());
                devices.AddManager(new global::Device.ANTDevice.AntDevicesManager());
                try
                {
                    NetProfileRide picked = null;
                    browser.onRideSelect += delegate(NetProfileRide r) { picked = r; };
                    // The protected mouse-down and double-click handlers of the browser's painter
                    // are invoked at point (10,10), and the assert expects this to pick the only
                    // row.
                    MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
                    MethodInfo dbl = typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic);
                    down.Invoke(browser.Painter, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });
                    dbl.Invoke(browser.Painter, new object[] { EventArgs.Empty });
                    // The selection event must carry the very training shown in the row.
                    Assert.Same(row.Training, picked);
                    object training = typeof(frmMain).GetField("pnlTraining", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                    Assert.IsType<NetProfileTrainingPanel>(training);
                    // The panel opened for that ride must hold it in its private ride field.
                    Assert.Same(picked, typeof(NetProfileTrainingPanel).GetField("ride", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(training));
                }
                finally
                {
                    // The ride's device step found the ANT stick stand-in: it is shut for the tests after.
                    devices.TalroDorManager.Dispose();
                    // ToArray copies the allocated devices before each one is shut down, and the
                    // list is cleared afterwards.
                    foreach (ANT_Managed_Library.ANT_Device s in global::Device.ANTDevice.GlobalANT.freeAlocatedDevices.ToArray())
                    {
                        ANT_Managed_Library.ANT_Device stick = s;
                        ANT_Managed_Library.ANT_Device.shutdownDeviceInstance(ref stick);
                    }
                    global::Device.ANTDevice.GlobalANT.freeAlocatedDevices.Clear();
                }
            });
        }

        /// <summary>A mouse click in the middle of a button the row draws.</summary>
        static void Click(GraphicUserRegionListItem row, string button)
        {
            // The row is drawn once onto a 600 by 80 bitmap before the button rectangles are read.
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(600, 80))
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                row.Draw(new PaintEventArgs(g, new System.Drawing.Rectangle(0, 0, 600, 80)), false);
            System.Drawing.Rectangle r = (System.Drawing.Rectangle)typeof(GraphicUserRegionListItem)
                .GetField(button, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(row);
            // The click lands in the centre, so a rectangle at (500,20) measuring 40 by 40 is hit
            // at (520,40).
            MouseEventArgs at = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            // Move, down and up are sent in that order, as a real mouse sends them.
            row.MouseMove(at);
            row.MouseDown(at);
            row.MouseUp(at);
        }
    }
}
