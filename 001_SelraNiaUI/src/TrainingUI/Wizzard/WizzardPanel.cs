/*
 * A page of a step-by-step wizard. Inside a body panel that fills the control it lays out three
 * panels: a navigation strip across the top, a content area that stretches in the middle, and a
 * bottom strip holding the help image. The header control given to the constructor is one instance
 * that moves between pages. Activate moves it into this page's navigation strip, then shows the
 * page and brings it to the front. Subclasses raise the back, next and end events through
 * CallPrevStep, CallNextStep and CallEnd.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.Wizzard
{
    /// <summary>
    /// One page of a wizard: the steps header on top (pnlWizzardNavigation), the page's content
    /// (pnlContent) and its buttons and help below (pnlDown). The header is shared by the pages;
    /// Activate brings the page up and moves the header into it.
    /// </summary>
    public class WizzardPanel : UserControl
    {
        protected SelraNia.UI.Panels.ImagePanel pnlBody;
        protected SelraNia.UI.Panels.GraphicPanel pnlContent;
        protected SelraNia.UI.Panels.GraphicPanel pnlDown;
        protected SelraNia.UI.Panels.GraphicPanel pnlWizzardNavigation;
        protected SelraNia.UI.Panels.GraphicPanel imgHelp;
        protected WizzardHeader header;

        public event EventHandler WizzardStepBack;
        public event EventHandler WizzardStepNext;
        public event EventHandler WizzardEnd;

        public WizzardPanel()
            : this(null)
        {
        }

        public WizzardPanel(WizzardHeader h)
        {
            // The header is stored before InitializeComponent builds the panels. The parameterless
            // constructor passes null, and then Activate never moves a header.
            header = h;
            InitializeComponent();
        }

        public WizzardHeader Header
        {
            get { return header; }
        }

        /// <summary>
        /// Shows the page in front of its siblings with the header in its navigation area.
        /// </summary>
        public virtual void Activate()
        {
            // This does nothing when the header already sits in this page. Otherwise the header is
            // first taken out of the page that held it, because one control has only one parent.
            if (header != null && header.Parent != pnlWizzardNavigation)
            {
                if (header.Parent != null)
                    header.Parent.Controls.Remove(header);
                // Fill makes the header take the whole 643 by 45 navigation strip.
                header.Dock = DockStyle.Fill;
                pnlWizzardNavigation.Controls.Add(header);
            }
            this.Visible = true;
            // BringToFront raises the page above its sibling pages, so it covers any page that was
            // shown before.
            this.BringToFront();
        }

        protected virtual void CallNextStep()
        {
            if (WizzardStepNext != null)
                WizzardStepNext(this, EventArgs.Empty);
        }

        protected virtual void CallPrevStep()
        {
            if (WizzardStepBack != null)
                WizzardStepBack(this, EventArgs.Empty);
        }

        protected virtual void CallEnd()
        {
            if (WizzardEnd != null)
                WizzardEnd(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            this.pnlBody = new SelraNia.UI.Panels.ImagePanel();
            this.pnlContent = new SelraNia.UI.Panels.GraphicPanel();
            this.pnlDown = new SelraNia.UI.Panels.GraphicPanel();
            this.pnlWizzardNavigation = new SelraNia.UI.Panels.GraphicPanel();
            this.imgHelp = new SelraNia.UI.Panels.GraphicPanel();
            this.pnlBody.SuspendLayout();
            this.pnlDown.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.Dock = DockStyle.Fill;
            this.pnlBody.BackColor = Color.Transparent;
            this.pnlBody.ImageFillColor = Color.Transparent;
            this.pnlBody.Controls.Add(this.pnlContent);
            this.pnlBody.Controls.Add(this.pnlWizzardNavigation);
            this.pnlBody.Controls.Add(this.pnlDown);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new Size(663, 353);
            // 
            // pnlWizzardNavigation
            // 
            this.pnlWizzardNavigation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlWizzardNavigation.BackColor = Color.Transparent;
            this.pnlWizzardNavigation.Location = new Point(10, 10);
            this.pnlWizzardNavigation.Name = "pnlWizzardNavigation";
            this.pnlWizzardNavigation.Size = new Size(643, 45);
            // 
            // pnlContent
            // 
            this.pnlContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlContent.BackColor = Color.Transparent;
            this.pnlContent.Location = new Point(10, 55);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new Size(643, 193);
            // 
            // pnlDown
            // 
            this.pnlDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlDown.BackColor = Color.Transparent;
            this.pnlDown.Controls.Add(this.imgHelp);
            this.pnlDown.Location = new Point(10, 248);
            this.pnlDown.Name = "pnlDown";
            this.pnlDown.Size = new Size(643, 95);
            // 
            // imgHelp
            // 
            this.imgHelp.BackColor = Color.Transparent;
            this.imgHelp.Location = new Point(0, 10);
            this.imgHelp.Name = "imgHelp";
            this.imgHelp.Size = new Size(24, 24);
            // 
            // WizzardPanel
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.pnlBody);
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "WizzardPanel";
            this.Size = new Size(663, 353);
            this.pnlDown.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
