/*
 * Edits a workout in five tabs without touching the object held in the list. Setting Profile makes
 * a working copy, or a new power workout, fills every input from it and clears the changed flag.
 * Every add, change and remove writes into the copy, sets changed and rebuilds the matching list
 * from the copy. Save checks the name, the sections and the length, then either adds the copy to
 * Program.SectionsProfiles or applies it onto the source, stamps it, saves and syncs the list and
 * raises onProfileSaved. Close asks whether to save when anything has changed, and stops any media
 * that is playing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SelraNia.UI.Dialog;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicTextList;
using SelraNia.UI.Panels;
using SelraNia.UI.Tab;
using Training.Section;

namespace SelraNia.UI.TrainingUI.Section.Editor
{
    /// <summary>
    /// The workout editor: properties, sections (with the profile box), instructions, sounds and
    /// videos of a workout. It edits a copy; Save checks the copy and puts it into the rider's
    /// workouts list (Program.SectionsProfiles), saves the list and syncs it.
    /// </summary>
    public class SectionProfileEditor : GraphicControl
    {
        /// <summary>
        /// Shortest workout that can be saved, in minutes (SaveShortLenghtText).
        /// </summary>
        public const int MIN_LENGTH_MINUTES = 1;

        public event SectionsProfileAction onProfileSaved;
        public event EventHandler onClose;

        /// <summary>
        /// Texts of buttons, labels and some columns come by name from this control's own
        /// resources; the others come from Resource.
        /// </summary>
        private ComponentResourceManager resources = new ComponentResourceManager(typeof(SectionProfileEditor));
        /// <summary>
        /// The workout as it stands in the list, or null for a new one until its first Save.
        /// </summary>
        private SectionsProfile source;
        /// <summary>
        /// The working copy that all the inputs edit; it is never the object in the list.
        /// </summary>
        private SectionsProfile prof;
        /// <summary>
        /// Set by any edit and cleared by loading a profile or by Save; btnClose_Click asks whether
        /// to save while it is true.
        /// </summary>
        private bool changed;

        private GraphicTab tab;
        private TextBox txtName, txtDescription, txtSecText, txtInsText;
        private ComboBox cmbType, cmbScale;
        private ProfilesEditorProfileBox box;
        private GraphicTextList listSections, listInstructions;
        private MediaList listSounds, listVideos;
        private NumericUpDown nudSecMin, nudSecSec, nudValue1, nudValue2, nudMediaTime, nudInsMin, nudInsSec, nudInsShow;
        private Label lbValue1, lbValue2, lbStatistic;
        /// <summary>
        /// MCI alias of the media now playing, or null when nothing plays.
        /// </summary>
        private string mediaPlayID;

        /// <summary>
        /// The types offered by cmbType, in the same order as its items, so the selected index
        /// picks the type here.
        /// </summary>
        private static readonly SectionControlType[] types = { SectionControlType.power, SectionControlType.powerWeight,
            SectionControlType.ftp, SectionControlType.slope, SectionControlType.running };
        /// <summary>
        /// Seconds shown across the profile box for each cmbScale item, in the same order; 0 means
        /// the whole workout.
        /// </summary>
        private static readonly double[] scales = { 60, 600, 1800, 3600, 7200, 18000, 0 };

        public SectionProfileEditor()
        {
            this.BackColor = Color.FromArgb(85, 85, 85);
            this.ForeColor = Color.White;

            // The tab is added before the menu, so the fill-docked tab takes the room left below
            // the top menu row.
            FlowLayoutPanel pnlMenu = Row();
            pnlMenu.Dock = DockStyle.Top;
            pnlMenu.Controls.Add(Btn("btnSave", this.btnSave_Click));
            pnlMenu.Controls.Add(Btn("btnClose", this.btnClose_Click));

            this.tab = new GraphicTab();
            this.tab.Dock = DockStyle.Fill;
            this.Controls.Add(this.tab);
            this.Controls.Add(pnlMenu);

            //Properties
            GraphicTabPanel pan = Page(Resource.PropertiesTab, 0);
            TableLayoutPanel tbl = new TableLayoutPanel();
            tbl.Dock = DockStyle.Top;
            tbl.Height = 200;
            tbl.ColumnCount = 2;
            tbl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160));
            tbl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            this.txtName = new TextBox();
            this.txtName.Width = 400;
            // Any typed text marks the workout as changed; loading a profile sets these texts and
            // clears the flag afterwards.
            this.txtName.TextChanged += delegate { this.changed = true; };
            this.txtDescription = new TextBox();
            this.txtDescription.Multiline = true;
            this.txtDescription.Size = new Size(400, 100);
            this.txtDescription.TextChanged += delegate { this.changed = true; };
            this.cmbType = new ComboBox();
            this.cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbType.Width = 250;
            foreach (SectionControlType t in types)
                this.cmbType.Items.Add(SectionTrainingProfiles.GetWorkoutProfileTypeName(t));
            this.cmbType.SelectedIndexChanged += new EventHandler(this.cmbType_SelectedIndexChanged);
            tbl.Controls.Add(Lbl("lbName"), 0, 0);
            tbl.Controls.Add(this.txtName, 1, 0);
            tbl.Controls.Add(Lbl("lbType"), 0, 1);
            tbl.Controls.Add(this.cmbType, 1, 1);
            tbl.Controls.Add(Lbl("lbDescription"), 0, 2);
            tbl.Controls.Add(this.txtDescription, 1, 2);
            pan.Controls.Add(tbl);

            //Sections
            pan = Page(Resource.SectionsTab, 1);
            this.listSections = new GraphicTextList();
            this.listSections.Dock = DockStyle.Fill;
            this.listSections.Items.ItemSelectChange += new GraphicListItemAction(this.listSections_ItemSelectChange);
            pan.Controls.Add(this.listSections);
            FlowLayoutPanel edit = Row();
            edit.Dock = DockStyle.Bottom;
            edit.Height = 70;
            this.nudSecMin = Nud(0, 600, 0);
            this.nudSecSec = Nud(0, 59, 0);
            this.nudValue1 = Nud(-100, 1500, 2);
            this.nudValue2 = Nud(0, 60, 1);
            // -1 is the lowest media time and the default for a new section.
            this.nudMediaTime = Nud(-1, 36000, 0);
            this.nudMediaTime.Value = -1;
            this.txtSecText = new TextBox();
            this.txtSecText.Width = 200;
            this.lbValue1 = Lbl("lbValue");
            this.lbValue2 = Lbl("lbValue");
            edit.Controls.AddRange(new Control[] { Lbl("lbMinutes"), this.nudSecMin, Lbl("lbSeconds"), this.nudSecSec,
                this.lbValue1, this.nudValue1, this.lbValue2, this.nudValue2, Lbl("lbText"), this.txtSecText,
                Lbl("lbMediaTime"), this.nudMediaTime,
                Btn("btnSectionAdd", this.btnSectionAdd_Click), Btn("btnSectionChange", this.btnSectionChange_Click),
                Btn("btnSectionRemove", this.btnSectionRemove_Click) });
            pan.Controls.Add(edit);
            FlowLayoutPanel scaleRow = Row();
            scaleRow.Dock = DockStyle.Top;
            this.cmbScale = new ComboBox();
            this.cmbScale.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbScale.Items.AddRange(new object[] { Resource.ScaleMinute, Resource.ScaleMinute10, Resource.ScaleMinute30,
                Resource.ScaleHour, Resource.ScaleHour2, Resource.ScaleHour5, Resource.ScaleFull });
            this.cmbScale.SelectedIndexChanged += new EventHandler(this.cmbScale_SelectedIndexChanged);
            this.lbStatistic = new Label();
            this.lbStatistic.AutoSize = true;
            scaleRow.Controls.AddRange(new Control[] { Lbl("lbScale"), this.cmbScale, this.lbStatistic });
            this.box = new ProfilesEditorProfileBox();
            this.box.Dock = DockStyle.Top;
            this.box.Height = 220;
            this.box.ItemDoubleClick += new SectionsListItemAction(this.box_ItemDoubleClick);
            pan.Controls.Add(scaleRow);
            pan.Controls.Add(this.box);
            // Bringing the scale row and then the list to the front makes the box dock first at
            // the top, the scale row dock under it, and the list fill what is left.
            scaleRow.BringToFront();
            this.listSections.BringToFront();

            //Instructions
            pan = Page(Resource.InstructionsTab, 2);
            this.listInstructions = new GraphicTextList();
            this.listInstructions.Dock = DockStyle.Fill;
            Columns(this.listInstructions, new string[] { resources.GetString("ColumnTime"), resources.GetString("ColumnShowTime"), resources.GetString("ColumnText") },
                new float[] { 20, 20, 55 });
            this.listInstructions.Items.ItemSelectChange += new GraphicListItemAction(this.listInstructions_ItemSelectChange);
            pan.Controls.Add(this.listInstructions);
            edit = Row();
            edit.Dock = DockStyle.Bottom;
            edit.Height = 70;
            this.nudInsMin = Nud(0, 600, 0);
            this.nudInsSec = Nud(0, 59, 0);
            // An instruction is shown for at least one second; new ones default to ten.
            this.nudInsShow = Nud(1, 3600, 0);
            this.nudInsShow.Value = 10;
            this.txtInsText = new TextBox();
            this.txtInsText.Width = 300;
            edit.Controls.AddRange(new Control[] { Lbl("lbMinutes"), this.nudInsMin, Lbl("lbSeconds"), this.nudInsSec,
                Lbl("lbShowTime"), this.nudInsShow, Lbl("lbText"), this.txtInsText,
                Btn("btnInstructionAdd", this.btnInstructionAdd_Click), Btn("btnInstructionChange", this.btnInstructionChange_Click),
                Btn("btnInstructionRemove", this.btnInstructionRemove_Click) });
            pan.Controls.Add(edit);
            // Brought to the front so the list fills the space above the edit row.
            this.listInstructions.BringToFront();

            //Sounds and videos
            this.listSounds = MediaPage(Resource.TabSounds, 3);
            this.listVideos = MediaPage(Resource.TabVideos, 4);
        }

        #region Building

        private FlowLayoutPanel Row()
        {
            FlowLayoutPanel p = new FlowLayoutPanel();
            p.Height = 34;
            p.Padding = new Padding(3);
            p.BackColor = Color.Transparent;
            return p;
        }

        private Button Btn(string name, EventHandler click)
        {
            Button b = new Button();
            b.Name = name;
            b.AutoSize = true;
            b.FlatStyle = FlatStyle.Flat;
            b.ForeColor = Color.White;
            // The text and other stored properties come from the resources under the given name,
            // which is also the control's Name.
            this.resources.ApplyResources(b, name);
            b.Click += click;
            return b;
        }

        private Label Lbl(string name)
        {
            Label l = new Label();
            l.AutoSize = true;
            l.Margin = new Padding(3, 7, 3, 3);
            this.resources.ApplyResources(l, name);
            return l;
        }

        private static NumericUpDown Nud(decimal min, decimal max, int decimals)
        {
            NumericUpDown n = new NumericUpDown();
            n.Minimum = min;
            n.Maximum = max;
            n.DecimalPlaces = decimals;
            n.Width = 70;
            // Under Mono a number typed right after the value was set in code is not marked as typed,
            // and leaving the box by a click kept the old value: the typed text is taken on leaving.
            n.Leave += delegate { decimal typed; if (decimal.TryParse(n.Text, out typed) && typed >= n.Minimum && typed <= n.Maximum) n.Value = typed; };
            return n;
        }

        private static void Columns(GraphicList.GraphicList list, string[] texts, float[] sizes)
        {
            // Removes every column, then adds one for each text with its percent width; sizes must
            // be at least as long as texts.
            while (list.Columns.Count > 0)
                list.Columns.Remove(list.Columns[0]);
            for (int i = 0; i < texts.Length; i++)
            {
                GraphicListColumn col = new GraphicListColumn();
                col.ColumnText = texts[i];
                col.ColumnIndex = i;
                col.PercentSize = sizes[i];
                list.Columns.Add(col);
            }
        }

        private GraphicTabPanel Page(string title, int index)
        {
            GraphicTabPanel pan = new GraphicTabPanel();
            pan.PanelTitle = title;
            pan.PanelIndex = index;
            this.tab.Panels.Add(pan);
            return pan;
        }

        private MediaList MediaPage(string title, int index)
        {
            GraphicTabPanel pan = Page(title, index);
            MediaList list = new MediaList();
            list.Dock = DockStyle.Fill;
            pan.Controls.Add(list);
            FlowLayoutPanel edit = Row();
            edit.Dock = DockStyle.Bottom;
            // The add and remove buttons act on whichever media tab is active, not on this list in
            // particular.
            edit.Controls.AddRange(new Control[] { Btn("btnMediaAdd", this.btnMediaAdd_Click), Btn("btnMediaRemove", this.btnMediaRemove_Click) });
            Button play = new Button();
            play.Text = Resource.MediaPlay;
            play.AutoSize = true;
            play.FlatStyle = FlatStyle.Flat;
            play.Click += new EventHandler(this.btnMediaPlay_Click);
            Button stop = new Button();
            stop.Text = Resource.MediaStop;
            stop.AutoSize = true;
            stop.FlatStyle = FlatStyle.Flat;
            stop.Click += new EventHandler(this.btnMediaStop_Click);
            edit.Controls.Add(play);
            edit.Controls.Add(stop);
            pan.Controls.Add(edit);
            list.BringToFront();
            return list;
        }

        #endregion

        /// <summary>
        /// The workout in the editor: a new one (null) or a copy of one of the list.
        /// </summary>
        public SectionsProfile Profile
        {
            get { return this.source; }
            set
            {
                // source is kept as given; edits go into prof, and Save writes them back.
                this.source = value;
                if (value == null)
                {
                    // A new workout starts as a power workout.
                    this.prof = new SectionsProfile(SectionControlType.power);
                    this.prof.SectionsMode = SectionControlType.power;
                }
                else
                {
                    this.prof = value.Clone();
                    // Sharing is set from the source after cloning as well.
                    this.prof.Sharing = value.Sharing;
                }
                if (Program.SectionsProfiles != null)
                    this.prof.Sections.User = Program.SectionsProfiles.ListOwner;
                this.txtName.Text = this.prof.Name;
                this.txtDescription.Text = this.prof.Description;
                // A type missing from types (IndexOf gives -1) shows the first entry; if the
                // selection changes, its handler sets the copy's mode to that entry.
                this.cmbType.SelectedIndex = Math.Max(0, Array.IndexOf(types, this.prof.SectionsMode));
                this.box.Profile = this.prof;
                // The last scale entry, the whole workout, is chosen first, and its handler sets
                // the box's scale.
                this.cmbScale.SelectedIndex = this.cmbScale.Items.Count - 1;
                this.RefreshSections();
                this.RefreshInstructions();
                this.RefreshMedia();
                // Loading shows the properties tab and leaves the workout marked unchanged, even
                // though filling the inputs raised TextChanged.
                this.tab.ActivatePanel(this.tab.Panels[0]);
                this.changed = false;
            }
        }

        /// <summary>
        /// The workout as edited so far (not yet saved).
        /// </summary>
        public SectionsProfile EditedProfile
        {
            get { return this.prof; }
        }

        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.prof == null || this.cmbType.SelectedIndex < 0) return;
            // changed is set only when the type really differs, so selecting the type already
            // there does not mark the workout.
            if (this.prof.SectionsMode != types[this.cmbType.SelectedIndex])
                this.changed = true;
            this.prof.SectionsMode = types[this.cmbType.SelectedIndex];
            // A new type rebuilds the columns, labels and value inputs for it.
            this.RefreshSections();
        }

        #region Sections

        private void RefreshSections()
        {
            string val1 = Resource.ColumnWat;
            // The value column's title is Resource.ColumnWat unless the type has its own column
            // title.
            switch (this.prof.SectionsMode)
            {
                case SectionControlType.powerWeight: val1 = Resource.ColumnWatKg; break;
                case SectionControlType.ftp: val1 = Resource.ColumnFTP; break;
                case SectionControlType.slope: val1 = Resource.ColumnSlope; break;
                case SectionControlType.running: val1 = Resource.ColumnSpeed; break;
                case SectionControlType.cardio: val1 = Resource.ColumnHrm; break;
            }
            bool running = this.prof.SectionsMode == SectionControlType.running;
            // Running has a fifth column for the slope, while the other types have four; the
            // percent widths add up to 95 in both cases.
            if (running)
                Columns(this.listSections, new string[] { resources.GetString("ColumnLength"), val1, Resource.ColumnSlope, resources.GetString("ColumnText"), resources.GetString("ColumnMediaTime") },
                    new float[] { 15, 15, 15, 35, 15 });
            else
                Columns(this.listSections, new string[] { resources.GetString("ColumnLength"), val1, resources.GetString("ColumnText"), resources.GetString("ColumnMediaTime") },
                    new float[] { 15, 20, 45, 15 });
            // Running takes the speed as its first value and the slope as its second (Value2, Value1).
            this.lbValue1.Text = val1;
            this.lbValue2.Text = Resource.ColumnSlope;
            this.lbValue2.Visible = running;
            this.nudValue2.Visible = running;
            // The box shows speed for running workouts.
            this.box.DisplaySpeed = running;

            this.listSections.Items.Clear();
            foreach (Training.Section.SectionsListItem s in this.prof.Sections)
                this.listSections.Items.Add(new SectionsListItem(this.prof, s));
            this.box.ManualSectionsRefresh();
            // With the whole-workout scale, the box width is recomputed, because the length may
            // have changed.
            if (this.cmbScale.SelectedIndex == scales.Length - 1)
                this.cmbScale_SelectedIndexChanged(null, null);
            // The length is shown as a time of day: 3725 seconds gives 01:02:05. Minimum and
            // maximum read as 0 when there are no sections.
            this.lbStatistic.Text = string.Format("{0}: {1:HH:mm:ss}, {2:0.##} - {3:0.##}, {4:0.##}", Resource.TotalStatistic,
                new DateTime(1900, 1, 1).AddSeconds(this.prof.Sections.ProfileLenght),
                this.prof.Sections.Count > 0 ? this.prof.Sections.StatisticValue1.Minimum : 0,
                this.prof.Sections.Count > 0 ? this.prof.Sections.StatisticValue1.Maximum : 0,
                this.prof.Sections.StatisticValue1.Average);
        }

        private void cmbScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cmbScale.SelectedIndex < 0 || this.prof == null) return;
            double s = scales[this.cmbScale.SelectedIndex];
            // 0 means the whole workout, but never less than a minute: a 45 second workout shows
            // 60 seconds, and a 40 minute one shows 2400.
            if (s <= 0)
                s = Math.Max(60, this.prof.Sections.ProfileLenght);
            // The view goes back to the start whenever the scale changes.
            this.box.OffSet = 0;
            this.box.Scale = s;
        }

        private Training.Section.SectionsListItem SectionFromInputs(Training.Section.SectionsListItem s)
        {
            // Length in seconds: 2 minutes and 30 seconds give 150.
            s.Lenght = (double)(this.nudSecMin.Value * 60 + this.nudSecSec.Value);
            if (this.prof.SectionsMode == SectionControlType.running)
            {
                // box_ItemDoubleClick swaps these back into the inputs, so the two places must
                // change together.
                s.Value2 = (double)this.nudValue1.Value;
                s.Value1 = (double)this.nudValue2.Value;
            }
            else
                s.Value1 = (double)this.nudValue1.Value;
            s.Text = this.txtSecText.Text;
            // -1 from the input is stored as it is.
            s.MediaTime = (int)this.nudMediaTime.Value;
            return s;
        }

        private Training.Section.SectionsListItem SelectedSection()
        {
            // Returns the section only when exactly one is selected; with more than one it also
            // asks the rider to pick one, and with none it returns null quietly.
            GraphicListItem[] sel = this.listSections.SelectedItems;
            if (sel.Length != 1)
            {
                if (sel.Length > 1)
                    this.Message(Resource.SectionEditOneNeedTitle, Resource.SectionEditOneNeedText, Resource.SectionEditOneNeedHelp, RENVEVIADialogButton.OK);
                return null;
            }
            return ((SectionsListItem)sel[0]).Section;
        }

        private void btnSectionAdd_Click(object sender, EventArgs e)
        {
            // A section of zero length is not added.
            if (this.nudSecMin.Value * 60 + this.nudSecSec.Value <= 0) return;
            this.prof.Sections.Add(this.SectionFromInputs(new Training.Section.SectionsListItem()));
            this.changed = true;
            this.RefreshSections();
        }

        private void btnSectionChange_Click(object sender, EventArgs e)
        {
            Training.Section.SectionsListItem s = this.SelectedSection();
            if (s == null || this.nudSecMin.Value * 60 + this.nudSecSec.Value <= 0) return;
            // Writes into the section object of the copy itself, so nothing has to be replaced in
            // the list.
            this.SectionFromInputs(s);
            this.changed = true;
            this.RefreshSections();
        }

        private void btnSectionRemove_Click(object sender, EventArgs e)
        {
            foreach (GraphicListItem i in this.listSections.SelectedItems)
                this.prof.Sections.Remove(((SectionsListItem)i).Section);
            this.changed = true;
            this.RefreshSections();
        }

        private void listSections_ItemSelectChange(GraphicListItem item)
        {
            GraphicListItem[] sel = this.listSections.SelectedItems;
            // A single selection fills the inputs just like a double click on the box.
            if (sel.Length == 1)
                this.box_ItemDoubleClick(((SectionsListItem)sel[0]).Section);
        }

        /// <summary>
        /// The section picked (in the list or on the profile box) comes into the inputs.
        /// </summary>
        private void box_ItemDoubleClick(Training.Section.SectionsListItem s)
        {
            // A length over 600 minutes is cut to the input's maximum, and the seconds box gets
            // the remainder: 150 seconds give 2 and 30.
            this.nudSecMin.Value = Math.Min(this.nudSecMin.Maximum, (decimal)Math.Floor(s.Lenght / 60));
            this.nudSecSec.Value = (decimal)(s.Lenght % 60);
            bool running = this.prof.SectionsMode == SectionControlType.running;
            // Values are clamped to the inputs' ranges, because NumericUpDown throws when Value is
            // set outside them.
            this.nudValue1.Value = Math.Max(this.nudValue1.Minimum, Math.Min(this.nudValue1.Maximum, (decimal)(running ? s.Value2 : s.Value1)));
            this.nudValue2.Value = Math.Max(this.nudValue2.Minimum, Math.Min(this.nudValue2.Maximum, (decimal)s.Value1));
            this.txtSecText.Text = s.Text;
            // A media time below -1 shows as -1.
            this.nudMediaTime.Value = Math.Max(-1, s.MediaTime);
        }

        #endregion

        #region Instructions

        private void RefreshInstructions()
        {
            // The copy's instructions are kept sorted by start time, so the list shows them in
            // time order after every edit.
            this.prof.Instructions.Sort(delegate(SectionInstruction a, SectionInstruction b) { return a.TimeFromStart.CompareTo(b.TimeFromStart); });
            this.listInstructions.Items.Clear();
            foreach (SectionInstruction i in this.prof.Instructions)
                this.listInstructions.Items.Add(new InstructionsListItem(this.prof, i));
        }

        private SectionInstruction InstructionFromInputs(SectionInstruction i)
        {
            i.TimeFromStart = (double)(this.nudInsMin.Value * 60 + this.nudInsSec.Value);
            i.ShowTime = (double)this.nudInsShow.Value;
            i.Text = this.txtInsText.Text;
            return i;
        }

        private void btnInstructionAdd_Click(object sender, EventArgs e)
        {
            // An instruction needs text, but its time can be zero.
            if (this.txtInsText.Text.Trim().Length == 0) return;
            this.prof.Instructions.Add(this.InstructionFromInputs(new SectionInstruction()));
            this.changed = true;
            this.RefreshInstructions();
        }

        private void btnInstructionChange_Click(object sender, EventArgs e)
        {
            GraphicListItem[] sel = this.listInstructions.SelectedItems;
            if (sel.Length != 1)
            {
                if (sel.Length > 1)
                    this.Message(Resource.SectionEditOneNeedTitle, Resource.SectionEditOneNeedText, Resource.SectionEditOneNeedHelp, RENVEVIADialogButton.OK);
                return;
            }
            // Writes into the instruction object of the copy itself.
            this.InstructionFromInputs(((InstructionsListItem)sel[0]).Instruction);
            this.changed = true;
            this.RefreshInstructions();
        }

        private void btnInstructionRemove_Click(object sender, EventArgs e)
        {
            foreach (GraphicListItem i in this.listInstructions.SelectedItems)
                this.prof.Instructions.Remove(((InstructionsListItem)i).Instruction);
            this.changed = true;
            this.RefreshInstructions();
        }

        private void listInstructions_ItemSelectChange(GraphicListItem item)
        {
            GraphicListItem[] sel = this.listInstructions.SelectedItems;
            if (sel.Length != 1) return;
            SectionInstruction i = ((InstructionsListItem)sel[0]).Instruction;
            // Minutes are cut to the input's maximum, and the seconds box gets the remainder, as
            // for sections.
            this.nudInsMin.Value = Math.Min(this.nudInsMin.Maximum, (decimal)Math.Floor(i.TimeFromStart / 60));
            this.nudInsSec.Value = (decimal)(i.TimeFromStart % 60);
            this.nudInsShow.Value = Math.Max(this.nudInsShow.Minimum, Math.Min(this.nudInsShow.Maximum, (decimal)i.ShowTime));
            this.txtInsText.Text = i.Text;
        }

        #endregion

        #region Media

        private void RefreshMedia()
        {
            this.listSounds.Items.Clear();
            this.listVideos.Items.Clear();
            foreach (SectionProfileMediaInfo m in this.prof.Media)
            {
                MediaList list = m.MediaType == SectionMediaType.Video ? this.listVideos : this.listSounds;
                // Each item shows its 1-based position in the whole media list, with sounds and
                // videos counted together: a video after two sounds is numbered 3.
                list.Items.Add(new MediaListItem(m, this.prof.Media.IndexOf(m) + 1));
            }
        }

        private MediaList ActiveMediaList
        {
            // The videos list when its tab is active; otherwise the sounds list, including when a
            // tab that is not a media tab is active.
            get { return this.tab.ActivePanel == this.listVideos.Parent ? this.listVideos : this.listSounds; }
        }

        /// <summary>
        /// Adds the file with its length as the media player reads it (in whole seconds).
        /// </summary>
        public void AddMedia(string file, SectionMediaType type)
        {
            // The file is opened under a fresh alias, asked for its length in milliseconds and
            // closed again; a length that cannot be read leaves 0.
            StringBuilder ret = new StringBuilder(100);
            string id = "tst" + MCI.GetPlayID();
            MCI.mciSendString(string.Format("open \"{0}\" alias {1}", file, id), ret, 0, IntPtr.Zero);
            MCI.mciSendString(string.Format("set {0} time format ms", id), ret, 0, IntPtr.Zero);
            MCI.mciSendString(string.Format("status {0} length", id), ret, 100, IntPtr.Zero);
            int length = 0;
            int.TryParse(ret.ToString(), out length);
            MCI.mciSendString(string.Format("close {0}", id), ret, 0, IntPtr.Zero);
            // Milliseconds become whole seconds, rounded down: 90500 ms gives 90.
            this.prof.Media.Add(new SectionProfileMediaInfo(length / 1000, file, type));
            this.changed = true;
            this.RefreshMedia();
        }

        private void btnMediaAdd_Click(object sender, EventArgs e)
        {
            // All the chosen files go to the type of the active tab.
            SectionMediaType type = this.ActiveMediaList == this.listVideos ? SectionMediaType.Video : SectionMediaType.Sound;
            using (OpenFileDialog d = new OpenFileDialog())
            {
                d.Filter = Resource.OpenFileMediaFilter;
                d.Title = Resource.OpenFileMediaTilte;
                d.Multiselect = true;
                if (d.ShowDialog(this) != DialogResult.OK) return;
                foreach (string f in d.FileNames)
                    this.AddMedia(f, type);
            }
        }

        private void btnMediaRemove_Click(object sender, EventArgs e)
        {
            foreach (GraphicListItem i in this.ActiveMediaList.SelectedItems)
                this.prof.Media.Remove(((MediaListItem)i).MediaInfo);
            this.changed = true;
            this.RefreshMedia();
        }

        private void btnMediaPlay_Click(object sender, EventArgs e)
        {
            GraphicListItem[] sel = this.ActiveMediaList.SelectedItems;
            if (sel.Length != 1)
            {
                this.Message(Resource.PlayMediaOneFileTitle, Resource.PlayMediaOneFileText, Resource.PlayMediaOneFileHelp, RENVEVIADialogButton.OK);
                return;
            }
            // Any earlier playback is closed first, so only one alias plays at a time.
            this.btnMediaStop_Click(null, null);
            StringBuilder ret = new StringBuilder(100);
            this.mediaPlayID = "edt" + MCI.GetPlayID();
            MCI.mciSendString(string.Format("open \"{0}\" alias {1}", ((MediaListItem)sel[0]).MediaInfo.FilePath, this.mediaPlayID), ret, 0, IntPtr.Zero);
            MCI.mciSendString(string.Format("play {0}", this.mediaPlayID), ret, 0, IntPtr.Zero);
        }

        private void btnMediaStop_Click(object sender, EventArgs e)
        {
            if (this.mediaPlayID == null) return;
            // Closing the alias stops the playback.
            MCI.mciSendString(string.Format("close {0}", this.mediaPlayID), new StringBuilder(), 0, IntPtr.Zero);
            this.mediaPlayID = null;
        }

        #endregion

        /// <summary>
        /// Shows the dialog modal over the main form and returns the button chosen.
        /// </summary>
        private DialogResult Message(string title, string text, string help, RENVEVIADialogButton buttons)
        {
            using (RENVEVIADialog dialog = new RENVEVIADialog())
            {
                dialog.DialogTitle = title;
                dialog.Text = title;
                dialog.DialogText = text;
                dialog.DialogHelpText = help;
                dialog.DialogButtonsFormat = buttons;
                return dialog.ShowDialog(Program.MainForm);
            }
        }

        /// <summary>
        /// Checks the workout (a name, a section, the least length), puts it into the rider's list,
        /// saves the list and syncs it. False when a check stops it.
        /// </summary>
        public bool Save()
        {
            // The name is trimmed, so a name made only of spaces counts as empty.
            this.prof.Name = this.txtName.Text.Trim();
            this.prof.Description = this.txtDescription.Text;
            if (this.prof.Name.Length == 0)
            {
                this.Message(Resource.SaveNoNameTitle, Resource.SaveNoNameText, Resource.SaveNoNameHelp, RENVEVIADialogButton.OK);
                return false;
            }
            if (this.prof.Sections.Count == 0)
            {
                this.Message(Resource.SaveNoSectionTitle, Resource.SaveNoSectionText, Resource.SaveNoSectionHelp, RENVEVIADialogButton.OK);
                return false;
            }
            // ProfileLenght is in seconds, so with MIN_LENGTH_MINUTES at 1 a workout must last at
            // least 60 seconds.
            if (this.prof.Sections.ProfileLenght < MIN_LENGTH_MINUTES * 60)
            {
                this.Message(Resource.SaveShortLenghtTitle, string.Format(Resource.SaveShortLenghtText, MIN_LENGTH_MINUTES), Resource.SaveShortLenghtHelp, RENVEVIADialogButton.OK);
                return false;
            }
            SectionsProfileList list = Program.SectionsProfiles;
            // A newer stamp than the server's makes the sync send the change.
            long stamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            // For a new workout the copy itself goes into the list and becomes source. A fresh
            // copy is then made for further editing, so later edits do not reach the list before
            // the next Save.
            if (this.source == null)
            {
                this.prof.UserID = list.UserID;
                if (list.ListOwner != null)
                    this.prof.Author = list.ListOwner.UserName;
                this.prof.LastUpdate = stamp;
                list.Add(this.prof);
                this.source = this.prof;
                this.prof = this.source.Clone();
                this.prof.Sharing = this.source.Sharing;
                this.box.Profile = this.prof;
            }
            else
            {
                // For an existing workout the copy is applied onto the object in the list, and the
                // instructions are replaced by clones, so the list and the copy share none.
                this.source.ApplyProfile(this.prof);
                this.source.Sharing = this.prof.Sharing;
                this.source.Instructions.Clear();
                foreach (SectionInstruction i in this.prof.Instructions)
                    this.source.Instructions.Add(i.Clone());
                // The stamp always grows by at least one, even when the clock reads earlier: with
                // a LastUpdate of 1000 and a stamp of 900, the result is 1001.
                this.source.LastUpdate = Math.Max(this.source.LastUpdate + 1, stamp);
            }
            // The list is saved before the sync starts.
            list.Save();
            Program.NetControl.WorkoutsSynchronization.Synchronize();
            this.changed = false;
            if (this.onProfileSaved != null)
                this.onProfileSaved(this.source);
            this.Message(Resource.SaveSusscessTitle, string.Format(Resource.SaveSusscessText, this.source.Name), Resource.SaveSusscessHelp, RENVEVIADialogButton.OK);
            return true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The result is not used, because a failed check has already shown its message.
            this.Save();
        }

        /// <summary>
        /// Closes the editor; unsaved changes bring the question whether to save them first.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (this.changed)
            {
                DialogResult r = this.Message(Resource.CloseDialSaveQTitle, Resource.CloseDialSaveQText, Resource.CloseDialSaveQHelp,
                    RENVEVIADialogButton.Yes | RENVEVIADialogButton.No);
                // Yes followed by a failed save keeps the editor open; No closes it without
                // saving.
                if (r == DialogResult.Yes && !this.Save())
                    return;
            }
            // Playback is closed before the listeners handle the close.
            this.btnMediaStop_Click(null, null);
            if (this.onClose != null)
                this.onClose(this, null);
        }
    }
}
