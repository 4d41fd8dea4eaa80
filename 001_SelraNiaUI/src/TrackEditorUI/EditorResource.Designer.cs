namespace SelraNia.UI.TrackEditorUI {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class EditorResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal EditorResource() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.TrackEditorUI.EditorResource", typeof(EditorResource).Assembly);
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
        ///   Looks up a localized string similar to Close the route.
        /// </summary>
        internal static string ButtonExit {
            get {
                return ResourceManager.GetString("ButtonExit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        internal static string ButtonImport {
            get {
                return ResourceManager.GetString("ButtonImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load video.
        /// </summary>
        internal static string ButtonLoadVideo {
            get {
                return ResourceManager.GetString("ButtonLoadVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        internal static string ButtonSave {
            get {
                return ResourceManager.GetString("ButtonSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as.
        /// </summary>
        internal static string ButtonSaveAs {
            get {
                return ResourceManager.GetString("ButtonSaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload.
        /// </summary>
        internal static string ButtonUpload {
            get {
                return ResourceManager.GetString("ButtonUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Route points.
        /// </summary>
        internal static string ListAltitudePoints {
            get {
                return ResourceManager.GetString("ListAltitudePoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interest points.
        /// </summary>
        internal static string ListInterestPoints {
            get {
                return ResourceManager.GetString("ListInterestPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video points.
        /// </summary>
        internal static string ListVideoPoints {
            get {
                return ResourceManager.GetString("ListVideoPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        internal static string ButtonAddInterestPoint {
            get {
                return ResourceManager.GetString("ButtonAddInterestPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        internal static string ButtonEditInterestPoint {
            get {
                return ResourceManager.GetString("ButtonEditInterestPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string ButtonDeleteInterestPoint {
            get {
                return ResourceManager.GetString("ButtonDeleteInterestPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import a route from a file or a device.
        /// </summary>
        internal static string MenuImport {
            get {
                return ResourceManager.GetString("MenuImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New route.
        /// </summary>
        internal static string MenuNewTrack {
            get {
                return ResourceManager.GetString("MenuNewTrack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New route from a video.
        /// </summary>
        internal static string MenuVideo {
            get {
                return ResourceManager.GetString("MenuVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name of the route.
        /// </summary>
        internal static string RouteName {
            get {
                return ResourceManager.GetString("RouteName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Altitude of the point.
        /// </summary>
        internal static string AltitudeSetTitle {
            get {
                return ResourceManager.GetString("AltitudeSetTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time in the video where the route starts.
        /// </summary>
        internal static string VideoSyncStart {
            get {
                return ResourceManager.GetString("VideoSyncStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time in the video where the route ends.
        /// </summary>
        internal static string VideoSyncEnd {
            get {
                return ResourceManager.GetString("VideoSyncEnd", resourceCulture);
            }
        }
    }
}
