/*
 * Keeps one AirStreemDevice per COM port number, using the base GetPorts to list candidate ports.
 * FindNewDevices opens each port that has no device yet and keeps only those whose Connect call
 * succeeds. It raises onDeviceCreated for each kept device and relays each device's later
 * DeviceConnected through onDeviceConnected. Clean disposes all devices and forgets them, while
 * Dispose disposes them but leaves the dictionary as it is.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Device.AirStreem
{
    public class AirStreemDeviceManager : DeviceManager
    {
        /// <summary>
        /// A single delegate instance, attached to every device so that each one relays through
        /// dev_DeviceConnected.
        /// </summary>
        private DeviceAction handlerConnect;
        private DeviceAction onCreate, onConnect;

        public override event DeviceAction onDeviceConnected
        {
            add { onConnect += value; }
            remove { onConnect -= value; }
        }
        public override event DeviceAction onDeviceCreated
        {
            add { onCreate += value; }
            remove { onCreate -= value; }
        }

        /// <summary>
        /// Keyed by port number so that later scans skip ports that already have a device.
        /// </summary>
        private Dictionary<int, AirStreemDevice> devs = new Dictionary<int, AirStreemDevice>();


        public AirStreemDeviceManager()
            : base()
        {
            this.handlerConnect = new DeviceAction(dev_DeviceConnected);
        }



        public override void Clean()
        {
            // Copies the devices to an array first, so disposing does not iterate over the live
            // dictionary.
            AirStreemDevice[] list = new AirStreemDevice[this.devs.Count];
            this.devs.Values.CopyTo(list, 0);

            foreach (AirStreemDevice dev in list)
                dev.Dispose();

            this.devs.Clear();
        }

        public void RemoveDevice(GeneralDevice dev)
        {
            AirStreemDevice d = dev as AirStreemDevice;

            if (d == null)
                return;
            // Devices whose port is not a key here are left untouched and are not disposed.
            if (!devs.ContainsKey(d.COMPort))
                return;

            devs.Remove(d.COMPort);
            dev.Dispose();
        }

        public override void FindNewDevices()
        {
            int[] allPorts = GetPorts().ToArray();

            foreach (int port in allPorts)
            {
                if (!this.devs.ContainsKey(port))
                {
                    AirStreemDevice dev = new AirStreemDevice(port);

                    // Connect returns false when the port cannot be opened. Such a device is
                    // disposed and left out of the dictionary, so the next scan tries that port
                    // again.
                    if (!dev.Connect())
                    { dev.Dispose(); continue; }
                    dev.DeviceConnected += handlerConnect;
                    this.devs.Add(port, dev);

                    if (this.onCreate != null)
                        this.onCreate(dev);
                }
            }
        }

        public override GeneralDevice[] GetDevices()
        {
            AirStreemDevice[] list = new AirStreemDevice[this.devs.Count];
            this.devs.Values.CopyTo(list, 0);
            // The AirStreemDevice array passes as GeneralDevice[] through array covariance, so the
            // cast yields the same array.
            return list as GeneralDevice[];
        }

        public override void Dispose()
        {
            AirStreemDevice[] list = new AirStreemDevice[this.devs.Count];
            this.devs.Values.CopyTo(list, 0);

            foreach (AirStreemDevice dev in list)
                dev.Dispose();
        }

        void dev_DeviceConnected(GeneralDevice dev)
        {
            if (this.onConnect != null)
                this.onConnect(dev);
        }
    }
}
