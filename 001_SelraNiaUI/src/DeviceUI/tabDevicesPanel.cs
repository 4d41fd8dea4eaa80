/*
 * Provides the base for the device settings pages. The constructor lays out the title, the help
 * text, and Save and Close on a 577 by 329 panel. The Add helpers stack input rows downward from
 * rowTop, and each one moves rowTop down. Subclasses call the helpers in their constructors in
 * display order and implement Save. The Save and Close buttons only raise onSave and onCancel for
 * the host to act on. Edits through the helper controls and the profile actions set bChanged,
 * which Changed exposes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.DeviceUI
{
    /// <summary>
    /// The frame the device settings pages share with tabDevicesErgoLine: title, help text, Save and
    /// Close buttons, the onSave/onCancel events frmDevicesAll listens to and the Changed flag.
    /// </summary>
    public abstract class tabDevicesPanel : SelraNia.UI.Tab.GraphicTabPanel
    {
        public event System.EventHandler onCancel;
        public event System.EventHandler onSave;
        /// <summary>
        /// Set by any edit in a helper control and by a profile rename or delete. Nothing here
        /// clears it, so callers reset it through Changed.
        /// </summary>
        protected bool bChanged;
        protected Label lbTitle;
        protected Label lbHelp;
        protected Button btnSave;
        protected Button btnClose;
        /// <summary>Top of the next row AddCheck/AddRow places.</summary>
        protected int rowTop = 47;

        public bool Changed { get { return bChanged; } set { bChanged = value; } }

        public abstract void Save();

        protected tabDevicesPanel(int index, string title, string text, string help)
        {
            this.PanelIndex = index;
            this.PanelTitle = title;
            this.Size = new Size(577, 329);
            this.lbTitle = NewLabel(text, new Point(9, 10), new Size(558, 37));
            // The help label is anchored bottom-left so it stays at the bottom when the page
            // grows. The profile lists end above it, at 240 − 4.
            this.lbHelp = NewLabel(help, new Point(9, 242), new Size(340, 62));
            this.lbHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnClose = NewButton("Close", new Point(484, 290), new Size(83, 28));
            this.btnSave = NewButton("Save", new Point(360, 290), new Size(121, 28));
            // The buttons only raise the events, with null EventArgs, and do nothing when no
            // handler is attached; Save is not called here.
            this.btnSave.Click += delegate { if (onSave != null) onSave(this, null); };
            this.btnClose.Click += delegate { if (onCancel != null) onCancel(this, null); };
        }

        protected Label NewLabel(string text, Point loc, Size size)
        {
            Label lb = new Label();
            lb.Font = new Font("Arial", 9.75F);
            lb.ForeColor = Color.White;
            lb.Location = loc;
            lb.Size = size;
            lb.Text = text;
            this.pnlTabBody.Controls.Add(lb);
            return lb;
        }

        protected Button NewButton(string text, Point loc, Size size)
        {
            Button btn = new Button();
            // Buttons are anchored bottom-right for the Save and Close row. Pages that place
            // buttons beside a profile list change this to top-right.
            btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn.BackColor = Color.WhiteSmoke;
            btn.ForeColor = Color.Black;
            btn.Font = new Font("Arial", 9.75F);
            btn.Location = loc;
            btn.Size = size;
            btn.Text = text;
            btn.UseVisualStyleBackColor = false;
            this.pnlTabBody.Controls.Add(btn);
            return btn;
        }

        /// <summary>A check box on the next row; any click marks the page changed.</summary>
        protected CheckBox AddCheck(string text, bool value)
        {
            CheckBox chk = new CheckBox();
            chk.AutoSize = true;
            chk.Font = new Font("Arial", 9.75F);
            chk.ForeColor = Color.White;
            chk.Location = new Point(12, rowTop);
            chk.Text = text;
            chk.Checked = value;
            // Click is used rather than CheckedChanged, so setting Checked from code here does not
            // mark the page changed.
            chk.Click += delegate { bChanged = true; };
            this.pnlTabBody.Controls.Add(chk);
            rowTop += 26;
            return chk;
        }

        /// <summary>A label and a number box on the next row; a new value marks the page changed.</summary>
        protected NumericUpDown AddNumber(string text, decimal min, decimal max, decimal value, int decimals)
        {
            NewLabel(text, new Point(9, rowTop + 2), new Size(196, 20));
            NumericUpDown up = new NumericUpDown();
            up.Font = new Font("Arial", 9.75F);
            up.Location = new Point(208, rowTop);
            up.Size = new Size(98, 22);
            up.DecimalPlaces = decimals;
            up.Minimum = min;
            up.Maximum = max;
            // The starting value is clamped into range first, because NumericUpDown throws when
            // Value is set outside Minimum and Maximum. For example, 12000 with a maximum of 10000
            // becomes 10000.
            up.Value = Math.Max(min, Math.Min(max, value));
            // The handler is attached after the first value is set, so building the page leaves
            // bChanged false.
            up.ValueChanged += delegate { bChanged = true; };
            this.pnlTabBody.Controls.Add(up);
            rowTop += 26;
            return up;
        }

        /// <summary>A label and a box of addresses, one a line, on the next rows.</summary>
        protected TextBox AddList(string text, System.Collections.Specialized.StringCollection value)
        {
            NewLabel(text, new Point(9, rowTop + 2), new Size(196, 20));
            TextBox txt = new TextBox();
            txt.Multiline = true;
            txt.ScrollBars = ScrollBars.Vertical;
            txt.Font = new Font("Arial", 9.75F);
            txt.Location = new Point(208, rowTop);
            txt.Size = new Size(200, 60);
            // A null collection leaves the box empty; otherwise each stored entry becomes one
            // line.
            if (value != null)
            {
                string[] lines = new string[value.Count];
                value.CopyTo(lines, 0);
                txt.Lines = lines;
            }
            // Any typing marks the page changed, even an edit that ends with the same addresses.
            txt.TextChanged += delegate { bChanged = true; };
            this.pnlTabBody.Controls.Add(txt);
            // The box is 60 high, so the next row starts 66 lower instead of 26.
            rowTop += 66;
            return txt;
        }

        /// <summary>The non-empty lines of a box made by AddList.</summary>
        protected static System.Collections.Specialized.StringCollection ListValue(TextBox txt)
        {
            System.Collections.Specialized.StringCollection list = new System.Collections.Specialized.StringCollection();
            // Lines are trimmed and blank ones skipped, so the lines ' x ', '' and 'y' give the
            // two entries 'x' and 'y'.
            foreach (string line in txt.Lines)
                if (line.Trim().Length > 0)
                    list.Add(line.Trim());
            return list;
        }
        /// <summary>The profile of the row chosen in a profiles list, or null.</summary>
        protected static Device.TalroDor.TalroDorDeviceProfile SelectedProfile(SelraNia.UI.GraphicList.GraphicList list)
        {
            SelraNia.UI.GraphicList.GraphicListItem[] sel = list.SelectedItems;
            // Only the first selected row counts. No selection gives null, and so does a row whose
            // Tag is not a TalroDorDeviceProfile.
            return sel.Length > 0 ? sel[0].Tag as Device.TalroDor.TalroDorDeviceProfile : null;
        }

        /// <summary>Asks for a new name of the profile (the DeviceUI Rename dialog texts).</summary>
        protected void RenameProfile(Device.TalroDor.TalroDorDeviceProfile p)
        {
            if (p == null)
                return;
            SelraNia.UI.Dialog.RENVEVIADialogTextInput dlg = new SelraNia.UI.Dialog.RENVEVIADialogTextInput();
            dlg.DialogTitle = Resource.RenameDialogTitle;
            dlg.Text = Resource.RenameDialogTitle;
            dlg.DialogText = Resource.RenameDialogText;
            dlg.DialogHelpText = Resource.RenameDialogHelp;
            dlg.DialogButtonsFormat = SelraNia.UI.Dialog.RENVEVIADialogButton.OK | SelraNia.UI.Dialog.RENVEVIADialogButton.Cancel;
            dlg.DialogInputText = p.ProfileName;
            // Cancel, closing the dialog, or a blank or whitespace-only name leaves both the
            // profile and the Changed flag as they were.
            if (dlg.ShowDialog(ParentForm) != DialogResult.OK || String.IsNullOrWhiteSpace(dlg.DialogInputText))
                return;
            // The new name is stored as typed, without trimming.
            p.ProfileName = dlg.DialogInputText;
            bChanged = true;
        }

        /// <summary>Removes the profile from its list once the rider confirms (the DeviceUI Delete dialog texts).</summary>
        protected void DeleteProfile(Device.TalroDor.TalroDorDeviceList profiles, Device.TalroDor.TalroDorDeviceProfile p)
        {
            if (p == null)
                return;
            SelraNia.UI.Dialog.RENVEVIADialog dlg = new SelraNia.UI.Dialog.RENVEVIADialog();
            dlg.DialogTitle = Resource.DeleteProfilleQuestionTitle;
            dlg.Text = Resource.DeleteProfilleQuestionTitle;
            // The profile's ToString fills the first placeholder of the question text.
            dlg.DialogText = String.Format(Resource.DeleteProfilleQuestionText, p.ToString());
            dlg.DialogHelpText = Resource.DeleteProfilleQuestionHelp;
            dlg.DialogButtonsFormat = SelraNia.UI.Dialog.RENVEVIADialogButton.Yes | SelraNia.UI.Dialog.RENVEVIADialogButton.No;
            if (dlg.ShowDialog(ParentForm) != DialogResult.Yes)
                return;
            // The profile is removed from the given list at once after Yes, before the page's Save
            // runs.
            profiles.Remove(p);
            bChanged = true;
        }
    }
}
