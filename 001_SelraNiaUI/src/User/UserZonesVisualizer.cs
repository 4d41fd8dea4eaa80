/*
 * Draws a training profile's zones as stacked horizontal bands, filled from the bottom of the
 * control upward. The scale runs from zero, or from the first border if that is negative, up to
 * the border of the fifth zone, or the last zone if there are fewer. The TrainingProfile setter
 * moves the stored change handler from the old profile to the new one, so each profile change
 * repaints the control, and Dispose detaches it. Painting fills each band with a semi-transparent
 * solid or gradient brush, labels it when there is room, and then draws a frame.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;
using System.Drawing.Drawing2D;
using Data.User;

namespace SelraNia.UI.User
{
    /// <summary>
    /// This class is used to draw the user's training zones as colored bands.
    /// </summary>
    public class UserZonesVisualizer : GraphicPanel
    {
        protected TrainingProfile profile;

        /// <summary>
        /// The handler is created once in the constructor, so the setter and Dispose detach the
        /// same delegate they attached.
        /// </summary>
        TrainingProfileAction changeHandler;

        bool solidColor = true;

        /// <summary>
        /// This is the fraction of Width by which the fills extend past the control. For example,
        /// 0.5 with Width 200 gives fills 300 pixels wide.
        /// </summary>
        float backColorGrade;

        public float BackClolorGrade
        {
            get { return backColorGrade; }
            set
            {
                backColorGrade = value;
                Invalidate();
            }
        }
        public bool SolidColor
        {
            get { return solidColor; }
            set
            {
                solidColor = value;
                Invalidate();
            }
        }

        public TrainingProfile TrainingProfile
        {
            get
            {
                return profile;
            }
            set
            {

                // Unsubscribe from the old profile first, so that it stops repainting this
                // control.
                if (profile != null)
                {
                    profile.OnChange -= changeHandler;
                }

                profile = value;
                if (profile != null)
                {
                    profile.OnChange += changeHandler;
                }
                Invalidate();
            }
        }
        void profile_OnChange(TrainingProfile prof)
        {
            Invalidate();
        }

        protected override void Dispose( bool disposing )
        {
            if (profile != null)
            {
                profile.OnChange -= changeHandler;
                profile = null;
            }
            base.Dispose( disposing );
        }

        public UserZonesVisualizer()
        {
            changeHandler = new TrainingProfileAction(profile_OnChange);
        }

        protected override void OnPaint(PaintEventArgs e)
        {

            base.OnPaint(e);
            if (profile == null) return;
            // determino il massimo
            float max = (profile.Zones)[Math.Min(4, (profile.Zones).Count - 1)].BorderValue;
            float min = (profile.Zones)[0].BorderValue;
            // The bottom of the scale is zero unless the first border is below zero.
            if (min > 0) min = 0;

            float diff = max - min;

            float from = min;

            int yto = Height;
            float absDiff;
            int height;
            foreach (TrainingProfileZone z in profile.Zones)
            {
                // Stop after five zones to match the scale taken from the fifth zone.
                if (((profile.Zones).IndexOf(z)) == 5)
                    break;


                absDiff = z.BorderValue - from;
                height = yto;
                // Band height is proportional to the zone's span. For example, with Height 100, a
                // scale of 0 to 200, and a zone from 0 to 50, yto moves up by 25 pixels.
                yto -= (int)Math.Round(Height / diff * absDiff);

                // The last zone in the list is stretched to the top, so rounding leaves no gap
                // above it.
                if (((profile.Zones).IndexOf(z)) == ((profile.Zones).Count - 1))
                    yto = 0;

                Rectangle rc = new Rectangle(0, yto, (int)(Width + (backColorGrade * Width)),
                    height - yto);

                Brush b = new SolidBrush(Color.FromArgb(100, z.Color));

                if (!solidColor)
                    b = new LinearGradientBrush(new Point(0, yto), new Point(rc.Right, yto),
                        Color.FromArgb(100, z.Color), BackColor);


                e.Graphics.FillRectangle(b, rc);

                rc = new Rectangle(0, yto, Width, height - yto);

                Size textSize = TextRenderer.MeasureText(string.Format("{0} {1:0} - {2:0}", z.ShortName, from, z.BorderValue),
                    Font);

                // Draw the label only if the band is at most 2 pixels shorter than the text.
                if (rc.Height >= textSize.Height - 2)
                    TextRenderer.DrawText(e.Graphics, string.Format("{0} {1:0} - {2:0}", z.ShortName, from, z.BorderValue),
                        Font, rc, ForeColor, Color.Transparent,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);



                // The next band's label starts from this zone's border.
                from = z.BorderValue;

            }
            // In gradient mode the frame keeps a solid left edge and fades the top and bottom
            // lines from black to BackColor.
            if (solidColor)
                e.Graphics.DrawRectangle(Pens.Black, ClientRectangle);
            else
            {

                Brush bb = new LinearGradientBrush(new Point(0, 0), new Point(
                    (int)(Width + (backColorGrade * Width)), 0), Color.Black, BackColor);


                e.Graphics.DrawLine(Pens.Black, new Point(0, 0), new Point(0, Height));
                e.Graphics.FillRectangles(bb, new Rectangle[] { new Rectangle(0, 0, 
                                                                (int) (Width + (backColorGrade * Width)), 1), 
                                                                new Rectangle(0,Height-1, 
                                                                (int) (Width + (backColorGrade * Width)), 1) });


            }
        }

    }
}
