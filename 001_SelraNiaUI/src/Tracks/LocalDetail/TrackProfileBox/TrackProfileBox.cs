/*
 * Draws a track's altitude profile as a filled polygon, with altitude grid lines and distance
 * ticks. A derived control adds a draggable position marker and icons for the track's interesting
 * points. Assigning Track subscribes to the track's altitude and interesting-point lists. New
 * tracks, resizes and altitude changes run LoadTrackData, which turns the altitude points into a
 * cached pixel polygon and the MinTop/MaxTop range; painting only reads these cached values. The
 * derived control places its marker with that same range, so its LoadTrackData override calls the
 * base first.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

using Data;
using Data.Track;

using SelraNia.UI.Panels;

namespace SelraNia.UI.Tracks.LocalDetail.TrackProfileBox
{
    /// <summary>
    /// Profile panel: it keeps a pixel polygon and an altitude range built from the current track,
    /// and repaints from them.
    /// </summary>
    public class TrackProfileBox : GraphicPanel
    {
        /// <summary>
        /// Null means nothing is drawn. Set it only through Track so that event subscriptions stay
        /// paired.
        /// </summary>
        protected Track track;
        
        /// <summary>
        /// Kept in fields so that the same delegate instances are attached in the Track setter and
        /// detached there or in Dispose.
        /// </summary>
        private TrackPoint.TrackPointAction altPointHandler;
        private TrackPoint.TrackPointAction interestPointHandler;

        /// <summary>
        /// Background colour used to clear the whole panel before the profile is filled.
        /// </summary>
        protected Color clrIn = Color.FromArgb(85, 85, 85);
        protected Color clrProfile = Color.FromArgb(105,182,54);
        /// <summary>
        /// Used for the polygon outline, its fading shadow lines, grid ticks, dashed altitude
        /// lines, distance ticks and the outer border.
        /// </summary>
        protected Color clrRamecek = Color.FromArgb(66, 66, 66);

        /// <summary>
        /// The first and last entries sit on the bottom edge, so filling the polygon shades the
        /// area under the altitude curve. It is an empty array when the track has fewer than two
        /// altitude points.
        /// </summary>
        protected PointF[] pnts;
        /// <summary>
        /// Visible altitude range after padding and rounding to hundreds; both are 0 when the track
        /// has too few points. The derived control reads them to place its marker.
        /// </summary>
        protected int MaxTop;
        protected int MinTop;

        /// <summary>
        /// Each colour setter invalidates so the change shows on the next paint.
        /// </summary>
        public Color ColorProfile { get { return clrProfile; } set { clrProfile = value; Invalidate(); } }
        public Color ColorBorder { get { return clrRamecek; } set { clrRamecek = value; Invalidate(); } }        
        public Color ColorIn { get { return clrIn; } set { clrIn = value; Invalidate(); } }

        public TrackProfileBox()
        {
            altPointHandler = new TrackPoint.TrackPointAction(AltitudePointsAction);
            interestPointHandler = new TrackPoint.TrackPointAction(InterestingPointsAction);
        }

        /// <summary>
        /// Rebuilds MinTop, MaxTop and pnts from the track and the current size. Distance is scaled
        /// to the full width and altitude to the padded range, then a repaint is requested.
        /// </summary>
        protected virtual void LoadTrackData()
        {
            if (track == null) return;

            MaxTop = (int)track.MaxAltitude;
            MinTop = (int)track.MinAltitude;

            // The last pixel row and column, so points land inside the client area.
            int w = Width - 1;
            int h = Height - 1;

            //если меньше 2-х точек это не тот вид пути который нам нужен
            if (track.AltitudePoints.Count < 2)
            {
                // Both bounds are zeroed so nothing downstream works with a stale range;
                // DrawProfile skips the empty array.
                MaxTop = 0;
                MinTop = 0;

                pnts = new PointF[0];
                return;
            }

            // The last altitude point's distance, truncated to int, is taken as the horizontal
            // extent that maps to width w.
            int xZ = (int)track.AltitudePoints[track.AltitudePoints.Count - 1].Distance;

            //переключаем местами если неправильно
            int temp;
            // Keeps MinTop at or below MaxTop even if the track reports its bounds reversed.
            if (MaxTop < MinTop)
            {
                temp = MaxTop;
                MaxTop = MinTop;
                MinTop = temp;
            }

            //если высота весьма мала, то отстраиваем от 0
            int delta = MaxTop - MinTop;
            // Flat tracks get a span of at least 1000 above the minimum, so small bumps are not
            // stretched over the full height.
            if (delta < 1000)
            {
                delta = 1000;
                MaxTop = MinTop + 1000;
            }
            // The padding uses the span before rounding. Example: min 150, max 2400 gives delta
            // 2250 and padding 450, so the bounds become -300 and 2850, and rounding turns them
            // into -300 and 2900.
            int deltaCopy = delta;

            //расширяем границы, чтоб было видно
            MinTop -= deltaCopy / 5;
            MaxTop += deltaCopy / 5;
            //округляем большее
            MinTop = (MinTop / 100) * 100;
            // Integer division truncates, so MinTop is cut to a multiple of 100 and MaxTop, if not
            // already a multiple, is raised to the next one.
            if (MaxTop % 100 != 0)
                MaxTop = ((MaxTop / 100) + 1) * 100;

            //новый дельта
            delta = MaxTop - MinTop;

            // Pixels per unit of distance and per unit of altitude over the rounded range.
            float xKoef = (float)w / (float)xZ;
            float yKoef = (float)h / (float)delta;

            // One slot per altitude point plus the two bottom corners that close the polygon.
            pnts = new PointF[1 + track.AltitudePoints.Count + 1];

            //выстраиваем точки и пол
            pnts[0].Y = h - 1;
            // Bottom-left corner that starts the filled area.
            pnts[0].X = 0;

            int i = 1;
            foreach (AltitudePoint aPoint in track.AltitudePoints)
            {
                pnts[i].X = (float)(aPoint.Distance * xKoef);
                // Screen Y grows downward, so the altitude offset above MinTop is subtracted from
                // the bottom row h.
                pnts[i].Y = (float)(h - ((aPoint.Altitude - MinTop) * yKoef));
                i++;
            }

            // Bottom-right corner that closes the filled area.
            pnts[pnts.Length - 1].X = w - 1;
            pnts[pnts.Length - 1].Y = h - 1;

            // The cached points changed, so the panel must repaint.
            Invalidate();
        }

        /// <summary>
        /// Setting a new track moves all five list subscriptions from the old track to the new one
        /// and rebuilds the polygon.
        /// </summary>
        public virtual Track Track
        {
            get { return track; }
            set
            {
                // Reassigning the same track returns here, so handlers are never attached twice.
                if (track == value) return;

                if (track != null)
                {
                    track.AltitudePoints.PointAdded -= altPointHandler;
                    track.AltitudePoints.TrackPointEditEnd -= altPointHandler;
                    track.InterestingPoints.PointAdded -= interestPointHandler;
                    track.InterestingPoints.PointChanged -= interestPointHandler;
                    track.InterestingPoints.PointDeleted -= interestPointHandler;
                    // Cleared here so that a null value leaves the control with no track after the
                    // old handlers are removed.
                    track = null;
                }

                if (value != null)
                {
                    track = value;
                    track.AltitudePoints.PointAdded += altPointHandler;
                    track.AltitudePoints.TrackPointEditEnd += altPointHandler;
                    track.InterestingPoints.PointAdded += interestPointHandler;
                    track.InterestingPoints.PointChanged += interestPointHandler;
                    track.InterestingPoints.PointDeleted += interestPointHandler;
                }

                // Also runs for null, where LoadTrackData returns at once and DrawProfile then
                // draws nothing because the track is null.
                LoadTrackData();
            }
        }

        /// <summary>
        /// Interesting points are not part of the cached polygon; they are read from the track
        /// during paint, so a repaint is enough.
        /// </summary>
        private void InterestingPointsAction(TrackPoint p)
        {
            Invalidate();
        }

        /// <summary>
        /// Detaches from the track's lists so the track no longer holds delegates to this disposed
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (track != null)
            {
                track.AltitudePoints.PointAdded -= altPointHandler;
                track.AltitudePoints.TrackPointEditEnd -= altPointHandler;
                track.InterestingPoints.PointAdded -= interestPointHandler;
                track.InterestingPoints.PointChanged -= interestPointHandler;
                track.InterestingPoints.PointDeleted -= interestPointHandler;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// While the altitude list reports EditMode, the cached polygon is left as it is and only a
        /// repaint is asked for. A later event that arrives with EditMode off rebuilds it.
        /// </summary>
        private void AltitudePointsAction(TrackPoint p)
        {
            if (!track.AltitudePoints.EditMode)
            {
                LoadTrackData();
            }
            Invalidate();
        }

        /// <summary>
        /// Point coordinates depend on Width and Height, so every resize rebuilds them.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            LoadTrackData();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawProfile(e);
        }

        /// <summary>
        /// Paints the filled profile, its outline, altitude labels with dashed lines, six distance
        /// ticks and a border, all from the cached pnts and MinTop/MaxTop.
        /// </summary>
        protected virtual void DrawProfile(PaintEventArgs e)
        {
            if (track == null)
                return;

            if (pnts == null)
                return;

            // An empty array from a track with fewer than two altitude points ends drawing here.
            if (pnts.Length < 2)
                return;

            Graphics gr = e.Graphics;

            SolidBrush b = new SolidBrush(clrProfile);
            gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // The background is cleared before filling, so anything the base paint drew in this
            // area is covered.
            gr.Clear(clrIn);
            gr.FillPolygon(b, pnts);

            gr.SmoothingMode = SmoothingMode.AntiAlias;
            gr.CompositingQuality = CompositingQuality.HighQuality;
            gr.DrawPolygon(new Pen(clrRamecek, 1), pnts);
            // The profile line is drawn again one and two pixels higher with alpha 100 and then
            // 20, which gives a fading edge above the curve. The final +2 undoes both shifts.
            gr.TranslateTransform(0, -1);
            gr.DrawLines(new Pen(Color.FromArgb(100, clrRamecek), 1), pnts);
            gr.TranslateTransform(0, -1);
            gr.DrawLines(new Pen(Color.FromArgb(20, clrRamecek), 1), pnts);
            gr.TranslateTransform(0, +2);

            // The row height of this font sets how many altitude labels fit vertically.
            Font f = new Font("Arial", 11, FontStyle.Bold);
            int height = TextRenderer.MeasureText("test", f).Height;

            //рисуем линии особые и высоту
            int intvA = 100;
            // Number of label lines strictly between MinTop and MaxTop; the -1 leaves out the line
            // at the top edge.
            int countA = (MaxTop - MinTop) / intvA - 1;
            // The step grows by 100 until all labels, each with 2 px spacing, fit in the height.
            // Example: range 1400, height 150, text height 18. A step of 100 gives 13 lines
            // needing 260 px, so the step becomes 200, which gives 6 lines needing 120 px, and the
            // loop stops.
            while ((height + 2) * countA >= Height)
            {
                intvA += 100;
                countA = (MaxTop - MinTop) / intvA - 1;
            }

            int curA = MinTop + intvA;
            // Pixel distance between neighbouring altitude lines.
            float curY = ((float)Height / (float)(MaxTop - MinTop)) * intvA;
            // The first line sits one interval above the bottom edge.
            int startY = Height - (int)curY;

            Pen pc = new Pen(Color.FromArgb(100, clrRamecek), 1);
            pc.DashStyle = DashStyle.Dash;

            for (int i = 0; i < countA; i++)
            {
                // The label box is centered vertically on the line and starts 4 px from the left,
                // after the short tick.
                Rectangle rectText = new Rectangle(4, startY - height / 2, Width, height);

                StringFormat sf = new StringFormat();
                sf.LineAlignment = StringAlignment.Center;

                string text = null;
                if (Program.Units == ProgramDataUnits.Metric)
                {
                    text = curA.ToString("0 m");
                }
                else
                {
                    // Grid values are metric altitudes; in English units only the label text is
                    // converted to feet, and the line positions stay the same.
                    float value = ProgramDataUnit.ConvertHeightUnit(curA, ProgramDataUnits.Metric, ProgramDataUnits.English);
                    text = value.ToString("0 ft");
                }
                // The returned size is used to start the dashed line after the label instead of
                // through it.
                Size edges = GraphicLabel.DrawInto(new PaintEventArgs(e.Graphics, rectText), text, f,
                    GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.TOP, true, Color.White, Color.Black, sf);

                gr.DrawLine(new Pen(clrRamecek, 1), new Point(0, startY), new Point(4, startY));
                gr.DrawLine(pc, new Point(rectText.Left + edges.Width, startY), new Point(Width, startY));

                // Moves up one interval, both on screen and in altitude.
                startY -= (int)curY;
                curA += intvA;
            }

            int lineX = 6;
            // Six ticks split the width into seven equal parts. Example: width 700 and distance
            // 14000 give ticks at x = 100…600 labelled 2.00 km to 12.00 km.
            int xPlusStart = Width / (lineX + 1);

            // Track distance covered by each part, in the same units as Distance; the km labels
            // divide it by 1000.
            float cur = (float)(track.Distance / (lineX + 1));

            int xStart = xPlusStart;

            float curXDistance = cur;

            for(int i = 0; i < lineX; i++)
            {
                string text = null;
                if (Program.Units == ProgramDataUnits.Metric)
                {
                    text = ((double)(curXDistance / 1000f)).ToString("0.00 km");
                }
                else
                {
                    text = ProgramDataUnit.ConvertLenghtUnit(curXDistance / 1000f, ProgramDataUnits.Metric, ProgramDataUnits.English).ToString("0.00 mi");
                }
                // A wide box centered on the tick, with bottom alignment, so the label sits 4 px
                // above the bottom edge whatever its length.
                Rectangle rectLineText = new Rectangle(xStart - 200, Height - 200, 400, 200 - 4);

                StringFormat sfLineText = new StringFormat();
                sfLineText.LineAlignment = StringAlignment.Far;
                sfLineText.Alignment = StringAlignment.Center;

                GraphicLabel.DrawInto(new PaintEventArgs(e.Graphics, rectLineText), text, f,
                    GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.TOP, true, Color.White, Color.Black, sfLineText);
                
                // A 6 px tick rising from the bottom edge at each division.
                gr.DrawLine(new Pen(clrRamecek, 2), new Point(xStart, Height), new Point(xStart, Height - 6));

                xStart += xPlusStart;
                curXDistance += cur;
            }
            

            // Drawn last so the border stays on top of fill and labels.
            gr.DrawRectangle(new Pen(clrRamecek), new Rectangle(0,0, Width - 1, Height - 1));

            gr.SmoothingMode = SmoothingMode.None;
        }
    }

    /// <summary>
    /// Adds a position marker that follows TrackPosition, info popups, and icons for interesting
    /// points that can be hovered and clicked.
    /// </summary>
    public class TrackProfileBoxPosition : TrackProfileBox
    {
        /// <summary>
        /// Raised with null event args whenever the position is set or the track data is reloaded.
        /// </summary>
        public event EventHandler onPositionChange;
        public event InterestingPointAction OnInterestingPointSelect;

        /// <summary>
        /// 11×11 marker box around the current position, in client pixels; it is rebuilt by
        /// SetPointRect.
        /// </summary>
        private Rectangle rectPos = Rectangle.Empty;

        /// <summary>
        /// When off, the marker is not drawn and cannot be dragged, though TrackPosition still
        /// updates.
        /// </summary>
        private bool displayPosition = true;
        public bool DisplayPosition
        {
            get { return displayPosition; }
            set { if (displayPosition == value)
                return;

                displayPosition = value;
                Invalidate();
            }
        }


        /// <summary>
        /// True while the cursor is over the marker.
        /// </summary>
        bool focused = false;

        /// <summary>
        /// True while the marker is being dragged; it is set in OnMouseDown and cleared in
        /// OnMouseUp.
        /// </summary>
        bool clicked = false;

        //выбранная интересующая точка
        private InterestingPoint focPnt = null;

        /// <summary>
        /// The setter does not invalidate, so a new value shows on the next repaint.
        /// </summary>
        private bool drawInterestFull = false;
        public bool DisplayFullInterestPoint { get { return drawInterestFull; } set { drawInterestFull = value; } }

        /// <summary>
        /// Without a drag, finds the hovered interesting-point icon and marker hover state,
        /// repaints only when these change, and sets the hand cursor. During a drag, sets the
        /// position from the cursor X.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (track == null)
                return;

            if (!clicked)
            {
                InterestingPoint oldPnt = focPnt;
                focPnt = null;

                //проверяем положение курсора, если водим по точкам, то выводим рамку вокруг точки
                foreach (InterestingPoint p in track.InterestingPoints)
                {
                    // An icon's X is its share of the track distance times the control width.
                    float x = (float)(p.Distance / track.Distance) * Width;
                    // Matches the 24×24 icon area drawn at the top in OnPaint, starting 2 px down.
                    Rectangle rect = new Rectangle((int)x - 12, 2, 24, 24);

                    if (rect.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1)))
                    {
                        // The loop does not stop, so when icons overlap the last point in the list
                        // wins.
                        focPnt = p;
                    }
                }
                if (focPnt != oldPnt)
                {
                    //точка изменилась
                    Invalidate();
                }

                if (rectPos.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1)))
                {
                    if (!focused)
                    {
                        focused = true;
                        Invalidate();
                    }
                }
                else
                {
                    if (focused)
                    {
                        focused = false;
                        Invalidate();
                    }
                }
                // Hand cursor whenever something under the cursor reacts to a press.
                if (focPnt != null || focused)
                {
                    Cursor = Cursors.Hand;
                }
                else
                {
                    Cursor = Cursors.Default;
                }

                // Hover handling ends here so the drag code below runs only while clicked is true.
                return;
            }

            //если включен режим перетаскивания, то следует расчитать положение курсора по графику
            if (displayPosition)
                TrackPosition = ((float)e.X / (float)Width) * track.Distance;
        }

        /// <summary>
        /// Finishes a drag; OnMouseMove runs once more while clicked is still true, so the release
        /// X becomes the final position.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (clicked)
            {
                // After clicked is cleared, the next move goes back to hover handling.
                OnMouseMove(e);
                clicked = false;
            }
        }

        /// <summary>
        /// Clears both hover states and the hand cursor when the pointer leaves the control.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (focused)
            {
                focPnt = null;
                focused = false;
                Cursor = Cursors.Default;
                Invalidate();
            }
            
            if (focPnt != null)
            {
                focPnt = null;
                Cursor = Cursors.Default;
                Invalidate();
            }
        }

        /// <summary>
        /// A hovered interesting point is reported to subscribers and does not start a drag.
        /// Otherwise a drag starts only over the marker and only when the marker is displayed.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (focPnt != null)
            {
                if (OnInterestingPointSelect != null)
                    OnInterestingPointSelect(focPnt);

                return;
            }

            if (!focused) return;
            if (!displayPosition)
                return;

            clicked = true;
        }

        /// <summary>
        /// Runs the base rebuild first so that MinTop and MaxTop are current before the marker
        /// rectangle is computed from them.
        /// </summary>
        protected override void LoadTrackData()
        {
            base.LoadTrackData();

            if (track == null) return;

            // After the track shortens, the position is clamped to its end.
            if (position > track.Distance)
            {
                position = track.Distance;
            }
            
            // Altitude and marker box are recomputed, since the range or size may have changed.
            SetPointRect();

            if(displayPosition)
                Invalidate();

            // Listeners are notified even when the position itself did not change.
            if (onPositionChange != null)
                onPositionChange(this, null);
        }

        /// <summary>
        /// Distance along the track; it stays within 0 and track.Distance.
        /// </summary>
        private double position = 0;//Расстояние в метрах
       
        /// <summary>
        /// Filled by SetPointRect from the track at the current position; OnPaint shows it and
        /// draws nothing more when it is NaN.
        /// </summary>
        private double altitude = 0;//Высота над уровнем моря

        /// <summary>
        /// Values outside 0 and the track distance are ignored, not clamped, so a drag past either
        /// edge leaves the last valid position.
        /// </summary>
        public double TrackPosition
        {
            get { return position; }
            set
            {
                if (track == null)
                    return;

                if (position == value) return;//ничего не изменилось

                if (value < 0 || value > track.Distance)
                    return;

                position = value;

                SetPointRect();

                if(displayPosition)
                {
                    Invalidate();
                }
                
                if (onPositionChange != null)
                    onPositionChange(this, null);
            }
        }


        /// <summary>
        /// Draws, on top of the profile, the marker with crosshair and info box, then
        /// interesting-point icons with vertical stems, then the name popup for a hovered point.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (track == null)
                return;

            if (track.AltitudePoints.Count < 2)
                return;

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            Font f = new Font("Arial", 10, FontStyle.Bold);
            
            Pen lp = new Pen(Color.FromArgb(100, Color.Black), 1);

            // A NaN altitude ends painting here, so icons and the name popup are not drawn either.
            if (double.IsNaN(altitude))
                return;

            //отображаем положение курсора на профиле
            if (displayPosition && rectPos.Left > -6)
            {
                // Crosshair lines through the marker center across the whole control.
                e.Graphics.DrawLine(Pens.Black, new Point(rectPos.Left + rectPos.Width / 2 + 1,
                    0), new Point(rectPos.Left + rectPos.Width / 2 + 1, Height));
                e.Graphics.DrawLine(Pens.Black, new Point(0, rectPos.Top + rectPos.Height / 2 + 1),
                    new Point(Width, rectPos.Top + rectPos.Height / 2 + 1));

                // The marker turns gold while hovered, which signals it can be dragged.
                if (!focused)
                    e.Graphics.FillEllipse(new SolidBrush(Color.FromArgb(255, Color.Red)), rectPos);
                else
                    e.Graphics.FillEllipse(new SolidBrush(Color.FromArgb(255, Color.Gold)), rectPos);

                e.Graphics.DrawEllipse(new Pen(Color.FromArgb(255, Color.Black)), rectPos);
                e.Graphics.DrawEllipse(new Pen(Color.FromArgb(100, Color.Black)), new Rectangle(rectPos.Left + 1, rectPos.Top + 1, rectPos.Width - 2, rectPos.Height - 2));
                e.Graphics.DrawEllipse(new Pen(Color.FromArgb(100, Color.Black)), new Rectangle(rectPos.Left - 1, rectPos.Top - 1, rectPos.Width + 2, rectPos.Height + 2));

                Point drawPoint = new Point(rectPos.Left + rectPos.Width / 2 + 1, rectPos.Top + rectPos.Height / 2 + 1);

                string info = null; 

                if (Program.Units == ProgramDataUnits.Metric)
                {
                    info = String.Format("{0:0.00} km, {1:0} m", position / 1000.0, altitude);
                }
                else
                {
                    info = String.Format("{0:0.00} mil, {1:0} ft", ProgramDataUnit.ConvertLenghtUnit((float)(position / 1000.0), ProgramDataUnits.Metric,
                        ProgramDataUnits.English), ProgramDataUnit.ConvertHeightUnit((float)altitude, ProgramDataUnits.Metric, ProgramDataUnits.English));
                }

                Size infoSize = TextRenderer.MeasureText(info, f);

                // Padding for the popup frame around the text.
                infoSize.Height = (int)(infoSize.Height * 1.4f);
                infoSize.Width = (int)(infoSize.Width * 1.2f);

                // The popup panel is sized first, then drawn into infoRect below.
                boxInfo.PanelSize = infoSize;

                int xStart = drawPoint.X + 4;
                // The popup opens toward the larger side: to the left when the marker is in the
                // right half.
                if (drawPoint.X > Width / 2)
                {
                    xStart = drawPoint.X - 4 - infoSize.Width;
                }

                int yStart = drawPoint.Y - 4 - infoSize.Height;

                // Above the marker by default, below it when the marker is in the upper half.
                if (drawPoint.Y < Height / 2)
                {
                    yStart = drawPoint.Y + 4;
                }

                Rectangle infoRect = new Rectangle(new Point(xStart, yStart), infoSize);

                boxInfo.DrawImagePanel(new PaintEventArgs(e.Graphics, infoRect));
                e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

                e.Graphics.DrawString(info, f, Brushes.White,
                    new RectangleF(xStart, yStart, infoSize.Width, infoSize.Height), sf);

                // Interesting-point stems drawn after this point become dashed only when the
                // marker was drawn.
                lp.DashStyle = DashStyle.Dash;
            }

            //расчитываем интерполяцию на профиле для интересующих точек
            foreach (InterestingPoint p in track.InterestingPoints)
            {
                // Same X formula as the hover test in OnMouseMove, so icons and hit areas line up.
                float positon = (float)(p.Distance / track.Distance) * Width;
                if (drawInterestFull)
                {
                    //#2NA - рисуем в полном виде значки
                    //отображаем иконки для точки интереса
                    int plusIcon = 0;

                    //camera
                    Size iconSize = new Size(24, 24);

                    //рисуем сверху иконки интересующих точек
                    plusIcon = 0;
                    // Full mode stacks one 24 px icon per attribute the point has, in the order
                    // camera, sound, info, split.
                    if (!String.IsNullOrEmpty(p.Image))
                    {
                        Point iPoint = new Point((int)positon - 12, 2 + plusIcon * (24));
                        e.Graphics.DrawImage(Resource.camera, new Rectangle(iPoint, iconSize));
                        plusIcon++;
                    }
                    if (!String.IsNullOrEmpty(p.Sound))
                    {

                        Point iPoint = new Point((int)positon - 12, 2 + plusIcon * (24));
                        e.Graphics.DrawImage(TrackEditorUI.PointList.Resource.sound, new RectangleF(iPoint, iconSize));
                        plusIcon++;
                    }

                    if (!String.IsNullOrEmpty(p.Description))
                    {
                        Point iPoint = new Point((int)positon - 12, 2 + plusIcon * (24));
                        e.Graphics.DrawImage(Resource.info, new RectangleF(iPoint, iconSize));
                        plusIcon++;
                    }

                    if (p.IsMeantime)
                    {
                        Point iPoint = new Point((int)positon - 12, 2 + plusIcon * (24));
                        e.Graphics.DrawImage(Resource.split, new RectangleF(iPoint, iconSize));
                        plusIcon++;
                    }

                    // The stem starts below the last stacked icon; points with no attributes get
                    // no stem.
                    if (plusIcon > 0)
                        e.Graphics.DrawLine(lp, new PointF(positon, (plusIcon * 24) + 2),
                            new PointF(positon, Height));
                }
                else
                {
                    //отображаем иконки только для точки интереса
                    int plusIcon = 0;

                    //camera
                    Size iconSize = new Size(24, 24);

                    // Compact mode shows one icon chosen by priority: split, then camera, then
                    // info, then sound. -1 means no icon.
                    plusIcon = -1;

                    //рисуем сверху иконки интересующих точек
                    if (p.IsMeantime)
                    {
                        plusIcon = 3;
                    }
                    else if (!String.IsNullOrEmpty(p.Image))
                    {
                        plusIcon = 2;
                    }
                    else if (!String.IsNullOrEmpty(p.Description))
                    {
                        plusIcon = 1;
                    }
                    else if (!String.IsNullOrEmpty(p.Sound))
                    {
                        plusIcon = 0;
                    }

                    //если нет иконок, проверяем имя
                    if (plusIcon == -1 && !String.IsNullOrEmpty(p.Name))
                    {
                        // A point with only a name still gets the info icon so it can be hovered.
                        plusIcon = 1;
                    }


                    if (plusIcon > -1)
                    {
                        Point iPoint = new Point((int)positon - 12, 2);

                        switch (plusIcon)
                        {
                            case 0:
                                e.Graphics.DrawImage(TrackEditorUI.PointList.Resource.sound, new RectangleF(iPoint, iconSize));
                                break;
                            case 1:
                                e.Graphics.DrawImage(Resource.info, new RectangleF(iPoint, iconSize));
                                break;
                            case 2:
                                e.Graphics.DrawImage(Resource.camera, new Rectangle(iPoint, iconSize));
                                break;
                            case 3:
                                e.Graphics.DrawImage(Resource.split, new RectangleF(iPoint, iconSize));
                                break;
                        }
                        // The stem starts below the single icon row, at 26 px.
                        e.Graphics.DrawLine(lp
                                , new PointF(positon, (2 + (24))), new PointF(positon, Height));
                    }
               }
            }

            //выясняем в какой точке находимся
            if (focPnt != null)
            {
                if (!String.IsNullOrEmpty(focPnt.Name))
                {
                    //выводим имя
                    string text = focPnt.Name;

                    //вычисляем размер текста
                    Size textSize = TextRenderer.MeasureText(text, f);

                    boxInfo.PanelSize = new Size(textSize.Width + 10, textSize.Height + 5);

                    // X of the hovered point, found the same way as its icon.
                    int needX = (int)((float)(focPnt.Distance / track.Distance) * Width);

                    Rectangle rect = new Rectangle(needX + (24 / 2) + 2, 2, boxInfo.Width, boxInfo.Height);
                    sf.Alignment = StringAlignment.Near;
                    // Points past the middle of the track put the name box to the left of the
                    // icon, right-aligned, so it stays inside the control.
                    if (focPnt.Distance > track.Distance / 2)
                    {
                        rect = new Rectangle(needX - (24 / 2) - 2 - boxInfo.Width, 2, boxInfo.Width, boxInfo.Height);
                        sf.Alignment = StringAlignment.Far;
                    }
                    boxInfo.DrawImagePanel(new PaintEventArgs(e.Graphics, rect));

                    e.Graphics.DrawString(text, f, Brushes.White, 
                        new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), sf);
                }
            }
        }

        /// <summary>
        /// Any click sets the position from the click X, also on icons and whether or not the
        /// marker is shown.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (track == null)
                return;

            TrackPosition = ((float)e.X / (float)Width) * track.Distance;
        }

        /// <summary>
        /// Framed popup panel shared by the position info box and the name popup; each use sets
        /// PanelSize before drawing.
        /// </summary>
        private ImagePanelContent boxInfo;

        /// <summary>
        /// Loads the frame images of the popup panel: edges, corners and fill.
        /// </summary>
        public TrackProfileBoxPosition()
        {
            boxInfo = new ImagePanelContent();

            boxInfo.ImageDown = Tracks.Local.GraphicTracksList.Resource.down;
            boxInfo.ImageFill = Tracks.Local.GraphicTracksList.Resource.fill;
            boxInfo.ImageLeft = Tracks.Local.GraphicTracksList.Resource.left;
            boxInfo.ImageLeftDownCorner = Tracks.Local.GraphicTracksList.Resource.leftDown;
            boxInfo.ImageLeftTopCorner = Tracks.Local.GraphicTracksList.Resource.LeftTop;
            boxInfo.ImageRight = Tracks.Local.GraphicTracksList.Resource.right;
            boxInfo.ImageRightDownCorner = Tracks.Local.GraphicTracksList.Resource.rightDown;
            boxInfo.ImageRightTopCorner = Tracks.Local.GraphicTracksList.Resource.RightTop;
            boxInfo.ImageTop = Tracks.Local.GraphicTracksList.Resource.top;
        }

        /// <summary>
        /// Works out the marker box from position: altitude comes from the track and is scaled by
        /// MinTop/MaxTop, and X is the position's share of the distance. An empty box is used when
        /// there is no track.
        /// </summary>
        private void SetPointRect()
        {
            if (track == null)
            {
                rectPos = Rectangle.Empty;
                return;
            }

            double lat = 0;
            double lon = 0;

            // Only the altitude from this call is kept; it goes to the field and is shown in the
            // info box.
            track.GetLatLonFromDest(position, out lat, out lon, out altitude);

            // When MinTop and MaxTop are both 0 this is not finite, but OnPaint returns earlier
            // for tracks with fewer than two altitude points.
            float y = Height - ((float)Height * (float)(altitude - MinTop) / (float)(MaxTop - MinTop));
            float x = ((float)(position / track.Distance)) * Width;

            // An 11×11 box centered on the computed point; x and y are rounded first.
            rectPos = new Rectangle((int)Math.Round(x - 5), (int)Math.Round(y - 5), 11, 11);
        }

        /// <summary>
        /// The base resize already rebuilds the marker through the LoadTrackData override; it is
        /// placed again here after the resize.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);

            SetPointRect();
        }
    }
}
