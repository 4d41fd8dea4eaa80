namespace Data.Track
{
    /// <summary>
    /// Možné žívotní prostředí
    /// </summary>
    public enum TrackMode
    {
        /// <summary>
        /// Kopcovatá zalesněná krajina
        /// </summary>
        PLAIN,

        /// <summary>
        /// Hory
        /// </summary>
        GE
    };
}
