/*
 * Draws a 0–5 rating as five stars in the paint rectangle. Empty stars are drawn first, then the
 * clip is narrowed to the rate's share of the width and filled stars are drawn on top, so
 * fractional rates show a partly filled star. The caller's clip is restored afterwards.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.Tracks.RatingControl
{
	public static class RatingContent
	{
		public static void Draw(PaintEventArgs e, float rateValue)
		{
			if (rateValue < 0)
				rateValue = 0;
			if (rateValue > 5)
				rateValue = 5;
			Graphics g = e.Graphics;
			Region oldRegion = g.Clip;
			Rectangle rectStar = new Rectangle(e.ClipRectangle.X, e.ClipRectangle.Y, (int)(e.ClipRectangle.Width * (rateValue / 5F)), e.ClipRectangle.Height);
			
			Size sizeStar = Resource.Star.Size; 
			// Star side; for width 118, the side is 20 and the gap is (118-100)/6 = 3.
			int pLeft = (e.ClipRectangle.Width - 18)/5;
			int pSpace = (e.ClipRectangle.Width - 5 * pLeft) / 6;
			int top = (e.ClipRectangle.Height - pLeft) / 2;

			// Stars taller than the rectangle shrink to fit, e.g. height 16 and side 20 give top
			// -2 and side 16.
			if (top < 0)
			{
				pLeft += top * 2;
				top = 0;
				pSpace = (e.ClipRectangle.Width - 5 * pLeft) / 6;
			}
			int left = e.ClipRectangle.X + pSpace;

			for (int i = 0; i < 5; i++)
			{
				Rectangle rectStar1 = new Rectangle(left, e.ClipRectangle.Y + top, pLeft, pLeft);
				g.DrawImage(Resource.starBlack, rectStar1, new Rectangle(new Point(0, 0), sizeStar), GraphicsUnit.Pixel);
				left += (pSpace + pLeft);
			}
			// Replaces the caller's clip, which is why the old clip was saved.
			g.Clip = new Region(rectStar);

			left = e.ClipRectangle.X + pSpace;

			for (int i = 0; i < 5; i++)
			{
				Rectangle rectStar1 = new Rectangle(left, e.ClipRectangle.Y + top, pLeft, pLeft);
				g.DrawImage(Resource.Star, rectStar1, new Rectangle(new Point(0, 0), sizeStar), GraphicsUnit.Pixel);
				left += (pSpace + pLeft);
			}
			g.Clip = oldRegion;
		}
	}
}
