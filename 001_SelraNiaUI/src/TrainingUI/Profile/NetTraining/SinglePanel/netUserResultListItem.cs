/*
 * Builds one row of a race results table from a NetProfileRaceRider, split into five sub-items:
 * rank, race number, flag with name, time, and time lost. The constructor fills the fixed identity
 * cells and then calls RefreshData, which also later rewrites rank, time and loss from updated
 * data. The Local flag swaps the race-number image for the racer icon.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelraNia.UI.GraphicList;
using Data;

using Data.NetTraining.NetProfileRide;

#endregion

namespace SelraNia.UI.TrainingUI.Profile.NetTraining.SinglePanel
{
    /// <summary>
    /// A plain list item whose cells are the five sub-items, added in column order.
    /// </summary>
    public class netUserResultListItem : GraphicListItem
    {
        // Dati correnti
        private NetProfileRaceRider racer = null;
        // Sottoelementi
        private GraphicList.GraphicListSubItem subRank;
        private GraphicList.GraphicListSubItem subRaceNum;
        private GraphicList.GraphicListSubItem subName;
        private GraphicList.GraphicListSubItem subTime;
        private GraphicList.GraphicListSubItem subLoss;

        private bool local = false;

        public netUserResultListItem (NetProfileRaceRider r, TimeSpan spFirst)
        {
            subRaceNum = new GraphicList.GraphicListSubItem();
            subName = new GraphicList.GraphicListSubItem();
            subLoss = new GraphicList.GraphicListSubItem ();
            subRank = new GraphicList.GraphicListSubItem ();
            subTime = new GraphicList.GraphicListSubItem ();

            subRaceNum.Image = NetProfileRider.GenerateRaceNumberImage(Resource.NetProfileCursorIcon, r.RaceNumber);

            subName.Image = Program.Countries.GetCountryImage(r.CountryCode);
            subName.Text = r.UserName;

            // Runs before the sub-items are added, so racer is set before RacerGID or Local can
            // read it.
            RefreshData (r, spFirst);


                    
            Add (subRank);
            Add (subRaceNum);
            Add(subName);
            Add (subTime);
            Add (subLoss);
        }

        /// <summary>
        /// Reads the GID of the last rider passed to RefreshData.
        /// </summary>
        public int RacerGID
        {
            get {
                return racer.GID;
            }
        }

        public bool Local
        {
            get {
                return local;
            }
            set {
                if (local == value)
                    return;

                // Turning Local off rebuilds the race-number image from the current racer, since
                // the earlier one was replaced.
                local = value;
                if (local) {
                    subRaceNum.Image = TrainingBody.Resource.racer;
                } else {
                    subRaceNum.Image = NetProfileRider.GenerateRaceNumberImage (Resource.NetProfileCursorIcon, racer.RaceNumber);
                }

            }
        }

        /// <summary>
        /// Sort value is always the rank, but the rank text is shown only for finished or running
        /// riders.
        /// </summary>
        public void RefreshData (NetProfileRaceRider r, TimeSpan tmFirst)
        {
            racer = r;
                   
            subRank.SortValue = r.Rank;

            if (racer.Status == NetProfileRaceRiderStatus.finished
                || racer.Status == NetProfileRaceRiderStatus.running) {
                        subRank.Text = r.Rank.ToString () + ".";
            } else {
                        subRank.Text = "";
            }

            switch (racer.Status) {
            case NetProfileRaceRiderStatus.finished:
                        // Time column shows the ride time; the loss column shows the gap to
                        // tmFirst for ranks above 1. For example RideTime 3725 s with tmFirst 3600
                        // s gives "+ " followed by the short form of 125 s.
                        subTime.Text = Data.Utils.GetShortestTime (TimeSpan.FromSeconds (racer.RideTime), 2);
                        if (racer.Rank > 1) {
                            TimeSpan ts = TimeSpan.FromSeconds (racer.RideTime).Subtract (tmFirst);

                            subLoss.Text = "+ " + Data.Utils.GetShortestTime (ts, 2);
                        } else {
                            subLoss.Text = "";
                        }
                        break;
            case NetProfileRaceRiderStatus.running:
                // Running riders show distance in the time column, in the current program units.
                subTime.Text = Data.Utils.FormatDistance (racer.Distance, Program.Units);
                subLoss.Text = "";
                break;

            case NetProfileRaceRiderStatus.waiting:
                        subTime.Text = Resource.StatusLabelWaitStart;
                        subLoss.Text = "";
                        break;
            case NetProfileRaceRiderStatus.registred:
                        subTime.Text = Resource.StatusLabelReg;
                        subLoss.Text = "";
                        break;
            case NetProfileRaceRiderStatus.DNS:

                        subTime.Text = Resource.StatusLabelDNS;
                        subLoss.Text = "";
                        break;
            case NetProfileRaceRiderStatus.DNF:
                        subTime.Text = Resource.StatusLabelDNF;
                        subLoss.Text = "";
                        break;

            // Any other status leaves the time and loss texts as they were.
            default:
                        break;
            }       
        }
    }
}
