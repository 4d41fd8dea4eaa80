namespace SelraNia.UI.User {
    /// <summary>
    /// Strongly typed wrapper over the embedded string table for the user screens; each property
    /// maps one-to-one to a resource key of the same name, so a key renamed in the table must be
    /// renamed in its property too.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The lazy init has no lock, so two threads can each build a ResourceManager on
                // first access; the last write wins and both instances read the same embedded
                // resources, so callers see equivalent results.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name "SelraNia.UI.User.Resource" must match the embedded .resources
                    // name in this assembly; if the namespace or file is renamed without updating
                    // it, every getter below throws MissingManifestResourceException at lookup
                    // time.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.User.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Setting this affects every getter in the class for all threads, because the field is
            // static; leaving it null makes lookups use the current thread's CurrentUICulture.
            set {
                // Assigning null is allowed and restores lookup by the current thread's UI
                // culture.
                resourceCulture = value;
            }
        }
        
        internal static string DeleteUserConfirmHelp {
            get {
                // GetString falls back through parent cultures to the neutral resources; if no
                // culture has the key it returns null rather than throwing, so callers that format
                // or measure this text should expect null when a key is removed.
                return ResourceManager.GetString("DeleteUserConfirmHelp", resourceCulture);
            }
        }
        
        internal static string DeleteUserConfirmText {
            get {
                return ResourceManager.GetString("DeleteUserConfirmText", resourceCulture);
            }
        }
        
        internal static string DeleteUserConfirmTitle {
            get {
                return ResourceManager.GetString("DeleteUserConfirmTitle", resourceCulture);
            }
        }
        
        internal static string DeleteUserConfirmTitleForm {
            get {
                return ResourceManager.GetString("DeleteUserConfirmTitleForm", resourceCulture);
            }
        }
        
        /// <summary>
        /// Heart-rate zones run 1 through 5 here, each with a Name and ShortName pair; code that
        /// indexes zones by number must keep within that range, since no lookup for a sixth
        /// heart-rate zone exists.
        /// </summary>
        internal static string HRMZone_1_Name {
            get {
                return ResourceManager.GetString("HRMZone_1_Name", resourceCulture);
            }
        }
        
        internal static string HRMZone_1_ShortName {
            get {
                return ResourceManager.GetString("HRMZone_1_ShortName", resourceCulture);
            }
        }
        
        internal static string HRMZone_2_Name {
            get {
                return ResourceManager.GetString("HRMZone_2_Name", resourceCulture);
            }
        }

        internal static string HRMZone_2_ShortName {
            get {
                return ResourceManager.GetString("HRMZone_2_ShortName", resourceCulture);
            }
        }
        
        internal static string HRMZone_3_Name {
            get {
                return ResourceManager.GetString("HRMZone_3_Name", resourceCulture);
            }
        }
        
        internal static string HRMZone_3_ShortName {
            get {
                return ResourceManager.GetString("HRMZone_3_ShortName", resourceCulture);
            }
        }
        
        internal static string HRMZone_4_Name {
            get {
                return ResourceManager.GetString("HRMZone_4_Name", resourceCulture);
            }
        }
        
        internal static string HRMZone_4_ShortName {
            get {
                return ResourceManager.GetString("HRMZone_4_ShortName", resourceCulture);
            }
        }
        
        internal static string HRMZone_5_Name {
            get {
                return ResourceManager.GetString("HRMZone_5_Name", resourceCulture);
            }
        }
        
        internal static string HRMZone_5_ShortName {
            get {
                return ResourceManager.GetString("HRMZone_5_ShortName", resourceCulture);
            }
        }
        
        internal static string SelectedUser {
            get {
                return ResourceManager.GetString("SelectedUser", resourceCulture);
            }
        }
        
        internal static string UsersMenuTitle {
            get {
                return ResourceManager.GetString("UsersMenuTitle", resourceCulture);
            }
        }
        
        internal static string UserUserName {
            get {
                return ResourceManager.GetString("UserUserName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Power zones run 1 through 6, one more than the heart-rate zones, so loops shared between
        /// the two zone kinds cannot assume the same count.
        /// </summary>
        internal static string WATZone_1_Name {
            get {
                return ResourceManager.GetString("WATZone_1_Name", resourceCulture);
            }
        }
        
        internal static string WATZone_1_ShortName {
            get {
                return ResourceManager.GetString("WATZone_1_ShortName", resourceCulture);
            }
        }
        
        internal static string WATZone_2_Name {
            get {
                return ResourceManager.GetString("WATZone_2_Name", resourceCulture);
            }
        }
        
        internal static string WATZone_2_ShortName {
            get {
                return ResourceManager.GetString("WATZone_2_ShortName", resourceCulture);
            }
        }
        
        internal static string WATZone_3_Name {
            get {
                return ResourceManager.GetString("WATZone_3_Name", resourceCulture);
            }
        }
        
        internal static string WATZone_3_ShortName {
            get {
                return ResourceManager.GetString("WATZone_3_ShortName", resourceCulture);
            }
        }
        
        internal static string WATZone_4_Name {
            get {
                return ResourceManager.GetString("WATZone_4_Name", resourceCulture);
            }
        }
        
        internal static string WATZone_4_ShortName {
            get {
                return ResourceManager.GetString("WATZone_4_ShortName", resourceCulture);
            }
        }
        
        internal static string WATZone_5_Name {
            get {
                return ResourceManager.GetString("WATZone_5_Name", resourceCulture);
            }
        }
        
        internal static string WATZone_5_ShortName {
            get {
                return ResourceManager.GetString("WATZone_5_ShortName", resourceCulture);
            }
        }
        
        internal static string WATZone_6_Name {
            get {
                return ResourceManager.GetString("WATZone_6_Name", resourceCulture);
            }
        }
        
        internal static string WATZone_6_ShortName {
            get {
                return ResourceManager.GetString("WATZone_6_ShortName", resourceCulture);
            }
        }
    }
}
