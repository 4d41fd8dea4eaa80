/*
 * Keeps a Google Earth screen overlay sized and placed over a Windows Forms control, so that a
 * chosen background image shows in the plugin view where that control sits. The constructor
 * creates the overlay and its icon and uses SetBackground to pick the image, the opacity and the
 * draw order. It hooks the move and resize events of the control and of the master control to
 * control_Change, then appends the overlay to the plugin features. control_Change turns the
 * control's screen offset from the master control into overlay coordinates and sizes the overlay
 * to the control. Plugin failures are reported through CallGoogleFail, after which plugin is set
 * to null so later failures are not reported again.
 */
using System;
using GEPlugin;
using System.Drawing;
using GoogleEarth.UI;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Training;

namespace GoogleEarth.GEObjects.GETraining {
    /// <summary>
    /// Each instance owns one screen overlay and one icon; Dispose releases the overlay and
    /// detaches the change handler from both controls.
    /// </summary>
    public class GEControlBackground:GEwinObject {
        /// <summary>
        /// Created in the constructor and appended to the plugin features; null after Dispose,
        /// which DrawOrder checks before using it.
        /// </summary>
        KmlScreenOverlayCoClass overlay;
        /// <summary>
        /// Current image kind; SetBackground switches on it.
        /// </summary>
        GEControlBackgroundType backType;
        /// <summary>
        /// Control whose size becomes the overlay size and whose position, measured against
        /// masterControl, becomes the overlay offset.
        /// </summary>
        Control control;
        /// <summary>
        /// Reference control for positioning; while it is null, control_Change returns before
        /// setting any coordinates.
        /// </summary>
        Control masterControl;
        /// <summary>
        /// Read only by the AltProfileCursor case to build the numbered image name; the
        /// four-argument constructor passes 0.
        /// </summary>
        private int identNum;
        /// <summary>
        /// A single delegate instance is shared by every subscription so that MasterControl and
        /// Dispose can unsubscribe it.
        /// </summary>
        EventHandler handlerChange;

        /// <summary>
        /// Attached to the overlay once; SetBackground changes only its href, so switching images
        /// does not create a new overlay.
        /// </summary>
        IKmlIcon icon;

        /// <summary>
        /// Setting a different value reloads the image through SetBackground, and setting the same
        /// value does nothing. After construction drawOrder is no longer int.MinValue, so a change
        /// here swaps only the image, except GearSlider, which also sends draw order 1 again.
        /// </summary>
        public GEControlBackgroundType BackGroundType {
            get {
                return backType;
            }
            set {
                if (backType == value) return;
                backType = value;
                SetBackground();
            }
        }

