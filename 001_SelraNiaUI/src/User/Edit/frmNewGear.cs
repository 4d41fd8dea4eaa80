/*
 * A small fixed dialog with two numeric fields, each from 1 to 99, preset to 44 and 12. OK and
 * Cancel close it through their DialogResult, and Enter and Escape act as those buttons. The
 * caller reads FrontCount and RearCount after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.User.Edit
{
    /// <summary>
    /// Asks for the teeth of a new gear of a virtual bike: chainring (FrontCount) and sprocket
    /// (RearCount). OK closes it with DialogResult.OK.
    /// </summary>
    public class frmNewGear : Form
    {
        private NumericUpDown upFront;
        private NumericUpDown upRear;

        public frmNewGear()
        {
            this.Text = "Gear";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(260, 110);
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            // The defaults are 44 for the chainring and 12 for the sprocket.
            upFront = NewRow("Front (chainring teeth)", 12, 44);
            upRear = NewRow("Rear (sprocket teeth)", 42, 12);

            Button btnOK = new Button();
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            // Setting a button's DialogResult closes the modal form with that result, with no
            // click handler needed.
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(92, 76);
            Button btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(174, 76);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
            // Enter presses OK and Escape presses Cancel.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
        }

        private NumericUpDown NewRow(string text, int top, int value)
        {
            Label lb = new Label();
            lb.Text = text;
            lb.Location = new Point(10, top + 3);
            lb.Size = new Size(150, 20);
            NumericUpDown up = new NumericUpDown();
            // The range is set before Value. NumericUpDown throws ArgumentOutOfRangeException for
            // a value outside its range.
            up.Minimum = 1;
            up.Maximum = 99;
            up.Value = value;
            up.Location = new Point(170, top);
            up.Size = new Size(80, 22);
            this.Controls.Add(lb);
            this.Controls.Add(up);
            return up;
        }

        public int FrontCount
        {
            // Value is a decimal. With no decimal places set, the cast gives the whole number
            // shown.
            get { return (int)upFront.Value; }
        }

        public int RearCount
        {
            get { return (int)upRear.Value; }
        }
    }
}
