/*
 * Shows the tracks from a TrackNetManager on the globe as two KML documents, one with a placemark
 * per track and one with a flag per country labelled with its track count. On each OnUpdate both
 * documents are thrown away and rebuilt. Each track placemark is registered under an id of the
 * form t_{update}_{GID}, which maps back to a GETrackLocationPoint. While the list is globally
 * visible, one of the two documents is shown, chosen by TracksLayerVisible. Clicking a track point
 * raises TrackClick with that track, and plugin errors are routed to CallGoogleFail.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GoogleEarth.UI;
using Data.Track;
using GEPlugin;

namespace GoogleEarth.GEObjects.Track
{
    public class GENetTracksList : GEwinObject
    {
        KmlDocumentCoClass docTracks;
        KmlDocumentCoClass docFlags;
        TrackNetManager manager;
        TracksManager locManager;
        TrackNetManagerAction netUpdateHandler;
        /// <summary>
        /// Counts rebuilds and is part of every placemark id, so ids from one rebuild do not
        /// collide with those of the previous one; Dispose and the next rebuild use it to find the
        /// entries to remove.
        /// </summary>
        int updateNum;
        string[] countryNames;
        List<GETrackLocationPoint> tracksPoints = new List<GETrackLocationPoint>();
        /// <summary>
        /// Kept as 1 or 0 rather than bool because it is passed straight to setVisibility for the
        /// tracks document.
        /// </summary>
        int trackLayerVisible = 1;
        int selectedtrackGID = -1;
        bool globalVisible = true;

        public event TrackNetInfoAction TrackClick;


        public bool GlobalVisible {
            get { return globalVisible; }
            set
            {
                // An unchanged value returns early. When the list is visible and the flags exist,
                // the tracks document is shown and the flags hidden if the track layer is on, and
                // the reverse if it is off; otherwise both are hidden.
                if (globalVisible == value)
                    return;
                globalVisible = value;
                try
                {
                    if(docFlags != null && globalVisible)
                    {
                        if (TracksLayerVisible)
                        {
                            docFlags.setVisibility(0);
                            docTracks.setVisibility(1);
                        }
                        else
                        {
                            docFlags.setVisibility(1);
                            docTracks.setVisibility(0);    
                        }
                    }
                    else
                        if (docTracks != null)
                        {
                            docFlags.setVisibility(0);
                            docTracks.setVisibility(0);
                        }
                }
                catch (Exception ex)
                {
                    if (plugin != null)
                        plugin.CallGoogleFail(ex);
                }
            }
        }
        public int SelectedTrackGID {
            get { return selectedtrackGID; }
            set
            {
                selectedtrackGID = value;
                // Iterates over a copy so that changes to tracksPoints while SelectedTrack is
                // being set cannot break the enumeration; a point is flagged only when its GID
                // equals the new value.
                GETrackLocationPoint[] trcks = new GETrackLocationPoint[tracksPoints.Count];
                tracksPoints.CopyTo(trcks, 0);
                foreach (GETrackLocationPoint trck in trcks)
                    trck.SelectedTrack = trck.Track.GID == selectedtrackGID;
            }
        }
        public bool TracksLayerVisible
        {
            get { return trackLayerVisible == 1; }
            set
            {
                // Unlike GlobalVisible, this setter does not skip an unchanged value, and the
                // choice is stored even when there are no documents yet or the list is hidden, so
                // the next rebuild applies it.
                try
                {
                    if (value)
                        trackLayerVisible = 1;
                    else
                        trackLayerVisible = 0;
                    if(docFlags != null && globalVisible)
                    {
                        if (TracksLayerVisible)
                        {
                            docFlags.setVisibility(0);
                            docTracks.setVisibility(1);
                        }
                        else
                        {
                            docFlags.setVisibility(1);
                            docTracks.setVisibility(0);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (plugin != null)
                        plugin.CallGoogleFail(ex);
                }
            }
        }


        public GENetTracksList(GooglePlug p, TrackNetManager manager, TracksManager locManager, string[] cntryNames, bool trackLayerVisible)
        : base(p)
        {
            countryNames = new string[cntryNames.Length];
            cntryNames.CopyTo(countryNames, 0);

            this.manager = manager;
            this.locManager = locManager;
            if (trackLayerVisible)
                this.trackLayerVisible = 1;
            else
                this.trackLayerVisible = 0;
            // The handler is kept in a field so that Dispose can unsubscribe the same delegate,
            // and it is called once here so that the documents exist right after construction.
            netUpdateHandler = new TrackNetManagerAction(manager_OnUpdate);
            manager.OnUpdate += netUpdateHandler;
            manager_OnUpdate(manager);
        }

        public override void Dispose()
        {
            if (manager != null)
            {
                manager.OnUpdate -= netUpdateHandler;
                manager = null;
            }
            if (docTracks != null)
            {
                try
                {
                    plugin.Plugin.getFeatures().removeChild(docFlags);
                    plugin.Plugin.getFeatures().removeChild(docTracks);

                    // Ids were registered with the current updateNum, so the same number rebuilds
                    // the keys to remove; plugin errors during removal are ignored, and the point
                    // list is cleared regardless.
                    foreach (GETrackLocationPoint item in tracksPoints)
                        plugin.objectsIDTable.Remove("t_" + updateNum.ToString() + "_" + item.Track.GID.ToString());
                    soucasti.Clear();
                }
                catch
                {
                };
                tracksPoints.Clear();
            }
            docFlags = null;
            docTracks = null;
            base.Dispose();
        }


        protected internal override void InternalMouseUp(GEMouseEventArgs e)
        {
            base.InternalMouseUp(e);
        }

        void manager_OnUpdate(TrackNetManager m)
        {
            try
            {
                // The counter is raised before the old documents are dropped, which is why their
                // ids are rebuilt below with updateNum - 1.
                updateNum++;
                if (docTracks != null)
                {
                    try
                    {
                        docFlags.setVisibility(0);
                        docFlags.setVisibility(0);
                        plugin.Plugin.getFeatures().removeChild(docFlags);
                        plugin.Plugin.getFeatures().removeChild(docTracks);
                        foreach (GETrackLocationPoint item in tracksPoints)
                            plugin.objectsIDTable.Remove("t_" + (updateNum - 1).ToString() + "_" + item.Track.GID.ToString());
                    }
                    catch { };
                    soucasti.Clear();
                    tracksPoints.Clear();
                }
                docFlags = null;
                docTracks = null;

                // Counts tracks per country while the track placemarks are written; a country seen
                // three times ends with a count of 3, which later appears in its flag label.
                Dictionary<int, int> countryTracks = new Dictionary<int, int>();
                StringBuilder sb = new StringBuilder();
                sb.Append(@"<Document id = ""doc" + updateNum.ToString() + @"""><name>nettracks" + updateNum.ToString() + @".kml</name><open>1</open><Style id=""linestyleExample""><LineStyle><color>66FF0000</color><width>10</width><outline>1</outline></LineStyle></Style>");

                foreach (TrackNetInfo item in manager.Tracks)
                {
                    int cnt;
                    if (countryTracks.ContainsKey(item.CountryID))
                    {
                        cnt = countryTracks[item.CountryID];
                        cnt++;
                        countryTracks.Remove(item.CountryID);
                        countryTracks.Add(item.CountryID, cnt);
                    }
                    else 
                        countryTracks.Add(item.CountryID, 1);

                    // Tracks that locManager also finds by GID get the local icon, and the others
                    // get the net icon. Coordinates pass through ToString and a comma-to-dot
                    // replacement so that a decimal-comma culture still writes dotted numbers. The
                    // last argument is the placemark id, for example t_7_42 for rebuild 7 and GID
                    // 42.
                    if (locManager.GetTrackByGID(item.GID) != null)
                        sb.Append(string.Format(Resource.placemark, Data.Utils.XMlEscape(item.Name), Program.AADR_WEBSERVICE + "/imgs/bellelio3/track_local.png", Program.AADR_WEBSERVICE + "/imgs/bellelio3/track_local.png", item.Longitude.ToString().Replace(",", "."), item.Latitude.ToString().Replace(",", "."), 1, "t_" + updateNum.ToString() + "_" + item.GID.ToString()));
                    else
                        sb.Append(string.Format(Resource.placemark, Data.Utils.XMlEscape(item.Name), Program.AADR_WEBSERVICE + "/imgs/bellelio3/track_net.png", Program.AADR_WEBSERVICE + "/imgs/bellelio3/track_net.png", item.Longitude.ToString().Replace(",", "."), item.Latitude.ToString().Replace(",", "."), 1, "t_" + updateNum.ToString() + "_" + item.GID.ToString()));
                }
                sb.Append(@"</Document>");
                // The tracks document takes the stored layer flag directly as its visibility, or 0
                // when the whole list is hidden.
                docTracks = (KmlDocumentCoClass)plugin.Plugin.parseKml(sb.ToString());
                if (globalVisible)
                    docTracks.setVisibility(trackLayerVisible);
                else
                    docTracks.setVisibility(0);

                foreach (TrackNetInfo item in manager.Tracks)
                {
                    // Each placemark is found again by the id written into the KML and wrapped in
                    // a GETrackLocationPoint. The point is taken out of plugin.winObjects and
                    // registered in objectsIDTable under that id instead, with its mouse-up routed
                    // to p_mouseUp.
                    KmlPlacemarkCoClass pl = (KmlPlacemarkCoClass)docTracks.getElementById("t_" + updateNum.ToString() + "_" + item.GID.ToString());
                    GETrackLocationPoint trackpnt = new GETrackLocationPoint(item, plugin, pl, locManager.GetTrackByGID(item.GID) != null);
                    trackpnt.mouseUp +=new GEMouseEvent(p_mouseUp);
                    plugin.winObjects.Remove(trackpnt);
                    plugin.objectsIDTable.Add("t_" + updateNum.ToString() + "_" + item.GID.ToString(), trackpnt);
                    tracksPoints.Add(trackpnt);
                }

                plugin.Plugin.getFeatures().appendChild(docTracks);

                sb = new StringBuilder();
                sb.Append(@"<Document><name>nettracks.kml</name><open>1</open><Style id=""linestyleExample""><LineStyle><color>66FF0000</color><width>10</width><outline>1</outline></LineStyle></Style>");
                foreach (CountryNetInfo item in manager.Countries)
                {
                    // A country with no tracks gets a count of 0, and a country whose ID is not
                    // below the number of country names gets no flag at all.
                    int cnt = 0;
                    if (countryTracks.ContainsKey(item.ComutryID))
                        cnt = countryTracks[item.ComutryID];
                    // The label is the country name, a space and the track count; the flag icon
                    // path is built from the country ID.
                    if (item.ComutryID < countryNames.Length)
                        sb.Append(string.Format(Resource.placemarkFlag, countryNames[item.ComutryID] + " " + cnt.ToString(), Program.AADR_WEBSERVICE + "/imgs/flags/cnt" + item.ComutryID.ToString() + ".png", item.Longitude.ToString().Replace(",", "."), item.Latitude.ToString().Replace(",", ".")));

                }
                sb.Append(@"</Document>");
                docFlags = (KmlDocumentCoClass)plugin.Plugin.parseKml(sb.ToString());
                // Flags are shown only when the list is visible and the track layer is off, which
                // is the inverse of the tracks document.
                if (globalVisible)
                {
                    if (trackLayerVisible == 1)
                        docFlags.setVisibility(0);
                    else
                        docFlags.setVisibility(1);
                }
                else
                    docFlags.setVisibility(0);
                
                plugin.Plugin.getFeatures().appendChild(docFlags);
            }
            catch (Exception ex)
            {
                // Any failure in the rebuild is reported to the plugin, and documents not yet
                // parsed by then stay null.
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }

        }

        private void p_mouseUp(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            try
            {
                // The sender must be a GETrackLocationPoint; any other object fails the cast and
                // is reported through CallGoogleFail instead of raising TrackClick.
                GETrackLocationPoint point = (GETrackLocationPoint)TargetObject;
                if (TrackClick != null)
                    TrackClick(point.Track);
            }
            catch (Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }

        }
    }
}
