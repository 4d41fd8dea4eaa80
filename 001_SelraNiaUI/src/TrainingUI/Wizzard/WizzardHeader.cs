/*
 * Hosts a wizard's step buttons as child controls, hooks their activation and position events as
 * they are added, and unhooks them as they are removed. Activating a step clears StepActive on
 * every other button. Any add, remove, resize or position change triggers ArrangeSteps, which
 * recomputes the bounds from the sorted list of visible steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.Wizzard
{
    /// <summary>
    /// The row of steps above the pages of a wizard. WizzardSteps are its shown WizzardButtons in
    /// StepPosition order; one step is active at a time.
    /// </summary>
    public class WizzardHeader : UserControl
    {
        /// <summary>
        /// Created once and kept, so each button is hooked and unhooked with the same handler
        /// instances.
        /// </summary>
        private EventHandler activatedHandler;
        private EventHandler positionHandler;

        public WizzardHeader()
        {
            // Double buffering and painting only in WM_PAINT cut flicker, and transparency support
            // must be enabled before BackColor may be set to Transparent.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            activatedHandler = new EventHandler(step_Activated);
            positionHandler = new EventHandler(step_PositionChanged);
        }

        /// <summary>
        /// The shown steps, first step first.
        /// </summary>
        public WizzardButton[] WizzardSteps
        {
            get
            {
                List<WizzardButton> steps = new List<WizzardButton>();
                foreach (Control c in Controls)
                {
                    WizzardButton b = c as WizzardButton;
                    // Hidden steps are left out, so they take no width in the layout.
                    if (b != null && b.StepVisible)
                        steps.Add(b);
                }
                // Controls keeps the buttons in the order they were added, so this sort is what
                // puts them in step order.
                steps.Sort(new WizzardButtonsSorter());
                return steps.ToArray();
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            WizzardButton b = e.Control as WizzardButton;
            if (b == null)
                return;
            b.StepActivated += activatedHandler;
            b.StepPositionChanged += positionHandler;
            ArrangeSteps();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            WizzardButton b = e.Control as WizzardButton;
            if (b == null)
                return;
            b.StepActivated -= activatedHandler;
            b.StepPositionChanged -= positionHandler;
            ArrangeSteps();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ArrangeSteps();
        }

        /// <summary>
        /// Only the other buttons are changed; the sender's own state is left as it is.
        /// </summary>
        void step_Activated(object sender, EventArgs e)
        {
            foreach (Control c in Controls)
            {
                WizzardButton b = c as WizzardButton;
                if (b != null && b != sender)
                    b.StepActive = false;
            }
        }

        void step_PositionChanged(object sender, EventArgs e)
        {
            ArrangeSteps();
        }

        /// <summary>
        /// Lays the shown steps out side by side in step order, sharing the width.
        /// </summary>
        protected void ArrangeSteps()
        {
            WizzardButton[] steps = WizzardSteps;
            // With no visible steps there is nothing to place, and returning here also avoids a
            // division by zero.
            if (steps.Length == 0)
                return;
            // Integer division drops the remainder, so the last step takes whatever width is left;
            // e.g. a Width of 100 with 3 steps gives 33, 33 and 34, and every step spans the full
            // height.
            int w = Width / steps.Length;
            for (int i = 0; i < steps.Length; i++)
                steps[i].Bounds = new Rectangle(i * w, 0, (i == steps.Length - 1) ? Width - i * w : w, Height);
        }
    }
}
