namespace SelraNia.UI.User.Edit {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.: the texts of the
    ///   user edit tabs (photo, virtual bikes).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.User.Edit.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name tells the bike apart in the list of bikes..
        /// </summary>
        internal static string AddBikeNameHelp {
            get {
                return ResourceManager.GetString("AddBikeNameHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name of the new bike:.
        /// </summary>
        internal static string AddBikeNameText {
            get {
                return ResourceManager.GetString("AddBikeNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New bike.
        /// </summary>
        internal static string AddBikeNameTitle {
            get {
                return ResourceManager.GetString("AddBikeNameTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight ({0}).
        /// </summary>
        internal static string BikeWeight {
            get {
                return ResourceManager.GetString("BikeWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default bike.
        /// </summary>
        internal static string DefaultBike {
            get {
                return ResourceManager.GetString("DefaultBike", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The bike and its gears will be deleted..
        /// </summary>
        internal static string DeleteBikeQHelp {
            get {
                return ResourceManager.GetString("DeleteBikeQHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to delete the bike?.
        /// </summary>
        internal static string DeleteBikeQText {
            get {
                return ResourceManager.GetString("DeleteBikeQText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete bike.
        /// </summary>
        internal static string DeleteBikeQTitle {
            get {
                return ResourceManager.GetString("DeleteBikeQTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a picture file (JPG, PNG, BMP or GIF)..
        /// </summary>
        internal static string FotoOpenErrorHelp {
            get {
                return ResourceManager.GetString("FotoOpenErrorHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The picture {0} could not be opened..
        /// </summary>
        internal static string FotoOpenErrorText {
            get {
                return ResourceManager.GetString("FotoOpenErrorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture.
        /// </summary>
        internal static string FotoOpenErrorTitle {
            get {
                return ResourceManager.GetString("FotoOpenErrorTitle", resourceCulture);
            }
        }
    }
}
