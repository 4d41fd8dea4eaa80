/*
 * Asks the web service to connect the logged-in session to a ride, sending the ride serialised
 * with SaveToString. The service's completion event is hooked in Initialize and unhooked in
 * Dispose, and reaches SuccessAction through ResultProccessing. SuccessAction turns the integer
 * reply into ConnectRideResult: any value of zero or more counts as success, and negative codes
 * end the operation as failed. Result is GeneralError until a reply is mapped.
 */
using System;
using Data.NetTraining.NetProfileRide;
using System.ComponentModel;
using NetSync.RENVEVIAService;

namespace NetSync.Operations
{
    public class NetConnectToRide : NetOperationLoged
    {
        #region Connect result
        /// <summary>
        /// Integer reply codes from the service; only the codes matched in SuccessAction map to
        /// distinct results.
        /// </summary>
        const int ConnectToRide_SUCCESS = 0;
        const int ConnectToRide_ERROR_LOG = -4;
        const int ConnectToRide_ERROR_TRAINING_NOT_EXIST = -1;
        const int ConnectToRide_ERROR_ALREADY_LOGED = -2;
        const int ConnectToRide_ERROR_CAPACITY_LIMIT = -3;
        const int ConnectToRide_ERROR_NORACENOTRAINING = -5;
        const int ConnectToRide_ERROR_GENERAL_ERROR = -6;
        const int ConnectToRide_ERROR_PARSE_ERROR = -7;
        #endregion
        public enum ConnectRideResult
        {
            success,
            RideNotExistError,
            AlreadyLogedError,
            CapacityLimitError,
            GeneralError
        }
        NetProfileRide rideToConnect;
        NetSync.RENVEVIAService.ConnectToRideCompletedEventHandler hander;

        /// <summary>
        /// The handler delegate is created once here, so the same instance can later be removed
        /// from the service event.
        /// </summary>
        public NetConnectToRide (NetProfileRide ride)
	    {
            hander = new ConnectToRideCompletedEventHandler(ResultProccessing);
            rideToConnect = ride;
	    }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public NetProfileRide Ride
        {
            get
            {
                return rideToConnect;
            }
        }
        /// <summary>
        /// Only allowed while NetSynchronization.SerializationActive is true; it leaves the ride
        /// null.
        /// </summary>
        public NetConnectToRide() : this(null)
        {
            if (!NetSynchronization.SerializationActive)
                throw new Exception("This ctor is only for serializer !!");
        }

        ConnectRideResult result = ConnectRideResult.GeneralError;
        public ConnectRideResult Result
        {
            get
            {
                return result;
            }
        }
        /// <summary>
        /// Subscribes to the service's completion event; without this call the reply is never
        /// processed.
        /// </summary>
        internal override void Initialize(RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.ConnectToRideCompleted += hander;
        }
        /// <summary>
        /// Unsubscribes and drops the service reference, so a disposed operation no longer reacts
        /// to completions.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if(service != null)
            {
                service.ConnectToRideCompleted -= hander;
                service = null;
            }
        }

        public override bool HotOperation
        {
            get { return true; }
        }

        /// <summary>
        /// Exceptions while starting the call, such as a null ride, end the operation as failed and
        /// are reported through Program.ProgramError.
        /// </summary>
        protected override void CallWebMethod()
        {
            try
            {
                service.ConnectToRideAsync(logNumber, rideToConnect.SaveToString());
            }
            catch (Exception ex)
            {
                // The same flag values are set on every failure path in this class.
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(ex);
            }
        }
        protected override void SuccessAction(AsyncCompletedEventArgs e)
        {
            try
            {
                ConnectToRideCompletedEventArgs er = (ConnectToRideCompletedEventArgs)e;
                // Example: a reply of 5 counts as success, while a reply of -3 maps to
                // CapacityLimitError.
                if(er.Result >= ConnectToRide_SUCCESS)
                {
                    result = ConnectRideResult.success;
                    base.SuccessAction(e);
                    return;
                }
                switch(er.Result)
                {
                    case ConnectToRide_ERROR_TRAINING_NOT_EXIST:
                        result = ConnectRideResult.RideNotExistError;
                        break;
                    case ConnectToRide_ERROR_ALREADY_LOGED:
                        result = ConnectRideResult.AlreadyLogedError;
                        break;
                    case ConnectToRide_ERROR_CAPACITY_LIMIT:
                        result = ConnectRideResult.CapacityLimitError;
                        break;
                    // ERROR_LOG, NORACENOTRAINING, GENERAL_ERROR, PARSE_ERROR and any unknown
                    // negative code all map to GeneralError.
                    default:
                        result = ConnectRideResult.GeneralError;
                        break;
                }
                // A negative code from the server ends the operation through BadEndAction after
                // attempt is set to 999.
                attempt = 999;
                BadEndAction();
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
