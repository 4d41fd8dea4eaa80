/*
 * Wraps the plugin's window as an event-emitting object so that the screen itself reports mouse
 * down, move and up; setup failures go to CallGoogleFail instead of being thrown.
 */
using System;
using GEPlugin;
using GoogleEarth.UI;

namespace GoogleEarth.GEObjects
{
    public class GewinScreen : GEwinObject
    {
        GEWindowCoClass win;
        public GewinScreen(GooglePlug p)
            : base(p)
        {
            try
            {
                win = plugin.Plugin.getWindow();
                soucasti.Add((GEEventEmitterCoClass)(object)win);
                MouseUpEnabled = true;
                MouseMoveEnabled = true;
                MouseDownEnabled = true;
            }
            catch (Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }
        }
    }
}
