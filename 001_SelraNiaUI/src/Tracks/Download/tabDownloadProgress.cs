/*
 * Shows one track download's state, driven by three events of a NetTrackTransfareControl. The
 * constructor subscribes its handlers, builds the designer layout, then picks one of four views.
 * If the transfer is running and its track is known, it shows a progress bar and a track list
 * filtered to that track. If it is running and the track is still null, it shows a wait slider
 * with close disabled. A finished transfer shows either the failure or the success text. Segment
 * events refresh the progress, while finish and fail events tear the progress widgets down,
 * unsubscribe and drop the controller, and Dispose unsubscribes if that never happened.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NetSync;
using Training;
using Device;

namespace SelraNia.UI.Tracks.Download
{
    /// <summary>
    /// Shows the progress and the result of a track download
    /// </summary>
    public partial class tabDownloadProgress : GraphicControl
    {
        #region Variables

        /// <summary>
        /// Track transfare object
        /// </summary>
        NetTrackTransfareControl transfare;

        /// <summary>
        /// Event handler for egnine transfare
        /// </summary>
        private NetTrackTransfareControlAction handlerFinish;

        /// <summary>
        /// Event handler for egnine transfare
        /// </summary>
        private NetTrackTransfareControlAction handlerSegment;

        /// <summary>
        /// Event handler for egnine transfare
        /// </summary>
        private NetTrackTransfareControlAction handlerFail;

        /// <summary>
        /// List showing the transfared track
        /// </summary>
        private SelraNia.UI.Tracks.Local.GraphicTracksList.GraphicTracksList list = null;

        #endregion

        #region Events

        /// <summary>
        /// Backing delegate for OnClose. btnClose_Click invokes it with this control as sender and
        /// null event args.
        /// </summary>
        private System.EventHandler dh = null;

        /// <summary>
        /// Cancel transfare
        /// </summary>
        public event EventHandler OnClose
        {
            // Delegate.Combine and Delegate.Remove give the explicit accessors the same behaviour
            // as a field-like event. Removing a handler that was never added leaves dh unchanged.
            add { dh = (EventHandler)Delegate.Combine(dh, value); }
            remove { dh = (EventHandler)Delegate.Remove(dh, value); }
        }

        #endregion

        #region Constructor & Destructor
        
        private bool streamOnly = false;

        /// <summary>
        /// Constructor from control
        /// </summary>
        /// <param name="t"></param>
        public tabDownloadProgress (NetSync.NetTrackTransfareControl t, bool streamOnly)
        {
            this.streamOnly = streamOnly;
            this.transfare = t;
            // The delegates are kept in fields so that the same instances can later be removed
            // with -= by the finish and fail handlers and by Dispose.
            this.handlerFinish = new NetSync.NetTrackTransfareControlAction(transfare_OnTransfareFinish);
            this.handlerFail = new NetSync.NetTrackTransfareControlAction(transfare_OnTransfareFailed);
            this.handlerSegment = new NetSync.NetTrackTransfareControlAction(transfare_OnSegmentTransfered);
            this.transfare.OnSegmentTransfered += handlerSegment;
            this.transfare.OnTransfareFailed += handlerFail;
            this.transfare.OnTransfareFinish += handlerFinish;

            InitializeComponent();

            // Only a transfer that is not completed gets progress widgets. A completed one goes
            // straight to its result text.
            if (!transfare.IsCompleted)
            {
                if (t.Track != null)
                {
                    lbTitle.LabelText = Resource.TrackDownloadStarted;
                    lbDownloadStatusResult.Text = Resource.TrackStartedText;
                    lbCloseDesc.Text = Resource.ProgressInfoUpdate;

                    pnlProgress.Visible = true;
                    lbCloseDesc.Visible = true;
                    lbDataStatus.Visible = true;
                    lbPerc.Visible = true;
                    
                    // The list is built from Program.LocalTracks and Program.NetTransfares.
                    // TrackFilter restricts it to this transfer's track, and selection and focus
                    // painting are switched off so it acts only as a display.
                    list = new SelraNia.UI.Tracks.Local.GraphicTracksList.GraphicTracksList(Program.LocalTracks, Program.NetTransfares);
                    Controls.Add(list);
                    list.Painter.Selecting = false;
                    list.Painter.Focusing = false;
                    list.Left = pnlProgress.Left;
                    list.TrackFilter = transfare.Track;
                    list.Width = pnlProgress.Width;
                    // The list fills the gap between lbCloseDesc and lbHelp. For example, with
                    // lbCloseDesc.Bottom = 100 and lbHelp.Top = 300, Top is 108 and Height is 180,
                    // so it ends at 288 and leaves 12 px above lbHelp.
                    list.Top = lbCloseDesc.Bottom + 8;
                    list.Height = lbHelp.Top - lbCloseDesc.Bottom - 20;
                    list.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right); 

                    btnClose.Enabled = true;

                    waitSlider.Visible = false;
                }
                else
                {
                    // Track is null, so no data is known yet. Close stays disabled until
                    // DisplayTransfareStatus sees a track or the transfer ends.
                    lbTitle.LabelText = Resource.TrackDownloadInit;
                    lbDownloadStatusResult.Text = Resource.TrackDownloadInitText;

                    waitSlider.Visible = true;

                    btnClose.Enabled = false;
                }
            }
            else
            {
                // The texts for the error case come from TrackDialogs and are keyed by
                // DownloadResult.
                if (transfare.TransfareError)
                {
                    lbTitle.LabelText = Resource.TrackDownloadFailed;
                    lbDownloadStatusResult.Text = TrackDialogs.GetDownloadFilePartResultText(transfare.DownloadResult);
                    lbHelp.Text = TrackDialogs.GetDownloadFilePartResultHelpText(transfare.DownloadResult);
                    btnClose.Enabled = true;
                }
                else
                {
                    lbTitle.LabelText = Resource.TrackDownloadComplete;
                    lbDownloadStatusResult.Text = Resource.TrackDownloadFinishText;
                    lbHelp.Text = Resource.TrackDownloadFinishHelpText;
                    btnClose.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Constructor from control
        /// </summary>
        /// <param name="t"></param>
        public tabDownloadProgress(NetSync.NetTrackTransfareControl t)
            : this(t, false)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Action when progress is viewed
        /// </summary>
        private void DisplayTransfareStatus()
        {
            // Once the transfer is completed, the finish and fail handlers own the displayed text,
            // so a late progress refresh must not overwrite it.
            if (transfare.IsCompleted)
                return;

            if (transfare.Track != null)
            {
                // This is late creation for a transfer whose track was null when the constructor
                // ran. It matches the constructor's setup except that lbCloseDesc gets
                // ProgressInfoDownload rather than ProgressInfoUpdate.
                if (list == null)
                {
                    lbTitle.LabelText = Resource.TrackDownloadStarted;
                    lbDownloadStatusResult.Text = Resource.TrackStartedText;
                    lbCloseDesc.Text = Resource.ProgressInfoDownload;
                    pnlProgress.Visible = true;
                    lbCloseDesc.Visible = true;
                    lbDataStatus.Visible = true;
                    lbPerc.Visible = true;
                    list = new SelraNia.UI.Tracks.Local.GraphicTracksList.GraphicTracksList(Program.LocalTracks, Program.NetTransfares);
                    Controls.Add(list);
                    list.Painter.Selecting = false;
                    list.Painter.Focusing = false;
                    list.Left = pnlProgress.Left;
                    list.Width = pnlProgress.Width;
                    list.Top = lbCloseDesc.Bottom + 8;
                    list.TrackFilter = transfare.Track;
                    list.Height = lbHelp.Top - lbCloseDesc.Bottom - 20;
                    list.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right); 
                    btnClose.Enabled = true;

                    waitSlider.Visible = false;
                }
            }
            // The controller's Track may change after the list exists. The filter is re-pointed so
            // the list always shows the current track.
            if ((list != null) && (list.TrackFilter != transfare.Track))
            {
                list.TrackFilter = transfare.Track;
            }

            // The bar sits 4 px in from each side of pnlProgress. TransfareProgress is a fraction:
            // with a panel width of 208 and progress 0.25, the width is 200 * 0.25 = 50. The "%"
            // format multiplies by 100, so the label shows "25.0 %".
            slider.Left = 4;
            slider.Width = (int)((pnlProgress.Width - 8) * transfare.TransfareProgress);
            lbPerc.LabelText = ((double)transfare.TransfareProgress).ToString("0.0 %");

            // Both byte counts are passed through FileSizeHuman before being inserted into the
            // TrackDownloadProgress resource format.
            lbDataStatus.LabelText = String.Format(Resource.TrackDownloadProgress, Data.Utils.FileSizeHuman(transfare.TransfaredSize), Data.Utils.FileSizeHuman(transfare.TotalSize));
        }

        /// <summary>
        /// Even on the finish event, TransfareError is checked, so a transfer that finished with an
        /// error still shows the failure texts.
        /// </summary>
        void transfare_OnTransfareFinish(NetTrackTransfareControl controller)
        {
            waitSlider.Visible = false;
            if (list != null)
            {
                // The list is removed from Controls before it is disposed, and the field is nulled
                // so Dispose does not dispose it a second time.
                Controls.Remove(list);
                list.Dispose();
                list = null;
            }
            pnlProgress.Visible = false;
            lbCloseDesc.Visible = false;
            lbDataStatus.Visible = false;
            lbPerc.Visible = false;

            if (transfare.TransfareError)
            {
                lbTitle.LabelText = Resource.TrackDownloadFailed;
                lbDownloadStatusResult.Text = TrackDialogs.GetDownloadFilePartResultText(transfare.DownloadResult);
                lbHelp.Text = TrackDialogs.GetDownloadFilePartResultHelpText(transfare.DownloadResult);
                btnClose.Enabled = true;
            }
            else
            {
                lbTitle.LabelText = Resource.TrackDownloadComplete;
                lbDownloadStatusResult.Text = Resource.TrackDownloadFinishText;
                lbHelp.Text = Resource.TrackDownloadFinishHelpText;
                btnClose.Enabled = true;
            }

            // Unsubscribing and nulling transfare ends all further updates. It also lets Dispose
            // skip its own unsubscribe because transfare is already null.
            transfare.OnSegmentTransfered -= handlerSegment;
            transfare.OnTransfareFailed -= handlerFail;
            transfare.OnTransfareFinish -= handlerFinish;
            transfare = null;
        }

        /// <summary>
        /// The fail handler mirrors the finish handler step for step. The result shown depends on
        /// TransfareError, not on which event arrived.
        /// </summary>
        void transfare_OnTransfareFailed(NetTrackTransfareControl controller)
        {
            waitSlider.Visible = false;
            if (list != null)
            {
                this.Controls.Remove(list);
                list.Dispose();
                list = null;
            }
            pnlProgress.Visible = false;
            lbCloseDesc.Visible = false;
            lbDataStatus.Visible = false;
            lbPerc.Visible = false;
            if (transfare.TransfareError)
            {
                lbTitle.LabelText = Resource.TrackDownloadFailed;
                lbDownloadStatusResult.Text = TrackDialogs.GetDownloadFilePartResultText(transfare.DownloadResult);
                lbHelp.Text = TrackDialogs.GetDownloadFilePartResultHelpText(transfare.DownloadResult);
                btnClose.Enabled = true;
            }
            else
            {
                lbTitle.LabelText = Resource.TrackDownloadComplete;
                lbDownloadStatusResult.Text = Resource.TrackDownloadFinishText;
                lbHelp.Text = Resource.TrackDownloadFinishHelpText;
                btnClose.Enabled = true;
            }
            transfare.OnSegmentTransfered -= handlerSegment;
            transfare.OnTransfareFailed -= handlerFail;
            transfare.OnTransfareFinish -= handlerFinish;
            transfare = null;
        }


        /// <summary>
        /// Every transferred segment triggers a full refresh of the bar, the percentage, the size
        /// text and the list filter.
        /// </summary>
        void transfare_OnSegmentTransfered(NetTrackTransfareControl controller)
        {
            DisplayTransfareStatus();
        }



        #endregion

        #region Visual Part

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (dh != null)
            {
                dh(this, null);
            }

        }

        /// <summary>
        /// While subscribed, the controller holds references to this control through the handler
        /// delegates. Unsubscribing here, whatever the value of disposing, stops the events from
        /// reaching a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (transfare != null)
            {
                transfare.OnSegmentTransfered -= handlerSegment;
                transfare.OnTransfareFailed -= handlerFail;
                transfare.OnTransfareFinish -= handlerFinish;
                transfare = null;
            }

            if (list != null)
            {
                Controls.Remove(list);
                list.Dispose();
                list = null;
            }
            // The designer components container is disposed only on an explicit Dispose call, as
            // in the standard Windows Forms pattern.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
    
}
