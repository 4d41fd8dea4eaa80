using System;
using System.Windows.Forms;

namespace SelraNia.UI.Tracks.Internet.Find
{
    /// <summary>
    /// Wait overlay of the route search. In the init style it offers the first search (a click
    /// raises OnErgoFilterClick); otherwise it shows that a search runs.
    /// </summary>
    public class FindWaitControl : FindProgressPanel
    {
        private bool initStyle = false;
        private EventHandler ergoFilterClick;

        public event EventHandler OnErgoFilterClick
        {
            add { ergoFilterClick += value; }
            remove { ergoFilterClick -= value; }
        }

        public FindWaitControl()
        {
            lbText.Text = Resource.FindWaitText;
            lbText.Click += new EventHandler(content_Click);
        }

        public bool InitStyle
        {
            get { return initStyle; }
            set
            {
                initStyle = value;
                lbText.Text = initStyle ? Resource.FindInitText : Resource.FindWaitText;
                slider.Visible = !initStyle;
                Cursor = initStyle ? Cursors.Hand : Cursors.Default;
            }
        }

        void content_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (initStyle && ergoFilterClick != null)
                ergoFilterClick(this, e);
        }
    }
}
