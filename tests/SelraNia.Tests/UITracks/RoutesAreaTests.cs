using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Data.Track;
using Data.User;
using NetSync;
using SelraNia.Tests.NetSync;
using SelraNia.Tests.UIMain;
using SelraNia.UI;
using SelraNia.UI.FilterPanel;
using SelraNia.UI.Tracks.Internet;
using SelraNia.UI.Tracks.Internet.Find;
using SelraNia.UI.Tracks.Local;
using SelraNia.UI.Tracks.Local.GraphicTracksList;
using SelraNia.UI.Tracks.LocalDetail;
using Xunit;
using static SelraNia.Tests.UIMain.MainWindowHost;

namespace SelraNia.Tests.UITracks
{
    /// <summary>
    /// The routes area of the main window: the local routes with the detail of the chosen one, the
    /// internet search and the download of a found route, against the sync server stand-in.
    /// </summary>
    [Collection("UI")]
    public class RoutesAreaTests : IClassFixture<SyncServerFixture>
    {
        readonly SyncServerFixture fx;

        public RoutesAreaTests(SyncServerFixture fixture)
        {
            fx = fixture;
            fx.UseClientData();
            Directory.CreateDirectory(Path.Combine(fx.ClientData, "Users", "Hidden"));
        }

        /// <summary>The program's parts set to these for the body, a main window shown, then put back.</summary>
        void WithMainWindow(TracksManager local, Action<frmMain, NetSynchronization, NetTransfareManager> body)
        {
            NetSynchronization sync = new NetSynchronization();
            UsersManager users = new UsersManager();
            NetTransfareManager transfers = new NetTransfareManager(users, sync, new global::Data.Record.TrainingRecordManager(new DirectoryInfo(fx.ClientData)));
            MainWindowHost.Run(new Dictionary<string, object>
            {
                { "users", users }, { "usersHidden", new UsersManager() }, { "netSync", sync }, { "transfares", transfers },
                { "localTracks", local }, { "netTracks", new TrackNetManager(local) }, { "errorManager", new global::Data.Error.ProgramErrorManager() },
                { "lstCountry", Countries() }, { "mainForm", null }, { "devices", new global::Device.DeviceManagersList() },
            }, main => body(main, sync, transfers));
        }

        static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>A route of points 200 m apart climbing 5 m a point from 200 m.</summary>
        static Track Route(string name, int points)
        {
            Track t = new Track();
            t.Name = name;
            for (int i = 0; i < points; i++)
            {
                AltitudePoint p = new AltitudePoint(0, 200 + 5 * i);
                p.SetLanLon(50.0 + i * 0.0018, 14.0, 200 + 5 * i);
                t.AltitudePoints.Add(p);
            }
            t.AltitudePoints.Redistance();
            return t;
        }

        static Track Saved(string dir, string name, int points)
        {
            Track t = Route(name, points);
            Assert.True(Track.Save(t, Directory.CreateDirectory(Path.Combine(dir, name)).FullName));
            return t;
        }

        [Fact]
        public void LocalRoutesListTheSavedRoutesAndTheChosenOneIsShownAndOpenedInTheEditor()
        {
            string dir = TestData.NewDir("RoutesLocal").FullName;
            TracksManager local = new TracksManager();
            local.Add(Saved(dir, "Hill", 12));
            local.Add(Saved(dir, "Flat", 6));
            WithMainWindow(local, (main, sync, transfers) =>
            {
                Press(main, "Routes");
                tabLocal page = Find<tabLocal>(main).Single();
                Assert.True(page.Visible);
                GraphicTracksList list = Find<GraphicTracksList>(page).Single();
                Assert.Equal(new[] { "Flat", "Hill" }, list.Items.Cast<LocalTracksListItem>().Select(i => i.Track.Name).OrderBy(n => n));

                foreach (string name in new[] { "Flat", "Hill" })
                {
                    Press(main, "Routes");
                    Call(page, "Painter_ItemClick", list.Items.Cast<LocalTracksListItem>().Single(i => i.Track.Name == name));
                    TrackDetail detail = page.Detail;
                    Assert.Equal(name, detail.Controls.Find("lbName", true)[0].Text);
                    Assert.Same(detail.Track, ((SelraNia.UI.Tracks.LocalDetail.TrackProfileBox.TrackProfileBox)detail.Controls.Find("profile", true)[0]).Track);
                    // A second route opened lets go of the first in the editor.
                    // The window takes input again once the wait box of the last opening is gone.
                    Assert.True(Pump(() => main.Enabled));
                    Press(detail, "Open in the route editor");
                    Assert.True(main.PanelEditor.EditActive);
                    Assert.Equal(name, main.PanelEditor.EditorControler.Track.Name);
                }

                // The marker dragged past the end of the shorter route opened next goes to its end,
                // and the box tells of the move.
                var profile = (SelraNia.UI.Tracks.LocalDetail.TrackProfileBox.TrackProfileBoxPosition)page.Detail.Controls.Find("profile", true)[0];
                profile.TrackPosition = 2000;
                int moved = 0;
                profile.onPositionChange += delegate { moved++; };
                Press(main, "Routes");
                Call(page, "Painter_ItemClick", list.Items.Cast<LocalTracksListItem>().Single(i => i.Track.Name == "Flat"));
                Assert.Equal(profile.Track.Distance, profile.TrackPosition);
                Assert.True(moved > 0);
            });
        }

