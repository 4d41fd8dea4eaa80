/*
 * Places a marker for one other rider of a net ride on a track, drawn with a racer icon and
 * labelled with the rider's name. RefreshPosition runs once at construction and again whenever new
 * rider data arrives. Each time, it sets the label and the distance along the track.
 */
using System;
using Data.NetTraining.NetProfileRide;
using GEPlugin;
using GoogleEarth.UI;
using GoogleEarth.GEObjects.Track;

namespace GoogleEarth.GEObjects.GETraining
{
    /// <summary>
    /// Position of another rider of a net ride on the track, labelled with the rider's name.
    /// </summary>
    public class GENetTrainingPosition : GETrackPositionPoint
    {
        private NetProfileRider rider;

        public GENetTrainingPosition(GooglePlug p, NetProfileRider r, Data.Track.Track t)
            : base(t, p)
        {
            try
            {
                rider = r;

                IKmlIcon ic = p.Plugin.createIcon("");
                ic.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/racer.png");

                KmlStyleCoClass nst = p.Plugin.createStyle("");
                // With fraction units, x 0.5 and y 0 anchor the centre of the icon's bottom edge
                // on the point, following KML hotspot rules.
                nst.getIconStyle().getHotSpot().setX(0.5);
                nst.getIconStyle().getHotSpot().setY(0);
                nst.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
                nst.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);
                nst.getIconStyle().setScale(1);
                nst.getIconStyle().setIcon(ic);
                nst.getLabelStyle().setScale(1);
                SetStyle(nst, nst);

                // Another rider's marker follows the ride's data only; it is not dragged.
                MouseDownEnabled = false;
                RefreshPosition(r);
            }
            catch (Exception ex)
            {
                // Any failure while building the style goes to the plugin's failure handler, if
                // the base has a plugin.
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }
        }

        public NetProfileRider Rider
        {
            get { return rider; }
        }

        public void RefreshPosition(NetProfileRider r)
        {
            // Replaces the stored rider, so Rider always returns the data from the latest refresh.
            rider = r;
            Text = r.UserName;
            Distance = r.Distance;
        }
    }
}
