using System;
using Data.NetTraining.NetProfileRide;
using Data.Record;
using SelraNia.UI.GE;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;
using Training.Profile;

namespace SelraNia.UI.TrainingUI.Profile.NetTraining.SinglePanel
{
    /// <summary>
    /// The ride screen of one rider in an internet ride: the screen of a local ride, with the
    /// other riders of the ride as numbered cursors on the profile, moved at each refresh of the
    /// ride's data.
    /// </summary>
    public class netSinglePanel : singleGEBody
    {
        private ProfileTraining training;
        private netUsersCursorsControl riders;

        public netSinglePanel(NetProfileRide ride, GEPanel google, NetProfileTrainingPanel panel)
            : base(google, panel)
        {
            training = (ProfileTraining)panel.SelectedTraining;
            riders = new netUsersCursorsControl(ProfileWindow, training);
            riders.Google = google;
            refreshRide(ride);
        }

        /// <summary>
        /// Moves the other riders' cursors to the distances of the ride's fresh data.
        /// </summary>
        public void refreshRide(NetProfileRide ride)
        {
            riders.RefreshRideData(ride);
            riders.BringToFront();
        }

        /// <summary>
        /// The rider's averages sent to the race: cadence, power, heart rate, speed.
        /// </summary>
        public double[] GetNetRaceAvgSums()
        {
            TrainingRecord rec = training.Records[0];
            RecordAtributeType[] atr = { RecordAtributeType.Cadence, RecordAtributeType.Power, RecordAtributeType.HeartRate, RecordAtributeType.Speed };
            double[] ret = new double[atr.Length];
            for (int i = 0; i < atr.Length; i++)
            {
                TrainingRecordSample s = rec.Samples[atr[i]];
                if (s != null && s.Values.Count > 0)
                    ret[i] = s.Values.Average;
            }
            return ret;
        }

        public override void UpdateGoogleRegion()
        {
            base.UpdateGoogleRegion();
            riders.UpdateGoogleRegion();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && riders != null)
            {
                riders.Dispose();
                riders = null;
            }
            base.Dispose(disposing);
        }
    }
}
