/*
 * Shows a speed-down flag: a resource image docked on the left and a caption filling the rest,
 * with the caption text chosen once, at construction, from the device's type.
 */
using System.Windows.Forms;
using System.Resources;

using Device;
using Device.TalroDor;

using SelraNia.UI.Panels;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.SpeedFlags
{
    public partial class SpeedDownFlagControl : GraphicControl
    {
        private GeneralDevice device;



        public SpeedDownFlagControl(GeneralDevice dev)
        {
            // InitializeComponent must run first, because it creates lbFlag and gives it
            // placeholder text that the branch below overwrites.
            InitializeComponent();
            device = dev;
            // Null or any non-TalroDor device gets the RPM caption.
            if (dev is TalroDorDevice)
            {
                lbFlag.LabelText = Resource.SpeedDownNormal;
            }
            else
            {
                lbFlag.LabelText = Resource.SpeedDownRPM;
            }
        }
    }

}
