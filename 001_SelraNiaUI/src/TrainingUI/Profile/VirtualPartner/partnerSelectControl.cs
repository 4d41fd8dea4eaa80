/*
 * Lets the rider choose between riding alone and riding against the best recorded ride of the
 * route. DataInit must be called with the route and the trainer before the page is used, and it
 * clears any earlier choice. Skipping, or a route without records, clears the partner and moves on
 * at once. Downloading switches to the waiting panel; on success it keeps the record and moves on,
 * and on failure it returns to the choice. The download callbacks go through OnUI and are ignored
 * unless they come from the latest download.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Data.Record;
using Data.Track;
using Device;
using NetSync;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.Profile.VirtualPartner
{
    /// <summary>
    /// Wizard step of the virtual partner: the rider rides alone, or against the fastest ride of
    /// the route, whose record is downloaded first. A failed download offers the choice again.
    /// </summary>
    public class partnerSelectControl : WizzardPagePanel
    {
        private partnerDownloadStep pnlChoise;
        private partnerDownloadingStep pnlDownloading;
        private Track track;
        private trackRecord partnerTrackRecord;
        private TrainingRecord partnerRecord;
        /// <summary>
        /// The latest download. Callbacks from any other download are ignored, and DataInit drops
        /// it.
        /// </summary>
        private NetRecordTransfareDownloadControl download;

        public partnerSelectControl(WizzardHeader h)
            : base(h)
        {
            pnlChoise = new partnerDownloadStep();
            pnlChoise.Dock = DockStyle.Fill;
            pnlChoise.onSkip += new EventHandler(pnlChoise_onSkip);
            pnlChoise.onDownload += new EventHandler(pnlChoise_onDownload);
            pnlDownloading = new partnerDownloadingStep();
            pnlDownloading.Dock = DockStyle.Fill;
            pnlDownloading.Visible = false;
            pnlContent.Controls.Add(pnlChoise);
            pnlContent.Controls.Add(pnlDownloading);
            // The next button is hidden, because the choice panel moves on through CallNextStep.
            btnNext.Visible = false;
        }

        /// <summary>
        /// Takes the route and the trainer of the ride; the partner chosen before is dropped.
        /// </summary>
        public void DataInit(Track t, GeneralDevice dev)
        {
            track = t;
            partnerTrackRecord = null;
            partnerRecord = null;
            download = null;
            // dev must not be null, since its manufacturer is passed to the choice panel.
            pnlChoise.SetManufacturer(dev.ManufacturerType);
            pnlDownloading.Visible = false;
            pnlChoise.Visible = true;
        }

        /// <summary>
        /// The route's result of the partner, null when riding alone.
        /// </summary>
        public trackRecord PartnerTrackRecord
        {
            get { return partnerTrackRecord; }
        }

        /// <summary>
        /// The downloaded ride of the partner, null when riding alone.
        /// </summary>
        public TrainingRecord PartnerRecord
        {
            get { return partnerRecord; }
        }

        void pnlChoise_onSkip(object sender, EventArgs e)
        {
            partnerTrackRecord = null;
            partnerRecord = null;
            CallNextStep();
        }

        void pnlChoise_onDownload(object sender, EventArgs e)
        {
            // No route or no records is treated as a skip, so the rider rides alone.
            if (track == null || track.RecordsList.Count == 0)
            {
                pnlChoise_onSkip(sender, e);
                return;
            }
            // The list is sorted as a copy, so the route's own list keeps its order; the first
            // record after TrackResordSorter is taken.
            List<trackRecord> recs = new List<trackRecord>(track.RecordsList);
            recs.Sort(new TrackResordSorter());
            trackRecord best = recs[0];
            pnlChoise.Visible = false;
            pnlDownloading.Visible = true;
            // The download is keyed by the record's PhaseID.
            download = new NetRecordTransfareDownloadControl(best.PhaseID, Program.NetControl);
            download.onSuccess += delegate(NetRecordTransfareDownloadControl c)
            {
                OnUI(delegate
                {
                    // A callback from an earlier download that has since been replaced changes
                    // nothing.
                    if (c != download)
                        return;
                    partnerTrackRecord = best;
                    partnerRecord = c.DownloadedRecord;
                    pnlDownloading.Visible = false;
                    // The choice panel is shown again before moving on, so returning to this page
                    // shows the choice.
                    pnlChoise.Visible = true;
                    CallNextStep();
                });
            };
            download.onFail += delegate(NetRecordTransfareDownloadControl c)
            {
                OnUI(delegate
                {
                    if (c != download)
                        return;
                    // On failure the partner stays null, and the rider can choose again.
                    pnlDownloading.Visible = false;
                    pnlChoise.Visible = true;
                });
            };
        }

        /// <summary>
        /// Runs m on the control's thread, posting it when called from another thread, and drops it
        /// once the control is disposed.
        /// </summary>
        private void OnUI(MethodInvoker m)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke(m);
            else
                m();
        }
    }
}
