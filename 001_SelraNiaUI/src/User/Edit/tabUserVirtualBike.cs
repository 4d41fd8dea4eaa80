/*
 * Lets the user edit their bike profiles: weight, wheel circumference, gear list, and which
 * profile is selected. The constructor fills the combo box from user.Bikes and shows one profile.
 * Changing the combo entry reloads the editors through DisplayProfile, which points selProf at
 * that profile. While the controls are being filled, selProf is null, so the value-changed
 * handlers skip writing back. Edit handlers set the change flag that Changed exposes, while Save
 * and Close only raise OnSave and OnClose for subscribers to act on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelraNia.UI.GraphicList;
using SelraNia.UI.Tracks.LocalDetail.GraphicBoxes;
using SelraNia.UI.Dialog;
using SelraNia.UI.Tab;
using SelraNia.UI.Panels;

namespace SelraNia.UI.User.Edit
{
    public class tabUserVirtualBike : GraphicTabPanel
    {
        #region Fields (3) 

        /// <summary>
        /// User whose Bikes collection is edited in place; the code keeps combo item i matched to
        /// user.Bikes[i].
        /// </summary>
        Data.User.User user;

        /// <summary>
        /// Profile being edited, or null while DisplayProfile is loading controls.
        /// </summary>
        Data.User.BikeProfile selProf;

        /// <summary>
        /// Set by the edit handlers and never cleared in this class.
        /// </summary>
        bool change;

        #endregion Fields 

        #region Events (2) 

        public event EventHandler OnSave;

        public event EventHandler OnClose;

        #endregion Events 

        #region Properties (1) 

        /// <summary>
        /// Gets if the profile has been changed
        /// </summary>
        public bool Changed
        {
            get { return change; }
        }

        #endregion Properties 

        #region Constructors

        public tabUserVirtualBike(Data.User.User u)
        {
            InitializeComponent();

            user = u;

            if (Program.Units == Data.ProgramDataUnits.Metric)
                lbWeight.Text = String.Format(Resource.BikeWeight, "kg");
            else
            {
                lbWeight.Text = String.Format(Resource.BikeWeight, "lb");
                // The control's 5 to 30 kg range, in pounds.
                upWeight.Maximum = (decimal)Data.ProgramDataUnit.ConvertWeightUnit((float)upWeight.Maximum, Data.ProgramDataUnits.Metric, Data.ProgramDataUnits.English);
                upWeight.Minimum = (decimal)Data.ProgramDataUnit.ConvertWeightUnit((float)upWeight.Minimum, Data.ProgramDataUnits.Metric, Data.ProgramDataUnits.English);
            }

            // Guarantees at least one profile, so user.Bikes[select] below has an entry to read.
            if (user.Bikes.Count == 0)
                user.Bikes.CreateDefaultBikeProfile();

            // Stays 0 when no profile is flagged Selected; if several are flagged, the last one
            // wins. Example: three bikes, none selected, gives index 0, which is then flagged
            // Selected.
            int select = 0;
            foreach (Data.User.BikeProfile bp in user.Bikes)
            {
                if (bp.DefaultProfile)
                    cmbBike.Items.Add(Resource.DefaultBike);
                else
                    cmbBike.Items.Add(bp.Name);
                if (bp.Selected)
                    select = user.Bikes.IndexOf(bp);
            }

            Data.User.BikeProfile bprofile = user.Bikes[select];
            bprofile.Selected = true;
            cmbBike.SelectedIndex = select;
            // Loads the chosen profile into the controls and sets selProf, which the change
            // handlers need before they accept edits.
            cmbBike_SelectedIndexChanged(null, null);

            // Keeps the delete-gear button in step with the gear list's selection.
            lstGears.Items.ItemSelectChange += new GraphicListItemAction(Items_ItemSelectChange);
           
        }

        void Items_ItemSelectChange(GraphicListItem item)
        {
            // Enabled only while at least one gear is selected.
            btnDelGear.Enabled = lstGears.SelectedItems.Length > 0;
        }

        #endregion Constructors

        #region Methods

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Raised with null event args; with no subscribers the click does nothing.
            if (OnSave != null)
                OnSave(this, null);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (OnClose != null)
                OnClose(this, null);
        }

        /// <summary>
        /// Loads Profile values on form
        /// </summary>
        /// <param name="prof"></param>
        private void DisplayProfile(Data.User.BikeProfile prof)
        {
            // Cleared first so the ValueChanged events fired by setting the up-down values below
            // are ignored rather than written into a profile.
            selProf = null;

            // If a step throws, for example a stored value outside an up-down's range, the catch
            // still sets selProf so editing stays enabled; controls after the failing step keep
            // their old values.
            try
            {
                lstGears.Items.Clear();

                foreach (Data.User.Gear gear in prof.Gears)
                    lstGears.Items.Add(new VirtualBikeGearListItem(gear));

                if (prof == null)
                {
                    btnAddGear.Enabled = btnDelBike.Enabled = btnDelGear.Enabled = btnSelBike.Enabled = false;
                }
                else
                {
                    btnAddGear.Enabled = true;
                    btnDelBike.Enabled = !prof.DefaultProfile; //Disable delete if default profile
                    btnDelGear.Enabled = false; // no selected items
                    btnSelBike.Enabled = !prof.Selected; // Disable if this is actual selected profile
                }

                // Wheel size is held in metres and shown in millimetres: 2.096 becomes 2096,
                // within the 500 to 10000 range.
                upCircumference.Value = (decimal)(prof.WheelSize * 1000);

                // Weight is always stored in kilograms and only converted for display. The range
                // is 5 to 30 kg, in the unit shown.
                if (Program.Units == Data.ProgramDataUnits.Metric)
                    upWeight.Value = (decimal)prof.Weight;
                else
                    upWeight.Value = (decimal)Data.ProgramDataUnit.ConvertWeightUnit((float)prof.Weight, Data.ProgramDataUnits.Metric, Data.ProgramDataUnits.English);

                // These check boxes only display the flags; the code here never reads them back.
                bocSelected.CheckValue = prof.Selected;
                boxDefault.CheckValue = prof.DefaultProfile;

                // Assigned last, so only user edits made after loading reach the profile.
                selProf = prof;

            }
            catch
            {
                selProf = prof;
            }
        }

        private void cmbBike_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index doubles as the index into user.Bikes.
            Data.User.BikeProfile prof = user.Bikes[cmbBike.SelectedIndex];
            DisplayProfile(prof);
        }

        private void upWeight_ValueChanged(object sender, EventArgs e)
        {
            if (selProf == null)
                return; //Prevent change evemt on initialisations

            change = true;
            // The shown value is in pounds when units are English, so it is converted back to
            // kilograms before storing.
            if (Program.Units == Data.ProgramDataUnits.Metric)
                selProf.Weight = (double)upWeight.Value;
            else
                selProf.Weight = (double)Data.ProgramDataUnit.ConvertWeightUnit((float)upWeight.Value, Data.ProgramDataUnits.English, Data.ProgramDataUnits.Metric);

        }

        private void upCircumference_ValueChanged(object sender, EventArgs e)
        {
            if (selProf == null)
                return; //Prevent change evemt on initialisations

            change = true;
            // Millimetres back to metres, e.g. 2100 becomes 2.1.
            selProf.WheelSize = (double)upCircumference.Value / 1000;
        }

        private void btnDelBike_Click(object sender, EventArgs e)
        {
            RENVEVIADialog dlg = new RENVEVIADialog();

            dlg.DialogTitle = Resource.DeleteBikeQTitle;
            dlg.DialogText = Resource.DeleteBikeQText;
            dlg.DialogHelpText = Resource.DeleteBikeQHelp;
            dlg.Text = Resource.DeleteBikeQTitle;
            dlg.DialogButtonsFormat = (RENVEVIADialogButton.Yes | RENVEVIADialogButton.No);

            // Modal confirmation; any result other than Yes leaves the profiles untouched.
            dlg.ShowDialog(ParentForm);
            if (dlg.DialogResult != DialogResult.Yes)
            {
                // Returns focus to the parent form after the modal dialog closes.
                ParentForm.BringToFront();
                ParentForm.Focus();

                return; // Exit, because does not want to delete
            }
            else
            {
                ParentForm.BringToFront();
                ParentForm.Focus();

                change = true;
                  //Remove profile from combobox and var
                int index = user.Bikes.IndexOf(selProf);
                user.Bikes.Remove(selProf);
                cmbBike.Items.RemoveAt(index);

                // Falls back to the first entry and reloads the editors for it.
                cmbBike.SelectedIndex = 0;
                cmbBike_SelectedIndexChanged(null, null);
            }
            
        }

        private void btnSelBike_Click(object sender, EventArgs e)
        {
            change = true;
            // Makes the edited profile the only one flagged Selected.
            foreach (Data.User.BikeProfile bp in user.Bikes)
                bp.Selected = (bp == selProf);

            btnSelBike.Enabled = false;
            bocSelected.CheckValue = true;
        }

        private void btnDelGear_Click(object sender, EventArgs e)
        {
            change = true;
            // The selection is copied to an array first, so removing items does not disturb the
            // collection being walked.
            GraphicListItem[] items = new GraphicListItem[lstGears.SelectedItems.Length];
            lstGears.SelectedItems.CopyTo(items, 0);
            foreach (GraphicListItem item in items)
            {
                lstGears.Items.Remove(item);
                selProf.Gears.Remove(((VirtualBikeGearListItem)item).Gear);
            }

            // A profile is never left without gears: a 44,12 gear is added back in both the data
            // and the list.
            if (selProf.Gears.Count == 0)
            {
                selProf.Gears.Add(new Data.User.Gear(44,12));
                lstGears.Items.Add(new VirtualBikeGearListItem(selProf.Gears[0]));
            }


            btnDelGear.Enabled = false;
            lstGears.Refresh();
        }

        private void btnAddGear_Click(object sender, EventArgs e)
        {
            // Set before the dialog opens, so it stays set even if the dialog is cancelled.
            change = true;
           
            frmNewGear dlg = new frmNewGear();
            dlg.ShowDialog(ParentForm);
            ParentForm.BringToFront();
            ParentForm.Focus();

            if (dlg.DialogResult == DialogResult.OK)
            {
                Data.User.Gear gear = new Data.User.Gear(dlg.FrontCount, dlg.RearCount);
                selProf.Gears.Add(gear);
                lstGears.Items.Add(new VirtualBikeGearListItem(gear));
                lstGears.Refresh();
            }
        }

        private void btnAddBike_Click(object sender, EventArgs e)
        {
            RENVEVIADialogTextInput dlg = new RENVEVIADialogTextInput();

            dlg.DialogTitle = Resource.AddBikeNameTitle;
            dlg.Text = Resource.AddBikeNameTitle;
            dlg.DialogText = Resource.AddBikeNameText;
            dlg.DialogHelpText = Resource.AddBikeNameHelp;
            dlg.DialogButtonsFormat = (RENVEVIADialogButton.OK | RENVEVIADialogButton.Cancel);
            
            dlg.ShowDialog(ParentForm);
            ParentForm.BringToFront();
            ParentForm.Focus();

            // Cancel or a blank name aborts without adding a profile.
            if (dlg.DialogResult != DialogResult.OK ||
                String.IsNullOrWhiteSpace(dlg.DialogInputText))
                return;

            Data.User.BikeProfile newbp = new Data.User.BikeProfile();
            newbp.Selected = false;
            // New profiles start at 9 kg and a 2.096 m wheel.
            newbp.Weight = 9d;
            newbp.WheelSize = 2.096;
            newbp.DefaultProfile = false;
            newbp.Name = dlg.DialogInputText;

            user.Bikes.AddDefaultGearsToProfile(newbp);

            // Both lists are appended before SelectedIndex changes, because that change fires
            // cmbBike_SelectedIndexChanged, which reads user.Bikes at the new last index.
            cmbBike.Items.Add(newbp.Name);
            user.Bikes.Add(newbp);
            cmbBike.SelectedIndex = cmbBike.Items.Count -1;

        }


        #endregion Methods

        #region Component Designer generated code

        private IContainer components;
        private Label lbBikesList;
        private Button btnClose;
        private Button btnSave;
        private GraphicPanel imgHelp;
        private Label lbHelp;
        private Label lbTitle;
        private ComboBox cmbBike;
        private Button btnAddGear;
        private VirtualBikeGearList lstGears;
        private GraphicBoxCheck bocSelected;
        private GraphicBoxCheck boxDefault;
        private Button btnAddBike;
        private Button btnDelGear;
        private Button btnDelBike;
        private Button btnSelBike;
        private Label lbWeight;
        private NumericUpDown upWeight;
        private Label lbCimcurference;
        private NumericUpDown upCircumference;

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, if it has one, before the base cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their events. upWeight allows 5 to 30 with one decimal
        /// place, and the constructor rescales that range when units are English. upCircumference
        /// allows 500 to 10000 and starts at 2100.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(tabUserVirtualBike));
            this.btnClose = new Button();
            this.btnSave = new Button();
            this.imgHelp = new GraphicPanel();
            this.lbHelp = new Label();
            this.lbTitle = new Label();
            this.lbBikesList = new Label();
            this.cmbBike = new ComboBox();
            this.lstGears = new VirtualBikeGearList();
            this.btnAddGear = new Button();
            this.boxDefault = new GraphicBoxCheck();
            this.bocSelected = new GraphicBoxCheck();
            this.btnDelBike = new Button();
            this.btnDelGear = new Button();
            this.btnAddBike = new Button();
            this.btnSelBike = new Button();
            this.lbWeight = new Label();
            this.upWeight = new NumericUpDown();
            this.lbCimcurference = new Label();
            this.upCircumference = new NumericUpDown();
            this.pnlTabBody.SuspendLayout();
            ((ISupportInitialize)(this.upWeight)).BeginInit();
            ((ISupportInitialize)(this.upCircumference)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTabBody
            // 
            resources.ApplyResources(this.pnlTabBody, "pnlTabBody");
            this.pnlTabBody.Controls.Add(this.lbCimcurference);
            this.pnlTabBody.Controls.Add(this.upCircumference);
            this.pnlTabBody.Controls.Add(this.lbWeight);
            this.pnlTabBody.Controls.Add(this.upWeight);
            this.pnlTabBody.Controls.Add(this.btnSelBike);
            this.pnlTabBody.Controls.Add(this.btnAddBike);
            this.pnlTabBody.Controls.Add(this.btnDelGear);
            this.pnlTabBody.Controls.Add(this.btnDelBike);
            this.pnlTabBody.Controls.Add(this.bocSelected);
            this.pnlTabBody.Controls.Add(this.boxDefault);
            this.pnlTabBody.Controls.Add(this.btnAddGear);
            this.pnlTabBody.Controls.Add(this.lstGears);
            this.pnlTabBody.Controls.Add(this.cmbBike);
            this.pnlTabBody.Controls.Add(this.lbBikesList);
            this.pnlTabBody.Controls.Add(this.btnClose);
            this.pnlTabBody.Controls.Add(this.btnSave);
            this.pnlTabBody.Controls.Add(this.imgHelp);
            this.pnlTabBody.Controls.Add(this.lbHelp);
            this.pnlTabBody.Controls.Add(this.lbTitle);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackColor = Color.WhiteSmoke;
            this.btnClose.ForeColor = Color.Black;
            this.btnClose.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.BackColor = Color.WhiteSmoke;
            this.btnSave.ForeColor = Color.Black;
            this.btnSave.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // imgHelp
            // 
            resources.ApplyResources(this.imgHelp, "imgHelp");
            this.imgHelp.Name = "imgHelp";
            // 
            // lbHelp
            // 
            resources.ApplyResources(this.lbHelp, "lbHelp");
            this.lbHelp.ForeColor = Color.White;
            this.lbHelp.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbHelp.Name = "lbHelp";
            // 
            // lbTitle
            // 
            resources.ApplyResources(this.lbTitle, "lbTitle");
            this.lbTitle.ForeColor = Color.White;
            this.lbTitle.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbTitle.Name = "lbTitle";
            // 
            // lbBikesList
            // 
            resources.ApplyResources(this.lbBikesList, "lbBikesList");
            this.lbBikesList.ForeColor = Color.White;
            this.lbBikesList.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbBikesList.Name = "lbBikesList";
            // 
            // cmbBike
            // 
            resources.ApplyResources(this.cmbBike, "cmbBike");
            this.cmbBike.BackColor = Color.White;
            this.cmbBike.ForeColor = Color.Black;
            this.cmbBike.FormattingEnabled = true;
            this.cmbBike.Name = "cmbBike";
            this.cmbBike.SelectedIndexChanged += new EventHandler(this.cmbBike_SelectedIndexChanged);
            // 
            // lstGears
            // 
            resources.ApplyResources(this.lstGears, "lstGears");
            this.lstGears.BackColor = Color.Transparent;
            this.lstGears.Name = "lstGears";
            // 
            // btnAddGear
            // 
            resources.ApplyResources(this.btnAddGear, "btnAddGear");
            this.btnAddGear.BackColor = Color.WhiteSmoke;
            this.btnAddGear.ForeColor = Color.Black;
            this.btnAddGear.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnAddGear.Name = "btnAddGear";
            this.btnAddGear.UseVisualStyleBackColor = false;
            this.btnAddGear.Click += new EventHandler(this.btnAddGear_Click);
            // 
            // boxDefault
            // 
            resources.ApplyResources(this.boxDefault, "boxDefault");
            this.boxDefault.CheckValue = false;
            this.boxDefault.ImageDown = ((Image)(resources.GetObject("boxDefault.ImageDown")));
            this.boxDefault.ImageFill = ((Image)(resources.GetObject("boxDefault.ImageFill")));
            this.boxDefault.ImageFillColor = Color.Transparent;
            this.boxDefault.ImageLeft = ((Image)(resources.GetObject("boxDefault.ImageLeft")));
            this.boxDefault.ImageLeftDownCorner = ((Image)(resources.GetObject("boxDefault.ImageLeftDownCorner")));
            this.boxDefault.ImageLeftTopCorner = ((Image)(resources.GetObject("boxDefault.ImageLeftTopCorner")));
            this.boxDefault.ImageRight = ((Image)(resources.GetObject("boxDefault.ImageRight")));
            this.boxDefault.ImageRightDownCorner = ((Image)(resources.GetObject("boxDefault.ImageRightDownCorner")));
            this.boxDefault.ImageRightTopCorner = ((Image)(resources.GetObject("boxDefault.ImageRightTopCorner")));
            this.boxDefault.ImageTop = ((Image)(resources.GetObject("boxDefault.ImageTop")));
            this.boxDefault.Name = "boxDefault";
            // 
            // bocSelected
            // 
            resources.ApplyResources(this.bocSelected, "bocSelected");
            this.bocSelected.CheckValue = false;
            this.bocSelected.ImageDown = ((Image)(resources.GetObject("bocSelected.ImageDown")));
            this.bocSelected.ImageFill = ((Image)(resources.GetObject("bocSelected.ImageFill")));
            this.bocSelected.ImageFillColor = Color.Transparent;
            this.bocSelected.ImageLeft = ((Image)(resources.GetObject("bocSelected.ImageLeft")));
            this.bocSelected.ImageLeftDownCorner = ((Image)(resources.GetObject("bocSelected.ImageLeftDownCorner")));
            this.bocSelected.ImageLeftTopCorner = ((Image)(resources.GetObject("bocSelected.ImageLeftTopCorner")));
            this.bocSelected.ImageRight = ((Image)(resources.GetObject("bocSelected.ImageRight")));
            this.bocSelected.ImageRightDownCorner = ((Image)(resources.GetObject("bocSelected.ImageRightDownCorner")));
            this.bocSelected.ImageRightTopCorner = ((Image)(resources.GetObject("bocSelected.ImageRightTopCorner")));
            this.bocSelected.ImageTop = ((Image)(resources.GetObject("bocSelected.ImageTop")));
            this.bocSelected.Name = "bocSelected";
            // 
            // btnDelBike
            // 
            resources.ApplyResources(this.btnDelBike, "btnDelBike");
            this.btnDelBike.BackColor = Color.WhiteSmoke;
            this.btnDelBike.ForeColor = Color.Black;
            this.btnDelBike.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnDelBike.Name = "btnDelBike";
            this.btnDelBike.UseVisualStyleBackColor = false;
            this.btnDelBike.Click += new EventHandler(this.btnDelBike_Click);
            // 
            // btnDelGear
            // 
            resources.ApplyResources(this.btnDelGear, "btnDelGear");
            this.btnDelGear.BackColor = Color.WhiteSmoke;
            this.btnDelGear.ForeColor = Color.Black;
            this.btnDelGear.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnDelGear.Name = "btnDelGear";
            this.btnDelGear.UseVisualStyleBackColor = false;
            this.btnDelGear.Click += new EventHandler(this.btnDelGear_Click);
            // 
            // btnAddBike
            // 
            resources.ApplyResources(this.btnAddBike, "btnAddBike");
            this.btnAddBike.BackColor = Color.WhiteSmoke;
            this.btnAddBike.ForeColor = Color.Black;
            this.btnAddBike.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnAddBike.Name = "btnAddBike";
            this.btnAddBike.UseVisualStyleBackColor = false;
            this.btnAddBike.Click += new EventHandler(this.btnAddBike_Click);
            // 
            // btnSelBike
            // 
            resources.ApplyResources(this.btnSelBike, "btnSelBike");
            this.btnSelBike.BackColor = Color.WhiteSmoke;
            this.btnSelBike.ForeColor = Color.Black;
            this.btnSelBike.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnSelBike.Name = "btnSelBike";
            this.btnSelBike.UseVisualStyleBackColor = false;
            this.btnSelBike.Click += new EventHandler(this.btnSelBike_Click);
            // 
            // lbWeight
            // 
            resources.ApplyResources(this.lbWeight, "lbWeight");
            this.lbWeight.ForeColor = Color.White;
            this.lbWeight.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbWeight.Name = "lbWeight";
            // 
            // upWeight
            // 
            resources.ApplyResources(this.upWeight, "upWeight");
            this.upWeight.BackColor = Color.White;
            this.upWeight.DecimalPlaces = 1;
            this.upWeight.ForeColor = Color.Black;
            this.upWeight.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.upWeight.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.upWeight.Name = "upWeight";
            this.upWeight.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.upWeight.ValueChanged += new EventHandler(this.upWeight_ValueChanged);
            // 
            // lbCimcurference
            // 
            resources.ApplyResources(this.lbCimcurference, "lbCimcurference");
            this.lbCimcurference.ForeColor = Color.White;
            this.lbCimcurference.ImageKey = SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbCimcurference.Name = "lbCimcurference";
            // 
            // upCircumference
            // 
            resources.ApplyResources(this.upCircumference, "upCircumference");
            this.upCircumference.BackColor = Color.White;
            this.upCircumference.ForeColor = Color.Black;
            this.upCircumference.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.upCircumference.Minimum = new decimal(new int[] { 500, 0, 0, 0 });
            this.upCircumference.Name = "upCircumference";
            this.upCircumference.Value = new decimal(new int[] { 2100, 0, 0, 0 });
            this.upCircumference.ValueChanged += new EventHandler(this.upCircumference_ValueChanged);
            // 
            // tabUserVirtualBike
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "tabUserVirtualBike";
            this.PanelIndex = 6;
            this.pnlTabBody.ResumeLayout(false);
            this.pnlTabBody.PerformLayout();
            ((ISupportInitialize)(this.upWeight)).EndInit();
            ((ISupportInitialize)(this.upCircumference)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
