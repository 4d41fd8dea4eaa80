using System;
using System.Drawing;
using System.Windows.Forms;
using Data.Track;
using Training.Profile;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    /// <summary>
    /// Box with the altitude profile of the route on the ride screen; the riders' cursors stand
    /// on it at their distance.
    /// </summary>
    public class singleProfileBox : WindowBox
    {
        private ProfileView profileWindow;

        public singleProfileBox(ProfileTraining trn)
            : base()
        {
            profileWindow = new ProfileView(trn.Track);
            profileWindow.Dock = DockStyle.Fill;
            pnlFillMiddle.Controls.Add(profileWindow);
        }

        /// <summary>
        /// The drawn profile; cursors take their place from it.
        /// </summary>
        public ProfileView ProfileWindow
        {
            get { return profileWindow; }
        }

        /// <summary>
        /// The altitude profile of a route, the whole route across the width.
        /// </summary>
        public class ProfileView : Control
        {
            private Track track;

            public ProfileView(Track t)
            {
                track = t;
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
                BackColor = Color.FromArgb(40, 40, 40);
            }

            /// <summary>
            /// The point of the profile line at the distance dest (metres), in this control.
            /// </summary>
            public Point GetPointFromDest(double dest)
            {
                if (track.Distance <= 0 || track.AltitudePoints.Count == 0)
                    return new Point(0, Height - 1);
                double d = Math.Max(0, Math.Min(track.Distance, dest));
                return new Point((int)Math.Round(d / track.Distance * (Width - 1)), AltitudeToY(AltitudeAt(d)));
            }

            private double AltitudeAt(double d)
            {
                AltitudePointsList pts = track.AltitudePoints;
                if (d <= pts[0].Distance)
                    return pts[0].Altitude;
                for (int i = 1; i < pts.Count; i++)
                {
                    if (pts[i].Distance >= d)
                    {
                        double span = pts[i].Distance - pts[i - 1].Distance;
                        if (span <= 0)
                            return pts[i].Altitude;
                        return pts[i - 1].Altitude + (pts[i].Altitude - pts[i - 1].Altitude) * (d - pts[i - 1].Distance) / span;
                    }
                }
                return pts[pts.Count - 1].Altitude;
            }

            private int AltitudeToY(double alt)
            {
                double range = track.MaxAltitude - track.MinAltitude;
                if (range <= 0)
                    return Height / 2;
                // A margin of a tenth of the height is kept above the highest point.
                double h = (Height - 1) * 0.9;
                return (int)Math.Round((Height - 1) - (alt - track.MinAltitude) / range * h);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (track.AltitudePoints.Count < 2 || Width < 2)
                    return;
                Point[] line = new Point[Width + 2];
                for (int x = 0; x < Width; x++)
                    line[x] = GetPointFromDest(track.Distance * x / (Width - 1));
                line[Width] = new Point(Width - 1, Height);
                line[Width + 1] = new Point(0, Height);
                using (SolidBrush fill = new SolidBrush(Color.FromArgb(90, 120, 60)))
                    e.Graphics.FillPolygon(fill, line);
            }
        }
    }
}
