/*
 * Paints a panel as a framed image: four corner images drawn at their natural size, four edge
 * images stretched along the sides, and a centre filled with a stretched image or a solid colour.
 * SetRegions divides the panel into clip regions for the centre and each edge, cutting the corner
 * rectangles out of them. It runs from the constructor, from OnResize, and whenever an image or
 * the fill colour is set. OnPaint then calls DrawImagePanel, which paints each piece clipped to
 * its region so no piece paints over another.
 */
using System.Drawing.Drawing2D;
using System.Drawing;
using System;

namespace SelraNia.UI.Panels
{
	/// <summary>
	/// ImagePanel
	/// </summary>
	public class ImagePanel : GraphicPanel
	{
        /// <summary>
        /// Corner images, drawn unscaled at their own width and height in the matching corner of
        /// the panel.
        /// </summary>
        protected Image imgTopLeft;
        protected Image imgTopRight;
        protected Image imgDownLeft;
        protected Image imgDownRight;
        /// <summary>
        /// Centre image, stretched over the whole panel but clipped to regFill; when null,
        /// fillColor is used instead.
        /// </summary>
        protected Image imgFill;
        /// <summary>
        /// Edge images; only a one-pixel strip of each is stretched along its side, so the rest of
        /// the bitmap is not shown.
        /// </summary>
        protected Image imgTop;
        protected Image imgDown;
        protected Image imgLeft;
        protected Image imgRight;
        /// <summary>
        /// Clip regions rebuilt by SetRegions; an edge region stays null until its edge image has
        /// been set.
        /// </summary>
        protected Region regFill;
        protected Region regRight;
        protected Region regLeft;
        protected Region regTop;
        protected Region regDown;

        /// <summary>
        /// Setting the colour rebuilds the regions, though the colour itself does not change their
        /// shape.
        /// </summary>
        public Color ImageFillColor
        {
            get { return fillColor; }
            set { fillColor = value; SetRegions(); }
        }
        /// <summary>
        /// Default Transparent, so with no centre image the centre shows nothing until a colour is
        /// given.
        /// </summary>
        protected Color fillColor = Color.Transparent;

        /// <summary>
        /// Rebuilds regFill from the full panel each call, then subtracts each edge band and corner
        /// rectangle for the images that are set. Edge regions lose the corner rectangles that
        /// overlap them. Example: a 200x100 panel with a 10-pixel-high top image and a 12x12
        /// top-left corner gives regTop (0,0,200,10) minus (0,0,12,12), and regFill excludes the
        /// top 10 rows plus that corner.
        /// </summary>
        private void SetRegions() 
        {    
            this.regFill = new Region(new Rectangle(0,0,this.Width, this.Height));
            
            // Edge bands span the full side length here; corners are removed from them further
            // down.
            if(imgTop != null){
                this.regTop = new Region(new Rectangle(0,0, this.Width,imgTop.Height));
                this.regFill.Exclude(regTop);
            }
            if(imgDown != null){
                this.regDown = new Region(new Rectangle(0,this.Height - imgDown.Height ,this.Width,imgDown.Height));
                this.regFill.Exclude(regDown);
            }
            if(imgLeft != null){
                this.regLeft = new Region(new Rectangle(0,0, imgLeft.Width,this.Height));
                this.regFill.Exclude(regLeft);
            }
            if(imgRight != null){
                this.regRight = new Region(new Rectangle(this.Width - imgRight.Width, 0 ,imgRight.Width,this.Height));
                this.regFill.Exclude(regRight);
            }

            // Corners are processed after the edges so they can be cut out of edge regions that
            // already exist.
            Rectangle _rect = Rectangle.Empty;
            if(imgTopLeft != null){
                _rect = new Rectangle(0,0,imgTopLeft.Width,imgTopLeft.Height);
                this.regFill.Exclude(_rect);
                if(regTop!=null)
                    regTop.Exclude(_rect);
                if(regLeft != null)
                    regLeft.Exclude(_rect);
            }
            if(imgTopRight !=null){
                _rect = new Rectangle(this.Width-imgTopRight.Width,0,imgTopRight.Width, imgTopRight.Height);
                this.regFill.Exclude(_rect);
                if(regTop != null)
                    regTop.Exclude(_rect);
                if(regRight != null)
                    regRight.Exclude(_rect);
            }
            if(imgDownLeft != null){
                _rect = new Rectangle(0, this.Height - imgDownLeft.Height, imgDownLeft.Width, imgDownLeft.Height);
                this.regFill.Exclude(_rect);
                if(regDown != null)
                    regDown.Exclude(_rect);
                if(regLeft != null)
                    regLeft.Exclude(_rect);
            }
            if(imgDownRight != null){
                _rect = new Rectangle(this.Width - imgDownRight.Width, this.Height - imgDownRight.Height, imgDownRight.Width, imgDownRight.Height);
                this.regFill.Exclude(_rect);
                if(regDown != null)
                    regDown.Exclude(_rect);
                if(regRight != null)
                    regRight.Exclude(_rect);
            }
        }

