/*
 * Draws a ground-clamped polyline in the Earth plugin. Each vertex is kept as a ready-made KML
 * coordinate tuple, and the whole KML Document is regenerated from a fixed prefix and suffix
 * around those tuples. Every point change (AddPoint, SetPoint, RemoveLastPoint, Clear) rebuilds at
 * once unless BeginEdit was called. EndEdit clears that flag and rebuilds once, so a batch of
 * edits costs one parse. Each rebuilt document replaces the previous one both in the plugin's
 * feature list and in soucasti, and an empty point list removes the document altogether.
 */
using System;
using System.Collections.Generic;
using Data.Track;
using GEPlugin;
using GoogleEarth.UI;

namespace GoogleEarth.GEObjects
{
    public class GewinBasicLine : GEwinObject
    {
        /// <summary>
        /// KML text placed before the coordinate tuples; aCoords closes every element it opens.
        /// </summary>
        private string bCoords;
        private string aCoords;

        /// <summary>
        /// One entry per vertex in "lon,lat,alt " form, with a trailing space that separates tuples
        /// inside the coordinates element.
        /// </summary>
        private List<string> coords = new List<string>();

        /// <summary>
        /// The document currently shown in the plugin, or null while nothing is drawn.
        /// </summary>
        private IKmlDocument doc;

        public GewinBasicLine(GooglePlug p)
            : base(p)
        {
            bCoords = "<Document><name>LineStyle.kml</name>"
                + "<open>1</open>"
                + "<Style id=\"linestyleExample\">"
                + "<LineStyle><color>66FF0000</color><width>10</width></LineStyle>"
                + "</Style>"
                + "<Placemark><name>track line</name><styleUrl>#linestyleExample</styleUrl>"
                + "<LineString><extrude>0</extrude>"
                + "<tessellate>1</tessellate>"
                + "<altitudeMode>clampToGround</altitudeMode>" +
                      "<coordinates>";

            aCoords = "</coordinates></LineString></Placemark></Document>";
        }

        /// <summary>
        /// Reused buffer for joining the tuples; it is reallocated only when the vertex count
        /// changes.
        /// </summary>
        string[] str;

        /// <summary>
        /// While true, point changes only update coords, and the plugin is refreshed by EndEdit.
        /// </summary>
        bool editing;

        /// <summary>
        /// Rebuilds the drawn line from coords; all public mutators go through here.
        /// </summary>
        private void RefData()
        {
            try
            {
                // With no vertices, the old document is unregistered and detached from the plugin,
                // and nothing new is parsed.
                if (coords.Count == 0)
                {
                    if (doc != null)
                    {
                        soucasti.Remove((GEEventEmitterCoClass)doc);

                        plugin.Plugin.getFeatures().removeChild(doc);
                        doc = null;
                    }


                    return;
                }

                // CopyTo needs an array at least as long as the list, and an exact length keeps
                // string.Concat from adding stale tuples.
                if (str == null || str.Length != coords.Count)
                {
                    str = new string[coords.Count];
                }

                coords.CopyTo(str);


                // For two points the parsed text contains, for example, <coordinates>16.5,49.2,0
                // 16.6,49.3,0 </coordinates>.
                IKmlObject o = plugin.Plugin.parseKml("" + bCoords + string.Concat(str) + aCoords);

                if (doc != null)
                {
                    // replaceChild swaps the old document for the new one at the same place in the
                    // feature list, and the old one leaves soucasti before the new one is added
                    // below.
                    plugin.Plugin.getFeatures().replaceChild(o, doc);
                    soucasti.Remove((GEEventEmitterCoClass)doc);
                }
                else
                    plugin.Plugin.getFeatures().appendChild(o);

                doc = (IKmlDocument)o;
                soucasti.Add((GEEventEmitterCoClass)doc);
                doc.setVisibility(1);
            }
            catch (Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }
        }



        public void EndEdit()
        {
            editing = false;
            RefData();
        }

        /// <summary>
        /// Clearing while editing only empties the list, and EndEdit then removes the drawn
        /// document.
        /// </summary>
        public void Clear()
        {
            try
            {
                coords.Clear();

                if (!editing)
                    RefData();
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Number of vertices currently stored, drawn or not.
        /// </summary>
        public int Lenght
        {
            get
            {
                return coords.Count;
            }
        }

        public void Show()
        {
            if(doc != null)
            doc.setVisibility(1);
        }

        public void BeginEdit()
        {
            editing = true;
        }

        public bool Visible
        {
            get
            {
                try
                {
                    int i = doc.getVisibility();
                    if (i == 0) return false;
                    else
                        return true;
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
                    int i = 0;
                    if (value) i = 1;

                    if(doc != null)
                    doc.setVisibility(i);
                }
                catch (Exception ex)
                {
                    if (plugin != null)
                        plugin.CallGoogleFail(ex);
                }
            }
        }

        public virtual void AddPoint(double latitude, double longitude, double altitude)
        {
            // Longitude comes first, as KML requires; replacing commas keeps decimal-comma
            // cultures readable, e.g. 14,42 becomes 14.42.
            coords.Add("" + longitude.ToString().Replace(",", ".") + "," + latitude.ToString().Replace(",", ".") + "," + altitude.ToString().Replace(",", ".") + " ");

            if (!editing)
                RefData();
        }

        /// <summary>
        /// Needs at least one point, because on an empty list RemoveAt throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public virtual void RemoveLastPoint()
        {
            coords.RemoveAt(coords.Count - 1);

            if (!editing)
                RefData();
        }

        public virtual void SetPoint(int index, double latitude, double longitide, double altitude)
        {
            int c = coords.Count;

            // An index outside 0..Count-1 is ignored without any change or refresh.
            if (index < 0 || index > (c - 1)) return;

            // Removing and inserting at the same index replaces the vertex while keeping the order
            // of the others.
            coords.RemoveAt(index);
            coords.Insert(index, "" + longitide.ToString().Replace(",", ".") + "," + latitude.ToString().Replace(",", ".") + "," + altitude.ToString().Replace(",", ".") + " ");

            if (!editing)
                RefData();
        }

        public override void Dispose()
        {
            base.Dispose();
        }





    }
}
