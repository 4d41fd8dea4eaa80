namespace SelraNia.UI.TrainingUI.Profile.NetTraining.RaceDetail
{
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.TrainingUI.Profile.NetTraining.RaceDetail.Resource", typeof(Resource).Assembly);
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
        
        internal static string CadenceFormat {
            get {
                return ResourceManager.GetString("CadenceFormat", resourceCulture);
            }
        }
        
        internal static string HrmFormat {
            get {
                return ResourceManager.GetString("HrmFormat", resourceCulture);
            }
        }
        
        internal static string RacerStatusDNF {
            get {
                return ResourceManager.GetString("RacerStatusDNF", resourceCulture);
            }
        }
        
        internal static string RacerStatusDNS {
            get {
                return ResourceManager.GetString("RacerStatusDNS", resourceCulture);
            }
        }
        
        internal static string RacerStatusFinish {
            get {
                return ResourceManager.GetString("RacerStatusFinish", resourceCulture);
            }
        }
        
        internal static string RacerStatusLogeed {
            get {
                return ResourceManager.GetString("RacerStatusLogeed", resourceCulture);
            }
        }
        
        internal static string RacerStatusRun {
            get {
                return ResourceManager.GetString("RacerStatusRun", resourceCulture);
            }
        }
        
        internal static string RacerStatusWait {
            get {
                return ResourceManager.GetString("RacerStatusWait", resourceCulture);
            }
        }
        
        internal static string RaceStatusFinish {
            get {
                return ResourceManager.GetString("RaceStatusFinish", resourceCulture);
            }
        }
        
        internal static string RaceStatusLog {
            get {
                return ResourceManager.GetString("RaceStatusLog", resourceCulture);
            }
        }
        
        internal static string RaceStatusRun {
            get {
                return ResourceManager.GetString("RaceStatusRun", resourceCulture);
            }
        }
        
        internal static string RaceStatusStart {
            get {
                return ResourceManager.GetString("RaceStatusStart", resourceCulture);
            }
        }
        
        internal static string RegistrationFinished {
            get {
                return ResourceManager.GetString("RegistrationFinished", resourceCulture);
            }
        }
        
        internal static string WatFormat {
            get {
                return ResourceManager.GetString("WatFormat", resourceCulture);
            }
        }
    }
}
