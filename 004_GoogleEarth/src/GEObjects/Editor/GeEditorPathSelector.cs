/*
 * Lets the user lasso part of a track. While Active is set, a Ctrl+left-button drag draws a
 * translucent polygon on the map, and on release every track altitude point inside the drawn
 * outline is collected. rect is non-null only while a drag is in progress, and the move and up
 * handlers do nothing without it, so mouse-down must come first. The outline is kept twice, in
 * pntsList for the containment test and in the ring box for display. A completed selection is
 * stored in SelectionResultPoints and announced through OnPointsSelected. StornoSelection or
 * Dispose discards a drag in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GEPlugin;
using System.Drawing;
using GoogleEarth.UI;
using System.Windows.Forms;

namespace GoogleEarth.GEObjects.Editor {
   public class GeEditorPathSelector:GEwinObject {
      /// <summary>
      /// Placemark showing the lasso during a drag; it is removed and released on mouse-up,
      /// StornoSelection or Dispose.
      /// </summary>
      IKmlPlacemark rect;
      GEMouseEvent handlerDown, handlerMove, handlerUp;
      IKmlLinearRing box;
      IKmlPolygon reg;
      bool active = false;
      Data.Track.Track track;



      System.Drawing.Point lstPoint = System.Drawing.Point.Empty;
      System.Collections.Generic.List<PointGPS> pntsList = new List<PointGPS>();
      /// <summary>
      /// Null until the first selection completes; a plain click leaves the previous result in
      /// place.
      /// </summary>
      Data.Track.AltitudePoint[] pntsSelected;
      bool selectCntrl = false;
      /// <summary>
      /// Zaznači mouse up u Control, makar mis došao samo do drugog piksela, a još nije u selected
      /// </summary>
      bool correctSel = false;
      /// <summary>
      /// Pamti pixel kojim je počelo selektiranje, da ga, ako mouse up dođe pre ovog piksela, u this.selected
      /// </summary>
      Point strtPoint = Point.Empty;

      /// <summary>
      /// Sve selektirane točke
      /// </summary>
      public Data.Track.AltitudePoint[] SelectionResultPoints {
         get { return this.pntsSelected; }
      }

      /// <summary>
      /// True when Shift was held at the mouse-up that produced the current selection.
      /// </summary>
      public bool SelectioResultCntrl {
         get { return this.selectCntrl; }
      }

      
      /// <summary>
      /// Off by default; while it is false, mouse-down never starts a selection.
      /// </summary>
      public bool Active {
         get { return active; }
         set { active = value; }
      }

      public GeEditorPathSelector(GooglePlug p, Data.Track.Track t)
         : base(p) {
         try {

            track = t;
            handlerDown = new GEMouseEvent(this.ScreenWin_mouseDown);
            handlerUp = new GEMouseEvent(this.ScreenWin_mouseUp);
            handlerMove = new GEMouseEvent(this.ScreenWin_mouseMove);

            plugin.ScreenWin.mouseDown += handlerDown;
            plugin.ScreenWin.mouseUp += handlerUp;
            plugin.ScreenWin.mouseMove += handlerMove;

         }
         catch (Exception ex) {
            if (plugin != null)
               plugin.CallGoogleFail(ex);
         }
      }

      public override void Dispose() {
         try {
            plugin.ScreenWin.mouseDown -= handlerDown;
            plugin.ScreenWin.mouseUp -= handlerUp;
            plugin.ScreenWin.mouseMove -= handlerMove;

            // Removes a lasso left on the map if disposal happens in the middle of a drag.
            if (rect != null) {
               plugin.Plugin.getFeatures().removeChild(rect);
               rect.release();
               rect = null;
            }

         }
         catch (Exception ex) {
            if (plugin != null)
               plugin.CallGoogleFail(ex);
            plugin = null;
         }
         base.Dispose();
      }

      void ScreenWin_mouseMove(GEwinObject TargetObject, GEMouseEventArgs r) {
         try {
            if (rect != null) {

               //ako je miš došao do piksela izvan polazne točke za više od 10 piksela
               if (System.Math.Abs(this.strtPoint.X - r.screenX) > 10 || Math.Abs(this.strtPoint.Y - r.screenY) > 10) {
                  this.correctSel = true;
               }


               // Repeated events on the same pixel add nothing, so pntsList and the ring gain one
               // vertex per distinct pixel and stay in step.
               if (r.screenX == lstPoint.X && r.screenY == lstPoint.Y)
                  return;
               pntsList.Add(new PointGPS(r.latitude, r.longitude));
               box.getCoordinates().pushLatLngAlt(r.latitude, r.longitude, 0);
               lstPoint = new Point(r.screenX, r.screenY);
            }
         }
         catch (Exception ex) {
            if (plugin != null)
               plugin.CallGoogleFail(ex);
         }
      }

      void ScreenWin_mouseUp(GEwinObject TargetObject, GEMouseEventArgs r) {
         try {
            if (rect != null) {
               if (r.screenX == lstPoint.X && r.screenY == lstPoint.Y)
                  pntsList.Add(new PointGPS(r.latitude, r.longitude));

               // The lasso is removed and navigation restored for clicks and drags alike; only a
               // drag that passed the 10-pixel test computes a selection.
               plugin.Plugin.getFeatures().removeChild(rect);
               rect.release();
               rect = null;

               plugin.Plugin.getOptions().setMouseNavigationEnabled(1);

               if (this.correctSel) { //ako je range pokriva više od 10 piksela, nije klik, dakle
                  selectCntrl = r.shiftKey == 1;



                  System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath();
                  List<PointF> pntsF = new List<PointF>();
                  foreach (PointGPS pt in pntsList) {
                     // Latitude and longitude are scaled by 100000 into float plane coordinates,
                     // e.g. (45.81234, 15.97812) becomes (4581234, 1597812). Track points are
                     // scaled the same way below, so the test compares like with like.
                     pntsF.Add(new PointF((float)(pt.Latitude * 100000.0), (float)(pt.Longitude * 100000.0)));
                  }
                  // Closes the outline by repeating the first point; mouse-down always seeds
                  // pntsList with the start point, so index 0 exists.
                  pntsF.Add(new PointF(pntsF[0].X, pntsF[0].Y));
                  p.AddLines(pntsF.ToArray());
                  Region r1 = new Region(p);
                  List<Data.Track.AltitudePoint> pts = new List<Data.Track.AltitudePoint>();
                  foreach (Data.Track.AltitudePoint pt in track.AltitudePoints) {
                     // Region.IsVisible reports whether the scaled track point lies inside the
                     // closed outline.
                     if (r1.IsVisible((float)(pt.Latitude * 100000.0), (float)(pt.Longitude * 100000.0))) {
                        pts.Add(pt);
                     }
                  }
                  this.pntsSelected = pts.ToArray();

                  //pokreni event
                  if (this.OnPointsSelected != null) {
                     // Passes no event data; handlers read SelectionResultPoints and
                     // SelectioResultCntrl instead.
                     this.OnPointsSelected.Invoke(this, null);
                  }
               }
            }
         }
         catch (Exception ex) {
            if (plugin != null)
               plugin.CallGoogleFail(ex);
         }
      }

      /// <summary>
      /// Cancels a drag in progress by removing the lasso and re-enabling navigation, without
      /// touching the previous result or raising the event.
      /// </summary>
      public void StornoSelection() {

         try {
            if (rect != null) {
               plugin.Plugin.getFeatures().removeChild(rect);
               rect.release();
               rect = null;

               plugin.Plugin.getOptions().setMouseNavigationEnabled(1);
            }

         }
         catch (Exception ex) {
            if (plugin != null)
               plugin.CallGoogleFail(ex);
            plugin = null;
         }

      }

      void ScreenWin_mouseDown(GEwinObject TargetObject, GEMouseEventArgs r) {
         if (!active) return;

         // Only a left-button press with Ctrl held starts a lasso; any other press returns here
         // before any state is touched.
         if (r.button != MouseButtons.Left) return;
         if (r.cntrlKey == 0) return;
         try {
            this.strtPoint = new Point(r.screenX, r.screenY);
            this.correctSel = false;



            rect = plugin.Plugin.createPlacemark("");
            IKmlStyle ln = plugin.Plugin.createStyle("");
            ln.getLabelStyle().setScale(1);
            ln.getPolyStyle().setFill(1);
            ln.getPolyStyle().getColor().setG(255);
            ln.getPolyStyle().getColor().setR(0);
            ln.getPolyStyle().getColor().setB(0);
            ln.getPolyStyle().getColor().setA(100);
            ln.getPolyStyle().setOutline(1);



            ln.getBalloonStyle().setDisplayMode(plugin.Plugin.DISPLAY_HIDE);
            rect.setStyleSelector(ln);


            ln.getLineStyle().getColor().setB(0);
            ln.getLineStyle().getColor().setG(0);
            ln.getLineStyle().getColor().setR(0);
            ln.getLineStyle().setWidth(20);

            reg = plugin.Plugin.createPolygon("");

            box = plugin.Plugin.createLinearRing("");
            box = plugin.Plugin.createLinearRing("");
            // The ring is clamped to the ground and starts from the press position, and pntsList
            // is seeded with the same point.
            box.setAltitudeMode(plugin.Plugin.ALTITUDE_CLAMP_TO_GROUND);
            box.getCoordinates().clear();
            pntsList.Clear();
            pntsList.Add(new PointGPS(r.latitude, r.longitude));
            box.getCoordinates().pushLatLngAlt(r.latitude, r.longitude, 0);

            lstPoint = new Point(r.screenX, r.screenY);

            reg.setOuterBoundary(box);
            rect.setGeometry(reg);
            plugin.Plugin.getFeatures().appendChild(rect);

            rect.setVisibility(1);

            // Navigation stays off until mouse-up or StornoSelection, so the drag draws the lasso
            // instead of panning the map.
            plugin.Plugin.getOptions().setMouseNavigationEnabled(0);

         }
         catch (Exception ex) {

            if (plugin != null)
               plugin.CallGoogleFail(ex);
         }
      }



      /// <summary>
      /// Raised when a drag that moved more than 10 pixels finishes; SelectionResultPoints may then
      /// be empty.
      /// </summary>
      public event System.EventHandler OnPointsSelected;

   }
}
