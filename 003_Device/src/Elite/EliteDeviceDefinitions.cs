using System;

namespace Device.Elite
{
    /// <summary>
    /// Brake tables of the serial Elite trainers. Each model has the power its brake takes at the
    /// reference speed for resistance 0, 32, 64 ... 224 and 255; between the steps the power is
    /// interpolated, and at other speeds it scales with the square of the speed (an eddy-current
    /// brake). Speeds are in m/s, power in watts.
    /// </summary>
    public static class EliteDeviceDefinitions
    {
        const double REFERENCE_SPEED = 30.0 / 3.6;
        static readonly int[] STEPS = { 0, 32, 64, 96, 128, 160, 192, 224, 255 };

        static readonly double[] AXIOM4 = { 20, 60, 110, 170, 235, 305, 380, 460, 540 };
        static readonly double[] AXIOM4_5 = { 20, 65, 120, 185, 255, 330, 410, 495, 580 };
        static readonly double[] AXIOM6 = { 20, 70, 130, 200, 280, 365, 455, 550, 650 };
        static readonly double[] REALPOWER = { 25, 80, 150, 230, 320, 420, 525, 640, 760 };
        static readonly double[] REALTOUR = { 25, 85, 160, 245, 340, 445, 560, 680, 800 };
        static readonly double[] TRAX = { 20, 60, 115, 175, 245, 320, 400, 485, 575 };

        static double[] GetTable(Device_Type type)
        {
            switch (type)
            {
                case Device_Type.RealAxiom4_5: return AXIOM4_5;
                case Device_Type.RealAxiom6: return AXIOM6;
                case Device_Type.RealPower: return REALPOWER;
                case Device_Type.RealTour: return REALTOUR;
                case Device_Type.Trax: return TRAX;
                default: return AXIOM4;
            }
        }

        static double SpeedFactor(double speed)
        {
            double f = speed / REFERENCE_SPEED;
            return f * f;
        }

        /// <summary>
        /// Power the brake takes at this resistance and speed.
        /// </summary>
        public static int GetWatFromResistanceAndSpeed(byte resistance, float speed, Device_Type type)
        {
            double[] table = GetTable(type);
            int i = 0;
            while (i < STEPS.Length - 2 && resistance > STEPS[i + 1])
                i++;
            double part = (resistance - STEPS[i]) / (double)(STEPS[i + 1] - STEPS[i]);
            double wat = table[i] + (table[i + 1] - table[i]) * part;
            return (int)Math.Round(wat * SpeedFactor(Math.Max(0, speed)));
        }

        /// <summary>
        /// Resistance that makes the brake take the power at this speed. When the power lies outside
        /// what the brake can take at this speed, the nearest end (0 or 255) is returned and outOfRange
        /// is set, so the caller takes the power from the resistance instead.
        /// </summary>
        public static byte GetResistanceForSpeedAndWat(double wat, float speed, Device_Type type, out bool outOfRange)
        {
            outOfRange = false;
            double factor = SpeedFactor(Math.Max(0, speed));
            double[] table = GetTable(type);
            if (factor <= 0)
            {
                outOfRange = true;
                return 0;
            }
            double target = wat / factor;
            if (target <= table[0])
            {
                outOfRange = target < table[0];
                return 0;
            }
            if (target >= table[table.Length - 1])
            {
                outOfRange = target > table[table.Length - 1];
                return 255;
            }
            int i = 0;
            while (target > table[i + 1])
                i++;
            double part = (target - table[i]) / (table[i + 1] - table[i]);
            return (byte)Math.Round(STEPS[i] + (STEPS[i + 1] - STEPS[i]) * part);
        }

        /// <summary>
        /// Circumference of the roller in metres, the distance of one speed-sensor turn.
        /// </summary>
        public static double GetDeviceCircumference(Device_Type type)
        {
            switch (type)
            {
                case Device_Type.RealPower:
                case Device_Type.RealTour:
                    return 0.1257;
                default:
                    return 0.101;
            }
        }
    }
}
