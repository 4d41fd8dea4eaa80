using System;
using System.Windows.Forms;
using SelraNia.UI.Dialog;
using SelraNia.UI.TrackEditorUI;

namespace SelraNia.UI
{
    /// <summary>
    /// The route editor of the main window (PanelEditor, read by the editor's tools).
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
            AddScreenButton("Route editor", delegate
            {
                ShowScreen(this.pnlEditor);
                this.pnlEditor.Activate();
            });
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
