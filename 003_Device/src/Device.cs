/*
 * Defines the device abstraction. GeneralDevice holds shared rider state (power limits, heart
 * rate, cadence, slope, weight, gear and speed) and gives every feature a no-op or "unsupported"
 * default for subclasses to override. Control features pass through SupportControlMode, which the
 * base always denies, so the ControlMode, Slope and UserWeight setters do nothing until a subclass
 * says otherwise. SlopeTranformDevice turns slope, weight and cadence into a target wattage and a
 * simulated speed, and recomputes them in SetWatFromSlope each time Slope or Weight is set.
 * GetDeviceTypeName maps a device type to display text.
 */
using System;
using Device.TalroDor;
using Device.TalroDor.LowEndProfileFunction;
using Device.ELNERIO;
using Device.DALTANIA;
using Device.ANTDevice;
using Device.AirStreem;
using Device.Elite;

namespace Device
{
	public abstract class GeneralDevice
	{
		public virtual event DeviceAction DeviceDisconnected;
		public virtual event DeviceAction DeviceConnected;
		public virtual event DeviceAction DeviceDataReceive;

		public virtual event DeviceAction DeviceStartConnecting;

		public virtual event DeviceAction CalibrationPass;
		public virtual event DeviceAction CalibrationFail;
		public virtual event DeviceAction CalibrationProgress;

		public virtual event DeviceButtonAction ButtonClick;

		public virtual ManufacturerType ManufacturerType { get { return ManufacturerType.Unknown; } }
		public virtual int DeviceControlType { get { return Data.NetTraining.NetProfileRide.NetProfileRace.NET_RACE_DEVICE_CONTROLLED; } }

		/// <summary>
		/// Unset limits hold the int extremes, and MidWattage checks for exactly these values to
		/// tell that a bound is unset.
		/// </summary>
		protected int watMin = int.MinValue;
		protected int watMax = int.MaxValue;
		/// <summary>
		/// Rider weight, written by both UserWeight, which is gated on slope support, and Weight,
		/// which has no gate.
		/// </summary>
		protected int weight = 75;

		protected int gearIndex;
		protected int hrm;
		protected int realWat;
        protected int cad;
        protected float slope;

        protected ControlModeType mode;

        protected float speed;

	    private bool disposed=false;

		public virtual ControlModeType ControlMode
		{
			get
			{
				return mode;
			}
			set
			{
				// The base SupportControlMode always returns false, so on a class that does not
				// override it the mode never changes.
				if (!SupportControlMode(value))
					return;
				mode = value;
			}
		}

		public virtual DeviceSportType DeviceSport { get { return DeviceSportType.cycling; } }

		public virtual int WatLowLimit
		{
			get
			{
				return watMin;
			}
			set
			{
				// Negative values are ignored. If the new low passes the high, the two swap: with
				// a high of 200, setting the low to 300 ends as 200..300.
				if (value < 0)
					return;
				watMin = value;
				if (watMax < watMin)
				{
					int b = watMin;
					watMin = watMax;
					watMax = b;
				}
			}
		}

		public virtual int WatHighLimit
		{
			get
			{
				return watMax;
			}
			set
			{
				if (value < 0)
					return;
				// Follows the same swap rule as the low limit: with a low of 100, setting the high
				// to 50 ends as 50..100.
				watMax = value;
				if (watMax < watMin)
				{
					int b = watMin;
					watMin = watMax;
					watMax = b;
				}
			}
		}

		public virtual int HeartRate
		{
			get
			{
				return hrm;
			}
		}

		public virtual int RealWat
		{
			get
			{
				return realWat;
			}
		}

		public virtual int Cadence
		{
			get
			{
				return cad;
			}
		}

        public virtual bool SupportCadence
        {
            get
            {
                return false;
            }
        }

        public virtual bool SupportHeartRate
        {
            get
            {
                return false;
            }
        }

		public virtual float Slope
		{
			get
			{
				return slope;
			}
			set
			{
				// Ignored unless Slope mode is supported. Otherwise the value is clamped to ±0.25,
				// so 0.3 stores 0.25.
				if (!SupportControlMode(ControlModeType.Slope))
					return;
                if(value<-0.25f)
				    slope = -0.25f;
                else if (value > 0.25f)
                    slope = 0.25f;
                else
                    slope = value;
			}
		}

