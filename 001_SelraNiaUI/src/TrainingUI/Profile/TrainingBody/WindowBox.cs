using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.GE.Controls;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    /// <summary>
    /// Box laid over the globe on the ride screen: a frame (pnlFill) around the content area
    /// (pnlFillMiddle) that the derived boxes fill with their controls.
    /// </summary>
    public class WindowBox : GEControlElement
    {
        protected GraphicPanel pnlFill;
        protected GraphicPanel pnlFillMiddle;

        public WindowBox()
            : base()
        {
            pnlFill = new GraphicPanel();
            pnlFillMiddle = new GraphicPanel();
            pnlFill.SuspendLayout();
            SuspendLayout();
            pnlFill.BackColor = Color.Black;
            pnlFill.Dock = DockStyle.Fill;
            pnlFill.Padding = new Padding(2);
            pnlFill.Name = "pnlFill";
            pnlFillMiddle.BackColor = Color.FromArgb(40, 40, 40);
            pnlFillMiddle.Dock = DockStyle.Fill;
            pnlFillMiddle.Name = "pnlFillMiddle";
            pnlFill.Controls.Add(pnlFillMiddle);
            Controls.Add(pnlFill);
            pnlFill.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
