/*
 * Runs a profile training as a presentation. A track comes either from the tracks wizard's next
 * step or from the constructor. The panel then shows the init panel outside race mode and opens a
 * presentation control form bound to a new PresentationDevice. It creates one default user per
 * selected device and starts a local profile training. The form lives in a field until the panel
 * is disposed, and a finished training makes the panel exit.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Data;
using Data.Track;
using Data.User;

using Device;
using Device.TestDevice;

using Training.Profile;

using Device.TalroDor;

#endregion

namespace SelraNia.UI.TrainingUI.Profile.Presentation
{
    public class PresentationProfileTrainingPanel : ProfileTrainingPanel
    {
        private frmPresentationControl frmDev;
        /// <summary>
        /// Set to true only by the constructor that receives a non-null track;
        /// StartTrackPresentation leaves it unchanged.
        /// </summary>
        private bool prepared = false;

        public bool PreparedForStart
        {
            get { return prepared; }
        }

        public Track PresentationTrack
        {
            get { return this.track; }
        }

        public PresentationProfileTrainingPanel(TalroDorDeviceManager m) : this(m,null)
        {

        }

        protected override void training_onFinished(Training.Training t)
        {
            this.CallExit();
        }

        protected override void Dispose(bool disposing)
        {
            if (this.frmDev != null)
            {
                // Exit is enabled on the form before it is disposed; the field is then nulled so a
                // repeated Dispose skips this block.
                this.frmDev.ExitEnabled = true;
                this.frmDev.Dispose();
                this.frmDev = null;
            }

            base.Dispose(disposing);
        }


        protected override void tracksPanel_WizzardStepNext(object sender, EventArgs e)
        {
            StartTrackPresentation(this.tracksPanel.SelectedTrack);
        }

        public void StartTrackPresentation(Track t)
        {
            this.track = t;
            this.initPanel.RaceMode = false;

            this.initPanel.Visible = true;
            this.initPanel.BringToFront();

            Refresh();

            PresentationDevice device = new PresentationDevice();
            frmDev = new frmPresentationControl(device);
            frmDev.Show();

            this.selectedDevices.Add(device);

            // One default user per selected device.
            Dictionary<Data.User.User, GeneralDevice> users = new Dictionary<Data.User.User, GeneralDevice>();
            Data.User.User u;
            // Covers any devices already selected plus the presentation device just added. Each
            // user gets weight 60, height 150 and a birth date 7300 days (365 × 20) before now.
            foreach (GeneralDevice d in this.selectedDevices)
            {
                u = new Data.User.User();
                u.Weight = 60;
                u.Height = 150;
                u.BirthDate = DateTime.Now.Subtract(TimeSpan.FromDays(365 * 20));
                users.Add(u, d);
            }
            training = new ProfileTrainingLocal(track, users, false);

            StartTraining();

            this.training.Start();
            // The handler is attached only after Start returns.
            training.onTrainingTimeChanged += new Training.Training.TrainingAction(training_onTrainingTimeChanged);
        }

        private void training_onTrainingTimeChanged(Training.Training t)
        {
            ProfileTraining pt = (ProfileTraining)training;
            // Once the first point is finished, each time tick sets its distance back to 0.
            if (pt.Points[0].Finished)
            {
                pt.Points[0].Distance = 0;
            }
        }
        /// <summary>
        /// The base receives a null track, and the given track is stored here instead. This only
        /// prepares the init panel; the training starts later.
        /// </summary>
        public PresentationProfileTrainingPanel(TalroDorDeviceManager m, Data.Track.Track t) : base(m, (Data.Track.Track)null)
        {
            if (t != null)
            {

                this.track = t;
                this.initPanel.RaceMode = false;

                this.initPanel.Visible = true;
                this.initPanel.BringToFront();

                Refresh();

                prepared = true;
            }
        }
    }
}
