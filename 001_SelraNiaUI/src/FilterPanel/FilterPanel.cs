/*
 * Lays out a fixed-width caption on the left and one row of filter buttons on the right, and keeps
 * at most one button active. Every FilterButton added to pnlRight gets the shared click handler
 * and is moved into place by MenuButtonIndex; removing a button unhooks it. A click on an inactive
 * button activates it, deactivates all others and raises FilterChange; a click on the active
 * button does nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.FilterPanel
{
    /// <summary>
    /// Sort bar: a caption (lbSort in pnlLeft) and the FilterButtons in pnlRight, in
    /// MenuButtonIndex order; a click on a button makes it the active one.
    /// </summary>
    public class FilterPanel : UserControl
    {
        protected SelraNia.UI.Panels.GraphicPanel pnlLeft;
        protected SelraNia.UI.Panels.GraphicFlowPanel pnlRight;
        protected Label lbSort;
        /// <summary>
        /// One delegate serves every button, so the same handler is hooked on add and unhooked on
        /// remove.
        /// </summary>
        private EventHandler buttonClick;

        /// <summary>
        /// Raised when another button becomes the active one.
        /// </summary>
        public event EventHandler FilterChange;

        public FilterPanel()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            buttonClick = new EventHandler(button_MenuButtonClick);
            pnlLeft = new SelraNia.UI.Panels.GraphicPanel();
            pnlRight = new SelraNia.UI.Panels.GraphicFlowPanel();
            lbSort = new Label();
            this.SuspendLayout();
            lbSort.Dock = DockStyle.Fill;
            lbSort.TextAlign = ContentAlignment.MiddleLeft;
            lbSort.ForeColor = Color.White;
            lbSort.BackColor = Color.Transparent;
            lbSort.Name = "lbSort";
            pnlLeft.Dock = DockStyle.Left;
            pnlLeft.Width = 80;
            pnlLeft.BackColor = Color.Transparent;
            pnlLeft.Name = "pnlLeft";
            pnlLeft.Controls.Add(lbSort);
            pnlRight.Dock = DockStyle.Fill;
            pnlRight.BackColor = Color.Transparent;
            // Without wrapping the buttons stay in a single row, however many there are.
            pnlRight.WrapContents = false;
            pnlRight.Name = "pnlRight";
            pnlRight.ControlAdded += new ControlEventHandler(pnlRight_ControlAdded);
            pnlRight.ControlRemoved += new ControlEventHandler(pnlRight_ControlRemoved);
            this.BackColor = Color.Transparent;
            // pnlRight is added first. Docking runs from the last added control back to the first,
            // so pnlLeft takes its 80-pixel strip and pnlRight then fills what is left.
            this.Controls.Add(pnlRight);
            this.Controls.Add(pnlLeft);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The active button, or null.
        /// </summary>
        public FilterButton ActiveButton
        {
            get
            {
                // Returns the first FilterButton with Activated set; non-button controls are
                // skipped.
                foreach (Control c in pnlRight.Controls)
                    if (c is FilterButton && ((FilterButton)c).Activated)
                        return (FilterButton)c;
                return null;
            }
        }

        void pnlRight_ControlAdded(object sender, ControlEventArgs e)
        {
            FilterButton b = e.Control as FilterButton;
            if (b == null)
                return;
            b.MenuButtonClick += buttonClick;
            // Keep the buttons in MenuButtonIndex order.
            int pos = 0;
            // Counts the other buttons whose index is not above the new one, so the new one goes
            // after them. With indices 1 and 3 present, a button with 2 gets position 1, and a
            // second 3 would go after the first 3.
            foreach (Control c in pnlRight.Controls)
            {
                FilterButton o = c as FilterButton;
                if (o != null && o != b && o.MenuButtonIndex <= b.MenuButtonIndex)
                    pos++;
            }
            pnlRight.Controls.SetChildIndex(b, pos);
        }

        void pnlRight_ControlRemoved(object sender, ControlEventArgs e)
        {
            FilterButton b = e.Control as FilterButton;
            if (b != null)
                b.MenuButtonClick -= buttonClick;
        }

        void button_MenuButtonClick(object sender, EventArgs e)
        {
            FilterButton b = (FilterButton)sender;
            // Clicking the button that is already active changes nothing and raises no event.
            if (b.Activated)
                return;
            // Each button's Activated is set, so only the clicked one ends up active, whatever
            // state came before.
            foreach (Control c in pnlRight.Controls)
                if (c is FilterButton)
                    ((FilterButton)c).Activated = (c == b);
            if (FilterChange != null)
                FilterChange(this, EventArgs.Empty);
        }
    }
}
