/*
 * Tests for the route editor control, driven through its public members, its tool-strip buttons
 * and, by reflection, the program's private static fields. Each test builds a synthetic route with
 * Route and hands it to EditTrack, which gives the editor a working copy. It then works that copy
 * through the editor's tools and checks that undo restores the earlier state. Modal message boxes
 * are answered by a timer from Answer, so a test never stops to wait for a person. The save tests
 * point the user routes folder and Program.localTracks at a fresh directory, so a saved route can
 * be read back from disk and from the manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Data.Track;
using SelraNia.UI.Dialog;
using SelraNia.UI.TrackEditorUI;
using SelraNia.UI.TrackEditorUI.Tools;
using Xunit;

namespace SelraNia.Tests.UITrackEditor
{
    /// <summary>
    /// The route editor as the main window holds it (TrackEditorControl): opening a route, the
    /// tools with undo, saving into the local routes.
    /// </summary>
    [Collection("UI")]
    public class TrackEditorTests
    {
        /// <summary>
        /// Resolved once by name and required to exist (the true argument throws otherwise), so a
        /// renamed Program class fails every test at type load instead of later with a null.
        /// </summary>
        static readonly Type program = typeof(SelraNia.UI.frmMain).Assembly.GetType("SelraNia.Program", true);

        /// <summary>
        /// The editor brings the program's main window forward and disables it during long operations.
        /// </summary>
        public TrackEditorTests()
        {
            // The field is static and outlives each test, so a placeholder form is set only when
            // no earlier test has already put one there.
            FieldInfo main = program.GetField("mainForm", BindingFlags.Static | BindingFlags.NonPublic);
            if (main.GetValue(null) == null)
                main.SetValue(null, new Form());
        }

        static TracksManager NewLocalRoutes(out string routesDir)
        {
            // Each call gets a new directory and a new TracksManager, so a test starts with no
            // local routes and cannot see routes saved by another test.
            routesDir = TestData.NewDir("Routes").FullName;
            global::Data.Utils.SetUserRoutesDir(routesDir);
            TracksManager local = new TracksManager();
            // Installing the manager in Program.localTracks is what lets the editor's Save add the
            // route to it, and the tests read that route back from the returned instance.
            program.GetField("localTracks", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, local);
            return local;
        }

        /// <summary>
        /// Builds a route of the given length with latitude 50.0, 50.001, 50.002, … at a fixed
        /// longitude and altitude 200, 201, 202, …, so each point is distinct and the route climbs
        /// by one per point.
        /// </summary>
        static Track Route(int points)
        {
            Track t = new Track();
            for (int i = 0; i < points; i++)
            {
                AltitudePoint p = new AltitudePoint(0, 200 + i);
                p.SetLanLon(50.0 + i * 0.001, 14.0, 200 + i);
                t.AltitudePoints.Add(p);
            }
            // Runs once, after every point has been added, so the Distance values and the route
            // length that later tests compare are read only after this call.
            t.AltitudePoints.Redistance();
            return t;
        }

        /// <summary>
        /// Depth-first over the whole control tree, yielding each matching child before its
        /// descendants; the starting control itself is never yielded.
        /// </summary>
        static IEnumerable<T> Find<T>(Control c) where T : Control
        {
            foreach (Control child in c.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T t in Find<T>(child))
                    yield return t;
            }
        }

        /// <summary>
        /// Presses the buttons given, in turn, in the program's dialogs while they are shown modally.
        /// </summary>
        static Timer Answer(params string[] buttons)
        {
            // Button names are taken in order, one per tick; a tick that finds no visible dialog
            // or an empty queue does nothing and leaves the timer running until it is disposed.
            Queue<string> q = new Queue<string>(buttons);
            // A Windows Forms timer ticks on the UI thread, and the modal dialog's own message
            // loop keeps pumping those ticks while ShowDialog blocks the test, so the dialog can
            // be answered from inside.
            Timer t = new Timer();
            t.Interval = 50;
            t.Tick += delegate
            {
                RENVEVIADialog dlg = Application.OpenForms.OfType<RENVEVIADialog>().FirstOrDefault(f => f.Visible);
                // Find(...)[0] throws when the dialog has no button of that name, which fails the
                // test rather than leaving it waiting.
                if (dlg == null || q.Count == 0)
                    return;
                ((Button)dlg.Controls.Find(q.Dequeue(), true)[0]).PerformClick();
            };
            // The caller disposes the returned timer through using, and disposing it stops the
            // ticks.
            t.Start();
            return t;
        }

        [Fact]
        public void PointToolsEditACopyOfTheRouteWithUndo()
        {
            using (TrackEditorControl ctl = new TrackEditorControl())
            {
                Track original = Route(3);
                ctl.EditTrack(original);
                TrackEditorEditControl edit = ctl.EditorControler;
                Track t = edit.Track;
                // EditTrack works on a copy: edits must reach the editor's Track and never the
                // route that was passed in, which the later check on original confirms.
                Assert.NotSame(original, t);
                Assert.Contains(Find<SelraNia.UI.GraphicList.GraphicList>(edit), l => l.Items.Count == 3);

                // Only points 0 and 1 are selected, so the lock must reach exactly those two and
                // leave point 2 unlocked.
                t.AltitudePoints[0].Selected = true;
                t.AltitudePoints[1].Selected = true;
                EditorPointsMenu menu = Find<EditorPointsMenu>(edit).Single();
                menu.AltSetLock();

                Assert.True(t.AltitudePoints[0].AltitudeLocked && t.AltitudePoints[1].AltitudeLocked);
                Assert.False(t.AltitudePoints[2].AltitudeLocked);
                Assert.False(original.AltitudePoints[0].AltitudeLocked);
                Assert.True(ctl.TrackModified);

                // A single undo reverses the whole lock command, not one point at a time.
                edit.Editor.EditUndo();
                Assert.False(t.AltitudePoints[0].AltitudeLocked);
            }
        }

        [Fact]
        public void CloseTheLoopAddsTheStartOnceAsAStep()
        {
            using (TrackEditorControl ctl = new TrackEditorControl())
            {
                ctl.EditTrack(Route(3));
                TrackEditorEditControl edit = ctl.EditorControler;
                Track t = edit.Track;
                // The road tools sit in a ToolStrip named toolRoad inside the single
                // EditorToolFunctions panel, and their buttons are looked up by item name.
                ToolStrip tools = Find<EditorToolFunctions>(edit).Single().Controls.Find("toolRoad", true).OfType<ToolStrip>().Single();
                ToolStripItem toStart = tools.Items["toolToStart"];

                // On the open 3-point route this appends a fourth point with the start's latitude
                // after the last point, so its distance is greater than that of point 2.
                toStart.PerformClick();
                Assert.Equal(4, t.AltitudePoints.Count);
                Assert.Equal(t.AltitudePoints[0].Latitude, t.AltitudePoints[3].Latitude);
                Assert.True(t.AltitudePoints[3].Distance > t.AltitudePoints[2].Distance);
                Assert.True(edit.Editor.EditUndoEnabled);

                // A closed loop is not closed again.
                toStart.PerformClick();
                // The second click adds nothing, and one undo below already returns to 3 points,
                // which shows that the no-op click also recorded no undo step.
                Assert.Equal(4, t.AltitudePoints.Count);
                tools.Items["toolUndo"].PerformClick();
                Assert.Equal(3, t.AltitudePoints.Count);
            }
        }

        [Fact]
        public void SavedNewRouteGoesIntoItsFolderAndTheLocalRoutes()
        {
            string routesDir;
            TracksManager local = NewLocalRoutes(out routesDir);
            using (TrackEditorControl ctl = new TrackEditorControl())
            {
                // A null route opens an empty new one, which then gets a name and points here.
                ctl.EditTrack(null);
                TrackEditorEditControl edit = ctl.EditorControler;
                edit.IgnoreCheckUpload = true;
                edit.Track.Name = "Hill";

                // One point is not a route: the save is refused.
                edit.Track.AltitudePoints.Add(Route(1).AltitudePoints[0]);
                // The refusal shows a message box; Answer presses its btnOK so that Save can
                // return false.
                using (Answer("btnOK"))
                    Assert.False(edit.Save());
                Assert.Empty(local);

                // Points 1 and 2 of a fresh 3-point route continue the lone point at latitude
                // 50.0, giving a 3-point route with latitudes 50.0, 50.001 and 50.002.
                foreach (AltitudePoint p in Route(3).AltitudePoints.Skip(1).ToArray())
                    edit.Track.AltitudePoints.Add(p);
                using (Answer("btnOK"))
                    Assert.True(edit.Save());

                Track saved = local.Single();
                // After a successful save, the control's EditedTrack is the route now held by the
                // local manager, while the editor keeps editing its own separate copy, and the
                // modified flag is cleared.
                Assert.Same(saved, ctl.EditedTrack);
                Assert.NotSame(saved, edit.Track);
                Assert.False(ctl.TrackModified);
                // StartsWith rather than Equal, so the folder name may carry text after the
                // route's name.
                Assert.StartsWith(Path.Combine(routesDir, "Hill"), saved.Dir);
                // Reading the folder back from disk checks what was written, not just the object
                // held in memory.
                Track loaded = Track.Load(saved.Dir, true);
                Assert.Equal("Hill", loaded.Name);
                Assert.Equal(3, loaded.AltitudePoints.Count);
            }
        }
        [Fact]
        public void InterestPointDialogWritesThePointAndSaveCopiesItsSound()
        {
            string routesDir;
            TracksManager local = NewLocalRoutes(out routesDir);
            string sound = Path.Combine(TestData.NewDir("Sounds").FullName, "bell.wav");
            // Only the copy is checked below, so any small content will do for the sound file.
            File.WriteAllText(sound, "RIFF");
            using (TrackEditorControl ctl = new TrackEditorControl())
            {
                ctl.EditTrack(Route(3));
                TrackEditorEditControl edit = ctl.EditorControler;
                edit.IgnoreCheckUpload = true;
                edit.Track.Name = "Bells";
                InterestingPoint p = new InterestingPoint(100, "x", false);
                edit.Track.InterestingPoints.Add(p);

                // Shown non-modally, so the test can set the fields and press Save directly, with
                // no timer.
                using (SelraNia.UI.TrackEditorUI.InterestPoint.frmInterestPoint dlg = new SelraNia.UI.TrackEditorUI.InterestPoint.frmInterestPoint(edit.Track, p))
                {
                    dlg.Show();
                    dlg.Controls.Find("txtName", true)[0].Text = "Church";
                    ((NumericUpDown)dlg.Controls.Find("upDistance", true)[0]).Value = 0.2M;
                    ((Button)dlg.Controls.Find("btnSave", true)[0]).PerformClick();
                }
                Assert.Equal("Church", p.Name);
                // The 0.2 typed into upDistance is stored on the point as a distance of 200.
                Assert.Equal(200, p.Distance, 3);

                p.Sound = "bell.wav";
                // Sound holds the file name stored in the route, and EditSoundPath holds where the
                // file is now, which Save copies into the saved route's folder.
                p.EditSoundPath = sound;
                using (Answer("btnOK"))
                    Assert.True(edit.Save());
                Track saved = local.Single();
                Assert.True(File.Exists(saved.GetIneterstingPointSoundPath(saved.InterestingPoints.Single())));
                Assert.Equal("Church", Track.Load(saved.Dir, true).InterestingPoints.Single().Name);
            }
        }
        [Fact]
        public void SmoothingTakesTheOptimisedPointsAsAStep()
        {
            using (TrackEditorControl ctl = new TrackEditorControl())
            {
                Track route = Route(40);
                // Raising point 20 by 60 on a route that otherwise climbs 1 per point gives a
                // sudden step between points 19, 20 and 21.
                route.AltitudePoints[20].Altitude += 60; // a wall of over 50 %
                ctl.EditTrack(route);
                TrackEditorEditControl edit = ctl.EditorControler;
                Track t = edit.Track;
                ToolStrip tools = Find<EditorToolFunctions>(edit).Single().Controls.Find("toolRoad", true).OfType<ToolStrip>().Single();

                string maxSlopeAfter = null;
                Timer answer = new Timer();
                answer.Interval = 50;
                // The optimise dialog opens modally from the toolbar click, so this timer works it
                // from inside that dialog's message loop.
                answer.Tick += delegate
                {
                    Form dlg = Application.OpenForms.OfType<SelraNia.UI.TrackEditorUI.RouteOptimalize.frmRouteOptimalizeDialog>().FirstOrDefault(f => f.Visible);
                    if (dlg == null)
                        return;
                    // Stopped first, so a later tick cannot act on the dialog a second time while
                    // this handler is still clicking its buttons.
                    answer.Stop();
                    ((RadioButton)dlg.Controls.Find("chkAutoSmooth", true)[0]).Checked = true;
                    ((Button)dlg.Controls.Find("btSmooth", true)[0]).PerformClick();
                    // Read between Smooth and Save; it is only checked for non-null, as proof that
                    // the dialog was reached and handled.
                    maxSlopeAfter = dlg.Controls.Find("lbA_Slope_MAX", true)[0].Text;
                    ((Button)dlg.Controls.Find("btSave", true)[0]).PerformClick();
                };
                answer.Start();
                tools.Items["toolVyhladit"].PerformClick();
                answer.Dispose();

                Assert.NotNull(maxSlopeAfter);
                double max = 0;
                // Takes the steepest absolute slope between neighbouring points of the editor's
                // route, after the dialog's result has been taken over.
                for (int i = 1; i < t.AltitudePoints.Count; i++)
                    max = Math.Max(max, Math.Abs(global::Data.Utils.GetSlopeValue(t.AltitudePoints[i - 1].Distance, t.AltitudePoints[i].Distance, t.AltitudePoints[i - 1].Altitude, t.AltitudePoints[i].Altitude)));
                Assert.True(max <= 26, "steepest slope " + max);
                Assert.True(edit.Editor.EditUndoEnabled);
                edit.Editor.EditUndo();
                // route is the original passed to EditTrack, which still has the raised point 20,
                // so after undo the working copy must match it again.
                Assert.Equal(route.AltitudePoints[20].Altitude, t.AltitudePoints[20].Altitude, 3);
            }
        }
        [Fact]
        public void ReverseAndDuplicateLapAreStepsOfTheRoute()
        {
            using (TrackEditorControl ctl = new TrackEditorControl())
            {
                ctl.EditTrack(Route(3));
                TrackEditorEditControl edit = ctl.EditorControler;
                Track t = edit.Track;
                // Length and last latitude are captured before reversing, for comparison after the
                // reverse and after both undos.
                double length = t.Distance;
                double lastLat = t.AltitudePoints[2].Latitude;
                ToolStrip tools = Find<EditorToolFunctions>(edit).Single().Controls.Find("toolRoad", true).OfType<ToolStrip>().Single();

                tools.Items["toolRevert"].PerformClick();
                // Points are ordered by Distance because the reversed list's index order is not
                // what the test relies on: the new start is the point at distance 0, the old end.
                AltitudePoint start = t.AltitudePoints.OrderBy(p => p.Distance).First();
                Assert.Equal(0, start.Distance, 3);
                Assert.Equal(lastLat, start.Latitude, 6);
                Assert.Equal(length, t.Distance, 3);

                tools.Items["toolLap"].PerformClick();
                Assert.Equal(6, t.AltitudePoints.Count);
                // The lap adds the way from the reversed end back to its start, so the total is
                // more than twice the single length.
                Assert.True(t.Distance > 2 * length);

                // Undo runs in reverse order: the first undo removes the lap, the second undoes
                // the reverse.
                edit.Editor.EditUndo();
                Assert.Equal(3, t.AltitudePoints.Count);
                edit.Editor.EditUndo();
                Assert.Equal(lastLat, t.AltitudePoints.OrderBy(p => p.Distance).Last().Latitude, 6);
            }
        }

        /// <summary>
        /// Under Mono the wait box's thread shares the X connection: an Undo that moves the
        /// scrolled point list's scroll bar while the box is up must still end.
        /// </summary>
        [Fact]
        public void UndoWithThePointListScrolledDownEnds()
        {
            // The editor is docked in a shown 1000 x 700 form so that the point list gets real
            // size, layout and a working scroll bar.
            using (Form form = new Form())
            using (TrackEditorControl ctl = new TrackEditorControl())
            {
                ctl.Dock = DockStyle.Fill;
                form.Size = new System.Drawing.Size(1000, 700);
                form.Controls.Add(ctl);
                // The globe's panel goes with the editor that held it: a fresh one, as at the program's start.
                typeof(GoogleEarth.UI.GooglePlug).GetField("mainInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                form.Show();
                // 400 points lapped to 800 are enough for the list to need scrolling.
                ctl.EditTrack(Route(400));
                TrackEditorEditControl edit = ctl.EditorControler;
                ToolStrip tools = Find<EditorToolFunctions>(edit).Single().Controls.Find("toolRoad", true).OfType<ToolStrip>().Single();
                tools.Items["toolLap"].PerformClick();
                // Pumps messages so the list fills and lays itself out before its scroll bar is
                // read.
                Application.DoEvents();
                // Picked by its item count, 800, to tell the point list apart from any other
                // GraphicList in the editor.
                SelraNia.UI.GraphicList.GraphicList points = Find<SelraNia.UI.GraphicList.GraphicList>(edit).First(l => l.Items.Count == 800);
                ScrollBar bar = (ScrollBar)typeof(SelraNia.UI.GraphicList.GraphicList).GetField("ScrollBar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(points);
                // Maximum − LargeChange + 1 is the highest value a Windows Forms scroll bar can
                // reach by user scrolling, so the list is at its very bottom.
                bar.Value = bar.Maximum - bar.LargeChange + 1;
                Application.DoEvents();

                tools.Items["toolUndo"].PerformClick();
                // Undo must finish and return the route to its 400 points; a hang here shows up as
                // a test that never ends.
                Assert.Equal(400, edit.Track.AltitudePoints.Count);
                // The one map of the program outlives the editor that shows it.
                GoogleEarth.UI.GooglePlug.MainInstance.SetParentControl(null);
            }
        }
    }
}
