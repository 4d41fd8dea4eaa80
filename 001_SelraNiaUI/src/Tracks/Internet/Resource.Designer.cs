namespace SelraNia.UI.Tracks.Internet {
    using System;
    
    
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.Tracks.Internet.Resource", typeof(Resource).Assembly);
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
        ///   Looks up a localized string similar to Place searched for:.
        /// </summary>
        internal static string FINDRESULTTARGET {
            get {
                return ResourceManager.GetString("FINDRESULTTARGET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching....
        /// </summary>
        internal static string FindProgressText {
            get {
                return ResourceManager.GetString("FindProgressText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Country.
        /// </summary>
        internal static string LocResultCountry {
            get {
                return ResourceManager.GetString("LocResultCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Region.
        /// </summary>
        internal static string LocResultRegion {
            get {
                return ResourceManager.GetString("LocResultRegion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Town.
        /// </summary>
        internal static string LocResultTown {
            get {
                return ResourceManager.GetString("LocResultTown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address.
        /// </summary>
        internal static string LocResultAddress {
            get {
                return ResourceManager.GetString("LocResultAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Route.
        /// </summary>
        internal static string ResultColumnName {
            get {
                return ResourceManager.GetString("ResultColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        internal static string ResultColumnLength {
            get {
                return ResourceManager.GetString("ResultColumnLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video.
        /// </summary>
        internal static string ResultColumnVideo {
            get {
                return ResourceManager.GetString("ResultColumnVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rating.
        /// </summary>
        internal static string ResultColumnRating {
            get {
                return ResourceManager.GetString("ResultColumnRating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ascent.
        /// </summary>
        internal static string ResultColumnAscent {
            get {
                return ResourceManager.GetString("ResultColumnAscent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Avg. grade.
        /// </summary>
        internal static string ResultColumnAvgGrade {
            get {
                return ResourceManager.GetString("ResultColumnAvgGrade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max. grade.
        /// </summary>
        internal static string ResultColumnMaxGrade {
            get {
                return ResourceManager.GetString("ResultColumnMaxGrade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        internal static string ResultColumnSize {
            get {
                return ResourceManager.GetString("ResultColumnSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Author.
        /// </summary>
        internal static string ResultColumnAuthor {
            get {
                return ResourceManager.GetString("ResultColumnAuthor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only the first 50 routes found are shown; narrow the filter to see the others..
        /// </summary>
        internal static string ResultTooMany {
            get {
                return ResourceManager.GetString("ResultTooMany", resourceCulture);
            }
        }
    }
}
