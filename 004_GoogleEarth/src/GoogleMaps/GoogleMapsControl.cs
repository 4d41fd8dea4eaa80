/*
 * Hosts a WebBrowser that loads a map page and links it to Track data in both directions. Outward,
 * the class pushes the play track, the edit track's altitude, interest and video points, sync
 * markers, and user and partner positions into page scripts through InvokeScript. Inward, the page
 * calls the public methods when it is ready, when markers are created, dragged, clicked or
 * deleted, and when its lookups for altitudes, routes or addresses return. Collection events on
 * the edit track keep the page's markers in step, with each point identified by its GetHashCode
 * value. A 3-second timer throttles position updates and sends queued altitude lookups in batches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Data.Track;
using System.Globalization;
using Data;
using System.Drawing;
using GoogleEarth.GEObjects.Editor;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using GoogleEarth.UI;
using System.Security.Permissions;

namespace GoogleEarth.GoogleMaps
{
    /// <summary>
    /// The integer values are what setEditMode receives through (int)editMode, so renumbering a
    /// member changes what the page is told.
    /// </summary>
    public enum GoogleMapsControlEditMode
    {
        /// <summary>
        /// Zero is the default, so a new control starts in TrackPlay until EditMode is set.
        /// </summary>
        TrackPlay=0,
        AltPointsEdit=1,
        InterestPointsEdit=2,
        Sync=3,
        VideoPointsEDit=4

    }
    /// <summary>
    /// WinForms requires a ComVisible class for WebBrowser.ObjectForScripting, which the
    /// constructor sets to this so page script can call the public methods here.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class GoogleMapsControl
    {
        /// <summary>
        /// Carries a track distance, in the same units as AltitudePoint.Distance, to the sync and
        /// user-position listeners.
        /// </summary>
        public delegate void DoubleAction(double d);

        #region Events definition

        /// <summary>
        /// Raised with null event args after each change to the edit track's geometry: page-side
        /// create, move or delete, menu insertion, and the route and address callbacks.
        /// </summary>
        public event EventHandler OnStepCreatedAction;
        /// <summary>
        /// Raised for left and right clicks on altitude markers; this class never sets Selected on
        /// altitude points itself and leaves that to subscribers.
        /// </summary>
        public event TrackPoint.TrackPointAction onPointSingleSelectInMap;
        /// <summary>
        /// Raised on a left click on a video marker; unlike a right click, the point's Selected
        /// flag is not touched here.
        /// </summary>
        public event TrackPoint.TrackPointAction onVideoPointSingleSelectInMap;
        /// <summary>
        /// Raised by the interest-point context menu after the new point has already been added to
        /// the edit track.
        /// </summary>
        public event InterestingPointAction InterestPointCreated;
        /// <summary>
        /// Raised by the video-point context menu after the new point has been added to the edit
        /// track.
        /// </summary>
        public event TrackPoint.TrackPointAction VideoPointCreated;
        /// <summary>
        /// Raised only from SyncPosMove, when the page drags a sync marker; assigning
        /// SyncStartDistance does not raise it.
        /// </summary>
        public event DoubleAction OnSyncStartChanged;
        public event DoubleAction OnSyncEndChanged;
        /// <summary>
        /// Raised from UserPositionMove with the distance of the track point nearest to the
        /// reported position.
        /// </summary>
        public event DoubleAction OnUserPosDistanceChanged;
        /// <summary>
        /// Raised at the end of GoogleMapsLoaded, after any stored tracks have been replayed to the
        /// page.
        /// </summary>
        public event EventHandler onGoogleMapsPrepared;
        public event EventHandler onGoogleEarthClick;

        /// <summary>
        /// Distance of sync marker 0 along the edit track.
        /// </summary>
        public double SyncStartDistance
        {
            get
            {
                return syncStartDist;
            }
            // An equal value is ignored. Otherwise the new value is stored first, and the marker
            // moves only if GetLatLonFromDest can resolve the distance. If the lookup fails, the
            // property still reports the new value while the marker stays where it was.
            set
            {
                if (syncStartDist == value)
                    return;
                syncStartDist = value;
                double lat, lon, alt;
                if (!editTrack.GetLatLonFromDest(syncStartDist, out lat, out lon, out alt))
                    return;
                web.Document.InvokeScript("setSyncPos", new object[] { 0, lat, lon });
            }
        }
        /// <summary>
        /// Distance of sync marker 1, handled the same way as the start distance but sent with
        /// marker index 1.
        /// </summary>
        public double SyncEndDistance
        {
            get
            {
                return syncEndDist;
            }
            set
            {
                if (syncEndDist == value)
                    return;
                syncEndDist = value;
                double lat, lon,alt;
                if (!editTrack.GetLatLonFromDest(syncEndDist, out lat, out lon, out alt))
                    return;
                web.Document.InvokeScript("setSyncPos", new object[] { 1, lat, lon });
            }
        }
        #endregion

        #region Private attributes

        /// <summary>
        /// When set, points added through the context menu at the start or end of the track are
        /// adjusted asynchronously by the page. With the polyline flag also set, a route is
        /// requested; otherwise the nearest address is requested.
        /// </summary>
        private bool insertRoadPin = false;
        private bool insertRoadPolyLine = false;

        /// <summary>
        /// Set to the time at which the matching address or route request is sent.
        /// </summary>
        private DateTime pntToAddressTimeStamp = DateTime.MinValue;
        private DateTime pntRoadTimeStamp = DateTime.MinValue;

        /// <summary>
        /// True while the page is editing the start sync marker, sent as 0; false means the end
        /// marker, sent as 1.
        /// </summary>
        private bool syncStartState = true;
        private Track editTrack = null;
        /// <summary>
        /// Point waiting for FoundNearestAddressedPoint. While it is non-null, InsertPoint sends no
        /// further address requests.
        /// </summary>
        private AltitudePoint pntToAddress = null;
        /// <summary>
        /// Point waiting for RetrieveRouteConnection. While it is non-null, InsertPoint sends no
        /// further route requests.
        /// </summary>
        private AltitudePoint pntRoad = null;
        
        /// <summary>
        /// Map position captured by OnMapRightClick and read by the creation-menu handlers.
        /// </summary>
        private double menuPointLat, menuPointLon;

        /// <summary>
        /// Points whose altitude should be looked up, collected until the next timer tick.
        /// </summary>
        private List<AltitudePoint> altSetList = new List<AltitudePoint>();
        /// <summary>
        /// Batch currently sent to GetPointsAltitude. Its order must match the order of values in
        /// RetrieveAltitudeSetResult, and while it is non-empty no new batch is sent.
        /// </summary>
        private List<AltitudePoint> altSetRequest = new List<AltitudePoint>();
        private DateTime altSetRequestTimeStamp = DateTime.MinValue;

        /// <summary>
        /// These flags are true only around Add or Remove calls triggered by the page. The
        /// collection event handlers then pass 1 to the page, marking the change as one the page
        /// made itself.
        /// </summary>
        bool addedFromMap = false;
        bool deletedFromMap = false;

        /// <summary>
        /// Value given to video points created from the context menu, set through VideoInsertTime.
        /// </summary>
        private double insertTime = 0;

        #endregion
        #region Public methods
        /// <summary>
        /// Current interaction mode of the map page.
        /// </summary>
        public GoogleMapsControlEditMode EditMode
        {
            get
            {
                return editMode;
            }
            // The new mode is always stored, but it is sent to the page only once loaded.
            // Otherwise SetEditTrack sends it later. Entering Sync always starts with the start
            // marker.
            set
            {
                if (editMode == value)
                    return;
                editMode = value;
                if (loaded)
                {
                    web.Document.InvokeScript("setEditMode", new object[] { (int)editMode });
                    if (editMode == GoogleMapsControlEditMode.Sync)
                    {
                        syncStartState = true;
                        web.Document.InvokeScript("setSyncState", new object[] { 0 });
                    }

                }
            }
        }

        /// <summary>
        /// Called by the page with one altitude per point of altSetRequest, separated by semicolons
        /// and in the same order. For example, "120,5;98" sets the first point's altitude to 120.5
        /// and the second to 98. Commas become dots so the invariant culture can parse the values.
        /// </summary>
        public void RetrieveAltitudeSetResult(string result)
        {
            // A null result abandons the batch; those points are not queued again.
            if (result == null)
            {
                altSetRequest.Clear();
                return;
            }
            string[] res = result.Split(new char[] { ';' });
            // The loop stops at the shorter of the two lists, so extra values are ignored and
            // points without a value keep their altitude. An entry that fails to parse leaves that
            // point unchanged.
            for (int i = 0; i < res.Length && i < altSetRequest.Count; i++)
            {
                try
                {
                    altSetRequest[i].Altitude = double.Parse(res[i].Replace(",", "."), CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                }
            }
            // Emptying the batch lets tmrLooker_Tick send the next one.
            altSetRequest.Clear();
        }
        public AltitudePointsInsertingMode InsertingMode
        {
            get
            {
                return insertingMode;
            }
            set
            {
                insertingMode = value;
            }
        }
        /// <summary>
        /// Menu shown when an existing altitude marker is right-clicked; the host supplies it.
        /// </summary>
        public ContextMenuStrip AltitudePointsMenu
        {
            get
            {
                return altMenu;
            }
            set
            {
                altMenu = value;
            }
        }
        /// <summary>
        /// Menu shown when an existing interest marker is right-clicked.
        /// </summary>
        public ContextMenuStrip InterestPointsMenu
        {
            get
            {
                return interestMenu;
            }
            set
            {
                interestMenu = value;
            }
        }
        /// <summary>
        /// Menu shown when an existing video marker is right-clicked.
        /// </summary>
        public ContextMenuStrip VideoPointsMenu
        {
            get
            {
                return videoMenu;
            }
            set
            {
                videoMenu = value;
            }
        }
        /// <summary>
        /// Called by the page on a right click on empty map. It stores the clicked position and
        /// shows the creation menu that matches the mode. TrackPlay shows the altitude-point menu,
        /// InterestPointsEdit the interest menu, and VideoPointsEDit the video menu; other modes
        /// show nothing. The creation menus exist only after SetEditTrack has run with a loaded
        /// page and a track.
        /// </summary>
        public void OnMapRightClick(double lat, double lon)
        {
            if (editTrack == null)
                return;

            if (altCreateMenu != null && editMode == GoogleMapsControlEditMode.TrackPlay)
            {
                menuPointLat = lat;
                menuPointLon = lon;
                // Cursor.Position is in screen coordinates, while Show(control, x, y) expects
                // coordinates relative to the browser, hence the conversion.
                System.Drawing.Point p = web.PointToClient(Cursor.Position);
                altCreateMenu.Show(web, p.X, p.Y);
            }
            if (interestCreateMenu != null && editMode == GoogleMapsControlEditMode.InterestPointsEdit)
            {
                menuPointLat = lat;
                menuPointLon = lon;
                System.Drawing.Point p = web.PointToClient(Cursor.Position);
                interestCreateMenu.Show(web, p.X, p.Y);
            }
            if (videoCreateMenu != null && editMode == GoogleMapsControlEditMode.VideoPointsEDit)
            {
                menuPointLat = lat;
                menuPointLon = lon;
                System.Drawing.Point p = web.PointToClient(Cursor.Position);
                videoCreateMenu.Show(web, p.X, p.Y);
            }
        }
        /// <summary>
        /// Called by the page while the pointer moves in edit mode. It scans every altitude point
        /// for the one nearest the pointer, measured with GPSCalc.GetDistance.
        /// </summary>
        public void MapEditMove(double lat, double lon)
        {
            if (editTrack == null)
                return;
            double minDist=double.MaxValue;
            Data.Track.AltitudePoint pTemp = null;
            foreach (Data.Track.AltitudePoint p in editTrack.AltitudePoints)
            {
                double dist = Data.GPSCalc.GetDistance(lat, lon, p.Latitude, p.Longitude);
                if (dist < minDist)
                {
                    pTemp = p;
                    minDist = dist;
                }
            }
            // An empty track leaves minDist at MaxValue, so this branch also handles it. Calling
            // setEditMarker with no arguments removes the marker.
            if (minDist > 50)
            {
                //no edit marker needed
                web.Document.InvokeScript("setEditMarker");
                return;
            }

            // The marker is placed on the nearest point itself, not on the pointer, and carries
            // the point's hash so later ByAppID calls can find it.
            web.Document.InvokeScript("setEditMarker", new object[] { pTemp.Latitude, pTemp.Longitude, pTemp.GetHashCode() });
        }
        /// <summary>
        /// Makes the track the one being edited, or clears editing for null. The play track is
        /// cleared first, so both are never shown together. Handlers on the previous edit track are
        /// removed.
        /// </summary>
        public void SetEditTrack(Track track)
        {
            SetTrack(null);

            if (editTrack != null)
                DetachEditTrack(editTrack);
            // The track is stored even before the page is loaded, so GoogleMapsLoaded can replay
            // it later.
            editTrack = track;

            if (!loaded)
                return;
            menuPointLat = menuPointLon = double.NaN;
            if (editTrack == null)
            {
                // Calling the setters with no arguments empties the page's three point sets.
                web.Document.InvokeScript("SetAltPoints");
                web.Document.InvokeScript("SetInterestPoints");
                web.Document.InvokeScript("SetVideoPoints");
                return;
            }
            // Handlers are attached on every call that has a track. Those of the previous edit
            // track are removed first, so each track gets them once.
            track.AltitudePoints.PointAdded += AltitudePoints_PointAdded;
            track.AltitudePoints.PointDeleted += AltitudePoints_PointDeleted;
            track.AltitudePoints.PointGeometryChange += AltitudePoints_PointGeometryChange;
            track.AltitudePoints.PointSelectChange += AltitudePoints_PointGeometryChange;
            track.InterestingPoints.PointAdded += InterestingPoints_PointAdded;
            track.InterestingPoints.PointChanged += InterestingPoints_PointChanged;
            track.InterestingPoints.PointDeleted += InterestingPoints_PointDeleted;
            track.VideoPoints.PointAdded += VideoPoints_PointAdded;
            track.VideoPoints.PointDeleted += VideoPoints_PointDeleted;
            track.VideoPoints.PointChanged += VideoPoints_PointChanged;
            track.VideoPoints.PointSelectChange += VideoPoints_PointChanged;

            // Each altitude point becomes 5 consecutive arguments: latitude, longitude, selected
            // as 0 or 1, key point as 0 or 1, and the hash used as marker id. For example, 3
            // points give 15 arguments.
            object[] data = new object[track.AltitudePoints.Count * 5];
            for (int i = 0; i < track.AltitudePoints.Count; i++)
            {
                Data.Track.AltitudePoint p = track.AltitudePoints[i];
                data[i * 5] = p.Latitude;
                data[i * 5 + 1] = p.Longitude;
                data[i * 5 + 2] = (p.Selected) ? 1 : 0;
                data[i * 5 + 3] = (p.KeyPoint) ? 1 : 0;
                data[i * 5 + 4] = p.GetHashCode();
            }
            editTrack = track;

            web.Document.InvokeScript("SetAltPoints", data);

            // Interest and video points use 4 arguments in a different order from altitude points:
            // latitude, longitude, hash, then selected as 1.0 or 0.0.
            data = new object[track.InterestingPoints.Count * 4];
            for (int i = 0; i < track.InterestingPoints.Count; i++)
            {
                Data.Track.InterestingPoint p = track.InterestingPoints[i];
                data[i * 4] = p.Latitude;
                data[i * 4 + 1] = p.Longitude;
                data[i * 4 + 2] = p.GetHashCode();
                data[i * 4 + 3] = (p.Selected) ? 1.0 : 0.0;
            }
            
            web.Document.InvokeScript("SetInterestPoints", data);

            data = new object[track.VideoPoints.Count * 4];
            for (int i = 0; i < track.VideoPoints.Count; i++)
            {
                Data.Track.VideoPoint p = track.VideoPoints[i];
                data[i * 4] = p.Latitude;
                data[i * 4 + 1] = p.Longitude;
                data[i * 4 + 2] = p.GetHashCode();
                data[i * 4 + 3] = (p.Selected) ? 1.0 : 0.0;
            }

            web.Document.InvokeScript("SetVideoPoints", data);

            // The three creation menus are built together, once, the first time a track is set
            // after loading. The cancel entries have no Click handler, so choosing one only closes
            // the menu.
            if (altCreateMenu == null)
            {
                altCreateMenu = new ContextMenuStrip();
                ToolStripMenuItem item1 = new ToolStripMenuItem(GoogleEarth.GEObjects.Editor.Resource.InsertGPSPointAtEnd);
                item1.Click += new EventHandler(menuEnd_Click);
                ToolStripMenuItem item2 = new ToolStripMenuItem(GoogleEarth.GEObjects.Editor.Resource.InsertGPSPointOnTrack);
                item2.Click += new EventHandler(menuTrack_Click);
                ToolStripMenuItem item3 = new ToolStripMenuItem(GoogleEarth.GEObjects.Editor.Resource.InsertGPSPointAtStart);
                item3.Click += new EventHandler(menuStart_Click);
                ToolStripSeparator t=new ToolStripSeparator();
                ToolStripMenuItem item4 = new ToolStripMenuItem(GoogleEarth.GEObjects.Editor.Resource.InsertGPSPointStorno);
                altCreateMenu.Items.Add(item1);
                altCreateMenu.Items.Add(item2);
                altCreateMenu.Items.Add(item3);
                altCreateMenu.Items.Add(t);
                altCreateMenu.Items.Add(item4);


                interestCreateMenu = new ContextMenuStrip();

                t = new ToolStripSeparator();
                item4 = new ToolStripMenuItem(GoogleEarth.UI.Resource.MenuInsertInterestStorno);
                item2 = new ToolStripMenuItem(GoogleEarth.UI.Resource.MenuInsertInterestPoint);
                item2.Click += new EventHandler(menuInsertInterest_Click);

                interestCreateMenu.Items.Add(item2);
                interestCreateMenu.Items.Add(t);
                interestCreateMenu.Items.Add(item4);

                videoCreateMenu= new ContextMenuStrip();

                t = new ToolStripSeparator();
                item4 = new ToolStripMenuItem(GoogleEarth.UI.Resource.MenuInserVideoStorno);
                item2 = new ToolStripMenuItem(GoogleEarth.UI.Resource.MenuInsertVideoPoint);
                item2.Click += new EventHandler(menuInsertVideo_Click);

                videoCreateMenu.Items.Add(item2);
                videoCreateMenu.Items.Add(t);
                videoCreateMenu.Items.Add(item4);
            }
            // The mode is sent again because the EditMode setter skipped the page while it was not
            // yet loaded.
            web.Document.InvokeScript("setEditMode", new object[] { (int)editMode });
            if (editMode == GoogleMapsControlEditMode.Sync)
            {
                // In Sync mode, both markers are restored from the stored distances, and the page
                // is told which marker is active.
                web.Document.InvokeScript("setSyncState", new object[] { (syncStartState) ? 0 : 1 });
                double lat, lon, alt;
                if (editTrack.GetLatLonFromDest(syncStartDist, out lat, out lon, out alt))
                    web.Document.InvokeScript("setSyncPos", new object[] { 0, lat, lon });
                if (editTrack.GetLatLonFromDest(syncEndDist, out lat, out lon, out alt))
                    web.Document.InvokeScript("setSyncPos", new object[] { 1, lat, lon });
            }
        }

        /// <summary>
        /// Resends every altitude point of the edit track in the same 5-argument layout as
        /// SetEditTrack. It needs editTrack to be non-null. RetrieveRouteConnection calls it after
        /// inserting route vertices in bulk.
        /// </summary>
        public void RefreshAltPoints()
        {
            object[] data = new object[editTrack.AltitudePoints.Count * 5];
            for (int i = 0; i < editTrack.AltitudePoints.Count; i++)
            {
                Data.Track.AltitudePoint p = editTrack.AltitudePoints[i];
                data[i * 5] = p.Latitude;
                data[i * 5 + 1] = p.Longitude;
                data[i * 5 + 2] = (p.Selected) ? 1 : 0;
                data[i * 5 + 3] = (p.KeyPoint) ? 1 : 0;
                data[i * 5 + 4] = p.GetHashCode();
            }
            web.Document.InvokeScript("RefreshAltPoints", data);
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Must remove exactly the subscriptions that SetEditTrack adds. Otherwise an earlier track
        /// would keep updating the page, or handlers would pile up on a track set more than once.
        /// </summary>
        private void DetachEditTrack(Track t)
        {
            t.AltitudePoints.PointAdded -= AltitudePoints_PointAdded;
            t.AltitudePoints.PointDeleted -= AltitudePoints_PointDeleted;
            t.AltitudePoints.PointGeometryChange -= AltitudePoints_PointGeometryChange;
            t.AltitudePoints.PointSelectChange -= AltitudePoints_PointGeometryChange;
            t.InterestingPoints.PointAdded -= InterestingPoints_PointAdded;
            t.InterestingPoints.PointChanged -= InterestingPoints_PointChanged;
            t.InterestingPoints.PointDeleted -= InterestingPoints_PointDeleted;
            t.VideoPoints.PointAdded -= VideoPoints_PointAdded;
            t.VideoPoints.PointDeleted -= VideoPoints_PointDeleted;
            t.VideoPoints.PointChanged -= VideoPoints_PointChanged;
            t.VideoPoints.PointSelectChange -= VideoPoints_PointChanged;
        }

        /// <summary>
        /// Handles both PointChanged and PointSelectChange. The marker is identified by hash, and
        /// it receives position and selection.
        /// </summary>
        private void VideoPoints_PointChanged(Data.Track.TrackPoint p)
        {
            Data.Track.VideoPoint P = (Data.Track.VideoPoint)p;
            web.Document.InvokeScript("SetVideoPoint", new object[] { P.GetHashCode(), P.Latitude, P.Longitude, (P.Selected) ? 1 : 0 });
        }

        /// <summary>
        /// Removes the video marker whose id is this point's hash.
        /// </summary>
        private void VideoPoints_PointDeleted(Data.Track.TrackPoint p)
        {
            int hash = p.GetHashCode();
            web.Document.InvokeScript("RemoveVideoPoint", new object[] { hash });
        }

        /// <summary>
        /// Argument order is latitude, longitude, hash, selected.
        /// </summary>
        private void VideoPoints_PointAdded(Data.Track.TrackPoint p)
        {
            Data.Track.VideoPoint P = (Data.Track.VideoPoint)p;
            int hash = P.GetHashCode();

            web.Document.InvokeScript("AddVideoPoint", new object[] { P.Latitude, P.Longitude, hash, (P.Selected) ? 1 : 0 });
        }

        /// <summary>
        /// Removes the interest marker whose id is this point's hash.
        /// </summary>
        private void InterestingPoints_PointDeleted(Data.Track.TrackPoint p)
        {
            int hash = p.GetHashCode();
            web.Document.InvokeScript("RemoveInterestPoint", new object[] { hash });
        }

        /// <summary>
        /// Sends the new position and selection of one interest marker, found by hash.
        /// </summary>
        private void InterestingPoints_PointChanged(Data.Track.TrackPoint p)
        {
            Data.Track.InterestingPoint P = (Data.Track.InterestingPoint)p;
            web.Document.InvokeScript("SetInterestPoint", new object[] { P.GetHashCode(), P.Latitude, P.Longitude, (P.Selected)?1:0});
        }

        /// <summary>
        /// Adds an interest marker with the same argument order as video markers.
        /// </summary>
        private void InterestingPoints_PointAdded(Data.Track.TrackPoint p)
        {
            Data.Track.InterestingPoint P = (Data.Track.InterestingPoint)p;
            int hash = P.GetHashCode();
            web.Document.InvokeScript("AddInterestPoint", new object[] {P.Latitude,P.Longitude,hash,(P.Selected)?1:0});
        }
       /// <summary>
       /// Creation-menu handler that prepends a point at the right-clicked position.
       /// </summary>
       private void menuStart_Click(object sender, EventArgs e)
        {
            if (menuPointLat == double.NaN)
                return;
            InsertPoint(menuPointLat, menuPointLon, AltitudePointsInsertingMode.onStart);
            menuPointLat=menuPointLat= double.NaN;
        }

        /// <summary>
        /// Creation-menu handler that adds a point using the onTrack rules of InsertPoint.
        /// </summary>
        private void menuTrack_Click(object sender, EventArgs e)
        {
            if (menuPointLat == double.NaN)
                return;
            InsertPoint(menuPointLat, menuPointLon, AltitudePointsInsertingMode.onTrack);
            menuPointLat = menuPointLat = double.NaN;
        }

        /// <summary>
        /// Snaps the right-clicked position to the nearest altitude point. An interest point is
        /// created there with an empty name, at that point's distance and position. Adding it to
        /// the edit track fires PointAdded, which draws the marker, and only then are listeners
        /// told.
        /// </summary>
        private void menuInsertInterest_Click(object sender, EventArgs e)
        {
            if (menuPointLat == double.NaN)
                return;
            Data.Track.AltitudePoint point = editTrack.GetNearestPoint(menuPointLat, menuPointLon,true);
            menuPointLat = menuPointLat = double.NaN;
            if (point == null)
                return;

            Data.Track.InterestingPoint p = new InterestingPoint(point.Distance, "", false);
            p.SetLatLon(point.Latitude, point.Longitude);

            editTrack.InterestingPoints.Add(p);
            if (this.InterestPointCreated != null)
                InterestPointCreated(p);
        }
        /// <summary>
        /// Same snapping as for interest points. The new video point gets the snapped distance and
        /// the current VideoInsertTime.
        /// </summary>
        private void menuInsertVideo_Click(object sender, EventArgs e)
        {
            if (menuPointLat == double.NaN)
                return;
            Data.Track.AltitudePoint point = editTrack.GetNearestPoint(menuPointLat, menuPointLon, true);
            menuPointLat = menuPointLat = double.NaN;
            if (point == null)
                return;

            Data.Track.VideoPoint p = new VideoPoint(point.Distance, insertTime);
            p.SetLatLon(point.Latitude, point.Longitude);

            editTrack.VideoPoints.Add(p);
            if (this.VideoPointCreated!= null)
                VideoPointCreated(p);
        }

        /// <summary>
        /// Time stamp used for the next video point created from the menu.
        /// </summary>
        public double VideoInsertTime
        {
            get { return insertTime; }
            set { insertTime = value; }

        }

        /// <summary>
        /// Creation-menu handler that appends a point at the right-clicked position.
        /// </summary>
        private void menuEnd_Click(object sender, EventArgs e)
        {
            if (menuPointLat == double.NaN)
                return;
            InsertPoint(menuPointLat, menuPointLon, AltitudePointsInsertingMode.onEnd);
            menuPointLat = menuPointLat =double.NaN;
        }

        /// <summary>
        /// Handles both geometry and selection changes of altitude points. Unlike the other
        /// handlers, it identifies the marker by list position from IndexOf, not by hash.
        /// </summary>
        private void AltitudePoints_PointGeometryChange(TrackPoint p)
        {
            Data.Track.AltitudePoint P = (Data.Track.AltitudePoint)p;
            int index = editTrack.AltitudePoints.IndexOf(P);
            web.Document.InvokeScript("SetAltPoint", new object[] { index, P.Latitude, P.Longitude, (P.Selected) ? 1 : 0,(P.KeyPoint) ? 1 : 0 });
        }

        

        /// <summary>
        /// called by javascript on insertion of new point to the track
        /// </summary>
        public void AltPositionCreated(int index, double lat, double lon)
        {
            // Called by the page when a vertex is inserted at position index; index must be at
            // least 1 because the point before it is read. Distance is the previous point's
            // distance plus the segment length scaled by 1000. For example, 1000 plus a segment of
            // 0.2 gives 1200.
            Data.Track.AltitudePoint start = editTrack.AltitudePoints[index - 1];
            double dist = start.Distance + Data.GPSCalc.GetDistance(start.Latitude, start.Longitude, lat, lon) * 1000.0;
            Data.Track.AltitudePoint p = new Data.Track.AltitudePoint(dist, 0);
            p.SetLatLon(lat, lon);
            // If a point follows, every later point is shifted by the extra length of the detour.
            // For example, if the next point was at 1500 and the new point lies 0.4 away from it,
            // the detour reaches 1200 + 400 = 1600. Every later point therefore moves by 100.
            if (editTrack.AltitudePoints.Count > index)
            {
                Data.Track.AltitudePoint end = editTrack.AltitudePoints[index];
                double endDist = end.Distance;
                double dif=p.Distance+Data.GPSCalc.GetDistance(p.Latitude,p.Longitude,end.Latitude,end.Longitude)*1000.0 - endDist;
                

                for (int i = index; i < editTrack.AltitudePoints.Count; i++)
                {
                    editTrack.AltitudePoints[i].Distance += dif;
                }
            }
            // The flag makes AltitudePoints_PointAdded report 1, so the page knows the marker came
            // from its own insertion. The index the page receives comes from IndexOf after Add.
            addedFromMap = true;
            editTrack.AltitudePoints.Add(p);
            addedFromMap = false;

            if (OnStepCreatedAction != null)
                OnStepCreatedAction(this,null);

            // Points without a locked altitude are queued for an altitude lookup on the next timer
            // tick.
            if (!p.AltitudeLocked)
            {
                AddPointToAltitudeSetList(p);
            }
        }

        /// <summary>
        /// Queues a point for the next altitude batch; a point already waiting is not added twice.
        /// </summary>
        public void AddPointToAltitudeSetList(AltitudePoint p)
        {
            if (altSetList.Contains(p))
                return;
            altSetList.Add(p);
        }


        /// <summary>
        /// called by javascript on move of specific point
        /// </summary>
        public void AltPositionMove(int index, double lat, double lon)
        {
            // Called by the page when a vertex is dragged. Only latitude and longitude change
            // here; Distance values are left as they are.
            Data.Track.AltitudePoint p = editTrack.AltitudePoints[index];
            p.SetLatLon(lat, lon);
            if (OnStepCreatedAction != null)
                OnStepCreatedAction(this, null);

            if (!p.AltitudeLocked)
            {
                AddPointToAltitudeSetList(p);
            }

        }


        /// <summary>
        /// called by javascript on removal of track point
        /// </summary>
        public void AltPositionDeleted(int index)
        {
            // The flag makes RemoveAltPoint report 1, so the page knows the removal started on its
            // side.
            Data.Track.AltitudePoint p = editTrack.AltitudePoints[index];
            deletedFromMap = true;
            editTrack.AltitudePoints.Remove(p);
            deletedFromMap = false;
            if (OnStepCreatedAction != null)
                OnStepCreatedAction(this, null);
       
        }

        /// <summary>
        /// Chooses which sync marker the page moves next: true sends 0, for start, and false sends
        /// 1, for end. It does nothing before the page is loaded, and the state is then not stored
        /// either.
        /// </summary>
        public void SetSyncMode(bool startState)
        {
            if (!loaded)
                return;
            syncStartState = startState;
            web.Document.InvokeScript("setSyncState", new object[] { (startState) ? 0 : 1 });
        }

        /// <summary>
        /// Called by the page when sync marker pos is dropped. The position snaps to the nearest
        /// altitude point, and the marker is moved back onto that point. The distance is written to
        /// the field, not the property, so the setter does not send a second setSyncPos. Any pos
        /// other than 0 is treated as the end marker.
        /// </summary>
        public void SyncPosMove(int pos, double lat, double lon)
        {
            Data.Track.AltitudePoint p=editTrack.GetNearestPoint(lat, lon, true);
            web.Document.InvokeScript("setSyncPos", new object[] { pos,p.Latitude,p.Longitude});
            if (pos == 0)
            {
                syncStartDist = p.Distance;
                if (OnSyncStartChanged != null)
                    OnSyncStartChanged(syncStartDist);
            }
            else
            {
                syncEndDist = p.Distance;
                if (OnSyncEndChanged != null)
                    OnSyncEndChanged(syncEndDist);
            }
        }

        /// <summary>
        /// appID is the hash the page received as marker id. The first point with that hash is
        /// moved and queued for an altitude lookup; no OnStepCreatedAction is raised here.
        /// </summary>
        public void AltPositionMoveByAppID(int appID, double lat, double lon)
        {
            foreach (Data.Track.AltitudePoint p in editTrack.AltitudePoints)
            {
                if (p.GetHashCode() == appID)
                {
                    p.SetLatLon(lat, lon);

                    if (!p.AltitudeLocked)
                    {
                        AddPointToAltitudeSetList(p);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// A dragged interest marker is snapped to the nearest altitude point, taking both its
        /// distance and its position.
        /// </summary>
        public void InterestPositionMoveByAppID(int appID, double lat, double lon)
        {
            foreach (Data.Track.InterestingPoint p in editTrack.InterestingPoints)
            {
                if (p.GetHashCode() == appID)
                {
                    Data.Track.AltitudePoint nearest = editTrack.GetNearestPoint(lat, lon,true);
                    p.Distance = nearest.Distance;
                    p.SetLatLon(nearest.Latitude, nearest.Longitude);
                    return;
                }
            }
        }

        /// <summary>
        /// Selects the interest point whose hash matches; nothing happens if none matches.
        /// </summary>
        public void InterestPositionLeftClickByID(int appIDHash)
        {
            foreach (Data.Track.InterestingPoint p in editTrack.InterestingPoints)
            {
                if (p.GetHashCode() == appIDHash)
                {
                    p.Selected = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Selects the matching interest point, then opens the host's interest menu at the cursor
        /// if one was supplied.
        /// </summary>
        public void InterestPositionRightClickByID(int appIDHash)
        {
            foreach (Data.Track.InterestingPoint p in editTrack.InterestingPoints)
            {
                if (p.GetHashCode() == appIDHash)
                {
                    p.Selected = true;
                    if (interestMenu != null)
                    {
                        System.Drawing.Point cP = web.PointToClient(Cursor.Position);
                        interestMenu.Show(web, cP.X, cP.Y);

                    }
                    return;
                }
            }
        }
        /// <summary>
        /// A dragged video marker is snapped to the nearest altitude point, like interest markers.
        /// </summary>
        public void VideoPositionMoveByAppID(int appID, double lat, double lon)
        {
            foreach (Data.Track.VideoPoint p in editTrack.VideoPoints)
            {
                if (p.GetHashCode() == appID)
                {
                    Data.Track.AltitudePoint nearest = editTrack.GetNearestPoint(lat, lon, true);
                    p.SetLatLon(nearest.Latitude, nearest.Longitude);
                    p.Distance = nearest.Distance;
                    return;
                }
            }
        }

        public void VideoPositionLeftClickByID(int appIDHash)
        {
            foreach (Data.Track.VideoPoint p in editTrack.VideoPoints)
            {
                if (p.GetHashCode() == appIDHash)
                {
                    if (onVideoPointSingleSelectInMap != null)
                        onVideoPointSingleSelectInMap(p);
                    return;
                }
            }
        }

        /// <summary>
        /// Selects the matching video point, then opens the host's video menu at the cursor.
        /// </summary>
        public void VideoPositionRightClickByID(int appIDHash)
        {
            foreach (Data.Track.VideoPoint p in editTrack.VideoPoints)
            {
                if (p.GetHashCode() == appIDHash)
                {
                    p.Selected = true;
                    if (videoMenu != null)
                    {
                        System.Drawing.Point cP = web.PointToClient(Cursor.Position);
                        videoMenu.Show(web, cP.X, cP.Y);

                    }
                    return;
                }
            }
        }



        /// <summary>
        /// Index-based variant: the page passes the list position, which must be in range.
        /// </summary>
        public void AltPositionLeftClick(int index)
        {
            Data.Track.AltitudePoint p = editTrack.AltitudePoints[index];
            if (onPointSingleSelectInMap != null)
                onPointSingleSelectInMap(p);
        }

        /// <summary>
        /// Only records the target. The zoom happens on the next SetTrackPosition call that takes
        /// the zoom branch, so it may appear up to a few timer ticks later. A level of -1 selects
        /// zoomToPoint without a level.
        /// </summary>
        public void LookAtPlace(double lat, double lon)
        {
            if (!loaded)
                return;
            lookLat = lat;
            lookLon = lon;
            lookLevel = -1;
        }

        /// <summary>
        /// Same deferred zoom, but zoomToPointWithLevel receives the given level.
        /// </summary>
        public void LookAtPlace(double lat, double lon, int ZoomLevel)
        {
            if (!loaded)
                return;
            this.lookLat = lat;
            this.lookLon = lon;
            this.lookLevel = ZoomLevel;
        }

        /// <summary>
        /// Hash-based left click: the first matching altitude point is reported to
        /// onPointSingleSelectInMap.
        /// </summary>
        public void AltPositionLeftClickByID(int appIDHash)
        {
            foreach (Data.Track.AltitudePoint p in editTrack.AltitudePoints)
            {
                if (p.GetHashCode() == appIDHash)
                {
                    if (onPointSingleSelectInMap != null)
                        onPointSingleSelectInMap(p);
                    return;
                }
            }
        }
        /// <summary>
        /// Reports the point at index as selected, then shows the altitude menu at the cursor.
        /// </summary>
        public void AltPositionRightClick(int index)
        {
            Data.Track.AltitudePoint p = editTrack.AltitudePoints[index];
            if (onPointSingleSelectInMap != null)
                onPointSingleSelectInMap(p);
            if (altMenu != null)
            {
                System.Drawing.Point cP = web.PointToClient(Cursor.Position);
                altMenu.Show(web, cP.X, cP.Y);

            }
        }

        /// <summary>
        /// Hash-based right click, with the same effect as AltPositionRightClick.
        /// </summary>
        public void AltPositionRightClickByID(int appIDHash)
        {
            foreach (Data.Track.AltitudePoint p in editTrack.AltitudePoints)
            {
                if (p.GetHashCode() == appIDHash)
                {
                    if (onPointSingleSelectInMap != null)
                        onPointSingleSelectInMap(p);
                    if (altMenu != null)
                    {
                        System.Drawing.Point cP = web.PointToClient(Cursor.Position);
                        altMenu.Show(web, cP.X, cP.Y);

                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Arguments are the marker hash and 1 when the page itself started the removal.
        /// </summary>
        private void AltitudePoints_PointDeleted(TrackPoint p)
        {
            int hash = p.GetHashCode();
            web.Document.InvokeScript("RemoveAltPoint", new object[] { hash,(deletedFromMap)?1:0 });
        }

        /// <summary>
        /// Argument order is index, latitude, longitude, selected, key point, hash, and 1 when the
        /// page itself created the point.
        /// </summary>
        private void AltitudePoints_PointAdded(TrackPoint p)
        {
            Data.Track.AltitudePoint P = (Data.Track.AltitudePoint)p;
            int index = editTrack.AltitudePoints.IndexOf(P);
            int hash = P.GetHashCode();
              
            web.Document.InvokeScript("AddAltPoint", new object[] { index,P.Latitude,P.Longitude,(P.Selected)?1:0,(P.KeyPoint)?1:0,hash,(addedFromMap)?1:0});
        }

        public bool InsertRoadPolyLine
        {
            get
            {
                return insertRoadPolyLine;
            }
            set
            {
                insertRoadPolyLine = value;
            }
        }
        public bool InsertRoadPin
        {
            get
            {
                return insertRoadPin;
            }
            set
            {
                insertRoadPin = value;
            }
        }

        /// <summary>
        /// Adds a point chosen through a creation menu according to iMode. In onEnd, the new
        /// point's distance continues from the last point. For example, a last point at 2000 and a
        /// gap of 0.5 give 2500. Both onEnd and onStart fall through to the road handling below.
        /// </summary>
        private void InsertPoint(double lat, double lon, AltitudePointsInsertingMode iMode)
        {
            if (editTrack == null)
                return;
            Data.Track.AltitudePoint p = null;
            double dist = 0;
            switch (iMode)
            {
                case AltitudePointsInsertingMode.none:
                    {
                        return;
                    }
                case AltitudePointsInsertingMode.onEnd:
                    {
                        if (editTrack.AltitudePoints.Count == 0)
                        {
                            p = new Data.Track.AltitudePoint(0, 0);
                            p.SetLanLon(lat, lon, 0);
                            editTrack.AltitudePoints.Add(p);
                        }
                        else
                        {
                            Data.Track.AltitudePoint last = editTrack.AltitudePoints[editTrack.AltitudePoints.Count-1];
                            dist = last.Distance + Data.GPSCalc.GetDistance(last.Latitude, last.Longitude, lat, lon) * 1000;

                            p = new Data.Track.AltitudePoint(dist, 0);
                            p.SetLanLon(lat, lon, 0);
                            editTrack.AltitudePoints.Add(p);
                        }
                        break;
                    }
                // The new point gets distance 0, and every other point is shifted by dist, which
                // is the first point's distance plus the gap to it. For example, with the first
                // point at 0 and a gap of 0.3, all existing points move by 300.
                case AltitudePointsInsertingMode.onStart:
                    {
                        if (editTrack.AltitudePoints.Count == 0)
                        {
                            p = new Data.Track.AltitudePoint(0, 0);
                            p.SetLanLon(lat, lon, 0);
                            editTrack.AltitudePoints.Add(p);
                        }
                        else
                        {
                            Data.Track.AltitudePoint first = editTrack.AltitudePoints[0];
                            dist = first.Distance + Data.GPSCalc.GetDistance(first.Latitude, first.Longitude, lat, lon) * 1000;

                            p = new Data.Track.AltitudePoint(0, 0);
                            p.SetLanLon(lat, lon, 0);
                            editTrack.AltitudePoints.Add(p);

                            foreach (Data.Track.AltitudePoint pp in editTrack.AltitudePoints)
                                if (pp != p)
                                    pp.Distance += dist;
                        }
                        break;
                    }
                // With no points, or with one point, this behaves like onEnd. Otherwise the point
                // returned by GetNearestPoint(lat, lon, true) is given altitude 0 and added. This
                // case returns early, so it never requests an address or a route.
                case AltitudePointsInsertingMode.onTrack:
                    {
                        if (editTrack.AltitudePoints.Count == 0)
                        {
                            p = new Data.Track.AltitudePoint(0, 0);
                            p.SetLanLon(lat, lon, 0);
                            editTrack.AltitudePoints.Add(p);
                        }
                        else if (editTrack.AltitudePoints.Count == 1)
                        {
                            Data.Track.AltitudePoint last = editTrack.AltitudePoints[editTrack.AltitudePoints.Count - 1];
                            dist = last.Distance + Data.GPSCalc.GetDistance(last.Latitude, last.Longitude, lat, lon) * 1000;

                            p = new Data.Track.AltitudePoint(dist, 0);
                            p.SetLanLon(lat, lon, 0);
                            editTrack.AltitudePoints.Add(p);
                        }
                        else
                        {
                            p = editTrack.GetNearestPoint(lat, lon, true);
                            p.Altitude = 0;
                            editTrack.AltitudePoints.Add(p);
                        }
                        if (OnStepCreatedAction != null)
                            OnStepCreatedAction(this, null);

                        if (!p.AltitudeLocked)
                        {
                            AddPointToAltitudeSetList(p);
                        }
                        return;
                    }
            }
            // Road handling defers the step event and the altitude queue to the page's
            // asynchronous answer. If a request of the same kind is still pending, the new point
            // stays as placed, and neither the event nor the altitude lookup happens for it.
            if (insertRoadPin)
            {
                int pos = editTrack.AltitudePoints.IndexOf(p);
                // An address lookup is used when no polyline is wanted, or when the point is the
                // only one, since a route needs two ends.
                if (!insertRoadPolyLine || editTrack.AltitudePoints.Count == 1)
                {
                    if (pntToAddress != null)
                        return; //wait for previous pnt
                    pntToAddressTimeStamp = DateTime.Now;
                    pntToAddress = p;
                    web.Document.InvokeScript("FindNeareastAddressPoint", new object[] { p.Latitude, p.Longitude });
                }
                else if (editTrack.AltitudePoints.Count > 1)
                {
                    if (pntRoad != null)
                        return; //wait for previous pnt
                    pntRoadTimeStamp = DateTime.Now;
                    pntRoad = p;
                    //if last point is inserted, do the index-1 point to point route
                    if (pos > 0)
                    {
                        Data.Track.AltitudePoint start = editTrack.AltitudePoints[pos - 1];
                        web.Document.InvokeScript("GetPointRouteConnection", new object[] { start.Latitude, start.Longitude, p.Latitude, p.Longitude });
                    }
                    else
                    {
                        // pos 0 means the point was added at the start, so the route runs from it
                        // to the point that follows it.
                        Data.Track.AltitudePoint end = editTrack.AltitudePoints[1];
                        web.Document.InvokeScript("GetPointRouteConnection", new object[] { p.Latitude, p.Longitude, end.Latitude, end.Longitude });
                    }
                }

            }
            else
            {
                if (OnStepCreatedAction != null)
                    OnStepCreatedAction(this, null);

                if (!p.AltitudeLocked)
                {
                    AddPointToAltitudeSetList(p);
                }
            }
        }

        /// <summary>
        /// Called by the page with route vertices as alternating latitude and longitude separated
        /// by semicolons. An odd trailing value is ignored by res.Length / 2. A value that fails to
        /// parse leaves 0 for that coordinate. A null result only clears pntRoad, so the point
        /// keeps its place and no further event is raised.
        /// </summary>
        public void RetrieveRouteConnection(string result)
        {
            if (result == null)
            {
                pntRoad = null;
                return; 
            }

            string[] res = result.Split(new char[] { ';' });
            // idx > 0 means pntRoad was appended, so the route runs from the point before it. The
            // else branch handles a point at the front, where the route runs toward the point at
            // index 1.
            int idx = editTrack.AltitudePoints.IndexOf(pntRoad);
            List<AltitudePoint> points = new List<AltitudePoint>();
            if (idx > 0)
            {
                AltitudePoint start = editTrack.AltitudePoints[idx - 1];
                double dist = start.Distance;
                for (int i = 0; i < res.Length / 2; i++)
                {
                    double lat = 0, lon = 0;
                    try
                    {
                        lat = double.Parse(res[i * 2].Replace(",", "."), CultureInfo.InvariantCulture);
                        lon = double.Parse(res[i * 2 + 1].Replace(",", "."), CultureInfo.InvariantCulture);
                    }
                    catch (Exception e) { }
                    // A vertex closer than 10 scaled units to the previous kept vertex, or to
                    // pntRoad, is skipped. Each kept vertex continues the distance from the
                    // previous one. For example, from 1000, vertices 50 and 80 apart get 1050 and
                    // 1130.
                    if (Data.GPSCalc.GetDistance(start.Latitude, start.Longitude, lat, lon) * 1000 < 10)
                        continue;
                    if (Data.GPSCalc.GetDistance(pntRoad.Latitude, pntRoad.Longitude, lat, lon) * 1000 < 10)
                        continue;
                    dist += Data.GPSCalc.GetDistance(start.Latitude, start.Longitude, lat, lon) * 1000;
                    Data.Track.AltitudePoint temp = new AltitudePoint(dist, 0);
                    temp.SetLanLon(lat, lon, temp.Altitude);
                    start = temp;
                    points.Add(temp);
                }

                // The last kept vertex becomes the new position and distance of pntRoad, and the
                // rest are inserted before it. If no vertex survives the 10-unit filter, pntRoad
                // keeps its position.
                if (points.Count > 0)
                {
                    AltitudePoint end = points[points.Count - 1];
                    points.Remove(end);
                    pntRoad.SetLanLon(end.Latitude, end.Longitude, end.Altitude);
                    pntRoad.Distance = end.Distance;
                }
                // BeginEdit and EndEdit bracket the bulk insertion of route vertices;
                // RefreshAltPoints below resends the full list afterwards.
                editTrack.AltitudePoints.BeginEdit();
                for (int i = 0; i < points.Count; i++)
                {
                    Data.Track.AltitudePoint p = points[i];
                    editTrack.AltitudePoints.Add(p);
                }
                editTrack.AltitudePoints.EndEdit();

            }
            else
            {
                // Front case: vertices are walked from pntRoad toward the old second point.
                // Vertices near the previous kept vertex or near that old second point are
                // dropped.
                AltitudePoint end = editTrack.AltitudePoints[1];
                AltitudePoint last = pntRoad;
                double dist = last.Distance;
                for (int i = 0; i < res.Length / 2; i++)
                {
                    double lat = 0, lon = 0;
                    try
                    {
                        lat = double.Parse(res[i * 2].Replace(",", "."), CultureInfo.InvariantCulture);
                        lon = double.Parse(res[i * 2 + 1].Replace(",", "."), CultureInfo.InvariantCulture);
                    }
                    catch (Exception e) { }
                    if (Data.GPSCalc.GetDistance(last.Latitude, last.Longitude, lat, lon) * 1000 < 10)
                        continue;
                    if (Data.GPSCalc.GetDistance(end.Latitude, end.Longitude, lat, lon) * 1000 < 10)
                        continue;
                    dist += Data.GPSCalc.GetDistance(last.Latitude, last.Longitude, lat, lon) * 1000;
                    Data.Track.AltitudePoint temp = new AltitudePoint(dist, 0);
                    temp.SetLanLon(lat, lon, temp.Altitude);
                    last = temp;
                    points.Add(temp);
                }
                // The first kept vertex becomes pntRoad's new position. Its distance is unchanged,
                // and the remaining vertices are inserted after it.
                if (points.Count > 0)
                {
                    AltitudePoint start = points[0];
                    points.Remove(start);
                    pntRoad.SetLanLon(start.Latitude, start.Longitude, start.Altitude);
                }
                editTrack.AltitudePoints.BeginEdit();

                // Every existing point except pntRoad is shifted by the route's extra length. For
                // example, if the last new vertex is at 400 and lies 0.1 from the old second
                // point, that point should be at 500. If it was at 300, all points move by 200.
                // The new vertices are added after the shift, so they are not shifted twice.
                if (points.Count > 0)
                {
                    Data.Track.AltitudePoint last2 = points[points.Count - 1];
                    double dist2 = last2.Distance + Data.GPSCalc.GetDistance(last2.Latitude, last2.Longitude, editTrack.AltitudePoints[1].Latitude, editTrack.AltitudePoints[1].Longitude) * 1000;
                    double lengthDif = dist2 - editTrack.AltitudePoints[1].Distance;

                    foreach (Data.Track.AltitudePoint p in editTrack.AltitudePoints)
                    {
                        if (p != pntRoad)
                            p.Distance += lengthDif;
                    }


                    for (int i = 0; i < points.Count; i++)
                    {
                        Data.Track.AltitudePoint p = points[i];
                        editTrack.AltitudePoints.Add(p);
                    }
                }

                editTrack.AltitudePoints.EndEdit();
            }
            // Route vertices and pntRoad are queued for an altitude lookup whether or not their
            // altitude is locked. Clearing pntRoad lets InsertPoint request the next route.
            foreach (Data.Track.AltitudePoint p in points)
            {
                AddPointToAltitudeSetList(p);
            }
            AddPointToAltitudeSetList(pntRoad);
            pntRoad = null;
            RefreshAltPoints();
            if (OnStepCreatedAction != null)
                OnStepCreatedAction(this, null);
        }
        /// <summary>
        /// Called by the page with the address position nearest to pntToAddress. Only latitude and
        /// longitude are updated. A call with nothing pending is ignored.
        /// </summary>
        public void FoundNearestAddressedPoint(double lat, double lon)
        {
            if (pntToAddress == null)
                return;

            pntToAddress.SetLatLon(lat, lon);

            if (OnStepCreatedAction != null)
                OnStepCreatedAction(this, null);
            if (!pntToAddress.AltitudeLocked)
            {
                AddPointToAltitudeSetList(pntToAddress);
            }
            pntToAddress = null;
        }
        #endregion
        #region Looker
        /// <summary>
        /// Time stamps for the separate 2-second throttles of SetTrackPosition and
        /// SetPartnerPosition.
        /// </summary>
        DateTime lastPosChange = DateTime.MinValue;
        DateTime lastVirtualPartnerPosChange = DateTime.MinValue;
        /// <summary>
        /// MinValue in lookLat means no zoom is pending, and -1 in lookLevel means no zoom level
        /// was given.
        /// </summary>
        double lookLat=double.MinValue,lookLon = double.MinValue;
        int lookLevel = -1;
        /// <summary>
        /// Distance last sent to the page. The initial -100 lets the first position update through,
        /// since the skip applies only within 2 of this value.
        /// </summary>
        double currentDistance = -100;
        /// <summary>
        /// Builds the hidden-chrome browser. Context menu, shortcuts and drag-and-drop are switched
        /// off so the page's own right-click and drag handling reaches this class. Page loading
        /// starts only with InitialiteGoogleMaps.
        /// </summary>
        public GoogleMapsControl()
        {
            web = new WebBrowser();
            web.ScrollBarsEnabled = false;
            web.IsWebBrowserContextMenuEnabled = false;
            web.WebBrowserShortcutsEnabled = false;
            web.AllowWebBrowserDrop = false;
            web.ObjectForScripting = this;
            web.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(web_DocumentCompleted);
            web.Resize += new EventHandler(web_Resize);
            
            
        }

        /// <summary>
        /// The page is told to relayout whenever the host control resizes, once it is loaded.
        /// </summary>
        void web_Resize(object sender, EventArgs e)
        {
            if (loaded)
                web.Document.InvokeScript("callResize");
        }

        /// <summary>
        /// Maps a fraction from 0 to 1 onto page zoom levels 10 to 20, clamping values outside that
        /// range. For example, 0.35 gives 13.5, which the cast truncates to 13.
        /// </summary>
        public void SetZoom(double zoom)
        {
            if (zoom < 0)
                zoom = 0;
            if (zoom > 1)
                zoom = 1;

            zoom = 10 + 10 * zoom;
            if (loaded)
                web.Document.InvokeScript("setZoom", new object[] { (int)zoom });
        }
        /// <summary>
        /// Called by the page when the user position is dragged. The play track is used if set,
        /// otherwise the edit track. The position snaps to the nearest point, and that point's
        /// distance is reported.
        /// </summary>
        public void UserPositionMove(double lat, double lon)
        {
            if (track != null)
            {
                Data.Track.AltitudePoint p = track.GetNearestPoint(lat, lon);
                SetTrackPosition(p.Distance);
                // currentDistance is overwritten after SetTrackPosition runs. A later position
                // update with a target within 2 of this distance is then skipped.
                currentDistance = p.Distance;
                if (OnUserPosDistanceChanged != null)
                    OnUserPosDistanceChanged(currentDistance);
            }
            else if (editTrack != null)
            {
                Data.Track.AltitudePoint p = editTrack.GetNearestPoint(lat, lon);
                SetTrackPosition(p.Distance);
                currentDistance = p.Distance;
                if (OnUserPosDistanceChanged != null)
                    OnUserPosDistanceChanged(currentDistance);
            }
        }

        public bool IsLoaded
        {
            get
            {
                return loaded;
            }
        }
        /// <summary>
        /// Called by the page once its script is ready; this, not DocumentCompleted, is what marks
        /// the control as loaded. Tracks stored while loading are replayed. The play track is
        /// replayed only without an edit track, because SetEditTrack clears the play track anyway.
        /// </summary>
        public void GoogleMapsLoaded()
        {
            loaded = true;
            if (track != null && editTrack == null)
                SetTrack(track);
            if (editTrack != null)
                SetEditTrack(editTrack);
            if (onGoogleMapsPrepared != null)
                onGoogleMapsPrepared(this, null);
        }
        /// <summary>
        /// Places the marker of partner raceNo at a distance along the play track, or the edit
        /// track if there is none. Nothing is drawn if the page is not loaded or the distance
        /// cannot be resolved.
        /// </summary>
        public void SetNetRacerPosition(int raceNo, double distance)
        {
            if ((track == null && editTrack == null) || !loaded)
                return;
            double lat, lon, alt;
            Track tr = track;
            if (tr == null)
                tr = editTrack;
            if (distance <= 0)
            {
                if (!tr.GetLatLonFromDest(distance, out lat, out lon, out alt))
                    return;
            }
            else if (distance >= tr.Distance)
            {
                if (!tr.GetLatLonFromDest(distance, out lat, out lon, out alt))
                    return;
            }
            else
                if (!tr.GetLatLonFromDest(distance, out lat, out lon, out alt))
                    return;

            web.Document.InvokeScript("setPartnerPosition", new object[] { raceNo, lat, lon });
        }

        /// <summary>
        /// Unlike SetNetRacerPosition, this is throttled to one update per 2 seconds. The time
        /// stamp is taken before the track and load checks, so a call rejected for those reasons
        /// still starts a new window.
        /// </summary>
        public void SetPartnerPosition(double distance)
        {
            TimeSpan span = DateTime.Now.Subtract(lastVirtualPartnerPosChange);
            if (span.TotalSeconds < 2) //no need for last position
                return;
            lastVirtualPartnerPosChange = DateTime.Now;

            if ((track == null && editTrack == null) || !loaded)
                return;
            double lat, lon, alt;
            Track tr = track;
            if (tr == null)
                tr = editTrack;
            if (distance <= 0)
            {
                if (!tr.GetLatLonFromDest(distance, out lat, out lon, out alt))
                    return;
            }
            else if (distance >= tr.Distance)
            {
                if (!tr.GetLatLonFromDest(distance, out lat, out lon, out alt))
                    return;
            }
            else
                if (!tr.GetLatLonFromDest(distance, out lat, out lon, out alt))
                    return;

            web.Document.InvokeScript("setVirtualPartnerPosition", new object[] { lat, lon });
        }
        /// <summary>
        /// targetDistance holds the latest requested distance. posChangeNow alternates between a
        /// position update and a pending zoom.
        /// </summary>
        double targetDistance = 0;
        bool posChangeNow = false;
        /// <summary>
        /// The target is always stored, but at most one call per 2 seconds proceeds. The timer
        /// calls this every 3 seconds with the latest target, so a throttled request is applied
        /// later. When only the timer calls, position and zoom steps alternate tick by tick.
        /// </summary>
        public void SetTrackPosition(double distance)
        {
            targetDistance = distance;
            TimeSpan span = DateTime.Now.Subtract(lastPosChange);
            if (span.TotalSeconds < 2) //no need for last goodmaps position
                return;
            lastPosChange = DateTime.Now;
            posChangeNow = !posChangeNow;
            double lat, lon, alt, lat1, lon1, alt1, lat2, lon2, alt2;
            if (posChangeNow)
            {
                if ((track == null && editTrack == null) || !loaded)
                    return;
                // Moves of less than 2 from the position already shown are skipped.
                if (Math.Abs(currentDistance - targetDistance) < 2) //no need for last goodmaps position
                    return;

                currentDistance = targetDistance;

                Track tr = track;
                if (tr == null)
                    tr = editTrack;
                // Positions 10 before and after the point let the page orient the marker, clipped
                // at the ends of the track. For example, 500 in the middle sends points at 500,
                // 490 and 510. At 0 or below the page receives 0 twice and 10, and at or beyond
                // the end the pair is the distance minus 10 and the distance itself.
                if (distance <= 0)
                {
                    if (!tr.GetLatLonFromDest(distance, out lat, out lon, out alt))
                        return;
                    tr.GetLatLonFromDest(distance, out lat1, out lon1, out alt1);
                    tr.GetLatLonFromDest(distance + 10, out lat2, out lon2, out alt2);
                }
                else if (distance >= tr.Distance)
                {
                    if (!tr.GetLatLonFromDest(distance, out lat, out lon, out alt))
                        return;
                    tr.GetLatLonFromDest(distance - 10, out lat1, out lon1, out alt1);
                    tr.GetLatLonFromDest(distance, out lat2, out lon2, out alt2);
                }
                else
                {
                    if (!tr.GetLatLonFromDest(distance, out lat, out lon, out alt))
                        return;
                    tr.GetLatLonFromDest(distance - 10, out lat1, out lon1, out alt1);
                    tr.GetLatLonFromDest(distance + 10, out lat2, out lon2, out alt2);
                }

                web.Document.InvokeScript("setUserPosition", new object[] { lat, lon, lat1, lon1, lat2, lon2});
            }
            else
            {
                //set zoom
                if (lookLat == double.MinValue)
                    return;
                if (lookLevel != -1)
                    web.Document.InvokeScript("zoomToPointWithLevel", new object[] { lookLat, lookLon, lookLevel });
                else
                web.Document.InvokeScript("zoomToPoint", new object[] { lookLat, lookLon });
                lookLat = lookLon = double.MinValue;
                lookLevel = -1;
            }
        }

        /// <summary>
        /// Shows a track for playback as a plain line of latitude and longitude pairs, or removes
        /// it for null. The track is stored before the load checks so GoogleMapsLoaded can send it
        /// later. Resetting currentDistance lets the next position update through.
        /// </summary>
        public void SetTrack(Track track)
        {
            this.track = track;
            if (web.Document == null)
                return;

            if (!loaded)
                return;
            currentDistance = -100;
            if (track != null)
            {
                object[] data = new object[track.AltitudePoints.Count*2];
                for (int i = 0; i < track.AltitudePoints.Count; i++)
                {
                    data[i*2] = track.AltitudePoints[i].Latitude;
                    data[i*2+1] = track.AltitudePoints[i].Longitude;
                }
                web.Document.InvokeScript("setTrack", data);
            }
            else
            {
                web.Document.InvokeScript("unloadTrack");
            }
        }
        /// <summary>
        /// The timer is stopped before the browser is disposed, so a tick cannot reach a disposed
        /// browser. Calling this again does nothing because both fields are nulled.
        /// </summary>
        public void Dispose()
        {
            if (tmrLooker != null)
            {
                tmrLooker.Enabled = false;
                tmrLooker.Dispose();
                tmrLooker = null;
            }
            if (web != null)
            {
                web.Dispose();
                web = null;
            }
        }

        /// <summary>
        /// Readiness comes from the page's GoogleMapsLoaded call, not from this event.
        /// </summary>
        void web_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }
        /// <summary>
        /// Called by the page and forwarded to onGoogleEarthClick listeners.
        /// </summary>
        public void EarthViewClick()
        {
            if (onGoogleEarthClick != null)
                onGoogleEarthClick(this, null);
        }
        /// <summary>
        /// Creates the 3-second timer once, across repeated calls. The page address is set only
        /// before the page has reported loaded; after that, the current page is refreshed.
        /// </summary>
        public void InitialiteGoogleMaps()
        {
            if (tmrLooker == null)
            {
                tmrLooker = new Timer();
                tmrLooker.Tick += new EventHandler(tmrLooker_Tick);
                tmrLooker.Interval = 3000;
                tmrLooker.Enabled = true;
            }
            if (!loaded) web.Url = new Uri("https://maps-host.example/ge/geMaps2.html");
            web.Refresh(WebBrowserRefreshOption.Completely);
        }

        /// <summary>
        /// Each tick pushes the latest target position. If altitudes are queued, no batch is
        /// outstanding and the page is loaded, the queue becomes the new batch. Its points are sent
        /// to GetPointsAltitude as latitude and longitude pairs, and the page answers through
        /// RetrieveAltitudeSetResult in the same order.
        /// </summary>
        void tmrLooker_Tick(object sender, EventArgs e)
        {
            SetTrackPosition(targetDistance);
            if (altSetList.Count > 0 && altSetRequest.Count == 0 && loaded)
            {
                altSetRequest.AddRange(altSetList);
                altSetList.Clear();
                object[] data = new object[altSetRequest.Count * 2];
                for (int i = 0; i < altSetRequest.Count; i++)
                {
                    data[i * 2] = altSetRequest[i].Latitude;
                    data[i * 2 + 1] = altSetRequest[i].Longitude;
                }
                web.Document.InvokeScript("GetPointsAltitude",data);
                altSetRequestTimeStamp = DateTime.Now;
            }
        }
        /// <summary>
        /// The browser control the host adds to its layout.
        /// </summary>
        public Control GoogleMapsWindow
        {
            get
            {
                return web;
            }
        }

        /// <summary>
        /// Asks the page to fit the whole track in view; this is ignored before loading.
        /// </summary>
        public void ZoomToRoute()
        {
            if (!loaded)
                return;

            web.Document.InvokeScript("ZoomToFullTrack");
        }
        #endregion
        #region Private attributes

        /// <summary>
        /// web is the hosted browser, and track is the play track shown as a plain line. loaded is
        /// set only by GoogleMapsLoaded.
        /// </summary>
        WebBrowser web;
        Track track = null;
        bool loaded = false;

        Timer tmrLooker;


        private GoogleMapsControlEditMode editMode;
        /// <summary>
        /// The alt, interest and video menus are supplied by the host for existing markers. The
        /// CreateMenu fields are built by SetEditTrack for clicks on empty map.
        /// </summary>
        private ContextMenuStrip altMenu;
        private ContextMenuStrip altCreateMenu;
        private ContextMenuStrip interestMenu;
        private ContextMenuStrip interestCreateMenu;
        private ContextMenuStrip videoMenu;
        private ContextMenuStrip videoCreateMenu;

        private AltitudePointsInsertingMode insertingMode;

        /// <summary>
        /// Sync distances, in the same units as AltitudePoint.Distance. SetEditTrack resends them
        /// when the edit track is set in Sync mode.
        /// </summary>
        double syncStartDist = 0;
        double syncEndDist = 0;
        #endregion

    }
}
