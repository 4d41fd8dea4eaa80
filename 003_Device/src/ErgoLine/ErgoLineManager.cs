/*
 * Keeps one ErgoLineDevice per COM port returned by GetPorts, connecting each new device before
 * registering it and forwarding its DeviceConnected event to onDeviceConnected through one shared
 * delegate. A device whose Connect returns false is disposed and never stored, so it is retried on
 * the next scan. Clean disposes every device and empties the dictionary, whereas Dispose disposes
 * them but keeps the entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Device.ErgoLine
{
    public class ErgoLineManager : DeviceManager
    {
        Dictionary<int, ErgoLineDevice> devs = new Dictionary<int, ErgoLineDevice>();
        private DeviceAction handlerConnect;
        public ErgoLineManager()
        {
            handlerConnect = new DeviceAction(dev_DeviceConnected);
        }

        public override void Clean()
        {
            // Disposes from a copy of the values, so the dictionary is not enumerated while
            // devices are disposed.
            ErgoLineDevice[] de = new ErgoLineDevice[devs.Count];
            devs.Values.CopyTo(de, 0);
            foreach (ErgoLineDevice d in de)
                d.Dispose();
            devs.Clear();
        }

        public void RemoveDevice(GeneralDevice dev)
        {
            ErgoLineDevice d = dev as ErgoLineDevice;
            if (d == null)
                return;
            // A device this manager does not track is neither removed nor disposed.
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
                if (!devs.ContainsKey(com))
                {
                    ErgoLineDevice dev = new ErgoLineDevice(com);
                    // Connect runs before the device is stored, so onDeviceCreated only ever sees
                    // devices whose connection attempt has started.
                    if (!dev.Connect())
                        dev.Dispose();
                    else
                    {
                        // The handler is attached only to stored devices, so a device disposed
                        // after a failed Connect raises nothing to this manager.
                        dev.DeviceConnected += handlerConnect;
                        devs.Add(com, dev);
                        if (onDeviceCreated != null)
                            onDeviceCreated(dev);
                    }
                }
            }
        }

        public override event Device.DeviceAction onDeviceConnected;
        public override event Device.DeviceAction onDeviceCreated;

        public override GeneralDevice[] GetDevices()
        {
            ErgoLineDevice[] d = new ErgoLineDevice[devs.Count];
            devs.Values.CopyTo(d, 0);
            return d;
        }

        public override void Dispose()
        {
            // The dictionary keeps its entries after disposal.
            ErgoLineDevice[] d = new ErgoLineDevice[devs.Count];
            devs.Values.CopyTo(d, 0);
            foreach (ErgoLineDevice dev in d)
                dev.Dispose();
        }

        private void dev_DeviceConnected(GeneralDevice dev)
        {
            if (onDeviceConnected != null)
                onDeviceConnected(dev);
        }
    }
}