        /// <summary>
        /// Every image setter rebuilds the regions, because band and corner sizes come from the
        /// image dimensions.
        /// </summary>
        public Image ImageLeftTopCorner 
        {
            get	{	
                return imgTopLeft;	
            }
            set	{ 
                imgTopLeft = value; 
                SetRegions();
            }
        }

        public Image ImageRightTopCorner 
        {
            get	{	
                return imgTopRight;	
            }
            set	{ 
                imgTopRight = value; 
                SetRegions(); 
            }
        }
        
        public Image ImageLeftDownCorner 
        {
            get	{	
                return imgDownLeft;	
            }
            set	{ 
                imgDownLeft = value; 
                SetRegions(); 
            }
        }
        
        public Image ImageRightDownCorner 
        {
            get	{	
                return imgDownRight;	
            }
            set	{ 
                imgDownRight = value; 
                SetRegions(); 
            }
        }
        
        public Image ImageRight 
        {
            get	{	
                return imgRight;	
            }
            set	{ 
                imgRight = value; 
                SetRegions(); 
            }
        }
        
        public Image ImageLeft 
        {
            get	{	
                return imgLeft;	
            }
            set	{ 
                imgLeft = value; 
                SetRegions(); 
            }
        }
        
        public Image ImageTop 
        {
            get	{	
                return imgTop;	
            }
            set	{ 
                imgTop = value; 
                SetRegions(); 
            }
        }        

        public Image ImageDown 
        {
            get	{	
                return imgDown;	
            }
            set	{ 
                imgDown = value; 
                SetRegions(); 
            }
        }        

        
        /// <summary>
        /// Regions are built once at construction using the panel's initial size, so drawing has a
        /// regFill before any image is assigned.
        /// </summary>
        public ImagePanel()
        { 
            SetRegions(); 
        }

