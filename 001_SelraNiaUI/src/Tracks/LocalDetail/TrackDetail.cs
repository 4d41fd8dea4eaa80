/*
 * Shows one local route in a side panel and offers the actions that fit its state. Setting Track
 * moves the change and records subscriptions to the new route, clears the photo and records, asks
 * for records and redraws. UpdateView chooses the visible buttons and their texts from the route's
 * versions and its current network transfer. Events are re-posted with BeginInvoke before the view
 * is touched. Edit and transfer detail go to the host through events, and the other actions go
 * straight to the shared transfer manager, network queue or tracks store.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Data.Track;
using NetSync;
using NetSync.Operations;
using SelraNia.UI.Dialog;
using SelraNia.UI.Panels;
using SelraNia.UI.Tracks.LocalDetail.InterestPlace;
using SelraNia.UI.Tracks.LocalDetail.TrackProfileBox;
using TabsResource = SelraNia.UI.Tracks.LocalDetail.Tabs.Resource;
using LocalResource = SelraNia.UI.Tracks.Local.Resource;

namespace SelraNia.UI.Tracks.LocalDetail
{
    /// <summary>
    /// The detail of the chosen local route: its name, rating, description, place and sport, its
    /// height profile (a photo of an interest point opens over it), its records on the network, and
    /// what can be done with it: open it in the editor, send it, update it from the network,
    /// download its video, pause, resume, cancel or show its transfer, delete it.
    /// </summary>
    public class TrackDetail : GraphicPanel
    {
        private Track track;
        /// <summary>
        /// Holds the transfer found by the last UpdateView. Pause, Resume, Cancel and Detail are
        /// visible only while it is running, so their handlers can use it.
        /// </summary>
        private NetTrackTransfareControl transfare;
        /// <summary>
        /// The handlers are stored so each one is removed with the same delegate it was added with
        /// and can be re-posted by BeginInvoke.
        /// </summary>
        private TrackEvent changeHandler, recordsHandler;
        private NetTrackTransfareControlAction transfareHandler;
        /// <summary>
        /// At most one photo is shown at a time, hosted inside the profile control.
        /// </summary>
        private InterestImageControl photo;

        private Label lbName;
        private RatingControl.RatingControl rating;
        private Label lbDesc;
        private Label lbPlace;
        private Label lbSport;
        private TrackProfileBoxPosition profile;
        private FlowLayoutPanel pnlButtons;
        private Button btnEdit, btnSend, btnUpdate, btnVideo, btnPause, btnResume, btnStorno, btnTransfareDetail, btnDelete;
        private Label lbRecords;
        private ListBox lstRecords;
        private ToolTip toolTip;

        /// <summary>
        /// The route is to be opened in the route editor.
        /// </summary>
        public event TrackEvent OnEditTrack;
        /// <summary>
        /// The progress of the route's transfer is to be shown.
        /// </summary>
        public event NetTrackTransfareControlAction OnTransfareDetail;

        public TrackDetail()
        {
            InitializeComponent();
            changeHandler = new TrackEvent(track_onChange);
            recordsHandler = new TrackEvent(RecordsList_OnUpdate);
            transfareHandler = new NetTrackTransfareControlAction(NetTransfares_Changed);
            // These shared subscriptions keep this panel referenced by the transfer manager until
            // Dispose removes them.
            Program.NetTransfares.OnTrackTransfareCreated += transfareHandler;
            Program.NetTransfares.OnTrackTransfareFinish += transfareHandler;
            Program.NetTransfares.OnTrackTransfareFailed += transfareHandler;
            this.profile.OnInterestingPointSelect += new InterestingPointAction(ShowPhoto);
            // Runs the setter so the panel starts empty, with its buttons and profile hidden.
            Track = null;
        }

        /// <summary>
        /// The route shown; null shows nothing.
        /// </summary>
        public Track Track
        {
            get { return track; }
            set
            {
                if (track != null)
                {
                    // If the old route's events stayed subscribed, they would keep refreshing this
                    // view for a route that is no longer shown.
                    track.onChange -= changeHandler;
                    track.RecordsList.OnUpdate -= recordsHandler;
                }
                track = value;
                // A photo belongs to the previous route's profile, so it is closed before the
                // profile changes.
                ClosePhoto();
                this.profile.Track = track;
                this.lstRecords.Items.Clear();
                if (track != null)
                {
                    track.onChange += changeHandler;
                    // Subscribing before LoadRecords means that records arriving for the new route
                    // refill the list.
                    track.RecordsList.OnUpdate += recordsHandler;
                    LoadRecords();
                }
                else
                    this.lbRecords.Text = "";
                UpdateView();
            }
        }

        private void UpdateView()
        {
            this.pnlButtons.Visible = track != null;
            this.profile.Visible = track != null;
            this.lbName.Text = track == null ? "" : track.Name;
            this.rating.RateValue = track != null && track.NetInfo != null ? track.NetInfo.Rating : 0;
            this.rating.Visible = track != null && track.NetInfo != null;
            this.lbDesc.Text = track == null ? "" : track.Description;
            this.lbPlace.Text = track == null ? "" : track.Location;
            this.lbSport.Text = track == null ? "" : Lang.Translate.GetActionName(track.Action);
            if (track == null)
                return;

            transfare = Program.NetTransfares.GetTrackTransfare(track);
            // running means a transfer exists and has not completed, and down narrows that to a
            // download. Example: a paused upload gives running true and down false. Edit, Resume,
            // Cancel and Detail then show with upload texts, while Send, Update, Video, Pause and
            // Delete are hidden.
            bool running = transfare != null && !transfare.IsCompleted;
            bool down = running && transfare.Direction == TransfareDirection.download;
            this.btnEdit.Visible = !down;
            // Example: version 3 on the network against a local Verze of 4 shows Send. Version 5
            // against 4 shows Update instead. Equal versions show neither, unless the route is new
            // locally.
            this.btnSend.Visible = !running && (track.IsLocalNew || (track.NetInfo != null && track.NetInfo.Version < track.Verze));
            this.btnUpdate.Visible = !running && track.NetInfo != null && track.NetInfo.Version > track.Verze;
            this.btnVideo.Visible = !running && track.StreamOnly;
            this.btnPause.Visible = running && !transfare.Paused && transfare.IsPausePosiible;
            this.btnResume.Visible = running && transfare.Paused;
            this.btnStorno.Visible = running;
            this.btnTransfareDetail.Visible = running;
            this.btnDelete.Visible = !running;
            this.btnPause.Text = down ? LocalResource.btnDownloadPause : LocalResource.btnUploadPuase;
            this.btnResume.Text = down ? LocalResource.btnDownloadResume : LocalResource.btnUploadResume;
            this.btnStorno.Text = down ? LocalResource.btnDaownloadStorno : LocalResource.btnUploadStorno;
            this.btnTransfareDetail.Text = down ? LocalResource.btnDownloadDetail : LocalResource.btnUploadDetail;
        }

        #region Records

        /// <summary>
        /// Asks the network for the records of a route that is there; a route only on this
        /// computer has none.
        /// </summary>
        private void LoadRecords()
        {
            // A GID of zero or less means the route has no network copy, so no request is made.
            if (track.GID <= 0)
            {
                this.lbRecords.Text = TabsResource.TrackNetVersionUnAvaiable;
                return;
            }
            // Until the certification lets the operation run, the route's records can't come.
            this.lbRecords.Text = Program.NetControl.Certificated ? TabsResource.TrackRecordListDownloadWaitText : TabsResource.TrackRecordListNoConnection;
            // The route is captured so that a late error for a route no longer shown leaves the
            // label alone.
            Track asked = track;
            NetGetTrackResultsOperation op = new NetGetTrackResultsOperation(asked);
            op.Finished += delegate
            {
                // Finished may arrive outside the UI thread, and BeginInvoke needs a live handle,
                // so a closed panel skips the update. A successful finish changes nothing here.
                if (!this.IsDisposed && this.IsHandleCreated)
                    this.BeginInvoke(new MethodInvoker(delegate
                {
                    if (op.IsError && asked == track)
                        this.lbRecords.Text = Program.NetControl.Certificated ? TabsResource.TrackRecordListError : TabsResource.TrackRecordListNoConnection;
                }));
            };
            Program.NetControl.Operations.Add(op);
        }

        private void RecordsList_OnUpdate(Track t)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(recordsHandler, t);
                return;
            }
            // The rows are rebuilt from the shown route's list, not from t. Example row: the nick,
            // then 01:02:03, then an average of 214.6 shown as 215 W, then the short date.
            this.lbRecords.Text = "";
            this.lstRecords.Items.Clear();
            foreach (trackRecord r in track.RecordsList)
                this.lstRecords.Items.Add(String.Format("{0}  {1:hh\\:mm\\:ss}  {2:0} W  {3:d}", r.UserNick, r.Lenght, r.AverageWat, r.Date));
        }

        #endregion

        #region Photo

        private void ShowPhoto(InterestingPoint p)
        {
            string path = track.GetIneterstingPointPath(p);
            // Nothing opens for a point that has no image name or whose file is missing.
            if (String.IsNullOrEmpty(p.Image) || !File.Exists(path))
                return;
            // The previous photo is closed so only one is shown. Clicking a point inside the new
            // photo calls ShowPhoto again.
            ClosePhoto();
            photo = new InterestImageControl(track, p, Image.FromFile(path), this.profile.Size);
            photo.Size = photo.IdealSize;
            photo.OnInterestingPointSelect += new InterestingPointAction(ShowPhoto);
            this.profile.Controls.Add(photo);
        }

        private void ClosePhoto()
        {
            // Disposing the control also takes it out of the profile's controls. A photo that is
            // already disposed is only forgotten.
            if (photo != null && !photo.IsDisposed)
                photo.Dispose();
            photo = null;
        }

        #endregion

        #region Actions

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (OnEditTrack != null)
                OnEditTrack(track);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // The view is refreshed right away so the buttons follow the transfer just started.
            Program.NetTransfares.UploadTrack(Program.LocalTracks, track);
            UpdateView();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            NetTrackTransfareControl t = Program.NetTransfares.DownloadTrack(Program.LocalTracks, track);
            // A started download is shown to the host, and when none starts nothing happens.
            if (t != null && OnTransfareDetail != null)
                OnTransfareDetail(t);
        }

        private void btnVideo_Click(object sender, EventArgs e)
        {
            Program.NetTransfares.DownloadTrackVideo(Program.LocalTracks, track);
            UpdateView();
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            // Pause and Resume share this handler: the Pause button sets Paused and the Resume
            // button clears it.
            transfare.Paused = sender == btnPause;
            UpdateView();
        }

        private void btnTransfareDetail_Click(object sender, EventArgs e)
        {
            if (OnTransfareDetail != null)
                OnTransfareDetail(transfare);
        }

        /// <summary>
        /// A download is ended at once; an upload ends once the server has let go of the route.
        /// </summary>
        private void btnStorno_Click(object sender, EventArgs e)
        {
            // The transfer is copied so the callback works on the one that was clicked, even if a
            // later UpdateView replaces the field.
            NetTrackTransfareControl t = transfare;
            if (t.Direction == TransfareDirection.download)
            {
                if (Ask(LocalResource.StornoDownloadQuestionTitle, LocalResource.StornoDownloadQuestionText, LocalResource.StornoDownloadQuestionHelp))
                    t.TerminateDownload();
                return;
            }
            if (!Ask(LocalResource.StornoUploadQuestionTitle, LocalResource.StornoUploadQuestionText, LocalResource.StornoUploadQuestionHelp))
                return;
            // An upload stops in two steps. The server is first asked to drop it, and only after
            // that succeeds is the local upload ended with the operation's result.
            NetTerminateTrackUpload op = new NetTerminateTrackUpload(t.Track);
            op.Finished += delegate
            {
                this.BeginInvoke(new MethodInvoker(delegate
                {
                    // On error, Ask is used only to show the message, and its answer is not used.
                    if (op.IsError)
                        Ask(LocalResource.StornoUploadErrorTitle, LocalResource.StornoUploadErrorTextGeneral, LocalResource.StornoUploadErrorHelpGeneral);
                    else
                        t.TerminateUpload(op);
                }));
            };
            Program.NetControl.Operations.Add(op);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (Ask(LocalResource.DeleteTrackQestionTitle, LocalResource.DeleteTrackQestionText, LocalResource.DeleteTrackQestionHelp))
                Program.LocalTracks.Delete(track);
        }

        private bool Ask(string title, string text, string help)
        {
            using (RENVEVIADialog dlg = new RENVEVIADialog())
            {
                dlg.DialogTitle = title;
                dlg.DialogText = text;
                dlg.DialogHelpText = help;
                dlg.DialogButtonsFormat = RENVEVIADialogButton.Yes | RENVEVIADialogButton.No;
                // Only Yes returns true, while No or closing the dialog returns false. The dialog
                // is disposed either way.
                return dlg.ShowDialog(this.FindForm()) == DialogResult.Yes;
            }
        }

        #endregion

        private void track_onChange(Track t)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(changeHandler, t);
                return;
            }
            // A re-posted call can run after the panel has been disposed, so that is checked
            // first.
            if (!this.IsDisposed)
                UpdateView();
        }

        private void NetTransfares_Changed(NetTrackTransfareControl c)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(transfareHandler, c);
                return;
            }
            // Transfers of other routes are ignored. This one handler serves created, finished and
            // failed transfers alike.
            if (!this.IsDisposed && track != null && c.Track == track)
                UpdateView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting Track to null unsubscribes the route's events and closes the photo
                // before the shared transfer events are removed.
                Track = null;
                Program.NetTransfares.OnTrackTransfareCreated -= transfareHandler;
                Program.NetTransfares.OnTrackTransfareFinish -= transfareHandler;
                Program.NetTransfares.OnTrackTransfareFailed -= transfareHandler;
                this.toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        private Button NewButton(string name, string text, EventHandler click)
        {
            Button b = new Button();
            b.Name = name;
            // Buttons join pnlButtons in the order they are created, which is the order they flow
            // in.
            b.AutoSize = true;
            b.BackColor = Color.WhiteSmoke;
            b.ForeColor = Color.Black;
            b.UseVisualStyleBackColor = false;
            b.Text = text;
            b.Click += click;
            this.pnlButtons.Controls.Add(b);
            return b;
        }

        private Label NewLabel(string name, float size, string help)
        {
            Label l = new Label();
            l.Name = name;
            l.Dock = DockStyle.Top;
            l.AutoSize = false;
            // The size is truncated before doubling, so 12 gives a 24-pixel label and 18 gives 36.
            l.Height = (int)size * 2;
            l.Font = new Font("Arial", size, FontStyle.Regular, GraphicsUnit.Pixel);
            l.ForeColor = Color.White;
            l.BackColor = Color.Transparent;
            // A null help text leaves the label without a tooltip.
            if (help != null)
                this.toolTip.SetToolTip(l, help);
            return l;
        }

        /// <summary>
        /// Must run first in the constructor, because the profile it creates is subscribed to right
        /// afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolTip = new ToolTip();
            this.lbName = NewLabel("lbName", 18f, null);
            this.lbName.ForeColor = Color.Gold;
            this.rating = new RatingControl.RatingControl();
            this.rating.Name = "rating";
            this.rating.Dock = DockStyle.Top;
            this.rating.Height = 24;
            this.lbDesc = NewLabel("lbDesc", 12f, TabsResource.TrackDesc);
            this.lbPlace = NewLabel("lbPlace", 12f, TabsResource.TrackLocalite);
            this.lbSport = NewLabel("lbSport", 12f, TabsResource.TrackSport);
            this.profile = new TrackProfileBoxPosition();
            this.profile.Name = "profile";
            this.profile.Dock = DockStyle.Top;
            this.profile.Height = 160;
            this.profile.DisplayFullInterestPoint = true;
            this.pnlButtons = new FlowLayoutPanel();
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Dock = DockStyle.Top;
            this.pnlButtons.AutoSize = true;
            this.pnlButtons.Padding = new Padding(0, 6, 0, 6);
            this.btnEdit = NewButton("btnEdit", "Open in the route editor", new EventHandler(btnEdit_Click));
            this.btnSend = NewButton("btnSend", LocalResource.btnSend, new EventHandler(btnSend_Click));
            this.toolTip.SetToolTip(this.btnSend, TabsResource.TrackSendToNet);
            this.btnUpdate = NewButton("btnUpdate", LocalResource.brnAktualization, new EventHandler(btnUpdate_Click));
            this.toolTip.SetToolTip(this.btnUpdate, TabsResource.TrackUpdate);
            this.btnVideo = NewButton("btnVideo", LocalResource.btnDownloadVideo, new EventHandler(btnVideo_Click));
            this.btnPause = NewButton("btnPause", LocalResource.btnDownloadPause, new EventHandler(btnPause_Click));
            this.btnResume = NewButton("btnResume", LocalResource.btnDownloadResume, new EventHandler(btnPause_Click));
            this.btnStorno = NewButton("btnStorno", LocalResource.btnDaownloadStorno, new EventHandler(btnStorno_Click));
            this.btnTransfareDetail = NewButton("btnTransfareDetail", LocalResource.btnDownloadDetail, new EventHandler(btnTransfareDetail_Click));
            this.btnDelete = NewButton("btnDelete", "Delete", new EventHandler(btnDelete_Click));
            this.lbRecords = NewLabel("lbRecords", 12f, null);
            this.lbRecords.Height = 40;
            this.lstRecords = new ListBox();
            this.lstRecords.Name = "lstRecords";
            this.lstRecords.Dock = DockStyle.Fill;
            this.lstRecords.BackColor = Color.FromArgb(0x26, 0x26, 0x26);
            this.lstRecords.ForeColor = Color.White;
            this.lstRecords.BorderStyle = BorderStyle.None;

            this.SuspendLayout();
            this.BackColor = Color.FromArgb(0x26, 0x26, 0x26);
            this.Padding = new Padding(10);
            this.Font = new Font("Arial", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
            // Docked controls are laid out from the last added: the list fills what the rest leaves.
            this.Controls.Add(this.lstRecords);
            this.Controls.Add(this.lbRecords);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.profile);
            this.Controls.Add(this.lbSport);
            this.Controls.Add(this.lbPlace);
            this.Controls.Add(this.lbDesc);
            this.Controls.Add(this.rating);
            this.Controls.Add(this.lbName);
            this.Name = "TrackDetail";
            this.ResumeLayout(false);
        }
    }
}
