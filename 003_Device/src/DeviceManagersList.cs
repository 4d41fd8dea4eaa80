/*
 * Gathers device managers of several vendors into one list, so callers can search for, list and
 * dispose devices through a single object. AddManager records each manager once, keeps a typed
 * reference when it is one of the known manager classes, and relays its connected and created
 * events through this object's own events. FindNewDevices, Devices and Dispose walk the whole
 * list, while Clean reaches only the managers held in the typed fields.
 */
using System;
using System.Collections.Generic;

namespace Device
{
    public class DeviceManagersList
    {
        /// <summary>
        /// Raised for a device from any added manager; subscribers receive the GeneralDevice that
        /// the manager passed on.
        /// </summary>
        public event DeviceAction onDeviceConnected;
        public event DeviceAction onDeviceCreated;

        /// <summary>
        /// Typed references filled by AddManager, with renveviaManager holding the TalroDor
        /// manager; each stays null until a manager of its class is added, and the getters below
        /// return them as they are.
        /// </summary>
        private Device.TalroDor.TalroDorDeviceManager renveviaManager = null;
        private Device.ELNERIO.ElnerioDeviceManager elnerioManager = null;
        private Device.DALTANIA.DaltaniaDeviceManager daltaniaManager = null;
        private Device.Cyclus2.Cyclus2DeviceManager cyclus2Manager = null;
        private Device.ANTDevice.AntDevicesManager antManager = null;
        private Device.AirStreem.AirStreemDeviceManager airManager = null;
        private Device.Elite.EliteDeviceManager eliteManager = null;
        private Device.ErgoLine.ErgoLineManager ergoLineManager = null;

        /// <summary>
        /// Calls Clean on every typed manager that has been set; a manager that matches none of the
        /// typed fields is disposed by Dispose but never cleaned here.
        /// </summary>
        public void Clean()
        {

            if (elnerioManager != null) elnerioManager.Clean();
            if (daltaniaManager != null) daltaniaManager.Clean();
            if (antManager != null) antManager.Clean();
            if (renveviaManager != null) renveviaManager.Clean();
            if (airManager != null) airManager.Clean();
            if (eliteManager != null) eliteManager.Clean();
            if (cyclus2Manager != null) cyclus2Manager.Clean();
            if (ergoLineManager != null) ergoLineManager.Clean();

        }

        public Device.ErgoLine.ErgoLineManager ErgoLineManager
        {
            get { return ergoLineManager; }
        }

        public Device.Elite.EliteDeviceManager EliteManager
        {
            get { return eliteManager; }
        }

        public Device.ELNERIO.ElnerioDeviceManager ElnerioManager
        {
            get { return elnerioManager; }
        }

        public Device.AirStreem.AirStreemDeviceManager AirStreemManager
        {
            get { return airManager; }
        }

        public Device.ANTDevice.AntDevicesManager ANTManager
        {
            get { return antManager; }
        }

        public Device.Cyclus2.Cyclus2DeviceManager Cyclus2Manager
        {
            get { return cyclus2Manager; }
        }

        public Device.DALTANIA.DaltaniaDeviceManager DaltaniaManager
        {
            get { return daltaniaManager; }
        }

        public Device.TalroDor.TalroDorDeviceManager TalroDorManager
        {
            get { return renveviaManager; }
        }

        /// <summary>
        /// Every distinct manager passed to AddManager, in order of addition; FindNewDevices,
        /// Devices and Dispose all read from this list.
        /// </summary>
        List<DeviceManager> managers = new List<DeviceManager>();

        /// <summary>
        /// Disposes each listed manager but leaves the list and the typed fields in place.
        /// </summary>
        public void Dispose()
        {
            foreach (DeviceManager d in managers)
            {
                d.Dispose();
            }
        }
        /// <summary>
        /// Contains uses the manager's Equals. Adding the same instance again therefore returns
        /// early instead of subscribing its events twice, which would raise each relayed event
        /// twice.
        /// </summary>
        public void AddManager(DeviceManager m)
        {
            if (managers.Contains(m)) return;

            // Each as-cast yields null for other classes, so only the matching typed field is set.
            // A second manager of the same class replaces the typed reference, while both managers
            // stay in the list.
            Device.TalroDor.TalroDorDeviceManager tscgManager = m as Device.TalroDor.TalroDorDeviceManager;
            if (tscgManager != null) renveviaManager = tscgManager;

            Device.ELNERIO.ElnerioDeviceManager telnerioManager = m as Device.ELNERIO.ElnerioDeviceManager;
            if (telnerioManager != null) elnerioManager = telnerioManager;

            Device.DALTANIA.DaltaniaDeviceManager tdaumManager = m as Device.DALTANIA.DaltaniaDeviceManager;
            if (tdaumManager != null) daltaniaManager = tdaumManager;

            Device.Cyclus2.Cyclus2DeviceManager tCyclus2Manager = m as Device.Cyclus2.Cyclus2DeviceManager;
            if (tCyclus2Manager != null) cyclus2Manager = tCyclus2Manager;

            Device.ANTDevice.AntDevicesManager tantManager = m as Device.ANTDevice.AntDevicesManager;
            if (tantManager != null) antManager = tantManager;

            Device.AirStreem.AirStreemDeviceManager tairManager = m as Device.AirStreem.AirStreemDeviceManager;
            if (tairManager != null) airManager = tairManager;
            
            Device.Elite.EliteDeviceManager teliteManager = m as Device.Elite.EliteDeviceManager;
            if (teliteManager != null) eliteManager = teliteManager;

            Device.ErgoLine.ErgoLineManager tergoLine = m as Device.ErgoLine.ErgoLineManager;
            if (tergoLine != null) ergoLineManager= tergoLine;

            

            // Events from the manager are relayed through m_onDeviceConnected and
            // m_onDeviceCreated for as long as this object holds it.
            m.onDeviceConnected += new DeviceAction(m_onDeviceConnected);
            m.onDeviceCreated += new DeviceAction(m_onDeviceCreated);

            managers.Add(m);


        }

        /// <summary>
        /// Forwards to onDeviceCreated only when something is subscribed, since invoking a null
        /// event would throw.
        /// </summary>
        void m_onDeviceCreated(GeneralDevice dev)
        {
            if (onDeviceCreated != null) onDeviceCreated(dev);
        }

        void m_onDeviceConnected(GeneralDevice dev)
        {
            if (onDeviceConnected != null) onDeviceConnected(dev);
        }

        /// <summary>
        /// Asks every listed manager to search, in order of addition.
        /// </summary>
        public void FindNewDevices()
        {
            foreach (DeviceManager d in managers)
            {
                d.FindNewDevices();
            }
        }
        public GeneralDevice[] Devices
        {
            get
            {
                // Joins each manager's devices in list order; with no managers the result is an
                // empty array, not null.
                List<GeneralDevice> ret = new List<GeneralDevice>();
                foreach (DeviceManager d in managers)
                {
                    // A manager without devices of its own (the base GetDevices) gives null.
                    GeneralDevice[] devs = d.GetDevices();
                    if (devs != null)
                        ret.AddRange(devs);
                }
                return ret.ToArray();
            }
        }

    }

}
