// Stand-in for the rider on a TCP trainer (part of the TrainerPeer stand-in): power, cadence, speed and
// heart rate that follow the load the program sets, an ergometer target in watts or a slope.
using System;

namespace TrainerPeer
{
    public class Rider
    {
        const double MASS = 80, G = 9.81, CR = 0.005, RHO = 1.225, CWA = 0.25;

        readonly object sync = new object();
        double targetWatts = 100;
        double slopePercent;
        bool slopeMode;
        bool paused;
        double distance;
        DateTime last = DateTime.Now;

        public Rider()
        {
            Update();
        }

        public double Power { get; private set; }
        public double Cadence { get; private set; }
        public double Speed { get; private set; }
        public double HeartRate { get; private set; }
        public int Gear { get; set; } = 1;

        /// <summary>Ergometer mode: the brake holds this power; a heavier load lowers the cadence.</summary>
        public void SetWatts(double watts)
        {
            lock (sync) { targetWatts = Math.Max(0, watts); slopeMode = false; Update(); }
        }

        /// <summary>Slope mode: the rider pushes harder uphill and the speed follows the slope.</summary>
        public void SetSlope(double percent)
        {
            lock (sync) { slopePercent = percent; slopeMode = true; Update(); }
        }

        public void SetPaused(bool value)
        {
            lock (sync) { paused = value; Update(); }
        }

        public double TargetWatts { get { lock (sync) return targetWatts; } }
        public double SlopePercent { get { lock (sync) return slopePercent; } }
        public bool SlopeMode { get { lock (sync) return slopeMode; } }

        /// <summary>Distance in km, advanced at the current speed.</summary>
        public double Distance
        {
            get { lock (sync) { Update(); return distance; } }
        }

        void Update()
        {
            DateTime now = DateTime.Now;
            distance += Speed * Math.Max(0, (now - last).TotalSeconds) / 1000.0;
            last = now;
            if (paused)
            {
                Power = Cadence = Speed = 0;
                HeartRate = 70;
                return;
            }
            if (slopeMode)
            {
                Power = Clamp(150 + 25 * slopePercent, 60, 450);
                Cadence = Clamp(95 - 2 * slopePercent, 60, 100);
            }
            else
            {
                Power = targetWatts;
                Cadence = Clamp(100 - targetWatts / 10, 55, 100);
            }
            Speed = SpeedFromPower(Power, slopeMode ? slopePercent / 100 : 0);
            HeartRate = Math.Round(70 + Power / 3);
        }

        static double Clamp(double v, double min, double max)
        {
            return Math.Max(min, Math.Min(max, v));
        }

        /// <summary>Speed in m/s at which rolling, climbing and air resistance take this power.</summary>
        public static double SpeedFromPower(double watts, double slope)
        {
            double lo = 0, hi = 30;
            for (int i = 0; i < 60; i++)
            {
                double v = (lo + hi) / 2;
                double p = (MASS * G * (CR + slope) + 0.5 * RHO * CWA * v * v) * v;
                if (p > watts) hi = v; else lo = v;
            }
            return lo;
        }
    }
}
