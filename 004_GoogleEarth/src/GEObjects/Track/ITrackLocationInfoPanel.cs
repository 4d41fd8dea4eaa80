/*
 * Contract for a panel that is placed at a screen point and shows either a track or a cancelled
 * track.
 */
using Data.Track;

namespace GoogleEarth.GEObjects.Track
{
    public interface ITrackLocationInfoPanel
    {
        void SetScreenPoint(float x, float y);

        void DisplayTrack(TrackNetInfo track);

        void DisplayStornoTrack(TrackNetInfo track);
    }
}
