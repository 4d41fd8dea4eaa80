/*
 * Builds one row of a network race result list from a rider's record and a reference time. The
 * constructor fills six sub-items, giving each one display text and a sort value, then adds them
 * to the row in a fixed order. The time and gap cells depend on the rider's status. A finished
 * rider shows their ride time and their gap to the reference time. Every other status shows a
 * label or a distance and gets the largest sort value.
 */
namespace SelraNia.UI.TrainingUI.Profile.NetTraining.ResultList
{
    using System;
    using System.Drawing;
    using SelraNia.UI;
    using SelraNia.UI.GraphicList;
    using Data;
    using Data.NetTraining.NetProfileRide;
    using System.Windows.Forms;

    public class raceFinishResultListItem : GraphicListItem
    {
        private GraphicListSubItem subRank;
        private GraphicListSubItem subRaceNum;
        private GraphicListSubItem subUser;
        private GraphicListSubItem subDev;
        private GraphicListSubItem subTime;
        private GraphicListSubItem subLoss;
        private NetProfileRaceRider racer;

        /// <summary>
        /// frstTime is subtracted from each finished rider's ride time, so it should hold the
        /// leader's time. racer.RideTime is read as seconds through TimeSpan.FromSeconds.
        /// </summary>
        public raceFinishResultListItem(NetProfileRaceRider racer, TimeSpan frstTime)
        {
            subRaceNum = new GraphicListSubItem();
            subLoss = new GraphicListSubItem();
            subRank = new GraphicListSubItem();
            subTime = new GraphicListSubItem();
            subUser = new GraphicListSubItem();
            subDev = new GraphicListSubItem();
            this.racer = racer;
            subRaceNum.TextFormat = TextFormatFlags.HorizontalCenter;
            subRank.TextFormat = TextFormatFlags.HorizontalCenter;
            // The rank text appears only for finished and DNF riders, and other riders get empty
            // text. Every rider still sorts by Rank, so the column keeps its numeric order even
            // where it shows nothing.
            if (racer.Status == NetProfileRaceRiderStatus.finished || racer.Status == NetProfileRaceRiderStatus.DNF)
            {
                subRank.Text = racer.Rank.ToString() + ".";
            }
            else
            {
                subRank.Text = "";
            }
            subRank.SortValue = racer.Rank;
            
            subRaceNum.SortValue = racer.RaceNumber;
            subRaceNum.Text = racer.RaceNumber.ToString();

            subUser.Text = racer.UserName;
            // The rider cell shows a flag image looked up from the country code, next to the user
            // name.
            subUser.Image = SelraNia.Program.Countries.GetCountryImage(racer.CountryCode);
            subUser.SortValue = racer.UserName;

            subDev.Text = racer.DeviceName;
            subDev.SortValue = racer.DeviceName;

            TimeSpan lossTime;

            switch (racer.Status)
            {
                case NetProfileRaceRiderStatus.finished:

                    // The display text goes through Utils.GetShortestTime with argument 2. The
                    // sort value stays in raw seconds, so the column sorts by number, not by the
                    // formatted text.
                    subTime.Text = Utils.GetShortestTime(TimeSpan.FromSeconds(racer.RideTime), 2);
                    subTime.SortValue = racer.RideTime;
                    // Rank 1 shows no gap and sorts as 0. Any other finished rider gets "+ " and
                    // the difference. For example, a ride time of 3725 s against a reference of
                    // 3600 s gives a gap of 125 s, sorted as 125.
                    if (racer.Rank > 1)
                    {
                        lossTime = TimeSpan.FromSeconds(racer.RideTime).Subtract(frstTime);
                        subLoss.Text = "+ " + Utils.GetShortestTime(lossTime, 2);
                        subLoss.SortValue = lossTime.TotalSeconds;
                    }
                    else
                    {
                        subLoss.Text = "";
                        subLoss.SortValue = 0d;
                    }
                    break;
                case NetProfileRaceRiderStatus.DNF:
                    // DNF riders show the distance they covered in the program's units instead of
                    // a time. Both sort values become double.MaxValue, which is above any
                    // finisher's seconds.
                    subTime.Text = Utils.FormatDistance(racer.Distance, SelraNia.Program.Units);
                    subLoss.Text = "";
                    subTime.SortValue = double.MaxValue;
                    subLoss.SortValue = double.MaxValue;
                    break;
                // The remaining listed statuses each show a resource label and use the same
                // double.MaxValue sort values. A status that is not listed leaves no text or sort
                // value set on the time and gap cells.
                case NetProfileRaceRiderStatus.waiting:
                    subTime.Text = SinglePanel.Resource.StatusLabelWaitStart;
                    subLoss.Text = "";
                    subTime.SortValue = double.MaxValue;
                    subLoss.SortValue = double.MaxValue;
                    break;
                case NetProfileRaceRiderStatus.registred:
                    subTime.Text = SinglePanel.Resource.StatusLabelReg;
                    subLoss.Text = "";
                    subTime.SortValue = double.MaxValue;
                    subLoss.SortValue = double.MaxValue;
                    break;
                
                case NetProfileRaceRiderStatus.DNS:
                    subTime.Text = SinglePanel.Resource.StatusLabelDNS;
                    subLoss.Text = "";
                    subTime.SortValue = double.MaxValue;
                    subLoss.SortValue = double.MaxValue;
                    break;
                case NetProfileRaceRiderStatus.running:
                    subTime.Text = SinglePanel.Resource.StatusLabelDNF;
                    subLoss.Text = "";
                    subTime.SortValue = double.MaxValue;
                    subLoss.SortValue = double.MaxValue;
                    break;
            }

            // The order of these calls is the order of the sub-items in the row: the list's
            // columns 0, 1 and 2 show the rank, the rider and the time.
            this.Add(subRank);
            this.Add(subUser);
            this.Add(subTime);
            this.Add(subRaceNum);
            this.Add(subDev);
            this.Add(subLoss);
        }
    }
}
