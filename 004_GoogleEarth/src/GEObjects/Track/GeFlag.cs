/*
 * Shows a country flag on the Google Earth map as a placemark with a point clamped to the ground,
 * and exposes its visibility, name and position as properties. The constructor builds the icon and
 * style, attaches them to a placemark at latitude and longitude 0, and registers the placemark
 * with the base class; the properties forward to the plugin objects. Plugin errors are reported
 * through CallGoogleFail without clearing plugin, so each later failure is reported too. In that
 * case the getters return false, null or 0.
 */
using System;
using GoogleEarth.GEObjects.Track;
using GoogleEarth.UI;
using GoogleEarth.GEObjects.GETraining;
using GEPlugin;

namespace GoogleEarth.GEObjects.Track {
    public class GeFlag : GEwinObject {
        protected KmlPlacemarkCoClass place;
        protected KmlPointCoClass pnt;
        /// <summary>
        /// Public field read by CountryCode; the constructor uses cCode only for the image path and
        /// does not assign this field.
        /// </summary>
        public int cntC;


        /// <summary>
        /// cCode selects the flag image, so 42 gives cnt42.png under /imgs/flags. The icon and
        /// label are drawn at twice their size, and the balloon is hidden.
        /// </summary>
        public GeFlag(GooglePlug p, int cCode, string name)
            : base(p) {
            try {
                KmlIconCoClass is1 = p.Plugin.createIcon("");
                is1.setHref(Program.AADR_WEBSERVICE + "/imgs/flags/cnt" + cCode.ToString() + ".png");
                KmlStyleCoClass st = p.Plugin.createStyle("");
                st.getIconStyle().setScale(2);
                st.getLabelStyle().setScale(2);
                st.getIconStyle().setIcon(is1);
                st.getBalloonStyle().setDisplayMode(plugin.Plugin.DISPLAY_HIDE);


                // The placemark is appended to the features before its style and geometry are set.
                place = p.Plugin.createPlacemark("");
                p.Plugin.getFeatures().appendChild(place);
                place.setStyleSelector(st);

                pnt = p.Plugin.createPoint("");
                // With ground clamping, the altitude of 0 set below does not affect where the flag
                // is drawn.
                pnt.setAltitudeMode(p.Plugin.ALTITUDE_CLAMP_TO_GROUND);


                place.setName(name);
                pnt.setLatitude(0);
                pnt.setLongitude(0);
                pnt.setAltitude(0);
                place.setGeometry(pnt);

                place.setVisibility(1);
                // Only the local style and icon references are released once attached; place and
                // pnt are kept until Dispose.
                st.release();
                is1.release();
                soucasti.Add((GEEventEmitterCoClass)(object)place);

            }
            catch (Exception ex) {
                if (plugin != null) plugin.CallGoogleFail(ex);
            }
        }


        /// <summary>
        /// Any visibility value above 0 counts as visible.
        /// </summary>
        public bool Visible {
            get {
                try {
                    return place.getVisibility() > 0;
                }
                catch (Exception ex) {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                    return false;
                }
            }
            set {
                try {
                    if (value) {
                        place.setVisibility(1);
                    }
                    else {
                        place.setVisibility(0);
                    }
                }
                catch (Exception ex) {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                }
            }
        }

        /// <summary>
        /// Moves the flag; the point's altitude stays as it was.
        /// </summary>
        public void SetPoint(double lat, double lng) {
            try {
                pnt.setLatLng(lat, lng);
            }
            catch (Exception ex) {
                if (plugin != null) plugin.CallGoogleFail(ex);
            }
        }


        /// <summary>
        /// Releases the point and then the placemark, ignoring errors, before base.Dispose runs.
        /// </summary>
        public override void Dispose() {
            try {
                pnt.release();
                place.release();
            }
            catch { }
            base.Dispose();
        }

        public int CountryCode {
            get {
                return cntC;
            }
        }
        public string Name {
            get {
                try {
                    return place.getName();
                }
                catch (Exception ex) {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                    return null;
                }
            }
            set {
                try {
                    place.setName(value); ;
                }
                catch (Exception ex) {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                }
            }
        }

        public double Latitude {
            get {
                try {
                    return pnt.getLatitude();
                }
                catch (Exception ex) {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                    return 0;
                }
            }
            set {
                try {
                    pnt.setLatitude(value);
                }
                catch (Exception ex) {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                }
            }
        }



        public double Longitude {
            get {
                try {
                    return pnt.getLongitude();
                }
                catch (Exception ex) {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                    return 0;
                }
            }
            set {
                try {
                    pnt.setLongitude(value);
                }
                catch (Exception ex) {
                    if (plugin != null) plugin.CallGoogleFail(ex);
                }
            }
        }



    }
}
