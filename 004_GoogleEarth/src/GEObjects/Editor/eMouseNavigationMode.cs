namespace GoogleEarth.GEObjects.Editor
{
    /// <summary>
    /// The values the plug-in's setMouseNavigationEnabled takes.
    /// </summary>
    public enum eMouseNavigationMode
    {
        NAVIGATION_DISABLE = 0,
        NAVIGATION_ENABLE = 1
    }
}
