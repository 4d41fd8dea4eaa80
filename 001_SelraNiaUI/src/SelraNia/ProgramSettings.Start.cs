namespace SelraNia
{
    /// <summary>
    /// The settings the start reads to point the program at its servers and its exchange folder:
    /// the web service and API of the sync server (NetSync.Program.WEB_SERVICE_URL and API_URL;
    /// by default the SyncServer stand-in on this machine) and the PowerAgent exchange folder of
    /// PASync (empty: PASync under the data folder).
    /// </summary>
    public sealed partial class ProgramSettings
    {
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
