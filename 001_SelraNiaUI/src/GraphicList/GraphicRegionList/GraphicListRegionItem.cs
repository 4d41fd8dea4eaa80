/*
 * Provides list items that paint themselves and react to the mouse, for a list that draws each
 * item in its own region. Draw records the clip rectangle it is given, which DrawRectangle
 * exposes, so overrides call the base first. Repaint raises onRepaintNeed so subscribers can
 * redraw the item.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SelraNia.UI.GraphicList.GraphicRegionList
{
    public class GraphicRegionListItem:GraphicListItem
    {
        protected Rectangle rectDraw = Rectangle.Empty;

        public GraphicRegionListItem() { }
        public event GraphicListItemAction onRepaintNeed;
        protected void Repaint()
        {
            if (onRepaintNeed != null)
                onRepaintNeed(this);
        }

        #region Drawing events
        public Rectangle DrawRectangle
        {
            get { return rectDraw; }
        }
        public virtual void Draw(PaintEventArgs e, bool focused) { rectDraw = e.ClipRectangle; }
        public virtual void MouseEnter() { }
        public virtual void MouseLeave() { }
        public virtual void MouseMove(MouseEventArgs e) { }
        /// <summary>
        /// Pressing the item selects it; an override that skips the base method does not.
        /// </summary>
        public virtual void MouseDown(MouseEventArgs e) { Selected = true; }
        public virtual void MouseUp(MouseEventArgs e) { }

        #endregion
    }

    public class GraphicRegionListBackImageItem:GraphicRegionListItem
    {
        Image backImage;
        public Image BackgroundImage { get { return backImage; } set { backImage = value; } }

        public override void Draw(PaintEventArgs e, bool focused)
        {
            base.Draw(e, focused);
            if (backImage != null)
            {
                // The image is tiled over the clip rectangle only, with the tiles aligned to the
                // graphics origin.
                TextureBrush tb = new TextureBrush(backImage);
                tb.WrapMode = WrapMode.Tile;
                e.Graphics.FillRectangle(tb, e.ClipRectangle);
            }
        }
    }
}
