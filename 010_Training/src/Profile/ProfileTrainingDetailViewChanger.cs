/*
 * Rotates a single detail-view flag among the training's positions as training time advances. The
 * constructor copies the training's points into an array and subscribes to its time-changed event.
 * On each event, at most once per 10 seconds, a cyclic cursor moves to the next position that is
 * not finished, and only that position gets DetailView set. DetailViewPosition reads the cursor,
 * and Dispose must be called to unsubscribe from the training.
 */
using System;
using System.Collections.Generic;

namespace Training.Profile
{
    /// <summary>
    /// Třída zajištujicí vypínaní zobrazení.
    /// </summary>
	public class ProfileTrainingDetailViewChanger
	{
		ProfileTraining training;
        Training.TrainingAction timeChangeHander;

		public ProfileTrainingDetailViewChanger(ProfileTraining t)
		{
            // Later changes to the training's Points array are not seen here; the cursor indexes
            // this copy.
            this.positions = new ProfileTrainingPosition[t.Points.Length];
            t.Points.CopyTo(this.positions, 0);
            timeChangeHander = new Training.TrainingAction(t_onTrainingTimeChanged);
            t.onTrainingTimeChanged += timeChangeHander;
            this.training = t;
		}

        public void Dispose()
        {
            if (training != null)
            {
                training.onTrainingTimeChanged -= this.timeChangeHander;
                training = null;
            }
        }

        public ProfileTrainingPosition DetailViewPosition
        {
            get
            {
                if(positions == null || positions.Length == 0)
                    return null;
                else
                {
                    if (cameraPos < 0 || cameraPos >= this.positions.Length )
                        return null;
                    else
                    {
                        return positions[cameraPos];
                    }
                }
            }
        }

        /// <summary>
        /// Index of the chosen position; -1 means none has been chosen yet, so DetailViewPosition
        /// returns null.
        /// </summary>
        private int cameraPos = -1;
		private DateTime tmLastChange = DateTime.MinValue;
		private ProfileTrainingPosition[] positions;

		private void t_onTrainingTimeChanged(Training t)
		{
            int i = cameraPos;
			TimeSpan sp = DateTime.Now.Subtract(tmLastChange);

            // Throttle: events 3 s and 8 s after a change do nothing. A negative span, from the
            // clock moving back, also lets a change through.
            if( sp.TotalSeconds >  10 || sp.TotalSeconds  < 0 )
			{

                bool changed = false;
                // Before the first choice the search stops after the last position.
                if (i < 0) i = this.positions.Length - 1;
                // vyber prvniho ktery je viditelný
                while (this.positions.Length > 0)
                {
                    cameraPos++;
                    if (cameraPos == this.positions.Length )
                        cameraPos = 0;
                    if (!this.positions[cameraPos].Finished)
                    {
                        changed = true;
                        break;
                    }

                    // After a full circle with no unfinished position, the cursor stays at i (the
                    // last position on the first search) and the flags keep their old values.
                    if (cameraPos == i)
                        break;
                }

                if (changed)
                {
                    for (int j = 0; j < this.positions.Length; j++)
                    {
                        this.positions[j].DetailView = (j == cameraPos);
                    }
                }
				
					// Set whether or not a position was found, so the next try waits another 10
					// seconds.
					tmLastChange = DateTime.Now;

				
            }
		}

	}
}
