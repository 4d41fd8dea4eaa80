using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.Tab
{
    /// <summary>
    /// One page of a GraphicTab: its body (pnlTabBody), its place among the pages (PanelIndex) and
    /// the title its tab button shows. OnActivate is raised when the page is brought up.
    /// </summary>
    public class GraphicTabPanel : UserControl
    {
        protected SelraNia.UI.Panels.ImagePanel pnlTabBody;
        private int panelIndex = 0;
        private string panelTitle = "";

        public event GraphicTabPanelAction OnActivate;
        public event GraphicTabPanelAction TitleChange;

        public GraphicTabPanel()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.pnlTabBody = new SelraNia.UI.Panels.ImagePanel();
            this.SuspendLayout();
            this.pnlTabBody.Dock = DockStyle.Fill;
            this.pnlTabBody.BackColor = Color.Transparent;
            this.pnlTabBody.ImageFillColor = Color.Transparent;
            this.pnlTabBody.Name = "pnlTabBody";
            this.Controls.Add(this.pnlTabBody);
            this.BackColor = Color.Transparent;
            this.ResumeLayout(false);
        }

        public int PanelIndex
        {
            get { return panelIndex; }
            set { panelIndex = value; }
        }

        public string PanelTitle
        {
            get { return panelTitle; }
            set
            {
                panelTitle = value;
                if (TitleChange != null)
                    TitleChange(this);
            }
        }

        /// <summary>
        /// Called by the GraphicTab when the page is brought up.
        /// </summary>
        protected internal virtual void CallActivate()
        {
            if (OnActivate != null)
                OnActivate(this);
        }
    }
}
