/*
 * Draws one workout profile as an entry in a graphic list, and gives the list a sort value for
 * each of five of the profile's figures. The constructor builds one shared rating frame on first
 * use, keeps the profile and adds five sub-items. Draw paints on top of the base item's
 * background. It adds a selection or focus tint, then a step chart of the profile's sections
 * scaled to the item's rectangle. Then come the difficulty, status icons, name, author, duration
 * and mode, per-mode averages, TSS and IF, a brand logo and a rating panel. Any exception raised
 * while painting goes to Program.ProgramError instead of leaving Draw.
 */
namespace SelraNia.UI.TrainingUI.Section
{
    using SelraNia.UI.GraphicList;
    using SelraNia.UI.GraphicList.GraphicRegionList;
    using SelraNia.UI.Panels;
    using SelraNia.UI.Tracks;
    using SelraNia.UI.Tracks.Local;
    using SelraNia.UI.Tracks.RatingControl;
    using SelraNia.UI.User;
    using Data;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Windows.Forms;
    using Training.Section;
    using Program = SelraNia.Program;
    using GraphicTracksList = SelraNia.UI.Tracks.Local.GraphicTracksList;
    using GraphicUserRegionList = SelraNia.UI.User.GraphicUserRegionList;

    public class ProfilesListItem : GraphicRegionListBackImageItem
    {
        /// <summary>
        /// Rating frame built from nine edge and corner images. It is static, so every item shares
        /// it. Draw sets its PanelSize before each use because items may differ in size.
        /// </summary>
        private static ImagePanelContent rateContent = null;
        /// <summary>
        /// Profile shown by this item. It is set once in the constructor and read by Draw and the
        /// Profile property.
        /// </summary>
        private SectionsProfile profile;
        /// <summary>
        /// Sub-items that hold only sort values (length, name, difficulty, TSS, IF). They are
        /// filled from the profile when the item is built and are not updated afterwards.
        /// </summary>
        private GraphicListSubItem subLen;
        private GraphicListSubItem subName;
        private GraphicListSubItem subDiff;
        private GraphicListSubItem subTSS;
        private GraphicListSubItem subIF;

        public ProfilesListItem(SectionsProfile prof)
        {
            // Only the first item ever constructed loads the frame images; later items reuse the
            // same static instance.
            if (rateContent == null)
            {
                rateContent = new ImagePanelContent();
                rateContent.ImageDown = GraphicTracksList.Resource.down;
                rateContent.ImageFill = GraphicTracksList.Resource.fill;
                rateContent.ImageLeft = GraphicTracksList.Resource.left;
                rateContent.ImageLeftDownCorner = GraphicTracksList.Resource.leftDown;
                rateContent.ImageLeftTopCorner = GraphicTracksList.Resource.LeftTop;
                rateContent.ImageRight = GraphicTracksList.Resource.right;
                rateContent.ImageRightDownCorner = GraphicTracksList.Resource.rightDown;
                rateContent.ImageRightTopCorner = GraphicTracksList.Resource.RightTop;
                rateContent.ImageTop = GraphicTracksList.Resource.top;
            }
            this.profile = prof;
            this.BackgroundImage = GraphicUserRegionList.Resource.BackgroundImage;
            this.subLen = new GraphicListSubItem();
            this.subName = new GraphicListSubItem();
            // Sort values are copied from the profile at construction time, so later changes to
            // the profile's sections do not change how this item sorts.
            this.subName.SortValue = prof.Name;
            this.subLen.SortValue = prof.Sections.ProfileLenght;
            this.subDiff = new GraphicListSubItem();
            this.subDiff.SortValue = profile.Sections.Difficulity;
            this.subTSS = new GraphicListSubItem();
            this.subTSS.SortValue = profile.Sections.TSS;
            this.subIF = new GraphicListSubItem();
            this.subIF.SortValue = profile.Sections.IFF;
            // Sub-items are added in the order name, length, difficulty, TSS, IF, which differs
            // from the order they were created in.
            this.Add(this.subName);
            this.Add(this.subLen);
            this.Add(this.subDiff);
            this.Add(this.subTSS);
            this.Add(this.subIF);
        }

