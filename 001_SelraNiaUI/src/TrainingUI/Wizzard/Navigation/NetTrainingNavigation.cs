namespace SelraNia.UI.TrainingUI.Wizzard.Navigation
{
    /// <summary>
    /// The steps of the online ride wizard: the steps of the route training wizard, the route
    /// being the ride's (or race's) and the last step connecting to it. An online ride has no
    /// virtual partner.
    /// </summary>
    public class NetTrainingNavigation : ProfileTrainingWizzardHeader
    {
        public NetTrainingNavigation(bool race)
        {
            btnTrack.Text = race ? "Race" : "Ride";
            btnMode.Text = "Connect";
            VirtualPartnerStep = false;
        }
    }
}
