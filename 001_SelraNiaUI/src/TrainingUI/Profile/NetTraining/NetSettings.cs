/*
 * Holds the voice-chat options of online rides as per-user settings, reached through the single
 * shared Default instance. Each property reads and writes a named entry through the base class
 * indexer; when nothing is stored, the default text on the attribute is converted to the
 * property's type. Changes stay in memory until the base class's Save is called, so only saved
 * values survive a restart.
 */
namespace SelraNia.UI.TrainingUI.Profile.NetTraining
{
    /// <summary>
    /// Voice chat settings of online rides.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class NetSettings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so its indexer can be used from several threads; all
        /// callers share this one object.
        /// </summary>
        private static NetSettings defaultInstance = ((NetSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new NetSettings())));

        public static NetSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// User scope means each user's value is stored separately and can be written at run time.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool AVDEnable
        {
            get
            {
                // The indexer returns object, so the value is unboxed here; the key must match the
                // property name, or the base class finds no such setting.
                return ((bool)(this["AVDEnable"]));
            }
            set
            {
                this["AVDEnable"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"-30")]
        public float AVDLimit
        {
            get
            {
                // Unboxed as float; a stored value of any other type makes this cast throw.
                return ((float)(this["AVDLimit"]));
            }
            set
            {
                // Writing marks the value changed in memory; anyone reading Default sees it at
                // once, but it is kept only after Save.
                this["AVDLimit"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool DefaultCapture
        {
            get
            {
                return ((bool)(this["DefaultCapture"]));
            }
            set
            {
                this["DefaultCapture"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string CaptureDevID
        {
            // Each string entry is read the same way; a string cast also passes a null stored
            // value through unchanged.
            get
            {
                return ((string)(this["CaptureDevID"]));
            }
            set
            {
                this["CaptureDevID"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool DefaultCaptureMode
        {
            get
            {
                return ((bool)(this["DefaultCaptureMode"]));
            }
            set
            {
                this["DefaultCaptureMode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string CaptureMode
        {
            get
            {
                return ((string)(this["CaptureMode"]));
            }
            set
            {
                this["CaptureMode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool DefaultPlayback
        {
            get
            {
                return ((bool)(this["DefaultPlayback"]));
            }
            set
            {
                this["DefaultPlayback"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string PlaybackDevID
        {
            get
            {
                return ((string)(this["PlaybackDevID"]));
            }
            set
            {
                this["PlaybackDevID"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool DefaultPlaybackMode
        {
            get
            {
                return ((bool)(this["DefaultPlaybackMode"]));
            }
            set
            {
                this["DefaultPlaybackMode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string PlaybackMode
        {
            get
            {
                return ((string)(this["PlaybackMode"]));
            }
            set
            {
                this["PlaybackMode"] = value;
            }
        }
    }
}
