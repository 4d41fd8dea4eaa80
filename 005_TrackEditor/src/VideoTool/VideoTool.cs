/*
 * Shows the track's video points as clickable markers on the Google Earth view and lets the user
 * add new ones. gePoints holds one GeEditorVideoPos per VideoPoint. Markers for existing points
 * are made in the constructor, and later ones follow the collection's PointAdded and PointDeleted
 * events. A new point is placed at the track point nearest the click, chosen either from the
 * screen context menu or with an Alt-click, and takes the current insertTime as its video time.
 * Clicking a marker either selects its point or opens PointMenu, and Dispose detaches all handlers
 * and disposes the markers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GoogleEarth.GEObjects.Editor;
using GoogleEarth.GEObjects;
using Data.Track;
using System.Windows.Forms;
using Data;

namespace TrackEditor.VideoTool
{
    public class VideoTool:EditorTool
    {
        /// <summary>
        /// Keyed by the track's VideoPoint; VideoPoints_PointAdded skips known points, so each
        /// point has at most one marker.
        /// </summary>
        Dictionary<VideoPoint, GeEditorVideoPos> gePoints = new Dictionary<VideoPoint, GeEditorVideoPos>();

        public event TrackPoint.TrackPointAction OnVideoPointSelection;
        public event TrackPoint.TrackPointAction PointCreated;

        TrackPoint.TrackPointAction handlerAdd;
        TrackPoint.TrackPointAction handlerDelete;

        GEMouseEvent handlerScreenUp;
        GEMouseEvent handlerScreenDown;

        GEMouseEvent handlerPointMouseDown;

        bool ctrlKey;

        public bool SelectingKeyControl
        {
            get { return ctrlKey; }
        }
        bool shiftKey;
        public bool SelectingKeyShift
        {
            get { return shiftKey; }
        }

        public VideoTool(TrackEditorController e) : base(e)
        {
            handlerPointMouseDown = new GEMouseEvent(pnt_mouseDown);

           // Markers start hidden because active is still false here; setting Active later makes
           // them visible.
           foreach(VideoPoint p in editor.Track.VideoPoints) {
               GeEditorVideoPos ge = new GeEditorVideoPos(editor.Track, p, editor.Google);
                gePoints.Add(p, ge);
                ge.mouseDown += handlerPointMouseDown;
                ge.Visible = active;
            }

            handlerAdd = new TrackPoint.TrackPointAction(VideoPoints_PointAdded);
            handlerDelete = new TrackPoint.TrackPointAction(VideoPoints_PointDeleted);

            editor.Track.VideoPoints.PointDeleted += handlerDelete;
            editor.Track.VideoPoints.PointAdded += handlerAdd;

            handlerScreenDown = new GEMouseEvent(ScreenWin_mouseDown);
            handlerScreenUp = new GEMouseEvent(ScreenWin_mouseUp);

            editor.Google.ScreenWin.mouseDown += handlerScreenDown;
            editor.Google.ScreenWin.mouseUp += handlerScreenUp;

            menuScreen = new ContextMenuStrip();
            menuSeparator = new ToolStripSeparator();
            menuStorno = new ToolStripMenuItem(Resource.MenuInserVideoStorno);
            menuTrack = new ToolStripMenuItem(Resource.MenuInsertVideoPoint);
            menuTrack.Click += new EventHandler(menuTrack_Click);
            menuScreen.Items.Add(menuTrack);
            menuScreen.Items.Add(menuSeparator);
            menuScreen.Items.Add(menuStorno);
        }

        /// <summary>
        /// Video time given to every point this tool creates; callers set it through
        /// VideoInsertTime before inserting.
        /// </summary>
        double insertTime;
        internal double VideoInsertTime
        {
            get { return insertTime; }
            set { insertTime = value; }
        }

        ContextMenuStrip menuScreen;
        ToolStripMenuItem menuTrack;
        ToolStripSeparator menuSeparator;
        ToolStripMenuItem menuStorno;
        GEMouseEventArgs pMenuPoint;
        
        /// <summary>
        /// Runs from the screen menu: snaps the right-click position stored in pMenuPoint to the
        /// nearest track point and places the new video point at that point's distance and
        /// coordinates, then clears pMenuPoint.
        /// </summary>
        void menuTrack_Click(object sender, EventArgs e)
        {
            if (pMenuPoint == null) return;
            AltitudePoint p = editor.Track.GetNearestPoint(pMenuPoint.latitude, pMenuPoint.longitude, true);
            if (p == null) return;
            VideoPoint vp = new VideoPoint(p.Distance, insertTime);
            vp.SetLatLon(p.Latitude, p.Longitude);
            editor.Track.VideoPoints.Add(vp);
            if (PointCreated!=null)
                PointCreated(vp);
            pMenuPoint = null;
        }

        /// <summary>
        /// Screen position of a pending Alt-click; Point.Empty means none is pending.
        /// </summary>
        Point pClick = Point.Empty;

        void ScreenWin_mouseUp(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            // pClick is cleared before the distance check, so a drag also ends the pending
            // Alt-click. A move of more than 10 pixels on either axis counts as a drag: down at
            // (100,100) and up at (108,95) inserts a point, while up at (112,100) does not.
            if (!active || pClick == Point.Empty) return;
            Point start = pClick;
            pClick = Point.Empty;
            if (Math.Abs(r.screenX - start.X) > 10 || Math.Abs(r.screenY - start.Y) > 10)
            {
                return;
            }

            AltitudePoint p = editor.Track.GetNearestPoint(r.latitude, r.longitude, true);
            if (p == null) return;

            VideoPoint vp = new VideoPoint(p.Distance, insertTime);
            vp.SetLatLon(p.Latitude, p.Longitude);
            editor.Track.VideoPoints.Add(vp);
            // PointCreated fires only if the collection actually kept the new point.
            if (!editor.Track.VideoPoints.Contains(vp)) return;

            if (PointCreated != null)
                PointCreated(vp);
        }

        /// <summary>
        /// Time of the last right-click on a marker, used to tell that click apart from the
        /// screen's own mouse-down event.
        /// </summary>
        DateTime pointMenuClick = DateTime.MinValue;

        void ScreenWin_mouseDown(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            if (!active) return;
            if (r.button == MouseButtons.Right)
            {
                TimeSpan ts = DateTime.Now.Subtract(pointMenuClick);
                // A right-click within 10 ms of a marker opening its menu is taken as the same
                // click reaching the screen, so the screen menu is not opened on top of it.
                if (ts.TotalMilliseconds < 10) return;

                if (menuScreen != null)
                {
                    pMenuPoint = r;
                    menuScreen.Show(editor.Google.GoogleWin, new Point(r.clientX, r.clientY));
                }
            }
            else if (r.altKey == 1)
            {
                pClick = new Point(r.screenX, r.screenY);
            }
            else
            {
                pClick = Point.Empty;
            }
        }

        public override bool Active
        {
            get
            {
                return active;
            }
            set
            {
                // Unchanged values return early; otherwise visibility is set on a copy of the
                // markers, so the loop never enumerates gePoints itself.
                if (active == value) return;
                active = value;
                
                GeEditorVideoPos[] v = new GeEditorVideoPos[gePoints.Count];
                gePoints.Values.CopyTo(v, 0);
                foreach (GeEditorVideoPos p in v)
                {
                    p.Visible = active;   
                }
            }
        }

        void VideoPoints_PointAdded(TrackPoint newp)
        {
            if (gePoints.ContainsKey((VideoPoint)newp)) return;

            GeEditorVideoPos p = new GeEditorVideoPos(editor.Track, (VideoPoint)newp, editor.Google);
            gePoints.Add((VideoPoint)newp, p);

            p.mouseDown += handlerPointMouseDown;

            p.Visible = active;

        }

        public ContextMenuStrip PointMenu { get; set; }

        void pnt_mouseDown(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            // Without PointMenu the marker ignores every click, left-clicks included; the Shift
            // and Ctrl state is kept for SelectingKeyShift and SelectingKeyControl.
            if (PointMenu == null) return;
            shiftKey = r.shiftKey == 1;
            ctrlKey = r.cntrlKey == 1;
            if (r.button == MouseButtons.Right)
            {
                PointMenu.Show(editor.Google.GoogleWin, new Point(r.clientX, r.clientY));
                pointMenuClick = DateTime.Now;
                // If the screen menu already opened for this same click, it is hidden and its
                // stored position dropped, so a later menuTrack_Click finds no position.
                if (pMenuPoint != null)
                {
                    menuScreen.Hide();
                    pMenuPoint = null;
                }
            }
            else if (OnVideoPointSelection != null)
            {
                OnVideoPointSelection(((GeEditorVideoPos)TargetObject).Point);
            }
        }

        void VideoPoints_PointDeleted(TrackPoint p)
        {
            // The cast expects only VideoPoints here; points without a marker are ignored.
            VideoPoint vp = (VideoPoint)p;
            if (!gePoints.ContainsKey(vp)) return;

            gePoints[vp].Dispose();
            gePoints[vp].mouseDown -= handlerPointMouseDown;
            gePoints.Remove(vp);
        }

        public override void Dispose()
        {
            GeEditorVideoPos[] v = new GeEditorVideoPos[gePoints.Count];
            gePoints.Values.CopyTo(v, 0);
            foreach (GeEditorVideoPos p in v)
            {
                p.mouseDown -= handlerPointMouseDown;
                p.Dispose();
            }
            gePoints.Clear();
            // Clearing the handler fields makes a second Dispose skip these unsubscribe blocks.
            if (editor != null && editor.Track != null && handlerDelete != null)
            {
                
                editor.Track.VideoPoints.PointDeleted -= handlerDelete;
                editor.Track.VideoPoints.PointAdded -= handlerAdd;
                handlerDelete = null;
            }
            if (handlerScreenDown != null)
            {
                editor.Google.ScreenWin.mouseDown -= handlerScreenDown;
                editor.Google.ScreenWin.mouseUp -= handlerScreenUp;
                handlerScreenDown = null;
            }
            base.Dispose();
        }
    }
}
