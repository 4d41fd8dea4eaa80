/*
 * Asks the web service to disconnect from a network ride. The ride given to the constructor is
 * serialized and sent with the session's log number. The completion event, subscribed in
 * Initialize and removed in Dispose, reaches SuccessAction, which treats any result other than
 * zero as a failed end.
 */
using System;
using System.Xml.Serialization;
using Data.NetTraining.NetProfileRide;

namespace NetSync.Operations
{
    public class NetDisconnectFromRide : NetOperationLoged
    {
        NetProfileRide rideToDisConnect;
        RENVEVIAService.DisconnectFromRideCompletedEventHandler hander;

        [XmlIgnore]
        public NetProfileRide Ride
        {
            get
            {
                return rideToDisConnect;
            }
        }


        public NetDisconnectFromRide(NetProfileRide ride)
        {
            hander = new RENVEVIAService.DisconnectFromRideCompletedEventHandler(this.ResultProccessing);
            rideToDisConnect = ride;
        }

        /// <summary>
        /// Parameterless constructor for XML serialization only; outside an active serialization it
        /// throws, so other code must pass a ride.
        /// </summary>
        public NetDisconnectFromRide()
            : this(null)
        {
            if (!NetSynchronization.SerializationActive) throw new Exception("This ctor is only for serializer !!");
        }

        internal override void Initialize(NetSync.RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.DisconnectFromRideCompleted += hander;
        }

        public override void Dispose()
        {
            base.Dispose ();
            if (service != null)
            {
                service.DisconnectFromRideCompleted -= hander;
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
                // A null ride makes SaveToString throw here; the catch then ends the operation
                // with the general error and reports the exception.
                service.DisconnectFromRideAsync(logNumber, rideToDisConnect.SaveToString());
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
                RENVEVIAService.DisconnectFromRideCompletedEventArgs el =
                (RENVEVIAService.DisconnectFromRideCompletedEventArgs)e;
                // Zero is the only result accepted as success. Any other value sets attempt to 999
                // and goes to BadEndAction instead of the base success step.
                if (el.Result != 0)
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
