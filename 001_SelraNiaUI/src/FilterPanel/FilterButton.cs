using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.FilterPanel
{
    /// <summary>
    /// Menu button of a filter or menu bar: an image and a title, drawn in FocusedColor while it
    /// is the active choice or under the mouse, else in NormalColor. A click raises
    /// MenuButtonClick. MenuButtonIndex is its place in the bar.
    /// </summary>
    public class FilterButton : SelraNia.UI.Panels.GraphicPanel
    {
        private bool activated = false;
        private bool hover = false;
        private Color focusedColor = Color.Gold;
        private Color normalColor = Color.White;
        private Image menuButtonImage;
        private string menuButtonTitle;
        private int menuButtonIndex = 0;
        private int panelMarginSelf = 0;
        private int panelMarginOthers = 0;

        public event EventHandler MenuButtonClick;

        public FilterButton()
            : base()
        {
            this.Cursor = Cursors.Hand;
        }

        public bool Activated
        {
            get { return activated; }
            set { activated = value; Invalidate(); }
        }

        public Color FocusedColor
        {
            get { return focusedColor; }
            set { focusedColor = value; Invalidate(); }
        }

        public Color NormalColor
        {
            get { return normalColor; }
            set { normalColor = value; Invalidate(); }
        }

        public Image MenuButtonImage
        {
            get { return menuButtonImage; }
            set { menuButtonImage = value; Invalidate(); }
        }

        /// <summary>
        /// Title shown beside the image; without one the control's Text is shown.
        /// </summary>
        public string MenuButtonTitle
        {
            get { return menuButtonTitle ?? Text; }
            set { menuButtonTitle = value; Invalidate(); }
        }

        public int MenuButtonIndex
        {
            get { return menuButtonIndex; }
            set { menuButtonIndex = value; }
        }

        /// <summary>
        /// Space inside the button around its image and title.
        /// </summary>
        public int PanelMarginSelf
        {
            get { return panelMarginSelf; }
            set { panelMarginSelf = value; Invalidate(); }
        }

        /// <summary>
        /// Space between the button and its neighbours in the bar.
        /// </summary>
        public int PanelMarginOthers
        {
            get { return panelMarginOthers; }
            set
            {
                panelMarginOthers = value;
                Margin = new Padding(value, 0, value, 0);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            hover = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hover = false;
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (MenuButtonClick != null)
                MenuButtonClick(this, EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(panelMarginSelf, panelMarginSelf,
                Math.Max(0, Width - 2 * panelMarginSelf), Math.Max(0, Height - 2 * panelMarginSelf));
            int left = r.X;
            if (menuButtonImage != null && r.Height > 0)
            {
                e.Graphics.DrawImage(menuButtonImage, new Rectangle(r.X, r.Y, r.Height, r.Height));
                left += r.Height + panelMarginSelf;
            }
            string title = MenuButtonTitle;
            if (!String.IsNullOrEmpty(title))
                TextRenderer.DrawText(e.Graphics, title, Font, new Rectangle(left, r.Y, Math.Max(0, r.Right - left), r.Height),
                    (activated || hover) ? focusedColor : normalColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
