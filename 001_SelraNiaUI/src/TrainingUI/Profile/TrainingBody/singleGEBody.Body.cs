/*
 * Builds and runs the ride screen of a single rider. The constructor lays the panels over the
 * globe, points every globe-aware panel at the same GEPanel, adds a profile cursor for each
 * position of the training and listens for positions added or removed later. Those handlers pass
 * through OnUI, so cursors are only touched on the control's thread. The countdown is started from
 * OnVisibleChanged and calls training.Start when it ends, while a 250 ms timer copies the rider's
 * power and shows the trainer overlay whenever the device is not connected. The cross sets
 * TrainingClosedManual before ending the training, and Dispose stops the timer and unhooks the
 * training's events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Data.Record;
using Data.Track;
using SelraNia.UI.Dialog;
using SelraNia.UI.GE;
using SelraNia.UI.Panels;
using Training.Profile;
using Video.D3DFull.SingleTrainingScene;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    /// <summary>
    /// The ride screen of one rider over the globe: the globe fills it, the power and the view
    /// choice stand on its top, the secondary window (the values of the ride) on the right and
    /// the route's profile with a cursor for each rider along the bottom. The cross ends the ride
    /// after a question.
    /// </summary>
    public partial class singleGEBody : GraphicControl, ITrainingBodyContent
    {
        /// <summary>
        /// The globe panel; it is docked to fill, and the panels, cursors and countdown are all
        /// given it so they can cut their regions over it.
        /// </summary>
        private GEPanel google;
        private ProfileTraining training;
        /// <summary>
        /// Position of the first user of the training; the power panel and the values box both read
        /// from it.
        /// </summary>
        private ProfileTrainingPosition rider;
        private singleWatPanel pnlWat;
        private singleModePanel pnlMode;
        private singleProfileBox pnlProfile;
        private SingleSecondaryWindow pnlSecondary;
        private GraphicLabel pnlClose;
        private DisconnectPanels.DisconectErgoControl pnlDisconnect;
        private ISemaphoreControl semaphore;
        private Device.GeneralDevice device;
        /// <summary>
        /// One cursor per position of the training, matched to its position by Tag and kept in step
        /// with PositionAdded and PositionRemoved.
        /// </summary>
        private List<singleProfileCursor> cursors = new List<singleProfileCursor>();
        private Timer tmrValues;
        /// <summary>
        /// Set only when the rider confirms the cross, and read through TrainingClosedManual.
        /// </summary>
        private bool closedManual = false;
        private TrainingSceneDefinition scene = new TrainingSceneDefinition();
        /// <summary>
        /// The handler instances are kept so Dispose can remove them from the training.
        /// </summary>
        private ProfileTrainingPosition.ProfileTrainingPositionAction addedHandler;
        private ProfileTrainingPosition.ProfileTrainingPositionAction removedHandler;

        public event EventHandler SettingsChanged;

        public singleGEBody(GEPanel g, ProfileTrainingPanel panel)
        {
            google = g;
            training = (ProfileTraining)panel.SelectedTraining;
            // The training must have at least one user; the first one is the rider whose values
            // this screen shows.
            rider = training.GetUserProfilePoint(training.Users[0]);
            BackColor = Color.Black;
            // Layout is held while the children are built; ResumeLayout(false) later lifts the
            // hold without laying out at once.
            SuspendLayout();

            pnlProfile = new singleProfileBox(training);
            pnlProfile.Dock = DockStyle.Bottom;
            pnlProfile.Height = 110;

            pnlWat = new singleWatPanel();
            pnlWat.Location = new Point(10, 10);
            pnlWat.Size = new Size(170, 70);

            pnlMode = new singleModePanel();
            pnlMode.Size = new Size(220, 34);
            // Anchored only to the top; OnLayout centres it horizontally on every layout.
            pnlMode.Anchor = AnchorStyles.Top;
            pnlMode.OnModeChanged += new EventHandler(pnlMode_OnModeChanged);

            pnlClose = new GraphicLabel();
            pnlClose.Size = new Size(60, 24);
            pnlClose.LabelText = Resource.EndRideTitle;
            pnlClose.ForeColor = Color.White;
            pnlClose.HorizontalTextAligment = StringAlignment.Far;
            pnlClose.VerticalStringAligment = StringAlignment.Center;
            pnlClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pnlClose.BackgroundImage = Resource.cross_normal;
            pnlClose.BackgroundImageLayout = ImageLayout.Stretch;
            pnlClose.Cursor = System.Windows.Forms.Cursors.Hand;
            pnlClose.MouseEnter += delegate { pnlClose.BackgroundImage = Resource.cross_hot; };
            pnlClose.MouseLeave += delegate { pnlClose.BackgroundImage = Resource.cross_normal; };
            pnlClose.Click += new EventHandler(pnlClose_Click);

            pnlSecondary = new SingleSecondaryWindow();
            pnlSecondary.Size = new Size(300, 260);
            // OnLayout places it at the right edge, just above the profile strip.
            pnlSecondary.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            valuesSecondaryBox values = new valuesSecondaryBox();
            values.Position = rider;
            pnlSecondary.AddView(SingleSecondaryWindow.DisplayMode.Values, values);

            // The globe is added first and fills the screen, and the profile is docked to the
            // bottom; the panels added after them are brought to the front so they stand over the
            // globe.
            google.Dock = DockStyle.Fill;
            Controls.Add(google);
            Controls.Add(pnlProfile);
            foreach (Control c in new Control[] { pnlWat, pnlMode, pnlClose, pnlSecondary })
            {
                Controls.Add(c);
                c.BringToFront();
            }
            // Only these three panels, the cursors and the countdown get the globe; the cross and
            // the disconnect overlay are not given it.
            foreach (GE.Controls.GEControlElement c in new GE.Controls.GEControlElement[] { pnlWat, pnlMode, pnlSecondary })
                c.Google = google;
            ResumeLayout(false);

            // Cursors for the positions already in the training; positions added later reach
            // AddCursor through PositionAdded.
            foreach (ProfileTrainingPosition p in training.Points)
                AddCursor(p);
            addedHandler = new ProfileTrainingPosition.ProfileTrainingPositionAction(training_PositionAdded);
            removedHandler = new ProfileTrainingPosition.ProfileTrainingPositionAction(training_PositionRemoved);
            training.PositionAdded += addedHandler;
            training.PositionRemoved += removedHandler;

            // The countdown stands in the middle once the screen is up; the ride starts when it ends.
            semaphore = new SemaphoreControl();
            semaphore.OnStart += delegate { training.Start(); };
            Controls.Add(semaphore.GEControl);
            semaphore.GEControl.Google = google;

            // The trainer's overlay stands in the middle while the trainer is not connected.
            device = training.GetUserDevice(training.Users[0]);
            pnlDisconnect = new DisconnectPanels.DisconectErgoControl();
            pnlDisconnect.Anchor = AnchorStyles.None;
            pnlDisconnect.Visible = false;
            Controls.Add(pnlDisconnect);
            pnlDisconnect.BringToFront();

            tmrValues = new Timer();
            // Every 250 ms, four times a second, the power panel is refreshed from the rider's
            // position.
            tmrValues.Interval = 250;
            tmrValues.Tick += delegate
            {
                pnlWat.Wat = rider.RealWat;
                // With no device the overlay stays hidden; otherwise it shows for any status other
                // than Connected.
                pnlDisconnect.Visible = device != null && device.DeviceStatus != Device.TalroDor.TalroDorDevice.CONNECTION_STATUS.Connected;
            };
            tmrValues.Start();
        }

        /// <summary>
        /// The partner rides the route along with the rider: its recorded ride is replayed as
        /// one more position of the training. Null rides alone.
        /// </summary>
        public void SetPartnerData(trackRecord partnerTrackRecord, TrainingRecord partnerRecord)
        {
            // Without a recorded ride nothing is added and the rider rides alone; otherwise the
            // record becomes one more position of the training.
            if (partnerRecord == null)
                return;
            training.AddPosition(new ProfileTrainingVirtualPartner(partnerRecord, training));
        }

        void training_PositionAdded(ProfileTrainingPosition p)
        {
            // Creating the cursor goes to the control's thread, and is dropped once the control is
            // disposed.
            OnUI(delegate { AddCursor(p); });
        }

        void training_PositionRemoved(ProfileTrainingPosition p)
        {
            OnUI(delegate
            {
                // The cursor is found by the Tag set in AddCursor; a position that has no cursor
                // is ignored.
                singleProfileCursor c = cursors.Find(x => x.Tag == p);
                if (c == null)
                    return;
                cursors.Remove(c);
                Controls.Remove(c);
                // The cursor is taken out of Controls before it is disposed, so layout no longer
                // reaches it.
                c.Dispose();
            });
        }

        private void AddCursor(ProfileTrainingPosition p)
        {
            singleProfileCursor c = new singleProfileCursor(pnlProfile, p);
            // The Tag lets training_PositionRemoved find this cursor; the cursor is brought over
            // the globe and placed at once, and OnLayout places it again on every layout.
            c.Tag = p;
            cursors.Add(c);
            Controls.Add(c);
            c.BringToFront();
            c.Google = google;
            c.UpdatePosition();
        }

        void pnlMode_OnModeChanged(object sender, EventArgs e)
        {
            // In globe mode the power and secondary panels show their globe layer; the mode panel
            // itself is left as it is, and SettingsChanged is raised after the panels are updated.
            foreach (GE.Controls.GEControlElement c in new GE.Controls.GEControlElement[] { pnlWat, pnlSecondary })
                c.googleLayerVisible = pnlMode.GoogleMode;
            if (SettingsChanged != null)
                SettingsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The cross ends the ride once the rider confirms; a ride not started yet asks its own
        /// question.
        /// </summary>
        void pnlClose_Click(object sender, EventArgs e)
        {
            // Local and internet races get the race texts; every other type of training gets the
            // training texts.
            bool race = training.ProfileTrainingType == ProfileTrainingType.LocalRace || training.ProfileTrainingType == ProfileTrainingType.InternetRace;
            // IsRunning chooses between the texts for a ride under way and those for one still
            // waiting for its countdown.
            bool started = training.IsRunning;
            RENVEVIADialog dialog = new RENVEVIADialog();
            if (started)
            {
                dialog.DialogTitle = race ? Resource.TrainingExitQuestionTitleRace : Resource.TrainingExitQuestionTitleTraining;
                dialog.DialogText = race ? Resource.TrainingExitQuestionTextRace : Resource.TrainingExitQuestionTextTraining;
                dialog.DialogHelpText = Resource.TrainingExitQuestionHelp;
            }
            else
            {
                dialog.DialogTitle = race ? Resource.TrainingNotStartedExitQuestionTitleRace : Resource.TrainingNotStartedExitQuestionTitleTraining;
                dialog.DialogText = race ? Resource.TrainingNotStartedExitQuestionTextRace : Resource.TrainingNotStartedExitQuestionTextTraining;
                dialog.DialogHelpText = Resource.TrainingNotStartedExitQuestionHelp;
            }
            dialog.Text = dialog.DialogTitle;
            dialog.DialogButtonsFormat = RENVEVIADialogButton.Yes | RENVEVIADialogButton.No;
            // The dialog is modal over the form that holds this screen, and it is disposed before
            // the answer is used.
            DialogResult res = dialog.ShowDialog(FindForm());
            dialog.Dispose();
            if (res != DialogResult.Yes)
                return;
            // Set before End, so anything End sets off already sees TrainingClosedManual as true.
            closedManual = true;
            training.End();
        }

        /// <summary>
        /// Runs m on the control's thread: it is posted with BeginInvoke when called from another
        /// thread, run at once otherwise, and dropped once the control is disposed. BeginInvoke
        /// does not wait, so the caller returns before m runs.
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

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // pnlDisconnect is the last child the constructor builds, so while it is null the
            // semaphore and other children may not exist yet and layout is skipped.
            if (pnlDisconnect == null)
                return;
            // Screens lower than 700 pixels set UISET_ShortInfoPanels.
            UISET_ShortInfoPanels = Height < 700;
            // Centred at the top: on a screen 1280 wide the mode panel stands at x = (1280 - 220)
            // / 2 = 530.
            pnlMode.Location = new Point((Width - pnlMode.Width) / 2, 10);
            pnlClose.Location = new Point(Width - pnlClose.Width - 10, 10);
            pnlDisconnect.Location = new Point((Width - pnlDisconnect.Width) / 2, (Height - pnlDisconnect.Height) / 2);
            semaphore.GEControl.Location = new Point((Width - semaphore.GEControl.Width) / 2, (Height - semaphore.GEControl.Height) / 2);
            // The window stands 10 pixels from the right edge and 10 above the profile strip. On a
            // screen 900 high the profile top is 900 - 110 = 790, so the window's top is 790 - 260
            // - 10 = 520.
            pnlSecondary.Location = new Point(Width - pnlSecondary.Width - 10, pnlProfile.Top - pnlSecondary.Height - 10);
            foreach (singleProfileCursor c in cursors)
                c.UpdatePosition();
        }

        /// <summary>
        /// Once the ride screen is up (and a ride not started by its panel), the countdown begins.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // BeginInvoke needs a handle. The check runs after the current message and tests again
            // that the screen is still shown and the ride neither runs nor has finished, so
            // showing the screen again after the start does not begin a second countdown.
            if (Visible && IsHandleCreated)
                BeginInvoke((MethodInvoker)delegate
                {
                    if (!IsDisposed && Visible && !training.IsRunning && !training.Finished)
                        semaphore.BeginStartCounting();
                });
        }

        #region ITrainingBodyContent

        public bool TrainingClosedManual
        {
            get { return closedManual; }
        }

        public singleProfileCursor[] Cursors
        {
            // A copy of the list, so callers cannot change the list that is kept in step with the
            // training.
            get { return cursors.ToArray(); }
        }

        public singleProfileBox ProfileWindow
        {
            get { return pnlProfile; }
        }

        public Control ProfilePredictWindow
        {
            // The inner window of the profile box, not the box itself.
            get { return pnlProfile.ProfileWindow; }
        }

        public SingleSecondaryWindow SecondaryWindow
        {
            get { return pnlSecondary; }
        }

        public bool GoogleMode
        {
            get { return pnlMode.GoogleMode; }
        }

        /// <summary>
        /// Where the profile and the secondary window stand, for the full-screen video scene.
        /// </summary>
        public TrainingSceneDefinition SceneDefinition
        {
            get
            {
                // The shared scene object is refilled from the current bounds on every read, so
                // callers always get the same instance.
                scene.RectBoxSecondaryWin = pnlSecondary.Bounds;
                scene.DrawSecondaryWindow = pnlSecondary.Visible;
                scene.RectButtonModeChange = pnlMode.Bounds;
                return scene;
            }
        }

        /// <summary>
        /// Cuts the regions of the panels over the globe again.
        /// </summary>
        public virtual void UpdateGoogleRegion()
        {
            // Each panel and each cursor recomputes its own region; the cross and the disconnect
            // overlay are not among them.
            pnlWat.UpdateGoogleRegion();
            pnlMode.UpdateGoogleRegion();
            pnlSecondary.UpdateGoogleRegion();
            foreach (singleProfileCursor c in cursors)
                c.UpdateGoogleRegion();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (tmrValues != null)
                {
                    tmrValues.Stop();
                    tmrValues.Dispose();
                    // Set to null so a second Dispose skips the timer.
                    tmrValues = null;
                }
                if (training != null)
                {
                    // Removes the handlers kept at construction, so the training no longer calls
                    // into this control; OnUI also drops calls that arrive after disposal.
                    training.PositionAdded -= addedHandler;
                    training.PositionRemoved -= removedHandler;
                }
            }
            base.Dispose(disposing);
        }

    }
}
