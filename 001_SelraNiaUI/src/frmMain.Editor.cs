using System;
using System.Windows.Forms;
using Data.Track;
using SelraNia.UI.Dialog;
using SelraNia.UI.TrackEditorUI;
using SelraNia.UI.TrackEditorUI.RouteImport;

namespace SelraNia.UI
{
    /// <summary>
    /// The route editor of the main window (PanelEditor, read by the editor's tools). An import
    /// opens frmRouteImport and edits the route read; "upload now" hands the route to the transfers.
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
