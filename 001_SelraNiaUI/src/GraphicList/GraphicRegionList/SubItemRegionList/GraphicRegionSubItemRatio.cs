/*
 * A cell that draws five star outlines, fills them in proportion to RateValue and writes RateCount
 * in brackets after them. Both setters refresh the sort value through SetSortVal and then request
 * a repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.GraphicList.GraphicRegionList.SubItemRegionList
{
    /// <summary>
    /// Rating cell: five stars filled up to the rating (0 to 5) and the number of ratings.
    /// </summary>
    public class GraphicRegionSubItemRatio : GraphicRegionListSubItem
    {
        protected float rateValue = 0;
        protected int rateCount = 0;

        public GraphicRegionSubItemRatio(Font fnt)
            : base(fnt)
        {
            // This is a virtual call from the constructor, so an override runs before any derived
            // constructor body has set its own fields.
            SetSortVal();
        }

        public float RateValue
        {
            get { return rateValue; }
            set { rateValue = value; SetSortVal(); RepaintCall(); }
        }

        public int RateCount
        {
            get { return rateCount; }
            set { rateCount = value; SetSortVal(); RepaintCall(); }
        }

        protected virtual void SetSortVal()
        {
            // Sorts by the rating alone; RateCount does not affect the order unless an override
            // adds it.
            SortValue = rateValue;
        }

        public override void Draw(PaintEventArgs e, bool focused)
        {
            Rectangle r = e.ClipRectangle;
            Graphics g = e.Graphics;
            int size = Math.Max(4, Math.Min(r.Height - 4, 16));
            int y = r.Y + (r.Height - size) / 2;
            for (int i = 0; i < 5; i++)
            {
                PointF[] star = Star(new RectangleF(r.X + 2 + i * (size + 1), y, size, size));
                // The share of star i to fill, clamped to 0..1: a rating of 3.5 fills stars 0 to
                // 2, half of star 3 and none of star 4.
                float fill = Math.Max(0, Math.Min(1, rateValue - i));
                using (Pen p = new Pen(Color.Gold))
                    g.DrawPolygon(p, star);
                if (fill > 0)
                {
                    // Clips to the left fraction of the star's box so the fill stops partway;
                    // SetClip(r) afterwards puts the cell rectangle back as the clip.
                    g.SetClip(new RectangleF(r.X + 2 + i * (size + 1), y, size * fill, size), System.Drawing.Drawing2D.CombineMode.Intersect);
                    g.FillPolygon(Brushes.Gold, star);
                    g.SetClip(r);
                }
            }
            // The text starts past the five stars and their gaps: with size 16 that is 2 + 5 × 17
            // + 2 = 89 pixels.
            int left = 2 + 5 * (size + 1) + 2;
            TextRenderer.DrawText(g, "(" + rateCount.ToString() + ")", font,
                new Rectangle(r.X + left, r.Y, Math.Max(0, r.Width - left), r.Height), foreColor,
                TextFormatFlags.VerticalCenter);
        }

        private static PointF[] Star(RectangleF r)
        {
            PointF[] p = new PointF[10];
            float cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            for (int i = 0; i < 10; i++)
            {
                // Ten points 36 degrees apart, starting at the top; even points lie on the outer
                // radius (half the width) and odd points on the inner radius (a fifth of the
                // width).
                double a = Math.PI / 5 * i - Math.PI / 2;
                float rad = (i % 2 == 0) ? r.Width / 2 : r.Width / 5;
                p[i] = new PointF(cx + (float)(Math.Cos(a) * rad), cy + (float)(Math.Sin(a) * rad));
            }
            return p;
        }
    }
}
