using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Device;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;

namespace SelraNia.UI.TrainingUI.Profile.ControlInfo
{
    /// <summary>
    /// Shown at the start of a ride: the picture of how the trainer of this maker is handled
    /// during the ride, from ControlInfo/&lt;maker&gt;.png beside the program. Loaded is false
    /// when there is no picture for the maker. The rider can turn the help off for later rides.
    /// </summary>
    public class frmDevControlInfo : Form
    {
        private bool loaded;
        private PictureBox picture;
        private CheckBox chkDontShow;
        private Button btnOK;

        public frmDevControlInfo(ManufacturerType type)
        {
            Text = type.ToString();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(640, 480);
            BackColor = Color.Black;
            ForeColor = Color.White;

            picture = new PictureBox();
            picture.Dock = DockStyle.Fill;
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            string file = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ControlInfo"), type.ToString() + ".png");
            if (File.Exists(file))
            {
                using (Image img = Image.FromFile(file))
                    picture.Image = new Bitmap(img);
                loaded = true;
            }

            Panel pnlDown = new Panel();
            pnlDown.Dock = DockStyle.Bottom;
            pnlDown.Size = new Size(ClientSize.Width, 44);
            chkDontShow = new CheckBox();
            chkDontShow.Text = Resource.DevControlInfoDontShow;
            chkDontShow.AutoSize = true;
            chkDontShow.Location = new Point(10, 12);
            btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.BackColor = Color.WhiteSmoke;
            btnOK.ForeColor = Color.Black;
            btnOK.Size = new Size(90, 30);
            btnOK.Location = new Point(ClientSize.Width - 100, 7);
            btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Click += new EventHandler(btnOK_Click);
            AcceptButton = btnOK;
            pnlDown.Controls.Add(chkDontShow);
            pnlDown.Controls.Add(btnOK);
            Controls.Add(picture);
            Controls.Add(pnlDown);
        }

        /// <summary>
        /// Whether a picture was found for the maker.
        /// </summary>
        public bool Loaded
        {
            get { return loaded; }
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            if (chkDontShow.Checked)
            {
                SingleProfileTrainingSettings.Default.StartDevInfoHelp = false;
                SingleProfileTrainingSettings.Default.Save();
            }
            Close();
        }
    }
}