        /// <summary>Searches with the filters given (text box name, text) and waits for a list that is not empty.</summary>
        static int[] Search(tabFind search, params string[] boxes)
        {
            NetFindResultList found = Find<NetFindResultList>(search).Single();
            Call(search, "btnClearFilters_Click", null, EventArgs.Empty);
            Find<ImagePanelCheck>(search).Single(c => c.Name == "filterVideo").Checked = false;
            for (int i = 0; i < boxes.Length; i += 2)
            {
                TextBox t = Find<TextBox>(search).Single(c => c.Name == boxes[i]);
                Call(search, "txtFilter_Enter", t, EventArgs.Empty);
                t.Text = boxes[i + 1];
            }
            Call(search, "btnFilter_Click", null, EventArgs.Empty);
            Pump(() => found.Items.Count > 0);
            return found.Items.Cast<NetFindResultListItem>().Select(i => i.Track.GID).ToArray();
        }

        [Fact]
        public void AnUploadedRouteIsFoundByNameAndLengthAndItsDownloadLandsInTheLocalList()
        {
            fx.UseClientData();
            Directory.CreateDirectory(fx.ServerPath("routes", "90"));
            File.WriteAllText(fx.ServerPath("routes", "90", "info.json"), "{\"id\":90,\"name\":\"Long ridge\",\"length\":8000,\"version\":1}");
            Track sent = Saved(TestData.NewDir("RoutesSent").FullName, "Ridge climb", 16);
            TracksManager others = new TracksManager();
            others.Add(sent);
            TracksManager local = new TracksManager();
            WithMainWindow(local, (main, sync, transfers) =>
            {
                // Another rider's program sends the route (3 km) behind the certification gate.
                bool sentAll = false;
                transfers.OnTrackTransfareFinish += delegate { sentAll = true; };
                transfers.UploadTrack(others, sent);
                Assert.True(RunPumping(sync, () => sentAll));
                Assert.True(sent.GID > 0);

                Press(main, "Routes");
                Press(main, "Find routes");
                tabFind search = Find<tabFind>(main).Single();
                Assert.Equal(new[] { sent.GID }, Search(search, "txtFilterName", "climb"));
                Assert.Equal(new[] { sent.GID }, Search(search, "txtFilterLenghtFrom", "2", "txtFilterLenghtTo", "4"));
                Assert.Equal(new[] { 90 }, Search(search, "txtFilterLenghtFrom", "5"));

                // The found route chosen: its download shows its progress and lands in the local list.
                Search(search, "txtFilterName", "climb");
                Call(search, "Painter_ItemClick", Find<NetFindResultList>(search).Single().Items[0]);
                Assert.Single(Find<SelraNia.UI.Tracks.Download.tabDownloadProgress>(main));
                Assert.True(RunPumping(sync, () => local.GetTrackByGID(sent.GID) != null));
                GraphicTracksList list = Find<GraphicTracksList>(Find<tabLocal>(main).Single()).Single();
                Assert.True(Pump(() => list.Items.Cast<LocalTracksListItem>().Any(i => i.Track.GID == sent.GID)));
                Assert.Equal(16, local.GetTrackByGID(sent.GID).AltitudePoints.Count);
            });
        }

        [Fact]
        public void APlaceTypedAndSearchedForEndsWithAnEmptyListWhenTheMapsServiceDoesNotAnswer()
        {
            // The maps service is reached through a proxy that refuses, so the test needs no network.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9", true);
            try
            {
                WithMainWindow(new TracksManager(), (main, sync, transfers) =>
                {
                    Press(main, "Routes");
                    Press(main, "Find a place");
                    tabResult page = Find<tabResult>(main).Single();
                    Find<TextBox>(page).Single(t => t.Name == "txtPlace").Text = "Prague";
                    Press(page, "Find");
                    Assert.Single(Find<FindProgressPanel>(page));
                    // No maps service answers here: the finder ends the search with no results, the wait panel goes.
                    Assert.True(Pump(() => !Find<FindProgressPanel>(page).Any()));
                    Assert.Equal("Prague", Field<SelraNia.UI.Panels.GraphicLabel>(page, "lbTarget").LabelText);
                    Assert.Empty(Find<LocationResultList>(page).Single().Items);
                });
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }
    }
}
