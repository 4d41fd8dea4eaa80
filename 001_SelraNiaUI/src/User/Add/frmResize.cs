using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI
{
    /// <summary>
    /// A resizable window of the program's look (the user windows derive from it): double
    /// buffered, with a wait panel over its content that stays hidden until shown.
    /// </summary>
    public class frmResize : Form
    {
        protected SelraNia.UI.Panels.GraphicPanel pnlWait;

        public frmResize()
        {
            this.pnlWait = new SelraNia.UI.Panels.GraphicPanel();
            this.SuspendLayout();
            this.pnlWait.BackColor = Color.FromArgb(160, Color.Black);
            this.pnlWait.Dock = DockStyle.Fill;
            this.pnlWait.Name = "pnlWait";
            this.pnlWait.Visible = false;
            this.Controls.Add(this.pnlWait);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
