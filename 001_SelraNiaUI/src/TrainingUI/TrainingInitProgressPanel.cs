/*
 * Covers the view with a black panel holding a wait slider and a caption, both centred. The slider
 * runs only while the panel is visible. The caption text follows the RaceMode flag.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI
{
    /// <summary>
    /// Shown in front while a ride is being set up: a running wait slider, and in RaceMode the
    /// note that a race is starting.
    /// </summary>
    public class TrainingInitProgressPanel : SelraNia.UI.Panels.GraphicPanel
    {
        private SelraNia.UI.Dialog.WaitSlider waitSlide;
        private Label lbInfo;
        private bool raceMode;

        public TrainingInitProgressPanel()
        {
            waitSlide = new SelraNia.UI.Dialog.WaitSlider();
            waitSlide.Size = new Size(200, 20);
            // Anchor None keeps both controls from being stretched or pinned to an edge; OnResize
            // places them instead.
            waitSlide.Anchor = AnchorStyles.None;
            lbInfo = new Label();
            lbInfo.AutoSize = false;
            lbInfo.Size = new Size(300, 24);
            lbInfo.Anchor = AnchorStyles.None;
            lbInfo.ForeColor = Color.Gold;
            lbInfo.BackColor = Color.Transparent;
            lbInfo.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(waitSlide);
            Controls.Add(lbInfo);
            BackColor = Color.Black;
            // Set through the property rather than the field, so the caption has its text from the
            // start.
            RaceMode = false;
        }

        public bool RaceMode
        {
            get { return raceMode; }
            set
            {
                raceMode = value;
                // The caption is the only visible sign of the mode; the field just backs the
                // getter.
                lbInfo.Text = value ? "Race" : "Training";
            }
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Ties the slider's animation to visibility, so hiding the panel stops it without the
            // caller doing so.
            waitSlide.WaitProgress = Visible;
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Both controls are centred horizontally, with the slider's top at half height and the
            // caption 40 pixels above; e.g. a 400x300 panel puts the slider at (100,150) and the
            // caption at (50,110).
            waitSlide.Location = new Point((Width - waitSlide.Width) / 2, Height / 2);
            lbInfo.Location = new Point((Width - lbInfo.Width) / 2, Height / 2 - 40);
        }
    }
}
