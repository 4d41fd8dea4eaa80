/*
 * Draws a thin bar with a central grip that lights up under the pointer and reports clicks on it.
 * OnMouseMove sets the hover flag and OnMouseLeave clears it. OnPaint reads the flag to pick the
 * grip colour, and OnMouseClick raises onMinimalize only while it is set.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

using System.Resources;

using SelraNia.UI.Panels;

namespace SelraNia.UI.Tracks.LocalDetail.Tabs
{
	public class TabSplitter : GraphicPanel
	{
		#region Variables d'instances

		/// <summary>
		/// True while the pointer was last seen over the central grip.
		/// </summary>
		private bool foc;
		private int splitSize = 50;

		#endregion
		#region Construction/destruction

		public TabSplitter()
		{
			
		}

		#endregion

		#region Propri√©t√©s

		public int SplitterSize
		{
			get
			{
				return splitSize;
			}
			set
			{
				splitSize = value;
				// Repaints so a new grip width shows at once.
				this.Invalidate();
			}
		}

		#endregion

		#region Events de GraphicPanel

		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize (eventargs);
			// The grip is centred on Width/2, so it must be redrawn after each resize.
			this.Invalidate();
		}
		
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);


		
			// With Width 200 and splitSize 50, the grip covers x 75 to 124 over the full height.
			Rectangle re = new Rectangle(this.Width/2 - splitSize/2,0,splitSize,this.Height);


			if ( re.IntersectsWith(new Rectangle(e.X,e.Y,1,1))  == true )
			{
				this.Cursor = Cursors.Hand;
				foc = true;
			
				this.Invalidate();
			}
			else
			{
				// Leaving the grip reuses the leave handling to clear the hover flag and repaint.
				OnMouseLeave(null);
			}
		}
	
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick (e);
			

			// A click away from the grip, or with no subscriber, does nothing.
			if (foc == true && onMinimalize != null)
			{
				onMinimalize(this,null);
			}

		}


		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);


			if (foc == true)
			{
				this.Cursor = Cursors.Hand;
				foc = false;
			
				this.Invalidate();
			}
		}
	
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			Color c1 = Color.FromArgb(100,Color.White);
			Color c2 = Color.White;
			
			if (foc == true)
			{
				c2 = Color.Gold;
			}

			Graphics g = e.Graphics;

			Pen p1 = new Pen(c2);
			Pen p2 = new Pen(c1);
			
			
			// The side lines stop 4 pixels short of the grip: with Width 200 and splitSize 50, the
			// left lines end at x 71 and the right ones start at x 129.
			g.DrawLine(p2,new Point(0,2),new Point(this.Width/2 - splitSize/2 - 4,2));
			g.DrawLine(p2,new Point(0,this.Height-3),new Point(this.Width/2 - splitSize/2 - 4,this.Height-3));
			
			g.DrawLine(p2,new Point(this.Width/2 + splitSize/2 + 4,2),new Point(this.Width,2));
			g.DrawLine(p2,new Point(this.Width/2 + splitSize/2+ 4,this.Height-3),new Point(this.Right,this.Height-3));

			g.DrawLine(p1,new Point(this.Width/2 - splitSize/2,2),new Point(this.Width/2 + splitSize/2,2));
			g.DrawLine(p1,new Point(this.Width/2 - splitSize/2,this.Height-3),new Point(this.Width/2 + splitSize/2,this.Height-3));

			

		
		}

		#endregion

		#region Evenements

		public event EventHandler onMinimalize;

		#endregion

		#region Methodes

		#endregion

		#region Variables Membres

		#endregion
	}
}
