/*
 * Wraps the plugin's globe object and exposes it through GEGlobe, which GE_Finder uses for ground
 * altitude lookups. If the plugin call fails, the failure is reported and globe may stay null.
 */
using System;
using GEPlugin;
using GoogleEarth.UI;

namespace GoogleEarth.GEObjects
{
    /// <summary>
    /// Represents Earth
    /// </summary>
    public class GewinGlobe : GEwinObject
    {
        private GEGlobeCoClass globe;

        public GewinGlobe(GooglePlug p)
            : base(p)
        {
            try
            {
                globe = plugin.Plugin.getGlobe();
                // Casting through object lets the compiler accept the conversion between the two
                // COM classes; the type is checked at run time.
                soucasti.Add((GEEventEmitterCoClass)(object)globe);
            }
            catch (Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }
        }

        public GEGlobeCoClass GEGlobe
        {
            get
            {
                return globe;
            }
        }




    }
}
