namespace DataImport.Polar {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PolarResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PolarResources() {
        }
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DataImport.Polar.PolarResources", typeof(PolarResources).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Polar HRM files.
        /// </summary>
        internal static string DescrFile {
            get {
                return ResourceManager.GetString("DescrFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Infrared (IrDA) adapter.
        /// </summary>
        internal static string DescrIrDA {
            get {
                return ResourceManager.GetString("DescrIrDA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polar USB adapter.
        /// </summary>
        internal static string DescrUSB {
            get {
                return ResourceManager.GetString("DescrUSB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial port (COM) adapter.
        /// </summary>
        internal static string DescrCOM {
            get {
                return ResourceManager.GetString("DescrCOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polar HRM files (*.hrm)|*.hrm.
        /// </summary>
        internal static string FileFilter {
            get {
                return ResourceManager.GetString("FileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polar (file).
        /// </summary>
        internal static string PolarDevice_File {
            get {
                return ResourceManager.GetString("PolarDevice_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reading the monitor information....
        /// </summary>
        internal static string PolarReadingInfo {
            get {
                return ResourceManager.GetString("PolarReadingInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Errors in the communication.
        /// </summary>
        internal static string PolarErrors {
            get {
                return ResourceManager.GetString("PolarErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polar.
        /// </summary>
        internal static string PolarTitle {
            get {
                return ResourceManager.GetString("PolarTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string PolarCancel {
            get {
                return ResourceManager.GetString("PolarCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The monitor does not answer.
        /// </summary>
        internal static string PolarNoAnswer {
            get {
                return ResourceManager.GetString("PolarNoAnswer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reading data....
        /// </summary>
        internal static string PolarReadingData {
            get {
                return ResourceManager.GetString("PolarReadingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retry.
        /// </summary>
        internal static string PolarRetry {
            get {
                return ResourceManager.GetString("PolarRetry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting the communication....
        /// </summary>
        internal static string PolarStarting {
            get {
                return ResourceManager.GetString("PolarStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data....
        /// </summary>
        internal static string PolarWriting {
            get {
                return ResourceManager.GetString("PolarWriting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting the exercise....
        /// </summary>
        internal static string PolarDeleting {
            get {
                return ResourceManager.GetString("PolarDeleting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The monitor is not connected.
        /// </summary>
        internal static string NoConnection {
            get {
                return ResourceManager.GetString("NoConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The monitor information is not loaded.
        /// </summary>
        internal static string NoInfo {
            get {
                return ResourceManager.GetString("NoInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The exercise data is not loaded.
        /// </summary>
        internal static string NoData {
            get {
                return ResourceManager.GetString("NoData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The exercise data read from the monitor is not complete.
        /// </summary>
        internal static string WrongData {
            get {
                return ResourceManager.GetString("WrongData", resourceCulture);
            }
        }
    }
}
