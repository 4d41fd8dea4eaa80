namespace SelraNia.UI.TrainingUI.UserDevicePairing
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed accessors over the embedded resource file SelraNia.UI.TrainingUI.UserDevicePairing.Resource.
    /// </summary>
    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resource
    {
        private static CultureInfo resourceCulture;
        private static ResourceManager resourceMan;

        internal Resource()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new ResourceManager("SelraNia.UI.TrainingUI.UserDevicePairing.Resource", typeof(Resource).Assembly);
                return resourceMan;
            }
        }

        internal static string UserNotPuttedTitle
        {
            get
            {
                return ResourceManager.GetString("UserNotPuttedTitle", resourceCulture);
            }
        }

        internal static string UserNotPuttedText
        {
            get
            {
                return ResourceManager.GetString("UserNotPuttedText", resourceCulture);
            }
        }

        internal static string UserNotPuttedHelp
        {
            get
            {
                return ResourceManager.GetString("UserNotPuttedHelp", resourceCulture);
            }
        }

        internal static string DeviceNotConnectedTitle
        {
            get
            {
                return ResourceManager.GetString("DeviceNotConnectedTitle", resourceCulture);
            }
        }

        internal static string DeviceNotConnectedText
        {
            get
            {
                return ResourceManager.GetString("DeviceNotConnectedText", resourceCulture);
            }
        }

        internal static string DeviceNotConnectedHelp
        {
            get
            {
                return ResourceManager.GetString("DeviceNotConnectedHelp", resourceCulture);
            }
        }

        internal static string JouleNotConnectedTitle
        {
            get
            {
                return ResourceManager.GetString("JouleNotConnectedTitle", resourceCulture);
            }
        }

        internal static string JouleNotConnectedText
        {
            get
            {
                return ResourceManager.GetString("JouleNotConnectedText", resourceCulture);
            }
        }

        internal static string JouleNotConnectedHelp
        {
            get
            {
                return ResourceManager.GetString("JouleNotConnectedHelp", resourceCulture);
            }
        }
    }
}
