/*
 * Applies a one-time settings change, guarded by a saved flag.
 */
namespace SelraNia
{
    using SelraNia.UI.TrainingUI.Profile.TrainingBody;

    public static class ProgramUpdateApply
    {
        public static void UpdateCheck()
        {
            if (!UpdateSettings.Default.Update410)
            {
                SingleProfileTrainingSettings.Default.LowGraphicEffect = true;
                SingleProfileTrainingSettings.Default.Save();
                // The flag is saved last, so a failure before it repeats the change on the next
                // run.
                UpdateSettings.Default.Update410 = true;
                UpdateSettings.Default.Save();
            }
        }
    }
}
