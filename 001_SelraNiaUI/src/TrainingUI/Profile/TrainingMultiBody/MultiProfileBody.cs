/*
 * Builds the ride screen for several riders who share one computer. The constructor puts the
 * globe, the profile strip, one secondary window with a column of values for each user, and the
 * countdown onto the control, then adds one cursor for each position the training has at that
 * moment. OnVisibleChanged starts the countdown, which calls training.Start when it ends, and
 * OnLayout places the window and countdown and moves the cursors. The cursor list never changes
 * after construction, the view is always the globe one, and TrainingClosedManual is always false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.GE;
using SelraNia.UI.Panels;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;
using SelraNia.UI.TrainingUI.Profile.TrainingMultiBody.SecondaryWindow;
using Training.Profile;
using Video.D3DFull.SingleTrainingScene;

namespace SelraNia.UI.TrainingUI.Profile.TrainingMultiBody
{
    /// <summary>
    /// The ride screen of several riders on one computer: the globe fills it, the secondary
    /// window shows the values of each rider side by side, and the route's profile along the
    /// bottom carries a cursor for each rider.
    /// </summary>
    public class MultiProfileBody : GraphicControl, ITrainingBodyContent
    {
        private GEPanel google;
        private ProfileTraining training;
        private singleProfileBox pnlProfile;
        private SecondaryWinMulti pnlSecondary;
        private ISemaphoreControl semaphore;
        private List<singleProfileCursor> cursors = new List<singleProfileCursor>();
        /// <summary>
        /// A single scene object, refilled by SceneDefinition on every read.
        /// </summary>
        private TrainingSceneDefinition scene = new TrainingSceneDefinition();

        /// <summary>
        /// The ride of several riders has no view settings to change.
        /// </summary>
        public event EventHandler SettingsChanged;

        public MultiProfileBody(GEPanel g, ProfileTrainingPanel panel)
        {
            google = g;
            training = (ProfileTraining)panel.SelectedTraining;
            BackColor = Color.Black;
            SuspendLayout();
            pnlProfile = new singleProfileBox(training);
            pnlProfile.Dock = DockStyle.Bottom;
            pnlProfile.Height = 110;

            pnlSecondary = new SecondaryWinMulti();
            // The width grows with the riders at 200 pixels each plus 20, and is never below 300:
            // two riders give max(300, 420) = 420, and one rider gives 300.
            pnlSecondary.Size = new Size(Math.Max(300, 200 * training.Users.Length + 20), 260);
            pnlSecondary.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            TableLayoutPanel riders = new TableLayoutPanel();
            // One column per user, each an equal percentage of the width; three riders get 33.3%
            // each.
            riders.ColumnCount = training.Users.Length;
            riders.RowCount = 1;
            for (int i = 0; i < training.Users.Length; i++)
            {
                riders.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / training.Users.Length));
                valuesSecondaryBox values = new valuesSecondaryBox();
                // Each column reads the position of its own user, in the order of training.Users.
                values.Position = training.GetUserProfilePoint(training.Users[i]);
                values.Dock = DockStyle.Fill;
                riders.Controls.Add(values, i, 0);
            }
            pnlSecondary.AddView(SingleSecondaryWindow.DisplayMode.Values, riders);

            google.Dock = DockStyle.Fill;
            Controls.Add(google);
            Controls.Add(pnlProfile);
            Controls.Add(pnlSecondary);
            pnlSecondary.BringToFront();
            // Only the secondary window, the countdown and the cursors are given the globe.
            pnlSecondary.Google = google;
            // The countdown stands in the middle once the screen is up; the ride starts when it ends.
            semaphore = new SemaphoreControl();
            semaphore.OnStart += delegate { training.Start(); };
            Controls.Add(semaphore.GEControl);
            semaphore.GEControl.Google = google;
            // ResumeLayout(false) does not lay out at once; the next layout places the window and
            // the countdown.
            ResumeLayout(false);

            // Cursors are made only for the positions present now, and later layouts place them
            // through UpdatePosition.
            foreach (ProfileTrainingPosition p in training.Points)
            {
                singleProfileCursor c = new singleProfileCursor(pnlProfile, p);
                cursors.Add(c);
                Controls.Add(c);
                c.BringToFront();
                c.Google = google;
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Layout can run before the constructor has built the secondary window, and it is
            // skipped then.
            if (pnlSecondary == null)
                return;
            // Same placing as the single screen: 10 pixels from the right edge and 10 above the
            // profile strip.
            pnlSecondary.Location = new Point(Width - pnlSecondary.Width - 10, pnlProfile.Top - pnlSecondary.Height - 10);
            semaphore.GEControl.Location = new Point((Width - semaphore.GEControl.Width) / 2, (Height - semaphore.GEControl.Height) / 2);
            foreach (singleProfileCursor c in cursors)
                c.UpdatePosition();
        }

        /// <summary>
        /// Once the ride screen is up (and a ride not started by its panel), the countdown begins.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The check runs after the current message and tests again that the ride neither runs
            // nor has finished before the countdown begins.
            if (Visible && IsHandleCreated)
                BeginInvoke((MethodInvoker)delegate
                {
                    if (!IsDisposed && Visible && !training.IsRunning && !training.Finished)
                        semaphore.BeginStartCounting();
                });
        }

        public bool TrainingClosedManual
        {
            // This screen has no cross, so a ride here is never marked as closed by hand.
            get { return false; }
        }

        public singleProfileCursor[] Cursors
        {
            get { return cursors.ToArray(); }
        }

        public singleProfileBox ProfileWindow
        {
            get { return pnlProfile; }
        }

        public Control ProfilePredictWindow
        {
            get { return pnlProfile.ProfileWindow; }
        }

        public SingleSecondaryWindow SecondaryWindow
        {
            get { return pnlSecondary; }
        }

        public bool GoogleMode
        {
            // Always the globe view; this screen has no mode panel.
            get { return true; }
        }

        public TrainingSceneDefinition SceneDefinition
        {
            get
            {
                // Unlike the single screen, no rectangle is set for a mode button.
                scene.RectBoxSecondaryWin = pnlSecondary.Bounds;
                scene.DrawSecondaryWindow = pnlSecondary.Visible;
                return scene;
            }
        }

        public void UpdateGoogleRegion()
        {
            pnlSecondary.UpdateGoogleRegion();
            foreach (singleProfileCursor c in cursors)
                c.UpdateGoogleRegion();
        }
    }
}
