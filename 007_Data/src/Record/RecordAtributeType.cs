/*
 * Enumerates the kinds of recorded value a record attribute can hold, each with a fixed explicit
 * integer code from 1 to 27.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using Data;
using Data.NetTraining;
using Data.Track;
using Data.User;
using Data.NetTraining.NetProfileRide;

namespace Data.Record
{
    /// <summary>
    /// Possible TrainingRecordValueType to set
    /// </summary>
    public enum RecordAtributeType
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 of this enum matches no named member.
        /// </summary>
        HeartRate = 1,
        Cadence = 2,
        Speed = 3,
        Power = 4,
        Altitude = 5,
        BreathFreqence = 6,
        Lactate = 7,
        CalorieComptution = 8,
        VO2 = 9,
        LeftRightLegAspect = 10,
        CycleFeetingAspect = 11,
        Dest = 12,
        AirPresure = 13,
        GearIndex = 14,
        RPM = 15,
        Inclination = 16,
        WatKG = 17,
        Latidude = 18,
        Longitude = 19,
        PedalIndex = 20,
        Temperature = 21,
        Torq = 22,
        TargetWat = 23,
        TargetWatKg = 24,
        TargetFTP = 25,
        TargetSlope = 26,
        TargetPowerZone = 27,

    }
}
