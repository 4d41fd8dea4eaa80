/*
 * Lets the user pick track points by Ctrl+left-dragging a rectangle over the Google Earth view.
 * Mouse down creates a semi-transparent placemark polygon and turns off the plugin's mouse
 * navigation. Mouse move reshapes the polygon to follow the cursor. Mouse up removes it and turns
 * navigation back on. If the drag went far enough on screen, mouse up collects every track
 * altitude point inside the lat/lon box and raises OnPointsSelected. A non-null rect means a drag
 * is in progress, and StornoSelection and Dispose also clear that state.
 */
using System;
using System.Collections.Generic;
using GEPlugin;
using GoogleEarth.UI;
using System.Drawing;
using System.Windows.Forms;
using Data.Track;

namespace GoogleEarth.GEObjects.Editor
{
    public class GeEditorRectSelector : GEwinObject
    {
        /// <summary>
        /// sledovany obdelnik
        /// </summary>
        IKmlPlacemark rect;
        /// <summary>
        /// track
        /// </summary>
        Data.Track.Track track;

        /// <summary>
        /// The delegates are kept in fields so that Dispose can detach the same instances that the
        /// constructor attached.
        /// </summary>
        GEMouseEvent handlerDown;
        GEMouseEvent handlerMove;
        GEMouseEvent handlerUp;

        /// <summary>
        /// Geographic corner where the drag started; mouse up overwrites it with the smaller of the
        /// start and end values.
        /// </summary>
        double latitudeStart;
        double longitudeStart;

        /// <summary>
        /// Outer boundary of reg; mouse move rewrites its coordinates while reg is the geometry of
        /// rect.
        /// </summary>
        IKmlLinearRing box;
        IKmlPolygon reg;

        /// <summary>
        /// Listens to the plugin window for the object's whole lifetime, but a drag only begins
        /// once Active is true.
        /// </summary>
        public GeEditorRectSelector(GooglePlug p, Data.Track.Track t
            ): base(p)
        {
            try
            {
                this.track = t;
                this.handlerDown = ScreenWin_mouseDown;
                this.handlerUp = ScreenWin_mouseUp;
                this.handlerMove = ScreenWin_mouseMove;
                plugin.ScreenWin.mouseDown += handlerDown;
                plugin.ScreenWin.mouseUp += handlerUp;
                plugin.ScreenWin.mouseMove += handlerMove;
            }
            catch (Exception f)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(f);
            }
        }

        public override void Dispose()
        {
            // exception nedavame, protoze Dispose by se melo provadet i kdyz dojde k chybe
            try
            {
                plugin.ScreenWin.mouseDown -= handlerDown;
                plugin.ScreenWin.mouseUp -= handlerUp;
                plugin.ScreenWin.mouseMove -= handlerMove;
                // rect muze byt jeste pritomen, pokud vyber nebyl dokoncen
                if (rect != null)
                {
                    // takze ho zahodime, pokud rect existuje
                    plugin.Plugin.getFeatures().removeChild(rect);
                    rect.release();
                    rect = null;
                }
            }
            catch { }
            base.Dispose();
        }

