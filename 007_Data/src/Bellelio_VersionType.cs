namespace Data
{
    /// <summary>
    /// Contains possible way type of view and hot key binding
    /// </summary>
    public enum Bellelio_VersionType
    {
        /// <summary>
        /// Saris view and content
        /// </summary>
        saris = 0,

        /// <summary>
        /// Normal view and default binding
        /// </summary>
        normal
    }
}
