/*
 * Draws a recorded track on the map as a line, one marker per interesting point, and start and
 * finish markers placed on the first and last altitude points. Clicks on the line and on
 * interesting-point markers are relayed through this class's own events, so callers subscribe here
 * instead of on each part. Visible switches all parts together, LookOnTrack frames the camera on
 * the track's bounding box, and Dispose releases every part.
 */
using System;
using System.Collections.Generic;
using Data.Track;
using Data;

namespace GoogleEarth.GEObjects.Track
{
    public class GETrack : GEwinObject
    {

        /// <summary>
        /// The line and the start and finish markers may be null after a failed construction or
        /// after Dispose, which is why later code checks them.
        /// </summary>
        protected GETrackLine line;
        protected List<GEInterestingPoint> interestPoints = new List<GEInterestingPoint>();
        protected GewinBasicPoint startPoint;
        protected GewinBasicPoint finishPoint;

        /// <summary>
        /// Shared with derived classes, which pass it on to the markers they build.
        /// </summary>
        protected Data.Track.Track track;

        public event InterestingPointAction OnInterestPointClick;

        public event AltitudePointAction OnTrackPointClick;



        public GETrack(Data.Track.Track t, GoogleEarth.UI.GooglePlug p)
            : base(p)
        {
            // Any exception in this sequence stops construction part way and goes to the plugin's
            // failure callback, so later parts such as finishPoint can stay null.
            try
            {
                this.track = t;

                this.line = new GETrackLine(t, p);
                this.line.onPointClick += new AltitudePointAction(line_onPointClick);
                this.line.Visible = true;

                GEInterestingPoint gpnt;
                foreach (InterestingPoint pnt in t.InterestingPoints)
                {
                    gpnt = new GEInterestingPoint(this.plugin, pnt, t);
                    this.interestPoints.Add(gpnt);
                    gpnt.mouseUp += new GEMouseEvent(pnt_mouseClick);
                    gpnt.Visible = true;
                }

                this.startPoint = new GewinBasicPoint(this.plugin);
                GEPlugin.IKmlIcon icn = p.Plugin.createIcon("");
                icn.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/start.png");
                GEPlugin.KmlStyleCoClass style = p.Plugin.createStyle("");
                // Hot spot at half the width and zero height in fraction units anchors the icon by
                // its bottom centre; it is drawn at 1.5 times size.
                style.getIconStyle().getHotSpot().setX(0.5);
                style.getIconStyle().getHotSpot().setY(0.0);
                style.getIconStyle().setScale(1.5f);
                style.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
                style.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);

                style.getIconStyle().setIcon(icn);
                this.startPoint.SetStyle(style, style);
                // A track with a single altitude point puts the start and finish markers on the
                // same spot.
                this.startPoint.SetCoordinates(this.track.AltitudePoints[0].Latitude, this.track.AltitudePoints[0].Longitude);
                this.startPoint.Visible = true;

                this.finishPoint = new GewinBasicPoint(this.plugin);
                GEPlugin.IKmlIcon icf = p.Plugin.createIcon("");
                icf.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/finish.png");

                GEPlugin.KmlStyleCoClass stylef = p.Plugin.createStyle("");
                stylef.getIconStyle().getHotSpot().setX(0.5);
                stylef.getIconStyle().getHotSpot().setY(0.0);
                stylef.getIconStyle().setScale(1.5f);
                stylef.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
                stylef.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);

                stylef.getIconStyle().setIcon(icf);
                this.finishPoint.SetStyle(stylef, stylef);

                this.finishPoint.SetCoordinates(this.track.AltitudePoints[this.track.AltitudePoints.Count - 1].Latitude, this.track.AltitudePoints[this.track.AltitudePoints.Count - 1].Longitude);
                this.finishPoint.Visible = true;
            }
            catch (Exception e)
            {
                if (this.plugin != null) this.plugin.CallGoogleFail(e);
            }
        }

        private void line_onPointClick(AltitudePoint p)
        {
            if (this.OnTrackPointClick != null) this.OnTrackPointClick(p);
        }

        private void pnt_mouseClick(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            // Only interesting-point markers subscribe to this handler in the constructor, so the
            // cast yields the clicked marker and its point is forwarded.
            if (this.OnInterestPointClick != null) this.OnInterestPointClick((TargetObject as GEInterestingPoint).IneterstingPoint);
        }


        /// <summary>
        /// Nastav simulovanou kameru do pozice tak, aby zobrazila celou plochu tratí.
        /// </summary>
        public void LookOnTrack()
        {
            try
            {
                // Minimums start at MaxValue and maximums at the lowest double so the first point
                // sets all four; for example, points (48.1, 17.0) and (48.3, 16.8) give latitudes
                // 48.1 to 48.3 and longitudes 16.8 to 17.0. With no points the extreme start
                // values are passed on unchanged.
                double minLat = double.MaxValue;
                double maxLat = double.MinValue;
                double maxLon = double.MinValue;
                double minLon = double.MaxValue;

                foreach (AltitudePoint pnt in track.AltitudePoints)
                {
                    if (maxLat < pnt.Latitude) maxLat = pnt.Latitude;
                    if (minLat > pnt.Latitude) minLat = pnt.Latitude;
                    if (maxLon < pnt.Longitude) maxLon = pnt.Longitude;
                    if (minLon > pnt.Longitude) minLon = pnt.Longitude;
                }

                plugin.PositionControl.CreateCameraFromRectangle(
                    minLat,
                    minLon,
                    maxLat,
                    maxLon
                    );
            }
            catch (Exception e)
            {
                if (this.plugin != null) this.plugin.CallGoogleFail(e);
            }


        }

        public Data.Track.Track Track
        {
            get { return track; }
        }

        public bool Visible
        {
            // The getter reports only the line's state, while the setter applies the value to
            // every part.
            get { return line.Visible; }
            set {
                line .Visible = value;

                if (startPoint != null) startPoint.Visible = value;
                if (finishPoint != null) finishPoint.Visible = value;

                foreach (GEInterestingPoint pp in this.interestPoints)
                {
                    pp.Visible = value;
                }
            }
        }

        public override void Dispose()
        {
            // Base disposal runs before the child parts; each part reference is nulled or the list
            // cleared so a repeated Dispose finds nothing left to release.
            base.Dispose();

            foreach (GEInterestingPoint pnt in interestPoints)
            {
                pnt.Dispose();
            }

            this.interestPoints.Clear();

            if (this.line != null)
            {
                this.line.Dispose();
                this.line = null;
            }

            if (this.startPoint != null)
            {
                this.startPoint.Dispose();
                this.startPoint = null;
            }

            if (this.finishPoint != null)
            {
                this.finishPoint.Dispose();
                this.finishPoint = null;
            }

        }
    }
}
