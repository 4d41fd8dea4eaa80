/*
 * Shows a point of interest as a draggable marker tied to a track. The marker's position comes
 * from the point's own latitude and longitude, or from its distance along the track when those are
 * not specified. A mouse-down on the marker starts a drag. Screen-wide move and up handlers then
 * snap the point to the nearest track point and write its distance and coordinates back into it.
 * After construction the marker is repositioned, relabelled and restyled only in point_onChange,
 * so drags and outside edits reach the display through the point's onChange event. Dispose
 * detaches the three handlers attached in the constructor.
 */
using System;
using GEPlugin;
using GoogleEarth.UI;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using GoogleEarth.GEObjects.Track;

namespace GoogleEarth.GEObjects.Editor {
   /// <summary>
   /// Prikazuje i pomiče zanimljivu točku na stazi.
   /// </summary>
   public class GeEditorInterestPos : GewinBasicPoint {

      Data.Track.InterestingPoint point;
      /// <summary>
      /// Kept in a field so Dispose can remove the same delegate instance that was added to
      /// point.onChange; the two screen handlers below are kept for the same reason.
      /// </summary>
      Data.Track.TrackPoint.TrackPointAction changeHandler;
      /// <summary>
      /// True from a mouse-down on this marker until the next mouse-up anywhere on the screen; the
      /// screen-wide handlers act only while it is set.
      /// </summary>
      protected bool moving = false;

      GEMouseEvent screenMoveHandler, screenUpHandler;
      /// <summary>
      /// Selected state the current styles were built for; point_onChange compares against it so
      /// the styles are rebuilt only when the selection flips.
      /// </summary>
      bool lastSelected;
      private Data.Track.Track track;

      public GeEditorInterestPos(Data.Track.Track t, Data.Track.InterestingPoint pnt, GooglePlug p)
         : base(p) {
         lstMovePoint = Point.Empty;
         track = t;
         try {

            // Without explicit coordinates the position is derived from the distance along the
            // track, and the altitude returned by the lookup is not used.
            if (!pnt.LatitudeSpecified) {
               double lat, lon, alt;
               track.GetLatLonFromDest(pnt.Distance, out lat, out lon, out alt);
               SetCoordinates(lat, lon);
            }
            else
               SetCoordinates(pnt.Latitude, pnt.Longitude);



            screenMoveHandler = new GEMouseEvent(this.ScreenWin_mouseMove);
            screenUpHandler = new GEMouseEvent(this.ScreenWin_mouseUp);

            // These handlers fire for every mouse event on the screen window, not just on this
            // marker, which is why they check the moving flag.
            plugin.ScreenWin.mouseMove += screenMoveHandler;
            plugin.ScreenWin.mouseUp += screenUpHandler;

            this.point = pnt;
            changeHandler = new Data.Track.TrackPoint.TrackPointAction(point_onChange);
            this.point.onChange += changeHandler;
            this.Text = pnt.Name;
            SetStyle();


            this.MouseDownEnabled = true;
         }
         catch (Exception ex) {
            if (plugin != null)
               plugin.CallGoogleFail(ex);
            plugin = null;
         }
      }

      /// <summary>
      /// Screen pixel of the last accepted drag position; moves of under two pixels from it are
      /// ignored.
      /// </summary>
      private Point lstMovePoint;


      protected internal override void InternalMouseDown(GEMouseEventArgs e) {
         try {
            // The base handler runs first; after Dispose the point is null and no drag is started.
            base.InternalMouseDown(e);
            if (point == null)
               return;
            if (e.cntrlKey == 1) return; //crtanje selekcije blokirano je pritiskom na znak CUTRL, dakle nemoj ako je taj znak pritisnut
            moving = true;
            // The press pixel becomes the reference for the jitter filter in ScreenWin_mouseMove.
            lstMovePoint = new Point(e.screenX, e.screenY);
            point.Selected = true;
            // Turns off map navigation so dragging moves the marker instead of panning the view;
            // ScreenWin_mouseUp turns it back on.
            plugin.Plugin.getOptions().setMouseNavigationEnabled(0);
         }
         catch (Exception ex) {
            if (plugin != null)
               plugin.CallGoogleFail(ex);
         }
      }





