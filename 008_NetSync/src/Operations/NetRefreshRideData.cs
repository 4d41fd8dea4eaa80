/*
 * Sends one ride to the web service and receives a refreshed copy. The constructor takes the ride
 * to send and a separate ride to refresh, which callers read back through RideToRefresh.
 * CallWebMethod serializes the first ride with the log number. SuccessAction parses the returned
 * string into RideRefreshed, ending in failure when the reply is null or cannot be parsed.
 */
using System;
using System.Xml.Serialization;
using Data.NetTraining.NetProfileRide;

namespace NetSync.Operations
{
    public class NetRefreshRideData : NetOperationLoged
    {
        NetProfileRide rideToRefresh;
        /// <summary>
        /// Filled only by a successful reply; stays null on failure.
        /// </summary>
        NetProfileRide rideRefreshed = null;

        NetProfileRide rideToSend = null;

        RENVEVIAService.RefreshRideDataCompletedEventHandler hander;

        [XmlIgnore]
        public NetProfileRide RideToRefresh
        {
            get
            {
                return rideToRefresh;
            }
        }
        [XmlIgnore]
        public NetProfileRide RideToSend
        {
            get
            {
                return rideToSend;
            }
        }
        [XmlIgnore]
        public NetProfileRide RideRefreshed
        {
            get
            {
                return rideRefreshed;
            }
        }


        /// <summary>
        /// The first argument is the ride that is sent; the second is the one exposed as
        /// RideToRefresh.
        /// </summary>
        public NetRefreshRideData(NetProfileRide ride, NetProfileRide rideRef)
        {
            hander = new RENVEVIAService.RefreshRideDataCompletedEventHandler(this.ResultProccessing);
            rideToSend = ride;
            rideToRefresh = rideRef;
        }

        /// <summary>
        /// Serializer-only constructor; with serialization inactive it throws instead of building
        /// an operation with no rides.
        /// </summary>
        public NetRefreshRideData()
            : this(null, null)
        {
            if (!NetSynchronization.SerializationActive) throw new Exception("This ctor is only for serializer !!");
        }

        internal override void Initialize(NetSync.RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.RefreshRideDataCompleted += hander;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (service != null)
            {
                service.RefreshRideDataCompleted -= hander;
                service = null;
            }
        }

        public override bool HotOperation
        {
            get { return true; }
        }

        protected override void CallWebMethod()
        {
            try
            {
                // A null ride to send throws in SaveToString; the catch ends the operation with
                // the general error and reports it.
                service.RefreshRideDataAsync(logNumber, rideToSend.SaveToString());
            }
            catch (Exception e)
            {
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(e);
            }
        }

        protected override void SuccessAction(System.ComponentModel.AsyncCompletedEventArgs e)
        {
            try
            {
                RENVEVIAService.RefreshRideDataCompletedEventArgs el =
                (RENVEVIAService.RefreshRideDataCompletedEventArgs)e;

                // There are two failure checks in a row: a missing reply string, then a string
                // that LoadFromString cannot turn into a ride. Either one sets attempt to 999 and
                // ends through BadEndAction before the base success step.
                if (el.Result == null)
                {
                    attempt = 999;
                    BadEndAction();
                    return;
                }

                rideRefreshed = NetProfileRide.LoadFromString(el.Result);

                if (rideRefreshed == null)
                {
                    attempt = 999;
                    BadEndAction();
                    return;
                }
                base.SuccessAction(e);
            }
            catch (Exception ex)
            {
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(ex);
            }
        }
    }
}