        /// <summary>
        /// Chooses the image for backType and, on the first call only, the opacity and draw order.
        /// drawOrder starts at int.MinValue as a not-yet-set marker. Panel and the Box cases set it
        /// to -1, the PositionCursor cases set it to 1, and the final line turns any remaining
        /// int.MinValue into 0, so later calls skip the opacity and draw order branches. A backType
        /// with no case leaves the href unchanged.
        /// </summary>
        void SetBackground() {
            switch (backType) {
                case GEControlBackgroundType.Panel: {
                        // Panel is the only case drawn partly see-through, at 0.6 opacity, and is
                        // placed under other overlays at draw order -1. The field and the overlay
                        // are updated together so that DrawOrder reports what the overlay has.
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backPanel.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(0.6f);
                            drawOrder = -1;
                            overlay.setDrawOrder(-1);
                        }
                        break;
                    }
                case GEControlBackgroundType.Label: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backLabel.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.LabelLeft: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backLabelLeft.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.LabelMiddle: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backLabelMiddle.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.LabelRight: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backLabelRight.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.HeartRateLeftTop: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/hrmLeftTop.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.HeartRateRightTop: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/hrmRightTop.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.HeartRateLeftDown: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/hrmLeftDown.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.HeartRateRightDown: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/hrmRightDown.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.GearSlider: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/GearSlider.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        // This draw order is sent to the overlay on every call, outside the
                        // first-call check, and is not stored in drawOrder. On the first call the
                        // final line therefore leaves the field at 0 while the overlay has 1.
                        overlay.setDrawOrder(1);
                        break;
                    }
                case GEControlBackgroundType.GearSliderGrade: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/GearSliderGrade.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.PanelDownLeft: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backPanelLeftDown.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.PanelDownRight: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backPanelRightDown.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.PanelFill: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backPanelFill.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.PanelTopLeft: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backPanelLeftTop.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.PanelTopRight: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backPanelRightTop.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.CloseButton: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/close.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                // The Box pieces share Panel's draw order -1 but stay fully opaque.
                case GEControlBackgroundType.BoxDown: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/box/down.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(-1);
                            drawOrder = -1;
                        }
                        break;
                    }
                case GEControlBackgroundType.BoxDownLeft: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/box/downleft.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(-1);
                            drawOrder = -1;
                        }
                        break;
                    }
                case GEControlBackgroundType.BoxDownRight: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/box/downright.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(-1);
                            drawOrder = -1;
                        }
                        break;
                    }
                case GEControlBackgroundType.BoxFill: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/box/fill.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(-1);
                            drawOrder = -1;
                        }
                        break;
                    }
                case GEControlBackgroundType.BoxLeft: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/box/left.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(-1);
                            drawOrder = -1;
                        }
                        break;
                    }
                case GEControlBackgroundType.BoxRight: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/box/right.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(-1);
                            drawOrder = -1;
                        }
                        break;
                    }
                case GEControlBackgroundType.BoxTop: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/box/top.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(-1);
                            drawOrder = -1;
                        }
                        break;
                    }
                case GEControlBackgroundType.BoxTopLeft: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/box/topleft.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(-1);
                            drawOrder = -1;
                        }
                        break;
                    }
                case GEControlBackgroundType.BoxTopRight: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/box/topright.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(-1);
                            drawOrder = -1;
                        }
                        break;
                    }
                case GEControlBackgroundType.PositionCursor: {
                        // The cursor images go to draw order 1 so they sit above the pieces set to
                        // -1.
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/racer.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(1);
                            drawOrder = 1;
                        }
                        break;

                    }
                case GEControlBackgroundType.PositionCursor1: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/racer1.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(1);
                            drawOrder = 1;
                        }
                        break;

                    }
                case GEControlBackgroundType.PositionCursor2: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/racer2.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(1);
                            drawOrder = 1;
                        }
                        break;

                    }
                case GEControlBackgroundType.PositionCursor3: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/racer3.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(1);
                            drawOrder = 1;
                        }
                        break;

                    }
                case GEControlBackgroundType.PositionCursor4: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/racer4.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                            overlay.setDrawOrder(1);
                            drawOrder = 1;
                        }
                        break;

                    }
                // The Red and White variants follow the same first-call rule as their plain
                // counterparts: full opacity, with the draw order left to the final line.
                case GEControlBackgroundType.LabelLeftRed:  {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backLabelLeftRed.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.LabelMiddleRed: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backLabelMiddleRed.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.LabelRightRed: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backLabelRightRed.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.PanelDownLeftWhite: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backPanelLeftDownWhite.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.PanelDownRightWhite: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backPanelRightDownWhite.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.PanelFillWhite: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backPanelFillWhite.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.PanelTopLeftWhite: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backPanelLeftTopWhite.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.PanelTopRightWhite: {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/backPanelRightTopWhite.png");
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
                case GEControlBackgroundType.AltProfileCursor: {
                        // The image name carries identNum, so identNum 7 gives raceNumber_7.png
                        // under /imgs/users. Through the four-argument constructor it is always
                        // raceNumber_0.png.
                        icon.setHref(string.Format(Program.AADR_WEBSERVICE + "/imgs/users/raceNumber_{0}.png", identNum));
                        if(drawOrder == int.MinValue) {
                            overlay.setOpacity(1);
                        }
                        break;
                    }
            }
            // Marks first-call setup as done for the cases that set no draw order; only the field
            // becomes 0, and the overlay is not sent a draw order here.
            if(drawOrder == int.MinValue) drawOrder = 0;
        }

        /// <summary>
        /// Shorter form for backgrounds that need no number; it forwards identNum 0.
        /// </summary>
        public GEControlBackground(GooglePlug p, GEControlBackgroundType type, Control control, Control masterControl)
            : this(p, type, control, masterControl, 0) {
        }
        /// <summary>
        /// int.MinValue means SetBackground has not yet run its first-call setup. Field
        /// initializers run before the constructor body, so the constructor's SetBackground call
        /// sees this value.
        /// </summary>
        int drawOrder = int.MinValue;

        /// <summary>
        /// Order matters here: the overlay and icon must exist before SetBackground touches them,
        /// and the handlers are hooked before the first control_Change so that later moves are
        /// tracked. The overlay is also placed and sized before it is appended to the plugin
        /// features. An exception anywhere is reported and plugin is set to null, and the steps
        /// after the failing one do not run.
        /// </summary>
        public GEControlBackground(GooglePlug p, GEControlBackgroundType type, Control control, Control masterControl, int identNum)
            : base(p) {
            this.identNum = identNum;
            try {
                this.control = control;
                this.masterControl = masterControl;
                this.backType = type;
                overlay = plugin.Plugin.createScreenOverlay("");
                icon = p.Plugin.createIcon("");
                SetBackground();
                handlerChange = new EventHandler(control_Change);
                // Moving, resizing or reparenting the control can each change its position or size
                // relative to the master, so all three trigger a reposition.
                control.LocationChanged += handlerChange;
                control.Resize += handlerChange;
                control.ParentChanged += handlerChange;
                // Master events are hooked only when a master is given; without one,
                // control_Change returns early until MasterControl is set.
                if (masterControl != null) {
                    masterControl.LocationChanged += handlerChange;
                    masterControl.Resize += handlerChange;
                    masterControl.SizeChanged += handlerChange;
                }

                // The icon is attached after SetBackground has set its href.
                overlay.setIcon(icon);
                // Places and sizes the overlay once now, because the events only cover later
                // changes.
                control_Change(null, null);
                if(backType != GEControlBackgroundType.Panel) {
                        overlay.setVisibility(1);
                }
                else {
                    overlay.setVisibility(1);
                }
                p.Plugin.getFeatures().appendChild(overlay);
                // Registers the overlay in the base class's soucasti list, cast through object to
                // the emitter type.
                soucasti.Add((GEEventEmitterCoClass)(object)overlay);
            }
            catch (Exception ex) {
                // Because plugin is nulled here and every catch in this class checks it, only the
                // first failure reaches CallGoogleFail.
                if (plugin != null) plugin.CallGoogleFail(ex);
                plugin = null;
            }

        }


        /// <summary>
        /// The control this background follows.
        /// </summary>
        public Control DrawControl {
            get {
                return control;
            }
        }
        /// <summary>
        /// A different value is stored and pushed to the overlay when the overlay still exists; an
        /// equal value is ignored, so the overlay is not sent anything.
        /// </summary>
        public int DrawOrder {
            get { return drawOrder; }
            set {
                if(drawOrder == value) return;
                drawOrder = value;
                if(overlay != null) {
                    overlay.setDrawOrder(drawOrder);
                }
            }
        }

        /// <summary>
        /// Repositions the overlay directly, using the same offset formula as control_Change. It
        /// does not set units or size, so it depends on an earlier control_Change having set them.
        /// </summary>
        public void ManualUpdate() {
            try {
                Point p = this.masterControl.PointToScreen(new Point(0, 0));
                Point p1 = control.PointToScreen(new Point(0, 0));
                overlay.getOverlayXY().setX(p1.X - p.X - 1);
                overlay.getOverlayXY().setY(p1.Y - p.Y);
            }
            catch (Exception ex) {
                if (plugin != null) plugin.CallGoogleFail(ex);
                plugin = null;
            }
        }

        /// <summary>
        /// Visible means the overlay's visibility flag is exactly 1; on a plugin error the getter
        /// returns false.
        /// </summary>
        public bool Visible {
            get {
                try {
                    return overlay.getVisibility() == 1;
                }
                catch (Exception ex) {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                    plugin = null;
                    return false;
                }
            }
            set {
                try {
                    if (value)
                        overlay.setVisibility(1);
                    else
                        overlay.setVisibility(0);
                }
                catch (Exception ex) {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                    plugin = null;
                }
            }
        }

        /// <summary>
        /// Swapping the master moves the SizeChanged and LocationChanged subscriptions from the old
        /// control to the new one and repositions at once. With a null value, control_Change
        /// returns early and the overlay stays where it was.
        /// </summary>
        public Control MasterControl {
            get {
                return this.masterControl;
            }
            set { 
                if (masterControl != null) {
                    masterControl.SizeChanged  -= handlerChange;
                    masterControl.LocationChanged  -= handlerChange;
                }
                this.masterControl = value;
                if (masterControl != null) {
                    masterControl.SizeChanged += handlerChange;
                    masterControl.LocationChanged += handlerChange;
                }
                control_Change(null, null);
            }
        }

        /// <summary>
        /// Runs base.Dispose first, then releases the overlay and ignores any error from release,
        /// and then unhooks the handler. The fields are nulled so that a later call to
        /// control_Change stops at its null check.
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            if (overlay != null) {
                try {
                    overlay.release();
                }
                catch { }
                overlay = null;
            }
            if (control != null && handlerChange != null) {
                control.LocationChanged -= handlerChange;
                control.SizeChanged -= handlerChange;
                control.ParentChanged -= handlerChange;
                control = null;
            }

            if (masterControl != null && handlerChange != null) {
                masterControl.SizeChanged -= handlerChange;
                masterControl.LocationChanged -= handlerChange;
                masterControl = null;
            }




        }

        /// <summary>
        /// Shared handler for every watched event. Sender and args are ignored, so it can also be
        /// called directly with nulls.
        /// </summary>
        void control_Change(object sender, EventArgs e) {
            if (control == null || masterControl == null) return;
            try {
                // Both points are converted to screen coordinates, so the offset is right even
                // when control is not a direct child of masterControl.
                Point p = masterControl.PointToScreen(new Point(0, 0));
                Point p1 = control.PointToScreen(new Point(0, 0));
                // X is measured in pixels from the left. Y is measured in KML inset pixels, which
                // count from the top edge and so match the downward Forms Y axis.
                overlay.getOverlayXY().setXUnits(plugin.Plugin.UNITS_PIXELS);
                overlay.getOverlayXY().setYUnits(plugin.Plugin.UNITS_INSET_PIXELS);
                // Example: a master at screen (100, 200) and a control at (130, 250) give
                // overlayXY (29, 50); the -1 shifts X by one pixel.
                overlay.getOverlayXY().setX(p1.X - p.X - 1);
                overlay.getOverlayXY().setY(p1.Y - p.Y);
                
                overlay.getScreenXY().setXUnits(plugin.Plugin.UNITS_PIXELS);
                overlay.getScreenXY().setYUnits(plugin.Plugin.UNITS_INSET_PIXELS);
                // The screen anchor stays fixed at the top-left corner (0 from the left, 0 inset
                // from the top); only the overlay point moves.
                overlay.getScreenXY().setX(0);
                overlay.getScreenXY().setY(0);
                
                overlay.getSize().setXUnits(plugin.Plugin.UNITS_PIXELS);
                overlay.getSize().setYUnits(plugin.Plugin.UNITS_PIXELS);
                // The overlay is stretched to the control's current pixel size, so resizing the
                // control resizes the image.
                overlay.getSize().setX(control.Width);
                overlay.getSize().setY(control.Height);
                
                
            }
            catch (Exception ex) {
                if (plugin != null) plugin.CallGoogleFail(ex);
                plugin = null;
            }
        }

    }
}