      /// <summary>
      /// Builds two styles, each with a hidden balloon and an icon anchored at its horizontal
      /// centre and bottom edge (fractions 0.5 and 0), and passes them to the base SetStyle. When
      /// the point is unselected, the first style uses scale 1 and the second 1.5 for icon and
      /// label. When it is selected, both use 1.5, the selected icon image and the same label
      /// colour.
      /// </summary>
      void SetStyle() {
         try {


            IKmlIcon ic = plugin.Plugin.createIcon("");
            IKmlIcon nic = plugin.Plugin.createIcon("");

            if (!point.Selected) {
               ic.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/interest_point.png");
               nic.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/interest_point.png");
            }
            else {
               ic.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/interest_point_sel.png");
               nic.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/interest_point_sel.png");
            }

            KmlStyleCoClass st = plugin.Plugin.createStyle("");
            KmlStyleCoClass st1 = plugin.Plugin.createStyle("");
            st.getBalloonStyle().setDisplayMode(plugin.Plugin.DISPLAY_HIDE);
            st1.getBalloonStyle().setDisplayMode(plugin.Plugin.DISPLAY_HIDE);

            st.getIconStyle().getHotSpot().setX(0.5);
            st.getIconStyle().getHotSpot().setY(0);
            st.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
            st.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);

            st1.getIconStyle().getHotSpot().setX(0.5);
            st1.getIconStyle().getHotSpot().setY(0);
            st1.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
            st1.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);

            if (!point.Selected) {
               st.getLabelStyle().setScale(1f);
               st1.getLabelStyle().setScale(1.5f);

               st.getIconStyle().setIcon((IKmlIcon)ic);
               st1.getIconStyle().setIcon((IKmlIcon)nic);


               st.getIconStyle().setScale(1);
               st1.getIconStyle().setScale(1.5f);
            }
            else {
               st.getLabelStyle().setScale(1.5f);
               st1.getLabelStyle().setScale(1.5f);

               st.getIconStyle().setIcon((IKmlIcon)ic);
               st1.getIconStyle().setIcon((IKmlIcon)nic);

               st.getIconStyle().setScale(1.5f);
               st1.getIconStyle().setScale(1.5f);
               st1.getLabelStyle().getColor().set("ff00ddd5");
               st.getLabelStyle().getColor().set("ff00ddd5");

            }
            SetStyle(st, st1);

            lastSelected = point.Selected;
         }
         catch (Exception ex) {
            if (plugin != null)
               plugin.CallGoogleFail(ex);
            plugin = null;
         }
      }




      void ScreenWin_mouseUp(GEwinObject TargetObject, GEMouseEventArgs r) {
         try {
            // Only ends a drag this marker started; the release position is snapped once more, so
            // the point lands on the track even if no move event arrived.
            if (moving) {
               //nađi najbližu točku na stazi
               Data.Track.AltitudePoint nrPnt = track.GetNearestPoint(r.latitude, r.longitude, true);
               if (nrPnt != null) {
                  this.point.Distance = nrPnt.Distance;
                  this.point.SetLatLon(nrPnt.Latitude, nrPnt.Longitude);
               }

               moving = false;
               plugin.Plugin.getOptions().setMouseNavigationEnabled(1);
            }
         }
         catch (Exception ex) {
            if (plugin != null)
               plugin.CallGoogleFail(ex);
         }
      }

      protected virtual void ScreenWin_mouseMove(GEwinObject TargetObject, GEMouseEventArgs r) {
         if (moving) {
            //nađi najbližu točku na stazi
            Data.Track.AltitudePoint nrPnt = track.GetNearestPoint(r.latitude, r.longitude, true);
            if (nrPnt != null) {
               // The nearest track point is looked up first. A move of under two pixels on both
               // axes from the last accepted pixel is then dropped: last (200,150) and now
               // (201,151) give differences of 1 and 1 and are ignored, while (202,150) is
               // accepted.
               if (Math.Abs(r.screenX - this.lstMovePoint.X) < 2 && Math.Abs(r.screenY - this.lstMovePoint.Y) < 2)
                  return;
               this.lstMovePoint = new System.Drawing.Point(r.screenX, r.screenY);

               // Only the data point changes here; the marker follows when point_onChange runs.
               this.point.Distance = nrPnt.Distance;
               this.point.SetLatLon(nrPnt.Latitude, nrPnt.Longitude);
            }
         }
      }

      public override void Dispose() {
         try {
            // point doubles as the disposed flag, so a second Dispose skips the unsubscription;
            // the base Dispose runs in every case.
            if (point != null) {
               point.onChange -= changeHandler;
               point = null;
               plugin.ScreenWin.mouseMove -= screenMoveHandler;
               plugin.ScreenWin.mouseUp -= screenUpHandler;
            }
         }
         catch (Exception ex) {
            if (plugin != null)
               plugin.CallGoogleFail(ex);
            plugin = null;
         }

         base.Dispose();
      }

      private void point_onChange(Data.Track.TrackPoint p) {
         // Uses the same position rule as the constructor: track distance when no coordinates are
         // specified, otherwise the stored latitude and longitude.
         if (!point.LatitudeSpecified) {
            double lat, lon, alt;
            track.GetLatLonFromDest(point.Distance, out lat, out lon, out alt);
            SetCoordinates(lat, lon);
         }
         else
            SetCoordinates(point.Latitude, point.Longitude);

         Text = point.Name;
         if (lastSelected != point.Selected)
            SetStyle();
      }

   }


}
