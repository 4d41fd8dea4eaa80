using System.Configuration;

namespace NetSync
{
    /// <summary>
    /// Settings of NetSync. The addresses of the web service and of the REST API are application
    /// settings: the program's config file (section applicationSettings/NetSync.NetSyncSettings)
    /// may name others; by default they point at the sync server on this machine
    /// (stubs/SyncServer, port 8780).
    /// </summary>
    internal sealed partial class NetSyncSettings : ApplicationSettingsBase
    {
        private static NetSyncSettings defaultInstance = ((NetSyncSettings)(ApplicationSettingsBase.Synchronized(new NetSyncSettings())));

        public static NetSyncSettings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Routes ("route_GID") whose video is being fetched by ranged requests.
        /// </summary>
        [UserScopedSetting()]
        public global::System.Collections.Specialized.StringCollection VideoRoutesToDownload
        {
            get { return ((global::System.Collections.Specialized.StringCollection)(this["VideoRoutesToDownload"])); }
            set { this["VideoRoutesToDownload"] = value; }
        }

        [ApplicationScopedSetting()]
        [DefaultSettingValue("http://127.0.0.1:8780/scgservice.asmx")]
        public string WebServiceUrl
        {
            get { return ((string)(this["WebServiceUrl"])); }
        }

        [ApplicationScopedSetting()]
        [DefaultSettingValue("http://127.0.0.1:8780/api")]
        public string ApiUrl
        {
            get { return ((string)(this["ApiUrl"])); }
        }

        [ApplicationScopedSetting()]
        [DefaultSettingValue("http://127.0.0.1:8780/trackslist.txt")]
        public string TracksFileUrl
        {
            get { return ((string)(this["TracksFileUrl"])); }
        }
    }
}
