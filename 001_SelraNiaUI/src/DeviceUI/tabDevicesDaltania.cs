/*
 * Builds the DALTANIA page: a main search check box, switches for COM, network and Bluetooth
 * searching, the network addresses and the Bluetooth COM port. Save writes all six to
 * ProgramSettings. When a device set runs, Save also passes the three search switches, the port
 * and the addresses to the DALTANIA manager.
 */
using System.Windows.Forms;

namespace SelraNia.UI.DeviceUI
{
    /// <summary>
    /// DALTANIA devices: searching on COM ports, on the network (the addresses searched) and over
    /// Bluetooth. Saved values are handed to the running DaltaniaDeviceManager as at the start.
    /// </summary>
    public class tabDevicesDaltania : tabDevicesPanel
    {
        private CheckBox chkFind;
        private CheckBox chkCOM;
        private CheckBox chkIP;
        private TextBox txtIPs;
        private CheckBox chkBlueTooth;
        private NumericUpDown upBlueToothPort;

        public tabDevicesDaltania()
            : base(2, "DALTANIA", "DALTANIA device settings.", "DALTANIA devices are searched for on the COM ports, on the network addresses listed and over Bluetooth.")
        {
            chkFind = AddCheck("Enable searching of DALTANIA devices", ProgramSettings.Default.DaltaniaFinding);
            chkCOM = AddCheck("Search on COM ports", ProgramSettings.Default.DaltaniaFindingCOM);
            chkIP = AddCheck("Search on the network", ProgramSettings.Default.DaltaniaFindingIP);
            txtIPs = AddList("Network addresses", ProgramSettings.Default.DaltaniaIPList);
            chkBlueTooth = AddCheck("Search over Bluetooth", ProgramSettings.Default.DaltaniaBlueToothEnable);
            // The port box accepts 0 to 255. A stored value outside that range is clamped by
            // AddNumber, so saving writes the clamped number back.
            upBlueToothPort = AddNumber("Bluetooth COM port", 0, 255, ProgramSettings.Default.DaltaniaBlueToothPort, 0);
        }

        public override void Save()
        {
            ProgramSettings.Default.DaltaniaFinding = chkFind.Checked;
            ProgramSettings.Default.DaltaniaFindingCOM = chkCOM.Checked;
            ProgramSettings.Default.DaltaniaFindingIP = chkIP.Checked;
            ProgramSettings.Default.DaltaniaIPList = ListValue(txtIPs);
            ProgramSettings.Default.DaltaniaBlueToothEnable = chkBlueTooth.Checked;
            ProgramSettings.Default.DaltaniaBlueToothPort = (int)upBlueToothPort.Value;
            ProgramSettings.Default.Save();
            if (Program.Devices != null)
            {
                Device.DALTANIA.DaltaniaDeviceManager m = Program.Devices.DaltaniaManager;
                // The main search flag is only saved to ProgramSettings; the manager gets the COM,
                // network and Bluetooth switches but not DaltaniaFinding.
                m.ComFinding = chkCOM.Checked;
                m.IPFinding = chkIP.Checked;
                m.BlueToothSearchingEnabled = chkBlueTooth.Checked;
                m.BlueToothPort = (int)upBlueToothPort.Value;
                // Clearing before adding makes the manager's list match the saved lines exactly,
                // with removed addresses gone.
                m.IPFindList.Clear();
                foreach (string ip in ProgramSettings.Default.DaltaniaIPList)
                    m.IPFindList.Add(ip);
            }
        }
    }
}
