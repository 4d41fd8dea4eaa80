/*
 * A test device built on SlopeTranformDevice. RealWat returns the inherited wat field and Speed
 * passes straight through to the base, while the control window supplies sport, status, heart rate
 * and cadence. Weight and BikeProfile together keep the weight field equal to user weight plus
 * bike weight, whichever is set first. The form's start, fail, status and button events become
 * DeviceStartConnecting, DeviceDisconnected (for both a failure and any non-connected status),
 * DeviceConnected and ButtonClick. It also reports fixed IDeviceAutoGear values.
 */
using System;
using System.Windows.Forms;
using Device.TalroDor;

namespace Device.TestDevice
{
    public class TestTransformDevice : SlopeTranformDevice, IDeviceBikeProfiled,IDeviceAutoGear
    {
        public override event DeviceAction DeviceConnected;
        public override event DeviceAction DeviceDisconnected;
        public override event DeviceButtonAction ButtonClick;
        public override event DeviceAction DeviceStartConnecting;

        /// <summary>
        /// Fixed IDeviceAutoGear values: 50 here, 25 for the up speed and 600 for MaxGearWattage;
        /// none can be changed.
        /// </summary>
        public int WATT_EFFECT_DOWN_SPEED
        {
            get { return 50; }
        }

        public int WATT_EFFECT_UP_SPEED
        {
            get { return 25; }
        }

        frmTestDeviceControl frmControl;
        Data.User.BikeProfile bike;
        /// <summary>
        /// The last value passed to Weight; it stays 0 until then, so a BikeProfile set first
        /// yields the bike weight alone.
        /// </summary>
        int usrWeight;
        public override int Weight
        {
            get
            {
                return base.Weight;
            }
            // base.Weight runs first, then the weight field is overwritten. Example: Weight = 75
            // with a bike of weight 9 gives 84, and without a bike it gives 75. The (int) cast
            // drops any fraction of bike.Weight before adding.
            set
            {
                base.Weight = value;
                usrWeight = value;

                if (bike != null)
                    weight = usrWeight + (int)bike.Weight;
                else
                    weight = value;

            }
        }

        public int MaxGearWattage
        {
            get { return 600; }
        }

        public Data.User.BikeProfile BikeProfile
        {
            get { return bike; }
            // value must not be null, since its Weight is read at once. The weight field becomes
            // bike weight plus the stored user weight, so either order of setting gives the same
            // total.
            set
            {
                bike = value;
                weight = (int)bike.Weight + usrWeight;
            }
        }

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

        /// <summary>
        /// Pass-through to the base in both directions.
        /// </summary>
        public override float Slope
        {
            get
            {
                return base.Slope;
            }
            set
            {
                base.Slope = value;
            }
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


        public override void GearUp()
        {
            if(bike != null) bike.GearUp();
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

        public TestTransformDevice()
        {
            frmControl = new frmTestDeviceControl();
            frmControl.TopMost = true;
            frmControl.Show();

            frmControl.DeviceConnectionStatusChanged += new EventHandler(frmControl_DeviceConnectionStatusChanged);
            frmControl.DeviceButtonClick += new DeviceButtonAction(frmControl_DeviceButtonClick);
            frmControl.onConnectionFailEvent += new EventHandler(frmControl_onConnectionFailEvent);
            frmControl.onConnectionStartEvent += new EventHandler(frmControl_onConnectionStartEvent);
        }

        /// <summary>
        /// Forwards the form's connection start as DeviceStartConnecting.
        /// </summary>
        void frmControl_onConnectionStartEvent(object sender, EventArgs e)
        {
            if (DeviceStartConnecting != null)
                DeviceStartConnecting(this);
        }

        /// <summary>
        /// A failed connection is reported through DeviceDisconnected, the same event as a lost
        /// connection.
        /// </summary>
        void frmControl_onConnectionFailEvent(object sender, EventArgs e)
        {
            if (DeviceDisconnected != null)
                DeviceDisconnected(this);
        }

        /// <summary>
        /// Re-raises with this device as sender, not the form's dev argument.
        /// </summary>
        void frmControl_DeviceButtonClick(GeneralDevice dev, DeviceButton button)
        {
            if (ButtonClick != null) ButtonClick(this, button);
        }

     

        public override int RealWat
        {
            get
            {
                // Returns the inherited wat field, not the form's watt value, so the window sets
                // no power here.
                return wat; 
            }
        }

        public override float Speed
        {
            get
            {
                return base.Speed;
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
            // Copies the form's cadence into cad, so that field holds the current form reading
            // when base.Cadence runs.
            get
            {
                cad = frmControl.DeviceCadence;
                return base.Cadence;
            }
        }


        void frmControl_DeviceConnectionStatusChanged(object sender, EventArgs e)
        {
            // Connected raises DeviceConnected, and any other form status raises
            // DeviceDisconnected.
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
