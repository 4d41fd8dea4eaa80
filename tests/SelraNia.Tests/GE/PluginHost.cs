using System;
using System.IO;
using System.Reflection;
using GEPlugin;
using GoogleEarth.UI;
using Xunit;

namespace SelraNia.Tests.GE
{
    /// <summary>
    /// The globe, editor and video tests make Windows Forms controls and timers and pump messages;
    /// Mono's Windows Forms mixes up message loops run on several threads at once, so these tests
    /// run alone, one after the other.
    /// </summary>
    [CollectionDefinition(PluginHost.Collection, DisableParallelization = true)]
    public class WinFormsCollection { }

    /// <summary>
    /// Plays the Google Earth page's part: hands the stand-in plug-in to GooglePlug the way the
    /// page's script does, through JSInitSuccessCallback_. The data folder is a temp folder.
    /// </summary>
    public static class PluginHost
    {
        public const string Collection = "GE, editor and video (Windows Forms)";

        public static GooglePlug StartGlobe(out GEPluginCoClass plugin)
        {
            string dir = Path.Combine(Path.GetTempPath(), "selrania-ge-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            typeof(global::Data.Utils).GetField("dataPath", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, dir);

            GooglePlug plug = new GooglePlug();
            plugin = new GEPluginCoClass();
            plug.JSInitSuccessCallback_(plugin);
            return plug;
        }

        public static KmlMouseEventCoClass Mouse(int button, double lat, double lon, int x, int y, bool alt)
        {
            return new KmlMouseEventCoClass(button, lat, lon, 0, true, x, y, x, y, alt, false, false);
        }

        public static KmlDocumentCoClass FindDocument(GEPluginCoClass plugin, string name)
        {
            GEFeatureContainerCoClass f = plugin.getFeatures();
            for (int i = 0; i < f.getLength(); i++)
            {
                KmlDocumentCoClass d = f.item(i) as KmlDocumentCoClass;
                if (d != null && d.getName() == name) return d;
            }
            return null;
        }
    }
}
