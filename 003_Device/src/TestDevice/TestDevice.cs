/*
 * A test device driven by a control window whose sport, connection status, watt value, heart rate
 * and cadence are read live on each access. The constructor shows frmTestDeviceControl on top of
 * other windows and subscribes to its status and button events. Speed is computed from the form's
 * watt value and the current slope. Status changes on the form become DeviceConnected or
 * DeviceDisconnected, and button clicks are re-raised as ButtonClick with this device as sender.
 * Dispose disposes the form before the base cleanup.
 */
using System;
using System.Windows.Forms;
using Device.TalroDor;

namespace Device.TestDevice
{
    public class TestDevice : GeneralDevice,IDeviceBikeProfiled
    {
        /// <summary>
        /// Overriding events get their own storage; the form handlers below raise these three.
        /// </summary>
        public override event DeviceAction DeviceConnected;
        public override event DeviceAction DeviceDisconnected;
        public override event DeviceButtonAction ButtonClick;

        frmTestDeviceControl frmControl;
        /// <summary>
        /// Null until BikeProfile is assigned; the gear members fall back to the base class while
        /// it is null.
        /// </summary>
        Data.User.BikeProfile bike;
        public Data.User.BikeProfile BikeProfile
        {
            get { return bike; }
            set { bike = value; }
        }

        /// <summary>
        /// The form is disposed before the base cleanup runs.
        /// </summary>
        public override void Dispose()
        {
            frmControl.Dispose();
            base.Dispose();
        }

        public override Device_Type DeviceType
        {
            get { return Device_Type.TestErgometer; ; }
            set { base.DeviceType = value; }
        }

        public override DeviceSportType DeviceSport
        {
            get { return frmControl.DeviceSport; }
        }

        public override bool SupportControlMode(ControlModeType mode)
        {
            return true;
        }


        public override int GearCount
        {
            get
            {
                if (bike != null)
                    return bike.Gears.Count;
                else
                    return base.GearCount;
            }
        }

        public override void GearDown()
        {
            if(bike != null)bike.GerDown();
            base.GearDown();

        }

        public override float GearRatio
        {
            get
            {
                if (bike != null)
                    return (float)bike.ActualGear.Ratio;

                else
                    return base.GearRatio;
            }
        }

        public override bool Gearing
        {
            // Gearing is on for every sport the form reports except running.
            get { return DeviceSport != DeviceSportType.running; }
        }

        public override bool SupportRealWat
        {
            get { return true; }
        }

        public override void GearUp()
        {
            if(bike != null)bike.GearUp();
            base.GearUp();

        }
        public override int GearIndex
        {
            get
            {
                if (bike != null)
                    return bike.ActualGerIndex;
                else
                    return base.GearIndex;
            }
            set
            {
                if (bike != null)
                    bike.ActualGerIndex = value;
                base.GearIndex = value;
            }
        }

        /// <summary>
        /// Shows the control window topmost as soon as the device is created, then hooks its status
        /// and button events.
        /// </summary>
        public TestDevice()
        {
            frmControl = new frmTestDeviceControl();
            frmControl.TopMost = true;
            frmControl.Show();

            frmControl.DeviceConnectionStatusChanged += new EventHandler(frmControl_DeviceConnectionStatusChanged);
            frmControl.DeviceButtonClick += new DeviceButtonAction(frmControl_DeviceButtonClick);
           
        }

        void frmControl_DeviceButtonClick(GeneralDevice dev, DeviceButton button)
        {
            // Re-raises with this device as sender, not the dev argument the form passed.
            if (ButtonClick != null) ButtonClick(this, button);
        }

     

        public override int RealWat
        {
            get
            {
                // Read from the form on each access; nothing is cached.
                int wat = frmControl.DeviceRealWat;
                return wat; 
            }
        }

        public override float Speed
        {
            get
            {
                // Recomputed on every read from the form's watt value, the constant 80 and the
                // base slope field. The setter stores into the base, but this getter never reads
                // that value back.
                double spd = TalroDorPowerMath.GetSpeedFromWat(RealWat, 80, slope);
                return (float)spd;
            }
            set
            {
                base.Speed = value;
            }
        }

        public override int HeartRate
        {
            get { return frmControl.DeviceHeartRate; }
        }

        public override int Cadence
        {
            get { return frmControl.DeviceCadence; }
        }
      
        void frmControl_DeviceConnectionStatusChanged(object sender, EventArgs e)
        {
            // Decides by re-reading DeviceStatus from the form: Connected raises DeviceConnected,
            // and any other status raises DeviceDisconnected.
            if (DeviceStatus == TalroDorDevice.CONNECTION_STATUS.Connected)
            {
                if (DeviceConnected != null)
                    DeviceConnected(this);
            }
            else
            {
                if (DeviceDisconnected != null)
                    DeviceDisconnected(this);
            }
        }

        public override TalroDor.TalroDorDevice.CONNECTION_STATUS DeviceStatus
        {
            // Whatever the form currently shows; no status is tracked here.
            get { return frmControl.DeviceConnectionStatus; }
        }

    }
}
