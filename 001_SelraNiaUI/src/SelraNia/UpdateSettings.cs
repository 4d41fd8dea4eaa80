/*
 * Holds one user-scoped flag, Update410, which reads False until a value is stored. All code
 * shares the single instance returned by Default, and changes persist only once Save is called on
 * it.
 */
namespace SelraNia
{
    /// <summary>
    /// Which one-time changes of a program update are applied.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class UpdateSettings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access to its settings from several threads is
        /// serialized.
        /// </summary>
        private static UpdateSettings defaultInstance = ((UpdateSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new UpdateSettings())));

        public static UpdateSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool Update410
        {
            get
            {
                return ((bool)(this["Update410"]));
            }
            set
            {
                this["Update410"] = value;
            }
        }
    }
}
