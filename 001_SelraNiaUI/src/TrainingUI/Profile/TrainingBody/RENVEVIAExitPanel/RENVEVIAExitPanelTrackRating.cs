using System;
using Device;
using Training.Profile;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.RENVEVIAExitPanel
{
    /// <summary>
    /// The rider rates the route from 1 to 5; the rating is kept in the ride's record. Skipping
    /// leaves the record unrated.
    /// </summary>
    public class RENVEVIAExitPanelTrackRating : RENVEVIAExitPanelStep
    {
        public RENVEVIAExitPanelTrackRating(ProfileTraining trn, GeneralDevice dev)
            : base(trn, dev, Resource.RatingTitle)
        {
            AddButton(Resource.RatingSkip, delegate { Continue(); });
            for (int i = 5; i >= 1; i--)
            {
                int rate = i;
                AddButton(new string('*', rate), delegate { Rate(rate); }).Width = 70;
            }
        }

        private void Rate(int rate)
        {
            training.Records[0].TrackRating = rate;
            Continue();
        }
    }
}
