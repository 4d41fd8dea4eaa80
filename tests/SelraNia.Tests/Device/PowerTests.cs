/*
 * Checks TalroDorPowerMath's conversions between speed and power, and how SlopeTranformDevice
 * turns control mode, limits, cadence and slope into the watts it sends. PowerOnlyTrainer exposes
 * the protected wat and cad fields and fixes sport, gear ratio and connection status. Each test
 * sets a mode, limits and cadence, then reads the resulting watts. The watts are read straight
 * after a setter, so setting Slope or a limit recomputes them at once, and the order of the
 * setters decides which inputs are already in place.
 */
using System;
using Device;
using Device.TalroDor;
using Xunit;

namespace SelraNia.Tests.Device
{
    /// <summary>
    /// TalroDorPowerMath and the slope-to-power transform of SlopeTranformDevice.
    /// </summary>
    public class PowerTests
    {
        /// <summary>A power-only trainer as the families that derive from SlopeTranformDevice see it.</summary>
        class PowerOnlyTrainer : SlopeTranformDevice
        {
            public DeviceSportType Sport = DeviceSportType.cycling;
            /// <summary>
            /// Gear ratio used by the slope math. Combined with cadence and wheel size, it gives
            /// the speed.
            /// </summary>
            public float Ratio = 3.0f;
            public int SentWatts { get { return wat; } }
            public int Cad { set { cad = value; } }
            public override DeviceSportType DeviceSport { get { return Sport; } }
            public override float GearRatio { get { return Ratio; } }
            /// <summary>
            /// Every mode is accepted, so ControlMode can be set to Slope or Wat freely.
            /// </summary>
            public override bool SupportControlMode(ControlModeType mode) { return true; }
            public override TalroDorDevice.CONNECTION_STATUS DeviceStatus { get { return TalroDorDevice.CONNECTION_STATUS.Connected; } }
        }

        [Fact]
        public void Speed_from_power_inverts_power_from_speed()
        {
            foreach (double slope in new[] { 0.0, 0.06 })
            {
                double watts = TalroDorPowerMath.GetWattFromSpeed(9.0, 80, slope);
                double speed = TalroDorPowerMath.GetSpeedFromWat(watts, 80, slope);
                // The round trip may land up to 0.1 m/s above 9.0, never below.
                Assert.InRange(speed, 9.0 - 1e-9, 9.1 + 1e-9);
            }
            // Uphill the same power gives less speed.
            Assert.True(TalroDorPowerMath.GetSpeedFromWat(200, 80, 0.05) < TalroDorPowerMath.GetSpeedFromWat(200, 80, 0));
            // Standing on a descent the power is negative.
            Assert.True(TalroDorPowerMath.GetWattFromSpeed(0, 80, -0.05) < 0);
        }

        [Fact]
        public void Cycling_slope_sets_the_power_for_the_gear_speed_within_the_limits()
        {
            var t = new PowerOnlyTrainer();
            // Limits of 0 and 400 leave room for the flat-road power to pass through unclipped.
            t.WatLowLimit = 0;
            t.WatHighLimit = 400;
            t.ControlMode = ControlModeType.Slope;
            t.Cad = 90;
            t.Slope = 0.01f;
            // Gear ratio 3 at 90 rpm on a 2.1 m wheel is 9.45 m/s; the rider weighs 75 kg.
            int expected = (int)TalroDorPowerMath.GetWattFromSpeed(3.0 * 1.5 * 2.1, 75, 0.01f);
            Assert.Equal(expected, t.SentWatts);
            Assert.True(expected < 400);

            var steep = new PowerOnlyTrainer();
            steep.WatHighLimit = 400;
            steep.ControlMode = ControlModeType.Slope;
            steep.Cad = 90;
            steep.Slope = 0.25f;
            // A 25 % slope at about 9.45 m/s needs more than 400 W, so the high limit is sent. The
            // slope itself keeps its value. The low limit is left at its default here.
            Assert.Equal(400, steep.SentWatts);
            Assert.Equal(0.25f, steep.Slope);
        }

        [Fact]
        public void Walking_power_follows_weight_slope_and_gear()
        {
            var t = new PowerOnlyTrainer { Sport = DeviceSportType.walking };
            t.WatLowLimit = 0;
            t.WatHighLimit = 1000;
            t.ControlMode = ControlModeType.Slope;
            t.Cad = 30;
            t.Slope = 0.02f;
            // At 30 rpm, 2 % and gear ratio 3, the walking formula gives 95 W. That value is both
            // sent and reported as RealWat, and the speed is 5 km/h given in m/s.
            Assert.Equal(95, t.SentWatts);
            Assert.Equal(95, t.RealWat);
            Assert.Equal(5.0 / 3.6, t.Speed, 3);
            // Gear 20 adds no power percentage.
            Assert.Equal(0.0, SlopeTranformDevice.GetWalkPercPowerFromGear(20));
        }

        [Fact]
        public void Power_mode_targets_the_middle_of_the_limits()
        {
            var t = new PowerOnlyTrainer();
            t.ControlMode = ControlModeType.Wat;
            t.WatLowLimit = 100;
            t.WatHighLimit = 300;
            // The middle of 100 and 300 is 200.
            Assert.Equal(200, t.SentWatts);
            // A low limit above the high one swaps them.
            t.WatLowLimit = 500;
            Assert.Equal(300, t.WatLowLimit);
            Assert.Equal(500, t.WatHighLimit);
            // After the swap, the limits are 300 and 500, whose middle is 400.
            Assert.Equal(400, t.SentWatts);
        }

        [Fact]
        public void Power_mode_with_only_the_low_limit_set_targets_that_limit()
        {
            // The high limit is still unset (int.MaxValue), so there is no middle to take.
            var t = new PowerOnlyTrainer();
            t.ControlMode = ControlModeType.Wat;
            t.WatLowLimit = 150;
            Assert.Equal(150, t.SentWatts);
        }
    }
}