        public SectionsProfile Profile
        {
            get
            {
                return profile;
            }
        }

        /// <summary>
        /// Paints the item into e.ClipRectangle. The base background is drawn first, so everything
        /// below is layered on top of it, and all positions are offsets from the clip rectangle's
        /// edges.
        /// </summary>
        public override void Draw(PaintEventArgs e, bool focused)
        {
            base.Draw(e, focused);
            try
            {
                Graphics g = e.Graphics;
                // Selection takes precedence over focus. A selected item gets a translucent green
                // wash, a focused but unselected one gets red, and any other item gets no tint.
                if (this.Selected)
                {
                    g.FillRectangle(new SolidBrush(Color.FromArgb(100, Color.Green)), e.ClipRectangle);
                }
                else if (focused)
                {
                    g.FillRectangle(new SolidBrush(Color.FromArgb(100, Color.Red)), e.ClipRectangle);
                }

                Font fontBold = new Font("Arial", 14, FontStyle.Bold);
                Font fontBold2 = new Font("Arial", 10, FontStyle.Bold);
                StringFormat stringFormat = new StringFormat();
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.Alignment = StringAlignment.Near;
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;

                Rectangle pr;
                // Chart area, inset 5 px on every side of the item.
                pr = new Rectangle(e.ClipRectangle.Left + 5, e.ClipRectangle.Top + 5, e.ClipRectangle.Width - 10, e.ClipRectangle.Height - 10);
                // Vertical gradient spanning the chart height. The blend overrides the start and
                // end colours with translucent red at the top, orange in the middle and green at
                // the bottom, so taller steps reach redder bands.
                LinearGradientBrush bgBrush = new LinearGradientBrush(new Point(0, pr.Top), new Point(0, pr.Bottom), Color.Red, Color.Black);
                ColorBlend blend = new ColorBlend();
                blend.Positions = new float[] { 0, 0.5f, 1f };
                blend.Colors = new Color[] { Color.FromArgb(50, Color.Red), Color.FromArgb(50, Color.Orange), Color.FromArgb(50, Color.Green) };
                bgBrush.InterpolationColors = blend;

                // Horizontal scale in pixels per unit of profile length. For example, a 600 px
                // wide chart over a length of 300 gives 2 px per unit, and a section starting at
                // 150 begins 300 px from the left edge.
                double distanceDivider = pr.Width / profile.Sections.ProfileLenght;
                // Each section adds two points, its start and its end at the same height, which
                // produces flat steps. The first and last points close the polygon along the
                // baseline. Two sections give 6 points: baseline-left, s0 start, s0 end, s1 start,
                // s1 end, baseline-right.
                PointF[] points = new PointF[profile.Sections.Count * 2 + 2];
                points[0].X = pr.Left;
                points[0].Y = pr.Bottom;
                points[points.Length - 1].X = pr.Right;
                points[points.Length - 1].Y = pr.Bottom;

                double min = 0, max = 0, dif = 0, dist = 0, koef = 0;
                // Only the listed modes draw a chart; any other mode skips straight to the icons
                // and text.
                switch (profile.SectionsMode)
                {
                    case SectionControlType.cardio:
                        min = profile.Sections.StatisticValue1.Minimum;
                        max = profile.Sections.StatisticValue1.Maximum;
                        // The value range is widened by a tenth of its span on each side so the
                        // highest and lowest steps do not touch the chart edges. A zero span is
                        // replaced by 10, giving a padding of 1. For example, min 100 and max 180
                        // become 92 and 188. With a 48 px chart this gives koef = 0.5, and a
                        // section at 140 is drawn 24 px above the bottom.
                        dif = max - min;
                        if (dif == 0)
                        {
                            dif = 10;
                        }
                        max += dif / 10;
                        min -= dif / 10;
                        koef = pr.Height / (max - min);
                        dist = 0;
                        for (int i = 0; i < profile.Sections.Count; i++)
                        {
                            points[i * 2 + 1].X = (float)(pr.Left + dist * distanceDivider);
                            // Y grows downward, so a value is plotted by subtracting its scaled
                            // height from the bottom. X uses the running distance before this
                            // section's length is added (start point) and after it (end point).
                            points[i * 2 + 1].Y = (float)(pr.Bottom - (((SectionsListItem)profile.Sections[i]).Value1 - min) * koef);
                            dist += ((SectionsListItem)profile.Sections[i]).Lenght;
                            points[i * 2 + 2].X = (float)(pr.Left + dist * distanceDivider);
                            points[i * 2 + 2].Y = points[i * 2 + 1].Y;
                        }

                        g.FillPolygon(bgBrush, points);
                        g.DrawPolygon(Pens.Gray, points);
                        break;

                    // Power, percentage-of-FTP and slope profiles are charted the same way as
                    // cardio, from StatisticValue1 and Value1.
                    case SectionControlType.power:
                    case SectionControlType.ftp:
                    case SectionControlType.slope:
                        min = profile.Sections.StatisticValue1.Minimum;
                        max = profile.Sections.StatisticValue1.Maximum;
                        dif = max - min;
                        if (dif == 0)
                        {
                            dif = 10;
                        }
                        max += dif / 10;
                        min -= dif / 10;
                        koef = pr.Height / (max - min);
                        dist = 0;
                        for (int i = 0; i < profile.Sections.Count; i++)
                        {
                            points[i * 2 + 1].X = (float)(pr.Left + dist * distanceDivider);
                            points[i * 2 + 1].Y = (float)(pr.Bottom - (((SectionsListItem)profile.Sections[i]).Value1 - min) * koef);
                            dist += ((SectionsListItem)profile.Sections[i]).Lenght;
                            points[i * 2 + 2].X = (float)(pr.Left + dist * distanceDivider);
                            points[i * 2 + 2].Y = points[i * 2 + 1].Y;
                        }

                        g.FillPolygon(bgBrush, points);
                        g.DrawPolygon(Pens.Gray, points);
                        break;

                    // Charts Value1 against the StatisticValue1 range, with the same step and
                    // scale construction as the cases above.
                    case SectionControlType.powerWeight:
                        min = profile.Sections.StatisticValue1.Minimum;
                        max = profile.Sections.StatisticValue1.Maximum;
                        if (dif == 0)
                        {
                            dif = 10;
                        }
                        max += dif / 10;
                        min -= dif / 10;
                        koef = pr.Height / (max - min);
                        dist = 0;
                        for (int i = 0; i < profile.Sections.Count; i++)
                        {
                            points[i * 2 + 1].X = (float)(pr.Left + dist * distanceDivider);
                            points[i * 2 + 1].Y = (float)(pr.Bottom - (((SectionsListItem)profile.Sections[i]).Value1 - min) * koef);
                            dist += ((SectionsListItem)profile.Sections[i]).Lenght;
                            points[i * 2 + 2].X = (float)(pr.Left + dist * distanceDivider);
                            points[i * 2 + 2].Y = points[i * 2 + 1].Y;
                        }

                        g.FillPolygon(bgBrush, points);
                        g.DrawPolygon(Pens.Gray, points);
                        break;

                    // Running draws two charts, each in half the height. The first plots Value2
                    // against StatisticValue2 in the upper half, with its baseline at the vertical
                    // middle, in solid blue. The second plots Value1 against StatisticValue1 up
                    // from the bottom in translucent red.
                    case SectionControlType.running:
                        min = profile.Sections.StatisticValue2.Minimum;
                        max = profile.Sections.StatisticValue2.Maximum;
                        if (dif == 0)
                        {
                            dif = 10;
                        }
                        max += dif / 10;
                        min -= dif / 10;
                        // Halving koef keeps each of the two series within half of the chart
                        // height.
                        koef = pr.Height / (max - min) / 2;
                        dist = 0;

                        // The same points array is reused for both series, so the two closing
                        // points are moved to the middle line here and back to the bottom before
                        // the second series.
                        points[0].Y = pr.Top + pr.Height / 2;
                        points[points.Length - 1].Y = points[0].Y;
                        for (int i = 0; i < profile.Sections.Count; i++)
                        {
                            points[i * 2 + 1].X = (float)(pr.Left + dist * distanceDivider);
                            points[i * 2 + 1].Y = (float)(pr.Bottom - pr.Height / 2 - (((SectionsListItem)profile.Sections[i]).Value2 - min) * koef);
                            dist += ((SectionsListItem)profile.Sections[i]).Lenght;
                            points[i * 2 + 2].X = (float)(pr.Left + dist * distanceDivider);
                            points[i * 2 + 2].Y = points[i * 2 + 1].Y;
                        }

                        g.FillPolygon(Brushes.Blue, points);
                        g.DrawPolygon(Pens.Gray, points);

                        min = profile.Sections.StatisticValue1.Minimum;
                        max = profile.Sections.StatisticValue1.Maximum;
                        if (dif == 0)
                        {
                            dif = 10;
                        }
                        max += dif / 10;
                        min -= dif / 10;
                        koef = pr.Height / (max - min) / 2;
                        dist = 0;

                        points[0].Y = pr.Bottom;
                        points[points.Length - 1].Y = points[0].Y;
                        for (int i = 0; i < profile.Sections.Count; i++)
                        {
                            points[i * 2 + 1].X = (float)(pr.Left + dist * distanceDivider);
                            points[i * 2 + 1].Y = (float)(pr.Bottom - (((SectionsListItem)profile.Sections[i]).Value1 - min) * koef);
                            dist += ((SectionsListItem)profile.Sections[i]).Lenght;
                            points[i * 2 + 2].X = (float)(pr.Left + dist * distanceDivider);
                            points[i * 2 + 2].Y = points[i * 2 + 1].Y;
                        }

                        g.FillPolygon(new SolidBrush(Color.FromArgb(100, Color.Red)), points);
                        g.DrawPolygon(Pens.Gray, points);
                        break;
                }

                // Bottom-left icon row. rt1 holds the difficulty badge and rt0 the clock, placed
                // above it and 4 px further in. rt4, rt3 and rt2 follow rt1 to the right with 5 px
                // gaps.
                Rectangle rt1 = new Rectangle(e.ClipRectangle.Left + 5, e.ClipRectangle.Bottom - 42, 32, 32);
                Rectangle rt0 = new Rectangle(e.ClipRectangle.Left + 9, e.ClipRectangle.Bottom - 72, 24, 24);
                Rectangle rt4 = new Rectangle(rt1.Right + 5, e.ClipRectangle.Bottom - 42, 32, 32);
                Rectangle rt3 = new Rectangle(rt4.Right + 5, rt4.Top, 32, 32);
                Rectangle rt2 = new Rectangle(rt3.Right + 5, rt3.Top, 32, 32);

                StringFormat sf2 = new StringFormat();
                sf2.LineAlignment = StringAlignment.Center;
                sf2.Alignment = StringAlignment.Center;

                Font bf = new Font("Arial", 20, FontStyle.Bold);
                g.DrawImage(Resource.bg_circle, rt1, new Rectangle(0, 0, Resource.bg_circle.Width, Resource.bg_circle.Height), GraphicsUnit.Pixel);
                // Difficulty is shown as an integer cast, so 7.9 appears as 7. It is centred in
                // the circle, nudged 2 px down.
                g.DrawString(((int)profile.Sections.Difficulity).ToString(), bf, Brushes.Black, new RectangleF(rt1.Left, rt1.Top + 2, rt1.Width, rt1.Height), sf2);

                // The heart icon appears only when the program's profile collection returns a
                // profile for this ID and the ID is positive. The lookup runs before the ID check.
                if (Program.SectionsProfiles.GetProfileByID(profile.ID) != null &&  profile.ID>0)
                {
                    g.DrawImage(Resource.icon_heart, rt4, new Rectangle(0, 0, Resource.icon_heart.Width, Resource.icon_heart.Height), GraphicsUnit.Pixel);
                }
                if (profile.Certificated)
                {
                    g.DrawImage(Resource.icon_cert, rt3, new Rectangle(0, 0, Resource.icon_cert.Width, Resource.icon_cert.Height), GraphicsUnit.Pixel);
                }
                // The video icon depends only on DownloadLink being non-empty.
                if (!string.IsNullOrEmpty(profile.DownloadLink))
                {
                    g.DrawImage(Resource.icon_video, rt2, new Rectangle(0, 0, Resource.icon_video.Width, Resource.icon_video.Height), GraphicsUnit.Pixel);
                }

                g.DrawImage(Resource.icon_clock, rt0, new Rectangle(0, 0, Resource.icon_clock.Width, Resource.icon_clock.Height), GraphicsUnit.Pixel);

                // The name occupies the top-left quarter-height, half-width band. The text blocks
                // below are chained from neighbouring rectangles: rA and rB stack under the name,
                // and rC sits right of the clock at 1.5 times their width. rD, rE and rF form a
                // label column after rC. rI, rG and rH form the value column beside it, holding
                // the average, TSS and IF respectively.
                RectangleF rf = new RectangleF(e.ClipRectangle.Left + 5, e.ClipRectangle.Top + 5, e.ClipRectangle.Width / 2, e.ClipRectangle.Height / 4);
                float dx = rf.Left + 10;
                float dy = rf.Bottom - 8;
                float dw = 90;
                RectangleF rA = new RectangleF(dx, dy, dw, e.ClipRectangle.Height / 6);
                RectangleF rB = new RectangleF(rA.Left, rA.Bottom, rA.Width, rA.Height);
                RectangleF rC = new RectangleF(rt0.Right, rt0.Top + 2, (int)(rB.Width * 1.5), rB.Height);
                RectangleF rD = new RectangleF(rC.Right, rA.Top, rA.Width, rA.Height);
                RectangleF rE = new RectangleF(rD.Left, rD.Bottom, rD.Width, rD.Height);
                RectangleF rF = new RectangleF(rE.Left, rE.Bottom, rB.Width, rB.Height);
                RectangleF rG = new RectangleF(rE.Right, rE.Top, rC.Width, rE.Height);
                RectangleF rH = new RectangleF(rF.Right, rF.Top, rC.Width, rF.Height);
                RectangleF rI = new RectangleF(rD.Right, rD.Top, rC.Width, rD.Height);
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.SmoothingMode = SmoothingMode.HighQuality;

                g.DrawString(profile.Name, fontBold, Brushes.Gold, rf, stringFormat);

                stringFormat.Alignment = StringAlignment.Near;
                Font f = new Font("Arial", 8, FontStyle.Regular);

                g.DrawString(string.Format("By {0}",profile.Author), f, Brushes.Gray, rA, stringFormat);

                 // ProfileLenght is read as seconds and formatted as a time of day from a fixed
                 // base date. For example, 5400 seconds shows as 01:30:00.
                 TimeSpan ts = TimeSpan.FromSeconds(this.Profile.Sections.ProfileLenght);
                 DateTime dt = new DateTime(1900, 1, 1, 0, 0, 0, 0).Add(ts);
                 g.DrawString(dt.ToString("HH:mm:ss"), fontBold2, Brushes.White, rC, stringFormat);

                // Mode row at the top right. The 24 px icon, a 5 px gap and 170 px of text take
                // 199 px of the 204 px offset, leaving a 5 px right margin.
                int dx2 = e.ClipRectangle.Right - 204;
                Rectangle rt = new Rectangle(dx2, e.ClipRectangle.Top + 5, 24, 24);
                RectangleF rc1 = new RectangleF(rt.Right + 5, rt.Top + 1, 170, 24);
                g.DrawString(SectionTrainingProfiles.GetWorkoutProfileTypeName(profile.SectionsMode), fontBold2, Brushes.White, rc1, stringFormat);
                g.DrawImage(Resource.icon_power, rt, new Rectangle(0, 0, Resource.icon_power.Width, Resource.icon_power.Height), GraphicsUnit.Pixel);
                // Labels in the left column are right-aligned against their values. Each mode case
                // below switches the alignment back to Near before drawing values, except slope.
                stringFormat.Alignment = StringAlignment.Far;

                // The averages label is drawn for every mode. Which values follow, and their units
                // and decimals, depend on the mode. TSS and IF use the invariant culture, while
                // the averages are formatted with the current culture.
                g.DrawString(Resource.ProfDescAverage, fontBold2, Brushes.Gold, rD, stringFormat);
                switch (profile.SectionsMode)
                {
                    case SectionControlType.cardio:
                        stringFormat.Alignment = StringAlignment.Near;
                        g.DrawString(string.Format("{0:0.0} {1}", profile.Sections.StatisticValue1.Average, Resource.HrmUnit), fontBold2, Brushes.White, rI, stringFormat);
                        break;
                    case SectionControlType.power:
                        g.DrawString("TSS", fontBold2, Brushes.Gold, rE, stringFormat);
                        g.DrawString("IF", fontBold2, Brushes.Gold, rF, stringFormat);
                        stringFormat.Alignment = StringAlignment.Near;
                        g.DrawString(string.Format("{0:0.0} W", profile.Sections.StatisticValue1.Average), fontBold2, Brushes.White, rI, stringFormat);
                        g.DrawString(profile.Sections.TSS.ToString("0.0", CultureInfo.InvariantCulture), fontBold2, Brushes.White, rG, stringFormat);
                        g.DrawString(profile.Sections.IFF.ToString("0.000", CultureInfo.InvariantCulture), fontBold2, Brushes.White, rH, stringFormat);
                        break;
                    case SectionControlType.slope:
                        g.DrawString(string.Format("{0:0.0} %", profile.Sections.StatisticValue1.Average), fontBold2, Brushes.White, rI, stringFormat);
                        g.DrawString(profile.Sections.TSS.ToString("0.0", CultureInfo.InvariantCulture), fontBold2, Brushes.White, rG, stringFormat);
                        g.DrawString(profile.Sections.IFF.ToString("0.000", CultureInfo.InvariantCulture), fontBold2, Brushes.White, rH, stringFormat);
                        break;
                    case SectionControlType.ftp:
                        g.DrawString("TSS", fontBold2, Brushes.Gold, rE, stringFormat);
                        g.DrawString("IF", fontBold2, Brushes.Gold, rF, stringFormat);
                        stringFormat.Alignment = StringAlignment.Near;
                        g.DrawString(string.Format("{0:0.0} % FTP", profile.Sections.StatisticValue1.Average), fontBold2, Brushes.White, rI, stringFormat);
                        g.DrawString(profile.Sections.TSS.ToString("0.0", CultureInfo.InvariantCulture), fontBold2, Brushes.White, rG, stringFormat);
                        g.DrawString(profile.Sections.IFF.ToString("0.000", CultureInfo.InvariantCulture), fontBold2, Brushes.White, rH, stringFormat);
                        break;
                    case SectionControlType.powerWeight:
                        g.DrawString("TSS", fontBold2, Brushes.Gold, rE, stringFormat);
                        g.DrawString("IF", fontBold2, Brushes.Gold, rF, stringFormat);
                        stringFormat.Alignment = StringAlignment.Near;
                        g.DrawString(string.Format("{0:0.00} W/kg", profile.Sections.StatisticValue1.Average), fontBold2, Brushes.White, rI, stringFormat);
                        g.DrawString(profile.Sections.TSS.ToString("0.0", CultureInfo.InvariantCulture), fontBold2, Brushes.White, rG, stringFormat);
                        g.DrawString(profile.Sections.IFF.ToString("0.000", CultureInfo.InvariantCulture), fontBold2, Brushes.White, rH, stringFormat);
                        break;
                    case SectionControlType.running:
                        stringFormat.Alignment = StringAlignment.Near;
                        // Running speed is stored in metric. For English units it is converted
                        // before display, while the second figure, StatisticValue1's average, is
                        // always shown as a percentage.
                        if (Program.Units == ProgramDataUnits.Metric)
                        {
                            g.DrawString(string.Format("{0:0.00} km/h, {1:0.00} %", profile.Sections.StatisticValue2.Average, profile.Sections.StatisticValue1.Average), fontBold2, Brushes.White, rI, stringFormat);
                        }
                        else
                        {
                            g.DrawString(string.Format("{0:0.00} mph, {1:0.00} %", ProgramDataUnit.ConvertLenghtUnit((float)profile.Sections.StatisticValue2.Average, ProgramDataUnits.Metric, ProgramDataUnits.English), profile.Sections.StatisticValue1.Average), fontBold2, Brushes.White, rI, stringFormat);
                        }
                        break;
                }

                int dx3 = rt.Left;
                // Logo area spans horizontally from the mode icon to the end of the mode text, 75
                // px high and ending 5 px above the item's bottom.
                Rectangle r = new Rectangle(dx3, e.ClipRectangle.Bottom - 80, (int)rc1.Right - rt.Left, 75);

                // The brand name is compared case-insensitively, by lowercasing, against five
                // fixed names. Any other non-empty value draws no logo.
                if (!string.IsNullOrEmpty(profile.VideoBrand))
                {
                    if (profile.VideoBrand.ToLower().CompareTo("realrides") == 0)
                    {
                        g.DrawImage(Resource.logo_realrides, r, new Rectangle(0, 0, Resource.logo_realrides.Width, Resource.logo_realrides.Height), GraphicsUnit.Pixel);
                    }
                    else if (profile.VideoBrand.ToLower().CompareTo("cyclefilm") == 0)
                    {
                        g.DrawImage(Resource.logo_cyclefilm, r, new Rectangle(0, 0, Resource.logo_cyclefilm.Width, Resource.logo_cyclefilm.Height), GraphicsUnit.Pixel);
                    }
                    else if (profile.VideoBrand.ToLower().CompareTo("sufferfest") == 0)
                    {
                        g.DrawImage(Resource.logo_sufferfest, r, new Rectangle(0, 0, Resource.logo_sufferfest.Width, Resource.logo_sufferfest.Height), GraphicsUnit.Pixel);
                    }
                    else if (profile.VideoBrand.ToLower().CompareTo("ridefit") == 0)
                    {
                        g.DrawImage(Resource.rlogo_ridefit, r, new Rectangle(0, 0, Resource.rlogo_ridefit.Width, Resource.rlogo_ridefit.Height), GraphicsUnit.Pixel);
                    }
                    else if (profile.VideoBrand.ToLower().CompareTo("epicrides") == 0)
                    {
                        g.DrawImage(Resource.logo_epicrides, r, new Rectangle(0, 0, Resource.logo_epicrides.Width, Resource.logo_epicrides.Height), GraphicsUnit.Pixel);
                    }

                }

                Font f2 = new Font("Arial", 7, FontStyle.Bold);
                // The rating panel covers the right half of the logo area, shifted 10 px left and
                // 10 px up, and is 25 px high.
                Rectangle r2 = new Rectangle(r.Right - r.Width / 2 - 10, r.Top - 10, r.Width - r.Width / 2, 25);
                // The shared frame must be resized for this item before it is drawn, since other
                // items set their own size on the same instance.
                rateContent.PanelSize = r2.Size;
                rateContent.DrawImagePanel(new PaintEventArgs(g, r2));
                // A rating below 1 or a non-positive rating count shows the "not rated" text
                // instead of stars.
                if (profile.Rating < 1 || profile.RatingCount <= 0)
                {
                    TextRenderer.DrawText(g, Resource.WorkoutNotRated, f2, r2, Color.Gold, Color.Transparent, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                else
                {
                    // Stars are drawn 2 px and 3 px inside the frame. Math.Round uses
                    // round-half-to-even by default, so a rating of 2.5 gives 2 and 3.5 gives 4.
                    RatingContent.Draw(new PaintEventArgs(g, new Rectangle(r2.X + 2, r2.Y + 3, r2.Width - 4, r2.Height - 6)), (int)Math.Round(profile.Rating));
                }
            }
            catch (Exception ex)
            {
                // Any failure while painting is handed to the program's error handler, so Draw
                // itself does not throw. Whatever was painted before the failure stays on screen.
                Program.ProgramError(ex);
            }
        }
    }
}
