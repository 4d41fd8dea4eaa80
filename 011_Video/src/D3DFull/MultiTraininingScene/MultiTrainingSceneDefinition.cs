/*
 * Extends the training scene settings with a rectangle for point elements and a table of per-point
 * settings keyed by training position. SetTransition, SetBackground and GetPointDefinition each
 * create a default entry for an unseen position, so callers never need to add one first.
 * ResetPointsBasePosition raises OnPointsBasePosChange so that a subscribed scene re-lays out its
 * points.
 */
using System;
using System.Drawing;
using Video;
using Video.D3DFull.SingleTrainingScene;
using System.Collections.Generic;
using Training.Profile;

namespace Video.D3DFull.MultiTraininingScene
{
    public class MultiTrainingSceneDefinition : TrainingSceneDefinition
    {
        #region events

        /// <summary>
        /// Internal, and raised only by ResetPointsBasePosition. MultiTrainingScene handles it with
        /// definition_OnPointsBasePosChange.
        /// </summary>
        internal event EventHandler OnPointsBasePosChange;

        #endregion

        #region Properties
        private Rectangle rectMultiTrainingPoint = Rectangle.Empty;

        /// <summary>
        /// Entries are created on first use and are never removed here.
        /// </summary>
        Dictionary<ProfileTrainingPosition, MultiTrainingScenePointDefinition> points = new Dictionary<ProfileTrainingPosition,MultiTrainingScenePointDefinition>();

        public Rectangle TrainingPointRect
        {
            get
            {
                return this.rectMultiTrainingPoint;
            }

            set
            {
                rectMultiTrainingPoint = value;
            }
        }

        #endregion


        #region Additional properties

        /// <summary>
        /// Creates the entry if it is missing, then stores the transition.
        /// </summary>
        public void SetTransition(ProfileTrainingPosition p, float trans)
        {
            if (!points.ContainsKey(p))
            {
                MultiTrainingScenePointDefinition def = new MultiTrainingScenePointDefinition();

                points.Add(p, def);

                def.Transition = trans;
            }
            else
            {
                points[p].Transition = trans;
            }
        }

        /// <summary>
        /// Never returns null. Even a read inserts a fresh default entry for an unknown position,
        /// so later setters update that same object.
        /// </summary>
        public MultiTrainingScenePointDefinition GetPointDefinition(ProfileTrainingPosition p)
        {
            if (!points.ContainsKey(p))
            {
                MultiTrainingScenePointDefinition def = new MultiTrainingScenePointDefinition();

                points.Add(p, def);

                return def;
            }
            else
            {
                return points[p];
            }
        }

        /// <summary>
        /// Same create-or-update rule as SetTransition, but for the background bitmap.
        /// </summary>
        public void SetBackground(ProfileTrainingPosition p, Bitmap back)
        {
            if (!points.ContainsKey(p))
            {
                MultiTrainingScenePointDefinition def = new MultiTrainingScenePointDefinition();

                points.Add(p, def);

                def.BackgroundBitmap = back;
            }
            else
            {
                points[p].BackgroundBitmap = back;
            }
        }

        public void ResetPointsBasePosition()
        {
            if (this.OnPointsBasePosChange != null)
            {
                // Passes null EventArgs, so subscribers must not rely on e.
                OnPointsBasePosChange(this, null);
            }
        }

        #endregion
    }
}
