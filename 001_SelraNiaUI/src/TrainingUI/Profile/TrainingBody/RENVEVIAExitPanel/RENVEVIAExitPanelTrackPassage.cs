using System;
using Device;
using Training.Profile;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.RENVEVIAExitPanel
{
    /// <summary>
    /// Asks whether the rider passed the route; the answer is kept in the ride's record.
    /// </summary>
    public class RENVEVIAExitPanelTrackPassage : RENVEVIAExitPanelStep
    {
        public RENVEVIAExitPanelTrackPassage(ProfileTraining trn, GeneralDevice dev)
            : base(trn, dev, Resource.PassageTitle)
        {
            AddButton(Resource.PassageNo, delegate { Answer(false); });
            AddButton(Resource.PassageYes, delegate { Answer(true); });
        }

        private void Answer(bool passed)
        {
            training.Records[0].TrackPassage = passed;
            Continue();
        }
    }
}
