/*
 * Fetches the list of net rides tied to a rider's web profile, sending the rider's stored user
 * name and password with the base's log number. The handler is bound at construction, subscribed
 * in Initialize and detached in Dispose. CallWebMethod starts the asynchronous request.
 * SuccessAction parses the returned text with NetProfileRidesList.LoadFromString, stamps the list
 * and exposes it through RidesList.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Data.NetTraining;
using Data.User;

namespace NetSync.Operations
{
    /// <summary>
    /// Downloads the online rides of a rider's web profile (the rides the rider created or
    /// joined) into a NetProfileRidesList.
    /// </summary>
    public class NetGetProfileRidesList : NetOperationLoged
    {
        private User user;
        private NetProfileRidesList ridesList = null;

        RENVEVIAService.GetProfileRidesListCompletedEventHandler hander;

        public NetGetProfileRidesList(User usr)
        {
            // The handler is bound once here, so Initialize and Dispose add and remove the same
            // delegate instance.
            hander = new RENVEVIAService.GetProfileRidesListCompletedEventHandler(this.ResultProccessing);
            user = usr;
        }

        /// <summary>
        /// Serialiser-only constructor.
        /// </summary>
        public NetGetProfileRidesList()
            : this(null)
        {
            // Outside serialization this throws, and the operation it builds has a null User.
            if (!NetSynchronization.SerializationActive) throw new Exception("This ctor is only for serializer !!");
        }

        [XmlIgnore]
        public User User
        {
            get { return user; }
        }

        /// <summary>
        /// The rides downloaded; null until the operation ends well.
        /// </summary>
        [XmlIgnore]
        public NetProfileRidesList RidesList
        {
            get { return ridesList; }
        }

        internal override void Initialize(NetSync.RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.GetProfileRidesListCompleted += hander;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (service != null)
            {
                service.GetProfileRidesListCompleted -= hander;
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
                // With a null user, reading UserName throws here and the catch ends the operation
                // as failed.
                service.GetProfileRidesListAsync(user.UserName, user.Password, logNumber);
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

        protected override void SuccessAction(AsyncCompletedEventArgs e)
        {
            try
            {
                RENVEVIAService.GetProfileRidesListCompletedEventArgs el =
                (RENVEVIAService.GetProfileRidesListCompletedEventArgs)e;

                // No answer (unknown rider or password) and an answer that cannot be read both
                // end the operation without retry.
                if (el.Result == null)
                {
                    attempt = 999;
                    BadEndAction();
                    return;
                }
                // A null from LoadFromString is handled the same way as no answer at all.
                ridesList = NetProfileRidesList.LoadFromString(el.Result);
                if (ridesList == null)
                {
                    attempt = 999;
                    BadEndAction();
                    return;
                }
                // The list is stamped with the local clock time after parsing and before the base
                // completes the operation.
                ridesList.TimeOfCreateLocalTimeStamp = DateTime.Now;
                base.SuccessAction(e);
            }
            catch (Exception ex)
            {
                // Unexpected exceptions take the direct failure path, setting the state flags
                // without calling BadEndAction.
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
