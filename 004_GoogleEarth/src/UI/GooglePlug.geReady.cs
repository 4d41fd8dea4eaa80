using GEPlugin;
using GoogleEarth.GEObjects;

namespace GoogleEarth.UI
{
    public partial class GooglePlug
    {
        /// <summary>
        /// Called through JSInitSuccessCallback_ when the page has loaded the plug-in: keeps the
        /// plug-in, creates the globe, screen and position objects and the basic point style, and
        /// subscribes the plug-in's events. The init timer then reports the end of the init.
        /// </summary>
        private void geReady(object o)
        {
            try
            {
                plugin = (GEPluginCoClass)o;

                globe = new GewinGlobe(this);
                scr = new GewinScreen(this);
                position = new GE_Position(this);

                styleBasicPointNormal = plugin.createStyle("");
                styleBasicPointNormal.getIconStyle().getHotSpot().setX(0.5);
                styleBasicPointNormal.getIconStyle().getHotSpot().setY(0);
                styleBasicPointNormal.getIconStyle().getHotSpot().setXUnits(plugin.UNITS_FRACTION);
                styleBasicPointNormal.getIconStyle().getHotSpot().setYUnits(plugin.UNITS_FRACTION);
                styleBasicPointNormal.getBalloonStyle().setDisplayMode(plugin.DISPLAY_HIDE);
                styleBasicPointHighLight = styleBasicPointNormal;

                plugin.eventGEEventEmitterClick += plugin_eventGEEventEmitterClick;
                plugin.eventGEEventEmitterDblclick += plugin_eventGEEventEmitterDblclick;
                plugin.eventGEEventEmitterMousedown += plugin_eventGEEventEmitterMousedown;
                plugin.eventGEEventEmitterMouseup += plugin_eventGEEventEmitterMouseup;
                plugin.eventGEEventEmitterMousemove += plugin_eventGEEventEmitterMousemove;
                plugin.eventGEEventEmitterMouseover += plugin_eventGEEventEmitterMouseover;
                plugin.eventGEEventEmitterMouseout += plugin_eventGEEventEmitterMouseout;
                plugin.eventGEPluginBalloonclose += plugin_eventGEPluginBalloonclose;

                installfailed = false;
                initializing = false;
                geIsReady = true;
            }
            catch (System.Exception ex)
            {
                Program.ProgramError(ex);
                geFailed();
            }
        }
    }
}
