namespace SelraNia.UI.TrainingUI.DeviceSelect.JouleBox
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed accessors over the embedded resource file SelraNia.UI.TrainingUI.DeviceSelect.JouleBox.Resource.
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
                    resourceMan = new ResourceManager("SelraNia.UI.TrainingUI.DeviceSelect.JouleBox.Resource", typeof(Resource).Assembly);
                return resourceMan;
            }
        }

        internal static string JOULE_USE_KEYBOARD
        {
            get
            {
                return ResourceManager.GetString("JOULE_USE_KEYBOARD", resourceCulture);
            }
        }

        internal static string JOULE_USE_MULTIREMOTE
        {
            get
            {
                return ResourceManager.GetString("JOULE_USE_MULTIREMOTE", resourceCulture);
            }
        }

        internal static string JOULE_USE_JOULE
        {
            get
            {
                return ResourceManager.GetString("JOULE_USE_JOULE", resourceCulture);
            }
        }
    }
}
