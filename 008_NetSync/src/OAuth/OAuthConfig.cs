/*
 * Keeps the REST API's OAuth token key and secret as user-scoped settings, shared through one
 * synchronized Default instance. Each key string matches its property name, as the settings
 * indexer requires.
 */
using System.Configuration;

namespace NetSync.OAuth
{
    /// <summary>
    /// The OAuth access token of the REST API, kept between runs.
    /// </summary>
    internal sealed partial class OAuthConfig : ApplicationSettingsBase
    {
        private static OAuthConfig defaultInstance = ((OAuthConfig)(ApplicationSettingsBase.Synchronized(new OAuthConfig())));

        public static OAuthConfig Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string TokenKey
        {
            get { return ((string)(this["TokenKey"])); }
            set { this["TokenKey"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string TokenSecret
        {
            get { return ((string)(this["TokenSecret"])); }
            set { this["TokenSecret"] = value; }
        }
    }
}
