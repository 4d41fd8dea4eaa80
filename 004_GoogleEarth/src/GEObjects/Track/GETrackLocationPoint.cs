/*
 * Shows one track as a placemark on the globe, with its icon and label style picked from two
 * flags: whether the track is local or from the net, and whether it is selected. Each flag's
 * setter rebuilds both styles through SetIconStyle, but only when the value actually changes. The
 * first constructor applies a style and the track name at once. The second wraps an existing
 * placemark and applies no style until a flag changes. Errors raised while building styles go to
 * the plugin's CallGoogleFail instead of propagating.
 */
using System;
using GEPlugin;
using GoogleEarth.UI;
using Data.Track;
using Training;
using GoogleEarth.GEObjects.GETraining;

namespace GoogleEarth.GEObjects.Track
{
    public class GETrackLocationPoint : GewinBasicPoint
    {
        /// <summary>
        /// Replacing this through the Track property leaves the placemark's text and style
        /// unchanged.
        /// </summary>
        private TrackNetInfo track = null;

        private Boolean localTrack = false;
        private Boolean active = false;

        /// <summary>
        /// Reads track.Name, so track must not be null; with both flags false the first style is
        /// the unselected net icon.
        /// </summary>
        public GETrackLocationPoint(TrackNetInfo track, GooglePlug p)
            : base(p)
        {
            this.track = track;
            SetIconStyle();
            Text = track.Name;
            MouseUpEnabled = true;
        }

        /// <summary>
        /// Assigns the field directly instead of using LocalTrack, so the existing placemark keeps
        /// its current style and text.
        /// </summary>
        public GETrackLocationPoint(TrackNetInfo track, GooglePlug p, KmlPlacemarkCoClass placemrk, Boolean locTrack)
            : base(p, placemrk)
        {
            this.localTrack = locTrack;
            this.track = track;
            MouseUpEnabled = true;
        }


        public Boolean LocalTrack
        {
            set
            {
                // An unchanged value returns early, which avoids rebuilding both styles for
                // nothing.
                if (this.localTrack == value) return;
                this.localTrack = value;
                SetIconStyle();
            }
            get { return this.localTrack; }
        }

        /// <summary>
        /// Builds two fresh styles on each call and hands them to SetStyle, the normal one first.
        /// </summary>
        private void SetIconStyle()
        {
            try
            {
                IKmlIcon icon = plugin.Plugin.createIcon("");
                IKmlIcon iconSel = plugin.Plugin.createIcon("");

                KmlStyleCoClass style = plugin.Plugin.createStyle("") as KmlStyleCoClass;
                KmlStyleCoClass styleShadow = plugin.Plugin.createStyle("") as KmlStyleCoClass;

                // The flags pick one of four images, and both icons get the same one; for example
                // local and not selected gives track_local.png.
                if (localTrack)
                {
                    if (!active)
                    {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/track_local.png ");
                        iconSel.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/track_local.png ");
                    }
                    else
                    {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/track_local_sel.png ");
                        iconSel.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/track_local_sel.png ");
                    }
                }
                else
                {
                    if (!active)
                    {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/track_net.png ");
                        iconSel.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/track_net.png ");
                    }
                    else
                    {
                        icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/track_net_sel.png ");
                        iconSel.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/track_net_sel.png ");
                    }
                }

                style.getBalloonStyle().setDisplayMode(plugin.Plugin.DISPLAY_HIDE); // disable ballon for points
                styleShadow.getBalloonStyle().setDisplayMode(plugin.Plugin.DISPLAY_HIDE); // disable ballon for points


                // A fractional hot spot of 0.5 and 0.0 anchors the icon at its horizontal centre
                // and bottom edge, as KML measures y from the bottom.
                style.getIconStyle().getHotSpot().setX(0.5);
                style.getIconStyle().getHotSpot().setY(0.0);
                style.getIconStyle().setScale(1.5f);
                style.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
                style.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);

                styleShadow.getIconStyle().getHotSpot().setX(0.5);
                styleShadow.getIconStyle().getHotSpot().setY(0.0);
                if (!active)
                {
                    styleShadow.getIconStyle().setScale(2.0f);
                }
                else
                {
                    styleShadow.getIconStyle().setScale(1.5f);
                }
                styleShadow.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
                styleShadow.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);
                // A label scale of zero hides the track name until the point is selected.
                if (!active)
                {
                    style.getLabelStyle().setScale(0.0f);
                }
                else
                {
                    style.getLabelStyle().setScale(1.5f);
                    // The colour is a KML string in aabbggrr order.
                    style.getLabelStyle().getColor().set("ff00ddd5");
                    styleShadow.getLabelStyle().setScale(1.5f);                  
                    styleShadow.getLabelStyle().getColor().set("ff00ddd5");
                }
                // Runs after the branch, so the second style's label is 1.5 in both states.
                styleShadow.getLabelStyle().setScale(1.5f);

                // set icons
                style.getIconStyle().setIcon(icon);
                styleShadow.getIconStyle().setIcon(iconSel);

                SetStyle(style, styleShadow);
            }
            catch (Exception ex)
            {
                // The plugin is checked for null before it is used to report the error.
                if (plugin != null) plugin.CallGoogleFail(ex);
            }
        }

        public Boolean SelectedTrack
        {
            set
            {
                // Same change-only rule as LocalTrack: selection changes the icon, shadow scale
                // and label visibility.
                if (value == this.active) return;
                this.active = value;
                SetIconStyle();
            }
            get { return this.active; }
        }


        public TrackNetInfo Track
        {
            set
            {
                this.track = value;
            }
            get { return this.track; }
        }
    }
}
