/*
 * Draws one point of an altitude track as a placemark that can be dragged, and keeps the placemark
 * and its AltitudePoint in step both ways. Styles are static and built once, with four style maps
 * chosen by the point's selected and key flags. Changes to the track point move the placemark,
 * restyle it and rebuild its distance and height label. Pressing a selected point starts a drag:
 * globe navigation is switched off, screen mouse moves update the placemark, throttled to 50 ms
 * and possibly the track point, and mouse up writes the final position and switches navigation
 * back on. A right click selects the point and opens the context menu.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Data;
using Data.Track;
using GoogleEarth.UI;
using GEPlugin;

namespace GoogleEarth.GEObjects.Editor
{
    public class GeEditorPosToolPoint: GewinBasicPoint
    {
        #region "GoogleStyles"

        /// <summary>
        /// Eight styles shared by all instances: key or plain point, selected or not, each with a
        /// normal and a highlight variant. They are paired into the four style maps below.
        /// </summary>
        private static KmlStyleCoClass styleKeySelected;
        private static KmlStyleCoClass styleKeySelectedH;
        private static KmlStyleCoClass styleKeyNormal;
        private static KmlStyleCoClass styleKeyNormalH;
        private static KmlStyleCoClass stylePointSelected;
        private static KmlStyleCoClass stylePointSelectedH;
        private static KmlStyleCoClass stylePointNormal;
        private static KmlStyleCoClass stylePointNormalH;
        private static KmlStyleMapCoClass styleMapPointNormal;
        private static KmlStyleMapCoClass styleMapPointSelect;
        private static KmlStyleMapCoClass styleMapKeyNormal;
        private static KmlStyleMapCoClass styleMapKeySelect;
        /// <summary>
        /// The plugin the styles were last built with; the init-finish handler rebuilds from it.
        /// </summary>
        private static GooglePlug stylesPlugin;

        /// <summary>
        /// Creates all icons, styles and style maps and assigns them to the static fields. On an
        /// exception the failure is reported and the statics keep whatever was assigned before it.
        /// </summary>
        private static void SetStaticStyles(GooglePlug plugin)
        {
            try
            {
                IKmlIcon keySelIcon = ((IGEPlugin) plugin.Plugin).createIcon("");
                IKmlIcon keyselIconH = ((IGEPlugin)plugin.Plugin).createIcon("");
                IKmlIcon pntSelIcon = ((IGEPlugin) plugin.Plugin).createIcon("");
                IKmlIcon pntSelIconH = ((IGEPlugin)plugin.Plugin).createIcon("");

                IKmlIcon keyNormIcon = ((IGEPlugin)plugin.Plugin).createIcon("");
                IKmlIcon keyNormIconH = ((IGEPlugin)plugin.Plugin).createIcon("");
                IKmlIcon pntNormIcon = ((IGEPlugin)plugin.Plugin).createIcon("");
                IKmlIcon pntNormIconH = ((IGEPlugin)plugin.Plugin).createIcon("");

                styleKeySelected = ((IGEPlugin) plugin.Plugin).createStyle("");
                styleKeyNormal = ((IGEPlugin)plugin.Plugin).createStyle("");
                stylePointSelected = ((IGEPlugin) plugin.Plugin).createStyle("");
                stylePointNormal = ((IGEPlugin)plugin.Plugin).createStyle("");

                styleKeySelectedH = ((IGEPlugin)plugin.Plugin).createStyle("");
                styleKeyNormalH = ((IGEPlugin)plugin.Plugin).createStyle("");
                stylePointSelectedH = ((IGEPlugin)plugin.Plugin).createStyle("");
                stylePointNormalH = ((IGEPlugin)plugin.Plugin).createStyle("");


                keyNormIcon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_key.png");
                keyNormIconH.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_key.png");
                keyselIconH.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_key_sel.png");
                keySelIcon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_key_sel.png");


                pntNormIcon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_normal.png");
                pntNormIconH.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_normal.png");
                pntSelIcon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_normal_sel.png");
                pntSelIconH.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_normal_sel.png");

                KmlStyleCoClass[] styles = new[] { styleKeySelected, styleKeyNormal, stylePointSelected, stylePointNormal,
                        styleKeySelectedH, styleKeyNormalH, stylePointSelectedH, stylePointNormalH};
                int cnt = 0;
                // Settings common to all eight styles: no balloon, with the icon's bottom centre
                // anchored on the coordinate.
                foreach (KmlStyleCoClass pair in styles)
                {
                    KmlStyleCoClassClass pairV = (KmlStyleCoClassClass) pair;
                    pairV.getBalloonStyle().setDisplayMode(((IGEPlugin) plugin.Plugin).DISPLAY_HIDE);
                    pairV.getIconStyle().getHotSpot().setX(0.5);
                    pairV.getIconStyle().getHotSpot().setY(0);
                    pairV.getIconStyle().getHotSpot().setXUnits(((IGEPlugin) plugin.Plugin).UNITS_FRACTION);
                    pairV.getIconStyle().getHotSpot().setYUnits(((IGEPlugin) plugin.Plugin).UNITS_FRACTION);
                    cnt++;
                }


                ((IKmlStyle) styleKeySelected).getIconStyle().setScale(1f);
                ((IKmlStyle)styleKeySelectedH).getIconStyle().setScale(1f);
                ((IKmlStyle) stylePointSelected).getIconStyle().setScale(1f);
                ((IKmlStyle) stylePointSelectedH).getIconStyle().setScale(1f);

                ((IKmlStyle)styleKeyNormal).getIconStyle().setScale(0.5f);
                ((IKmlStyle)styleKeyNormalH).getIconStyle().setScale(1f);
                ((IKmlStyle)stylePointNormal).getIconStyle().setScale(0.5f);
                ((IKmlStyle)stylePointNormalH).getIconStyle().setScale(1f);

                ((IKmlStyle)styleKeyNormal).getLabelStyle().setScale(0f);
                ((IKmlStyle)styleKeyNormalH).getLabelStyle().setScale(1.5f);
                ((IKmlStyle)stylePointNormal).getLabelStyle().setScale(0f);
                ((IKmlStyle)stylePointNormalH).getLabelStyle().setScale(1.5f);

                ((IKmlStyle)styleKeySelected).getLabelStyle().setScale(1.5f);
                ((IKmlStyle)styleKeySelected).getLabelStyle().getColor().set("ff00ddd5");
                ((IKmlStyle)styleKeySelectedH).getLabelStyle().setScale(1.5f);
                ((IKmlStyle)styleKeySelectedH).getLabelStyle().getColor().set("ff00ddd5");
                ((IKmlStyle)stylePointSelected).getLabelStyle().setScale(1.5f);
                ((IKmlStyle)stylePointSelected).getLabelStyle().getColor().set("ff00ddd5");
                ((IKmlStyle)stylePointSelectedH).getLabelStyle().setScale(1.5f);
                ((IKmlStyle)stylePointSelectedH).getLabelStyle().getColor().set("ff00ddd5");

                ((IKmlStyle)styleKeySelected).getIconStyle().setIcon(keySelIcon);
                ((IKmlStyle)styleKeySelectedH).getIconStyle().setIcon(keyselIconH);
                ((IKmlStyle)stylePointSelected).getIconStyle().setIcon(pntSelIcon);
                ((IKmlStyle)stylePointSelectedH).getIconStyle().setIcon(pntSelIconH);

                ((IKmlStyle)styleKeyNormal).getIconStyle().setIcon(keyNormIcon);
                ((IKmlStyle)styleKeyNormalH).getIconStyle().setIcon(keyNormIconH);
                ((IKmlStyle)stylePointNormal).getIconStyle().setIcon(pntNormIcon);
                ((IKmlStyle)stylePointNormalH).getIconStyle().setIcon(pntNormIconH);

                // Each map pairs a normal style with its highlight variant; SetIconStyle assigns
                // one of these four maps to the placemark.
                styleMapKeyNormal = ((IGEPlugin) plugin.Plugin).createStyleMap("");
                ((IKmlStyleMap)styleMapKeyNormal).setNormalStyle(styleKeyNormal);
                ((IKmlStyleMap)styleMapKeyNormal).setHighlightStyle(styleKeyNormalH);
                styleMapKeySelect = ((IGEPlugin)plugin.Plugin).createStyleMap("");
                ((IKmlStyleMap)styleMapKeySelect).setNormalStyle(styleKeySelected);
                ((IKmlStyleMap)styleMapKeySelect).setHighlightStyle(styleKeySelectedH);
                styleMapPointNormal = ((IGEPlugin)plugin.Plugin).createStyleMap("");
                ((IKmlStyleMap) styleMapPointNormal).setNormalStyle(stylePointNormal);
                ((IKmlStyleMap)styleMapPointNormal).setHighlightStyle(stylePointNormalH);
                styleMapPointSelect = ((IGEPlugin)plugin.Plugin).createStyleMap("");
                ((IKmlStyleMap)styleMapPointSelect).setNormalStyle(stylePointSelected);
                ((IKmlStyleMap)styleMapPointSelect).setHighlightStyle(stylePointSelectedH);
                // Subscribes only on the first build, so later rebuilds do not add the handler
                // again.
                if (stylesPlugin ==null)
                {
                    plugin.GoogleEarthInitFinish += plugin_GoogleEarthInitFinish;
                }
                stylesPlugin = plugin;
            }
            catch (Exception ex)
            {
                if (plugin!=null)
                    plugin.CallGoogleFail(ex);
            }


        }

        /// <summary>
        /// After plugin initialisation finishes, rebuilds every static style from the stored plugin
        /// and replaces the static fields.
        /// </summary>
        static void plugin_GoogleEarthInitFinish(object sender, EventArgs e)
        {
            SetStaticStyles(stylesPlugin);
        }


        #endregion "GoogleStyles"



        #region Constructoralll

        /// <summary>
        /// Raised on every mouse press on the placemark, before the right-click and drag handling.
        /// </summary>
        public event AltitudePointAction OnPointSelectChange;


        /// <summary>
        /// When true, each drag step is written into the track point; when false, only the
        /// placemark moves until mouse up writes the final position.
        /// </summary>
        public bool MovingOnCHange
        {
            get { return movingChange; }
            set
            {
                movingChange = value;
            }
        }

        /// <summary>
        /// Only stores the flag. The icon style follows trackPoint.Selected, not this property.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected == value)
                {
                    return;
                }
                selected = value;
            }
        }

        private bool selected;

        /// <summary>
        /// Set on the last mouse press from the Ctrl flag; a right click forces it to true.
        /// </summary>
        public bool SelectingKeyControl
        {   
            get { return selCntrl; }
        }

        public bool SelectingKeyShift
        {   
            get { return selShift; }
        }

        public string GooglePointID
        {
            get { return geID; }
        }

        protected bool movingEnabled = true;
        /// <summary>
        /// When false, a left press never starts a drag; a right click still selects the point and
        /// opens the menu.
        /// </summary>
        public bool MovingEnabled {
            get { return movingEnabled; }
            set { movingEnabled = value; }
        }
        /// <summary>
        /// Key flag last applied to the style; pnt_onChange restyles only when the track point's
        /// flag differs from it.
        /// </summary>
        private bool keyValue;
        private string geID;

        private bool movingChange = true;

        protected ContextMenuStrip menuStrip;
        protected bool moving;
        /// <summary>
        /// movingPoint is the screen position of the last processed drag step; clickPoint is where
        /// the drag started.
        /// </summary>
        protected Point movingPoint= Point.Empty;
        protected Point clickPoint= Point.Empty;
        private GEMouseEvent screenMoveHandler;
        private GEMouseEvent screenUpHandler;
        private TrackPoint.TrackPointAction handlerChange;
        private TrackPoint.TrackPointAction handlerSelect;
        private ProgramDataUnits unit;
        private AltitudePoint trackPoint;
        /// <summary>
        /// Time of the last processed drag step, used for the 50 ms throttle.
        /// </summary>
        protected DateTime tmLastMove = DateTime.MinValue;

        /// <summary>
        /// Coordinates last pushed to the placemark; pnt_onChange compares against them to skip
        /// updates that do not move the point.
        /// </summary>
        private double latOld = Double.MinValue;
        private double lonOld = Double.MinValue;

        public GeEditorPosToolPoint(GooglePlug p, KmlPlacemarkCoClass place, AltitudePoint pnt, ProgramDataUnits unt, ContextMenuStrip menu, string gID)
            : base(p,place)
        {
            this.geID = gID;
            this.menuStrip = menu;
            // The first instance builds the static styles; later instances reuse them.
            if (styleKeySelected ==null)
                SetStaticStyles(p);
            this.unit = unt;
            this.trackPoint = pnt;
            keyValue = pnt.KeyPoint;
            MouseDownEnabled = true;
            MouseUpEnabled = true;
            screenMoveHandler = ScreenWin_mouseMove;
            screenUpHandler = ScreenWin_mouseUp;
            // The screen handlers are hooked from construction but do nothing unless a drag is in
            // progress.
            plugin.ScreenWin.mouseMove += screenMoveHandler;
            plugin.ScreenWin.mouseUp += screenUpHandler;
            handlerChange = pnt_onChange;
            handlerSelect = pnt_onSelectChanged;
            pnt.onChange += handlerChange;
            pnt.onSelectChanged += handlerSelect;
            latOld = pnt.Latitude;
            lonOld = pnt.Longitude;
        }

        /// <summary>
        /// Selects one of four maps from two flags. For example, a selected key point gets
        /// styleMapKeySelect, and an unselected plain point gets styleMapPointNormal.
        /// </summary>
        private void SetIconStyle()
        {
            try
            {
                if (trackPoint.Selected)
                {
                    if (trackPoint.KeyPoint)
                    {
                        place.setStyleSelector(styleMapKeySelect);
                    }
                    else
                    {
                        place.setStyleSelector(styleMapPointSelect);
                    }
                }
                else
                {
                    if (trackPoint.KeyPoint)
                    {
                        place.setStyleSelector(styleMapKeyNormal);
                    }
                    else
                    {
                        place.setStyleSelector(styleMapPointNormal);
                    }
                }
            }
            catch (Exception ex)
            {
                if (plugin!=null)
                    plugin.CallGoogleFail(ex);
            }
            
        }

        void pnt_onSelectChanged(TrackPoint p)
        {
            SetIconStyle();
            // A selection change also makes the placemark visible.
            Visible = true;
        }

        void pnt_onChange(TrackPoint p)
        {
            try
            {
                // Coordinates are set on the placemark only when they differ from the cached pair,
                // so changes to other fields do not move it.
                if (latOld != trackPoint.Latitude || lonOld != trackPoint.Longitude)
                {
                    SetCoordinates(trackPoint.Latitude, trackPoint.Longitude);
                    latOld = trackPoint.Latitude;
                    lonOld = trackPoint.Longitude;
                }
                if (keyValue != trackPoint.KeyPoint)
                {
                    SetIconStyle();
                    keyValue = trackPoint.KeyPoint;
                }
                // The label is rebuilt on every change as distance and height formatted in the
                // current unit, separated by " , ".
                Text = string.Format("{0} , {1}", Utils.FormatDistance(trackPoint.Distance, unit),
                    Utils.FormatHeight(trackPoint.Altitude, unit));
            }
            catch(Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
                plugin = null;
            }
            
        }


        virtual protected void ScreenWin_mouseMove(GEwinObject TargetObject, GEMouseEventArgs r)
        {

            if (moving)
            {
                // Skips a move to the same pixel as the last processed step. A repeated delivery
                // of the same event also does nothing, because movingPoint already holds its
                // position.
                if (r.screenX == movingPoint.X && r.screenY == movingPoint.Y)
                    return;
                TimeSpan ss = DateTime.Now.Subtract(tmLastMove);
                // Throttle: with events at 0, 20 and 60 ms after a processed step, the 20 ms event
                // is dropped and the 60 ms event is handled.
                if (ss.TotalMilliseconds < 50)
                {
                    return;
                }
                SetCoordinates(r.latitude, r.longitude);
                if (movingChange)
                {
                    // With altitude locked, only latitude and longitude change and the point keeps
                    // its current altitude.
                    if (!trackPoint.AltitudeLocked)
                    {
                        trackPoint.SetLanLon(r.latitude, r.longitude, r.altitude); 
                    }
                    else
                    {
                        trackPoint.SetLanLon(r.latitude, r.longitude, trackPoint.Altitude);
                    }
                    
                }
                tmLastMove = DateTime.Now;
                movingPoint = new Point(r.screenX, r.screenY);
            }
        }

        private bool selCntrl;
        private bool selShift;

        

        public override void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Unhooks the point events once; handlerChange acts as the "already done" flag. It drops the
        /// screen handlers, and if a drag is in progress it also turns globe navigation back on.
        /// Errors during that part are ignored.
        /// </summary>
        public void Dispose(bool selfDispose)
        {
            if (handlerChange!=null)
            {
                trackPoint.onChange -= handlerChange;
                trackPoint.onSelectChanged -= handlerSelect;
                handlerChange = null;
            }
            try
            {
                plugin.ScreenWin.mouseMove -= screenMoveHandler;
                plugin.ScreenWin.mouseUp -= screenUpHandler;
                if (moving)
                {
                    plugin.ScreenWin.mouseMove -= screenMoveHandler;
                    plugin.ScreenWin.mouseUp -= screenUpHandler;
                    moving = false;
                    plugin.Plugin.getOptions().setMouseNavigationEnabled((int)eMouseNavigationMode.NAVIGATION_ENABLE);
                }

            }
            catch
            {
            }
            // Dispose() passes true; with false only the unhooking runs and base.Dispose is
            // skipped.
            if (selfDispose)
                base.Dispose();
        }


        protected internal override void InternalMouseUp(GEMouseEventArgs e)
        {
            // Mouse up on the placemark itself goes through the same end-of-drag handling as a
            // screen mouse up.
            ScreenWin_mouseUp(this as GEwinObject, e);
        }

        private void ScreenWin_mouseUp(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            try
            {

                if (moving)
                {
                    // The pointer did not move after the last written step, so the track point
                    // already holds this position and the drag only ends. With no movement at all,
                    // movingPoint still equals clickPoint, so a plain click changes nothing.
                    if (movingChange && r.screenX == movingPoint.X && r.screenY == movingPoint.Y)
                    {
                        moving = false;
                        plugin.Plugin.getOptions().setMouseNavigationEnabled((int) eMouseNavigationMode.NAVIGATION_ENABLE);
                        plugin.ScreenWin.mouseMove -= screenMoveHandler;
                        plugin.ScreenWin.mouseUp -= screenUpHandler;

                        return;
                    }

                    // With step writes off, releasing at the start pixel is a click and not a
                    // drag, so nothing is written.
                    if (!movingChange && r.screenX == clickPoint.X && r.screenY == clickPoint.Y)
                    {
                        moving = false;
                        plugin.Plugin.getOptions().setMouseNavigationEnabled((int)eMouseNavigationMode.NAVIGATION_ENABLE);
                        plugin.ScreenWin.mouseMove -= screenMoveHandler;
                        plugin.ScreenWin.mouseUp -= screenUpHandler;

                        return;
                    }
                    plugin.ScreenWin.mouseMove -= screenMoveHandler;
                    plugin.ScreenWin.mouseUp -= screenUpHandler;
                    // For example, down at (100,100) and up at (130,100) with MovingOnCHange false
                    // writes the mouse-up position into the track point once.
                    SetCoordinates(r.latitude, r.longitude);
                    if (!trackPoint.AltitudeLocked)
                    {
                        trackPoint.SetLanLon(r.latitude, r.longitude, r.altitude);
                    }
                    else
                    {
                        trackPoint.SetLanLon(r.latitude, r.longitude, trackPoint.Altitude);
                    }
                    moving = false;
                    plugin.Plugin.getOptions().setMouseNavigationEnabled((int) eMouseNavigationMode.NAVIGATION_ENABLE);
                }
            }
            catch(Exception ex)
            {
                if (plugin!=null)
                    plugin.CallGoogleFail(ex);
            }
        }

        protected internal override void InternalMouseDown(GEMouseEventArgs e)
        {
            // Calls the base handler before the selection and drag logic.
            base.InternalMouseDown(e);
            try
            {
                selCntrl = e.cntrlKey == 1;
                selShift = e.shiftKey == 1;

                // A right click is reported as Ctrl without Shift, so OnPointSelectChange
                // listeners see SelectingKeyControl true.
                if (e.button == MouseButtons.Right)
                {
                    selCntrl = true;
                    selShift = false;
                }
                if (OnPointSelectChange != null)
                    OnPointSelectChange(this.trackPoint);


                if (e.button == MouseButtons.Right)
                {
                    // Selects the point directly and shows the menu at the click position in the
                    // Google window; a right click never starts a drag.
                    trackPoint.Selected = true;
                    if (menuStrip != null)
                        menuStrip.Show(plugin.GoogleWin, e.clientX, e.clientY);
                    return;
                }
                // A drag needs the point to be selected already. Listeners that select it during
                // OnPointSelectChange let the same press start the drag.
                if (!movingEnabled || !trackPoint.Selected)
                    return;
                movingPoint = new Point(e.screenX, e.screenY);
                clickPoint = movingPoint;
                moving = true;
                plugin.ScreenWin.mouseMove += screenMoveHandler;
                plugin.ScreenWin.mouseUp += screenUpHandler;
                // Switches globe navigation off so that the drag moves the point and not the view;
                // mouse up or Dispose switches it back on.
                plugin.Plugin.getOptions().setMouseNavigationEnabled((int) eMouseNavigationMode.NAVIGATION_DISABLE);
                // Resetting to MinValue lets the first move pass the 50 ms throttle.
                tmLastMove = DateTime.MinValue;
            }
            catch (Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }

        }

        public AltitudePoint TrackPoint
        {
            get { return trackPoint; }
        }

        public ProgramDataUnits Units
        {
            get { return unit; }
            set
            {
                if (unit==value)
                {
                    return;
                }
                unit = value;
                // A unit change rebuilds the label in the new unit at once, without waiting for a
                // track point change.
                Text = string.Format("{0} , {1}", Utils.FormatDistance(trackPoint.Distance, unit),
                    Utils.FormatHeight(trackPoint.Altitude, unit));
            }
        }

        #endregion
    }
}
