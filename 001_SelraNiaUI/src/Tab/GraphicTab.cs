/*
 * A tab control whose row of buttons is rebuilt from the page list on every add, remove or title
 * change. GraphicTabPanelList keeps pages sorted by PanelIndex and reports each change to its
 * GraphicTab, which docks the page into the page area and rebuilds the buttons. Each button's Tag
 * holds its page, so a click activates that page. The first page added becomes active, and
 * removing the active page hands over to the first one left.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.Tab
{
    /// <summary>
    /// Pages with a row of tab buttons above them; the pages stand in PanelIndex order and one of
    /// them is shown at a time.
    /// </summary>
    public class GraphicTab : UserControl
    {
        private GraphicTabPanelList panels;
        /// <summary>
        /// Null until the first page is added and again after the last one is removed.
        /// </summary>
        private GraphicTabPanel active;
        private SelraNia.UI.Panels.GraphicFlowPanel pnlButtons;
        private SelraNia.UI.Panels.GraphicPanel pnlPages;

        public GraphicTab()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            pnlButtons = new SelraNia.UI.Panels.GraphicFlowPanel();
            pnlPages = new SelraNia.UI.Panels.GraphicPanel();
            this.SuspendLayout();
            pnlButtons.Dock = DockStyle.Top;
            pnlButtons.Height = 30;
            pnlButtons.BackColor = Color.Transparent;
            pnlButtons.Name = "pnlButtons";
            pnlPages.Dock = DockStyle.Fill;
            pnlPages.BackColor = Color.Transparent;
            pnlPages.Name = "pnlPages";
            // pnlButtons is added last, so it docks to the top first and pnlPages fills the space
            // left below it.
            this.Controls.Add(pnlPages);
            this.Controls.Add(pnlButtons);
            this.ResumeLayout(false);
            panels = new GraphicTabPanelList(this);
        }

        public GraphicTabPanelList Panels
        {
            get { return panels; }
        }

        public GraphicTabPanel ActivePanel
        {
            get { return active; }
        }

        /// <summary>
        /// Shows the page, hides the others and raises its OnActivate.
        /// </summary>
        public void ActivatePanel(GraphicTabPanel pan)
        {
            if (!panels.Contains(pan))
                return;
            active = pan;
            foreach (GraphicTabPanel p in panels)
                p.Visible = (p == pan);
            foreach (Control b in pnlButtons.Controls)
                b.BackColor = (b.Tag == pan) ? Color.FromArgb(85, 85, 85) : Color.FromArgb(40, 40, 40);
            pan.BringToFront();
            // Runs on every call, even when pan was already active.
            pan.CallActivate();
        }

        internal void PanelAdded(GraphicTabPanel pan)
        {
            pan.Dock = DockStyle.Fill;
            // Added hidden; only ActivatePanel shows a page.
            pan.Visible = false;
            // Every title change rebuilds all buttons so their text follows the pages.
            pan.TitleChange += new GraphicTabPanelAction(pan_TitleChange);
            pnlPages.Controls.Add(pan);
            RebuildButtons();
            // Only the first page added is activated; later ones stay hidden until chosen.
            if (active == null)
                ActivatePanel(pan);
        }

        internal void PanelRemoved(GraphicTabPanel pan)
        {
            // A new delegate for the same method and target removes the one added in PanelAdded.
            pan.TitleChange -= new GraphicTabPanelAction(pan_TitleChange);
            pnlPages.Controls.Remove(pan);
            RebuildButtons();
            // With pages left, the first in PanelIndex order takes over; with none, active stays
            // null.
            if (active == pan)
            {
                active = null;
                if (panels.Count > 0)
                    ActivatePanel(panels[0]);
            }
        }

        void pan_TitleChange(GraphicTabPanel pan)
        {
            RebuildButtons();
        }

        private void RebuildButtons()
        {
            pnlButtons.SuspendLayout();
            // Disposing a button also removes it from Controls, so index 0 moves on until the
            // panel is empty.
            while (pnlButtons.Controls.Count > 0)
                pnlButtons.Controls[0].Dispose();
            foreach (GraphicTabPanel p in panels)
            {
                Button b = new Button();
                b.Text = p.PanelTitle;
                b.Tag = p;
                b.AutoSize = true;
                b.FlatStyle = FlatStyle.Flat;
                b.ForeColor = Color.White;
                // Buttons rebuilt just before ActivatePanel are recoloured there.
                b.BackColor = (p == active) ? Color.FromArgb(85, 85, 85) : Color.FromArgb(40, 40, 40);
                b.Click += new EventHandler(button_Click);
                pnlButtons.Controls.Add(b);
            }
            pnlButtons.ResumeLayout();
        }

        void button_Click(object sender, EventArgs e)
        {
            ActivatePanel((GraphicTabPanel)((Control)sender).Tag);
        }
    }

    /// <summary>
    /// Pages of a GraphicTab, kept in PanelIndex order.
    /// </summary>
    public class GraphicTabPanelList : List<GraphicTabPanel>
    {
        private GraphicTab owner;

        public GraphicTabPanelList(GraphicTab tab)
        {
            owner = tab;
        }

        /// <summary>
        /// new hides List.Add, so only calls made through a GraphicTabPanelList reference keep the
        /// order and notify the owner.
        /// </summary>
        public new void Add(GraphicTabPanel pan)
        {
            if (Contains(pan))
                return;
            // The page goes after every page with an equal or lower PanelIndex, so equal indexes
            // keep their adding order. With 1, 3, 3 and a new 3, i runs to 3 and the page lands
            // last.
            int i = 0;
            while (i < Count && this[i].PanelIndex <= pan.PanelIndex)
                i++;
            base.Insert(i, pan);
            owner.PanelAdded(pan);
        }

        public new bool Remove(GraphicTabPanel pan)
        {
            // A page not in the list changes nothing and notifies nobody.
            if (!base.Remove(pan))
                return false;
            owner.PanelRemoved(pan);
            return true;
        }
    }
}
