/*
 * Base class for the per-manufacturer device managers: virtual hooks with empty defaults, plus
 * GetPorts, which builds a list of candidate COM port numbers from three Windows sources. Registry
 * Enum\Root\PORTS entries whose friendly name holds "blue" and "com" go into an exclusion list.
 * HARDWARE\DEVICEMAP\SERIALCOMM then adds more exclusions or candidates depending on its value
 * names. Finally, WMI drops candidates whose Plug and Play name mentions Bluetooth. Each stage
 * catches its own errors, so a failing source only leaves that stage's contribution out.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.IO.Ports;
using Microsoft.Win32;
using System.Management;
namespace Device
{
    public class DeviceManager
    {
        /// <summary>
        /// Used only by subclasses that do not override the events.
        /// </summary>
        private DeviceAction onDevConnected, onDevCreated;

        public virtual event DeviceAction onDeviceConnected { add { onDevConnected += value; } remove { onDevConnected -= value; } }
        public virtual event DeviceAction onDeviceCreated { add { onDevCreated += value; } remove { onDevCreated -= value; } }

        /// <summary>
        /// Default returns null; subclasses return their own device arrays.
        /// </summary>
        public virtual GeneralDevice[] GetDevices() { return null; }
        public virtual void FindNewDevices() { }
        public virtual void Dispose() { }
        public virtual void Clean() { }

        protected List<int> GetPorts()
        {
            // activePorts holds numbers to leave out and other collects the numbers returned.
            List<int> listPorts = new List<int>(), activePorts = new List<int>(), other = new List<int>();
            string[] ports = SerialPort.GetPortNames();

            // A missing key in this chain (as on Mono, which has no such registry) gives null.
            RegistryKey enumNode = Registry.LocalMachine.OpenSubKey("SYSTEM", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey)?.OpenSubKey("CurrentControlSet", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey)?.OpenSubKey("Enum", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey)?.OpenSubKey("Root", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey)?.OpenSubKey("PORTS", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey);

            try
            {
                if (enumNode != null)
                    for (int i = 0; i < enumNode.SubKeyCount; i++)
                    {
                        // Pads the index to four digits: 5 gives "0005", 42 gives "0042" and 123
                        // gives "0123".
                        string subkeyValue = "";

                        if (i < 1000)
                            subkeyValue += "0";

                        if (i < 100)
                            subkeyValue += "0";

                        if (i < 10)
                            subkeyValue += "0";

                        subkeyValue += i.ToString();

                        RegistryKey key = enumNode.OpenSubKey(subkeyValue);

                        // A missing subkey or FriendlyName makes the next call throw. The catch
                        // outside the loop then ends the whole Enum scan.
                        string str = (string)key.GetValue("FriendlyName");


                        str = str.ToLower();

                        if (str.IndexOf("blue") > -1 && str.IndexOf("com") > -1)
                        {
                            // Keeps the text after the first "com" and trims trailing non-digits:
                            // "... (com5)" gives "5". If no digit remains, Substring throws and
                            // the scan ends.
                            string nextString = str.Substring(str.IndexOf("com") + 3);

                            while (!nextString.EndsWith("0") && !nextString.EndsWith("1") && !nextString.EndsWith("2") && !nextString.EndsWith("3") && !nextString.EndsWith("4") && !nextString.EndsWith("5") && !nextString.EndsWith("6") && !nextString.EndsWith("7") && !nextString.EndsWith("8") && !nextString.EndsWith("9"))
                                nextString = nextString.Substring(0, nextString.Length - 1);

                            int value = 0;

                            try
                            {
                                // Text between "com" and the digits makes Parse fail; value stays
                                // 0 and the entry is skipped.
                                value = Int32.Parse(nextString);
                            }
                            catch { }

                            if (value != 0 && !activePorts.Contains(value))
                                activePorts.Add(value);
                        }
                    }
            }
            catch { }

            enumNode = Registry.LocalMachine.OpenSubKey("HARDWARE", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey)?.OpenSubKey("DEVICEMAP", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey)?.OpenSubKey("SERIALCOMM", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey);
            try
            {
                // If the SERIALCOMM chain gave null, this throws and the catch skips the whole
                // stage.
                string[] valueNames = enumNode.GetValueNames();

                foreach (string name in valueNames)
                {
                    bool isOtherDevice = false;

                    // Value names without serial, slabser, silabser or vcp mark ports to exclude;
                    // the rest become candidates.
                    if (!name.ToLower().Contains("serial") && !name.ToLower().Contains("slabser") && !name.ToLower().Contains("silabser") && !name.ToLower().Contains("vcp"))
                        isOtherDevice = true;


                    string portName = (string)enumNode.GetValue(name);
                    portName = portName.ToLower();

                    if (portName.Contains("com"))
                    {
                        portName = portName.Substring(portName.IndexOf("com") + 3);

                        while (!portName.EndsWith("0") && !portName.EndsWith("1") && !portName.EndsWith("2") && !portName.EndsWith("3") && !portName.EndsWith("4") && !portName.EndsWith("5") && !portName.EndsWith("6") && !portName.EndsWith("7") && !portName.EndsWith("8") && !portName.EndsWith("9"))
                            portName = portName.Substring(0, portName.Length - 1);

                        int value = 0;

                        try
                        {
                            value = Int32.Parse(portName);
                        }
                        catch { }

                        if (value != 0)
                        {
                            if (isOtherDevice)
                            {
                                if (!activePorts.Contains(value))
                                    activePorts.Add(value);
                            }
                            else
                            {
                                // A candidate is added only if it is not already excluded; other
                                // itself is not checked for duplicates.
                                if (!activePorts.Contains(value))
                                    other.Add(value);
                            }
                        }
                    }
                }
            }
            catch { }
            ManagementObjectSearcher searchProcedure = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity");
            // Without WMI (Mono) the Bluetooth check is skipped.
            if (searchProcedure != null)
            try
            {
                foreach (ManagementObject item in searchProcedure.Get())
                {
                    if (item != null)
                    {
                        try
                        {
                            string PortNumber = item["Name"].ToString();

                            if (PortNumber.IndexOf("COM") == -1)
                                continue;

                            string n = PortNumber;
                            PortNumber = PortNumber.Substring(PortNumber.IndexOf("COM") + 3);
                            
                            int portName = -1;

                            // Trims from the end until the text parses: "7)" fails, then "7" gives
                            // 7.
                            while (PortNumber.Length > 0)
                            {
                                if (Int32.TryParse(PortNumber, out portName))
                                    break;
                                PortNumber = PortNumber.Substring(0, PortNumber.Length - 1);

                            }

                            // A failed TryParse sets portName to 0, so -1 remains only when
                            // nothing follows "COM". Since other never holds 0, such an entry
                            // changes nothing.
                            if (portName == -1)
                                continue;

                            // Remove drops one occurrence of a candidate whose device name
                            // mentions Bluetooth.
                            if (n.ToLower().Contains("bluetooth") && other.Contains(portName))
                                other.Remove(portName);
                        }
                        catch { }
                    }
                }
            }
            catch { }
            return other;
        }

    }
}