		public virtual float UserWeight
		{
			get
			{
				return weight;
			}
			set
			{
				// Gated on Slope support like Slope itself, and the cast drops any fraction, so
				// 72.9 stores 72.
				if (!SupportControlMode(ControlModeType.Slope))
					return;
				weight = (int)value;
			}
		}


		public virtual int GearIndex
		{
			get
			{
				return gearIndex;
			}
			set
			{
				gearIndex = value;
			}
		}

		public virtual int GearCount
		{
			get
			{
				return 0;
			}
		}

		public virtual bool SupportGear
		{
			get
			{
				return false;
			}
		}

		public virtual float GearRatio
		{
			get
			{
				return 0;
			}
		}

		public bool IsDisposed
		{
			get
			{
				return disposed;
			}
		}
		public virtual bool SupportCalibration
		{
			get
			{
				return false;
			}
		}

		public virtual Device_Type DeviceType
		{
			get
			{
				return Device_Type.Unknown;
			}
			set
			{

			}
		}

		public virtual float Speed
		{
			get
			{
				// Reads 0 unless connected. The base DeviceStatus is always Disconnected, so speed
				// stays 0 unless a subclass overrides DeviceStatus.
				if (DeviceStatus != TalroDorDevice.CONNECTION_STATUS.Connected)
					return 0f;
				return speed;
			}
			set
			{
				speed = value;
			}
		}

		public virtual int Weight
		{
			get
			{
				return weight;
			}
			set
			{
				weight = value;
			}
		}

		public virtual TalroDorDevice.CONNECTION_STATUS DeviceStatus
		{
			get
			{
				return TalroDorDevice.CONNECTION_STATUS.Disconnected;
			}
		}

		public virtual bool Gearing
		{
			get
			{
				return true;
			}
		}

		public virtual bool SupportControlMode(ControlModeType mode)
		{
			return false;
		}

		public virtual bool Calibrate()
		{
			if (SupportCalibration == false)
				return false;
			return false;
		}


		public virtual bool Connect()
		{
			return false;
		}

		public virtual void StornoCalibration()
		{
		}



