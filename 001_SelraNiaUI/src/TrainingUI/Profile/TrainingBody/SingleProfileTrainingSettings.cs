/*
 * Holds the per-user options of a ride on a route, reached through the single shared Default
 * instance. Each property reads and writes a named entry through the base class indexer, falling
 * back to the attribute's default text, converted to the property's type, when nothing is stored.
 * Changes stay in memory until the base class's Save is called.
 */
namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    /// <summary>
    /// Settings of a ride on a route.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class SingleProfileTrainingSettings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so its indexer can be used from several threads; all
        /// callers share this one object.
        /// </summary>
        private static SingleProfileTrainingSettings defaultInstance = ((SingleProfileTrainingSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SingleProfileTrainingSettings())));

        public static SingleProfileTrainingSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"TimeRun")]
        public SecViewMode SecViewMode
        {
            get
            {
                // Unboxed to the enum; a stored value of another type makes this cast throw, and
                // the key must match the property name.
                return ((SecViewMode)(this["SecViewMode"]));
            }
            set
            {
                this["SecViewMode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool OnLineCamera
        {
            get
            {
                return ((bool)(this["OnLineCamera"]));
            }
            set
            {
                this["OnLineCamera"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool OnLineSound
        {
            get
            {
                return ((bool)(this["OnLineSound"]));
            }
            set
            {
                this["OnLineSound"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool StartDevInfoHelp
        {
            get
            {
                return ((bool)(this["StartDevInfoHelp"]));
            }
            set
            {
                this["StartDevInfoHelp"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool LowGraphicEffect
        {
            get
            {
                return ((bool)(this["LowGraphicEffect"]));
            }
            set
            {
                this["LowGraphicEffect"] = value;
            }
        }
    }
}
