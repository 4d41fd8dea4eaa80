using System.Drawing;
using System.Windows.Forms;
using Data.NetTraining.NetProfileRide;
using SelraNia.UI.GE.Controls;

namespace SelraNia.UI.TrainingUI.Profile.NetTraining.SinglePanel
{
    /// <summary>
    /// Marker of a rider of an internet ride on the profile: the cursor icon with the rider's
    /// race number.
    /// </summary>
    public class NetProfileCursorRider : GEControlElement
    {
        private int raceNumber;

        public NetProfileCursorRider(int raceNumber)
            : base()
        {
            this.raceNumber = raceNumber;
            BackColor = Color.FromArgb(0, 1, 0);
            BackgroundImage = NetProfileRider.GenerateRaceNumberImage(Resource.NetProfileCursorIcon, raceNumber);
            BackgroundImageLayout = ImageLayout.Stretch;
        }

        public int RaceNumber
        {
            get { return raceNumber; }
        }
    }
}
