/*
 * Shows a message window whose title, text and help text are label texts and whose visible buttons
 * follow DialogButtonsFormat. Each button handler sets DialogResult, which ends ShowDialog; a form
 * shown without ShowDialog closes itself instead. The constructor builds the controls and shows
 * only OK until a caller sets another format.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.Dialog
{
    /// <summary>
    /// The program's message dialog: a title, a text and a help text, and the buttons that
    /// DialogButtonsFormat names (Yes, No, Cancel, OK as flags). A button closes the dialog with
    /// its DialogResult.
    /// </summary>
    public class RENVEVIADialog : Form, ISCGDialog
    {
        #region Controls
        protected SelraNia.UI.Panels.ImagePanel pnlTabBody;
        protected SelraNia.UI.Panels.GraphicPanel imgHelp;
        protected SelraNia.UI.Panels.GraphicFlowPanel pnlButtons;
        protected System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.Button btnNo;
        protected System.Windows.Forms.Button btnYes;
        protected System.Windows.Forms.Button btnOK;
        protected System.Windows.Forms.Label lbTitle;
        protected System.Windows.Forms.Label lbText;
        protected System.Windows.Forms.Label lbHelp;
        #endregion

        /// <summary>
        /// The format is kept beside the buttons' Visible flags so the getter returns exactly what
        /// was set, including flag combinations.
        /// </summary>
        private RENVEVIADialogButton format = RENVEVIADialogButton.OK;

        public RENVEVIADialog()
        {
            InitializeComponent();
            DialogButtonsFormat = RENVEVIADialogButton.OK;
        }

        #region Public Properties
        public string DialogTitle
        {
            get { return this.lbTitle.Text; }
            set { this.lbTitle.Text = value; }
        }

        public string DialogText
        {
            get { return this.lbText.Text; }
            set { this.lbText.Text = value; }
        }

        public string DialogHelpText
        {
            get { return this.lbHelp.Text; }
            set
            {
                this.lbHelp.Text = value;
                // The help icon is hidden when the help text is null or empty, so an empty help
                // row shows nothing.
                this.imgHelp.Visible = !String.IsNullOrEmpty(value);
            }
        }

        public RENVEVIADialogButton DialogButtonsFormat
        {
            get { return format; }
            set
            {
                format = value;
                // Each button shows only if its flag is set. For example, Yes | No shows those two
                // and hides OK and Cancel.
                this.btnOK.Visible = ((format & RENVEVIADialogButton.OK) == RENVEVIADialogButton.OK);
                this.btnNo.Visible = ((format & RENVEVIADialogButton.No) == RENVEVIADialogButton.No);
                this.btnYes.Visible = ((format & RENVEVIADialogButton.Yes) == RENVEVIADialogButton.Yes);
                this.btnCancel.Visible = ((format & RENVEVIADialogButton.Cancel) == RENVEVIADialogButton.Cancel);
                // Enter takes the first of OK and Yes shown, Escape the first of Cancel and No.
                this.AcceptButton = btnOK.Visible ? btnOK : (btnYes.Visible ? btnYes : null);
                // With only OK shown, Escape does nothing, because only Cancel or No can be the
                // cancel button.
                this.CancelButton = btnCancel.Visible ? btnCancel : (btnNo.Visible ? btnNo : null);
            }
        }
        #endregion

        #region Event
        protected void btnOK_Click(object sender, EventArgs e)
        {
            CloseWith(DialogResult.OK);
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            CloseWith(DialogResult.Cancel);
        }

        protected void btnYes_Click(object sender, EventArgs e)
        {
            CloseWith(DialogResult.Yes);
        }

        protected void btnNo_Click(object sender, EventArgs e)
        {
            CloseWith(DialogResult.No);
        }

        private void CloseWith(DialogResult res)
        {
            // In a modal dialog, setting DialogResult alone ends ShowDialog. Close is called only
            // for a form shown non-modally.
            this.DialogResult = res;
            if (!this.Modal)
                this.Close();
        }
        #endregion

        private Button NewButton(string name, string text, EventHandler click)
        {
            Button b = new Button();
            b.Name = name;
            b.Text = text;
            // All buttons share one size so the right-to-left flow lines them up evenly.
            b.Size = new Size(90, 28);
            b.BackColor = Color.WhiteSmoke;
            b.ForeColor = Color.Black;
            b.UseVisualStyleBackColor = false;
            b.Click += click;
            return b;
        }

        /// <summary>
        /// Lays out a fixed 420 by 206 window. The title, text, help icon and help text are stacked
        /// in the dark body panel, with a right-to-left button row at the bottom. The buttons are
        /// added to that flow as Cancel, No, Yes, OK, so they appear from the right in that order
        /// with OK leftmost, and hidden ones leave no gap.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlTabBody = new SelraNia.UI.Panels.ImagePanel();
            this.imgHelp = new SelraNia.UI.Panels.GraphicPanel();
            this.pnlButtons = new SelraNia.UI.Panels.GraphicFlowPanel();
            this.btnCancel = NewButton("btnCancel", "Cancel", new EventHandler(this.btnCancel_Click));
            this.btnNo = NewButton("btnNo", "No", new EventHandler(this.btnNo_Click));
            this.btnYes = NewButton("btnYes", "Yes", new EventHandler(this.btnYes_Click));
            this.btnOK = NewButton("btnOK", "OK", new EventHandler(this.btnOK_Click));
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbText = new System.Windows.Forms.Label();
            this.lbHelp = new System.Windows.Forms.Label();
            this.pnlTabBody.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTabBody
            // 
            this.pnlTabBody.Dock = DockStyle.Fill;
            this.pnlTabBody.ImageFillColor = Color.FromArgb(48, 48, 48);
            this.pnlTabBody.Controls.Add(this.imgHelp);
            this.pnlTabBody.Controls.Add(this.pnlButtons);
            this.pnlTabBody.Controls.Add(this.lbTitle);
            this.pnlTabBody.Controls.Add(this.lbText);
            this.pnlTabBody.Controls.Add(this.lbHelp);
            this.pnlTabBody.Name = "pnlTabBody";
            // 
            // lbTitle
            // 
            this.lbTitle.Location = new Point(12, 10);
            this.lbTitle.Size = new Size(396, 24);
            this.lbTitle.Font = new Font("Arial", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.lbTitle.ForeColor = Color.White;
            this.lbTitle.BackColor = Color.Transparent;
            this.lbTitle.Name = "lbTitle";
            // 
            // lbText
            // 
            this.lbText.Location = new Point(12, 40);
            this.lbText.Size = new Size(396, 60);
            this.lbText.ForeColor = Color.White;
            this.lbText.BackColor = Color.Transparent;
            this.lbText.Name = "lbText";
            // 
            // imgHelp
            // 
            this.imgHelp.Location = new Point(12, 106);
            this.imgHelp.Size = new Size(24, 24);
            this.imgHelp.BackColor = Color.Transparent;
            this.imgHelp.Name = "imgHelp";
            // 
            // lbHelp
            // 
            this.lbHelp.Location = new Point(42, 106);
            this.lbHelp.Size = new Size(366, 50);
            this.lbHelp.ForeColor = Color.LightGray;
            this.lbHelp.BackColor = Color.Transparent;
            this.lbHelp.Name = "lbHelp";
            // 
            // pnlButtons
            // 
            this.pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            this.pnlButtons.Location = new Point(12, 162);
            this.pnlButtons.Size = new Size(396, 34);
            this.pnlButtons.BackColor = Color.Transparent;
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnNo);
            this.pnlButtons.Controls.Add(this.btnYes);
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Name = "pnlButtons";
            // 
            // RENVEVIADialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new Size(420, 206);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Controls.Add(this.pnlTabBody);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "RENVEVIADialog";
            this.pnlButtons.ResumeLayout(false);
            this.pnlTabBody.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