		/// <summary>
		/// Text shown to the user for a device; for Unknown it falls back to maker and sport, and
		/// for Elnerio also the type name or ID.
		/// </summary>
		public static string GetDeviceTypeName(GeneralDevice dev)
		{
			switch (dev.DeviceType)
			{
				case Device_Type.RENVEVIA_IC400:
					return "IC400/410/420/Phantom 5";

				case Device_Type.RENVEVIA_PowerBeam:
					return "TalroDor PowerBeam Pro/PowerSync";

				case Device_Type.TestErgometer:
					return "Virtual Ergometer";

				case Device_Type.Unknown:
					ElnerioDevice d = dev as ElnerioDevice;
					if (d != null)
					{
						// An Elnerio device of unknown type shows its unknown-type name if it has
						// one, and otherwise its numeric type ID.
						if (string.IsNullOrEmpty(d.DeviceTypeUknownName))
							return string.Format("{0} {1} ID:{2}", dev.ManufacturerType.ToString(), dev.DeviceSport.ToString(), d.TypeID);
						else
							return string.Format("{0} {1}", dev.ManufacturerType.ToString(), d.DeviceTypeUknownName);
					}
					return string.Format("{0} {1}", dev.ManufacturerType.ToString(), dev.DeviceSport.ToString());

				case Device_Type.ELNERIO_XTR2:
					return "Elnerio XTR2";
				case Device_Type.ELNERIO_XTR1:
					return "Elnerio XTR1";
				case Device_Type.ELNERIO_XROWE3:
					return "Elnerio XRow 3";
				case Device_Type.ELNERIO_X7:
					return "Elnerio X7";
				case Device_Type.ELNERIO_X5:
					return "Elnerio X5";
				case Device_Type.ELNERIO_E5:
					return "Elnerio E5";
				case Device_Type.ELNERIO_X3:
					return "Elnerio X3";
				case Device_Type.ELNERIO_X1:
					return "Elnerio X1";
				case Device_Type.ELNERIO_E3:
					return "Elnerio E3";
				case Device_Type.ELNERIO_E7:
					return "Elnerio E7";
				case Device_Type.ELNERIO_SynCrossV3:
					return "Elnerio SynCross V3";
				case Device_Type.ELNERIO_SATURA_EXT:
					return "Elnerio Satura EXT";
				case Device_Type.ELNERIO_SATURA:
					return "Elnerio Satura";
				case Device_Type.ELNERIO_RX7:
					return "Elnerio RX7";
				case Device_Type.ELNERIO_RX1:
					return "Elnerio RX1";
				case Device_Type.ELNERIO_EXT7:
					return "Elnerio EXT7";
				case Device_Type.ELNERIO_Run:
					return "Elnerio running device";
				case Device_Type.ELNERIO_OLD:
					return "Elnerio older device";
				case Device_Type.ELNERIO_MX1:
					return "Elnerio MX1";
				case Device_Type.ELNERIO_MARATHON:
					return "Elnerio Marathon";
				case Device_Type.ELNERIO_Lyps:
					return "Elnerio lyps device";
				case Device_Type.ELNERIO_EX1:
					return "Elnerio EX1";
				case Device_Type.ELNERIO_ERGORACER:
					return "Elnerio ErgoRacer";
				case Device_Type.ELNERIO_ERGORACE:
					return "Elnerio ErgoRace";
				case Device_Type.ELNERIO_ErgoCoach:
					return "Elnerio ErgoCoach";
				case Device_Type.ELNERIO_ELYX5:
					return "Elnerio ELYX 5";
				case Device_Type.ELNERIO_ELYX7:
					return "Elnerio ELYX 7";
				case Device_Type.ELNERIO_UNIX_E:
					return "Elnerio Unix E";
				case Device_Type.ELNERIO_DX1:
					return "Elnerio DX1";
				case Device_Type.ELNERIO_Cycle:
					return "Elnerio cycling device";
				case Device_Type.ELNERIO_CTR2:
					return "Elnerio CTR2";
				case Device_Type.ELNERIO_BOSTON:
					return "Elnerio Boston";
				case Device_Type.ELNERIO_AXIOMP2:
					return "Elnerio Axiom P2";

				case Device_Type.DALTANIA_VitaDeLuxe:
					return "DALTANIA Vita Deluxe";
				case Device_Type.DALTANIA_Therapie:
					return "DALTANIA Therapie";
				case Device_Type.DALTANIA_RTS8080:
					return "DALTANIA RTS 8080";
				case Device_Type.DALTANIA_RTS8008:
					return "DALTANIA RTS 8008";
				case Device_Type.DALTANIA_Fitness:
					return "DALTANIA Fitness";
				case Device_Type.DALTANIA_ErgoRun_Premium:
					return "DALTANIA ErgoRun Premium";
				case Device_Type.DALTANIA_ErgoRun_Classic:
					return "DALTANIA ErgoRun Classic";
				case Device_Type.DALTANIA_ErgoLyps_Premium:
					return "DALTANIA ErgoLyps Premium";
				case Device_Type.DALTANIA_ErgoLyps_8080:
					return "DALTANIA ErgoLyps 8080";
				case Device_Type.DALTANIA_ErgoBike_Vita3:
					return "DALTANIA ErgoBike Vita3";
				case Device_Type.DALTANIA_ErgoBike_Premium:
					return "DALTANIA ErgoBike Premium";
				case Device_Type.DALTANIA_ErgoBike_8008:
					return "DALTANIA ErgoBike 8008";
				case Device_Type.DALTANIA_DaltaniaClassicLine:
					return "DALTANIA ClassisLine";
				case Device_Type.DALTANIA_Classis_Lyps:
					return "DALTANIA Classic Lyps";
				case Device_Type.DALTANIA_Classis_Bike:
					return "DALTANIA Classic Bike";
				case Device_Type.DALTANIA_Classic_Run:
					return "DALTANIA Classic Run";
				case Device_Type.DALTANIA_Cardio:
					return "DALTANIA Cardio";
					
				case Device_Type.Cyclus2:
					return "CYCLUS 2";
					

				case Device_Type.ANT_Device:
					AntDevice ant = (AntDevice)dev;
					// The low-end style shows the name of the globally selected trainer profile in
					// place of a fixed string.
					if (ant.LowEndDevoceStyle)
					{
						return TalroDorProfileFunctionManager.GlobalSelectedTrainer.ToString();
					}
					return "TalroDor PowerTAP";

				case Device_Type.SRM:
					return "SRM";
				case Device_Type.AirStreem:
					return "AirStreeem";

				case Device_Type.RealAxiom4:
					return "ELITE Axiom 4";
				case Device_Type.RealAxiom4_5:
					return "ELITE Axiom 4.5";
				case Device_Type.RealAxiom6:
					return "ELITE Axiom v6";

				case Device_Type.RealPower:
					return "ELITE RealPower";
				case Device_Type.RealTour:
					return "ELITE RealTour";
                case Device_Type.Trax:
                    return "ELITE TRAX";
					
				case Device_Type.KICKR:
					return "Wahoo KICKR";
					
			}
			// Any type without a case yields an empty string.
			return "";
		}

