namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    /// <summary>
    /// What the secondary view of a ride shows.
    /// </summary>
    public enum SecViewMode
    {
        TimeRun
    }
}
