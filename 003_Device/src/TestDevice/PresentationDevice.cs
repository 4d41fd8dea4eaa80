/*
 * A cycling device that reports itself as connected on every read. Its readings come from
 * SetPresentationData, which writes them straight into base-class fields. It builds its own
 * four-gear bike profile in the constructor and keeps it, because the BikeProfile setter discards
 * assignments. Gear changes and gear-index writes update that profile first and then the base
 * class, so both track the same gear.
 */
using Device.TalroDor;

namespace Device.TestDevice
{
    public class PresentationDevice : GeneralDevice, IDeviceBikeProfiled
    {
        Data.User.BikeProfile bike;
        public PresentationDevice()
        {
          
            bike = new Data.User.BikeProfile();

            bike.Gears.Add(new Data.User.Gear(44, 12));
            bike.Gears.Add(new Data.User.Gear(44, 14));
            bike.Gears.Add(new Data.User.Gear(44, 11));
            bike.Gears.Add(new Data.User.Gear(44, 15));
            // Gears are stored as 44/12, 44/14, 44/11, 44/15 in that order, and index 0 selects
            // the 44/12 pair first.
            bike.ActualGerIndex = 0;
        }

        public Data.User.BikeProfile BikeProfile
        {
            get { return bike; }
            // Empty setter: assignments are dropped, so bike is never replaced or nulled after
            // construction.
            set { ; }
        }

        /// <summary>
        /// Writes base fields directly and raises no event; all four values are replaced on each
        /// call.
        /// </summary>
        public void SetPresentationData(float _spd,int _wat,int _cad,int _hrm)
        {
            speed = _spd;
            realWat = _wat;
            cad = _cad;
            hrm = _hrm;
        }

        public override TalroDor.TalroDorDevice.CONNECTION_STATUS DeviceStatus
        {
            get { return TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected; }
        }

        public override Device_Type DeviceType
        {
            get { return Device_Type.TestErgometer; ; }
            set { base.DeviceType = value; }
        }

        public override DeviceSportType DeviceSport
        {
            get { return DeviceSportType.cycling; }
        }

        /// <summary>
        /// Accepts every ControlModeType.
        /// </summary>
        public override bool SupportControlMode(ControlModeType mode)
        {
            return true;
        }


        public override int GearCount
        {
            get
            {
                // bike is set in the constructor and never replaced, so this returns the count of
                // the four gears added there.
                if (bike != null)
                    return bike.Gears.Count;
                else
                    return base.GearCount;
            }
        }

        public override void GearDown()
        {
            // Moves the profile first, then lets the base class run its own gear-down.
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
            get { return true; }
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

      
    }
}
