using System;
using System.Drawing;
using System.Windows.Forms;
using Device;
using SelraNia.UI.Panels;
using Training.Profile;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.RENVEVIAExitPanel
{
    /// <summary>
    /// One step of the panel shown after the ride: a title, the step's content in pnlBody and the
    /// buttons in pnlButtons. OnContinue tells the exit panel to go to the next step.
    /// </summary>
    public class RENVEVIAExitPanelStep : GraphicControl
    {
        protected ProfileTraining training;
        protected GraphicLabel lbTitle;
        protected GraphicPanel pnlBody;
        protected FlowLayoutPanel pnlButtons;

        public event EventHandler OnContinue;

        public RENVEVIAExitPanelStep(ProfileTraining trn, GeneralDevice dev, string title)
        {
            training = trn;
            BackColor = Color.Black;
            Font = new Font("Arial", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            lbTitle = new GraphicLabel();
            lbTitle.Dock = DockStyle.Top;
            lbTitle.Height = 40;
            lbTitle.ForeColor = Color.Gold;
            lbTitle.Font = new Font("Arial", 22F, FontStyle.Bold, GraphicsUnit.Pixel);
            lbTitle.LabelText = title;
            pnlButtons = new FlowLayoutPanel();
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 44;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlBody = new GraphicPanel();
            pnlBody.Dock = DockStyle.Fill;
            Controls.Add(pnlBody);
            Controls.Add(pnlButtons);
            Controls.Add(lbTitle);
        }

        protected Button AddButton(string text, EventHandler click)
        {
            Button b = new Button();
            b.Text = text;
            b.Size = new Size(140, 34);
            b.BackColor = Color.WhiteSmoke;
            b.ForeColor = Color.Black;
            b.Click += click;
            pnlButtons.Controls.Add(b);
            return b;
        }

        /// <summary>
        /// A line "name: value" in the body, below the lines added before.
        /// </summary>
        protected void AddLine(string name, string value)
        {
            GraphicLabel l = new GraphicLabel();
            l.ForeColor = Color.White;
            l.LabelText = name + ": " + value;
            l.Size = new Size(500, 30);
            l.Location = new Point(20, 10 + pnlBody.Controls.Count * 34);
            pnlBody.Controls.Add(l);
        }

        protected void Continue()
        {
            if (OnContinue != null)
                OnContinue(this, EventArgs.Empty);
        }
    }
}
