using System;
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
    /// The online rides to choose from: one netRideRaceItem or netRideTrainingItem a ride of the
    /// list, each ride asked of the sync server again (NetRefreshRideData) and its row shown as the
    /// server answers. A double click on a row hands its ride on through onRideSelect.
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
        /// The rides listed; setting it lists them and asks the server for each.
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
                RefreshRides();
            }
        }

        /// <summary>
        /// Asks the server for the current data of every listed ride.
        /// </summary>
        public void RefreshRides()
        {
            foreach (NetProfileRide r in rides.Rides)
            {
                NetRefreshRideData op = new NetRefreshRideData(r, r);
                op.Finished += new NetOperationAction(operationRefresh_Finished);
                Program.NetControl.Operations.Add(op);
            }
        }

        private void operationRefresh_Finished(NetOperation op)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NetOperationAction(operationRefresh_Finished), op);
                return;
            }
            NetRefreshRideData refresh = (NetRefreshRideData)op;
            if (refresh.IsError || refresh.RideRefreshed == null)
                return;
            int i = rides.Rides.IndexOf(refresh.RideToRefresh);
            if (i < 0)
                return;
            rides.Rides[i] = refresh.RideRefreshed;
            foreach (GraphicListItem item in items)
            {
                if (item is netRideRaceItem && ((netRideRaceItem)item).Race == refresh.RideToRefresh)
                    ((netRideRaceItem)item).Race = refresh.RideRefreshed as NetProfileRace;
                else if (item is netRideTrainingItem && ((netRideTrainingItem)item).Training == refresh.RideToRefresh)
                    ((netRideTrainingItem)item).Training = refresh.RideRefreshed as NetProfileTraining;
            }
        }

        private void regionPainter_ItemDoubleClick(GraphicListItem item)
        {
            NetProfileRide r = null;
            if (item is netRideRaceItem)
                r = ((netRideRaceItem)item).Race;
            else if (item is netRideTrainingItem)
                r = ((netRideTrainingItem)item).Training;
            if (r != null && onRideSelect != null)
                onRideSelect(r);
        }
    }
}
