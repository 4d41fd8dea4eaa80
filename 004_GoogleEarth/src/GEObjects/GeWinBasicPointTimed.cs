/*
 * Animates a placemark that bounces with shrinking rebounds and then removes itself: a Windows
 * Forms timer ticking every 15 ms updates the point's altitude, and the lifetime is counted from
 * the moment the object is created.
 */
using System;
using GEPlugin;
using GoogleEarth.UI;
using System.Windows.Forms;

namespace GoogleEarth.GEObjects
{
    public class GeWinBasicPointTimed : GewinBasicPoint
    {
        DateTime tmStart = DateTime.Now;
        int limit;
        Timer tmr = new Timer();

        public override void Dispose()
        {
            base.Dispose();
            tmr.Dispose();
        }

        public GeWinBasicPointTimed(GooglePlug p, int seconds)
            : base(p)
        {
            try
            {

                limit = seconds;
                tmr.Interval = 15;
                tmr.Enabled = true;
                tmr.Tick += new EventHandler(tmr_Tick);
                // Start height and ceiling are half the current camera range, and the first upward
                // speed is a fiftieth of that, so a range of 2000 gives 1000 and 20 per tick; if
                // reading the view fails, the field defaults of 500 and -10 remain.
                aTop = (int)(plugin.Plugin.getView().copyAsLookAt(plugin.Plugin.ALTITUDE_RELATIVE_TO_GROUND).getRange() / 2);
                maxtop = aTop;
                vl = aTop / 50;
                pnt.setAltitudeMode(plugin.Plugin.ALTITUDE_RELATIVE_TO_GROUND);
                pnt.setAltitude(500);
            }
            catch (Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }
            
        }

        double maxtop = 500, aTop = 500;
        double vl = -10;
        void tmr_Tick(object sender, EventArgs e)
        {
            aTop += vl;
            vl -= maxtop / 800;
            // Each tick the velocity drops by maxtop/800; on touching the ground the ceiling
            // shrinks to 80% and the point is relaunched, so a ceiling of 1000 becomes 800 with
            // speed 16.
            if (aTop < 0)
            {
                aTop = 0;
                maxtop *= 0.8f;
                vl = maxtop / 50;
            }
            if(aTop > maxtop)
            {
                aTop = maxtop;
                vl = 0;
            }
            pnt.setAltitude(aTop);
            TimeSpan ts = DateTime.Now.Subtract(tmStart);
            if (ts.TotalSeconds > limit)
                Dispose();

        }
    }
}
