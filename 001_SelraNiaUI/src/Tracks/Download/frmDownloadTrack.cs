/*
 * Shows the progress of one internet route's download in a dialog titled with the route name. A
 * transfer already running for that route is reused before a new one is started.
 */
using System;
using System.Windows.Forms;
using Data.Track;
using NetSync;

namespace SelraNia.UI.Tracks.Download
{
    /// <summary>
    /// Downloads one internet route in a dialog: the route's download progress (tabDownloadProgress),
    /// closed by its close button.
    /// </summary>
    public class frmDownloadTrack : Form
    {
        private tabDownloadProgress pnlDownload;

        public frmDownloadTrack(TrackNetInfo track)
        {
            Text = track.Name;
            Size = new System.Drawing.Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;

            NetTrackTransfareControl transfare = Program.NetTransfares.GetTrackTransfare(track);
            if (transfare == null)
                transfare = Program.NetTransfares.DownloadTrack(Program.LocalTracks, track, false);
            // When no transfer exists and none can be started, the dialog stays empty, with no
            // progress panel.
            if (transfare == null)
                return;

            pnlDownload = new tabDownloadProgress(transfare);
            pnlDownload.Dock = DockStyle.Fill;
            // The progress panel's close button closes the whole dialog.
            pnlDownload.OnClose += delegate { Close(); };
            Controls.Add(pnlDownload);
        }
    }
}
