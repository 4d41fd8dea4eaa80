/*
 * Puts the local route list beside a 460-pixel detail panel and keeps the two in step. Clicking a
 * row shows that route in the detail. When the manager removes the shown route the detail is
 * cleared, and when the manager replaces it the detail switches to the new object. Manager events
 * are re-posted to the UI thread before they touch the detail.
 */
using System.Drawing;
using System.Windows.Forms;
using Data.Track;
using NetSync;
using SelraNia.UI.GraphicList;
using SelraNia.UI.Tab;
using SelraNia.UI.Tracks.LocalDetail;

namespace SelraNia.UI.Tracks.Local
{
    /// <summary>
    /// The local routes page of the routes area: the list of the routes on this computer (with
    /// their transfers) and, beside it, the detail of the route clicked in it.
    /// </summary>
    public class tabLocal : GraphicTabPanel
    {
        private GraphicTracksList.GraphicTracksList trackList;
        private TrackDetail detail;
        private TracksManager tracks;

        public tabLocal(TracksManager tracks, NetTransfareManager transfares)
        {
            this.trackList = new GraphicTracksList.GraphicTracksList(tracks, transfares);
            this.trackList.Name = "trackList";
            this.trackList.Dock = DockStyle.Fill;
            this.trackList.Painter.Selecting = true;
            this.trackList.Painter.ItemClick += new GraphicListItemAction(Painter_ItemClick);
            this.detail = new TrackDetail();
            this.detail.Name = "detail";
            this.detail.Dock = DockStyle.Right;
            this.detail.Width = 460;
            // The manager is kept only so Dispose can unsubscribe from it.
            this.tracks = tracks;
            tracks.TrackRemoved += new TrackEvent(tracks_TrackRemoved);
            tracks.TrackUpdated += new TrackUpdateAction(tracks_TrackUpdated);

            this.SuspendLayout();
            // The list is added before the detail, so it is docked last and fills the space the
            // right-docked detail leaves.
            this.pnlTabBody.Controls.Add(this.trackList);
            this.pnlTabBody.Controls.Add(this.detail);
            this.BackColor = Color.FromArgb(0x55, 0x55, 0x55);
            this.Name = "tabLocal";
            this.PanelIndex = 0;
            this.PanelTitle = "My routes";
            this.ResumeLayout(false);
        }

        public TrackDetail Detail
        {
            get { return detail; }
        }

        void Painter_ItemClick(GraphicListItem item)
        {
            // The cast holds because the list only ever creates LocalTracksListItem rows.
            this.detail.Track = ((GraphicTracksList.LocalTracksListItem)item).Track;
        }

        void tracks_TrackRemoved(Track t)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new TrackEvent(tracks_TrackRemoved), t);
                return;
            }
            // Tracks are compared by reference. When the shown route is removed, the detail goes
            // back to its empty state.
            if (this.detail.Track == t)
                this.detail.Track = null;
        }

        void tracks_TrackUpdated(Track oldTrack, Track newTrack)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new TrackUpdateAction(tracks_TrackUpdated), oldTrack, newTrack);
                return;
            }
            // The detail takes the new Track object so it keeps showing the same route after an
            // update.
            if (this.detail.Track == oldTrack)
                this.detail.Track = newTrack;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A new delegate for the same instance and method equals the subscribed one, so
                // this removes the handler added in the constructor.
                tracks.TrackRemoved -= new TrackEvent(tracks_TrackRemoved);
                tracks.TrackUpdated -= new TrackUpdateAction(tracks_TrackUpdated);
            }
            base.Dispose(disposing);
        }
    }
}
