/*
 * Drives the workout-profile screen: one tab lists the profiles in Program.SectionsProfiles, the
 * other lists profiles returned by an online search, and a side panel acts on whichever profile
 * was last selected. Selection handlers store the chosen profile in selectedProfile, which the
 * start, edit, copy and delete/add buttons all read. ReloadItems rebuilds both lists from the
 * local collection and foundProfiles after every change. Server work runs through OAuth operation
 * objects; their onFinish callbacks come back to the UI thread before they touch controls, save
 * the local collection and reload. The filter controls feed btnFilter_Click, which turns their
 * state into search parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Training.Section;
using SelraNia.UI.Panels;
using Device;
using NetSync.OAuth;
using Training;
using Data.User;
using NetSync;
using CustomRangeSelectorControl;
using SelraNia.UI.Tracks.Internet.Find;
using SelraNia.UI.Dialog;
using SelraNia.UI.FilterPanel;


namespace SelraNia.UI.TrainingUI.Section
{
    using User = Data.User.User;

    public partial class SectionTrainingProfiles : GraphicControl
    {
        /// <summary>
        /// Raised with the user picked in cmbSelUser, either from the combo's change handler or
        /// from SelectUser when there is no synchronized profile list.
        /// </summary>
        public event UserAction OnUserSelect;

        /// <summary>
        /// Search in progress. btnFilter_Click sets it and opFind_onFinish clears it first thing;
        /// while it is non-null, a new search within ten seconds of the last one is refused.
        /// </summary>
        private OAuthFindWorkouts opFind;

        /// <summary>
        /// Non-null while a server delete runs; further delete clicks are ignored until
        /// opDelete_onFinish clears it.
        /// </summary>
        private OAuthDeleteWorkout opDelete;

        /// <summary>
        /// Non-null while a public profile is being linked into the user's list; repeated add
        /// clicks are ignored until opAdd_onFinish clears it.
        /// </summary>
        private OAuthAddWorkoutLink opAdd;

        /// <summary>
        /// Wait dialog shared by the add and delete operations; their finish handlers close it.
        /// </summary>
        private RENVEVIADialogWait progDel;

        /// <summary>
        /// Wait dialog for a manual sync; WorkoutsSynchronization_onSyncComplete closes and clears
        /// it.
        /// </summary>
        private RENVEVIADialogWait progSync;

        /// <summary>
        /// Results of the last successful search. Until one finishes it is null, and the public tab
        /// stays empty.
        /// </summary>
        private SectionsProfileList foundProfiles;

        private tabUsersWorkouts tabUsersWorkouts;

        private tabUsersWorkouts tabPublicWorkouts;

        /// <summary>
        /// Profile that the side panel and every action button work on. List selection and
        /// btnProfCopy_Click replace it, and a tab switch clears it.
        /// </summary>
        private SectionsProfile selectedProfile;

        public event SectionsProfileAction onProfileEdit;

        public event SectionsProfileAction onProfileCreate;

        public event SectionsProfileAction onProfileCreateWatKg;

        public event SectionsProfileAction onProfileTraining;

        /// <summary>
        /// Start time of the last search; MinValue lets the first one through.
        /// </summary>
        private System.DateTime lastWebFind = System.DateTime.MinValue;

        public SectionTrainingProfiles()
        {
            this.InitializeComponent();
            this.tabUsersWorkouts = new tabUsersWorkouts();
            this.tabUsersWorkouts.PanelTitle = Resource.tabUsersWorkouts;
            this.tabUsersWorkouts.PanelIndex = 0;

            this.tabPublicWorkouts = new tabUsersWorkouts();
            this.tabPublicWorkouts.PanelTitle = Resource.tabPublicWorkouts;
            this.tabPublicWorkouts.PanelIndex = 1;

            // Both tabs use the same panel type, so separate handler pairs tell which list a
            // selection or double click came from.
            this.tabUsersWorkouts.WorkoutsList.List.Items.ItemSelectChange += new GraphicList.GraphicListItemAction(this.UsersListItems_ItemSelectChange);
            this.tabUsersWorkouts.WorkoutsList.List.Painter.ItemDoubleClick += new GraphicList.GraphicListItemAction(this.UsersListPainter_ItemDoubleClick);

            this.tabPublicWorkouts.WorkoutsList.List.Items.ItemSelectChange += new GraphicList.GraphicListItemAction(this.PublicListItems_ItemSelectChange);
            this.tabPublicWorkouts.WorkoutsList.List.Painter.ItemDoubleClick += new GraphicList.GraphicListItemAction(this.PublicListPainter_ItemDoubleClick);

            this.tab.Panels.Add(this.tabUsersWorkouts);
            this.tab.Panels.Add(this.tabPublicWorkouts);

            foreach (User user in Program.Users)
            {
                this.cmbSelUser.Items.Add(user);
            }
            // Preselects the owner of the synchronized list. The change handler is attached only
            // afterwards, so this neither raises OnUserSelect nor reloads.
            this.cmbSelUser.SelectedItem = Program.NetControl.WorkoutsSynchronization.Profiles.ListOwner;

            this.cmbSelUser.SelectedIndexChanged += new EventHandler(this.cmbSelUser_SelectedIndexChanged);

            this.pnlFind.Visible = false;

            this.tabPublicWorkouts.OnActivate += this.tabPublicWorkouts_OnActivate;
            this.tabUsersWorkouts.OnActivate += this.tabUsersWorkouts_OnActivate;

            // The empty entry at index 0 means no type filter. The order of the next six entries
            // must match the index switch in btnFilter_Click.
            this.cmbFilterType.Items.Add("");
            this.cmbFilterType.Items.Add(SectionTrainingProfiles.GetWorkoutProfileTypeName(SectionControlType.power));
            this.cmbFilterType.Items.Add(SectionTrainingProfiles.GetWorkoutProfileTypeName(SectionControlType.powerWeight));
            this.cmbFilterType.Items.Add(SectionTrainingProfiles.GetWorkoutProfileTypeName(SectionControlType.ftp));
            this.cmbFilterType.Items.Add(SectionTrainingProfiles.GetWorkoutProfileTypeName(SectionControlType.slope));
            this.cmbFilterType.Items.Add(SectionTrainingProfiles.GetWorkoutProfileTypeName(SectionControlType.running));
            this.cmbFilterType.Items.Add(SectionTrainingProfiles.GetWorkoutProfileTypeName(SectionControlType.cardio));

            // Sets the filter defaults and placeholder texts. It has to follow the combo fill
            // because it selects index 0, which needs at least one item.
            this.btnClearFilters_Click(null, null);

            // Any synchronization that finishes, not only one started from this screen, rebuilds
            // both lists.
            Program.NetControl.WorkoutsSynchronization.onSyncComplete += new EventHandler(this.WorkoutsSynchronization_onSyncComplete);
        }

    

        private void WorkoutsSynchronization_onSyncComplete(object sender, EventArgs e)
        {
            // The event may arrive on another thread, so the handler re-enters itself through
            // Invoke and touches the dialog and lists only on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(this.WorkoutsSynchronization_onSyncComplete), new object[] { sender, e });
                return;
            }
            if (this.progSync != null)
            {
                SelraNia.UI.Dialog.RENVEVIADialogWait.DisposeInDifferentThread(this.progSync);
                this.progSync = null;
            }
            this.ReloadItems();
        }

        /// <summary>
        /// Maps a mode to its localized label, used to fill the type filter; any mode not listed
        /// gives an empty string.
        /// </summary>
        public static string GetWorkoutProfileTypeName(SectionControlType profType)
        {
            switch (profType)
            {
                case SectionControlType.cardio:
                    return Resource.WorkoutProfileTypeCardio;
                case SectionControlType.cardioZone:
                    return Resource.WorkoutProfileTypeCardioZone;
                case SectionControlType.ftp:
                    return Resource.WorkoutProfileTypeFTP;
                case SectionControlType.power:
                    return Resource.WorkoutProfileTypePower;
                case SectionControlType.powerWeight:
                    return Resource.WorkoutProfileTypePowerWeight;
                case SectionControlType.powerzone:
                    return Resource.WorkoutProfileTypePowerZone;
                case SectionControlType.running:
                    return Resource.WorkoutProfileTypeRunning;
                case SectionControlType.slope:
                    return Resource.WorkoutProfileTypeSlope;
                default:
                    return ""; 
            }
        }

        /// <summary>
        /// Switching tabs shows either the local menu or the search panel and drops the selection,
        /// so the side panel never acts on a profile from the other list.
        /// </summary>
        private void tabUsersWorkouts_OnActivate(SelraNia.UI.Tab.GraphicTabPanel pan)
        {
            this.pnlFind.Visible = false;
            this.pnlMenu.Visible = true;
            this.selectedProfile = null;
            this.pnlSelProfile.Visible = false;
        }

        private void tabPublicWorkouts_OnActivate(SelraNia.UI.Tab.GraphicTabPanel pan)
        {
            this.pnlFind.Visible = true;
            this.pnlMenu.Visible = false;
            this.selectedProfile = null;
            this.pnlSelProfile.Visible = false;
        }

        /// <summary>
        /// Refills the user combo from Program.Users with the change handler detached, so refilling
        /// and reselecting trigger neither OnUserSelect nor a reload. With no synchronized profile
        /// list, the first user is picked and OnUserSelect is raised by hand; otherwise the list
        /// owner is reselected silently.
        /// </summary>
        public void SelectUser()
        {
            this.cmbSelUser.SelectedIndexChanged -= new EventHandler(this.cmbSelUser_SelectedIndexChanged);

            this.cmbSelUser.Items.Clear();
            foreach (User user in Program.Users)
            {
                this.cmbSelUser.Items.Add(user);
            }
            if (this.cmbSelUser.Items.Count == 0) return;

            if (Program.NetControl.WorkoutsSynchronization == null || Program.NetControl.WorkoutsSynchronization.Profiles == null)
            {
                this.cmbSelUser.SelectedIndex = 0;
                if (this.OnUserSelect != null)
                {
                    this.OnUserSelect((User)this.cmbSelUser.SelectedItem);
                }
            }
            else
            {
                this.cmbSelUser.SelectedItem = Program.NetControl.WorkoutsSynchronization.Profiles.ListOwner;
            }
            this.cmbSelUser.SelectedIndexChanged += new EventHandler(this.cmbSelUser_SelectedIndexChanged);
        }

        private void cmbSelUser_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Clearing or refilling the items can leave nothing selected; that case is ignored.
            if (this.cmbSelUser.SelectedItem == null) return;
            if (this.OnUserSelect != null)
            {
                this.OnUserSelect((User)this.cmbSelUser.SelectedItem);
            }
            this.ReloadItems();
        }

        private void UsersListPainter_ItemDoubleClick(GraphicList.GraphicListItem item)
        {
            // Refreshes selectedProfile from the list's current selection before training starts.
            this.UsersListItems_ItemSelectChange(null);
            this.btnProfStart_Click(this, null);
        }

        private void PublicListPainter_ItemDoubleClick(GraphicList.GraphicListItem item)
        {
            this.PublicListItems_ItemSelectChange(null);
            this.btnProfStart_Click(this, null);
        }

        private void UsersListItems_ItemSelectChange(GraphicList.GraphicListItem item)
        {
            // Reads the first selected entry rather than the item passed in, which is null when
            // the double-click handler calls this. With nothing selected, only the panel is hidden
            // and selectedProfile keeps its value.
            if (this.tabUsersWorkouts.WorkoutsList.List.SelectedItems.Length == 0)
            {
                this.pnlSelProfile.Visible = false;
                return;
            }
            this.selectedProfile = ((ProfilesListItem)this.tabUsersWorkouts.WorkoutsList.List.SelectedItems[0]).Profile;
            this.pnlSelProfile.Visible = true;
            this.DisplayProfile();
        }

        private void PublicListItems_ItemSelectChange(GraphicList.GraphicListItem item)
        {
            if (this.tabPublicWorkouts.WorkoutsList.List.SelectedItems.Length == 0)
            {
                this.pnlSelProfile.Visible = false;
                return;
            }
            this.selectedProfile = ((ProfilesListItem)this.tabPublicWorkouts.WorkoutsList.List.SelectedItems[0]).Profile;
            this.pnlSelProfile.Visible = true;
            this.DisplayProfile();
        }

        public void DisplayProfile()
        {
            this.lbProfileName.LabelText = this.selectedProfile.Name;

            // A positive ID missing from the synchronized list marks a public profile the user has
            // not added. For such a profile editing is hidden and the delete button turns into an
            // add-to-list button; btnProfDelete_Click runs the same test. IDs of zero or below
            // take the else branch.
            if (Program.NetControl.WorkoutsSynchronization.Profiles.GetProfileByID(this.selectedProfile.ID) == null && this.selectedProfile.ID > 0)
            {
                this.btnProfEdit.Visible = false;
                this.btnProfDelete.Text = Resource.WorkoutAddToList;
            }
            else
            {
                this.btnProfEdit.Visible = true;
                this.btnProfDelete.Text = Resource.WorkoutRemoveFromList;
            }
        }

        /// <summary>
        /// Rebuilds both lists from scratch and must be called after any change to
        /// Program.SectionsProfiles or foundProfiles. The old selection is restored by reference,
        /// so an equal but separate object is not reselected.
        /// </summary>
        public void ReloadItems()
        {
            //user list
            this.tabUsersWorkouts.WorkoutsList.List.Items.Clear();
            this.tabPublicWorkouts.WorkoutsList.List.Items.Clear();

            ProfilesListItem item;
            foreach (SectionsProfile prof in Program.SectionsProfiles)
            {
                // Cardio and zone modes are never listed. Running is listed only when
                // DevFindElnerio is set. The public list below applies the same rules.
                if (prof.SectionsMode == SectionControlType.cardio ||
                    prof.SectionsMode == SectionControlType.cardioZone ||
                    prof.SectionsMode == SectionControlType.powerzone)
                    continue;

                if (!ProgramSettings.Default.DevFindElnerio)
                {
                    if (prof.SectionsMode == SectionControlType.running)
                        continue;
                }

                item = new ProfilesListItem(prof);
                this.tabUsersWorkouts.WorkoutsList.List.Items.Add(item);
                if (prof == this.selectedProfile && this.selectedProfile != null)
                {
                    item.Selected = true;
                }
            }
            // Shows the empty-list box when filtering left no entries.
            this.tabUsersWorkouts.WorkoutsList.NoItemsBox = this.tabUsersWorkouts.WorkoutsList.List.Items.Count == 0;

            //Start public list
            if (this.foundProfiles != null)
            {
                foreach (SectionsProfile prof in this.foundProfiles)
                {
                    if (prof.SectionsMode == SectionControlType.cardio ||
                        prof.SectionsMode == SectionControlType.cardioZone ||
                        prof.SectionsMode == SectionControlType.powerzone)
                        continue;
                    if (!ProgramSettings.Default.DevFindElnerio)
                    {
                        if (prof.SectionsMode == SectionControlType.running)
                            continue;
                    }
                    item = new ProfilesListItem(prof);
                    this.tabPublicWorkouts.WorkoutsList.List.Items.Add(item);
                }

                // Counts the raw search result before filtering: 50 or more results set TooMany
                // even if filtering hides some of them.
                this.tabPublicWorkouts.WorkoutsList.TooMany = this.foundProfiles.Count >= 50;   
            }

            // The label counts the entries actually listed; no search yet, or everything filtered
            // out, leaves it blank.
            if (this.tabPublicWorkouts.WorkoutsList.List.Items.Count == 0)
            {
                this.lbFound.LabelText = "";
            }
            else
            {
                this.lbFound.LabelText = String.Format(Resource.WorkoutFound, this.tabPublicWorkouts.WorkoutsList.List.Items.Count);
            }
        }

        private void btnProfEdit_Click(object sender, EventArgs e)
        {
            if (this.selectedProfile != null)
            {
                //I'm not a autor of a profile. Ask if I want to copy it
                bool iAmAutor = false;
                // Authorship is a case-insensitive match of the profile's Author against each
                // local user's name, so an Author of "Rider" matches the user "rider".
                foreach (User user in Program.Users)
                {
                    if (user.UserName.ToLower().CompareTo(this.selectedProfile.Author.ToLower()) == 0)
                    {
                        iAmAutor = true;
                        break;
                    }
                }
                if (!iAmAutor)
                {
                    RENVEVIADialog dialog = new RENVEVIADialog();
                    dialog.DialogButtonsFormat = (RENVEVIADialogButton.Yes | RENVEVIADialogButton.No);
                    dialog.DialogTitle = Resource.WorkoutEditableForAutorTitle;
                    dialog.Text = Resource.WorkoutEditableForAutorTitle;
                    dialog.DialogText = Resource.WorkoutEditableForAutorText;
                    dialog.DialogHelpText = Resource.WorkoutEditableForAutorHelp;
                    if (dialog.ShowDialog(Program.MainForm) != DialogResult.Yes)
                    {
                        Program.MainForm.BringToFront();
                        Program.MainForm.Focus();
                        Program.MainForm.Activate();
                        return;
                    }
                    Program.MainForm.BringToFront();
                    Program.MainForm.Focus();
                    Program.MainForm.Activate();

                    // The copy takes the list owner's name as author and then calls this handler
                    // again. On that second pass the author check passes when the owner is among
                    // Program.Users.
                    this.btnProfCopy_Click(null, null); //make a copy
                    return;
                }

                // Public profiles that are not in the user's list are never handed to the editor.
                if (Program.NetControl.WorkoutsSynchronization.Profiles.GetProfileByID(this.selectedProfile.ID) == null && this.selectedProfile.ID > 0)
                    return;
                if (this.onProfileEdit != null)
                    this.onProfileEdit(this.selectedProfile);
            }
        }

        private void btnProfStart_Click(object sender, EventArgs e)
        {
            if (this.selectedProfile != null)
            {
                if (this.onProfileTraining != null)
                    this.onProfileTraining(this.selectedProfile);
            }
        }

        private void btnProfAdd_Click(object sender, EventArgs e)
        {
            if (this.onProfileCreate != null)
                this.onProfileCreate(null);
        }

        private void btnProfDelete_Click(object sender, EventArgs e)
        {
            if (this.selectedProfile != null)
            {
                // There are three paths. A positive ID missing from the synchronized list is
                // linked into it on the server. After confirmation, an ID of zero or below is only
                // removed locally. Any other profile is deleted on the server and removed locally
                // once that succeeds.
                if (Program.NetControl.WorkoutsSynchronization.Profiles.GetProfileByID(this.selectedProfile.ID) == null && this.selectedProfile.ID > 0)
                {
                    if (this.opAdd != null) return;
                    this.progDel = RENVEVIADialogWait.ShowInDifferentThread(Resource.WorkoutAddProgressTitle, Resource.WorkoutAddProgressText, Resource.WorkoutAddProgressHelp);
                    // opAdd_onFinish adds the profile the server returns, not selectedProfile, to
                    // the local collection.
                    this.opAdd = new OAuthAddWorkoutLink(Program.SectionsProfiles.ListOwner.GID, this.selectedProfile);
                    this.opAdd.onFinish += new OAuthOperation.OAuthOperationAction(this.opAdd_onFinish);
                    this.opAdd.Start();
                    return;
                }

                RENVEVIADialog dialog = new RENVEVIADialog();
                dialog.DialogTitle = Resource.DeleteQTitle;
                dialog.Text = Resource.DeleteQTitle;
                dialog.DialogButtonsFormat = (RENVEVIADialogButton.Yes | RENVEVIADialogButton.No);
                dialog.DialogText = Resource.DeleteQText;
                dialog.DialogHelpText = Resource.DeleteQHelp;
                dialog.ShowDialog(Program.MainForm);
                Program.MainForm.Focus();
                Program.MainForm.Activate();
                Program.MainForm.BringToFront();
                if (dialog.DialogResult != DialogResult.Yes)
                    return;
                // Local-only profiles, such as fresh copies with ID 0, never reach the server.
                if (this.selectedProfile.ID <= 0)
                {
                    Program.SectionsProfiles.Remove(this.selectedProfile);
                    Program.SectionsProfiles.Save();
                    this.ReloadItems();
                    return;
                }
                if (this.opDelete != null) return;
                this.progDel = RENVEVIADialogWait.ShowInDifferentThread(Resource.WorkoutRemoveProgressTitle, Resource.WorkoutRemoveProgressText, Resource.WorkoutRemoveProgressHelp);
                this.opDelete = new OAuthDeleteWorkout(Program.SectionsProfiles.ListOwner.GID, this.selectedProfile);
                this.opDelete.onFinish += new OAuthOperation.OAuthOperationAction(this.opDelete_onFinish);
                this.opDelete.Start();
            }
        }

        private void opAdd_onFinish(OAuthOperation op)
        {
            // Re-enters on the UI thread. If no add is pending, the callback does nothing.
            if (this.InvokeRequired)
            {
                this.Invoke(new OAuthOperation.OAuthOperationAction(this.opAdd_onFinish), new object[] { op });
                return;
            }
            if (this.opAdd == null) return;

            RENVEVIADialogWait.DisposeInDifferentThread(this.progDel);

            // On failure only an info dialog is shown and the local collection stays as it was.
            if (!this.opAdd.SuccessFinished)
            {
                RENVEVIADialogInfo diagInfo = new RENVEVIADialogInfo();
                diagInfo.DialogTitle = Resource.WorkoutAddFailTitle;
                diagInfo.Text = Resource.WorkoutAddFailTitle;
                diagInfo.DialogText = Resource.WorkoutAddFailText;
                diagInfo.DialogHelpText = Resource.WorkoutAddFailHelp;
                diagInfo.ShowDialog(Program.MainForm);
            }
            else
            {
                Program.SectionsProfiles.Add(this.opAdd.AddedSection);
                Program.SectionsProfiles.Save();
                this.ReloadItems();
            }
            this.opAdd = null;
            // Leaves the main form enabled and in front in both outcomes.
            Program.MainForm.Enabled = true;
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
        }

        private void opDelete_onFinish(OAuthOperation op)
        {
            // Same pattern as opAdd_onFinish: marshal to the UI thread, ignore the callback when
            // no delete is pending, then close the shared wait dialog.
            if (this.InvokeRequired)
            {
                this.Invoke(new OAuthOperation.OAuthOperationAction(this.opDelete_onFinish), new object[] { op });
                return;
            }
            if (this.opDelete == null) return;

            RENVEVIADialogWait.DisposeInDifferentThread(this.progDel);

            if (!this.opDelete.SuccessFinished)
            {
                RENVEVIADialogInfo diagInfo = new RENVEVIADialogInfo();
                diagInfo.DialogTitle = Resource.WorkoutRemoveFailTitle;
                diagInfo.Text = Resource.WorkoutRemoveFailTitle;
                diagInfo.DialogText = Resource.WorkoutRemoveFailText;
                diagInfo.DialogHelpText = Resource.WorkoutRemoveFailHelp;
                diagInfo.ShowDialog(Program.MainForm);
            }
            else
            {
                // Removes the profile object the operation reports, then saves and rebuilds the
                // lists.
                Program.SectionsProfiles.Remove(this.opDelete.DeletedSection);
                Program.SectionsProfiles.Save();
                this.ReloadItems();
            }
            this.opDelete = null;
            Program.MainForm.Enabled = true;
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
        }

        private void btnProfCopy_Click(object sender, System.EventArgs e)
        {
            // Works on a clone, so the original stays unchanged. ID 0 makes delete treat the copy
            // as local-only, and user ID and author come from the synchronized list. A profile
            // named "Sprint" yields "Sprint - copy". The copy is saved, listed and then opened
            // through btnProfEdit_Click.
            if (this.selectedProfile != null)
            {
                String oname = this.selectedProfile.Name + " - copy";
                this.selectedProfile = this.selectedProfile.Clone();
                this.selectedProfile.Name = oname;
                this.selectedProfile.ID = 0;
                this.selectedProfile.UserID = Program.NetControl.WorkoutsSynchronization.Profiles.UserID;
                this.selectedProfile.Author = Program.NetControl.WorkoutsSynchronization.Profiles.ListOwner.UserName;
                Program.SectionsProfiles.Add(this.selectedProfile);
                Program.SectionsProfiles.Save();
                this.ReloadItems();
                this.btnProfEdit_Click(null, null);//Edit selected profile
            }
        }

        private void btnProfAddWatKg_Click(object sender, System.EventArgs e)
        {
            if (this.onProfileCreateWatKg != null)
                this.onProfileCreateWatKg(null);
        }

        private void btnSyncNow_Click(object sender, System.EventArgs e)
        {
            // The wait dialog is shown even if a sync is already running, and it closes when that
            // sync reports completion.
            this.progSync = RENVEVIADialogWait.ShowInDifferentThread(Resource.WorkoutSyncPorgressTitle, Resource.WorkoutSyncPorgressText, Resource.WorkoutSyncPorgressHelp);
            if (!Program.NetControl.WorkoutsSynchronization.SynchronizationInProgress)
                Program.NetControl.WorkoutsSynchronization.Synchronize();
        }

        private void btnClearFilters_Click(object sender, EventArgs e)
        {
            // Resets the filters to empty text and wide ranges. The txtFilter_Leave calls that
            // follow put the grey italic placeholders back.
            txtFilterName.Text = "";
            txtFilterAuthor.Text = "";
            txtFilter_Leave(txtFilterName, null);
            txtFilter_Leave(txtFilterAuthor, null);
            filterMy.Checked = false;
            filterVideo.Checked = false;
            filterCertificated.Checked = false;
            pnlRating.RateVale = 1;
            cmbFilterType.SelectedIndex = 0;


            rangeLen.Range1 = "0";
            rangeLen.Range2 = "max";

            rangeDiff.Range1 = "0";
            rangeDiff.Range2 = "10";
        }

        private void txtFilter_Enter(object sender, EventArgs e)
        {
            TextBox t = (TextBox)sender;
            // An italic font marks the placeholder: entering a box that shows the hint clears it
            // and switches to regular text at the name box's font size.
            if (t.Font.Style == FontStyle.Italic)
            {
                t.Text = "";
                t.Font = new Font("Arial", txtFilterName.Font.Size, FontStyle.Regular);
                t.ForeColor = SystemColors.WindowText;
            }
        }

        private void txtFilter_Leave(object sender, EventArgs e)
        {
            TextBox t = (TextBox)sender;
            // An empty box gets its hint text in grey italic. btnFilter_Click skips italic text,
            // so the hint is never sent as a filter.
            if (String.IsNullOrEmpty(t.Text))
            {
                if (t == this.txtFilterName)
                    t.Text = SelraNia.UI.Tracks.Internet.Find.Resource.FilterNameTextHelp;
                else if (t == this.txtFilterAuthor)
                    t.Text = SelraNia.UI.Tracks.Internet.Find.Resource.FilterAuthorTextHelp;

                t.Font = new Font("Arial", t.Font.Size, FontStyle.Italic);
                t.ForeColor = Color.Gray;
            }
        }

        private void txtFilter_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox t = (TextBox)sender;
            // Return runs the search. An empty box first gets its placeholder back, so it looks as
            // it would after leaving it.
            if (e.KeyCode == Keys.Return)
            {
                if (String.IsNullOrEmpty(t.Text))
                {
                    if (t == this.txtFilterName)
                        txtFilterName.Text = SelraNia.UI.Tracks.Internet.Find.Resource.FilterNameTextHelp;
                    if (t == this.txtFilterAuthor)
                        txtFilterAuthor.Text = SelraNia.UI.Tracks.Internet.Find.Resource.FilterAuthorTextHelp;
                    t.Font = new Font("Arial", t.Font.Size, FontStyle.Italic);
                    t.ForeColor = Color.Gray;
                }
                this.btnFilter_Click(null, null);
            }
        }

        private void pnlRating_MouseDown(object sender, MouseEventArgs e)
        {
            // Splits the panel width into five bands. On a 100-pixel panel, x = 45 gives 45/100*5
            // = 2.25, truncated to 2, plus 1 = 3 stars. An x at or beyond the width gives 6 or
            // more, hence the clamp.
            int rate = (int)(((float)e.X) / ((float)this.pnlRating.Width) * 5) + 1;
            if (rate > 5) rate = 5;
            this.pnlRating.RateVale = rate;
        }

        /// <summary>
        /// Returns the position of the left thumb's value in the comma-separated RangeValues, or -1
        /// if no entry matches exactly; "1h" in "0,30m,1h,2h,3h,max" gives 2.
        /// </summary>
        private int getRange1ControlValueIndex(RangeSelectorControl c)
        {
            string r1 = ""; 
            string r2 = "";
            c.QueryRange(out r1, out r2);

            string[] values = c.RangeValues.Split(new char[] { ',' });
            for (int i = 0; i < values.Length; ++i)
            {
                if (values[i].CompareTo(r1) == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        
        /// <summary>
        /// Same lookup for the right thumb: "3h" gives 4 and "max" gives 5.
        /// </summary>
        private int getRange2ControlValueIndex(RangeSelectorControl c)
        {
            string r1 = "";
            string r2 = "";
            c.QueryRange(out r1, out r2);

            string[] values = c.RangeValues.Split(new char[] { ',' });
            for (int i = 0; i < values.Length; ++i)
            {
                if (values[i].CompareTo(r2) == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        private void btnFilter_Click(object sender, EventArgs e)
        {
            // A new search is refused only while the previous one is still pending and started
            // less than ten seconds ago; after that a fresh operation replaces it.
            if (this.opFind != null)
            {
                if (System.DateTime.Now.Subtract(lastWebFind).TotalSeconds < 10) return;
            }

            lastWebFind = System.DateTime.Now;
            this.opFind = new OAuthFindWorkouts(Program.NetControl.WorkoutsSynchronization.Profiles.UserID);

            this.opFind.onFinish += new OAuthOperation.OAuthOperationAction(this.opFind_onFinish);

            // Italic text is the placeholder, so it is not sent.
            if (!String.IsNullOrEmpty(this.txtFilterName.Text) && this.txtFilterName.Font.Style != FontStyle.Italic)
                this.opFind.Name = this.txtFilterName.Text;
            if (!String.IsNullOrEmpty(this.txtFilterAuthor.Text) && this.txtFilterAuthor.Font.Style != FontStyle.Italic)
                this.opFind.Author = this.txtFilterAuthor.Text;

            this.opFind.Video = this.filterVideo.Checked;
            this.opFind.Certified = this.filterCertificated.Checked;            

            this.opFind.My = this.filterMy.Checked;
            // Converts the duration thumb index to seconds: 1 gives 30*60 = 1800, 2 gives 3600, 3
            // gives 7200, 4 gives 10800. Index 0 ("0"), index 5 ("max") and an unmatched -1 leave
            // the bound unset.
            int val = this.getRange1ControlValueIndex(this.rangeLen);
            switch (val)
            {
                case 1:
                    this.opFind.DurationFrom = 30 * 60;
                    break;
                case 2:
                    this.opFind.DurationFrom = 60 * 60;
                    break;
                case 3:
                    this.opFind.DurationFrom = 120 * 60;
                    break;
                case 4:
                    this.opFind.DurationFrom = 180 * 60;
                    break;
            }

            // Same mapping for the upper bound.
            val = this.getRange2ControlValueIndex(this.rangeLen);
            switch (val)
            {
                case 1:
                    this.opFind.DurationTo = 30 * 60;
                    break;
                case 2:
                    this.opFind.DurationTo = 60 * 60;
                    break;
                case 3:
                    this.opFind.DurationTo = 120 * 60;
                    break;
                case 4:
                    this.opFind.DurationTo = 180 * 60;
                    break;
            }


            // Difficulty values 1 to 10 sit at indexes 0 to 9, so adding 1 restores the value: a
            // left thumb on "3" sends 3. An unmatched thumb gives -1 + 1 = 0.
            this.opFind.DifficultyFrom = this.getRange1ControlValueIndex(this.rangeDiff) + 1;
            this.opFind.DifficultyTo = this.getRange2ControlValueIndex(this.rangeDiff) + 1;

            // The indexes follow the order in which the constructor filled the combo; index 0
            // sends no type.
            if (this.cmbFilterType.SelectedIndex > 0)
            {
                switch (this.cmbFilterType.SelectedIndex)
                {
                    case 1:
                        this.opFind.IntervalTypeID = (int)SectionControlType.power;
                        break;
                    case 2:
                        this.opFind.IntervalTypeID = (int)SectionControlType.powerWeight;
                        break;
                    case 3:
                        this.opFind.IntervalTypeID = (int)SectionControlType.ftp;
                        break;
                    case 4:
                        this.opFind.IntervalTypeID = (int)SectionControlType.slope;
                        break;
                    case 5:
                        this.opFind.IntervalTypeID = (int)SectionControlType.running;
                        break;
                    case 6:
                        this.opFind.IntervalTypeID = (int)SectionControlType.cardio;
                        break;
                }
            }

            // One star is the default and sends no rating filter.
            if (this.pnlRating.RateVale > 1)
            {
                this.opFind.Rating = (int)this.pnlRating.RateVale;
            }
            this.opFind.Start();
        }

        private void opFind_onFinish(OAuthOperation op)
        {
            // Runs on whatever thread the operation finishes on. opFind is cleared first so a new
            // search can start even after a failure, a failed search keeps the previous results,
            // and only the list rebuild goes through Invoke.
            OAuthFindWorkouts opp = (OAuthFindWorkouts)op;

            this.opFind = null;
            
            if (opp.SuccessFinished)
            {
                this.foundProfiles = opp.FoundWorkouts;
                foreach (SectionsProfile p in this.foundProfiles)
                {
                    // Attaches the list owner as the user of every found profile's sections.
                    p.Sections.User = Program.NetControl.WorkoutsSynchronization.Profiles.ListOwner;
                }
                this.Invoke(new ThreadStart(this.ReloadItems));
            }
        }
    }
}
