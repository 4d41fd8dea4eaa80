using System;
using System.Windows.Forms;
using Data.Track;
using NetSync;
using SelraNia.UI.Dialog;
using SelraNia.UI.TrackEditorUI;
using SelraNia.UI.TrackEditorUI.RouteImport;

namespace SelraNia.UI
{
    /// <summary>
    /// The route editor of the main window (PanelEditor, read by the editor's tools). An import
    /// opens frmRouteImport and edits the route read; "upload now" hands the route to the transfers;
    /// a local route of the routes area is opened in it.
    /// </summary>
    public partial class frmMain
    {
        private TrackEditorControl pnlEditor;

        public TrackEditorControl PanelEditor
        {
            get { return this.pnlEditor; }
        }

        partial void InitEditor()
        {
            this.pnlEditor = new TrackEditorControl();
            this.pnlEditor.OnImportClick += new EventHandler(pnlEditor_OnImportClick);
            this.pnlEditor.OnUploadNow += new TrackEvent(pnlEditor_OnUploadNow);
            AddScreenButton("Route editor", delegate
            {
                ShowScreen(this.pnlEditor);
                this.pnlEditor.Activate();
            });
        }

        private void pnlEditor_OnImportClick(object sender, EventArgs e)
        {
            using (frmRouteImport frm = new frmRouteImport())
                if (frm.ShowDialog(this) == DialogResult.OK)
                    this.pnlEditor.EditTrack(frm.ImportedTrack);
        }

        /// <summary>
        /// Opens a local route in the editor: not while it downloads; the change of a certified
        /// route or of a video route is asked first, and of an edited route not saved; the editor
        /// takes the route behind a wait box.
        /// </summary>
        private void OpenTrackInEditor(Track t)
        {
            NetTrackTransfareControl transfare = Program.NetTransfares.GetTrackTransfare(t);
            if (transfare != null && !transfare.IsCompleted && transfare.Direction == TransfareDirection.download)
            {
                ShowMessage(Tracks.Local.Resource.OpenTrackDunringDownloadingTitle, Tracks.Local.Resource.OpenTrackDunringDownloadingText,
                    Tracks.Local.Resource.OpenTrackDunringDownloadingHelp, RENVEVIADialogButton.OK);
                return;
            }
            if (t.NetInfo != null && t.NetInfo.TrackCheckStatus == 3 && ShowMessage(Resource.RouteEditCertificatedTitle,
                Resource.RouteEditCertificatedText, Resource.RouteEditCertificatedHelp, RENVEVIADialogButton.OK | RENVEVIADialogButton.Cancel) != DialogResult.OK)
                return;
            if (!String.IsNullOrEmpty(t.Video) && ShowMessage(Resource.StreamEditWarningTitle, Resource.StreamEditWarningText,
                Resource.StreamEditWarningHelp, RENVEVIADialogButton.OK | RENVEVIADialogButton.Cancel) != DialogResult.OK)
                return;
            bool cancel = false;
            CheckEditorClose(ref cancel);
            if (cancel)
                return;

            RENVEVIADialogWait wait = RENVEVIADialogWait.ShowInDifferentThread(Resource.TrackLocakOpenWaitTitle, Resource.TrackLocakOpenWaitText, Resource.TrackLocakOpenWaitHelp);
            try
            {
                ShowScreen(this.pnlEditor);
                this.pnlEditor.EditTrack(t);
            }
            finally
            {
                RENVEVIADialogWait.DisposeInDifferentThread(wait);
            }
        }

        private void pnlEditor_OnUploadNow(Track t)
        {
            Program.NetTransfares.UploadTrack(Program.LocalTracks, t);
        }

        /// <summary>
        /// An edited route that is not saved asks before the window closes.
        /// </summary>
        partial void CheckEditorClose(ref bool cancel)
        {
            if (!this.pnlEditor.EditActive || !this.pnlEditor.TrackModified)
                return;
            cancel = ShowMessage(Resource.CloseRouteWarningTitle, Resource.CloseRouteWarningText, Resource.CloseRouteWarningHelp,
                RENVEVIADialogButton.Yes | RENVEVIADialogButton.No) != DialogResult.Yes;
        }
    }
}
