/*
 * Lets the user type a new altitude for one AltitudePoint and applies it only on OK. The
 * constructor builds a spin box held to the point's allowed range and adds two buttons. OK writes
 * the value into the point and then records an undo step on the main editor. Cancel or Escape
 * closes the dialog without touching the point.
 */
namespace SelraNia.UI.TrackEditorUI.Tools
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Data.Track;
    using TrackEditor;

    /// <summary>
    /// Sets the altitude of one route point (opened from the slope cell of the point list); the
    /// change is an undo step of the editor.
    /// </summary>
    public class frmAltitudeSetDialog : Form
    {
        /// <summary>
        /// The point is edited in place, and only btnOK_Click writes to it.
        /// </summary>
        private AltitudePoint point;
        private NumericUpDown numAltitude;
        private Button btnOK;
        private Button btnCancel;

        public frmAltitudeSetDialog(AltitudePoint p)
        {
            point = p;

            numAltitude = new NumericUpDown();
            numAltitude.DecimalPlaces = 1;
            numAltitude.Minimum = (decimal)AltitudePoint.MinAltitude;
            numAltitude.Maximum = (decimal)AltitudePoint.MaxAltitude;
            // The altitude is clamped first because NumericUpDown throws when Value falls outside
            // Minimum..Maximum. An altitude above MaxAltitude therefore opens showing MaxAltitude.
            numAltitude.Value = (decimal)Math.Max(AltitudePoint.MinAltitude, Math.Min(AltitudePoint.MaxAltitude, p.Altitude));
            numAltitude.SetBounds(12, 12, 180, 20);

            btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.SetBounds(12, 44, 85, 24);
            btnOK.Click += new EventHandler(btnOK_Click);

            btnCancel = new Button();
            btnCancel.Text = "Cancel";
            // Clicking this button closes the modal dialog through DialogResult alone, so it needs
            // no click handler.
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(107, 44, 85, 24);

            Text = EditorResource.AltitudeSetTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(204, 80);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.Add(numAltitude);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
        }

        /// <summary>
        /// The altitude the dialog shows (metres).
        /// </summary>
        public double Altitude
        {
            get { return (double)numAltitude.Value; }
            // The value must lie within MinAltitude..MaxAltitude or NumericUpDown throws, and
            // nothing clamps it here, unlike in the constructor.
            set { numAltitude.Value = (decimal)value; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            point.Altitude = Altitude;

            // The point already holds the new value when the step is created. Without a main
            // editor the change stays, but no undo step is added.
            TrackEditorController editor = TrackEditorEditControl.MainEditorInstance;
            if (editor != null)
                editor.EditAddStep(new EditStep(editor, EditorResource.AltitudeSetTitle));

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
