namespace Data.NetTraining.NetProfileRide
{
    /// <summary>
    /// Contains defines possible well know ride status
    /// </summary>
    public enum NetProfileRaceRiderStatus
    {
        /// <summary>
        /// Jezdic je zaregistrovám
        /// </summary>
        registred = 0,

        /// <summary>
        /// Jezdec je registrován jako jezdící a čeká se na start
        /// </summary>
        waiting = 1,

        /// <summary>
        /// Jezdec je pod časomírou
        /// </summary>
        running = 2,

        /// <summary>
        /// Jezdec dojel a je mu odečten jeho čas
        /// </summary>
        finished = 3,

        /// <summary>
        /// Jezdec sice startoval, ale odstoupil ze zavodu
        /// </summary>
        DNF = 4,

        /// <summary>
        /// Jezdec nestartoval
        /// </summary>
        DNS = 5
    }
}
