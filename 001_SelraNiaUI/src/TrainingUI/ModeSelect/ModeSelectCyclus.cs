using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.ModeSelect
{
    /// <summary>
    /// The mode page for Cyclus2 trainers.
    /// </summary>
    public class ModeSelectCyclus : ModeSelectPanel
    {
        public ModeSelectCyclus(Device.GeneralDevice dev, WizzardHeader h, bool raceAvaliable, bool streamOnly)
            : base(dev, h, raceAvaliable, streamOnly)
        {
        }
    }
}
