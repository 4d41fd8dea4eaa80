namespace SelraNia.UI.Tracks.Local.GraphicTracksList {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.Tracks.Local.GraphicTracksList.Resource", typeof(Resource).Assembly);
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
        
        internal static System.Drawing.Bitmap BrokenVideoImage {
            get {
                object obj = ResourceManager.GetObject("BrokenVideoImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap down {
            get {
                object obj = ResourceManager.GetObject("down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap fill {
            get {
                object obj = ResourceManager.GetObject("fill", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap green {
            get {
                object obj = ResourceManager.GetObject("green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap left {
            get {
                object obj = ResourceManager.GetObject("left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap leftDown {
            get {
                object obj = ResourceManager.GetObject("leftDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap LeftTop {
            get {
                object obj = ResourceManager.GetObject("LeftTop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap profile {
            get {
                object obj = ResourceManager.GetObject("profile", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap red {
            get {
                object obj = ResourceManager.GetObject("red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap right {
            get {
                object obj = ResourceManager.GetObject("right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap rightDown {
            get {
                object obj = ResourceManager.GetObject("rightDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RightTop {
            get {
                object obj = ResourceManager.GetObject("RightTop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap top {
            get {
                object obj = ResourceManager.GetObject("top", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TrackAkrualizationUpload {
            get {
                object obj = ResourceManager.GetObject("TrackAkrualizationUpload", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TrackAktualizationDownload {
            get {
                object obj = ResourceManager.GetObject("TrackAktualizationDownload", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TrackNotInInternetImg {
            get {
                object obj = ResourceManager.GetObject("TrackNotInInternetImg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ascent: .
        /// </summary>
        internal static string TrackAscent {
            get {
                return ResourceManager.GetString("TrackAscent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video missing.
        /// </summary>
        internal static string TrackBrokenVideoSmall {
            get {
                return ResourceManager.GetString("TrackBrokenVideoSmall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted on the internet.
        /// </summary>
        internal static string TrackDeletedOnNet {
            get {
                return ResourceManager.GetString("TrackDeletedOnNet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This route is no longer on the internet..
        /// </summary>
        internal static string TrackDeletedOnNetBackGround {
            get {
                return ResourceManager.GetString("TrackDeletedOnNetBackGround", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading.
        /// </summary>
        internal static string TrackDownloadProgress {
            get {
                return ResourceManager.GetString("TrackDownloadProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download paused.
        /// </summary>
        internal static string TrackDownloadProgressPaused {
            get {
                return ResourceManager.GetString("TrackDownloadProgressPaused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NO.
        /// </summary>
        internal static string TrackFieldNo {
            get {
                return ResourceManager.GetString("TrackFieldNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to YES.
        /// </summary>
        internal static string TrackFiledYes {
            get {
                return ResourceManager.GetString("TrackFiledYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length: .
        /// </summary>
        internal static string TrackLenght {
            get {
                return ResourceManager.GetString("TrackLenght", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The local version is newer than the one on the internet..
        /// </summary>
        internal static string TrackLocalNewerVersion {
            get {
                return ResourceManager.GetString("TrackLocalNewerVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This route is only on this computer; send it to the internet to share it..
        /// </summary>
        internal static string TrackLocalNewInfo {
            get {
                return ResourceManager.GetString("TrackLocalNewInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not sent yet.
        /// </summary>
        internal static string TrackLocalNewInRating {
            get {
                return ResourceManager.GetString("TrackLocalNewInRating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A newer version of this route is on the internet..
        /// </summary>
        internal static string TrackNewVersionAvaiable {
            get {
                return ResourceManager.GetString("TrackNewVersionAvaiable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No video.
        /// </summary>
        internal static string TrackNoVideo {
            get {
                return ResourceManager.GetString("TrackNoVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This route has no video..
        /// </summary>
        internal static string TrackNoVideoLong {
            get {
                return ResourceManager.GetString("TrackNoVideoLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading rating....
        /// </summary>
        internal static string TrackRatingLoading {
            get {
                return ResourceManager.GetString("TrackRatingLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not rated yet.
        /// </summary>
        internal static string TrackRatingNobodyRated {
            get {
                return ResourceManager.GetString("TrackRatingNobodyRated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending.
        /// </summary>
        internal static string TrackUploadProgress {
            get {
                return ResourceManager.GetString("TrackUploadProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending paused.
        /// </summary>
        internal static string TrackUploadProgressPaused {
            get {
                return ResourceManager.GetString("TrackUploadProgressPaused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VIDEO.
        /// </summary>
        internal static string TrackVideo {
            get {
                return ResourceManager.GetString("TrackVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The video file of this route cannot be found..
        /// </summary>
        internal static string TrackVideoBroken {
            get {
                return ResourceManager.GetString("TrackVideoBroken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video on the internet.
        /// </summary>
        internal static string TrackVideoStream {
            get {
                return ResourceManager.GetString("TrackVideoStream", resourceCulture);
            }
        }
    }
}
