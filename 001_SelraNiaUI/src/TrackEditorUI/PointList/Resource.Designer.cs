namespace SelraNia.UI.TrackEditorUI.PointList {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.TrackEditorUI.PointList.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The route editor is busy; the window answers again when the change is done..
        /// </summary>
        internal static string AltitudeOperationProcessHelp {
            get {
                return ResourceManager.GetString("AltitudeOperationProcessHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The route points are being changed, please wait..
        /// </summary>
        internal static string AltitudeOperationProcessText {
            get {
                return ResourceManager.GetString("AltitudeOperationProcessText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing the route.
        /// </summary>
        internal static string AltitudeOperationProcessTitle {
            get {
                return ResourceManager.GetString("AltitudeOperationProcessTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make this point a key point, or remove the key points around it, to change its altitude..
        /// </summary>
        internal static string AltNoKeyPointHelp {
            get {
                return ResourceManager.GetString("AltNoKeyPointHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The altitude of this point lies between two key points and follows them..
        /// </summary>
        internal static string AltNoKeyPointText {
            get {
                return ResourceManager.GetString("AltNoKeyPointText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Altitude cannot be changed.
        /// </summary>
        internal static string AltNoKeyPointTitle {
            get {
                return ResourceManager.GetString("AltNoKeyPointTitle", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap BadSlope {
            get {
                object obj = ResourceManager.GetObject("BadSlope", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selection of many points takes a while..
        /// </summary>
        internal static string PointSelectProgressHelp {
            get {
                return ResourceManager.GetString("PointSelectProgressHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selection of the points is changing, please wait..
        /// </summary>
        internal static string PointSelectProgressText {
            get {
                return ResourceManager.GetString("PointSelectProgressText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selecting points.
        /// </summary>
        internal static string PointSelectProgressTitle {
            get {
                return ResourceManager.GetString("PointSelectProgressTitle", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap sound {
            get {
                object obj = ResourceManager.GetObject("sound", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Points.
        /// </summary>
        internal static string ToolLabel {
            get {
                return ResourceManager.GetString("ToolLabel", resourceCulture);
            }
        }
    }
}
