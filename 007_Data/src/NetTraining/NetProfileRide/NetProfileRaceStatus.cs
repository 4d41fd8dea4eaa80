using System;
using System.Windows.Forms;

namespace Data.NetTraining.NetProfileRide
{
    /// <summary>
    /// Defines possible status of race
    /// </summary>
    public enum NetProfileRaceStatus
    {
        /// <summary>
        /// Závod je naplánován
        /// </summary>
        Planned = 0,

        /// <summary>
        /// U závoda je otevřen zápis
        /// </summary>
        Entering = 1,

        /// <summary>
        /// Závod probiha - po startu
        /// </summary>
        Running = 2,

        /// <summary>
        /// V případě, že už závod skončil
        /// </summary>
        Finished = 3,

        /// <summary>
        /// Result is closed - Session is not running
        /// </summary>
        Closed = 4
    }


    /// <summary>
    /// Action delegate for NetProfileRide
    /// </summary>
    /// <param name="ride"></param>
    public delegate void NetProfileRideAction( NetProfileRide ride );
}
