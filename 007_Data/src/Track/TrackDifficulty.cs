namespace Data.Track
{
    /// <summary>
    /// Defines possible way fitness levels
    /// </summary>
    public enum TrackDifficulty
    {
        /// <summary>
        /// Difficulty is not specified
        /// </summary>
        NOT_SPECIFIED,

        /// <summary>
        /// Relax ride
        /// like an Moravske vrsky(Zprejck)
        /// </summary>
        RELAX,

        /// <summary>
        /// Very slow - lots of small climb.
        /// like an Lazne darkovice
        /// </summary>
        VERY_EASY,

        /// <summary>
        /// normal people no problemes
        /// like an Lysá hora(Novojičín)
        /// </summary>
        EASY,

        /// <summary>
        /// Common bicycles may use
        /// The longest No high slope.
        /// like an Kravaře
        /// </summary>
        INTERMEDIATE,

        /// <summary>
        /// Agresive MTB may use
        /// Big elevation short distance always agresive speed is required
        /// like an Čavisov
        /// </summary>
        DIFFICULT,

        /// <summary>
        /// Agresive MTB may use
        /// Big short slope ways.
        /// like an ported Veřovice - Veřovice
        /// </summary>
        VERY_DIFFICULT,

        /// <summary>
        /// long way for up and down. Always must be high speed up and down
        /// like an ported Eugenie
        /// </summary>
        EXTREME
    }
}
