/*
 * Converts weights, distances and heights between Metric and English units using rounded factors.
 * Each method returns the value unchanged when both units match, or when the pair is not Metric
 * and English. Metric to English divides by the factor, and English to Metric multiplies by it.
 */
using Data;
using System.Xml.Serialization;

namespace Data
{
    public static class ProgramDataUnit
    {
        const float POUND_TO_KG = 0.454f;
        const float MILE_TO_KILOMETER = 1.609f; // 1.609344
        const float FEET_TO_METER = 0.305f; //  0.3048

        public static float ConvertWeightUnit(float val, ProgramDataUnits unitFrom, ProgramDataUnits unitTo)
        {
            if (unitFrom == unitTo) return val;

            // Kilograms to pounds, for example 1 / 0.454 ≈ 2.203.
            if (unitFrom == ProgramDataUnits.Metric && unitTo == ProgramDataUnits.English) return val / POUND_TO_KG;
            else if (unitFrom == ProgramDataUnits.English && unitTo == ProgramDataUnits.Metric) return val * POUND_TO_KG;
            return val;
        }

        public static float ConvertLenghtUnit(float val, ProgramDataUnits unitFrom, ProgramDataUnits unitTo)
        {
            if (unitFrom == unitTo) return val;

            // Kilometres to miles, for example 10 / 1.609 ≈ 6.215.
            if (unitFrom == ProgramDataUnits.Metric && unitTo == ProgramDataUnits.English) return val / MILE_TO_KILOMETER;
            else if (unitFrom == ProgramDataUnits.English && unitTo == ProgramDataUnits.Metric) return val * MILE_TO_KILOMETER;
            return val;
        }

        public static float ConvertHeightUnit(float val, ProgramDataUnits unitFrom, ProgramDataUnits unitTo)
        {
            if (unitFrom == unitTo) return val;

            // Metres to feet, for example 100 / 0.305 ≈ 327.9; Utils.FormatDistance and
            // FormatHeight rely on this.
            if (unitFrom == ProgramDataUnits.Metric && unitTo == ProgramDataUnits.English) return val / FEET_TO_METER;
            else if (unitFrom == ProgramDataUnits.English && unitTo == ProgramDataUnits.Metric) return val * FEET_TO_METER;
            return val;
        }


    }
}
