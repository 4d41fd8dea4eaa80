namespace Training.Section
{
    /// <summary>
    /// Numeric values are the library's intervaltypeid.
    /// </summary>
    public enum SectionControlType
    {
        power = 0,
        running = 7,
        cardio = 5,
        powerWeight = 1,
        slope = 3,
        ftp = 2,
        cardioZone = 6,
        powerzone = 4,
    }
}
