using System;
using System.Windows.Forms;
using Data.Track;
using NetSync;
using SelraNia.UI.Tab;
using SelraNia.UI.Tracks.Download;
using SelraNia.UI.Tracks.Internet.Find;
using SelraNia.UI.Tracks.Local;

namespace SelraNia.UI
{
    /// <summary>
    /// The routes of the main window: the local routes with the detail of the chosen one, the
    /// internet route search and the place search in one tab, and the progress of a route
    /// transfer once a found route is chosen (or a local one's transfer shown).
    /// </summary>
    public partial class frmMain
    {
        private GraphicTab tabTracks;
        private tabLocal pnlTrackLocal;
        private tabFind pnlTrackFind;
        private Tracks.Internet.tabResult pnlPlaceFind;
        private tabDownloadProgress pnlDownload;

        partial void InitTracks()
        {
            this.tabTracks = new GraphicTab();
            this.pnlTrackLocal = new tabLocal(Program.LocalTracks, Program.NetTransfares);
            this.pnlTrackLocal.Detail.OnEditTrack += new TrackEvent(OpenTrackInEditor);
            this.pnlTrackLocal.Detail.OnTransfareDetail += new NetTrackTransfareControlAction(ShowTransfare);
            this.pnlTrackFind = new tabFind(Program.InternetTracks, Program.LocalTracks);
            this.pnlTrackFind.OnNetTrackClick += new TrackNetInfoAction(pnlTrackFind_OnNetTrackClick);
            this.pnlPlaceFind = new Tracks.Internet.tabResult();
            this.tabTracks.Panels.Add(this.pnlTrackLocal);
            this.tabTracks.Panels.Add(this.pnlTrackFind);
            this.tabTracks.Panels.Add(this.pnlPlaceFind);
            this.tabTracks.ActivatePanel(this.pnlTrackLocal);

            AddScreenButton("Routes", delegate { ShowScreen(this.tabTracks); });
        }

        /// <summary>
        /// A found route is downloaded (or the running download of it shown) with its progress.
        /// </summary>
        private void pnlTrackFind_OnNetTrackClick(TrackNetInfo t)
        {
            NetTrackTransfareControl transfare = Program.NetTransfares.GetTrackTransfare(t);
            if (transfare == null)
                transfare = Program.NetTransfares.DownloadTrack(Program.LocalTracks, t, false);
            if (transfare != null)
                ShowTransfare(transfare);
        }

        private void ShowTransfare(NetTrackTransfareControl transfare)
        {
            CloseScreen(this.pnlDownload);
            this.pnlDownload = new tabDownloadProgress(transfare);
            this.pnlDownload.OnClose += new EventHandler(pnlDownload_OnClose);
            ShowScreen(this.pnlDownload);
        }

        private void pnlDownload_OnClose(object sender, EventArgs e)
        {
            CloseScreen(this.pnlDownload);
            this.pnlDownload = null;
            ShowScreen(this.tabTracks);
        }
    }
}
