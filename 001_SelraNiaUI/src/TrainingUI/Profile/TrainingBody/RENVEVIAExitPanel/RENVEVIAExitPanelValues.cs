/*
 * Builds the figures page of a finished ride from its first record, converting distance and speed
 * to English units when the program is not set to metric. Average power is shown only when power
 * samples exist; speed falls back to zero without speed samples.
 */
using System;
using Data.Record;
using Device;
using Training.Profile;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.RENVEVIAExitPanel
{
    /// <summary>
    /// Figures of the ride: distance, time, average speed and power, energy.
    /// </summary>
    public class RENVEVIAExitPanelValues : RENVEVIAExitPanelStep
    {
        public RENVEVIAExitPanelValues(ProfileTraining trn, GeneralDevice dev)
            : base(trn, dev, Resource.ValuesTitle)
        {
            TrainingRecord rec = trn.Records[0];
            bool metric = Program.Units == Data.ProgramDataUnits.Metric;
            double km = rec.RecordDistance / 1000.0;
            // The average speed sample is multiplied by 3.6 to give km/h, e.g. an average of 10
            // gives 36.0.
            double kmh = rec.Samples[RecordAtributeType.Speed] != null && rec.Samples[RecordAtributeType.Speed].Values.Count > 0
                ? (double)rec.Samples[RecordAtributeType.Speed].Values.Average * 3.6 : 0;
            if (!metric)
            {
                // Distance and speed share the same length conversion, which fits because km/h
                // scales to mph exactly as km scales to mi.
                km = Data.ProgramDataUnit.ConvertLenghtUnit((float)km, Data.ProgramDataUnits.Metric, Data.ProgramDataUnits.English);
                kmh = Data.ProgramDataUnit.ConvertLenghtUnit((float)kmh, Data.ProgramDataUnits.Metric, Data.ProgramDataUnits.English);
            }
            // e.g. a distance of 12500 m gives 12.50 km.
            AddLine(Resource.ValuesDistance, km.ToString("0.00") + (metric ? " km" : " mi"));
            AddLine(Resource.ValuesTime, Data.Utils.GetShortestTime(rec.RecordLengh, 0));
            AddLine(Resource.ValuesSpeed, kmh.ToString("0.0") + (metric ? " km/h" : " mph"));
            if (rec.Samples[RecordAtributeType.Power] != null && rec.Samples[RecordAtributeType.Power].Values.Count > 0)
                AddLine(Resource.ValuesPower, rec.Samples[RecordAtributeType.Power].Values.Average.ToString("0") + " W");
            AddLine(Resource.ValuesEnergy, rec.Energy.ToString() + " kcal");
            AddButton(Resource.ContinueButton, delegate { Continue(); });
        }
    }
}
