/*
 * Draws one track as a ground-clamped KML line and reports which track point was clicked.
 * LoadTrack, used by both the constructor and the Track setter, turns the altitude points into a
 * KML document and attaches it to the globe. It then swaps that document in for any previous one
 * while keeping the previous one's visibility. A mouse down looks up the track point nearest the
 * click and raises onPointClick with it.
 */
using System;
using System.Collections.Generic;
using GoogleEarth.UI;
using GEPlugin;
using Data.Track;
using System.Globalization;

namespace GoogleEarth.GEObjects.Track
{
    /// <summary>
    /// Я бы сказал, что является простой реализацией!
    /// </summary>
    public class GETrackLine : GEwinObject
    {
        /// <summary>
        /// Set at the start of every LoadTrack, before parsing, so it already holds the new track
        /// even if the KML step then fails.
        /// </summary>
        Data.Track.Track track;
        /// <summary>
        /// The document currently on the globe; until a load succeeds it is null, so Visible reads
        /// as false and writes are reported as failures.
        /// </summary>
        private IKmlDocument doc;

        private void LoadTrack(Data.Track.Track t)
        {
            try
            {
                track = t;
                MouseClickEnabled = false;
                //Преобразуем список точек в Kml документ
                System.IO.StringWriter sw = new System.IO.StringWriter();
                // The track name is XML-escaped before it is inserted into the KML.
                sw.Write(@"<Document><name>LineStyle.kml</name><open>1</open><Style id=""linestyleExample""><LineStyle><color>66FF0000</color><width>10</width><outline>1</outline></LineStyle><BalloonStyle><textColor>ff000000</textColor><displayMode>hide</displayMode></BalloonStyle></Style><Placemark><name>"
                    + System.Security.SecurityElement.Escape(t.Name) + @"</name><styleUrl>#linestyleExample</styleUrl><LineString><extrude>0</extrude><tessellate>1</tessellate><altitudeMode>clampToGround</altitudeMode><coordinates>");
                // Each point is written as longitude,latitude,altitude in invariant culture with a
                // trailing space, so a point at 14.5, 50.1 and 230 m becomes "14.5,50.1,230 "
                // whatever the current culture.
                foreach (AltitudePoint point in track.AltitudePoints)
                {
                    sw.Write(point.Longitude.ToString(CultureInfo.InvariantCulture));
                    sw.Write("," + point.Latitude.ToString(CultureInfo.InvariantCulture));
                    sw.Write("," + point.Altitude.ToString(CultureInfo.InvariantCulture) + " ");
                }
                sw.Write("</coordinates></LineString></Placemark></Document>");
                // The new document is appended before the old one is removed, and the old one's
                // visibility is read first so that a reload keeps the line shown or hidden; on the
                // first load it defaults to shown.
                IKmlObject o = plugin.Plugin.parseKml(sw.ToString());
                plugin.Plugin.getFeatures().appendChild(o);
                bool visibility = true;
                if (doc != null)
                {
                    visibility = Visible;
                    plugin.Plugin.getFeatures().removeChild(doc);
                    soucasti.Remove((GEEventEmitterCoClass)(object)doc);
                }
                doc = (IKmlDocument)o;
                soucasti.Add((GEEventEmitterCoClass)(object)doc);
                Visible = visibility;
                sw.Close();
                sw.Dispose();
            }
            catch (Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }
        }

        public event AltitudePointAction onPointClick;
        /// <summary>
        /// Для вызова конструктора необходим Data.Track.Track. Именно ПРЯМОЙ трэк! Не сокращённый и без перестроения точек!<para/>
        /// Вообще лучше не связывать этот класс с плагином и использовать контроллер, но данная реализация приведена для ознакомления.
        /// </summary>
        /// <param name="t">Data.Track.Track - track</param>
        /// <param name="p">плагин</param>
        public GETrackLine(Data.Track.Track t, GooglePlug p)
            : base(p)
        {
            LoadTrack(t);

            // Visible is set again after loading, so a new line always starts shown, and mouse
            // down is enabled to drive onPointClick.
            Visible = true;
            MouseDownEnabled = true;
        }

        protected internal override void InternalMouseDown(GEMouseEventArgs e)
        {
            base.InternalMouseDown(e);
            // The click's latitude and longitude pick the nearest track point; no event is raised
            // when none is found or nobody is listening.
            AltitudePoint point = track.GetNearestPoint(e.latitude, e.longitude);
            if (point != null && onPointClick != null)
                onPointClick(point);
        }

        /// <summary>
        /// Используя Track можно перезагрузить трек
        /// </summary>
        public Data.Track.Track Track
        {
            get 
            {
                return track;
            }
            set
            {
                // Assigning the same track or null changes nothing, and any other track rebuilds
                // the line.
                if (track == value || value == null)
                    return;
                LoadTrack(value);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public bool Visible
        {
            get
            {
                try
                {
                    return doc.getVisibility() == 1;
                }
                catch (Exception ex)
                {
                    if (plugin != null)
                        plugin.CallGoogleFail(ex);
                    return false;
                }
            }
            set
            {
                try
                {
                    // Convert.ToInt16 turns true into 1 and false into 0, matching the == 1 test
                    // in the getter.
                    if (value)
                        doc.setVisibility(Convert.ToInt16(true));
                    else
                        doc.setVisibility(Convert.ToInt16(false));
                }
                catch (Exception ex)
                {
                    if (plugin != null)
                        plugin.CallGoogleFail(ex);
                }
            }
        }
    }
}
