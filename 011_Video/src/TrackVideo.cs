using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Data.Track;
using Video.Filters;
using Video.INF;

namespace Video
{
    /// <summary>
    /// Plays a route's video. Its time runs on a ClockClass at wall time x VideoSpeed; the route's
    /// video points turn time into distance and back. Frames are not decoded here (no media
    /// library): the control shows its background.
    /// </summary>
    public class TrackVideo : UserControl
    {
        private ClockClass clock = new ClockClass();
        private Track track;
        private MediaDescription media;
        private bool error;
        private string errorDescription = "";

        /// <summary>
        /// Raised when the route's video has been (re)opened, with or without error.
        /// </summary>
        public event EventHandler OnVideoChanged;

        public TrackVideo()
        {
            BackColor = Color.Black;
        }

        public Track Track
        {
            get { return track; }
            set
            {
                track = value;
                OpenVideo();
            }
        }

        private void OpenVideo()
        {
            clock.Speed = 0;
            clock.Time = 0;
            media = null;
            error = false;
            errorDescription = "";

            if (track == null || string.IsNullOrEmpty(track.Video))
            {
                error = true;
                errorDescription = Resource.TrackNoVideo;
            }
            else if (!File.Exists(track.VideoPath))
            {
                error = true;
                errorDescription = Resource.TrackNoVideoFile;
            }
            else
            {
                try
                {
                    media = MediaDescription.Read(track.VideoPath);
                    if (media == null)
                    {
                        error = true;
                        errorDescription = Resource.TrackNoVideo;
                    }
                }
                catch (Exception ex)
                {
                    error = true;
                    errorDescription = Resource.TrackVideoLoadError;
                    Program.ProgramError(ex);
                }
            }

            if (OnVideoChanged != null)
                OnVideoChanged(this, null);
        }

        /// <summary>
        /// Playback rate: 1 plays at normal speed, 0 stops.
        /// </summary>
        public float VideoSpeed
        {
            get { return (float)clock.Speed; }
            set { clock.Speed = value < 0 ? 0 : value; }
        }

        /// <summary>
        /// Time in the video in seconds, held within 0..VideoDuration.
        /// </summary>
        public double VideoTime
        {
            get { return Math.Max(0, Math.Min(clock.Time, VideoDuration)); }
            set { clock.Time = Math.Max(0, Math.Min(value, VideoDuration)); }
        }

        /// <summary>
        /// Distance on the route that the current video time shows.
        /// </summary>
        public double VideoDistance
        {
            get
            {
                if (track == null || media == null) return 0;
                return track.GetDistanceFromVideoTime(VideoTime, VideoDuration);
            }
            set
            {
                if (track == null || media == null) return;
                VideoTime = track.GetVideoTimeFromDistance(value, VideoDuration);
            }
        }

        public double VideoDuration
        {
            get { return media == null ? 0 : media.duration; }
        }

        public Size VideoSize
        {
            get { return media == null ? Size.Empty : media.resolution; }
        }

        public bool VideoError
        {
            get { return error; }
        }

        /// <summary>
        /// No damaged video is repaired here, so the video is never in repair.
        /// </summary>
        public bool VideoRepairing
        {
            get { return false; }
        }

        public string VideoErrorDescription
        {
            get { return errorDescription; }
        }

        protected override void Dispose(bool disposing)
        {
            if (clock != null)
            {
                clock.Dispose();
                clock = null;
            }
            base.Dispose(disposing);
        }
    }
}
