/*
 * Shows a marker that follows the mouse over the globe, using one of three icons and label texts.
 * The constructor builds the icons and one style, hooks the globe's mouse down, move and up
 * events, and starts the marker hidden. Mode, ControlKey and Active each recompute one visibility
 * rule and write Visible only when the result differs from the cached vis. A mouse press hides the
 * marker, and it stays hidden until the button is released. Each mouse move puts the marker at the
 * cursor's latitude and longitude.
 */
using System;
using GEPlugin;
using GoogleEarth.UI;

namespace GoogleEarth.GEObjects.Editor
{
    public class GEEditorCtrlKeyPoint: GewinBasicPoint
    {
        /// <summary>
        /// The single style built in the constructor and applied to the marker; Mode edits its icon
        /// and scale in place instead of creating a new style.
        /// </summary>
        private KmlStyleCoClass posStyle;
        /// <summary>
        /// 0 keeps the marker hidden. 0 and 1 share the half-size icon; 2 and 3 use full-size
        /// icons. Any other nonzero value allows the marker to show but leaves icon and text
        /// unchanged.
        /// </summary>
        private int mode;

        public int Mode
        {
            get { return mode; }
            set
            {
                if (mode==value)
                {
                    return;
                }
                try
                {
                    mode = value;

                    // Visibility rule, for example: ctrl true, active true, not clicked, mode 2
                    // gives true; setting mode to 0 gives false and the marker hides.
                    bool v = ctrl && !clicked && mode != 0 && active;
                    if (v != vis)
                    {
                        Visible = v;
                        vis = v;
                    }
                    // Icon and text are updated even while the marker is hidden, so they are
                    // already correct when it appears.
                    switch (mode)
                    {
                        case 0:
                        case 1:
                            ((IKmlStyle) posStyle).getIconStyle().setScale(0.5f);
                            ((IKmlStyle)posStyle).getIconStyle().setIcon(iconGPS);
                            Text = Resource.CreateNewGPSPoint;
                            break;
                        case 2:
                            ((IKmlStyle)posStyle).getIconStyle().setScale(1f);
                            ((IKmlStyle)posStyle).getIconStyle().setIcon(iconIneterest);
                            Text = Resource.CreateNewInterestPoint;
                            break;
                        case 3:
                            ((IKmlStyle)posStyle).getIconStyle().setScale(1f);
                            ((IKmlStyle)posStyle).getIconStyle().setIcon(iconVideo);
                            Text = Resource.CreateNewVideoPoint;
                            break;
                    }

                }
                catch (Exception ex)
                {
                    // Reports the failure through the plugin, then clears plugin, so this object
                    // reports later failures no more.
                    if (plugin!=null)
                        plugin.CallGoogleFail(ex);
                    plugin = null;
                }
            }
        }

        /// <summary>
        /// True from a globe mouse down until the next mouse up; while set, the marker is hidden
        /// and does not follow the cursor.
        /// </summary>
        private bool clicked;
        /// <summary>
        /// Last result of the visibility rule; it prevents redundant Visible writes and is what
        /// mouse up restores.
        /// </summary>
        private bool vis;
        private bool ctrl;

        public bool ControlKey
        {
            get { return ctrl; }
            set
            {
                if (ctrl==value)
                {
                    return;
                }
                ctrl = value;
                bool v = ctrl && !clicked && mode != 0 && active;
                if (v != vis)
                {
                    Visible = v;
                    vis = v;
                }
            }
        }

        private bool active;

        public bool Active
        {
            get { return active; }
            set
            {
                if (active == value)
                {
                    return;
                }
                active = value;
                bool v = ctrl && !clicked && mode != 0 && active;
                if (v != vis)
                {
                    Visible = v;
                    vis = v;
                }
            }
        }

        private GEMouseEvent handlerUp;
        private GEMouseEvent handlerMove;
        private GEMouseEvent handlerDown;

        private IKmlIcon iconGPS;
        private IKmlIcon iconVideo;
        private IKmlIcon iconIneterest;

