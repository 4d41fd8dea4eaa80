/*
 * A cell that draws a flat check box followed by its text, and keeps its sort value equal to the
 * check state so sorting follows the mark.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.GraphicList.GraphicRegionList.SubItemRegionList
{
    /// <summary>
    /// Cell that shows a check mark (and its text); it sorts by the mark.
    /// </summary>
    public class GraphicRegionListSubItemCheck : GraphicRegionListSubItem
    {
        private bool check;

        public GraphicRegionListSubItemCheck(Font fnt, bool isChecked)
            : base(fnt)
        {
            // Set through the property so the sort value and the repaint are in place from
            // creation.
            Checked = isChecked;
        }

        public bool Checked
        {
            get { return check; }
            set
            {
                check = value;
                SortValue = value;
                RepaintCall();
            }
        }

        public override void Draw(PaintEventArgs e, bool focused)
        {
            Rectangle r = e.ClipRectangle;
            // The box side is the cell height less 6, kept within 4 to 14: height 20 gives 14, and
            // height 8 gives 4.
            int size = Math.Max(4, Math.Min(r.Height - 6, 14));
            Rectangle box = new Rectangle(r.X + 2, r.Y + (r.Height - size) / 2, size, size);
            ControlPaint.DrawCheckBox(e.Graphics, box, check ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
            if (!String.IsNullOrEmpty(Text))
                TextRenderer.DrawText(e.Graphics, Text, font,
                    new Rectangle(box.Right + 3, r.Y, Math.Max(0, r.Right - box.Right - 3), r.Height), foreColor, TextFormat);
        }
    }
}
