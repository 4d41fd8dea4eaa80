/*
 * Draws a sections profile as a bar chart filling the control, then lightens the part already
 * ridden. Each section becomes a bar whose width follows its length and whose height follows its
 * Value1; setting RideTime repaints the overlay.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Training.Section;
using Device;

namespace SelraNia.UI.TrainingUI.Section.TrainingProgress
{
    /// <summary>
    /// Compleet Profile as UI Control
    /// </summary>
    public class SectionMiniProfile :  GraphicControl
    {
        /// <summary>
        /// Section Profile for paint
        /// </summary>
        private SectionsProfile profile;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p">Profile for paint</param>
        public SectionMiniProfile(SectionsProfile p) : base()
        {
            this.profile = p;
        }

        private float rideTime = 0;

        public float RideTime
        {
            get { return rideTime; }
            // Invalidate forces OnPaint, so the ridden overlay follows each new value.
            set { rideTime = value; Invalidate(); }
        }

        /// <summary>
        /// Paints the section profile and the already ridden part
        /// </summary>
        /// <param name="e">Paint Event Arguments</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Pixels per length unit, e.g. Width 400 and ProfileLenght 2000 give 0.2.
            float scale = (float)Width / (float)profile.Sections.ProfileLenght;
            // The largest value fills only 1/1.2 of the height, leaving headroom: Height 120 and
            // Maximum 100 give 1 pixel per unit.
            float scaleY = (float)Height / ((float)profile.Sections.StatisticValue1.Maximum * 1.2f);

            float pos = 0;
            Graphics g = e.Graphics;

            foreach (SectionsListItem s in profile.Sections)
            {
                // Bars stand on the bottom edge; the top is Height minus the scaled value.
                RectangleF rectF = new RectangleF(pos, Height - (float)s.Value1 * scaleY, scale * (float)s.Lenght, (float)s.Value1 * scaleY);

                // Zero-size sections are not drawn, but pos still advances by their length.
                if (rectF.Width != 0 && rectF.Height != 0)
                {
                    // The gradient spans each bar's own top to bottom, so every bar shows the full
                    // red-to-green blend whatever its height; InterpolationColors replace the two
                    // start colors.
                    LinearGradientBrush lgbrush = new LinearGradientBrush(new Point(0, (int)rectF.Top), new Point(0, (int)rectF.Bottom), Color.Red, Color.Black);
                    ColorBlend cb = new ColorBlend();
                    cb.Positions = new float[] { 0, 0.5f, 1 };
                    cb.Colors = new Color[] {
												Color.FromArgb (150,Color.Red),
												Color.FromArgb (150,Color.Orange),
												Color.FromArgb (150,Color.Green)};
                    lgbrush.InterpolationColors = cb;

                    g.FillRectangle(lgbrush, rectF);
                    g.DrawRectangle(Pens.Black, rectF.X, rectF.Y, rectF.Width, rectF.Height);
                }
                // Bars are laid out side by side by accumulating their widths.
                pos += scale * (float)s.Lenght;
            }

            {
                // RideTime shares the section length scale, e.g. 500 × 0.2 = 100 pixels.
                int width = (int)Math.Round(rideTime * scale);

                if (width > 0)
                {
                    Rectangle rect = new Rectangle(0, 0, width, Height);
                    g.FillRectangle(new SolidBrush(Color.FromArgb(140, Color.White)), rect);
                }
            }
        }
    }
}
