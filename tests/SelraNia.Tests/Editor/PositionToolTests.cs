/*
 * Drives TrackEditorController on a globe started by PluginHost. Mouse events are dispatched to
 * the plugin window, and the tests check the points added to the Track, the features in the
 * nettracks.kml document and the undo and redo state. Each Alt-click through GPSTool becomes one
 * edit step. With InsertingToRoads on, the point waits for the map page's nearest-road answer,
 * given here through RetPlacemark, before the step is taken. Steps added by hand with EditAddStep
 * follow the same undo and redo rules.
 */
using System.Windows.Forms;
using Data;
using Data.Track;
using GEPlugin;
using GoogleEarth.GEObjects.Editor;
using GoogleEarth.UI;
using SelraNia.Tests.GE;
using TrackEditor;
using Xunit;

namespace SelraNia.Tests.Editor
{
    /// <summary>
    /// The shared collection keeps these tests from running in parallel with others that use the
    /// plugin host.
    /// </summary>
    [Collection(PluginHost.Collection)]
    public class PositionToolTests
    {
        [Fact]
        public void AltClickInsertsPointThenUndoAndRedo()
        {
            GEPluginCoClass plugin;
            GooglePlug plug = PluginHost.StartGlobe(out plugin);

            Track track = new Track();
            AltitudePoint a = new AltitudePoint(0, 200);
            a.SetLanLon(50.0, 14.0, 200);
            AltitudePoint b = new AltitudePoint(0, 210);
            b.SetLanLon(50.01, 14.0, 210);
            track.AltitudePoints.Add(a);
            track.AltitudePoints.Add(b);
            // Redistance fills in the distances along the track, which the appended point's
            // distance continues from.
            track.AltitudePoints.Redistance();

            TrackEditorController editor = new TrackEditorController(plug, track, ProgramDataUnits.Metric, new ContextMenuStrip());
            // onEnd appends clicked points after the last one.
            editor.GPSTool.InsertingMode = AltitudePointsInsertingMode.onEnd;
            editor.GPSTool.Active = true;
            Assert.False(editor.EditUndoEnabled);

            // An Alt-click on the globe, pressed and released at the same spot, appends a point.
            GEWindowCoClass win = plugin.getWindow();
            // The last argument marks the Alt key, so the tool takes the click as an insert. Down
            // and up happen at the same spot.
            plugin.DispatchMouseEvent("mousedown", win, PluginHost.Mouse(0, 50.02, 14.0, 100, 100, true));
            plugin.DispatchMouseEvent("mouseup", win, PluginHost.Mouse(0, 50.02, 14.0, 100, 100, true));

            Assert.Equal(3, track.AltitudePoints.Count);
            Assert.Equal(50.02, track.AltitudePoints[2].Latitude, 6);
            // 0.02 degrees of latitude north of the start is about 2.2 km, so the new point's
            // distance exceeds 2000 m.
            Assert.True(track.AltitudePoints[2].Distance > 2000);
            KmlDocumentCoClass points = PluginHost.FindDocument(plugin, "nettracks.kml");
            // The document holds one feature per track point.
            Assert.Equal(3, points.getFeatures().getLength());
            Assert.True(editor.EditUndoEnabled);

            editor.EditUndo();
            Assert.Equal(2, track.AltitudePoints.Count);
            Assert.Equal(2, points.getFeatures().getLength());
            // The inserted point was the only step, so nothing is left to undo.
            Assert.False(editor.EditUndoEnabled);
            Assert.True(editor.EditRedoEnabled);

            editor.EditRedo();
            Assert.Equal(3, track.AltitudePoints.Count);
            Assert.Equal(50.02, track.AltitudePoints[2].Latitude, 6);
            Assert.Equal(3, points.getFeatures().getLength());
            Assert.False(editor.EditRedoEnabled);
        }

        [Fact]
        public void InsertOnRoadsTakesTheNearestRoadPointFromThePage()
        {
            GEPluginCoClass plugin;
            GooglePlug plug = PluginHost.StartGlobe(out plugin);
            Track track = new Track();
            AltitudePoint a = new AltitudePoint(0, 200);
            a.SetLanLon(50.0, 14.0, 200);
            track.AltitudePoints.Add(a);

            TrackEditorController editor = new TrackEditorController(plug, track, ProgramDataUnits.Metric, new ContextMenuStrip());
            editor.GPSTool.InsertingMode = AltitudePointsInsertingMode.onEnd;
            editor.GPSTool.InsertingToRoads = true;
            editor.GPSTool.Active = true;

            GEWindowCoClass win = plugin.getWindow();
            plugin.DispatchMouseEvent("mousedown", win, PluginHost.Mouse(0, 50.01, 14.0, 100, 100, true));
            plugin.DispatchMouseEvent("mouseup", win, PluginHost.Mouse(0, 50.01, 14.0, 100, 100, true));
            Assert.Equal(2, track.AltitudePoints.Count);
            Assert.False(editor.EditUndoEnabled); // waits for the road

            // The map page answers the nearest-road request with "(lat, lng)".
            plug.RetPlacemark("(50.0102, 14.0011)", "Main road");
            Assert.Equal(50.0102, track.AltitudePoints[1].Latitude, 6);
            Assert.Equal(14.0011, track.AltitudePoints[1].Longitude, 6);
            // Only the road answer records the step, so undo then takes the point away entirely.
            Assert.True(editor.EditUndoEnabled);

            editor.EditUndo();
            Assert.Single(track.AltitudePoints);
        }

        [Fact]
        public void NewStepAfterUndoDropsRedo()
        {
            GEPluginCoClass plugin;
            GooglePlug plug = PluginHost.StartGlobe(out plugin);
            Track track = new Track();
            TrackEditorController editor = new TrackEditorController(plug, track, ProgramDataUnits.Metric, new ContextMenuStrip());

            AltitudePoint a = new AltitudePoint(0, 200);
            a.SetLanLon(50.0, 14.0, 200);
            track.AltitudePoints.Add(a);
            // Each step records the track as it stands after the point just added.
            editor.EditAddStep(new EditStep(editor, "a"));
            AltitudePoint b = new AltitudePoint(100, 200);
            b.SetLanLon(50.001, 14.0, 200);
            track.AltitudePoints.Add(b);
            editor.EditAddStep(new EditStep(editor, "b"));

            editor.EditUndo();
            Assert.True(editor.EditRedoEnabled);
            AltitudePoint c = new AltitudePoint(100, 300);
            c.SetLanLon(49.999, 14.0, 300);
            track.AltitudePoints.Add(c);
            // A new step after an undo drops the undone step b, so redo is off.
            editor.EditAddStep(new EditStep(editor, "c"));
            Assert.False(editor.EditRedoEnabled);

            editor.EditReset();
            // Reset takes the track back to empty, as it was when the editor was built, and leaves
            // nothing to undo.
            Assert.Empty(track.AltitudePoints);
            Assert.False(editor.EditUndoEnabled);
        }

        [Fact]
        public void EditorOnAGlobeWithoutItsPluginCanBeClosed()
        {
            Track track = new Track();
            track.AltitudePoints.Add(new AltitudePoint(0, 200));
            // A plain GooglePlug has no started plugin. Deactivating and disposing the tool must
            // still not throw.
            TrackEditorController editor = new TrackEditorController(new GooglePlug(), track, ProgramDataUnits.Metric, new ContextMenuStrip());
            editor.GPSTool.Active = false;
            editor.GPSTool.Dispose();
        }
    }
}
