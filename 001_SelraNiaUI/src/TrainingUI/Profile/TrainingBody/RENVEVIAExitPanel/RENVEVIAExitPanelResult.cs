using System;
using Device;
using Training.Profile;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.RENVEVIAExitPanel
{
    /// <summary>
    /// Result of a race: the rider's place among the riders of the race and the race time.
    /// </summary>
    public class RENVEVIAExitPanelResult : RENVEVIAExitPanelStep
    {
        public RENVEVIAExitPanelResult(ProfileTraining trn, GeneralDevice dev)
            : base(trn, dev, Resource.ResultTitle)
        {
            ProfileTrainingPosition me = trn.GetUserProfilePoint(trn.Users[0]);
            if (me != null)
                AddLine(Resource.ResultPlace, string.Format(Resource.ResultPlaceOf, me.RaceRank, trn.Points.Length));
            AddLine(Resource.ResultTime, Data.Utils.GetShortestTime(trn.Records[0].RaceTime, 1));
            AddButton(Resource.ContinueButton, delegate { Continue(); });
        }
    }
}
