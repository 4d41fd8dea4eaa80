/*
 * Per-user settings for the plug-in set-up, reached through the single Default instance. Each
 * property reads and writes the base class store under its own name. Changes persist only after
 * Save is called on that instance.
 */
namespace SelraNia.GESetup
{
    /// <summary>
    /// Settings of the Google Earth plug-in set-up.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Created once for the type; the Synchronized wrapper locks each access so several threads
        /// can share this one instance.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Defaults to False until a value is stored for this user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool GE_ManualSetUp
        {
            get
            {
                return ((bool)(this["GE_ManualSetUp"]));
            }
            set
            {
                this["GE_ManualSetUp"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool GE_InstallAbort
        {
            get
            {
                return ((bool)(this["GE_InstallAbort"]));
            }
            set
            {
                this["GE_InstallAbort"] = value;
            }
        }

        /// <summary>
        /// Kept as text; this class neither parses nor compares it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"5.0.0.0")]
        public string GE_MinimumVersion
        {
            get
            {
                return ((string)(this["GE_MinimumVersion"]));
            }
            set
            {
                this["GE_MinimumVersion"] = value;
            }
        }

        /// <summary>
        /// The name must keep this spelling, because values are stored under the property name and
        /// a rename would leave earlier saved values behind.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string GE_InterOP_version
        {
            get
            {
                return ((string)(this["GE_InterOP_version"]));
            }
            set
            {
                this["GE_InterOP_version"] = value;
            }
        }
    }
}
