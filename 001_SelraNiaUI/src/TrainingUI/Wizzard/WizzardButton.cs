using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.Wizzard
{
    /// <summary>
    /// One step in a WizzardHeader: its text in a frame drawn from the Wizzard resource images,
    /// the active frame for the step that is on. StepPosition is its place among the steps.
    /// </summary>
    public class WizzardButton : Control
    {
        private bool stepActive = false;
        private bool stepEnabled = true;
        private int stepPosition = 0;
        private bool stepVisible = true;

        /// <summary>
        /// Raised when the step is turned on, so the header turns the others off.
        /// </summary>
        public event EventHandler StepActivated;
        public event EventHandler StepPositionChanged;

        public WizzardButton()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.ForeColor = Color.White;
        }

        public bool StepActive
        {
            get { return stepActive; }
            set
            {
                if (stepActive == value)
                    return;
                stepActive = value;
                // The wizard turns later steps off and then activates each as it is reached.
                if (stepActive)
                    StepEnabled = true;
                Invalidate();
                if (stepActive && StepActivated != null)
                    StepActivated(this, EventArgs.Empty);
            }
        }

        public bool StepEnabled
        {
            get { return stepEnabled; }
            set
            {
                stepEnabled = value;
                Enabled = value;
                Invalidate();
            }
        }

        public int StepPosition
        {
            get { return stepPosition; }
            set
            {
                if (stepPosition == value)
                    return;
                stepPosition = value;
                if (StepPositionChanged != null)
                    StepPositionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Whether the step is shown in its header (Visible as set, whether or not the header is
        /// on screen).
        /// </summary>
        public bool StepVisible
        {
            get { return stepVisible; }
        }

        protected override void SetVisibleCore(bool value)
        {
            bool changed = stepVisible != value;
            stepVisible = value;
            base.SetVisibleCore(value);
            if (changed && StepPositionChanged != null)
                StepPositionChanged(this, EventArgs.Empty);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Image tl = stepActive ? Resource.topleft_active : Resource.topleft_notactive;
            Image tr = stepActive ? Resource.topright_active : Resource.topright_notactive;
            Image dl = stepActive ? Resource.downleft_active : Resource.downleft_notactive;
            Image dr = stepActive ? Resource.downright_active : Resource.downright_notactive;
            Image fill = stepActive ? Resource.fill_active : Resource.fill_notactive;
            int w = Width, h = Height;
            int cw = (tl != null) ? Math.Min(tl.Width, w / 2) : 0;
            int ch = (tl != null) ? Math.Min(tl.Height, h / 2) : 0;
            if (fill != null)
                using (TextureBrush b = new TextureBrush(fill))
                    g.FillRectangle(b, new Rectangle(0, 0, w, h));
            if (tl != null) g.DrawImage(tl, new Rectangle(0, 0, cw, ch));
            if (tr != null) g.DrawImage(tr, new Rectangle(w - cw, 0, cw, ch));
            if (dl != null) g.DrawImage(dl, new Rectangle(0, h - ch, cw, ch));
            if (dr != null) g.DrawImage(dr, new Rectangle(w - cw, h - ch, cw, ch));
            Color c = stepEnabled ? (stepActive ? Color.Gold : ForeColor) : Color.Gray;
            TextRenderer.DrawText(g, Text, Font, ClientRectangle, c,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}