        /// <summary>
        /// Does nothing unless a drag is in progress, that is, unless rect is non-null.
        /// </summary>
        void ScreenWin_mouseMove(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            try
            {
                if (rect != null)
                {
                    // The selection counts once the cursor has moved more than 10 pixels from the
                    // press point on either screen axis, and it stays counted until the next mouse
                    // down. For example, a 12 px horizontal move sets it even with no vertical
                    // move.
                    if (Math.Abs(strtPoint.X - r.screenX) > 10 || Math.Abs(strtPoint.Y - r.screenY) > 10)
                        correctSel = true;
                    // Rebuilds the four corners in order: start, start lat with current lon,
                    // current, current lat with start lon. A drag from (50.0, 14.0) to (50.1,
                    // 14.2) gives (50.0,14.0), (50.0,14.2), (50.1,14.2), (50.1,14.0).
                    box.getCoordinates().clear();
                    box.getCoordinates().pushLatLngAlt(latitudeStart, longitudeStart, 0);
                    box.getCoordinates().pushLatLngAlt(latitudeStart, r.longitude, 0);
                    box.getCoordinates().pushLatLngAlt(r.latitude, r.longitude, 0);
                    box.getCoordinates().pushLatLngAlt(r.latitude, longitudeStart, 0);
                }
            }
            catch (Exception f)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(f);
            }
        }

        /// <summary>
        /// Ends a drag. The rectangle is always removed, but points are only selected when
        /// correctSel was set during the drag.
        /// </summary>
        void ScreenWin_mouseUp(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            try
            {
                if (rect != null)
                {
                    plugin.Plugin.getFeatures().removeChild(rect);
                    rect.release();
                    rect = null;
                    // Navigation is turned back on before the movement test, so it is restored
                    // whether or not anything is selected.
                    plugin.Plugin.getOptions().setMouseNavigationEnabled(1);
                    if (correctSel)
                    {
                        double latEnd = r.latitude;
                        double lonEnd = r.longitude;
                        // Puts the corners in min/max order so that the box test below works for a
                        // drag in any direction. For example, a start lat of 50.2 and an end lat
                        // of 50.0 become 50.0 and 50.2.
                        if (latitudeStart > latEnd)
                        {
                            double h = latitudeStart;
                            latitudeStart = latEnd;
                            latEnd = h;
                        }
                        if (longitudeStart > lonEnd)
                        {
                            double h = longitudeStart;
                            longitudeStart = lonEnd;
                            lonEnd = h;
                        }
                        // Stores whether Shift was held at release, which is exposed through
                        // SelectioResultCntrl.
                        selectCntrl = (r.shiftKey == 1);
                        // pokud jsem neposunul mys, tak je to jakoby neprovedeny vyber
                        List<AltitudePoint> pnts = new List<AltitudePoint>();
                        foreach (AltitudePoint p in track.AltitudePoints)
                        {
                            // Edges count as inside: a point is skipped only when it lies strictly
                            // outside the range in latitude or longitude.
                            if ((p.Latitude > latEnd) ||
                                (p.Latitude < latitudeStart) ||
                                (p.Longitude > lonEnd) ||
                                (p.Longitude < longitudeStart))
                            {
                                // tak to je mimo zona vyberu
                            }
                            else
                            {
                                pnts.Add(p);
                            }
                        }
                        // The array can be empty if the box holds no points, and the event is
                        // raised anyway.
                        pntsSelected = pnts.ToArray();
                        if (OnPointsSelected != null)
                        {
                            // Passes null event args, so handlers read the result from
                            // SelectionResultPoints and SelectioResultCntrl.
                            OnPointsSelected(this, null);
                        }
                    }
                }
            }
            catch (Exception f)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(f);
            }
        }


        /// <summary>
        /// prerusi vyber
        /// </summary>
        public void StornoSelection()
        {
            try
            {
                // Cancels a drag in progress without selecting anything, and does nothing when no
                // drag is active.
                if (rect != null)
                {
                    plugin.Plugin.getFeatures().removeChild(rect);
                    rect.release();
                    rect = null;
                    plugin.Plugin.getOptions().setMouseNavigationEnabled(1);
                }
            }
            catch (Exception f)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(f);
                plugin = null;
            }
        }

        /// <summary>
        /// pocatecni bod vyberu
        /// </summary>
        Point strtPoint = Point.Empty;
       
        /// <summary>
        /// A drag starts only when the selector is Active, the left button is pressed, and Ctrl is
        /// held. Any other press is left to the plugin's normal navigation.
        /// </summary>
        void ScreenWin_mouseDown(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            if (!active)
            {
                return;
            }
            if (r.button != MouseButtons.Left)
                return;
            if (r.cntrlKey == 0)
                return;

            try
            {
                // The screen position feeds the 10 px movement test, and correctSel is reset so
                // that each drag must move on its own.
                strtPoint = new Point(r.screenX, r.screenY);
                correctSel = false;
                rect = plugin.Plugin.createPlacemark("");
                IKmlStyle style = plugin.Plugin.createStyle("");
                style.getLabelStyle().setScale(1);
                style.getPolyStyle().setFill(1);
                // The fill is pure green with alpha 100 of 255, so the map stays visible
                // underneath.
                style.getPolyStyle().getColor().setG(255);
                style.getPolyStyle().getColor().setR(0);
                style.getPolyStyle().getColor().setB(0);
                style.getPolyStyle().getColor().setA(100);
                style.getPolyStyle().setOutline(1);
                style.getBalloonStyle().setDisplayMode(plugin.Plugin.DISPLAY_HIDE);
                rect.setStyleSelector(style);

                style.getLineStyle().getColor().setB(0);
                style.getLineStyle().getColor().setG(0);
                style.getLineStyle().getColor().setR(0);
                style.getLineStyle().setWidth(20.0f);
                
                reg = plugin.Plugin.createPolygon("");
                box = plugin.Plugin.createLinearRing("");
                box = plugin.Plugin.createLinearRing("");
                box.setAltitudeMode(plugin.Plugin.ALTITUDE_CLAMP_TO_GROUND);
                box.getCoordinates().clear();
                // All four corners start at the press point, so the polygon has no area until the
                // first mouse move.
                box.getCoordinates().pushLatLngAlt(r.latitude, r.longitude, 0);
                box.getCoordinates().pushLatLngAlt(r.latitude, r.longitude, 0);
                box.getCoordinates().pushLatLngAlt(r.latitude, r.longitude, 0);
                box.getCoordinates().pushLatLngAlt(r.latitude, r.longitude, 0);
                reg.setOuterBoundary(box);

                latitudeStart = r.latitude;
                longitudeStart = r.longitude;

                rect.setGeometry(reg);
                // Adding the placemark to the plugin's features makes it visible. Mouse navigation
                // is then turned off so that the drag does not pan the globe.
                plugin.Plugin.getFeatures().appendChild(rect);
                rect.setVisibility(1);
                plugin.Plugin.getOptions().setMouseNavigationEnabled(0);
            }
            catch (Exception f)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(f);
            }
        }

        public event EventHandler OnPointsSelected;
        Data.Track.AltitudePoint[] pntsSelected;
        /// <summary>
        /// Stays null until the first completed selection, and keeps the last result until the next
        /// one.
        /// </summary>
        public Data.Track.AltitudePoint[] SelectionResultPoints
        {
            get { return this.pntsSelected;  }
        }

        bool selectCntrl = false;
        /// <summary>
        /// Set by mouse move once the 10 px threshold is passed, and reset on each mouse down.
        /// </summary>
        bool correctSel = false;

        public bool SelectioResultCntrl
        {
            get { return selectCntrl; }
        }

        // zda je vybirac aktivni
        bool active = false;
        /// <summary>
        /// Only checked on mouse down, so clearing it does not stop a drag already in progress.
        /// </summary>
        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
            }
        }
    }
}
