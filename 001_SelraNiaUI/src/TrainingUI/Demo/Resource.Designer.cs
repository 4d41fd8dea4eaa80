namespace SelraNia.UI.TrainingUI.Demo
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed accessors over the embedded resource file SelraNia.UI.TrainingUI.Demo.Resource.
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
                    resourceMan = new ResourceManager("SelraNia.UI.TrainingUI.Demo.Resource", typeof(Resource).Assembly);
                return resourceMan;
            }
        }

        internal static string TrackNoNetInfoTitle
        {
            get
            {
                return ResourceManager.GetString("TrackNoNetInfoTitle", resourceCulture);
            }
        }

        internal static string TrackNoNetInfoText
        {
            get
            {
                return ResourceManager.GetString("TrackNoNetInfoText", resourceCulture);
            }
        }

        internal static string TrackNoNetInfoHelp
        {
            get
            {
                return ResourceManager.GetString("TrackNoNetInfoHelp", resourceCulture);
            }
        }

        internal static string TrackNotDownloadedTitle
        {
            get
            {
                return ResourceManager.GetString("TrackNotDownloadedTitle", resourceCulture);
            }
        }

        internal static string TrackNotDownloadedText
        {
            get
            {
                return ResourceManager.GetString("TrackNotDownloadedText", resourceCulture);
            }
        }

        internal static string TrackNotDownloadedHelp
        {
            get
            {
                return ResourceManager.GetString("TrackNotDownloadedHelp", resourceCulture);
            }
        }

        internal static string TrackDownloadingTitle
        {
            get
            {
                return ResourceManager.GetString("TrackDownloadingTitle", resourceCulture);
            }
        }

        internal static string TrackDownloadingText
        {
            get
            {
                return ResourceManager.GetString("TrackDownloadingText", resourceCulture);
            }
        }

        internal static string TrackDownloadingHelp
        {
            get
            {
                return ResourceManager.GetString("TrackDownloadingHelp", resourceCulture);
            }
        }
    }
}
