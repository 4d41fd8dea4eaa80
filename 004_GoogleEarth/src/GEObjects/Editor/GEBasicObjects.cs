/*
 * Declares where altitude points are inserted, plus a mouse event delegate that pairs a target
 * object with its event arguments.
 */
using GEPlugin;
using GoogleEarth.GEObjects;
using GoogleEarth.GEObjects.Editor;
using GoogleEarth.UI;
using Data;

namespace GoogleEarth.GEObjects.Editor
{
    public enum AltitudePointsInsertingMode
    {
        none,
        onStart,
        onEnd,
        onTrack
    };
}

namespace GoogleEarth.GEObjects
{
    public delegate void GEMouseEvent(GEwinObject TargetObject, GEMouseEventArgs r);
}
