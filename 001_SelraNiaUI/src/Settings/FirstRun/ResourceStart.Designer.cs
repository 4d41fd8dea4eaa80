namespace SelraNia.UI.Settings.FirstRun {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceStart {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceStart() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.Settings.FirstRun.ResourceStart", typeof(ResourceStart).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string btnActivation {
            get {
                return ResourceManager.GetString("btnActivation", resourceCulture);
            }
        }
        
        internal static string btnDeviceSetUp {
            get {
                return ResourceManager.GetString("btnDeviceSetUp", resourceCulture);
            }
        }
        
        internal static string btnEnd {
            get {
                return ResourceManager.GetString("btnEnd", resourceCulture);
            }
        }
        
        internal static string btnEnvironment {
            get {
                return ResourceManager.GetString("btnEnvironment", resourceCulture);
            }
        }
        
        internal static string btnErgo {
            get {
                return ResourceManager.GetString("btnErgo", resourceCulture);
            }
        }
        
        internal static string btnNext {
            get {
                return ResourceManager.GetString("btnNext", resourceCulture);
            }
        }
        
        internal static string DiaryOnlyConfirmHelp {
            get {
                return ResourceManager.GetString("DiaryOnlyConfirmHelp", resourceCulture);
            }
        }
        
        internal static string DiaryOnlyConfirmText {
            get {
                return ResourceManager.GetString("DiaryOnlyConfirmText", resourceCulture);
            }
        }
        
        internal static string DiaryOnlyConfirmTitle {
            get {
                return ResourceManager.GetString("DiaryOnlyConfirmTitle", resourceCulture);
            }
        }
        
        internal static string HelpTalroDor {
            get {
                return ResourceManager.GetString("HelpTalroDor", resourceCulture);
            }
        }
        
        internal static string HelpCyclus {
            get {
                return ResourceManager.GetString("HelpCyclus", resourceCulture);
            }
        }
        
        internal static string HelpDaltania {
            get {
                return ResourceManager.GetString("HelpDaltania", resourceCulture);
            }
        }
        
        internal static string HelpDiary {
            get {
                return ResourceManager.GetString("HelpDiary", resourceCulture);
            }
        }
        
        internal static string HelpElite {
            get {
                return ResourceManager.GetString("HelpElite", resourceCulture);
            }
        }
        
        internal static string HelpErgoLine {
            get {
                return ResourceManager.GetString("HelpErgoLine", resourceCulture);
            }
        }
        
        internal static string HelpElnerio {
            get {
                return ResourceManager.GetString("HelpElnerio", resourceCulture);
            }
        }
        
        internal static string HelpKICKR {
            get {
                return ResourceManager.GetString("HelpKICKR", resourceCulture);
            }
        }
        
        internal static string HelpPowerTap {
            get {
                return ResourceManager.GetString("HelpPowerTap", resourceCulture);
            }
        }
        
        internal static string HelpSRM {
            get {
                return ResourceManager.GetString("HelpSRM", resourceCulture);
            }
        }
        
        internal static string lbHelp {
            get {
                return ResourceManager.GetString("lbHelp", resourceCulture);
            }
        }
        
        internal static string lbLanguage {
            get {
                return ResourceManager.GetString("lbLanguage", resourceCulture);
            }
        }
        
        internal static string lbTitle {
            get {
                return ResourceManager.GetString("lbTitle", resourceCulture);
            }
        }
        
        internal static string lbUnits {
            get {
                return ResourceManager.GetString("lbUnits", resourceCulture);
            }
        }
        
        internal static string NoDevWizzardOK {
            get {
                return ResourceManager.GetString("NoDevWizzardOK", resourceCulture);
            }
        }
        
        internal static string NoDevWizzardStorno {
            get {
                return ResourceManager.GetString("NoDevWizzardStorno", resourceCulture);
            }
        }
        
        internal static string NoPreferedDeviceHelp {
            get {
                return ResourceManager.GetString("NoPreferedDeviceHelp", resourceCulture);
            }
        }
        
        internal static string NoPreferedDeviceText {
            get {
                return ResourceManager.GetString("NoPreferedDeviceText", resourceCulture);
            }
        }
        
        internal static string NoPreferedDeviceTitle {
            get {
                return ResourceManager.GetString("NoPreferedDeviceTitle", resourceCulture);
            }
        }
    }
}
