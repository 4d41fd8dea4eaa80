/*
 * Runs a three-page first-start wizard: language and units, the trainer maker, and activation.
 * Every page's Next, Back and Finish events lead into GoTo or LeavePage, which share the page
 * field. Only forward moves and Finish call LeavePage, which writes the choice of the page shown
 * into ProgramSettings and saves it; a Back move leaves the settings untouched. The maker list
 * index selects both a help text and a row of device-search flags, so Makers, MakerHelp and the
 * flag table must keep the same length and order. The activation itself is left to whoever handles
 * ActivationClick.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SelraNia.UI.Dialog;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.Settings.FirstRun
{
    /// <summary>
    /// The wizard of the program's first start: language and units, the maker of the rider's
    /// trainer (or a diary only) and the activation. A page's choice goes into the program's
    /// settings when the page is left forward or the wizard is finished on it.
    /// </summary>
    public class frmFirstRun : Form
    {
        /// <summary>
        /// The activation button: the main window activates the program.
        /// </summary>
        public event EventHandler ActivationClick;

        /// <summary>
        /// One step button per page; header.WizzardSteps is indexed by the same number as pages.
        /// </summary>
        private WizzardHeader header;
        private Page[] pages;
        /// <summary>
        /// Index of the page shown; GoTo changes it only after LeavePage accepts a forward move.
        /// </summary>
        private int page = 0;
        private ComboBox cmbLanguage;
        private ComboBox cmbUnits;
        private ListBox lstMakers;
        private Button btnErgo;
        private Button btnActivation;

        /// <summary>
        /// The makers offered, their help texts and the device searches each turns on (in the
        /// order of LeavePage); the diary only turns every search off.
        /// </summary>
        internal static readonly string[] Makers = { "TalroDor", "Cyclus2", "DALTANIA", "Elite", "ErgoLine", "Elnerio", "Wahoo KICKR", "PowerTap", "SRM", "Diary only" };
        /// <summary>
        /// Read with lstMakers.SelectedIndex like Makers, so every maker needs an entry at the same
        /// position.
        /// </summary>
        private static readonly string[] MakerHelp = { ResourceStart.HelpTalroDor, ResourceStart.HelpCyclus, ResourceStart.HelpDaltania, ResourceStart.HelpElite,
            ResourceStart.HelpErgoLine, ResourceStart.HelpElnerio, ResourceStart.HelpKICKR, ResourceStart.HelpPowerTap, ResourceStart.HelpSRM, ResourceStart.HelpDiary };
        // TalroDor, ANT, Elnerio, Daltania, Cyclus2, Elite, ErgoLine
        private static readonly bool[][] MakerFinding = {
            new bool[] { true, false, false, false, false, false, false },
            new bool[] { false, false, false, false, true, false, false },
            new bool[] { false, false, false, true, false, false, false },
            new bool[] { false, false, false, false, false, true, false },
            new bool[] { false, false, false, false, false, false, true },
            new bool[] { false, false, true, false, false, false, false },
            new bool[] { true, true, false, false, false, false, false },
            new bool[] { true, true, false, false, false, false, false },
            new bool[] { true, true, false, false, false, false, false },
            new bool[] { false, false, false, false, false, false, false } };
        /// <summary>
        /// cmbLanguage lists these in the same order, so its index reads straight back into this
        /// array. The first entry is the fallback when the stored language is not offered.
        /// </summary>
        internal static readonly CultureInfo[] Languages = { CultureInfo.GetCultureInfo("en"), CultureInfo.GetCultureInfo("cs"), CultureInfo.GetCultureInfo("de") };

        /// <summary>
        /// Builds the header and the three pages, fills each page's controls and help text, and
        /// activates page 0 only once all pages have their content.
        /// </summary>
        public frmFirstRun()
        {
            this.Text = ResourceStart.lbTitle;
            this.Icon = SelraNia.Resource.univetsystem3;
            this.BackColor = Color.FromArgb(48, 48, 48);
            this.ForeColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(663, 353);

            header = new WizzardHeader();
            string[] steps = { ResourceStart.btnEnvironment, ResourceStart.btnDeviceSetUp, ResourceStart.btnActivation };
            pages = new Page[steps.Length];
            for (int i = 0; i < steps.Length; i++)
            {
                WizzardButton b = new WizzardButton();
                b.Text = steps[i];
                b.StepPosition = i;
                // Only the first step starts enabled; GoTo enables each later one when it is
                // reached.
                b.StepEnabled = i == 0;
                header.Controls.Add(b);

                // Back shows from the second page on and Next up to the last page but one, so the
                // last page can only be left back or finished.
                pages[i] = new Page(header, i > 0, i < steps.Length - 1);
                pages[i].Dock = DockStyle.Fill;
                pages[i].Visible = false;
                // The handlers read the field page when they run, not the loop index, so each
                // moves relative to whichever page is shown.
                pages[i].WizzardStepNext += delegate { GoTo(page + 1); };
                pages[i].WizzardStepBack += delegate { GoTo(page - 1); };
                // Finish saves only the page shown, and pages never left forward keep their
                // settings as they were. A refused LeavePage keeps the wizard open.
                pages[i].WizzardEnd += delegate { if (LeavePage()) Close(); };
                Controls.Add(pages[i]);
            }

            // Language and units
            Control env = Content(0);
            Label title = NewLabel(env, ResourceStart.lbTitle, 0, 0, 640);
            title.Font = new Font("Arial", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            NewLabel(env, ResourceStart.lbLanguage, 0, 50, 140);
            cmbLanguage = NewCombo(env, 50);
            foreach (CultureInfo c in Languages)
                cmbLanguage.Items.Add(c.NativeName);
            // FindIndex gives -1 when the stored language is not offered, and Math.Max turns that
            // into 0, English. Only two-letter codes are compared, so a stored de-AT selects de.
            cmbLanguage.SelectedIndex = Math.Max(0, Array.FindIndex(Languages, c => c.TwoLetterISOLanguageName == ProgramSettings.Default.LangCode.TwoLetterISOLanguageName));
            NewLabel(env, ResourceStart.lbUnits, 0, 90, 140);
            cmbUnits = NewCombo(env, 90);
            // LeavePage maps index 0 to Metric and 1 to English, so these items must stay in this
            // order.
            cmbUnits.Items.AddRange(new object[] { "Metric (km, kg)", "Imperial (mi, lb)" });
            // Any stored unit other than Metric selects the imperial item.
            cmbUnits.SelectedIndex = ProgramSettings.Default.Units == Data.ProgramDataUnits.Metric ? 0 : 1;
            SetHelp(0, ResourceStart.lbHelp);

            // The maker of the trainer
            Control dev = Content(1);
            lstMakers = new ListBox();
            lstMakers.Bounds = new Rectangle(0, 0, 300, 190);
            lstMakers.ForeColor = Color.Black;
            lstMakers.Items.AddRange(Makers);
            // No selection shows the general help; otherwise MakerHelp gives the chosen maker's
            // text.
            lstMakers.SelectedIndexChanged += delegate { SetHelp(1, lstMakers.SelectedIndex < 0 ? ResourceStart.lbHelp : MakerHelp[lstMakers.SelectedIndex]); };
            dev.Controls.Add(lstMakers);
            btnErgo = WizzardPagePanel.AddButton(dev, ResourceStart.btnErgo, new Point(320, 0));
            btnErgo.Size = new Size(160, 30);
            // Opens the device list modally and disposes it on close; nothing is read back from it
            // here.
            btnErgo.Click += delegate
            {
                using (DeviceUI.frmDevicesAll frm = new DeviceUI.frmDevicesAll())
                    frm.ShowDialog(this);
            };
            SetHelp(1, ResourceStart.lbHelp);

            // Activation
            Control act = Content(2);
            NewLabel(act, SelraNia.UI.Resource.FirstNetStartSetupQTitle, 0, 0, 640).Font = title.Font;
            NewLabel(act, SelraNia.UI.Resource.FirstNetStartSetupQText, 0, 40, 640);
            btnActivation = WizzardPagePanel.AddButton(act, ResourceStart.btnActivation, new Point(0, 80));
            btnActivation.Size = new Size(160, 30);
            // Raised only when a handler is attached; the wizard stays on this page either way.
            btnActivation.Click += delegate { if (ActivationClick != null) ActivationClick(this, EventArgs.Empty); };
            SetHelp(2, SelraNia.UI.Resource.FirstNetStartSetupQHelp);

            // Only the first page is activated; the others stay hidden until GoTo reaches them.
            pages[0].Activate();
            header.WizzardSteps[0].StepActive = true;
        }

        /// <summary>
        /// Leaves the page forward (its choice kept) or back, and shows the page asked for.
        /// </summary>
        private void GoTo(int next)
        {
            // Targets outside the pages are ignored.
            if (next < 0 || next >= pages.Length)
                return;
            // Only forward moves go through LeavePage, so going back leaves the shown page's
            // choice unsaved. A refusal leaves page unchanged.
            if (next > page && !LeavePage())
                return;
            pages[page].Visible = false;
            page = next;
            pages[page].Activate();
            // StepEnabled is never set back to false, so each step reached once stays enabled
            // after moving back.
            header.WizzardSteps[page].StepEnabled = true;
            header.WizzardSteps[page].StepActive = true;
        }

        /// <summary>
        /// Keeps the choice of the page shown in the settings; false keeps the rider on the page.
        /// </summary>
        private bool LeavePage()
        {
            if (page == 0)
            {
                // The combo box is a DropDownList given an index in the constructor, so
                // SelectedIndex stays a valid index into Languages.
                ProgramSettings.Default.LangCode = Languages[cmbLanguage.SelectedIndex];
                ProgramSettings.Default.Units = cmbUnits.SelectedIndex == 0 ? Data.ProgramDataUnits.Metric : Data.ProgramDataUnits.English;
            }
            else if (page == 1)
            {
                int maker = lstMakers.SelectedIndex;
                // OK returns true before Save, so nothing is written for this page. Cancel returns
                // false and keeps the rider on the maker list.
                if (maker < 0)
                {
                    // No maker chosen: every device search stays as it is.
                    using (NoDeviceDialog dlg = new NoDeviceDialog())
                        return dlg.ShowDialog(this) == DialogResult.OK;
                }
                // The last entry is the diary only. It needs a Yes before every search is turned
                // off, and any other answer keeps the rider on the page.
                if (maker == Makers.Length - 1 && Ask(ResourceStart.DiaryOnlyConfirmTitle, ResourceStart.DiaryOnlyConfirmText, ResourceStart.DiaryOnlyConfirmHelp) != DialogResult.Yes)
                    return false;
                // The chosen row holds the seven search flags in column order. PowerTap, index 7,
                // gives true, true and then false, so only the TalroDor and ANT searches end up
                // on.
                bool[] find = MakerFinding[maker];
                ProgramSettings.Default.DevFindTalroDor = find[0];
                ProgramSettings.Default.DevFindANT = find[1];
                ProgramSettings.Default.DevFindElnerio = find[2];
                ProgramSettings.Default.DaltaniaFinding = find[3];
                ProgramSettings.Default.Cyclus2Finding = find[4];
                ProgramSettings.Default.EliteEnabled = find[5];
                ProgramSettings.Default.ErgoLineFindEnabled = find[6];
            }
            // Runs for every page, the activation page included, where nothing has been changed.
            ProgramSettings.Default.Save();
            return true;
        }

        /// <summary>
        /// Shows a Yes/No dialog owned by this form and returns the answer; the dialog is disposed
        /// before returning.
        /// </summary>
        private DialogResult Ask(string title, string text, string help)
        {
            using (RENVEVIADialog dlg = new RENVEVIADialog())
            {
                dlg.DialogTitle = title;
                dlg.DialogText = text;
                dlg.DialogHelpText = help;
                dlg.DialogButtonsFormat = RENVEVIADialogButton.Yes | RENVEVIADialogButton.No;
                return dlg.ShowDialog(this);
            }
        }

        private Control Content(int i)
        {
            return pages[i].Content;
        }

        private void SetHelp(int i, string text)
        {
            pages[i].Help.Text = text;
        }

        /// <summary>
        /// Adds a white 12-pixel Arial label, 30 pixels high, at the given place; Page uses it for
        /// its help text too.
        /// </summary>
        private static Label NewLabel(Control parent, string text, int x, int y, int w)
        {
            Label l = new Label();
            l.Text = text;
            l.Bounds = new Rectangle(x, y, w, 30);
            l.ForeColor = Color.White;
            l.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            parent.Controls.Add(l);
            return l;
        }

        private static ComboBox NewCombo(Control parent, int y)
        {
            ComboBox c = new ComboBox();
            c.DropDownStyle = ComboBoxStyle.DropDownList;
            // Three pixels above the y passed, to the right of the 140-wide label that NewLabel
            // made at the same y.
            c.Bounds = new Rectangle(150, y - 3, 250, 24);
            parent.Controls.Add(c);
            return c;
        }

        /// <summary>
        /// A page: its content, its help text and the Back, Next and Finish buttons it needs.
        /// </summary>
        private class Page : WizzardPagePanel
        {
            public readonly Label Help;

            /// <summary>
            /// back and next set whether Back and Next are visible; the Finish button keeps
            /// whatever visibility the base panel gives it.
            /// </summary>
            public Page(WizzardHeader h, bool back, bool next)
                : base(h)
            {
                btnBack.Visible = back;
                btnNext.Visible = next;
                btnNext.Text = ResourceStart.btnNext;
                btnEnd.Text = ResourceStart.btnEnd;
                // Help starts 30 pixels in, is 40 pixels narrower than the bottom panel, and is
                // raised to 45 pixels high.
                Help = NewLabel(pnlDown, "", 30, 5, pnlDown.Width - 40);
                Help.Height = 45;
            }

            public Control Content
            {
                get { return pnlContent; }
            }
        }

        /// <summary>
        /// No maker chosen: go on with every device search as it is (OK), or choose one.
        /// </summary>
        private class NoDeviceDialog : RENVEVIADialog
        {
            /// <summary>
            /// LeavePage accepts only OK; the relabelled Cancel button keeps the wizard on the
            /// maker page.
            /// </summary>
            public NoDeviceDialog()
            {
                DialogTitle = ResourceStart.NoPreferedDeviceTitle;
                DialogText = ResourceStart.NoPreferedDeviceText;
                DialogHelpText = ResourceStart.NoPreferedDeviceHelp;
                DialogButtonsFormat = RENVEVIADialogButton.OK | RENVEVIADialogButton.Cancel;
                btnOK.Text = ResourceStart.NoDevWizzardOK;
                btnCancel.Text = ResourceStart.NoDevWizzardStorno;
            }
        }
    }
}
