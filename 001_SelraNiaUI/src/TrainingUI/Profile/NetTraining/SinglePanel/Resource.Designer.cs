namespace SelraNia.UI.TrainingUI.Profile.NetTraining.SinglePanel {
    /// <summary>
    ///   Класс ресурсов со строгой типизацией для поиска локализованных строк и т.Д.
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
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.TrainingUI.Profile.NetTraining.SinglePanel.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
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
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap altitude_16 {
            get {
                object obj = ResourceManager.GetObject("altitude_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap cadence_16 {
            get {
                object obj = ResourceManager.GetObject("cadence_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dist_16 {
            get {
                object obj = ResourceManager.GetObject("dist_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap hrm_16 {
            get {
                object obj = ResourceManager.GetObject("hrm_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Каденс, об/мин.
        /// </summary>
        internal static string LabelCadence {
            get {
                return ResourceManager.GetString("LabelCadence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на --.
        /// </summary>
        internal static string LabelCadenceVal {
            get {
                return ResourceManager.GetString("LabelCadenceVal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дистанция.
        /// </summary>
        internal static string LabelDest {
            get {
                return ResourceManager.GetString("LabelDest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пульс.
        /// </summary>
        internal static string LabelHeartRate {
            get {
                return ResourceManager.GetString("LabelHeartRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на -- уд/мин.
        /// </summary>
        internal static string LabelHeartRateVal {
            get {
                return ResourceManager.GetString("LabelHeartRateVal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фора.
        /// </summary>
        internal static string LabelLateStart {
            get {
                return ResourceManager.GetString("LabelLateStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Мощность, Вт.
        /// </summary>
        internal static string LabelPower {
            get {
                return ResourceManager.GetString("LabelPower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на --.
        /// </summary>
        internal static string LabelPowerVal {
            get {
                return ResourceManager.GetString("LabelPowerVal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость, км/ч.
        /// </summary>
        internal static string LabelSpeed {
            get {
                return ResourceManager.GetString("LabelSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время.
        /// </summary>
        internal static string LabelTime {
            get {
                return ResourceManager.GetString("LabelTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на До старта.
        /// </summary>
        internal static string LabelToStart {
            get {
                return ResourceManager.GetString("LabelToStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap NetProfileCursorIcon {
            get {
                object obj = ResourceManager.GetObject("NetProfileCursorIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap power_16 {
            get {
                object obj = ResourceManager.GetObject("power_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap speed_16 {
            get {
                object obj = ResourceManager.GetObject("speed_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Снят.
        /// </summary>
        internal static string StatusLabelDNF {
            get {
                return ResourceManager.GetString("StatusLabelDNF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не стартовал.
        /// </summary>
        internal static string StatusLabelDNS {
            get {
                return ResourceManager.GetString("StatusLabelDNS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Финиш (дистанция: {0}).
        /// </summary>
        internal static string StatusLabelFinish {
            get {
                return ResourceManager.GetString("StatusLabelFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На дистанции ({0}).
        /// </summary>
        internal static string StatusLabelReg {
            get {
                return ResourceManager.GetString("StatusLabelReg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ожидание старта ({0} сек).
        /// </summary>
        internal static string StatusLabelWaitStart {
            get {
                return ResourceManager.GetString("StatusLabelWaitStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap time_16 {
            get {
                object obj = ResourceManager.GetObject("time_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
