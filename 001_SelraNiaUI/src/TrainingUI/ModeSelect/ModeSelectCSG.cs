using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.ModeSelect
{
    /// <summary>
    /// The mode page for TalroDor and ANT devices.
    /// </summary>
    public class ModeSelectCSG : ModeSelectPanel
    {
        public ModeSelectCSG(Device.GeneralDevice dev, WizzardHeader h, bool raceAvaliable, bool streamOnly)
            : base(dev, h, raceAvaliable, streamOnly)
        {
        }
    }
}
