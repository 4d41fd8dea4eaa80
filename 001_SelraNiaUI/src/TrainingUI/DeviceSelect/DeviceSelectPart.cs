using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Device.BLE;
using Device.TalroDor;

namespace SelraNia.UI.TrainingUI.DeviceSelect
{
    /// <summary>
    /// One sensor row of a device page: the saved radio profiles of its kind (trainer, heart rate,
    /// cadence or power) to pick one from, and, when such a device is in Bluetooth reach, the
    /// Bluetooth choice. Profiles taken by an earlier rider are removed from the list.
    /// </summary>
    public class DeviceSelectPart : SelraNia.UI.Panels.GraphicPanel
    {
        public event EventHandler OnProfileChanged;

        private TalroDorDeviceList profiles;
        private TalroDorDeviceProfileType kind;
        private BLEManager ble;
        private List<TalroDorDeviceProfile> removed = new List<TalroDorDeviceProfile>();
        private ListBox lstProfiles;
        private TalroDorDeviceProfile ruProfile;
        private const string BLE_ITEM = "Bluetooth";

        protected DeviceSelectPart(TalroDorDeviceList list, TalroDorDeviceProfileType type, BLEManager bleMan)
        {
            profiles = list;
            kind = type;
            ble = bleMan;
            lstProfiles = new ListBox();
            lstProfiles.Dock = DockStyle.Fill;
            lstProfiles.SelectedIndexChanged += delegate { if (OnProfileChanged != null) OnProfileChanged(this, EventArgs.Empty); };
            Controls.Add(lstProfiles);
            DisplayData();
        }

        /// <summary>
        /// Trainers, heart rate, cadence and power meters each form one kind.
        /// </summary>
        private static int Family(TalroDorDeviceProfileType t)
        {
            switch (t)
            {
                case TalroDorDeviceProfileType.HeartRate: return 1;
                case TalroDorDeviceProfileType.Cadence: return 2;
                case TalroDorDeviceProfileType.PowerTap:
                case TalroDorDeviceProfileType.SRM: return 3;
                case TalroDorDeviceProfileType.Joule:
                case TalroDorDeviceProfileType.HUB: return 4;
                default: return 0;
            }
        }

        private int BleCount
        {
            get
            {
                if (ble == null)
                    return 0;
                switch (Family(kind))
                {
                    case 0: return ble.PowerBeamDevicesCount + ble.KickerDevicesCount;
                    case 1: return ble.HeartRateDevicesCount;
                    case 2: return ble.ComboDevicesCount;
                    case 3: return ble.PowerDevicesCount;
                    default: return 0;
                }
            }
        }

        /// <summary>
        /// Fills the list again, keeping the choice where it is still offered.
        /// </summary>
        public void DisplayData()
        {
            object sel = lstProfiles.SelectedItem;
            lstProfiles.Items.Clear();
            if (profiles != null)
                foreach (TalroDorDeviceProfile p in profiles)
                    if (Family(p.ProfileType) == Family(kind) && !removed.Contains(p))
                        lstProfiles.Items.Add(p);
            if (BleCount > 0)
                lstProfiles.Items.Add(BLE_ITEM);
            if (sel != null && lstProfiles.Items.Contains(sel))
                lstProfiles.SelectedItem = sel;
        }

        public void RefreshBLEStatus()
        {
            bool shown = lstProfiles.Items.Contains(BLE_ITEM);
            if (shown != (BleCount > 0))
                DisplayData();
        }

        public void ResetSelection()
        {
            removed.Clear();
            lstProfiles.SelectedIndex = -1;
            DisplayData();
        }

        public void RemoveProfileFromList(TalroDorDeviceProfile p)
        {
            if (p == null)
                return;
            removed.Add(p);
            lstProfiles.Items.Remove(p);
        }

        public TalroDorDeviceProfile SelectedProfile
        {
            get { return lstProfiles.SelectedItem as TalroDorDeviceProfile; }
            set
            {
                if (value != null && !lstProfiles.Items.Contains(value) && Family(value.ProfileType) == Family(kind))
                    lstProfiles.Items.Insert(0, value);
                lstProfiles.SelectedItem = value;
            }
        }

        public bool BLEModeSelected
        {
            get { return BLE_ITEM.Equals(lstProfiles.SelectedItem); }
        }

        /// <summary>
        /// The trainer's profile: a trainer sensor that also counts the cadence gives it, so the
        /// cadence row takes it when nothing else is chosen.
        /// </summary>
        public TalroDorDeviceProfile RUProfile
        {
            get { return ruProfile; }
            set
            {
                ruProfile = value;
                if (value != null && value.ComboCadence && Family(kind) == 2 && SelectedProfile == null)
                {
                    if (!lstProfiles.Items.Contains(value))
                        lstProfiles.Items.Insert(0, value);
                    lstProfiles.SelectedItem = value;
                }
            }
        }
    }

    /// <summary>
    /// A sensor row of the TalroDor device page.
    /// </summary>
    public class TalroDorSelectDevicePart : DeviceSelectPart
    {
        public TalroDorSelectDevicePart(TalroDorDeviceManager m, int position, TalroDorDeviceProfileType type, TalroDorDevice dev, BLEManager bleMan)
            : base(m.Profiles, type, bleMan)
        {
        }
    }

    /// <summary>
    /// A sensor row of the ANT+ device page; PowerProfile is the power row's choice.
    /// </summary>
    public class ANTDeviceSelectDevicePart : DeviceSelectPart
    {
        public ANTDeviceSelectDevicePart(Device.ANTDevice.AntDevicesManager m, int position, TalroDorDeviceProfileType type, BLEManager bleMan)
            : base(m.Profiles, type, bleMan)
        {
        }

        public TalroDorDeviceProfile PowerProfile
        {
            get { return RUProfile; }
            set { RUProfile = value; }
        }
    }
}
