namespace SelraNia.UI.Tracks.LocalDetail.Tabs {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes de caractères localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder.
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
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
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.Tracks.LocalDetail.Tabs.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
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
        
        internal static System.Drawing.Bitmap maximize {
            get {
                object obj = ResourceManager.GetObject("maximize", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap maximize_hot {
            get {
                object obj = ResourceManager.GetObject("maximize_hot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cliquez ici pour maximiser de manière plein écran, appuyez sur Echap pour quitter..
        /// </summary>
        internal static string MaximizeGoogleHelp {
            get {
                return ResourceManager.GetString("MaximizeGoogleHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cliquez ici pour maximiser la vidéo, double cliquez sur la vidéo pour en sortir..
        /// </summary>
        internal static string MaximizeVideoHelp {
            get {
                return ResourceManager.GetString("MaximizeVideoHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Description de la région sur le réseau TalroDor..
        /// </summary>
        internal static string TrackDesc {
            get {
                return ResourceManager.GetString("TrackDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Localité de la région sur le réseau TalroDor..
        /// </summary>
        internal static string TrackLocalite {
            get {
                return ResourceManager.GetString("TrackLocalite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cette version de la région n&apos;existe pas sur le réseau TalroDor..
        /// </summary>
        internal static string TrackNetVersionUnAvaiable {
            get {
                return ResourceManager.GetString("TrackNetVersionUnAvaiable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Recevoir à nouveau cette région du réseau TalroDor....
        /// </summary>
        internal static string TrackReactivation {
            get {
                return ResourceManager.GetString("TrackReactivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement des pratiques de la région sur le réseau TalroDor en cours...
        ///Merci de patienter..
        /// </summary>
        internal static string TrackRecordListDownloadWaitText {
            get {
                return ResourceManager.GetString("TrackRecordListDownloadWaitText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La pratique est introuvable sur le réseau TalroDor..
        /// </summary>
        internal static string TrackRecordListError {
            get {
                return ResourceManager.GetString("TrackRecordListError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion au réseau TalroDor impossible..
        /// </summary>
        internal static string TrackRecordListNoConnection {
            get {
                return ResourceManager.GetString("TrackRecordListNoConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Envoyer la région sur le réseau TalroDor....
        /// </summary>
        internal static string TrackSendToNet {
            get {
                return ResourceManager.GetString("TrackSendToNet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sport de la région sur le réseau TalroDor..
        /// </summary>
        internal static string TrackSport {
            get {
                return ResourceManager.GetString("TrackSport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mettre à jour cette région.
        ///Nouvelle version disponible sur le réseau TalroDor....
        /// </summary>
        internal static string TrackUpdate {
            get {
                return ResourceManager.GetString("TrackUpdate", resourceCulture);
            }
        }
    }
}
