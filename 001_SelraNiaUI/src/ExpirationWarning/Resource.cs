using System.Diagnostics;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.ComponentModel;

namespace SelraNia.UI.ExpirationWarning
{
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resource
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals((object)SelraNia.UI.ExpirationWarning.Resource.resourceMan, (object)null))
                {
                    ResourceManager manager = new ResourceManager("SelraNia.UI.ExpirationWarning.Resource", typeof(SelraNia.UI.ExpirationWarning.Resource).Assembly);
                    SelraNia.UI.ExpirationWarning.Resource.resourceMan = manager;
                }
                return SelraNia.UI.ExpirationWarning.Resource.resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.resourceCulture; 
            }
            set 
            { 
                SelraNia.UI.ExpirationWarning.Resource.resourceCulture = value; 
            }
        }

        internal Resource()
        {
        }

        internal static string DistributionHome
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("DistributionHome", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string DistributionProfi
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("DistributionProfi", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string LicecneStateExpired
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("LicecneStateExpired", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string LicenceStateOK
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("LicenceStateOK", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string LicenceTypeNormal
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("LicenceTypeNormal", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string LicenceTypeTest
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("LicenceTypeTest", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string Period12
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("Period12", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string Period24
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("Period24", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string Period6
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("Period6", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string SetUpNotAllHelp
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("SetUpNotAllHelp", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string SetUpNotAllText
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("SetUpNotAllText", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string SetUpNotAllTitle
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("SetUpNotAllTitle", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string TitleExpired
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("TitleExpired", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string TitleExtendConfirm
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("TitleExtendConfirm", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string TitleNormal
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("TitleNormal", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string TitleWarining
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("TitleWarining", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string UpgradeFailHelp
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("UpgradeFailHelp", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string UpgradeFailText
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("UpgradeFailText", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string UpgradeFailTitle
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("UpgradeFailTitle", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string UpgradeSuccessText
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("UpgradeSuccessText", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string UpgradeSuccessTitle
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("UpgradeSuccessTitle", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }

        internal static string UpgradeSucessHelp
        {
            get
            {
                return SelraNia.UI.ExpirationWarning.Resource.ResourceManager.GetString("UpgradeSucessHelp", SelraNia.UI.ExpirationWarning.Resource.resourceCulture);
            }
        }
    }
}
