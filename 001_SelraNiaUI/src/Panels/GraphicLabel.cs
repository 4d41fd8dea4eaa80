/*
 * Paints a text label with optional "back text": copies of the string, one pixel off in up to four
 * directions, drawn in a second color underneath the main text to give an outline or shadow. Which
 * copies appear is held as bit flags in backFormat, set through the TextBack* properties. Color,
 * coloring and text setters store the value and call Invalidate, and OnPaint then draws from those
 * fields. The static DrawInto repeats the same drawing for any PaintEventArgs, using its clip
 * rectangle and caller-supplied settings, and returns the text size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.Panels
{
    public class GraphicLabel : GraphicPanel
    {
        #region Private attributes
                
        /// <summary>
        /// Alignment state shared by OnPaint and the two alignment properties, which change this
        /// one instance in place rather than replacing it.
        /// </summary>
        StringFormat format = new StringFormat();
        private Color textBackColor = Color.Black;
        private String text = null;
        /// <summary>
        /// Defaults to false, so no back-text copies are drawn until TextBackColoring is turned on.
        /// </summary>
        bool textBackColoring;
        /// <summary>
        /// Starts with the DOWN and LEFT bits set, so turning on back coloring alone draws two
        /// offset copies.
        /// </summary>
        GraphicLabelBackTextFormat backFormat = GraphicLabelBackTextFormat.DOWN
                                                | GraphicLabelBackTextFormat.LEFT;

        #endregion

        #region public attributes
        /// <summary>
        /// OptimalWidth retrieves the width needed to display the label text
        /// </summary>
        public int OptimalWidth
        {
            get
            {
                // Measures with the current Font and adds no padding, unlike the 10 pixels that
                // the AutoSize path in LabelText adds.
                return TextRenderer.MeasureText(text, this.Font).Width;
            }
        }

        public bool TextBackDown
        {
            get
            {
                return (this.backFormat & GraphicLabelBackTextFormat.DOWN) ==
                    GraphicLabelBackTextFormat.DOWN;
            }
            set
            {
                // Sets the bit first, so that subtracting its value when false always clears just
                // that bit. For example, with DOWN|LEFT set, assigning false to TextBackDown
                // leaves only LEFT. Subtracting a bit that was not set would change the other
                // flags instead.
                this.backFormat |= GraphicLabelBackTextFormat.DOWN;
                if (value == false)
                    this.backFormat -= (int)GraphicLabelBackTextFormat.DOWN; 
            }
        }
        public bool TextBackTop
        {
            get
            {
                return (this.backFormat & GraphicLabelBackTextFormat.TOP) ==
                    GraphicLabelBackTextFormat.TOP;
            }
            set
            {
                this.backFormat |= GraphicLabelBackTextFormat.TOP;
                if (value == false)
                    this.backFormat -= (int)GraphicLabelBackTextFormat.TOP; 
            }
        }
        public bool TextBackLeft
        {
            get
            {
                return (this.backFormat & GraphicLabelBackTextFormat.LEFT) ==
                    GraphicLabelBackTextFormat.LEFT;
            }
            set
            {
                this.backFormat |= GraphicLabelBackTextFormat.LEFT;
                if (value == false)
                    this.backFormat -= (int)GraphicLabelBackTextFormat.LEFT; 
            }
        }
        public bool TextBackRight
        {
            get
            {
                return (this.backFormat & GraphicLabelBackTextFormat.RIGHT) ==
                    GraphicLabelBackTextFormat.RIGHT;
            }
            set
            {
                this.backFormat |= GraphicLabelBackTextFormat.RIGHT;
                if (value == false)
                    this.backFormat -= (int)GraphicLabelBackTextFormat.RIGHT; 
            }
        }
        public Color TextBackColor
        {
            get
            {
                return this.textBackColor;
            }
            set
            {
                // The value is compared first, so assigning the same color triggers no repaint.
                if (this.textBackColor != value)
                {
                    this.textBackColor = value;
                    this.Invalidate();
                }
            }
        }
        public bool TextBackColoring
        {
            get
            {
                return this.textBackColoring;
            }
            set
            {
                if (this.textBackColoring != value)
                {
                    this.textBackColoring = value;
                    this.Invalidate();
                }
            }
        }

        [System.ComponentModel.Browsable(true),
        System.ComponentModel.Localizable(true)]
        public String LabelText
        {
            get
            {
                return this.text;
            }
            set
            {
                // While the text is null, any assignment is taken, even null. After that, the
                // culture-sensitive CompareTo skips an equal string, so there is no resize and no
                // repaint.
                if (this.text == null || this.text.CompareTo(value) != 0)
                {
                    this.text = value;
                    if (AutoSize)
                    {
                        Size size = TextRenderer.MeasureText(this.text, this.Font);
                        // With AutoSize on, the control takes the measured text size plus 10
                        // pixels of width. Text measuring 60x15 gives a 70x15 control.
                        this.Size = new Size(size.Width + 10, size.Height);
                    }
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Draws text with optional back-text copies into the clip rectangle of any paint event,
        /// independent of a GraphicLabel instance. It returns the text's measured size, used for
        /// layout by whoever calls it.
        /// </summary>
        public static Size DrawInto(PaintEventArgs e, String text,
                                   Font font,
                                   GraphicLabelBackTextFormat backFormat,
                                   Boolean textBackColoring,
                                   Color clrText, Color clrBackText,
                                   StringFormat sFormat)
        {
            // Null or empty text draws nothing and returns Size.Empty, so callers can tell that
            // nothing took up space.
            if (text != null && !String.IsNullOrEmpty(text))
            {                
                Graphics dc = e.Graphics;
                dc.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                /* Display back shadow */
                if (textBackColoring)
                {
                    // Each flag that is set draws one copy shifted by one pixel inside the clip
                    // rectangle. All copies are drawn before the main text, so the main text lands
                    // on top of them.
                    if ((backFormat & GraphicLabelBackTextFormat.LEFT) == GraphicLabelBackTextFormat.LEFT)
                        dc.DrawString(text, font, new SolidBrush(clrBackText),
                                      new RectangleF(e.ClipRectangle.Left - 1, e.ClipRectangle.Top,
                                                     e.ClipRectangle.Width, e.ClipRectangle.Height),
                                       sFormat);
                    if ((backFormat & GraphicLabelBackTextFormat.RIGHT) == GraphicLabelBackTextFormat.RIGHT)
                        dc.DrawString(text, font, new SolidBrush(clrBackText),
                                     new RectangleF(e.ClipRectangle.Left + 1, e.ClipRectangle.Top,
                                                    e.ClipRectangle.Width, e.ClipRectangle.Height),
                                     sFormat);
                    if ((backFormat & GraphicLabelBackTextFormat.DOWN) == GraphicLabelBackTextFormat.DOWN)
                        dc.DrawString(text, font, new SolidBrush(clrBackText),
                                     new RectangleF(e.ClipRectangle.Left, e.ClipRectangle.Top - 1,
                                                    e.ClipRectangle.Width, e.ClipRectangle.Height),
                                    sFormat);
                    if ((backFormat & GraphicLabelBackTextFormat.TOP) == GraphicLabelBackTextFormat.TOP)
                        dc.DrawString(text, font, new SolidBrush(clrBackText),
                                      new RectangleF(e.ClipRectangle.Left, e.ClipRectangle.Top + 1,
                                                     e.ClipRectangle.Width, e.ClipRectangle.Height),
                                       sFormat);
                }
                /* Display text */
                dc.DrawString(text, font, new SolidBrush(clrText),
                             new RectangleF(e.ClipRectangle.Left, e.ClipRectangle.Top,
                                            e.ClipRectangle.Width, e.ClipRectangle.Height),
                             sFormat);
                // The returned width is the measured width plus 2 pixels, and the height is
                // unchanged. Text measuring 60x15 returns 62x15.
                Size size = TextRenderer.MeasureText(text, font);
                return new Size(size.Width + 2, size.Height);
            }
            return Size.Empty;
        }
        public StringAlignment HorizontalTextAligment
        {
            get
            {
                return this.format.Alignment;
            }
            set
            {
                this.format.Alignment = value;
                this.Invalidate();
            }
        }
        public StringAlignment VerticalStringAligment
        {
            get
            {
                return this.format.LineAlignment;
            }
            set
            {
                this.format.LineAlignment = value;
            }
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            // Base painting runs first, so the label text is drawn over whatever the base panel
            // paints.
            base.OnPaint(e);
            /* Display text */
            if (text != null && !String.IsNullOrEmpty(text))
            {
                Graphics dc = e.Graphics;
                dc.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                /* Display shadow */
                if (this.textBackColoring)
                {
                    // Same offsets as DrawInto, but relative to the control's own origin and full
                    // Width and Height instead of the clip rectangle.
                    if (this.TextBackLeft)
                    {
                        dc.DrawString(text, Font, new SolidBrush(this.textBackColor),
                                      new RectangleF(-1, 0, this.Width, this.Height), format);
                    }
                    if (this.TextBackRight)
                    {
                        dc.DrawString(text, Font, new SolidBrush(this.textBackColor),
                                     new RectangleF(1, 0, this.Width, this.Height), format);
                    }
                    if (this.TextBackDown)
                    {
                        dc.DrawString(text, Font, new SolidBrush(this.textBackColor),
                                     new RectangleF(0, -1, this.Width, this.Height), format);
                    }
                    if (this.TextBackTop)
                    {
                        dc.DrawString(text, Font, new SolidBrush(this.textBackColor),
                                      new RectangleF(0, 1, this.Width, this.Height), format);
                    }
                }
                // The main text is drawn last, in ForeColor, at offset 0,0, so it covers the
                // one-pixel back-text copies.
                dc.DrawString(text, Font, new SolidBrush(this.ForeColor),
                              new RectangleF(0, 0, this.Width, this.Height), format);
            }
        }    
    }
}