		public virtual bool SupportRealWat
		{
			get
			{
				return true;
			}
		}

		public virtual void GearUp()
		{

		}
		public virtual void GearDown()
		{

		}
		public virtual void Disconnect()
		{

		}

		/// <summary>
		/// Only sets the flag that IsDisposed reports. Nothing else is released here.
		/// </summary>
		public virtual void Dispose()
		{
			disposed = true;
		}

	}

	public abstract class SlopeTranformDevice : GeneralDevice, IDeviceSpeedFlagControl
	{
		/// <summary>
		/// The number of walk gears, 0..19 in WalkPowerGear. GetCadencePowerPerc also uses it as
		/// its low-cadence threshold of 20.
		/// </summary>
		public const int WALK_GEARS_COUNT = 20;

		/// <summary>
		/// Clamps the requested power into the limits before storing it in wat. With both limits
		/// unset, any value passes unchanged.
		/// </summary>
		protected virtual void ChangeWattage(int w)
		{
			if (w < watMin)
				wat = watMin;
			else if (w > watMax)
				wat = watMax;
			else
				wat = w;
		}

		/// <summary>
		/// Cadence guidance: below 70 asks to speed up and above 110 asks to slow down. From 70 to
		/// 110 neither flag is raised.
		/// </summary>
		public bool SpeedUpFlag
		{
			get
			{
				return cad < 70;
			}
		}

		public bool SpeedDownFlag
		{
			get
			{
				return cad > 110;
			}
		}

		public override int WatHighLimit
		{
			get
			{
				return base.WatHighLimit;
			}
			set
			{
				base.WatHighLimit = value;
				// In Wat mode, a limit change moves the target power to the middle of the range,
				// so 100..300 sets 200.
				if (mode == ControlModeType.Wat)
				{
					int c = MidWattage();
					if (c != wat)
						ChangeWattage(c);
				}
			}
		}

		/// <summary>
		/// Maps walk gears 0..19 to a power multiplier rising from 0.1 to 3.0, with gear 9 neutral
		/// at 1.0. Any other gear gives 0.
		/// </summary>
		public static double GetWalkPercPowerFromGear(int gear)
		{
			switch (gear)
			{
				case 0:
					return 0.1;
				case 1:
					return 0.2;
				case 2:
					return 0.3;
				case 3:
					return 0.4;
				case 4:
					return 0.5;
				case 5:
					return 0.6;
				case 6:
					return 0.7;
				case 7:
					return 0.8;
				case 8:
					return 0.9;
				case 9:
					return 1.0;
				case 10:
					return 1.1;
				case 11:
					return 1.2;
				case 12:
					return 1.3;
				case 13:
					return 1.5;
				case 14:
					return 1.7;
				case 15:
					return 1.8;
				case 16:
					return 2.0;
				case 17:
					return 2.5;
				case 18:
					return 2.8;
				case 19:
					return 3.0;
			}
			return 0.0;
		}
		/// <summary>
		/// Calls the base, which does nothing here, then steps the walk gear. The WalkPowerGear
		/// setter clamps the gear at 0 and 19.
		/// </summary>
		public override void GearDown()
		{
			base.GearDown();
			WalkPowerGear -= 1;
		}
		public override void GearUp()
		{
			base.GearUp();
			WalkPowerGear += 1;
		}
		/// <summary>
		/// Starts at 9, the gear whose multiplier is 1.0.
		/// </summary>
		protected int walkGear = 9;
		public int WalkPowerGear
		{
			get
			{
				return walkGear;
			}
			set
			{
				walkGear = value;
				if (walkGear < 0)
					walkGear = 0;
				if (walkGear > 19)
					walkGear = 19;
			}
		}

