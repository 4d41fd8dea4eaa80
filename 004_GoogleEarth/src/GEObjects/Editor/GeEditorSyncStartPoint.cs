/*
 * Marks the start of a sync on the map by reusing the track-position point built by the base
 * constructor and only replacing its look with a start icon from the web service. The icon is
 * anchored at its bottom centre (hot spot fractions 0.5 and 0.0), drawn at 1.5 times size, and the
 * same style is passed as both style arguments.
 */
using GoogleEarth.GEObjects.Track;
using Data.Track;
using GoogleEarth.UI;



namespace GoogleEarth.GEObjects.Editor
{
    /// <summary>
    /// Point used as start point of sync.
    /// </summary>
    public class GeEditorSyncStartPoint:GETrackPositionPoint
    {
        public GeEditorSyncStartPoint(Data.Track.Track aTrack, GooglePlug aPlug)
            : base(aTrack, aPlug)
        {
            // Any styling failure is swallowed, so the point keeps whatever look the base gave it.
            try
            {
                GEPlugin.IKmlIcon icn = aPlug.Plugin.createIcon("");
                icn.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/start.png");
                GEPlugin.KmlStyleCoClass style = aPlug.Plugin.createStyle("");
                style.getIconStyle().getHotSpot().setX(0.5);
                style.getIconStyle().getHotSpot().setY(0.0);
                style.getIconStyle().setScale(1.5f);
                style.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
                style.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);

                style.getIconStyle().setIcon(icn);
                SetStyle(style, style);

            }
            catch { }

        }
    }
}
