/*
 * Searches for machines and keeps every device it creates, so repeated calls to FindNewDevices
 * only add what is new. For each listed IPv4 string it builds an endpoint on a fixed port and
 * creates a premium device unless one with the same address bytes already exists. For each serial
 * port number, plus the Bluetooth port when enabled, it makes sure both a comDevs2002 probe and a
 * premium probe exist for that port. Each created device's connect event is forwarded to
 * onDeviceConnected subscribers, while onDeviceCreated is raised only for IP devices. Clean
 * disposes and empties all three lists, whereas Dispose only disposes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Device.Communication;

namespace Device.DALTANIA
{
    /// <summary>
    /// Manages Daltania machines found over network and serial links. It keeps IP premium devices,
    /// serial Ergo2002 probes and serial premium probes in separate lists so that a repeated search
    /// can recognise what it has already created.
    /// </summary>
    public class DaltaniaDeviceManager : DeviceManager
    {
        /// <summary>
        /// Premium devices created from IPv4 strings; each entry is built here with a
        /// DeviceIPCommunication, which FindNewDevices relies on when it casts Communication.
        /// </summary>
        private List<DaltaniaDevicePremium> premiumIP = new List<DaltaniaDevicePremium>();
        /// <summary>
        /// Premium probes created per serial port, matched by port number alongside the entries of
        /// comDevs2002.
        /// </summary>
        private List<DaltaniaDevicePremium> premiumCom = new List<DaltaniaDevicePremium>();
        private List<DaltaniaDeviceErgo2002> comDevs2002 = new List<DaltaniaDeviceErgo2002>();

        private bool bluetoothEnabled = false;
        private bool ipFind = false;
        private bool comFind = false;
        /// <summary>
        /// Added to the probed serial ports when BlueToothSearchingEnabled is set; it starts at 0
        /// until BlueToothPort is assigned.
        /// </summary>
        private int bluetoothPort = 0; 

        /// <summary>
        /// Address strings read by FindNewDevices when IPFinding is on, and exposed for editing
        /// through IPFindList.
        /// </summary>
        private List<String> ips = new List<String>();
        public int BlueToothPort { get { return bluetoothPort; } set { bluetoothPort = value; } }
        public bool ComFinding { get { return comFind; } set { comFind = value; } }
        public bool IPFinding { get { return ipFind; } set { ipFind = value; } }
        public bool BlueToothSearchingEnabled { get { return bluetoothEnabled; } set { bluetoothEnabled = value; } }

        #region MANAGER
        /// <summary>
        /// Disposes every device returned by GetDevices but leaves the lists filled, unlike Clean.
        /// </summary>
        public override void Dispose()
        {
            foreach (GeneralDevice d in GetDevices())
            {
                d.Dispose();
            }
        }
        public override void Clean()
        {
            // Each list is copied to an array first, so the loop walks a snapshot that stays fixed
            // even if a Dispose call changes the list.
            DaltaniaDeviceErgo2002[] d2002 = new DaltaniaDeviceErgo2002[comDevs2002.Count];
            comDevs2002.CopyTo(d2002, 0);
            foreach (DaltaniaDeviceErgo2002 d in d2002)
            {
                d.Dispose();
            }
            comDevs2002.Clear();
            {
                DaltaniaDevicePremium[] dx2 = new DaltaniaDevicePremium[premiumIP.Count];
                premiumIP.CopyTo(dx2, 0);
                foreach (DaltaniaDevicePremium dp in dx2)
                {
                    dp.Dispose();
                }
                premiumIP.Clear();

                dx2 = new DaltaniaDevicePremium[premiumCom.Count];
                premiumCom.CopyTo(dx2, 0);
                foreach (DaltaniaDevicePremium dp in dx2)
                {
                    dp.Dispose();
                }
                premiumCom.Clear();
            }
        }

        public List<String> IPFindList { get { return ips; } }

        public override void FindNewDevices()
        {
            if (ipFind)
                foreach (String ip in ips)
                {
                    String[] parts = ip.Split('.');
                    if (parts.Length == 4)
                    {
                        byte[] bb = new byte[4];
                        bool error = false;
                        for (int bbc = 0; bbc < 4; bbc++)
                        {
                            byte bx = 0;
                            if (!byte.TryParse(parts[bbc], out bx))
                            {
                                error = true;
                                break;
                            }
                            bb[bbc] = bx;
                        }
                        if (!error)
                        {
                            System.Net.IPEndPoint ep = new System.Net.IPEndPoint(new System.Net.IPAddress(bb), 51955);
                            // The error flag is reused here to mean already known: a match on all
                            // four address bytes against an existing IP device stops the creation.
                            foreach (DaltaniaDevicePremium p in premiumIP)
                            {
                                DeviceIPCommunication dic = (DeviceIPCommunication)p.Communication;
                                byte[] bytex = dic.EndPoint.Address.GetAddressBytes();
                                if (bytex.Length == bb.Length)
                                {
                                    bool endable = true;
                                    for (int bbc = 0; bbc < 4; bbc++)
                                    {
                                        if (bytex[bbc] != bb[bbc])
                                        {
                                            endable = false;
                                            break;
                                        }
                                    }
                                    if (endable)
                                    {
                                        error = true;
                                        break;
                                    }
                                }
                            }
                            if (!error)
                            {
                                DaltaniaDevicePremium dp = new DaltaniaDevicePremium(new DeviceIPCommunication(ep));
                                premiumIP.Add(dp);
                                // The created event is raised before the connect forwarding is
                                // attached on the next line.
                                if (deviceCreatedHandler != null) deviceCreatedHandler(dp);
                                dp.DeviceConnected += new DeviceAction(devNew_DeviceConnected);
                            }
                        }
                    }
                }

            // With serial search off the array stays empty, so only the Bluetooth port can be
            // probed.
            int[] comPorts = new int[0];
            if (comFind)
                comPorts = GetPorts().ToArray();

            if (bluetoothEnabled)
            {
                bool contained = false;
                foreach (int bt in comPorts)
                {
                    if (bt == bluetoothPort)
                    {
                        contained = true;
                        break;
                    }
                }
                if (!contained)
                {
                    // Appends the Bluetooth port only when the enumerated ports lack it: ports {3,
                    // 5} with Bluetooth port 7 become {3, 5, 7}, while Bluetooth port 5 leaves the
                    // list unchanged.
                    int[] nextPorts = new int[comPorts.Length+1];
                    for(int c = 0; c < comPorts.Length; c++)
                    {
                        nextPorts[c] = comPorts[c];
                    }
                    nextPorts[comPorts.Length] = bluetoothPort;
                    comPorts = nextPorts;
                }
            }

            foreach (int p in comPorts)
            {
                DaltaniaDeviceErgo2002 exist2002 = null;
                DaltaniaDevicePremium existPro = null;
                foreach (DaltaniaDeviceErgo2002 d in comDevs2002)
                {
                    // A probe whose Communication is null is passed over; a premium device sets it
                    // to null once its thread has finished disposing, so a new probe is then
                    // created for that port.
                    if (d.Communication != null  &&  ((DeviceComCommunication)d.Communication).COMPort == p)
                    {
                        exist2002 = d;
                        break;
                    }
                }
                foreach (DaltaniaDevicePremium d in premiumCom)
                {
                    if (d.Communication != null && ((DeviceComCommunication)d.Communication).COMPort == p)
                    {
                        existPro = d;
                        break;
                    }
                }

                // When both probes are missing they share one new DeviceComCommunication; when
                // only the premium probe is missing it gets its own new object.
                DeviceComCommunication dcc = null;
                if (exist2002 == null)
                {
                    dcc = new DeviceComCommunication(p);
                    exist2002 = new DaltaniaDeviceErgo2002(dcc);
                    exist2002.DeviceConnected += new DeviceAction(devNew_DeviceConnected);
                    comDevs2002.Add(exist2002);
                }
                System.Threading.Thread.Sleep(2);
                if (existPro == null)
                {
                    if (dcc == null)
                        dcc = new DeviceComCommunication(p);
                    existPro = new DaltaniaDevicePremium(dcc);
                    existPro.DeviceConnected += new DeviceAction(devNew_DeviceConnected);
                        premiumCom.Add(existPro);
                }
            }
        }

        /// <summary>
        /// Only IP premium devices and comDevs2002 entries are removed and disposed; a premium
        /// device held in premiumCom matches neither branch and stays in place, and a device in no
        /// list is not disposed.
        /// </summary>
        public void DisposeDevice(GeneralDevice d)
        {
            if (d is DaltaniaDevicePremium && premiumIP.Contains((DaltaniaDevicePremium)d))
            {
                premiumIP.Remove((DaltaniaDevicePremium)d);
                d.Dispose();
            }
            else if (d is DaltaniaDeviceErgo2002 && comDevs2002.Contains((DaltaniaDeviceErgo2002)d))
            {
                comDevs2002.Remove((DaltaniaDeviceErgo2002)d);
                d.Dispose();
            }
        }

        /// <summary>
        /// Order is IP premium devices, then comDevs2002 probes, then serial premium probes; the
        /// lists are copied, so changing the returned array does not affect them.
        /// </summary>
        public override GeneralDevice[] GetDevices()
        {
            List<GeneralDevice> ret = new List<GeneralDevice>();
            ret.AddRange((GeneralDevice[])premiumIP.ToArray());
            ret.AddRange((GeneralDevice[])comDevs2002.ToArray());
            ret.AddRange((GeneralDevice[])premiumCom.ToArray());
            return ret.ToArray();
        }
        #endregion
        #region EVENTS
        /// <summary>
        /// Forwards a device's connect event to the manager's own subscribers, with the device as
        /// argument.
        /// </summary>
        private void devNew_DeviceConnected(GeneralDevice dev)
        {
            if (deviceConnectedHandler != null) deviceConnectedHandler(dev);
        }


        private DeviceAction deviceConnectedHandler;
        /// <summary>
        /// Add and remove are lock-free: each reads the handler, builds the combined or reduced
        /// delegate and swaps it in with CompareExchange, retrying when another thread changed the
        /// field in between so no subscription is lost.
        /// </summary>
        public override event DeviceAction onDeviceConnected 
        { 
            add { DeviceAction tmp = deviceConnectedHandler;
            DeviceAction prev;
            do
            {
                prev = tmp;
                DeviceAction newVal = (DeviceAction)System.Delegate.Combine(prev, value);
                tmp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref deviceConnectedHandler, newVal, prev);
            } while (tmp != prev); }
            remove { DeviceAction tmp = deviceConnectedHandler;
            DeviceAction prev;
            do
            {
                prev = tmp;
                DeviceAction newVal = (DeviceAction)System.Delegate.Remove(prev, value);
                tmp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref deviceConnectedHandler, newVal, prev);
            } while (tmp != prev); }
        }
        /// <summary>
        /// Raised only in the IP branch of FindNewDevices, once per new device.
        /// </summary>
        private DeviceAction deviceCreatedHandler;
        public override event DeviceAction onDeviceCreated 
        {
            add { DeviceAction tmp = deviceCreatedHandler;
            DeviceAction prev;
            do
            {
                prev = tmp;
                DeviceAction newVal = (DeviceAction)System.Delegate.Combine(prev, value);
                tmp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref deviceCreatedHandler, newVal, prev);
            } while (tmp != prev); }
            remove { DeviceAction tmp = deviceCreatedHandler;
            DeviceAction prev;
            do
            {
                prev = tmp;
                DeviceAction newVal = (DeviceAction)System.Delegate.Remove(prev, value);
                tmp = System.Threading.Interlocked.CompareExchange<DeviceAction>(ref deviceCreatedHandler, newVal, prev);
            } while (tmp != prev); }
        }
        #endregion
    }
}
