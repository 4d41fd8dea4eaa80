namespace SelraNia
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal class Resource
    {
        private static CultureInfo resourceCulture;
        private static ResourceManager resourceMan;

        internal Resource()
        {
        }

        internal static Icon talrodorvt
        {
            get
            {
                return (Icon) ResourceManager.GetObject("talrodorvt", resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string NotCorrectLastExit
        {
            get
            {
                return ResourceManager.GetString("NotCorrectLastExit", resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("SelraNia.Resource", typeof(Resource).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        internal static string RecordsDirCreateFail
        {
            get
            {
                return ResourceManager.GetString("RecordsDirCreateFail", resourceCulture);
            }
        }

        internal static string SettingFixingError
        {
            get
            {
                return ResourceManager.GetString("SettingFixingError", resourceCulture);
            }
        }

        internal static string SettingsCorupted
        {
            get
            {
                return ResourceManager.GetString("SettingsCorupted", resourceCulture);
            }
        }

        internal static Icon univetsystem3
        {
            get
            {
                return (Icon) ResourceManager.GetObject("univetsystem3", resourceCulture);
            }
        }

        internal static string UnknownFatalError
        {
            get
            {
                return ResourceManager.GetString("UnknownFatalError", resourceCulture);
            }
        }

        internal static string UsersDirCreateFail
        {
            get
            {
                return ResourceManager.GetString("UsersDirCreateFail", resourceCulture);
            }
        }

        internal static Icon evrinia
        {
            get
            {
                return (Icon) ResourceManager.GetObject("evrinia", resourceCulture);
            }
        }
    }
}
