using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Data.Track;
using DataImport;
using SelraNia.UI.Dialog;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrackEditorUI.RouteImport
{
    /// <summary>
    /// The route import: on the source page (pnlDeviceSelect) the user picks a device or a file and
    /// its interface; Next reads the records through the 002 importer, and the first record with
    /// GPS positions becomes the new route (ImportedTrack), to be opened in the route editor.
    /// </summary>
    public class frmRouteImport : Form
    {
        private WizzardHeader header;
        private pnlDeviceSelect page;
        private Track track;

        public frmRouteImport()
        {
            header = new WizzardHeader();
            page = new pnlDeviceSelect(header);
            page.Dock = DockStyle.Fill;
            page.WizzardStepNext += new EventHandler(page_WizzardStepNext);
            page.WizzardEnd += delegate
            {
                DialogResult = DialogResult.Cancel;
                Close();
            };
            Controls.Add(page);
            page.Activate();

            Text = DataImportUIResource.OpenDialogTitle;
            ClientSize = new Size(720, 480);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            BackColor = Color.FromArgb(85, 85, 85);
        }

        /// <summary>
        /// The route read (null until Next found one).
        /// </summary>
        public Track ImportedTrack
        {
            get { return track; }
        }

        void page_WizzardStepNext(object sender, EventArgs e)
        {
            ImportDataObject source = page.selectedImportObject;
            if (source == null)
                return;

            source.Records.Clear();
            source.PreviewRecords(true);
            track = TrackFromRecords(source.Records);
            if (track == null)
            {
                using (RENVEVIADialogInfo info = new RENVEVIADialogInfo())
                {
                    info.DialogTitle = DataImportUIResource.ParsingErrorTitle;
                    info.DialogText = DataImportUIResource.ParsingErrorText;
                    info.DialogHelpText = DataImportUIResource.UnSuccessfulImport;
                    info.ShowDialog(this);
                }
                return;
            }
            if (source.FilePath != null && source.FilePath.Length > 0)
                track.Name = Path.GetFileNameWithoutExtension(source.FilePath[0]);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The route of the first record with at least two GPS positions: one route point per
        /// position (with its altitude) in the record's order, distances measured along the positions.
        /// </summary>
        public static Track TrackFromRecords(IEnumerable<DataImportRecord> records)
        {
            foreach (DataImportRecord rec in records)
            {
                Track t = new Track();
                foreach (DataImportRecordSample s in rec.Samples)
                {
                    if (s.GPS == null || (s.GPS.Latitude == 0 && s.GPS.Longitude == 0))
                        continue;
                    AltitudePoint p = new AltitudePoint(t.AltitudePoints.Count, s.Altitude);
                    p.SetLanLon(s.GPS.Latitude, s.GPS.Longitude, s.Altitude);
                    t.AltitudePoints.Add(p);
                }
                if (t.AltitudePoints.Count < 2)
                    continue;
                t.AltitudePoints.Redistance();
                return t;
            }
            return null;
        }
    }
}
