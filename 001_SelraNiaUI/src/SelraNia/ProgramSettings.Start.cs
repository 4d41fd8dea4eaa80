namespace SelraNia
{
    /// <summary>
    /// The settings the start reads to point the program at its servers and its exchange folder:
    /// the web service and API of the sync server (NetSync.Program.WEB_SERVICE_URL and API_URL;
    /// by default the SyncServer stand-in on this machine) and the PowerAgent exchange folder of
    /// PASync (empty: no exchange is started).
    /// </summary>
    public sealed partial class ProgramSettings
    {
        public ProgramSettings()
        {
            KeepDefaults(this);
        }

        /// <summary>
        /// Under Mono the settings file provider writes every user setting at a save, and one that
        /// was never set as an empty value, which the next start reads in place of the default
        /// (LangCode the invariant culture, no trainer address, no service URL). Before each save
        /// every setting is given its own value, so it is written as it is.
        /// </summary>
        internal static void KeepDefaults(params global::System.Configuration.ApplicationSettingsBase[] all)
        {
            foreach (global::System.Configuration.ApplicationSettingsBase settings in all)
            {
                settings.SettingsSaving += delegate
                {
                    foreach (global::System.Configuration.SettingsPropertyValue value in settings.PropertyValues)
                        if (!value.Property.IsReadOnly)
                            settings[value.Name] = value.PropertyValue;
                };
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"http://127.0.0.1:8780/scgservice.asmx")]
        public string SyncServiceURL
        {
            get
            {
                return ((string)(this["SyncServiceURL"]));
            }
            set
            {
                this["SyncServiceURL"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"http://127.0.0.1:8780/api")]
        public string SyncApiURL
        {
            get
            {
                return ((string)(this["SyncApiURL"]));
            }
            set
            {
                this["SyncApiURL"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string PASyncDir
        {
            get
            {
                return ((string)(this["PASyncDir"]));
            }
            set
            {
                this["PASyncDir"] = value;
            }
        }
    }
}
