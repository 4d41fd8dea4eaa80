/*
 * Shows a user's position within a training as a marker on a track and keeps the two in step. The
 * icon is picked from the position's local ID number, and the label from the training user whose
 * profile point is this position. Partner positions are drawn at a smaller scale. Changes to the
 * position move the marker through pos_onChange, and while the marker is dragged, its distance is
 * copied back into the position.
 */
using System;
using GEPlugin;
using GoogleEarth.UI;
using GoogleEarth.GEObjects.Track;

namespace GoogleEarth.GEObjects.GETraining {
   /// <summary>
   /// Prikazuje poziciju usera u treningu
   /// </summary>
   public class GEProfileTrainingPosition : GETrackPositionPoint {

      Training.Profile.ProfileTrainingPosition pos;
      Training.Profile.ProfileTrainingPosition.ProfileTrainingPositionAction handlerPosChange;
      KmlStyleCoClass posStyle;
      Data.User.User usr;

      /// <param name="t">Staza na kojoj se nalazi pozicija</param>
      public GEProfileTrainingPosition(GooglePlug p, Training.Profile.ProfileTrainingPosition ps, Data.Track.Track t)
         : this(p, ps, t, false) {

      }


      private DateTime tmTest = DateTime.MinValue;
      /// <param name="t">Staza na kojoj se nalazi pozicija</param>
      public GEProfileTrainingPosition(GooglePlug p, Training.Profile.ProfileTrainingPosition ps, Data.Track.Track t, bool partnerPos)
         : base(t, p) {
         try {
            pos = ps;

            IKmlIcon ic = p.Plugin.createIcon("");

            // A positive number picks a numbered icon, e.g. 3 gives racer3.png; zero or less uses
            // racer.png.
            if (ps.LocalIDNumber > 0)
               ic.setHref(Program.AADR_WEBSERVICE + String.Format("/imgs/bellelio3/racer{0}.png", ps.LocalIDNumber));
            else
               ic.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/racer.png");

            KmlStyleCoClass nst = p.Plugin.createStyle("");
            nst.getIconStyle().getHotSpot().setX(0.5);

            nst.getIconStyle().getHotSpot().setY(0);

            // Own position: icon scale 2 and label scale 1.5; partner position: both 1.
            if (!partnerPos) {
               nst.getIconStyle().setScale(2);
            }
            else {
               nst.getIconStyle().setScale(1);
            }
            nst.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
            nst.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);
            nst.getIconStyle().setIcon((IKmlIcon)ic);



            // Takes the first training user whose profile point compares equal to this position;
            // if none matches, the label stays unset and race ranks are never shown.
            foreach (Data.User.User u in pos.Training.Users)
               if (pos.Training.GetUserProfilePoint(u) == pos) {
                  usr = u;
                  break;
               }

            if (usr != null)
               this.Text = usr.UserName;

            if (!partnerPos) {
               nst.getLabelStyle().setScale(1.5f);
            }
            else {
               nst.getLabelStyle().setScale(1);
            }
            // The same style is passed as both arguments, so the marker uses one look in either
            // style slot.
            SetStyle(nst, nst);
            posStyle = nst;
            handlerPosChange = new Training.Profile.ProfileTrainingPosition.ProfileTrainingPositionAction(pos_onChange);

            pos.onChange += handlerPosChange;
            // The initial distance comes from the position; later updates arrive through
            // pos_onChange.
            this.Distance = pos.Distance;

         }
         catch (Exception ex) {
            if (plugin != null)
               plugin.CallGoogleFail(ex);
         }
      }

      protected override void ScreenWin_mouseMove(GEwinObject TargetObject, GEMouseEventArgs r) {
         base.ScreenWin_mouseMove(TargetObject, r);
         // After the base handler runs, a drag in progress writes the marker's distance back into
         // the training position.
         if (moving)
            pos.Distance = this.Distance;

      }



      public override void Dispose() {
         // pos is cleared here, and pos_onChange returns early once it is null.
         if (pos != null && handlerPosChange != null) {
            pos.onChange -= handlerPosChange;
            pos = null;
         }
         base.Dispose();
      }

      private void pos_onChange(Training.Profile.ProfileTrainingPosition p) {
         if (pos == null) return;

         this.Distance = pos.Distance;
         // In a local race the label is prefixed with the rank, e.g. rank 2 puts "2. " before the
         // user name; other training types keep the label set in the constructor.
         if (usr != null && p.Training.ProfileTrainingType == Training.Profile.ProfileTrainingType.LocalRace) {
            Text = ((Training.Profile.ProfileTrainingPosition)p).RaceRank.ToString() + ". " + usr.UserName;
         }
      }

      public Training.Profile.ProfileTrainingPosition TrainingPosition {
         get { return pos; }
      }
   }
}
