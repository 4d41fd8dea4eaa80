/*
 * Reuses the draggable track position marker, but after the base constructor has applied its own
 * icon it applies a finish icon as both styles passed to SetStyle. The icon is drawn at scale 1.5
 * with its hot spot at fraction (0.5, 0), the horizontal centre of the bottom edge.
 */
using GEPlugin;
using Data.Track;
using GoogleEarth.UI;
using Data;

namespace GoogleEarth.GEObjects.Editor
{
    public class GeEditorSyncEndPoint : GoogleEarth.GEObjects.Track.GETrackPositionPoint
    {
        public GeEditorSyncEndPoint(Data.Track.Track t, GooglePlug p)
            : base(t, p)
        {
            // Any failure while building the style is swallowed without a report, so the marker
            // keeps the style the base constructor applied.
            try
            {
                IKmlIcon finishIcon = p.Plugin.createIcon("");
                finishIcon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/finish.png");

                KmlStyleCoClass style = p.Plugin.createStyle("");

                style.getIconStyle().getHotSpot().setX(0.5);
                style.getIconStyle().getHotSpot().setY(0);
                style.getIconStyle().setScale(1.5f);
                style.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
                style.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);

                style.getIconStyle().setIcon(finishIcon);

                SetStyle(style, style);
            }
            catch { }
        }
    }
}
