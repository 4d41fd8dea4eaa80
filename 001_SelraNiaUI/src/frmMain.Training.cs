using System;
using System.Windows.Forms;
using Training.Section;
using SelraNia.UI.Dialog;
using SelraNia.UI.TrainingUI;
using SelraNia.UI.TrainingUI.Profile;
using SelraNia.UI.TrainingUI.Profile.NetTraining;
using SelraNia.UI.TrainingUI.Section;
using SelraNia.UI.TrainingUI.Section.TrainingProgress;
using SelraNia.UI.TrainingUI.TrainingTypeSelect;

namespace SelraNia.UI
{
    /// <summary>
    /// The training of the main window, its first screen: the choice of training, then the ride on
    /// a route (ProfileTrainingPanel) or the interval workouts (SectionTrainingProfiles, then
    /// SectionTrainingPanel), back to the choice when the training ends.
    /// </summary>
    public partial class frmMain
    {
        private TrainingSelectPanel pnlTrainingSelect;
        private SectionTrainingProfiles pnlSectionProfiles;
        private NetRidesBrowser pnlNetRides;
        private TrainingPanel pnlTraining;

        partial void InitTraining()
        {
            this.pnlTrainingSelect = new TrainingSelectPanel();
            this.pnlTrainingSelect.onProfileTraining += new EventHandler(pnlTrainingSelect_onProfileTraining);
            this.pnlTrainingSelect.onSectionTraining += new EventHandler(pnlTrainingSelect_onSectionTraining);
            this.pnlTrainingSelect.onProfileNetTraining += new EventHandler(pnlTrainingSelect_onProfileNetTraining);
            AddScreenButton("Training", delegate
            {
                ShowScreen(this.pnlTraining != null ? (Control)this.pnlTraining : this.pnlTrainingSelect);
            });
            ShowScreen(this.pnlTrainingSelect);
        }

        private void pnlTrainingSelect_onProfileTraining(object sender, EventArgs e)
        {
            StartTraining(delegate { return new ProfileTrainingPanel(Program.Devices.TalroDorManager); });
        }

        /// <summary>
        /// The online rides: the rides of the riders' web profiles, downloaded each time; the
        /// chosen one is ridden in a NetProfileTrainingPanel.
        /// </summary>
        private void pnlTrainingSelect_onProfileNetTraining(object sender, EventArgs e)
        {
            if (this.pnlNetRides == null)
            {
                this.pnlNetRides = new NetRidesBrowser();
                this.pnlNetRides.onRideSelect += new NetRideAction(pnlNetRides_onRideSelect);
            }
            this.pnlNetRides.DownloadRides(Program.Users);
            ShowScreen(this.pnlNetRides);
        }

        private void pnlNetRides_onRideSelect(Data.NetTraining.NetProfileRide.NetProfileRide ride)
        {
            StartTraining(delegate { return new NetProfileTrainingPanel(Program.Devices.TalroDorManager, ride); });
        }

        private void pnlTrainingSelect_onSectionTraining(object sender, EventArgs e)
        {
            if (this.pnlSectionProfiles == null)
            {
                if (Program.Users.Count > 0)
                    SelectWorkoutsOwner(Program.Users[0]);
                this.pnlSectionProfiles = new SectionTrainingProfiles();
                this.pnlSectionProfiles.OnUserSelect += new Data.User.UserAction(SelectWorkoutsOwner);
                this.pnlSectionProfiles.onProfileTraining += new SectionsProfileAction(pnlSectionProfiles_onProfileTraining);
            }
            ShowScreen(this.pnlSectionProfiles);
        }

        /// <summary>
        /// The workouts shown and synchronised are those of the chosen rider.
        /// </summary>
        private void SelectWorkoutsOwner(Data.User.User u)
        {
            SectionsProfileList profiles = SectionsProfileList.GetUserWorkoutsList(u);
            if (profiles == null)
            {
                profiles = new SectionsProfileList();
                profiles.ListOwner = u;
            }
            Program.SectionsProfiles = profiles;
            Program.NetControl.WorkoutsSynchronization.Profiles = profiles;
            Program.NetControl.WorkoutsSynchronization.Synchronize();
        }

        private void pnlSectionProfiles_onProfileTraining(SectionsProfile p)
        {
            StartTraining(delegate { return new SectionTrainingPanel(Program.Devices.TalroDorManager, p); });
        }

        private delegate TrainingPanel TrainingPanelCreate();

        private void StartTraining(TrainingPanelCreate create)
        {
            // Not activated: the demo dialog comes instead (frmMain.Licence.cs).
            if (TrainingActivationNeed())
                return;
            ShowTraining(create);
        }

        private void ShowTraining(TrainingPanelCreate create)
        {
            RENVEVIADialogWait wait = RENVEVIADialogWait.ShowInDifferentThread(Resource.TrainingStartWaitTitle, Resource.TrainingStartWaitText, Resource.TrainingStartWaitHelp);
            try
            {
                this.pnlTraining = create();
                this.pnlTraining.OnTrainingExit += new EventHandler(pnlTraining_OnTrainingExit);
                ShowScreen(this.pnlTraining);
            }
            finally
            {
                RENVEVIADialogWait.DisposeInDifferentThread(wait);
            }
        }

        private void pnlTraining_OnTrainingExit(object sender, EventArgs e)
        {
            RENVEVIADialogWait wait = RENVEVIADialogWait.ShowInDifferentThread(Resource.TrainignEndWaitTitle, Resource.TrainignEndWaitText, Resource.TrainignEndWaitHelp);
            try
            {
                CloseScreen(this.pnlTraining);
                this.pnlTraining = null;
            }
            finally
            {
                RENVEVIADialogWait.DisposeInDifferentThread(wait);
            }
            ShowScreen(this.pnlTrainingSelect);
        }

        /// <summary>
        /// Closing the window during a training loses its record: it asks first.
        /// </summary>
        partial void CheckTrainingClose(ref bool cancel)
        {
            if (this.pnlTraining == null)
                return;
            cancel = ShowMessage(Resource.CloseRecWarningTitle, Resource.CloseRecWarningText, Resource.CloseRecWarningHelp,
                RENVEVIADialogButton.Yes | RENVEVIADialogButton.No) != DialogResult.Yes;
        }
    }
}
