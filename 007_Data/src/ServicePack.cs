namespace Data
{
    /// <summary>
    /// Číslo service packu programu
    /// </summary>
    public static class ServicePack
    {
        /// <summary>
        /// Service pack number of the program, exposed as a compile-time constant.
        /// </summary>
        public const int SERVICEPACK = 5;
    }
}
