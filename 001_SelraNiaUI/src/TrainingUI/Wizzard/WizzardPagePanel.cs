using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.Wizzard
{
    /// <summary>
    /// A wizard page with the usual Back, Next and End buttons in pnlDown, each raising its
    /// wizard event. Pages built on it put their own content into pnlContent.
    /// </summary>
    public class WizzardPagePanel : WizzardPanel
    {
        protected Button btnBack;
        protected Button btnNext;
        protected Button btnEnd;

        public WizzardPagePanel(WizzardHeader h)
            : base(h)
        {
            btnBack = AddButton(pnlDown, "<<", new Point(pnlDown.Width - 270, pnlDown.Height - 40));
            btnNext = AddButton(pnlDown, ">>", new Point(pnlDown.Width - 180, pnlDown.Height - 40));
            btnEnd = AddButton(pnlDown, "X", new Point(40, pnlDown.Height - 40));
            btnBack.Click += delegate { CallPrevStep(); };
            btnNext.Click += delegate { CallNextStep(); };
            btnEnd.Click += delegate { CallEnd(); };
        }

        internal static Button AddButton(Control parent, string text, Point p)
        {
            Button b = new Button();
            b.Text = text;
            b.Size = new Size(80, 30);
            b.Location = p;
            b.BackColor = Color.WhiteSmoke;
            b.ForeColor = Color.Black;
            parent.Controls.Add(b);
            return b;
        }

        /// <summary>
        /// A list filling pnlContent, for pages that offer things to pick.
        /// </summary>
        protected CheckedListBox AddList()
        {
            CheckedListBox l = new CheckedListBox();
            l.Dock = DockStyle.Fill;
            l.CheckOnClick = true;
            pnlContent.Controls.Add(l);
            return l;
        }
    }
}
