/*
 * Gives the ANT device-selection UI typed access to its localized strings, such as connection
 * status, sensor labels and upgrade prompts. Each string property looks up its own key through one
 * shared ResourceManager, which is created on first use. An optional Culture override is passed to
 * every lookup.
 */
namespace SelraNia.UI.TrainingUI.DeviceSelect.ANT
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;


    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resource
    {
        // Fields
        private static System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// Stays null until the ResourceManager property is first read, and is then reused for
        /// every later lookup.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

        // Methods
        internal Resource()
        {
        }

        // Properties
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }   
            set
            {
                // The new value affects all later lookups from every property. Null, the initial
                // value, makes ResourceManager use the current thread's UI culture.
                resourceCulture = value;
            }
        }

        internal static string ANTDisconnected
        {
            get
            {
                // The same lookup pattern holds for each string property. If a key exists neither
                // for the chosen culture nor in the neutral resources, GetString returns null.
                return ResourceManager.GetString("ANTDisconnected", resourceCulture);
            }
        }

        internal static string ANTReady
        {
            get
            {
                return ResourceManager.GetString("ANTReady", resourceCulture);
            }
        }

        internal static string LowEndUpgradeHelp
        {
            get
            {
                return ResourceManager.GetString("LowEndUpgradeHelp", resourceCulture);
            }
        }

        internal static string LowEndUpgradeText
        {
            get
            {
                return ResourceManager.GetString("LowEndUpgradeText", resourceCulture);
            }
        }

        internal static string LowEndUpgradeTitle
        {
            get
            {
                return ResourceManager.GetString("LowEndUpgradeTitle", resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is built lazily, so it is only constructed once some string is
                // actually requested.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded resource's namespace-qualified name in
                    // this assembly. If it does not, lookups throw
                    // MissingManifestResourceException.
                    Resource.resourceMan = new System.Resources.ResourceManager("SelraNia.UI.TrainingUI.DeviceSelect.ANT.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string SpeedSensor
        {
            get
            {
                return ResourceManager.GetString("SpeedSensor", resourceCulture);
            }
        }

        internal static string SpeedSensorDescr
        {
            get
            {
                return ResourceManager.GetString("SpeedSensorDescr", resourceCulture);
            }
        }

        internal static string SRMProfiNeedHelp
        {
            get
            {
                return ResourceManager.GetString("SRMProfiNeedHelp", resourceCulture);
            }
        }

        internal static string SRMProfiNeedText
        {
            get
            {
                // The SRMProfiNeed Title, Text and Help keys are separate entries, so each must be
                // present in the resources on its own.
                return ResourceManager.GetString("SRMProfiNeedText", resourceCulture);
            }
        }

        internal static string SRMProfiNeedTitle
        {
            get
            {
                return ResourceManager.GetString("SRMProfiNeedTitle", resourceCulture);
            }
        }
    }

 
}
