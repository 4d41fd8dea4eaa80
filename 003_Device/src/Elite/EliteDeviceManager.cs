/*
 * Keeps one EliteDevice per COM port number returned by GetPorts and relays each device's
 * DeviceConnected event to the manager's onDeviceConnected through one shared delegate.
 * FindNewDevices only creates and registers devices for ports not yet tracked and does not call
 * Connect on them. Clean disposes every device and empties the dictionary, while Dispose disposes
 * them but leaves the entries in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Device;

namespace Device.Elite
{
    public class EliteDeviceManager: DeviceManager
    {
        /// <summary>
        /// Keyed by COM port number; RemoveDevice looks devices up by their COMPort, so the key
        /// must match the port each device reports.
        /// </summary>
        Dictionary<int, EliteDevice> devs = new Dictionary<int, EliteDevice>();
        private DeviceAction handlerConnect;
        public EliteDeviceManager()
        {
            // Built once so the same delegate instance is attached to every device created in
            // FindNewDevices.
            handlerConnect = new DeviceAction(dev_DeviceConnected);
        }

        public override void Clean()
        {
            // Disposes from a copy of the values, so the dictionary itself is not enumerated while
            // devices are disposed.
            EliteDevice[] de = new EliteDevice[devs.Count];
            devs.Values.CopyTo(de, 0);
            foreach (EliteDevice d in de)
                d.Dispose();
            devs.Clear();
        }
        public void RemoveDevice(GeneralDevice dev){
            // Devices of other types are ignored, as is an Elite device this manager does not
            // track.
            EliteDevice d = dev as EliteDevice;
            if (d == null)
                return;
             if (!devs.ContainsKey(d.COMPort))
                 return;
   
            devs.Remove(d.COMPort);
            dev.Dispose();
        }
     
        /// <summary>
        /// compare actual devices with devices inside manager and setup new devices
        /// </summary>
        public override void FindNewDevices()
        {
            int[] p = GetPorts().ToArray();
            foreach (int com in p)
            {
                // Ports that already have a device are skipped, so repeated scans do not create
                // duplicates.
                if (!devs.ContainsKey(com))
                {
                    EliteDevice dev = new EliteDevice(com);
                    dev.DeviceConnected += handlerConnect;
                    devs.Add(com, dev);
                    if (onDeviceCreated != null)
                        onDeviceCreated(dev);
                }
            }
        }

        public override event Device.DeviceAction onDeviceConnected;
        public override event Device.DeviceAction onDeviceCreated;

        public override GeneralDevice[] GetDevices()
        {
            EliteDevice[] d = new EliteDevice[devs.Count];
            devs.Values.CopyTo(d, 0);
            return d;
        }

        /// <summary>
        /// Unlike Clean, the dictionary keeps its entries after the devices are disposed.
        /// </summary>
        public override void Dispose()
        {
            EliteDevice[] d = new EliteDevice[devs.Count];
            devs.Values.CopyTo(d, 0);
            foreach (EliteDevice dev in d)
                dev.Dispose();
        }

        private void dev_DeviceConnected(GeneralDevice dev)
        {
            if (onDeviceConnected != null)
                onDeviceConnected(dev);
        }
    }
}