        /// <summary>
        /// The bands depend on Width and Height, so every resize must rebuild the regions.
        /// </summary>
        protected override void OnResize(System.EventArgs eventargs)
        {
            base.OnResize(eventargs);
            SetRegions();
        }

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
        /// Paints the corners first, then the centre, then the edges, each edge clipped to its own
        /// region. Because those regions exclude the corner rectangles, the edges never cover the
        /// corners even though the corners are drawn earlier.
        /// </summary>
        public void DrawImagePanel(System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            
            // Low-quality settings keep the stretched one-pixel strips hard-edged instead of
            // blended.
            g.SmoothingMode = SmoothingMode.None;
            g.InterpolationMode = InterpolationMode.Low;

            // Corners are drawn without setting a clip, so they use the clip the PaintEventArgs
            // graphics arrive with.
            if ( imgTopLeft!=null )
            {
                g.DrawImageUnscaledAndClipped(imgTopLeft , new Rectangle(0,0,imgTopLeft.Width,imgTopLeft.Height));
            }
            if ( imgTopRight!=null )
            {
                g.DrawImageUnscaledAndClipped( this.imgTopRight , new Rectangle(this.Width-imgTopRight.Width,0,
                    imgTopRight.Width,imgTopRight.Height));
            }
            if ( imgDownLeft!=null )
            {
                g.DrawImageUnscaledAndClipped( this.imgDownLeft , new Rectangle(0,this.Height-imgDownLeft.Height,
                    imgDownLeft.Width,imgDownLeft.Height));
            }
            if ( imgDownRight!=null )
            {
                g.DrawImageUnscaledAndClipped( this.imgDownRight , new Rectangle(this.Width-imgDownRight.Width,this.Height-
                    imgDownRight.Height,imgDownRight.Width,imgDownRight.Height));
            }

            // Replace discards any previous clip, so each section is limited to exactly its own
            // region.
            if ( imgFill != null && regFill != null) 
            {
                g.SetClip( regFill , System.Drawing.Drawing2D.CombineMode.Replace );

                // The source rectangle is one pixel smaller than the image. A 50x50 fill image
                // uses (0,0,49,49), scaled to the full panel and cut to the centre by the clip.
                g.DrawImage(imgFill, new Rectangle(0,0,Width,Height),
                    new Rectangle(0,0,imgFill.Width-1,imgFill.Height-1),GraphicsUnit.Pixel);
            }
            // With no centre image, the centre region is filled with fillColor.
            if ( imgFill == null && regFill != null) 
            {
                g.SetClip( regFill , System.Drawing.Drawing2D.CombineMode.Replace );
                g.FillRegion(new SolidBrush(this.fillColor), regFill );

            }


            // The top and bottom bands stretch only the leftmost one-pixel column of their image
            // across the panel width.
            if ( imgTop != null && regTop != null)
            {
                g.SetClip( regTop , System.Drawing.Drawing2D.CombineMode.Replace );

                // For example, a top image 10 pixels high supplies a 1x10 strip drawn into a
                // 200x10 band.
                g.DrawImage(imgTop , new Rectangle( 0,0,this.Width,imgTop.Height),
                    new Rectangle( 0,0,1,imgTop.Height),GraphicsUnit.Pixel);

            }

            if ( imgDown != null && regDown != null)
            {
                g.SetClip( regDown , System.Drawing.Drawing2D.CombineMode.Replace );

                g.DrawImage(imgDown , new Rectangle( 0, this.Height - imgDown.Height,this.Width,imgDown.Height),
                    new Rectangle( 0,0,1,imgDown.Height),GraphicsUnit.Pixel);

            }


            // The left and right bands stretch only the top one-pixel row of their image down the
            // panel height.
            if ( imgLeft != null && regLeft != null)
            {
                g.SetClip( regLeft , System.Drawing.Drawing2D.CombineMode.Replace );

                g.DrawImage(imgLeft , new Rectangle( 0,0,imgLeft.Width,this.Height),
                    new Rectangle( 0,0,imgLeft.Width,1),GraphicsUnit.Pixel);
            
            }

            if ( imgRight != null && regRight !=null)
            {
                g.SetClip( regRight , System.Drawing.Drawing2D.CombineMode.Replace );

                g.DrawImage(imgRight , new Rectangle( this.Width - imgRight.Width ,0,imgRight.Width,this.Height),
                    new Rectangle( 0,0,imgRight.Width,1),GraphicsUnit.Pixel);
            
            }

            // Resets the clip to the whole panel so later drawing on this Graphics is not limited
            // to the last edge region.
            Region reg = new Region( new Rectangle(0,0,this.Width,this.Height));
            g.SetClip( reg , System.Drawing.Drawing2D.CombineMode.Replace );

        }
        
        /// <summary>
        /// The base paint runs first, so the frame is drawn on top of whatever it paints.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint (e);
            DrawImagePanel(e);        
        }
	}
}