		public override int WatLowLimit
		{
			get
			{
				return base.WatLowLimit;
			}
			set
			{
				base.WatLowLimit = value;
				if (mode == ControlModeType.Wat)
				{
					int v = MidWattage();
					if (v != wat)
						ChangeWattage(v);
				}
			}
		}

		/// <summary>
		/// If only one bound is set, returns that bound, so a max of 250 with the min unset gives
		/// 250. With both set it returns the integer midpoint, so 100 and 255 give 100 + 155/2 =
		/// 177.
		/// </summary>
		private int MidWattage()
		{
			if (watMin == int.MinValue)
				return watMax;
			if (watMax == int.MaxValue)
				return watMin;
			return watMin + ((watMax - watMin) / 2);
		}

		/// <summary>
		/// Time of the last SetWatFromSlope run that was not throttled, used for its one-second
		/// throttle.
		/// </summary>
		private DateTime lastSet = DateTime.MinValue;
		/// <summary>
		/// Target power after clamping to the limits. RealWat reports it in every case except
		/// auto-gear devices in Slope mode.
		/// </summary>
		protected int wat = 50;

		/// <summary>
		/// Smoothed power that follows the physics result by limited steps per update on auto-gear
		/// devices.
		/// </summary>
		protected int watEffect = 50;

		public override float Slope
		{
			get
			{
				return base.Slope;
			}
			set
			{
				// Each set reruns the power calculation, subject to its one-second throttle and
				// the Slope-mode check.
				base.Slope = value;
				SetWatFromSlope();
			}
		}

		public override int Weight
		{
			get
			{
				return base.Weight;
			}
			set
			{
				base.Weight = value;
				SetWatFromSlope();
			}
		}


		public override int RealWat
		{
			get
			{
				if (DeviceSport == DeviceSportType.walking)
					return wat;
				// In Slope mode, an auto-gear device scales the smoothed power by the cadence
				// factor and clamps the result to the limits. For example, watEffect 200 at
				// cadence 50 gives 200 × 0.75 = 150.
				if (ControlMode == ControlModeType.Slope)
				{
					IDeviceAutoGear a = this as IDeviceAutoGear;
					if (a != null)
					{
						int c = (int)(watEffect * GetCadencePowerPerc(cad));
						if (c > watMax)
							return watMax;
						if (c < watMin)
							return watMin;
						return c;
					}
					return wat;
				}
				return wat;
			}
		}

		/// <summary>
		/// Cadence factor: 0.5 below cadence 20, rising linearly to just under 1.0 at 79 (50 gives
		/// 0.75), and 1.0 from 80 to 110. Above 110 it falls from 0.99 at 111 toward 0.5 (135 gives
		/// 0.75), and from 160 up it is 0.5.
		/// </summary>
		private float GetCadencePowerPerc(int cad)
		{
			if (cad < WALK_GEARS_COUNT)
				return 0.5f;
			if (cad < 80)
			{
				return ((cad - WALK_GEARS_COUNT) / 60f) * 0.5f + 0.5f;
			}
			if (cad > 110 && cad < 160)
			{
				return ((160 - cad) / 50.0f) * 0.5f + 0.5f;
			}
			if (cad > 120)
				return 0.5f;
			return 1.0f;
		}
		public const double R = 1.225; //air density; 1.225 kg·m−3 – at sea level and 15°C
		public const double grav = 9.81; // Standard acceleration due to gravity = 9.81 m/s²
		public const double cr = 0.005; // Coefficient of Rollin Resistance = typically 0.005
		public const double cwA = 0.25; //Coefficient of drag area = product of the drag coefficient and the frontal area (height times width);

		/// <summary>
		/// Speed cap and the largest change in speed allowed in one update, both in m/s like
		/// speed_ms.
		/// </summary>
		const double MAX_SPEED = 17.77777777777778;
		const double MAX_SPEED_STEP = 1.777777777777778;

