/*
 * Keeps two per-user switches for the training progress view in one shared settings object reached
 * through Default. Each property reads and writes the base class store under its own name. It
 * falls back to the text in its DefaultSettingValue attribute when nothing has been saved for the
 * user.
 */
namespace SelraNia.UI.TrainingUI.Section.TrainingProgress.Settings
{
    /// <summary>
    /// Settings of an interval workout ride.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class SectionTrainingSettings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Created once per process and wrapped by Synchronized, so access from several threads is
        /// synchronized.
        /// </summary>
        private static SectionTrainingSettings defaultInstance = ((SectionTrainingSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SectionTrainingSettings())));

        public static SectionTrainingSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool MainViewVideo
        {
            get
            {
                // The key string must match the property name, because the settings store finds
                // values by that name; the cast holds because the store converts the default text
                // to bool.
                return ((bool)(this["MainViewVideo"]));
            }
            set
            {
                this["MainViewVideo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool HRZoneLines
        {
            get
            {
                return ((bool)(this["HRZoneLines"]));
            }
            set
            {
                this["HRZoneLines"] = value;
            }
        }
    }
}
