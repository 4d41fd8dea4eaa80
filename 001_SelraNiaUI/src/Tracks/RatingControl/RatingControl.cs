using System.Windows.Forms;
using SelraNia.UI.Panels;

namespace SelraNia.UI.Tracks.RatingControl
{
	public class RatingControl : GraphicPanel
	{
		private float rateVal;
		/// <summary>
		/// The value of the track rate
		/// </summary>
		public float RateValue
		{
			get
			{
				return rateVal;
			}
			set
			{
				// Values outside 0 to 5 are clamped, matching the range Draw expects.
				if (value < 0)
					rateVal = 0;
				else
					if (value > 5)
						rateVal = 5;
					else
						rateVal = value;
				this.Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Draw places the stars in the rectangle it is given: the whole control, not the part
			// being repainted.
			RatingContent.Draw(new PaintEventArgs(e.Graphics, ClientRectangle), rateVal);
		}
	}
}