		protected void SetWatFromSlope()
		{
			// Only Slope mode derives power from slope. A call within one second of the last
			// accepted run is dropped, but a negative elapsed time lets the call through.
			if (ControlMode != ControlModeType.Slope)
				return;

			TimeSpan tm = DateTime.Now.Subtract(lastSet);
			if (tm.TotalSeconds < 1 && tm.TotalSeconds >= 0)
				return;
			lastSet = DateTime.Now;

			switch (DeviceSport)
			{
				case DeviceSportType.unknown:
				case DeviceSportType.cycling:
					IDeviceAutoGear gr = this as IDeviceAutoGear;

					// Wheel speed in m/s, from gear ratio times crank revolutions per second times
					// wheel circumference. A ratio of 2.0 at cadence 90 gives 2.0 × 1.5 × 2.1 =
					// 6.3.
					double speed_ms = GearRatio * (cad / 60.0) * wheelSize;
					double power = TalroDorPowerMath.GetWattFromSpeed(speed_ms, weight, slope);
					if (power < 0)
						power = 0;
					if (speed_ms > MAX_SPEED)
						speed_ms = MAX_SPEED;

					if (gr != null)
					{
						// Shifts down while the power for the current gear exceeds the auto-gear
						// device's maximum, recomputing speed and power after each shift. Reaching
						// gear 0 stops the loop.
						while (GearIndex > 0 && power > gr.MaxGearWattage)
						{
							GearDown();
							speed_ms = GearRatio * (cad / 60.0) * wheelSize;
							power = TalroDorPowerMath.GetWattFromSpeed(speed_ms, weight, slope);
						}

						// Moves watEffect toward power by at most the device's up or down step per
						// update, and sets it to power once power is within that band. For
						// example, watEffect 150 with a step of 20 and power 200 gives 170.
						if (power > watEffect + gr.WATT_EFFECT_UP_SPEED)
							watEffect += gr.WATT_EFFECT_UP_SPEED;
						else if (power < watEffect - gr.WATT_EFFECT_DOWN_SPEED)
							watEffect -= gr.WATT_EFFECT_DOWN_SPEED;
						else
							watEffect = (int)power;

						double n = watEffect * GetCadencePowerPerc(cad);
						System.Console.Out.WriteLine(string.Format("t:{2} w:{0} c:{1}", watEffect, n, power));
						// When the cadence factor changes the power, speed is recomputed from the
						// scaled power so that the simulated speed matches it.
						if (n != watEffect)
						{
							speed_ms = TalroDorPowerMath.GetSpeedFromWat(n, weight, slope);
						}
					}
					else
					{
						watEffect = (int)power;
					}
					if (watEffect < 0)
						watEffect = 0;

					// Speed changes by at most MAX_SPEED_STEP per update, is then capped at
					// MAX_SPEED, and reads 0 below 1 m/s.
					if (Math.Abs(speed_ms - speed) > MAX_SPEED_STEP)
					{
						if (speed_ms > speed)
							speed += (float)MAX_SPEED_STEP;
						else
							speed -= (float)MAX_SPEED_STEP;
					}
					else
						speed = (float)speed_ms;
					if (speed > MAX_SPEED)
						speed = (float)(MAX_SPEED);

					if (speed < 1)//m/s
						speed = 0f;
					// wat gets the physics power for the current gear, clamped to the limits, and
					// not the smoothed watEffect.
					ChangeWattage((int)power);

					break;


				case DeviceSportType.walking:
					speed = (float)GetWalkSpeedFromCadence(cad);
					GetWalkPercPowerFromGear(walkGear);
					// Walking power is weight plus slope times 1000, scaled by the walk gear. For
					// example, 75 kg on slope 0.05 in gear 9 gives (75 + 50) × 1.0 = 125.
					ChangeWattage((int)((weight + slope * 1000) * GetWalkPercPowerFromGear(walkGear)));
					break;
				case DeviceSportType.running:
				// Running and rowing leave speed and power unchanged.
				case DeviceSportType.rowing:
					break;
			}
		}

		/// <summary>
		/// Walking speed in m/s: 2 km/h plus a tenth of the cadence, divided by 3.6, so cadence 30
		/// gives 5 / 3.6 ≈ 1.39. Zero cadence returns 0 instead of the 2 km/h base.
		/// </summary>
		public static double GetWalkSpeedFromCadence(double cad)
		{
			if (cad == 0)
				return 0;
			return (2.0 + (cad / 10.0)) / 3.6f;
		}

		protected double wheelSize = 2.1; //meter

	}
}
