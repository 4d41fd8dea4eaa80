using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GoogleEarth.UI;
using SelraNia.UI.Panels;
using SelraNia.UI.TrackEditorUI.RouteImport;

namespace SelraNia.UI.TrackEditorUI
{
    /// <summary>
    /// The route editor's view: the program's globe (GooglePlug.MainInstance, moved here while the
    /// editor is shown) on which the position tool edits the route, and the video of the route.
    /// </summary>
    public class TrackEditorView : GraphicPanel
    {
        private TrackEditorEditControl editControl;

        public TrackEditorView(TrackEditorEditControl edit)
        {
            editControl = edit;
            BackColor = Color.Black;
        }

        /// <summary>
        /// Shows the globe in this view, taking it from the screen that showed it before.
        /// </summary>
        public void ActivateGoogle()
        {
            GooglePlug.MainInstance.SetParentControl(this);
        }

        /// <summary>
        /// Chooses the video of the edited route; it is copied into the route's folder when the
        /// route is saved. Nothing changes when the choice is cancelled.
        /// </summary>
        public void LoadVideo()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = DataImportUIResource.VideoSelectTitle;
                dlg.Filter = DataImportUIResource.VideoSelectFilter;
                dlg.CheckFileExists = true;
                if (dlg.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                SetVideo(dlg.FileName);
            }
        }

        /// <summary>
        /// Makes the file the video of the edited route.
        /// </summary>
        public void SetVideo(string file)
        {
            Data.Track.Track t = editControl.Track;
            t.VideoEditFile = file;
            t.Video = Path.GetFileName(file);
        }
    }
}
