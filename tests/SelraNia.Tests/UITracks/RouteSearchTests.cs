/*
 * Drives the internet route search panel against a local sync server fixture. The test writes two
 * routes' info JSON on the server, only one of them with a video. It shows the panel in a form and
 * polls its result list until results arrive. It then types a name filter, clears the video filter
 * and presses Filter, calling private handlers by reflection. Finally a simulated click on an item
 * must raise OnNetTrackClick with that route's info.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Data.Track;
using SelraNia.Tests.NetSync;
using SelraNia.UI.FilterPanel;
using SelraNia.UI.Tracks.Internet.Find;
using Xunit;

namespace SelraNia.Tests.UITracks
{
    /// <summary>
    /// The internet route search (tabFind) against the web service stand-in on 127.0.0.1.
    /// </summary>
    [Collection("UI")]
    public class RouteSearchTests
    {
        static readonly Type program = typeof(global::SelraNia.UI.frmMain).Assembly.GetType("SelraNia.Program", true);

        static void SetProgram(string field, object value)
        {
            program.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        /// <summary>
        /// Looks up the method on the object's own runtime type, private instance members only, and
        /// passes args as given, so a null sender is passed through as null.
        /// </summary>
        static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        static T Find<T>(Control c, string name) where T : Control
        {
            // Takes the first control with that name anywhere below c and throws when there is
            // none.
            return (T)c.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Polls for up to 30 seconds, pumping messages so results that arrive in the background
        /// can reach the list. It returns the last ids seen even on timeout, so the caller's
        /// assertion shows what was listed.
        /// </summary>
        static int[] Found(NetFindResultList list, Func<int[], bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            int[] ids = new int[0];
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                ids = list.Items.Select(i => ((NetFindResultListItem)i).Track.GID).ToArray();
                if (done(ids))
                    break;
                Thread.Sleep(20);
            }
            return ids;
        }

        static void Route(SyncServerFixture fx, int id, string name, bool video)
        {
            Directory.CreateDirectory(fx.ServerPath("routes", id.ToString()));
            // Every route gets the same figures apart from id and name; the video field is added
            // only when video is true, which is what the video filter tells apart.
            File.WriteAllText(fx.ServerPath("routes", id.ToString(), "info.json"),
                "{\"id\":" + id + ",\"name\":\"" + name + "\",\"owner\":\"anna\",\"ownerid\":3,\"length\":8000,\"avgslope\":2,\"maxslope\":6,\"upclimb\":150,\"rating\":4,\"ratingcount\":2,\"certification\":\"new\",\"version\":1,\"difficulty\":2"
                + (video ? ",\"video\":\"" + fx.Server.BaseUrl + "/video/" + id + "\"" : "") + "}");
        }

        [Fact]
        public void SearchListsTheRoutesFoundAndHandsOnTheChosenOne()
        {
            using (SyncServerFixture fx = new SyncServerFixture())
            {
                Route(fx, 31, "Alpine climb", true);
                Route(fx, 32, "Flat lap", false);
                SetProgram("errorManager", new global::Data.Error.ProgramErrorManager());
                SetProgram("lstCountry", new global::SelraNia.UI.CountryList.CountryManager());
                TracksManager local = new TracksManager();

                using (Form form = new Form())
                {
                    tabFind search = new tabFind(new TrackNetManager(local), local);
                    search.Dock = DockStyle.Fill;
                    form.Controls.Add(search);
                    form.Show();
                    NetFindResultList list = Find<NetFindResultList>(search, "resultList");

                    // Opening the search looks for the routes with a video.
                    Assert.Equal(new[] { 31 }, Found(list, ids => ids.Length > 0));

                    TextBox name = Find<TextBox>(search, "txtFilterName");
                    // Called before the text is set, as entering the box would be, so the typed
                    // text is not disturbed by the enter handler afterwards.
                    Call(search, "txtFilter_Enter", name, EventArgs.Empty);
                    name.Text = "lap";
                    Find<ImagePanelCheck>(search, "filterVideo").Checked = false;
                    Call(search, "btnFilter_Click", null, EventArgs.Empty);
                    // The name "lap" with the video filter off leaves only route 32, "Flat lap".
                    Assert.Equal(new[] { 32 }, Found(list, ids => ids.Length > 0));

                    TrackNetInfo chosen = null;
                    search.OnNetTrackClick += delegate (TrackNetInfo t) { chosen = t; };
                    // The item's click handler is what raises OnNetTrackClick with that route's
                    // TrackNetInfo.
                    Call(search, "Painter_ItemClick", list.Items[0]);
                    Assert.Equal("Flat lap", chosen.Name);
                }
            }
        }
    }
}
