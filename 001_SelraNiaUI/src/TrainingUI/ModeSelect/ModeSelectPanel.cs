using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.ModeSelect
{
    /// <summary>
    /// Last page of the route training wizard: free training or a race on the route (only where
    /// the route allows it), and whether the route's video may be streamed. A route whose video
    /// is only streamed keeps streaming on.
    /// </summary>
    public class ModeSelectPanel : WizzardPagePanel
    {
        protected Device.GeneralDevice device;
        private RadioButton rbTraining;
        private RadioButton rbRace;
        private CheckBox chkStream;

        public ModeSelectPanel(Device.GeneralDevice dev, WizzardHeader h, bool raceAvaliable, bool streamOnly)
            : base(h)
        {
            device = dev;
            rbTraining = new RadioButton();
            rbTraining.Text = "Training";
            rbTraining.Checked = true;
            rbTraining.Location = new Point(20, 20);
            rbTraining.AutoSize = true;
            rbRace = new RadioButton();
            rbRace.Text = "Race";
            rbRace.Location = new Point(20, 50);
            rbRace.AutoSize = true;
            chkStream = new CheckBox();
            chkStream.Text = "Video stream";
            chkStream.Location = new Point(20, 90);
            chkStream.AutoSize = true;
            chkStream.Checked = true;
            chkStream.Enabled = !streamOnly;
            pnlContent.Controls.Add(rbTraining);
            pnlContent.Controls.Add(rbRace);
            pnlContent.Controls.Add(chkStream);
            RaceModeEnabled = raceAvaliable;
        }

        public bool RaceModeEnabled
        {
            get { return rbRace.Enabled; }
            set
            {
                rbRace.Enabled = value;
                if (!value)
                    rbTraining.Checked = true;
            }
        }

        public bool RaceMode
        {
            get { return rbRace.Enabled && rbRace.Checked; }
        }

        public bool VideoStreamAllowed
        {
            get { return chkStream.Checked; }
        }
    }
}
