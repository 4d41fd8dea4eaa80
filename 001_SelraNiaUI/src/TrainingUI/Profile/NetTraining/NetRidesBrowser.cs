using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Data.NetTraining;
using Data.NetTraining.NetProfileRide;
using NetSync;
using NetSync.Operations;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicRegionList;

namespace SelraNia.UI.TrainingUI.Profile.NetTraining
{
    public delegate void NetRideAction(NetProfileRide ride);

    /// <summary>
    /// The online rides to choose from: the rides of the riders' web profiles, downloaded from
    /// the sync server (NetGetProfileRidesList, one a rider), one netRideRaceItem or
    /// netRideTrainingItem a ride. A double click on a row hands its ride on through onRideSelect,
    /// or shows the results of a finished race (frmResultList).
    /// </summary>
    public class NetRidesBrowser : SelraNia.UI.GraphicList.GraphicList
    {
        private GraphicRegionListPainter regionPainter;
        private NetProfileRidesList rides;

        public event NetRideAction onRideSelect;

        public NetRidesBrowser()
        {
            regionPainter = new GraphicRegionListPainter(this);
            regionPainter.ItemHeight = 110;
            regionPainter.ItemDoubleClick += new GraphicListItemAction(regionPainter_ItemDoubleClick);
        }

        public new GraphicRegionListPainter Painter
        {
            get { return regionPainter; }
        }

        /// <summary>
        /// The rides listed; setting it lists them.
        /// </summary>
        public NetProfileRidesList Rides
        {
            get { return rides; }
            set
            {
                rides = value;
                while (items.Count > 0)
                    items.RemoveAt(0);
                if (rides == null)
                    return;
                foreach (NetProfileRide r in rides.Rides)
                {
                    if (r is NetProfileRace)
                        items.Add(new netRideRaceItem((NetProfileRace)r));
                    else if (r is NetProfileTraining)
                        items.Add(new netRideTrainingItem((NetProfileTraining)r));
                }
                SortItems();
            }
        }

        /// <summary>
        /// Lists anew the rides of these riders' web profiles, as the server answers for each.
        /// </summary>
        public void DownloadRides(IEnumerable<Data.User.User> users)
        {
            Rides = new NetProfileRidesList();
            foreach (Data.User.User u in users)
            {
                NetGetProfileRidesList op = new NetGetProfileRidesList(u);
                op.Finished += new NetOperationAction(operationRides_Finished);
                Program.NetControl.Operations.Add(op);
            }
        }

        private void operationRides_Finished(NetOperation op)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NetOperationAction(operationRides_Finished), op);
                return;
            }
            NetGetProfileRidesList get = (NetGetProfileRidesList)op;
            if (get.IsError || get.RidesList == null)
                return;
            foreach (NetProfileRide r in get.RidesList.Rides)
            {
                if (r is NetProfileRace ? !rides.ContainsRace(r.ID) : !rides.ContainsTraining(r.ID))
                    rides.Rides.Add(r);
            }
            Rides = rides;
        }

        private void regionPainter_ItemDoubleClick(GraphicListItem item)
        {
            NetProfileRide r = null;
            if (item is netRideRaceItem)
                r = ((netRideRaceItem)item).Race;
            else if (item is netRideTrainingItem)
                r = ((netRideTrainingItem)item).Training;
            // A finished race is not ridden any more: its results are shown.
            NetProfileRace race = r as NetProfileRace;
            if (race != null && race.Status >= NetProfileRaceStatus.Finished)
            {
                using (ResultList.frmResultList results = new ResultList.frmResultList(race))
                    results.ShowDialog(FindForm());
                return;
            }
            if (r != null && onRideSelect != null)
                onRideSelect(r);
        }
    }
}
