/*
 * A combo box that paints each entry itself: a light-blue background for the focused row or white
 * otherwise, then an optional square image the height of the row, then the text beside it. Items
 * that don't implement IGraphicComboItem are wrapped in a GraphicComboItem built from their
 * ToString().
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SelraNia.UI.GraphicCombo
{
    public class GraphicCombo : ComboBox
    {
        public GraphicCombo()
            : base()
        {
            // Fixed owner drawing makes the control call OnDrawItem for each visible row, all at
            // one item height.
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }

        bool drawImages = true;

        bool DrawImages
        {
            get { return drawImages; }
            set
            {
                drawImages = value;
                this.Invalidate();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index == -1) return;

            Graphics g = e.Graphics;
            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                g.FillRectangle(Brushes.LightBlue, e.Bounds);
            else
                g.FillRectangle(Brushes.White, e.Bounds);

            object item = Items[e.Index];

            IGraphicComboItem graphicItem = (item as IGraphicComboItem);
            if (graphicItem == null)
                graphicItem = new GraphicComboItem(item.ToString());

            int left_space = 0;

            if (drawImages)
            {
                Image img = graphicItem.DrawImage;
                if (img != null)
                    g.DrawImage(img, new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Height, e.Bounds.Height), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                // Text is shifted by the row height even when the item has no image, so all text
                // lines up; for example, a 16-pixel row starts its text at Left + 16.
                left_space += e.Bounds.Height;
            }

            if (!String.IsNullOrEmpty(graphicItem.DrawString))
                TextRenderer.DrawText(g, graphicItem.DrawString, this.Font, new Rectangle(e.Bounds.Left + left_space, e.Bounds.Top, e.Bounds.Width - left_space, e.Bounds.Height), this.ForeColor, Color.Transparent, TextFormatFlags.VerticalCenter);


            base.OnDrawItem(e);
            GC.Collect();
        }

    }
}
