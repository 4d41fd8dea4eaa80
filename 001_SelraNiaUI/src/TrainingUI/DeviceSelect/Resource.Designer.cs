namespace SelraNia.UI.TrainingUI.DeviceSelect
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed accessors over the embedded resource file SelraNia.UI.TrainingUI.DeviceSelect.Resource.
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
                    resourceMan = new ResourceManager("SelraNia.UI.TrainingUI.DeviceSelect.Resource", typeof(Resource).Assembly);
                return resourceMan;
            }
        }

        internal static string NoDeviceSelectTitle
        {
            get
            {
                return ResourceManager.GetString("NoDeviceSelectTitle", resourceCulture);
            }
        }

        internal static string NoDeviceSelectText
        {
            get
            {
                return ResourceManager.GetString("NoDeviceSelectText", resourceCulture);
            }
        }

        internal static string NoDeviceSelectHelp
        {
            get
            {
                return ResourceManager.GetString("NoDeviceSelectHelp", resourceCulture);
            }
        }

        internal static string NextDeviceNotSelectedTitle
        {
            get
            {
                return ResourceManager.GetString("NextDeviceNotSelectedTitle", resourceCulture);
            }
        }

        internal static string NextDeviceNotSelectedText
        {
            get
            {
                return ResourceManager.GetString("NextDeviceNotSelectedText", resourceCulture);
            }
        }

        internal static string NextDeviceNotSelectedHelp
        {
            get
            {
                return ResourceManager.GetString("NextDeviceNotSelectedHelp", resourceCulture);
            }
        }

        internal static string NextDeviceSelectTitle
        {
            get
            {
                return ResourceManager.GetString("NextDeviceSelectTitle", resourceCulture);
            }
        }

        internal static string NextDeviceSelectText
        {
            get
            {
                return ResourceManager.GetString("NextDeviceSelectText", resourceCulture);
            }
        }

        internal static string NextDeviceSelectHelp
        {
            get
            {
                return ResourceManager.GetString("NextDeviceSelectHelp", resourceCulture);
            }
        }

        internal static string BadStickMessageTitle
        {
            get
            {
                return ResourceManager.GetString("BadStickMessageTitle", resourceCulture);
            }
        }

        internal static string BadStickMessageText
        {
            get
            {
                return ResourceManager.GetString("BadStickMessageText", resourceCulture);
            }
        }

        internal static string BadStickMessageHelp
        {
            get
            {
                return ResourceManager.GetString("BadStickMessageHelp", resourceCulture);
            }
        }

        internal static string BLEMoreHRMTitle
        {
            get
            {
                return ResourceManager.GetString("BLEMoreHRMTitle", resourceCulture);
            }
        }

        internal static string BLEMoreHRMText
        {
            get
            {
                return ResourceManager.GetString("BLEMoreHRMText", resourceCulture);
            }
        }

        internal static string BLEMoreHRMHelp
        {
            get
            {
                return ResourceManager.GetString("BLEMoreHRMHelp", resourceCulture);
            }
        }

        internal static string BLEMoreTrainerTitle
        {
            get
            {
                return ResourceManager.GetString("BLEMoreTrainerTitle", resourceCulture);
            }
        }

        internal static string BLEMoreTrainerText
        {
            get
            {
                return ResourceManager.GetString("BLEMoreTrainerText", resourceCulture);
            }
        }

        internal static string BLEMoreTrainerHelp
        {
            get
            {
                return ResourceManager.GetString("BLEMoreTrainerHelp", resourceCulture);
            }
        }

        internal static string BLEMorePowerTitle
        {
            get
            {
                return ResourceManager.GetString("BLEMorePowerTitle", resourceCulture);
            }
        }

        internal static string BLEMorePowerText
        {
            get
            {
                return ResourceManager.GetString("BLEMorePowerText", resourceCulture);
            }
        }

        internal static string BLEMorePowerHelp
        {
            get
            {
                return ResourceManager.GetString("BLEMorePowerHelp", resourceCulture);
            }
        }

        internal static string BleDevicesCount
        {
            get
            {
                return ResourceManager.GetString("BleDevicesCount", resourceCulture);
            }
        }

        internal static string DeviceNotUsed
        {
            get
            {
                return ResourceManager.GetString("DeviceNotUsed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap RU_together
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("RU_together", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap chest_strap
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("chest_strap", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap cadence
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("cadence", resourceCulture);
            }
        }
    }
}
