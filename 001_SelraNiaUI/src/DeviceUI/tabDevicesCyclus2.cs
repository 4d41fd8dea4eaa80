/*
 * Builds the Cyclus2 page: a search check box, a box of network addresses and three gearing
 * numbers. Save writes them to ProgramSettings. When a device set runs, it then copies the gearing
 * into the manager's default set and replaces the manager's address list with the saved one.
 */
using System.Windows.Forms;

namespace SelraNia.UI.DeviceUI
{
    /// <summary>
    /// Cyclus2 devices: searching on the network addresses listed and the default gearing (crank,
    /// chainrings and sprockets). Saved values are handed to the running Cyclus2DeviceManager as at
    /// the start.
    /// </summary>
    public class tabDevicesCyclus2 : tabDevicesPanel
    {
        private CheckBox chkFind;
        private TextBox txtIPs;
        private NumericUpDown upCrank;
        private NumericUpDown upFront;
        private NumericUpDown upRear;

        public tabDevicesCyclus2()
            : base(3, "Cyclus2", "Cyclus2 device settings.", "Cyclus2 devices are searched for on the network addresses listed.")
        {
            chkFind = AddCheck("Enable searching of Cyclus2 devices", ProgramSettings.Default.Cyclus2Finding);
            txtIPs = AddList("Network addresses", ProgramSettings.Default.Cyclus2IPList);
            // The stored double is cast to decimal and clamped by AddNumber into 0.1 to 0.25 m,
            // shown with four decimals.
            upCrank = AddNumber("Crank length (m)", 0.1m, 0.25m, (decimal)ProgramSettings.Default.Cyclus2DefCrack, 4);
            // Each arrow click moves the value by 2.5 mm, for example from 0.1700 to 0.1725.
            upCrank.Increment = 0.0025m;
            upFront = AddNumber("Chainring teeth", 1, 99, ProgramSettings.Default.Cyclus2DefFront, 0);
            upRear = AddNumber("Sprocket teeth", 1, 99, ProgramSettings.Default.Cyclus2DefRear, 0);
        }

        public override void Save()
        {
            ProgramSettings.Default.Cyclus2Finding = chkFind.Checked;
            ProgramSettings.Default.Cyclus2IPList = ListValue(txtIPs);
            ProgramSettings.Default.Cyclus2DefCrack = (double)upCrank.Value;
            ProgramSettings.Default.Cyclus2DefFront = (int)upFront.Value;
            ProgramSettings.Default.Cyclus2DefRear = (int)upRear.Value;
            ProgramSettings.Default.Save();
            if (Program.Devices != null)
            {
                // The manager's default set takes the values just saved, so a changed gearing
                // applies to the running manager without a restart.
                Device.Cyclus2.Cyclus2DeviceManager m = Program.Devices.Cyclus2Manager;
                m.DeafultRealSet.Crank = ProgramSettings.Default.Cyclus2DefCrack;
                m.DeafultRealSet.FrontCount = ProgramSettings.Default.Cyclus2DefFront;
                m.DeafultRealSet.RearCount = ProgramSettings.Default.Cyclus2DefRear;
                // The list is cleared first so that addresses removed from the box are dropped.
                // The ones added back are the trimmed, non-empty lines that ListValue kept.
                m.IPFindList.Clear();
                foreach (string ip in ProgramSettings.Default.Cyclus2IPList)
                    m.IPFindList.Add(ip);
            }
        }
    }
}
