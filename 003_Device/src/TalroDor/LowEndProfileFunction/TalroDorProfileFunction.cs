/*
 * Holds one named, numbered trainer power curve and evaluates it: the constructor stores a
 * constant and six polynomial coefficients, and getWatAtSpeed turns a speed into power with them,
 * while ToString returns the name for display.
 */
using System;

namespace Device.TalroDor.LowEndProfileFunction
{
    public class TalroDorProfileFunction
    {
        private double coeA;
        private double coeB;
        private double coeC;
        private double coeD;
        private double coeE;
        private double coeF;
        private double coeA0;
        private string name;
        private int id;
        public double getWatAtSpeed(double dps)
        {

            // Multiplying by 3.6 and dividing by 1.609 is the m/s to km/h to mph conversion, so 10
            // becomes 36 and then about 22.37 before the polynomial is evaluated.
            dps *= 3.6;
            dps /= 1.609d;
            // coeA multiplies the cube, coeB the square, coeC the linear term, coeD the fourth
            // power, coeE the fifth and coeF the sixth, and coeA0 is the constant.
            return coeA0
                + (Math.Pow(dps, 6) * coeF)
                + (Math.Pow(dps, 5) * coeE)
                + (Math.Pow(dps, 3) * coeA)
                + (coeB * Math.Pow(dps, 2))
                + coeC * dps
                + Math.Pow(dps, 4) * coeD;
        }

        public int ID { get { return id; } }
        public TalroDorProfileFunction(int id, double a0, double a, double b, double c, double d, double e, double f, string n)
        {
            coeA0 = a0;
            coeA = a;
            coeB = b;
            coeC = c;
            coeD = d;
            coeE = e;
            coeF = f;
            this.id = id;
            name = n;
        }
        public override string ToString()
        {
            return name;
        }
    }
}
