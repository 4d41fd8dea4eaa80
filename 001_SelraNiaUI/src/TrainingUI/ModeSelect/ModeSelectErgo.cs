using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.ModeSelect
{
    /// <summary>
    /// The mode page for the other ergometers.
    /// </summary>
    public class ModeSelectErgo : ModeSelectPanel
    {
        public ModeSelectErgo(Device.GeneralDevice dev, WizzardHeader h, bool raceAvaliable, bool streamOnly)
            : base(dev, h, raceAvaliable, streamOnly)
        {
        }
    }
}
