using System;
using ANT_Managed_Library;
using Device.TalroDor;

namespace Device.ANTDevice
{
    /// <summary>
    /// The ANT power (PowerTap / SRM) or low-end speed trainer with its heart-rate and cadence sensors
    /// and the Joule, on one ANT stick. It runs on TalroDorDevice's channel code: channel 0 carries the
    /// power device, 1 cadence, 3 heart rate and 4 the Joule.
    /// </summary>
    public class AntDevice : TalroDorDevice
    {
        bool lowEndStyle;

        public AntDevice(ANT_Device stDev)
            : base(stDev)
        {
        }

        public AntDevice()
            : base()
        {
        }

        public event DeviceAction PowerTabConnected
        {
            add { ResistanceUnitConnected += value; }
            remove { ResistanceUnitConnected -= value; }
        }

        public event DeviceAction PowerTabDisconnected
        {
            add { ResistanceUnitDisconnected += value; }
            remove { ResistanceUnitDisconnected -= value; }
        }

        public event DeviceAction PowerTabDataReceive
        {
            add { ResistanceUnitDataReceive += value; }
            remove { ResistanceUnitDataReceive -= value; }
        }

        /// <summary>
        /// Low-end style: the power device is a speed trainer whose power follows the selected
        /// trainer's power curve (TalroDorProfileFunctionManager).
        /// </summary>
        public bool LowEndDevoceStyle
        {
            get { return lowEndStyle; }
            set { lowEndStyle = value; }
        }

        /// <summary>
        /// The power device is on the outdoor hub.
        /// </summary>
        public bool Wat_Outdoor
        {
            get { return HUBID != 0; }
        }

        public TalroDorDeviceProfile WatProfile
        {
            get { return RUProfile; }
            set { RUProfile = value; }
        }

        public override Device_Type DeviceType
        {
            get { return Device_Type.ANT_Device; }
            set { base.DeviceType = value; }
        }

        public override ManufacturerType ManufacturerType
        {
            get { return ManufacturerType.ANT; }
        }

        /// <summary>
        /// The manager's known sensors are excluded from the search; null clears the lists.
        /// </summary>
        public void SetExcludeFindList(AntDevicesManager manager)
        {
            TalroDorDeviceManager known = null;
            if (manager != null)
            {
                known = new TalroDorDeviceManager();
                known.Profiles.AddRange(manager.Profiles);
            }
            SetExcludeFindList(known);
        }

        public void DisconnectWat()
        {
            DisconnectRU();
        }
    }
}
