using System;
using System.Collections.Generic;

namespace Device.ELNERIO
{
    /// <summary>
    /// Keeps at most one ElnerioDevice per COM port number, keyed by that number; devices stay
    /// owned by this manager until removed or cleaned.
    /// </summary>
    public class ElnerioDeviceManager : DeviceManager
    {
        #region Fields

        DeviceAction handlerConnect;
        Dictionary<int, ElnerioDevice> devs = new Dictionary<int, ElnerioDevice>();

        #endregion


        #region Constructors

        public ElnerioDeviceManager()
        {
            // One delegate instance is kept so every device subscribes the same handler to
            // DeviceConnected.
            handlerConnect = new DeviceAction(dev_DeviceConnected);
        }

        #endregion


        #region Methods

        public override void Clean()
        {
            // Values are copied first because disposing a device could otherwise run while the
            // dictionary is being enumerated.
            ElnerioDevice[] devsArr = new ElnerioDevice[devs.Count];
            devs.Values.CopyTo(devsArr, 0);
            foreach (ElnerioDevice item in devsArr)
            {
                item.Dispose();
            }
            // After Clean the manager is empty, so the next FindNewDevices recreates a device for
            // every port.
            devs.Clear();
        }

        /// <summary>
        /// удаляет устройство из менеджера и диспозит его
        /// </summary>
        public void RemoveDevice(GeneralDevice dev)
        {
            ElnerioDevice dev1 = dev as ElnerioDevice;
            if (dev1 == null)
                return;
            // A device whose port is not in this manager is left undisposed, since it is not owned
            // here.
            if (!devs.ContainsKey(dev1.COMPort))
                return;
            devs.Remove(dev1.COMPort);
            dev.Dispose();
        }

        /// <summary>
        /// ищет новые уста-во на всех существующих COM портах
        /// </summary>
        public override void FindNewDevices()
        {
            int[] gPorts = GetPorts().ToArray();
            foreach (int port in gPorts)
            {
                //уст-во с таким портом не было создано ранее в этом менеджере
                if (!devs.ContainsKey(port))
                {
                    ElnerioDevice item = new ElnerioDevice(port);
                    item.DeviceConnected += handlerConnect;
                    devs.Add(port, item);
                    if (onDeviceCreated != null)
                        onDeviceCreated(item);
                }
            }
        }


        /// <summary>
        /// возвращает все устройства этого менеджера
        /// </summary>
        public override GeneralDevice[] GetDevices()
        {
            // Returns a copy, so callers cannot change the manager's dictionary through the array.
            ElnerioDevice[] devsArr = new ElnerioDevice[devs.Count];
            devs.Values.CopyTo(devsArr, 0);
            return devsArr;
        }


        public override void Dispose()
        {
            // Unlike Clean, the dictionary is not cleared here, so the disposed devices are still
            // returned by GetDevices.
            ElnerioDevice[] devsArr = new ElnerioDevice[devs.Count];
            devs.Values.CopyTo(devsArr, 0);
            foreach (ElnerioDevice item in devsArr)
            {
                item.Dispose();
            }
        }

        #endregion


        #region Event

        /// <summary>
        /// Forwards a device's connection to the manager's subscribers; with none it is dropped.
        /// </summary>
        void dev_DeviceConnected(GeneralDevice dev)
        {
            if (onDeviceConnected != null)
            {
                onDeviceConnected(dev);
            }
        }

        public override event DeviceAction onDeviceConnected;

        public override event DeviceAction onDeviceCreated;

        #endregion
    }
}
