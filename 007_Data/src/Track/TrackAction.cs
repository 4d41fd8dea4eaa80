namespace Data.Track
{
    /// <summary>
    /// Definuje možné akce v trase
    /// </summary>
    public enum TrackAction
    {
        /// <summary>
        /// Members have implicit values starting at 0, so inserting one in the middle shifts every
        /// later value.
        /// </summary>
        NOT_SPECIFIED,
        CYCLO_ROAD,
        CYCLO_MTB,
        WALK_MOUNTAIN,
        RUN,
        SKI,
        INLINE,
        OTHER
    };
}
