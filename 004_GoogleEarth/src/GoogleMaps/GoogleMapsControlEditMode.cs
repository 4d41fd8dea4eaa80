/*
 * Modes for the map control's editing: altitude, interest or video points, sync, or hidden.
 */
using GEPlugin;
using GoogleEarth.UI;
using GoogleEarth.GEObjects.Editor;
using Data;

namespace GoogleEarth.GoogleMaps
{
    public enum GoogleMapsControlEditMode
    {
        AltitudePointsEdit,
        InterestPointsEdit,
        VideoPointsEDit,
        Sync,
        Hidden
    };
}
