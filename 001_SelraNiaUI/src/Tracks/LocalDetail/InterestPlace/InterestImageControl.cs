/*
 * Shows one interesting point's image, scaled to fit a given maximum size, inside a two-pixel
 * black frame, with exit, next and previous panels in the top-right corner. Initialize stores the
 * track, point and image, computes IdealSize, and sets the arrow images according to whether an
 * earlier or later point in the track has a non-empty Image. The click handlers read the stored
 * track and point to find the nearest such neighbour and pass it to OnInterestingPointSelect.
 * Clicking the exit panel or the control's own surface disposes the control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Data.Track;
using SelraNia.UI.Panels;

namespace SelraNia.UI.Tracks.LocalDetail.InterestPlace
{
	/// <summary>
	/// Shows the image of an interesting point with navigation to its neighbours.
	/// </summary>
	public class InterestImageControl : GraphicControl
	{
		private System.Drawing.Image imgPoint=null;
		private Size idealSize=Size.Empty;

        private Track       track = null;
        private InterestingPoint pnt = null;
        /// <summary>
        /// Set by Initialize and read by the hover handlers, so that an arrow with no neighbour to
        /// move to keeps its disabled image when hovered.
        /// </summary>
        private bool        nextEn;
        private bool        prevEn;

        public event InterestingPointAction OnInterestingPointSelect;

		private System.ComponentModel.IContainer components = null;
        private GraphicPanel pnlExit;
        private GraphicPanel pnlNext;
        private GraphicPanel pnlPrev;

		public InterestImageControl( Track t, InterestingPoint pnt, Image img, Size maxSize )
		{
			InitializeComponent();
		    Initialize( t, pnt, img, maxSize );
		}

        public Size IdealSize
        {
            get { return idealSize; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint( e );

            // The two nested one-pixel rectangles make a two-pixel frame, so the image is drawn 2
            // pixels in and 4 pixels smaller in each dimension.
            e.Graphics.DrawRectangle( Pens.Black, new Rectangle( 0, 0, Width-1, Height-1 ) );
            e.Graphics.DrawRectangle( Pens.Black, new Rectangle( 1, 1, Width-3, Height-3 ) );

            if ( imgPoint != null )
                e.Graphics.DrawImage( imgPoint, new Rectangle( 2, 2, Width-4, Height-4 ) );
        }

        public void Initialize( Track t, InterestingPoint pnt, Image img, Size maxSize )
        {
            imgPoint = img;
            track = t;
            this.pnt = pnt;

            // The image is fitted to the width first and falls back to the height if that is too
            // tall. For an 800x600 image and a 371x252 maximum: rw is about 2.156 and nh is 278,
            // which is over 252, so nh becomes 252 and nw is about 336.
            int nw = maxSize.Width;
            float rw = (float)img.Width / (float)nw;
            int nh = (int)((float)img.Height / rw);
            if ( nh > maxSize.Height )
            {
                nh = maxSize.Height;
                rw = (float)img.Height / (float)nh;
                nw = (int)((float)img.Width / rw);
            }

            // Images smaller than the box are not enlarged. A 100x50 image gives nh 185, which is
            // over 50, so IdealSize is the natural 104x54. The extra 4 pixels leave room for the
            // frame.
            if ( nh > img.Height )
                idealSize = new Size( img.Size.Width+4, img.Height + 4 );
            else
                idealSize = new Size( nw+4, nh + 4 );

            // Puts the exit panel back to its normal image, in case it still shows the hot image
            // from an earlier hover.
            if ( pnlExit.BackgroundImage != Resources.Resource.exit_normal )
                pnlExit.BackgroundImage = Resources.Resource.exit_normal;

            // Returning here leaves prevEn, nextEn and the arrow images at their earlier values.
            if ( track == null || pnt == null )
                return;
            if ( !track.InterestingPoints.Contains( pnt ) )
                return;

            // Searches forward for the nearest later point with a non-empty Image. Only whether
            // one exists is kept, not its index.
            int i = track.InterestingPoints.IndexOf( pnt );
            i++;
            prevEn = false;
            nextEn = false;
            for( ; i < track.InterestingPoints.Count; i++ )
            {
                if ( !string.IsNullOrEmpty( track.InterestingPoints[i].Image ) )
                {
                    nextEn = true; break;
                }
            }

            i = track.InterestingPoints.IndexOf( pnt );
            i--;
            for( ; i >= 0; i-- )
            {
                if ( !string.IsNullOrEmpty( track.InterestingPoints[i].Image ) )
                {
                    prevEn = true; break;
                }
            }

            // The arrow images show whether a neighbour exists; the hover handlers then only swap
            // them when that arrow is enabled.
            if ( prevEn )
                pnlPrev.BackgroundImage = Resources.Resource.left_normal;
            else
                pnlPrev.BackgroundImage = Resources.Resource.left_disable;

            if ( nextEn )
                pnlNext.BackgroundImage = Resources.Resource.right_normal;
            else
                pnlNext.BackgroundImage = Resources.Resource.right_disable;
        }

        /// <summary>
        /// Clicks on the child panels go to their own handlers, so only a click on the image area
        /// reaches this method.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick (e);
            Dispose();
        }

        private void pnlExit_MouseEnter(object sender, System.EventArgs e)
        {
            pnlExit.BackgroundImage = Resources.Resource.exit_hot;
        }

        private void pnlExit_MouseLeave(object sender, System.EventArgs e)
        {
            pnlExit.BackgroundImage = Resources.Resource.exit_normal;
        }

        private void pnlExit_Click(object sender, System.EventArgs e)
        {
            Dispose();
        }

        private void pnlNext_MouseEnter(object sender, System.EventArgs e)
        {
            if ( nextEn )
                pnlNext.BackgroundImage = Resources.Resource.right_hot;
        }

        private void pnlNext_MouseLeave(object sender, System.EventArgs e)
        {
            if ( nextEn )
                pnlNext.BackgroundImage = Resources.Resource.right_normal;
        }

        private void pnlNext_Click(object sender, System.EventArgs e)
        {
            if ( track == null )
                return;
            // The neighbour is found again on each click instead of being stored. If pnt is not in
            // the list, IndexOf gives -1 and the scan starts at the first point.
            int i = track.InterestingPoints.IndexOf( pnt );
            i++;
            for( ; i < track.InterestingPoints.Count; i++ )
            {
                if ( !string.IsNullOrEmpty( track.InterestingPoints[i].Image ) )
                {
                    // With no subscriber, the search stops at the first match and nothing happens.
                    // The control never changes its own point or image here.
                    if ( OnInterestingPointSelect == null )
                        break;
                    OnInterestingPointSelect( track.InterestingPoints[i] );
                    return;
                }
            }
        }

        private void pnlPrev_Click(object sender, System.EventArgs e)
        {
            if ( track == null )
                return;
            // If pnt is not in the list, i starts at -2 and the loop does not run.
            int i = track.InterestingPoints.IndexOf( pnt );
            i--;
            for( ; i >= 0; i-- )
            {
                if ( !string.IsNullOrEmpty( track.InterestingPoints[i].Image ) )
                {
                    if ( OnInterestingPointSelect == null )
                        break;
                    OnInterestingPointSelect( track.InterestingPoints[i] );
                    return;
                }
            }
        }

        private void pnlPrev_MouseEnter(object sender, System.EventArgs e)
        {
            if ( prevEn )
                pnlPrev.BackgroundImage = Resources.Resource.left_hot;
        }

        private void pnlPrev_MouseLeave(object sender, System.EventArgs e)
        {
            if ( prevEn )
                pnlPrev.BackgroundImage = Resources.Resource.left_normal;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlExit = new SelraNia.UI.Panels.GraphicPanel();
            this.pnlNext = new SelraNia.UI.Panels.GraphicPanel();
            this.pnlPrev = new SelraNia.UI.Panels.GraphicPanel();
            this.SuspendLayout();
            // 
            // pnlExit
            // 
            this.pnlExit.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.pnlExit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlExit.Location = new System.Drawing.Point( 344, 3 );
            this.pnlExit.Name = "pnlExit";
            this.pnlExit.Size = new System.Drawing.Size( 24, 24 );
            this.pnlExit.TabIndex = 0;
            this.pnlExit.Click += new System.EventHandler( this.pnlExit_Click );
            this.pnlExit.MouseEnter += new System.EventHandler( this.pnlExit_MouseEnter );
            this.pnlExit.MouseLeave += new System.EventHandler( this.pnlExit_MouseLeave );
            // 
            // pnlNext
            // 
            this.pnlNext.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.pnlNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlNext.Location = new System.Drawing.Point( 314, 3 );
            this.pnlNext.Name = "pnlNext";
            this.pnlNext.Size = new System.Drawing.Size( 24, 24 );
            this.pnlNext.TabIndex = 1;
            this.pnlNext.Click += new System.EventHandler( this.pnlNext_Click );
            this.pnlNext.MouseEnter += new System.EventHandler( this.pnlNext_MouseEnter );
            this.pnlNext.MouseLeave += new System.EventHandler( this.pnlNext_MouseLeave );
            // 
            // pnlPrev
            // 
            this.pnlPrev.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.pnlPrev.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlPrev.Location = new System.Drawing.Point( 284, 3 );
            this.pnlPrev.Name = "pnlPrev";
            this.pnlPrev.Size = new System.Drawing.Size( 24, 24 );
            this.pnlPrev.TabIndex = 2;
            this.pnlPrev.Click += new System.EventHandler( this.pnlPrev_Click );
            this.pnlPrev.MouseEnter += new System.EventHandler( this.pnlPrev_MouseEnter );
            this.pnlPrev.MouseLeave += new System.EventHandler( this.pnlPrev_MouseLeave );
            // 
            // InterestImageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add( this.pnlPrev );
            this.Controls.Add( this.pnlNext );
            this.Controls.Add( this.pnlExit );
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Font = new System.Drawing.Font( "Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel );
            this.Name = "InterestImageControl";
            this.Size = new System.Drawing.Size( 371, 252 );
            this.ResumeLayout( false );

		}
		#endregion		
	}
}
