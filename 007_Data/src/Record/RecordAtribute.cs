/*
 * Tells display code how many decimal places to show for each kind of recorded attribute. Any
 * attribute not listed in the switch gets zero.
 */
namespace Data.Record
{
    public static class RecordAtribute
    {

        public static int GetAtributeDecimalPos(RecordAtributeType tp)
        {
           
                // Coordinates get the most precision at 6 places, Dest gets 3, Speed and
                // Temperature get 1, and count-like values such as HeartRate, Cadence, Power and
                // RPM get 0; most of the rest use 2.
                switch (tp)
                {
                    case RecordAtributeType.AirPresure:
                        return 2;
                    case RecordAtributeType.Altitude:
                        return 2;
                    case RecordAtributeType.BreathFreqence:
                        return 2;
                    case RecordAtributeType.Cadence:
                        return 0;
                    case RecordAtributeType.CalorieComptution:
                        return 2;
                    case RecordAtributeType.CycleFeetingAspect:
                        return 2;
                    case RecordAtributeType.Dest:
                        return 3;
                    case RecordAtributeType.GearIndex:
                        return 2;
                    case RecordAtributeType.HeartRate:
                        return 0;
                    case RecordAtributeType.Inclination:
                        return 2;
                    case RecordAtributeType.Lactate:
                        return 2;
                    case RecordAtributeType.Latidude:
                        return 6;
                    case RecordAtributeType.LeftRightLegAspect:
                        return 2;
                    case RecordAtributeType.Longitude:
                        return 6;
                    case RecordAtributeType.PedalIndex:
                        return 2;
                    case RecordAtributeType.Power:
                        return 0;
                    case RecordAtributeType.RPM:
                        return 0;
                    case RecordAtributeType.Speed:
                        return 1;
                    case RecordAtributeType.Temperature:
                        return 1;
                    case RecordAtributeType.Torq:
                        return 2;
                    case RecordAtributeType.VO2:
                        return 2;
                    case RecordAtributeType.WatKG:
                        return 2;
                }
            


            // This fallback also covers any enum value added later without a matching case.
            return 0;
        }



    }
}
