/*
 * Builds one row of a race rider list. The constructor creates eleven cells, fills each with
 * display text and a sort value taken from a rider, and then adds the cells in a fixed order.
 * Setting Racer swaps the rider and refills the same cells in place. Each cell sorts on the raw
 * rider value, while its text is formatted through resource strings and the chosen units.
 */
using System;
using System.Drawing;
using SelraNia.UI.GraphicList;
using SelraNia.Data.NetTraining.NetProfileRide;
using SelraNia.Data;

namespace SelraNia.UI.TrainingUI.Profile.NetTraining.RaceDetail
{
    public class RaceUserListItem : GraphicListItem
    {
        
        
        private NetProfileRaceRider rider = null;
        private GraphicListSubItem subName;
        private GraphicListSubItem subRaceNo;
        private GraphicListSubItem subStatus;
        private GraphicListSubItem subErgoType;
        private GraphicListSubItem subDestReal;
        private GraphicListSubItem subTime;
        private GraphicListSubItem subSpeed;
        private GraphicListSubItem subHrm;
        private GraphicListSubItem subWat;
        private GraphicListSubItem subCad;
        private GraphicListSubItem subMessage;

        public NetProfileRaceRider Racer
        {
            get { return rider; }
            set
            {
                this.rider = value;
                DisplayAndSortSet();
            }
        }

        /// <summary>
        /// Writes every cell's text and sort value from the current rider. It is called by the
        /// constructor and by the Racer setter.
        /// </summary>
        private void DisplayAndSortSet()
        {
            // With no rider, the cells keep whatever they already show. A row built with null
            // stays empty, and setting Racer to null leaves the previous rider's values on screen.
            if (rider == null) return;

            subName.Image = Program.Countries.GetCountryImage(rider.CountryCode);
            subName.SortValue = rider.UserName;
            subName.Text = rider.UserName;

            subRaceNo.Text = Racer.RaceNumber.ToString();
            subRaceNo.SortValue = Racer.RaceNumber;

            // A status with no matching case falls to default and leaves the cell's earlier text,
            // but SortValue below is still set to the status.
            switch (rider.Status)
            {
                case NetProfileRaceRiderStatus.DNF:
                    subStatus.Text = Resource.RacerStatusDNF;
                    break;
                case NetProfileRaceRiderStatus.DNS:
                    subStatus.Text = Resource.RacerStatusDNS;
                    break;
                case NetProfileRaceRiderStatus.Finish:
                    subStatus.Text = Resource.RacerStatusFinish;
                    break;
                case NetProfileRaceRiderStatus.Logged:
                    subStatus.Text = Resource.RacerStatusLogeed;
                    break;
                case NetProfileRaceRiderStatus.Run:
                    subStatus.Text = Resource.RacerStatusRun;
                    break;
                case NetProfileRaceRiderStatus.Wait:
                    subStatus.Text = Resource.RacerStatusWait;
                    break;
                default:
                    break;
            }
            subStatus.SortValue = rider.Status;
            
            subErgoType.Text = rider.DeviceName;
            subErgoType.SortValue = rider.DeviceName;

            subDestReal.SortValue = rider.Distance;
            subDestReal.Text = Data.Utils.FormatDistance(rider.Distance, Program.Units);
            

            subCad.SortValue = rider.Cadence;
            subCad.Text = string.Format(Resource.CadenceFormat, rider.Cadence);
            subWat.SortValue = rider.Power;
            subWat.Text = string.Format(Resource.WatFormat, rider.Power);
            subHrm.SortValue = rider.HeartRate;
            subHrm.Text = string.Format(Resource.HrmFormat, rider.HeartRate);

            // RideTime is in seconds. It is added to a fixed date so it can be shown in the
            // culture's long time pattern, which keeps only the time of day. For example, 3725
            // gives 1:02:05, and a ride of 24 hours or more loses its whole days.
            TimeSpan arida = TimeSpan.FromSeconds(rider.RideTime);
            subTime.Text = new DateTime(1900, 1, 1).Add(arida).ToLongTimeString();
            subTime.SortValue = rider.RideTime;

            subSpeed.SortValue = rider.Speed;
            // Multiplying the speed by 3.6 turns it into km/h, so 10 becomes 36.0 km/h. For other
            // units, that km/h value goes through ConvertLenghtUnit from Metric to English.
            if (Program.Units == SelraNia.Data.ProgramDataUnits.Metric)
                subSpeed.Text = string.Format("{0:0.0} km/h",(rider.Speed * 3.6));
            else subSpeed.Text = string.Format("{0:0.0} mph",SelraNia.Data.ProgramDataUnit.ConvertLenghtUnit((float)rider.Speed * 3.6f, SelraNia.Data.ProgramDataUnits.Metric, SelraNia.Data.ProgramDataUnits.English));

            subMessage.Text = rider.UserMessage;
            subMessage.SortValue = rider.UserMessage;
        }

        /// <summary>
        /// All cells must exist before DisplayAndSortSet runs, because it writes to each of them.
        /// </summary>
        public RaceUserListItem(NetProfileRaceRider rider)
        {
            this.rider = rider;

            subName = new GraphicListSubItem();
            subStatus = new GraphicListSubItem();
            subRaceNo = new GraphicListSubItem();
            subErgoType = new GraphicListSubItem();
            subSpeed = new GraphicListSubItem();
            subTime = new GraphicListSubItem();
            subWat = new GraphicListSubItem();
            subHrm = new GraphicListSubItem();
            subDestReal = new GraphicListSubItem();
            subCad = new GraphicListSubItem();
            subMessage = new GraphicListSubItem();

            DisplayAndSortSet();

            // The order of these Add calls sets the order of the cells in the row.
            Add(subName);
            Add(subRaceNo);
            Add(subStatus);
            Add(subErgoType);
            Add(subDestReal);
            Add(subTime);
            Add(subSpeed);
            Add(subHrm);
            Add(subWat);
            Add(subCad);
            Add(subMessage);

        }
    }
}
