namespace GoogleEarth {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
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
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GoogleEarth.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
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
        ///   Ищет локализованную строку, похожую на &lt;Placemark&gt;&lt;name&gt;{0}&lt;/name&gt;&lt;Style&gt;&lt;IconStyle&gt;&lt;Icon&gt;&lt;href&gt;{1}&lt;/href&gt;&lt;/Icon&gt;&lt;Icon&gt;&lt;href&gt;{2}&lt;/href&gt;&lt;/Icon&gt;&lt;scale&gt;2&lt;/scale&gt;&lt;/IconStyle&gt;&lt;/Style&gt;&lt;Style&gt;&lt;StyleMap&gt;&lt;Pair&gt;&lt;key&gt;normal&lt;/key&gt;&lt;styleUrl&gt;#normal&lt;/styleUrl&gt;&lt;/Pair&gt;&lt;Pair&gt;&lt;key&gt;highlight&lt;/key&gt;&lt;styleUrl&gt;#highlight&lt;/styleUrl&gt;&lt;/Pair&gt;&lt;/StyleMap&gt;&lt;/Style&gt;&lt;Point&gt;&lt;coordinates&gt;{3},{4},0.0&lt;/coordinates&gt;&lt;a [остаток строки не уместился]&quot;;.
        /// </summary>
        internal static string placemark {
            get {
                return ResourceManager.GetString("placemark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &lt;Placemark&gt;&lt;name&gt;{0}&lt;/name&gt;&lt;Style&gt;&lt;IconStyle&gt;&lt;Icon&gt;&lt;href&gt;{1}&lt;/href&gt;&lt;/Icon&gt;&lt;Icon&gt;&lt;href&gt;{1}&lt;/href&gt;&lt;/Icon&gt;&lt;scale&gt;2&lt;/scale&gt;&lt;/IconStyle&gt;&lt;/Style&gt;&lt;Style&gt;&lt;StyleMap&gt;&lt;Pair&gt;&lt;key&gt;normal&lt;/key&gt;&lt;styleUrl&gt;#normal&lt;/styleUrl&gt;&lt;/Pair&gt;&lt;Pair&gt;&lt;key&gt;highlight&lt;/key&gt;&lt;styleUrl&gt;#highlight&lt;/styleUrl&gt;&lt;/Pair&gt;&lt;/StyleMap&gt;&lt;/Style&gt;&lt;Point&gt;&lt;coordinates&gt;{2},{3},0.0&lt;/coordinates&gt;&lt;altitu [остаток строки не уместился]&quot;;.
        /// </summary>
        internal static string placemarkFlag {
            get {
                return ResourceManager.GetString("placemarkFlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;&lt;/name&gt;&lt;Style&gt;&lt;IconStyle&gt;&lt;Icon&gt;&lt;href&gt;{0}&lt;/href&gt;&lt;/Icon&gt;&lt;Icon&gt;&lt;href&gt;{1}&lt;/href&gt;&lt;/Icon&gt;&lt;/IconStyle&gt;&lt;/Style&gt;&lt;Style&gt;&lt;StyleMap&gt;&lt;Pair&gt;&lt;key&gt;normal&lt;/key&gt;&lt;styleUrl&gt;#normal&lt;/styleUrl&gt;&lt;/Pair&gt;&lt;Pair&gt;&lt;key&gt;highlight&lt;/key&gt;&lt;styleUrl&gt;#highlight&lt;/styleUrl&gt;&lt;/Pair&gt;&lt;/StyleMap&gt;&lt;/Style&gt;&lt;Point&gt;&lt;coordinates&gt;&quot;.
        /// </summary>
        internal static string PointLocKmlEndTag {
            get {
                return ResourceManager.GetString("PointLocKmlEndTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &lt;ScreenOverlay&gt;&lt;name&gt;{4}&lt;/name&gt;&lt;Snippet maxLines=&quot;0&quot;&gt;&lt;/Snippet&gt;&lt;overlayXY x=&quot;0&quot; y=&quot;0&quot; xunits=&quot;fraction&quot; yunits=&quot;fraction&quot; /&gt;&lt;screenXY x=&quot;{0}&quot; y=&quot;{1}&quot; xunits=&quot;fraction&quot; yunits=&quot;fraction&quot; /&gt;&lt;rotationXY x=&quot;0&quot; y=&quot;0&quot; xunits=&quot;fraction&quot; yunits=&quot;fraction&quot; /&gt;&lt;size x=&quot;{2}&quot; y=&quot;{3}&quot; xunits=&quot;fraction&quot; yunits=&quot;fraction&quot; /&gt;&lt;Icon&gt;&lt;he [остаток строки не уместился]&quot;;.
        /// </summary>
        internal static string PointLocKmlStartTag {
            get {
                return ResourceManager.GetString("PointLocKmlStartTag", resourceCulture);
            }
        }
    }
}