        public GEEditorCtrlKeyPoint(GooglePlug p)
            : base(p)
        {
            try
            {
                // Icons are created empty and then pointed at images under
                // Program.AADR_WEBSERVICE; Mode swaps them into posStyle later.
                iconGPS = ((IGEPlugin) p.Plugin).createIcon("");
                iconIneterest = ((IGEPlugin) p.Plugin).createIcon("");
                iconVideo = ((IGEPlugin) p.Plugin).createIcon("");
                iconGPS.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_normal_ctrl.png");
                iconIneterest.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/interest_point_ctrl.png");
                iconVideo.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/video_point_ctrl.png");
                KmlStyleCoClass style1 = ((IGEPlugin) p.Plugin).createStyle("");
                // A fraction hot spot of x 0.5 and y 0 places the icon's bottom centre on the
                // coordinate.
                style1.getIconStyle().getHotSpot().setX(0.5);
                style1.getIconStyle().getHotSpot().setY(0);
                style1.getIconStyle().getHotSpot().setXUnits(((IGEPlugin)plugin.Plugin).UNITS_FRACTION);
                style1.getIconStyle().getHotSpot().setYUnits(((IGEPlugin)plugin.Plugin).UNITS_FRACTION);
                // A new instance still has mode 0 here, so the first branch runs: the GPS icon at
                // half scale.
                switch (mode)
                {
                    case 0:
                    case 1:
                        style1.getIconStyle().setScale(0.5f);
                        style1.getIconStyle().setIcon(iconGPS);
                        Text = Resource.CreateNewGPSPoint;
                        break;
                    case 2:
                        style1.getIconStyle().setScale(1f);
                        style1.getIconStyle().setIcon(iconIneterest);
                        Text = Resource.CreateNewInterestPoint;
                        break;
                    case 3:
                        style1.getIconStyle().setScale(1f);
                        style1.getIconStyle().setIcon(iconVideo);
                        Text = Resource.CreateNewVideoPoint;
                        break;
                }
                // Hides the balloon, so clicking the marker opens no popup.
                style1.getBalloonStyle().setDisplayMode(((IGEPlugin)plugin.Plugin).DISPLAY_HIDE);
                SetStyle(style1, style1);
                posStyle = style1;



                // The delegates are kept in fields so that Dispose can remove the exact instances
                // that were added.
                handlerDown = new GEMouseEvent(Globe_mouseDown);
                handlerMove = new GEMouseEvent(Globe_mouseMove);
                handlerUp = new GEMouseEvent(Globe_mouseUp);
                plugin.Globe.mouseDown += handlerDown;
                plugin.Globe.mouseMove += handlerMove;
                plugin.Globe.mouseUp += handlerUp;
                plugin.Globe.MouseMoveEnabled = true;
                plugin.Globe.MouseDownEnabled = true;
                plugin.Globe.MouseUpEnabled = true;
                // Starts hidden with vis false, matching the rule's result for ctrl false.
                vis = false;
                Visible = false;
            }
            catch (Exception ex)
            {
                if (plugin!=null)
                    plugin.CallGoogleFail(ex);
                plugin = null;
            }
        }

        public override void Dispose()
        {
            try
            {
                // handlerUp is assigned just before the first subscription, so it stays null if
                // the constructor failed earlier; removing a delegate that was never added is
                // harmless.
                if (handlerUp!=null)
                {
                    plugin.Globe.mouseDown -= handlerDown;
                    plugin.Globe.mouseMove -= handlerMove;
                    plugin.Globe.mouseUp -= handlerUp;
                    
                }
            }
            catch
            {               
            }
            // Runs even if unhooking threw, because that exception is swallowed.
            base.Dispose();
        }

        private void Globe_mouseUp(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            clicked = false;
            // Restores the cached state without recomputing; the next mouse move applies any
            // change made while the button was down.
            Visible = vis;
        }

        private void Globe_mouseMove(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            if (clicked)
                return;
            // clicked is known to be false here, so the rule leaves it out.
            bool v = ctrl && mode != 0 && active;
            if (v != vis)
            {
                Visible = v;
                vis = v;
            }
            // Follows the cursor even while hidden, so the marker appears at the right place as
            // soon as it becomes visible.
            SetCoordinates(r.latitude, r.longitude);
        }

        private void Globe_mouseDown(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            Visible = false;
            clicked = true;
        }
    }
}
