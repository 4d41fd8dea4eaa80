namespace SelraNia.UI.Settings.RecordsManager {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.Settings.RecordsManager.Resource", typeof(Resource).Assembly);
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
        
        internal static string DetailOnlyOneSelectHelp {
            get {
                return ResourceManager.GetString("DetailOnlyOneSelectHelp", resourceCulture);
            }
        }
        
        internal static string DetailOnlyOneSelectText {
            get {
                return ResourceManager.GetString("DetailOnlyOneSelectText", resourceCulture);
            }
        }
        
        internal static string DetailOnlyOneSelectTitle {
            get {
                return ResourceManager.GetString("DetailOnlyOneSelectTitle", resourceCulture);
            }
        }
        
        internal static string ErrConnection {
            get {
                return ResourceManager.GetString("ErrConnection", resourceCulture);
            }
        }
        
        internal static string ErrCovering {
            get {
                return ResourceManager.GetString("ErrCovering", resourceCulture);
            }
        }
        
        internal static string ErrFuture {
            get {
                return ResourceManager.GetString("ErrFuture", resourceCulture);
            }
        }
        
        internal static string ErrorHelp {
            get {
                return ResourceManager.GetString("ErrorHelp", resourceCulture);
            }
        }
        
        internal static string ErrorText {
            get {
                return ResourceManager.GetString("ErrorText", resourceCulture);
            }
        }
        
        internal static string ErrorTitle {
            get {
                return ResourceManager.GetString("ErrorTitle", resourceCulture);
            }
        }
        
        internal static string ErrPass {
            get {
                return ResourceManager.GetString("ErrPass", resourceCulture);
            }
        }
        
        internal static string ErrProxy {
            get {
                return ResourceManager.GetString("ErrProxy", resourceCulture);
            }
        }
        
        internal static string ErrUserNotExist {
            get {
                return ResourceManager.GetString("ErrUserNotExist", resourceCulture);
            }
        }
        
        internal static string ErrUserNotInList {
            get {
                return ResourceManager.GetString("ErrUserNotInList", resourceCulture);
            }
        }
        
        internal static string StatusNotSent {
            get {
                return ResourceManager.GetString("StatusNotSent", resourceCulture);
            }
        }
        
        internal static string StatusSent {
            get {
                return ResourceManager.GetString("StatusSent", resourceCulture);
            }
        }
        
        internal static string StatusToSend {
            get {
                return ResourceManager.GetString("StatusToSend", resourceCulture);
            }
        }
    }
}
