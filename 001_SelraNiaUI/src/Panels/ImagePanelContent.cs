/*
 * Paints a framed background from nine images: four corners drawn at their own size, four borders
 * stretched along the edges, and a fill stretched over the whole area. Changing the size or any
 * image calls SetRegions, which builds clip regions so the fill and each border cover only the
 * area left after the border strips and corners are cut away. DrawImagePanel reads those regions,
 * the current size and the images to paint onto the Graphics of a caller's PaintEventArgs. The
 * size set here must therefore match the surface being painted.
 */
namespace SelraNia.UI.Panels
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Pen = System.Drawing.Pen;

    /// <summary>
    /// ImagePanelContent.
    /// </summary>
    public class ImagePanelContent
    {
        // member variables
        #region Members

        /// <summary>
        /// Used in the Width, Height and PanelSize properties.
        /// </summary>
        private Size controlSize = Size.Empty;

        /// <summary>
        /// top-left image.
        /// </summary>
        protected Image imgTopLeft;

        /// <summary>
        /// top-right image.
        /// </summary>
        protected Image imgTopRight;

        /// <summary>
        /// bottom-left image.
        /// </summary>
        protected Image imgDownLeft;

        /// <summary>
        /// bottom-right image.
        /// </summary>
        protected Image imgDownRight;

        /// <summary>
        /// filling image.
        /// </summary>
        protected Image imgFill;

        /// <summary>
        /// top border image.
        /// </summary>
        protected Image imgTop;

        /// <summary>
        /// bottom border image.
        /// </summary>
        protected Image imgDown;

        /// <summary>
        /// left border image.
        /// </summary>
        protected Image imgLeft;

        /// <summary>
        /// right border image.
        /// </summary>
        protected Image imgRight;
        
        /// <summary>
        /// filling region.
        /// </summary>
        protected Region regFill;

        /// <summary>
        /// right border region.
        /// </summary>
        protected Region regRight;

        /// <summary>
        /// left border region.
        /// </summary>
        protected Region regLeft;

        /// <summary>
        /// top border region.
        /// </summary>
        protected Region regTop;

        /// <summary>
        /// bottom border region.
        /// </summary>
        protected Region regDown;

        #endregion // Members
        #region Properties

        /// <summary>
        /// Control width property.
        /// </summary>
        public int Width
        {
            get
            {
                return controlSize.Width;
            }

            set
            {
                // An unchanged width returns early, so assigning the same value again does not
                // rebuild the regions.
                if (controlSize.Width == value) 
                {
                    return;
                }

                // Size is a struct, so a new value is built that keeps the current height, and
                // SetRegions then recomputes every region from the new width.
                controlSize = new Size(value, controlSize.Height);
                SetRegions();
            }
        }

        /// <summary>
        /// Control height property.
        /// </summary>
        public int Height
        {
            get
            {
                return controlSize.Height;
            }

            set
            {
                // Same early return as Width, keyed on height only.
                if (controlSize.Height == value) 
                {
                    return;
                }

                controlSize = new Size(controlSize.Width, value);
                SetRegions();
            }
        }

        /// <summary>
        /// Control size property.
        /// </summary>
        public Size PanelSize
        {
            get
            {
                return controlSize;
            }

            set
            {
                // Width and height are compared together, so setting both through this property
                // rebuilds the regions once, where separate Width and Height assignments would
                // rebuild them twice.
                if (controlSize == value) 
                {
                    return;
                }
                
                controlSize = value;
                SetRegions();
            }
        }

        #endregion // Properties
        #region Methods

        /// <summary>
        /// This method is used to set the regions of controls.
        /// </summary>
        private void SetRegions()
        {
            // set all regions to the whole area
            regFill = new Region(new Rectangle(0, 0, Width, Height));
            // Each border strip spans its full edge and takes its thickness from its image. A
            // 100x50 panel with an 8-pixel-high top image gets a 100x8 top strip, and that strip
            // is cut out of the fill.
            if (imgTop != null) 
            {
                regTop = new Region(new Rectangle(0, 0, Width, imgTop.Height));
                regFill.Exclude(regTop);
            }

            if (imgDown != null) 
            {
                // The bottom strip starts one image height above the bottom edge. With Height 50
                // and an 8-pixel image it covers y 42 to 50.
                regDown = new Region(new Rectangle(0, Height - imgDown.Height, Width, imgDown.Height));
                regFill.Exclude(regDown);
            }

            if (imgLeft != null) 
            {
                // The left strip is as wide as the left image and runs the full height,
                // overlapping the top and bottom strips at the corners.
                regLeft = new Region(new Rectangle(0, 0, imgLeft.Width, Height));
                regFill.Exclude(regLeft);
            }

            if (imgRight != null) 
            {
                // With Width 100 and a 6-pixel-wide right image the strip starts at x 94, is 6
                // wide and runs the full height.
                regRight = new Region(new Rectangle(Width - imgRight.Width, 0, imgRight.Width, Height));
                regFill.Exclude(regRight);
            }

            // Corners are handled after all strips exist so that each corner rectangle can be cut
            // out of the two strips it overlaps as well as out of the fill. DrawImagePanel draws
            // corners without a clip, so these cuts keep the stretched borders from painting over
            // them.
            Rectangle rect = Rectangle.Empty;
            if (imgTopLeft != null) 
            {
                rect = new Rectangle(0, 0, imgTopLeft.Width, imgTopLeft.Height);
                // Cutting the corner from the fill still matters when no border strip is set,
                // since nothing else has removed that area.
                regFill.Exclude(rect);
                // regTop stays null until a top image has been set, so this check avoids a
                // NullReferenceException when only corners are given.
                if (regTop != null) 
                {
                    regTop.Exclude(rect);
                }

                if (regLeft != null) 
                {
                    regLeft.Exclude(rect);
                }
            }

            if (imgTopRight != null) 
            {
                // The top-right corner is anchored to the right edge. A 10x10 image on a 100-wide
                // panel gives x 90 to 100, y 0 to 10.
                rect = new Rectangle(Width - imgTopRight.Width, 0, imgTopRight.Width, imgTopRight.Height);
                regFill.Exclude(rect);
                if (regTop != null) 
                {
                    regTop.Exclude(rect);
                }

                if (regRight != null) 
                {
                    regRight.Exclude(rect);
                }
            }

            if (imgDownLeft != null) 
            {
                // The bottom-left corner is anchored to the bottom edge. A 10x10 image on a
                // 50-high panel gives y 40 to 50.
                rect = new Rectangle(0, Height - imgDownLeft.Height, imgDownLeft.Width, imgDownLeft.Height);
                regFill.Exclude(rect);
                if (regDown != null) 
                {
                    regDown.Exclude(rect);
                }

                if (regLeft != null) 
                {
                    regLeft.Exclude(rect);
                }
            }

            if (imgDownRight != null) 
            {
                // The bottom-right corner is anchored to both far edges. A 12x12 image on a 100x50
                // panel gives the rectangle at x 88, y 38, size 12x12.
                rect = new Rectangle(Width - imgDownRight.Width, Height - imgDownRight.Height, imgDownRight.Width, imgDownRight.Height);
                regFill.Exclude(rect);
                if (regDown != null) 
                {
                    regDown.Exclude(rect);
                }

                if (regRight != null) 
                {
                    regRight.Exclude(rect);
                }
            }
        }

        #endregion // Methods
        #region Properties

        /// <summary>
        /// This property is used to get/set image on top-left corner.
        /// </summary>
        public Image ImageLeftTopCorner
        {
            get
            {
                return imgTopLeft;
            }

            set
            {
                // Each image setter rebuilds the regions at once, because border thicknesses and
                // corner rectangles come from image dimensions.
                imgTopLeft = value;
                SetRegions();
            }
        }

        /// <summary>
        /// This property is used to get/set image on top-right corner.
        /// </summary>
        public Image ImageRightTopCorner
        {
            get
            {
                return imgTopRight;
            }

            set
            {
                imgTopRight = value;
                SetRegions();
            }
        }

        /// <summary>
        /// This property is used to get/set image on down-left corner.
        /// </summary>
        public Image ImageLeftDownCorner
        {
            get
            {
                return imgDownLeft;
            }

            set
            {
                imgDownLeft = value;
                SetRegions();
            }
        }

        /// <summary>
        /// This property is used to get/set image on down-righ corner.
        /// </summary>
        public Image ImageRightDownCorner
        {
            get
            {
                return imgDownRight;
            }

            set
            {
                imgDownRight = value;
                SetRegions();
            }
        }

        /// <summary>
        /// Right border image.
        /// </summary>
        public Image ImageRight
        {
            get
            {
                return imgRight;
            }

            set
            {
                imgRight = value;
                SetRegions();
            }
        }

        /// <summary>
        /// Left border image.
        /// </summary>
        public Image ImageLeft
        {
            get
            {
                return imgLeft;
            }

            set
            {
                imgLeft = value;
                SetRegions();
            }
        }

        /// <summary>
        /// Top border image.
        /// </summary>
        public Image ImageTop
        {
            get
            {
                return imgTop;
            }

            set
            {
                imgTop = value;
                SetRegions();
            }
        }

        /// <summary>
        /// Bottom border image.
        /// </summary>
        public Image ImageDown
        {
            get
            {
                return imgDown;
            }

            set
            {
                imgDown = value;
                SetRegions();
            }
        }

        /// <summary>
        /// Fill image.
        /// </summary>
        public Image ImageFill
        {
            get
            {
                return imgFill;
            }

            set
            {
                imgFill = value;
                SetRegions();
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ImagePanelContent() : base()
        {
            // controlSize is still Size.Empty here, so the fill region starts as a 0x0 rectangle
            // until a size is assigned.
            SetRegions();
        }

        /// <summary>
        /// Method used to draw panels (override OnPaint).
        /// </summary>
        /// <param name="e">Paint event arguments.</param>
        public void DrawImagePanel(PaintEventArgs e)
        {
            Graphics graph = e.Graphics;

            // The caller's clip is saved because the steps below replace it with SetClip. It is
            // put back at the end.
            Region oldRegion = graph.Clip;
            // Every rectangle below is in panel coordinates, offset by the clip rectangle's
            // origin. The same offset is subtracted again before returning.
            graph.TranslateTransform(e.ClipRectangle.X, e.ClipRectangle.Y);
            // Antialiasing is off and low-quality interpolation is used for every draw below,
            // including the stretched fill and borders.
            graph.SmoothingMode = SmoothingMode.None;
            graph.InterpolationMode = InterpolationMode.Low;

            // draw corners without cliping
            if (imgTopLeft != null) 
            {
                // Corners are drawn at their own pixel size before any SetClip, so only the
                // caller's clip limits them.
                graph.DrawImageUnscaledAndClipped(imgTopLeft, new Rectangle(0, 0, imgTopLeft.Width, imgTopLeft.Height));
            }

            if (imgTopRight != null) 
            {
                // Its x comes from Width, so this corner follows the right edge when the size
                // changes.
                graph.DrawImageUnscaledAndClipped(imgTopRight, new Rectangle(Width - imgTopRight.Width, 0, imgTopRight.Width, imgTopRight.Height));
            }

            if (imgDownLeft != null) 
            {
                graph.DrawImageUnscaledAndClipped(imgDownLeft, new Rectangle(0, Height - imgDownLeft.Height, imgDownLeft.Width, imgDownLeft.Height));
            }

            if (imgDownRight != null) 
            {
                graph.DrawImageUnscaledAndClipped(imgDownRight, new Rectangle(Width - imgDownRight.Width, Height - imgDownRight.Height, imgDownRight.Width, imgDownRight.Height));
            }

            // draw filling image with cliping
            if (imgFill != null && regFill != null) 
            {
                // CombineMode.Replace discards the current clip. The fill is therefore limited to
                // regFill alone, not to its intersection with the caller's clip.
                graph.SetClip(regFill, CombineMode.Replace);
                // The source rectangle is the whole image minus its last row and column, stretched
                // to the panel size. A 64x64 fill image uses a 63x63 source scaled to Width x
                // Height.
                graph.DrawImage(imgFill, new Rectangle(0, 0, Width, Height), new Rectangle(0, 0, imgFill.Width - 1, imgFill.Height - 1), GraphicsUnit.Pixel);
            }

            if (imgTop != null && regTop != null) 
            {
                graph.SetClip(regTop, CombineMode.Replace);
                // Only the first one-pixel-wide column of the top image is taken and stretched
                // across the full width. The image's height sets the border thickness, and only
                // its vertical content shows.
                graph.DrawImage(imgTop, new Rectangle(0, 0, Width, imgTop.Height), new Rectangle(0, 0, 1, imgTop.Height), GraphicsUnit.Pixel);
            }

            if (imgDown != null && regDown != null) 
            {
                graph.SetClip(regDown, CombineMode.Replace);
                // Same one-column stretch as the top, placed so its bottom edge meets Height.
                graph.DrawImage(imgDown, new Rectangle(0, Height - imgDown.Height, Width, imgDown.Height), new Rectangle(0, 0, 1, imgDown.Height), GraphicsUnit.Pixel);
            }

            if (imgLeft != null && regLeft != null) 
            {
                graph.SetClip(regLeft, CombineMode.Replace);
                // Only the first one-pixel-high row of the left image is stretched down the full
                // height. Its width sets the border thickness.
                graph.DrawImage(imgLeft, new Rectangle(0, 0, imgLeft.Width, Height), new Rectangle(0, 0, imgLeft.Width, 1), GraphicsUnit.Pixel);
            }

            if (imgRight != null && regRight != null) 
            {
                graph.SetClip(regRight, CombineMode.Replace);
                // Same one-row stretch as the left, placed so its right edge meets Width.
                graph.DrawImage(imgRight, new Rectangle(Width - imgRight.Width, 0, imgRight.Width, Height), new Rectangle(0, 0, imgRight.Width, 1), GraphicsUnit.Pixel);
            }

            // restore previous state of the GDI+ object
            graph.TranslateTransform(e.ClipRectangle.X * -1, e.ClipRectangle.Y * -1);
            // The saved clip is restored only after the translation is undone, so the caller gets
            // back the clip it passed in.
            graph.Clip = oldRegion;
        }

        #endregion // Properties
    }
}
