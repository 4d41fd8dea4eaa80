/*
 * A marker tied to a track that places itself by distance along it. Setting Distance asks the
 * track for the coordinates at that distance and moves the marker there. Dragging works in three
 * steps: mouse down on the marker sets moving and turns off map navigation, screen-wide mouse
 * moves snap the marker to the nearest track point, and any mouse up turns navigation back on.
 * Both Distance and dragging raise DistanceChanged. The screen handlers are kept in fields so that
 * Dispose can unsubscribe them.
 */
using System;
using GEPlugin;
using Data.Track;
using GoogleEarth.UI;
using Data;

namespace GoogleEarth.GEObjects.Track
{
    public class GETrackPositionPoint : GewinBasicPoint
    {
        public event EventHandler DistanceChanged;
        /// <summary>
        /// Raises DistanceChanged without the equality and lookup checks of the Distance setter, as
        /// the drag path needs.
        /// </summary>
        protected void CallDistChange() { if (DistanceChanged != null)DistanceChanged(this, null); }

        /// <summary>
        /// When false, Distance still updates and raises its event but the marker stays put, and
        /// mouse down starts no drag.
        /// </summary>
        public bool MovingEnabled
        {
            get
            {
                return movingEnabled;
            }
            set 
            { 
                movingEnabled = value; 
            }
        }

        public virtual double Distance
        {
            get
            {
                return dist;
            }
            set
            {
                // Setting an unchanged value does nothing and raises no event.
                if (dist == value)
                    return;

                double lat = 0, lon = 0, alt = 0;

                // When the track cannot resolve the distance, dist, the marker and listeners are
                // all left unchanged.
                if (track.GetLatLonFromDest(value, out lat, out lon, out alt))
                {
                    dist = value;

                    if (movingEnabled)
                        SetCoordinates(lat, lon);

                    if (DistanceChanged != null)
                        DistanceChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Starting at -1 keeps the constructor's Distance = 0 from being skipped by the equality
        /// check, so the marker is placed at the track start.
        /// </summary>
        private double dist = -1;

        protected bool movingEnabled = true;
        /// <summary>
        /// True from a mouse down on this marker until the next mouse up anywhere in the screen
        /// window.
        /// </summary>
        protected bool moving;


        private Data.Track.Track track;

        /// <summary>
        /// The same delegate instances must be used to unsubscribe in Dispose.
        /// </summary>
        private GEMouseEvent screenMoveHandler, screenUpHandler;

        public GETrackPositionPoint(Data.Track.Track t, GooglePlug p)
            : base(p)
        {
            try
            {
                track = t;

                IKmlIcon ico1 = p.Plugin.createIcon("");
                ico1.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/actPos.png");

                KmlStyleCoClass style1 = p.Plugin.createStyle("");

                style1.getIconStyle().getHotSpot().setX(0.5);
                style1.getIconStyle().getHotSpot().setY(0);
                style1.getIconStyle().setScale(1.5f);
                style1.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
                style1.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);


                style1.getIconStyle().setIcon(ico1);

                SetStyle(style1, style1);

                MouseDownEnabled = true;
                MouseUpEnabled = true;

                screenMoveHandler = new GEMouseEvent(ScreenWin_mouseMove);
                screenUpHandler = new GEMouseEvent(ScreenWin_mouseUp);

                // Move and up events come from the screen window, not just from the marker, so a
                // drag keeps following the cursor off the icon.
                plugin.ScreenWin.mouseMove += screenMoveHandler;
                plugin.ScreenWin.mouseUp += screenUpHandler;


                Distance = 0;
            }
            catch (Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }
        }

        /// <summary>
        /// Runs on every mouse up, so navigation is re-enabled even when no drag was in progress.
        /// </summary>
        private void ScreenWin_mouseUp(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            try
            {
                moving = false;

                plugin.Plugin.getOptions().setMouseNavigationEnabled(1);
            }
            catch (Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            if (screenMoveHandler != null && plugin != null)
            {
                plugin.ScreenWin.mouseMove -= screenMoveHandler;
                plugin.ScreenWin.mouseUp -= screenUpHandler;
                // Clearing the field marks the handlers as removed, so a second Dispose does not
                // detach them again.
                screenMoveHandler = null;
            }
        }

        protected virtual void ScreenWin_mouseMove(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            if (moving)
            {
                // Snaps to the nearest track point and writes dist directly, skipping the Distance
                // setter's lookup; the event fires on every move, even if the distance is the
                // same.
                AltitudePoint p = track.GetNearestPoint(r.latitude, r.longitude);
                if (p != null)
                {
                    SetCoordinates(p.Latitude, p.Longitude);
                    dist = p.Distance;
                    CallDistChange();
                }
            }
        }

        protected internal override void InternalMouseDown(GEMouseEventArgs e)
        {
            base.InternalMouseDown(e);

            try
            {
                // The base mouse-down handling has already run, and only the drag start is
                // suppressed.
                if (!movingEnabled)
                    return;

                moving = true;

                // Navigation is switched off so that dragging moves the marker rather than panning
                // the globe.
                plugin.Plugin.getOptions().setMouseNavigationEnabled(0);
            }
            catch (Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);

            }
        }
    }
}
