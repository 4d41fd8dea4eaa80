/*
 * Models cycling power from speed, rider weight and slope as the sum of a gravity term, a rolling
 * term that grows with speed and a cubic drag term. GetSpeedFromWat inverts the same model by
 * stepping the speed up until the model reaches the target power.
 */
using System;

namespace Device.TalroDor
{
    public static class TalroDorPowerMath
    {
        private const double DRAG_FACTOR = 0.21;
        private const double G = 9.81;
        private const double Coef_RR = 0.007;
        private const double RR_double_speed = 100.0;//uycl prepocitatvane na km/h double 100km/h
        public static double GetWattFromSpeed(double spd, double weight, double slope)
        {
            // At speed 0 on a descent the gravity term would vanish, so a small speed makes the
            // result negative. Example at speed 10, weight 80 and slope 0: rolling is
            // 0.007*1.1*80*10*9.81, about 60.4, drag is 0.21*1000 = 210, and the total is about
            // 270.4.
            if (spd == 0 && slope < 0)//pokud je klesani nastav minimalni zaporny odpor
            {
                spd = 0.01;
            }
            double p1 = weight * G * (slope) * (spd);// Ag*SIN(B12) AG=WEIGHT,G=GRAVITAAL,B12=SLOPE
            double p2 = (Coef_RR * (1 + (spd / RR_double_speed)) * weight * spd * G);// RRL*(1+D12/100)*77*C12*9,81 C12=SPEEDKM/H, 77=WEIGHT, 9.81=GRAVITY, RRL=0,7//snižuje odpor v 
            double p3 = DRAG_FACTOR * System.Math.Pow(spd, 3);// DF*D12^3 D12=SPEED, DF=0,2 AIR RESIST
            return p1 + p2 + p3;
        }

        public static double GetSpeedIncreaseFromWatChange(double weight, double prevSpeed, double watInc)
        {
            // Computes sqrt(|2*watInc/weight − prevSpeed²|). Weight 80, prevSpeed 0 and watInc 40
            // give 1, while prevSpeed 2 and watInc 0 give 2, so the change is 0. The sign of
            // watInc picks which way the difference is taken.
            double spdInc = System.Math.Abs(2 * (watInc - 0.5 * weight * System.Math.Pow(prevSpeed, 2)) / weight);//2*(I12-(0,5*D12*F12^2))/D12
            double spd = System.Math.Sqrt(spdInc);
            if (watInc >= 0)
            {
                return (spd - prevSpeed);
            }
            else
            {
                return (prevSpeed - spd);
            }
        }

        public static double GetSpeedFromWat(double p, double weight, double slope)
        {
            double sp = 0;
            double ws = 0;
            // On a descent the search starts from the model power at 0.1 rather than 0, so a
            // target at or below that power returns 0.1.
            if (slope < 0)
            {
                sp = 0.1;
                double p1 = weight * G * (slope) * (sp);
                double p2 = (Coef_RR * (1 + (sp / RR_double_speed)) * weight * sp * G);
                double p3 = DRAG_FACTOR * System.Math.Pow(sp, 3);
                ws = p1 + p2 + p3;
            }
            // Steps by 0.1 until the model meets the target, so the result is the first step at or
            // above it. A target of 270 W at weight 80 on the flat gives about 10, because 9.9
            // yields only about 263.5. A target of 0 or less on a non-negative slope returns 0.
            while (ws < p)
            {
                sp += 0.1;
                double p1 = weight * G * (slope) * (sp);// Ag*SIN(B12) AG=WEIGHT,G=GRAVITAAL,B12=SLOPE
                double p2 = (Coef_RR * (1 + (sp / RR_double_speed)) * weight * sp * G);// RRL*(1+D12/100)*77*C12*9,81 C12=SPEEDKM/H, 77=WEIGHT, 9.81=GRAVITY, RRL=0,7//snižuje odpor v 
                double p3 = DRAG_FACTOR * System.Math.Pow(sp, 3);// DF*D12^3 D12=SPEED, DF=0,2 AIR RESIST
                ws = p1 + p2 + p3;
            }
            return sp;
        }
    }
}
