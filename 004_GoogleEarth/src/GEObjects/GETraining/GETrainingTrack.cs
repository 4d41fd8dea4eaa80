/*
 * Shows a training profile on the map as its track plus one marker per profile position, and keeps
 * those markers in step with the profile. The constructor builds a marker for each existing
 * position and then subscribes to the profile's add and remove events. Their handlers create or
 * dispose markers through the shared dictionary. Dispose must run to detach those handlers and
 * dispose every marker before the base track is torn down.
 */
using System;
using System.Collections.Generic;
using Training.Profile;
using Data.Track;

namespace GoogleEarth.GEObjects.GETraining
{
    public class GETrainingTrack : GoogleEarth.GEObjects.Track.GETrack
    {
        private ProfileTraining training;
        /// <summary>
        /// Links each profile position to its map marker; the add and remove handlers and the
        /// lookup method all key on it, and duplicate adds are skipped by checking it first.
        /// </summary>
        Dictionary<ProfileTrainingPosition, GEProfileTrainingPosition> mapPoints = new Dictionary<ProfileTrainingPosition, GEProfileTrainingPosition>();

        /// <summary>
        /// Delegates are kept in fields so Dispose can unsubscribe the same instances that were
        /// added.
        /// </summary>
        private ProfileTrainingPosition.ProfileTrainingPositionAction handlerPosAdd;
        private ProfileTrainingPosition.ProfileTrainingPositionAction handlerPosRemove;

        /// <summary>
        /// Create training track
        /// </summary>
        public GETrainingTrack(GoogleEarth.UI.GooglePlug p, ProfileTraining t)
            : base(t.Track, p)
        {
            try
            {
                training = t;                

                GEProfileTrainingPosition gtr;
                foreach (ProfileTrainingPosition pos in training.Points)
                {
                    gtr = new GEProfileTrainingPosition(p, pos, track);
                    mapPoints.Add(pos, gtr);
                    // In local and internet races checkpoints stay fixed; in every other type they
                    // can be dragged.
                    if (training.ProfileTrainingType == Training.Profile.ProfileTrainingType.LocalRace ||
                        training.ProfileTrainingType == Training.Profile.ProfileTrainingType.InternetRace )
                    {
                        gtr.MovingEnabled = false;
                    }
                    else
                    {
                        gtr.MovingEnabled = true;
                    }

                    gtr.Visible = true;
                }

                handlerPosAdd = new ProfileTrainingPosition.ProfileTrainingPositionAction(training_PositionAdded);
                handlerPosRemove = new ProfileTrainingPosition.ProfileTrainingPositionAction(training_PositionRemoved);

                training.PositionAdded += handlerPosAdd;
                training.PositionRemoved += handlerPosRemove;
            }
            catch (Exception e)
            {
                // A failure part way leaves only the markers made so far, with the events possibly
                // never subscribed; the error goes to the plugin's failure callback instead of
                // escaping the constructor.
                if (this.plugin != null) this.plugin.CallGoogleFail(e);
            }
        }

        public override void Dispose()
        {
            // Detaching first stops the profile from calling back into a track being torn down;
            // training is nulled so a second Dispose skips this block.
            if (training != null)
            {
                this.training.PositionAdded -= handlerPosAdd;
                this.training.PositionRemoved -= handlerPosRemove;
                this.training = null;
            }
            // Markers are disposed from a copied array rather than by enumerating the dictionary's
            // live values collection.
            GEProfileTrainingPosition[] t2 = new GEProfileTrainingPosition[mapPoints.Count];
            mapPoints.Values.CopyTo(t2, 0);

            foreach (GEProfileTrainingPosition p in t2)
            {
                p.Dispose();
            }

            mapPoints.Clear();

            base.Dispose();
        }

        private void training_PositionRemoved(ProfileTrainingPosition p)
        {
            // Removing a position that has no marker, or was already removed, does nothing.
            if (!mapPoints.ContainsKey(p)) return;
            mapPoints[p].Dispose();
            mapPoints.Remove(p);
        }

        private void training_PositionAdded(ProfileTrainingPosition p)
        {
            if (mapPoints.ContainsKey(p)) return;
            // Like markers made in the constructor, a marker added here is set visible.
            GEProfileTrainingPosition gtr = new GEProfileTrainingPosition(this.plugin,p,this.track);
            mapPoints.Add(p, gtr);
            if (training.ProfileTrainingType == Training.Profile.ProfileTrainingType.LocalRace ||
                        training.ProfileTrainingType == Training.Profile.ProfileTrainingType.InternetRace )
            {
                gtr.MovingEnabled = false;
            }
            else
            {
                gtr.MovingEnabled = true;
            }

            gtr.Visible = true;
        }

        /// <summary>
        /// Return ge point based on training profile point.
        /// </summary>
        public GEProfileTrainingPosition GetTrainingPointGEPoint(ProfileTrainingPosition pos)
        {
            // Returns null when the position has no marker, for example after its removal event.
            if (!mapPoints.ContainsKey(pos)) return null;
            return mapPoints[pos];
        }

        /// <summary>
        /// Return training track is coresponding with.
        /// </summary>
        public Training.Profile.ProfileTraining SelectedTraining
        {
            get { return training; }
        }
    }
}
