/*
 * Holds the program's per-user settings: start-up state, device search switches and their
 * parameters, licence fields, route editing options, language and units. Every property reads or
 * writes the ApplicationSettingsBase store under a key equal to its own name and casts the stored
 * object to its declared type. When nothing is stored for the user, the DefaultSettingValue text
 * is converted to that type. All code shares one Synchronized instance through Default, and
 * changes reach disk only after Save is called on it.
 */
namespace SelraNia
{
    /// <summary>
    /// The program's user settings (start-up, devices, licence, route editor, units and language).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class ProgramSettings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Built once when the type is first used; the Synchronized wrapper locks each access so
        /// that several threads can read the same instance.
        /// </summary>
        private static ProgramSettings defaultInstance = ((ProgramSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ProgramSettings())));

        /// <summary>
        /// Always returns the one wrapped instance created above.
        /// </summary>
        public static ProgramSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Defaults to True for a user with no stored value; nothing here changes it, so callers
        /// must set it and Save it themselves.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool CorrectLastExit
        {
            get
            {
                return ((bool)(this["CorrectLastExit"]));
            }
            set
            {
                this["CorrectLastExit"] = value;
            }
        }

        /// <summary>
        /// Defaults to False; like every property here, setting it changes only memory until Save
        /// runs.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool LastSyncStart
        {
            get
            {
                return ((bool)(this["LastSyncStart"]));
            }
            set
            {
                this["LastSyncStart"] = value;
            }
        }

        /// <summary>
        /// The three DevRENVEVIA flags default to True and are independent keys, so each can be
        /// switched off alone.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool DevRENVEVIAJouleEnabled
        {
            get
            {
                return ((bool)(this["DevRENVEVIAJouleEnabled"]));
            }
            set
            {
                this["DevRENVEVIAJouleEnabled"] = value;
            }
        }

        /// <summary>
        /// Independent of DevRENVEVIAJouleEnabled; it also defaults to True.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool DevRENVEVIACadenceEnabled
        {
            get
            {
                return ((bool)(this["DevRENVEVIACadenceEnabled"]));
            }
            set
            {
                this["DevRENVEVIACadenceEnabled"] = value;
            }
        }

        /// <summary>
        /// The third flag of the DevRENVEVIA group, with default True.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool DevRENVEVIAHeartRateEnabled
        {
            get
            {
                return ((bool)(this["DevRENVEVIAHeartRateEnabled"]));
            }
            set
            {
                this["DevRENVEVIAHeartRateEnabled"] = value;
            }
        }

        /// <summary>
        /// The switches DevFindTalroDor, DevFindANT and DevFindElnerio all default to True, and
        /// each is read on its own.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool DevFindTalroDor
        {
            get
            {
                return ((bool)(this["DevFindTalroDor"]));
            }
            set
            {
                this["DevFindTalroDor"] = value;
            }
        }

        /// <summary>
        /// Default True, stored under the key DevFindANT.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool DevFindANT
        {
            get
            {
                return ((bool)(this["DevFindANT"]));
            }
            set
            {
                this["DevFindANT"] = value;
            }
        }

        /// <summary>
        /// Default True; the key text keeps the property's spelling exactly.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool DevFindElnerio
        {
            get
            {
                return ((bool)(this["DevFindElnerio"]));
            }
            set
            {
                this["DevFindElnerio"] = value;
            }
        }

        /// <summary>
        /// Defaults to False; DevLowEndCircumference and DevLowEndTrainer below keep their numbers
        /// whatever this flag holds.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool DevLowEnd
        {
            get
            {
                return ((bool)(this["DevLowEnd"]));
            }
            set
            {
                this["DevLowEnd"] = value;
            }
        }

        /// <summary>
        /// Defaults to True, while DaltaniaFindingCOM defaults to False and DaltaniaFindingIP to
        /// True; the three are stored separately.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool DaltaniaFinding
        {
            get
            {
                return ((bool)(this["DaltaniaFinding"]));
            }
            set
            {
                this["DaltaniaFinding"] = value;
            }
        }

        /// <summary>
        /// Defaults to False, unlike the IP flag below.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool DaltaniaFindingCOM
        {
            get
            {
                return ((bool)(this["DaltaniaFindingCOM"]));
            }
            set
            {
                this["DaltaniaFindingCOM"] = value;
            }
        }

        /// <summary>
        /// Defaults to True and is stored apart from DaltaniaIPList.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool DaltaniaFindingIP
        {
            get
            {
                return ((bool)(this["DaltaniaFindingIP"]));
            }
            set
            {
                this["DaltaniaFindingIP"] = value;
            }
        }

        /// <summary>
        /// Defaults to False; DaltaniaBlueToothPort is an int that defaults to 0 and stays stored
        /// even while this flag is off.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool DaltaniaBlueToothEnable
        {
            get
            {
                return ((bool)(this["DaltaniaBlueToothEnable"]));
            }
            set
            {
                this["DaltaniaBlueToothEnable"] = value;
            }
        }

        /// <summary>
        /// Defaults to True; the Cyclus2Def values and Cyclus2IPList are separate keys that this
        /// flag does not clear.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool Cyclus2Finding
        {
            get
            {
                return ((bool)(this["Cyclus2Finding"]));
            }
            set
            {
                this["Cyclus2Finding"] = value;
            }
        }

        /// <summary>
        /// Default False; the key keeps the spelling AirStreemEnabled, and renaming the property
        /// would leave stored values under the old key.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool AirStreemEnabled
        {
            get
            {
                return ((bool)(this["AirStreemEnabled"]));
            }
            set
            {
                this["AirStreemEnabled"] = value;
            }
        }

        /// <summary>
        /// Defaults to False for a user with no stored value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool EliteEnabled
        {
            get
            {
                return ((bool)(this["EliteEnabled"]));
            }
            set
            {
                this["EliteEnabled"] = value;
            }
        }

        /// <summary>
        /// Defaults to False; ErgoLineFindTimeout, with default 10, is kept as its own int.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool ErgoLineFindEnabled
        {
            get
            {
                return ((bool)(this["ErgoLineFindEnabled"]));
            }
            set
            {
                this["ErgoLineFindEnabled"] = value;
            }
        }

        /// <summary>
        /// Defaults to False; UserRouteDir holds the path text separately, and this flag does not
        /// check it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool UserRouteDirEnabled
        {
            get
            {
                return ((bool)(this["UserRouteDirEnabled"]));
            }
            set
            {
                this["UserRouteDirEnabled"] = value;
            }
        }

        /// <summary>
        /// Defaults to False; ScreenSaverResetTime, with default 0, is a separate int key.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool ScreenSaverResetNeed
        {
            get
            {
                return ((bool)(this["ScreenSaverResetNeed"]));
            }
            set
            {
                this["ScreenSaverResetNeed"] = value;
            }
        }

        /// <summary>
        /// Defaults to False; it is a plain stored flag with no check against the licence fields
        /// below.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool SubscriptionActive
        {
            get
            {
                return ((bool)(this["SubscriptionActive"]));
            }
            set
            {
                this["SubscriptionActive"] = value;
            }
        }

        /// <summary>
        /// Defaults to False for new users; the bool cast unboxes whatever the store holds under
        /// this key.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool SkipVirtualPartner
        {
            get
            {
                return ((bool)(this["SkipVirtualPartner"]));
            }
            set
            {
                this["SkipVirtualPartner"] = value;
            }
        }

        /// <summary>
        /// Defaults to False; it is the only smoothing flag, beside the ints SmoothAlgoritm and
        /// SmoothAlgorithm_var_value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool Smooth_deletepoints
        {
            get
            {
                return ((bool)(this["Smooth_deletepoints"]));
            }
            set
            {
                this["Smooth_deletepoints"] = value;
            }
        }

        /// <summary>
        /// Starts at 0; the setter stores the value it is given and does no increment here, so a
        /// counter must be read, raised and written back by the caller.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0")]
        public int ShellCount
        {
            get
            {
                return ((int)(this["ShellCount"]));
            }
            set
            {
                this["ShellCount"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0 for a user with no stored value, and the getter cannot tell that default
        /// from a stored 0.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0")]
        public int LastVersion
        {
            get
            {
                return ((int)(this["LastVersion"]));
            }
            set
            {
                this["LastVersion"] = value;
            }
        }

        /// <summary>
        /// Defaults to 2100; the setter takes any int with no range check.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"2100")]
        public int DevLowEndCircumference
        {
            get
            {
                return ((int)(this["DevLowEndCircumference"]));
            }
            set
            {
                this["DevLowEndCircumference"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0; like every int here, out-of-range values are not rejected.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0")]
        public int DevLowEndTrainer
        {
            get
            {
                return ((int)(this["DevLowEndTrainer"]));
            }
            set
            {
                this["DevLowEndTrainer"] = value;
            }
        }

        /// <summary>
        /// Defaults to 53; Cyclus2DefRear and Cyclus2DefCrack are its sibling defaults, each stored
        /// under its own key.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"53")]
        public int Cyclus2DefFront
        {
            get
            {
                return ((int)(this["Cyclus2DefFront"]));
            }
            set
            {
                this["Cyclus2DefFront"] = value;
            }
        }

        /// <summary>
        /// Defaults to 12 for a user with no stored value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"12")]
        public int Cyclus2DefRear
        {
            get
            {
                return ((int)(this["Cyclus2DefRear"]));
            }
            set
            {
                this["Cyclus2DefRear"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0 and stays stored even while DaltaniaBlueToothEnable is False.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0")]
        public int DaltaniaBlueToothPort
        {
            get
            {
                return ((int)(this["DaltaniaBlueToothPort"]));
            }
            set
            {
                this["DaltaniaBlueToothPort"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0; nothing here ties it to ScreenSaverResetNeed, so each must be set on its
        /// own.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0")]
        public int ScreenSaverResetTime
        {
            get
            {
                return ((int)(this["ScreenSaverResetTime"]));
            }
            set
            {
                this["ScreenSaverResetTime"] = value;
            }
        }

        /// <summary>
        /// Defaults to 10; the unit is whatever the code that reads it assumes.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"10")]
        public int ErgoLineFindTimeout
        {
            get
            {
                return ((int)(this["ErgoLineFindTimeout"]));
            }
            set
            {
                this["ErgoLineFindTimeout"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0; the key keeps the spelling JouleChoise.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0")]
        public int JouleChoise
        {
            get
            {
                return ((int)(this["JouleChoise"]));
            }
            set
            {
                this["JouleChoise"] = value;
            }
        }

        /// <summary>
        /// An int that defaults to 0; its meaning comes only from the code that reads it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0")]
        public int DefaultPass
        {
            get
            {
                return ((int)(this["DefaultPass"]));
            }
            set
            {
                this["DefaultPass"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0; DefaultRating and DefaultPass are independent keys.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0")]
        public int DefaultRating
        {
            get
            {
                return ((int)(this["DefaultRating"]));
            }
            set
            {
                this["DefaultRating"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0; it pairs by name with LastInterfaceForRoute, which also starts at 0 and
        /// is stored separately.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0")]
        public int LastImportDeviceForRoute
        {
            get
            {
                return ((int)(this["LastImportDeviceForRoute"]));
            }
            set
            {
                this["LastImportDeviceForRoute"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0; it is written through the same store, so it persists only once Save runs.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0")]
        public int LastInterfaceForRoute
        {
            get
            {
                return ((int)(this["LastInterfaceForRoute"]));
            }
            set
            {
                this["LastInterfaceForRoute"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0; the key keeps the spelling SmoothAlgoritm, unlike
        /// SmoothAlgorithm_var_value below.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0")]
        public int SmoothAlgoritm
        {
            get
            {
                return ((int)(this["SmoothAlgoritm"]));
            }
            set
            {
                this["SmoothAlgoritm"] = value;
            }
        }

        /// <summary>
        /// Defaults to 10 and is stored whatever SmoothAlgoritm holds.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"10")]
        public int SmoothAlgorithm_var_value
        {
            get
            {
                return ((int)(this["SmoothAlgorithm_var_value"]));
            }
            set
            {
                this["SmoothAlgorithm_var_value"] = value;
            }
        }

        /// <summary>
        /// The default text 0.1725 is parsed with the invariant culture, so the dot is the decimal
        /// separator whatever the user's language.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0.1725")]
        public double Cyclus2DefCrack
        {
            get
            {
                return ((double)(this["Cyclus2DefCrack"]));
            }
            set
            {
                this["Cyclus2DefCrack"] = value;
            }
        }

        /// <summary>
        /// A string setting read by casting the stored object; the getter returns whatever text was
        /// last stored for this user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string SerialNumber
        {
            get
            {
                return ((string)(this["SerialNumber"]));
            }
            set
            {
                this["SerialNumber"] = value;
            }
        }

        /// <summary>
        /// A separate key from SerialNumber; this class never compares the two.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string SerialNumberMail
        {
            get
            {
                return ((string)(this["SerialNumberMail"]));
            }
            set
            {
                this["SerialNumberMail"] = value;
            }
        }

        /// <summary>
        /// Held as text rather than a date, so any parsing is left to the code that reads it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string ExpiredLicence
        {
            get
            {
                return ((string)(this["ExpiredLicence"]));
            }
            set
            {
                this["ExpiredLicence"] = value;
            }
        }

        /// <summary>
        /// Stored as given; this class neither builds nor checks the text.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string GeneratedFingerPrint
        {
            get
            {
                return ((string)(this["GeneratedFingerPrint"]));
            }
            set
            {
                this["GeneratedFingerPrint"] = value;
            }
        }

        /// <summary>
        /// Stored apart from UserRouteDirEnabled; a path written here is not checked to exist.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string UserRouteDir
        {
            get
            {
                return ((string)(this["UserRouteDir"]));
            }
            set
            {
                this["UserRouteDir"] = value;
            }
        }

        /// <summary>
        /// The default comes from the XML array in the attribute, deserialized into a
        /// StringCollection with one entry when the user has none stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <string>127.0.0.1</string>
</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection DaltaniaIPList
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["DaltaniaIPList"]));
            }
            set
            {
                this["DaltaniaIPList"] = value;
            }
        }

        /// <summary>
        /// Has the same one-entry default as DaltaniaIPList but is a separate key, so the two lists
        /// are loaded and stored independently.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <string>127.0.0.1</string>
</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection Cyclus2IPList
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["Cyclus2IPList"]));
            }
            set
            {
                this["Cyclus2IPList"] = value;
            }
        }

        /// <summary>
        /// When no value is stored, the text en is turned into a CultureInfo by its type converter.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"en")]
        public global::System.Globalization.CultureInfo LangCode
        {
            get
            {
                return ((global::System.Globalization.CultureInfo)(this["LangCode"]));
            }
            set
            {
                this["LangCode"] = value;
            }
        }

        /// <summary>
        /// When no value is stored, the text Metric is converted to ProgramDataUnits, so that name
        /// must stay a valid ProgramDataUnits value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"Metric")]
        public global::Data.ProgramDataUnits Units
        {
            get
            {
                return ((global::Data.ProgramDataUnits)(this["Units"]));
            }
            set
            {
                this["Units"] = value;
            }
        }
    }
}
