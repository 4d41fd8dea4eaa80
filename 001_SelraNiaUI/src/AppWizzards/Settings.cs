/*
 * Keeps user-scoped settings through ApplicationSettingsBase, reached through one shared Default
 * instance. ShowTrackEditor reads and writes its value by name, and it is true until a user value
 * is saved.
 */
namespace SelraNia.UI.AppWizzards
{
    /// <summary>
    /// Which help wizards are still shown.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single instance so that reads and writes from several threads go
        /// through one lock.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool ShowTrackEditor
        {
            get
            {
                return ((bool)(this["ShowTrackEditor"]));
            }
            set
            {
                this["ShowTrackEditor"] = value;
            }
        }
    }
}
