namespace Data
{
    /// <summary>
    /// Jednotky používané programem
    /// </summary>
    public enum ProgramDataUnits
    {
        /// <summary>
        /// Metrické jednotky
        /// </summary>
        Metric = 0,

        /// <summary>
        /// Anglické jednotky
        /// </summary>
        English = 1
    }
}
