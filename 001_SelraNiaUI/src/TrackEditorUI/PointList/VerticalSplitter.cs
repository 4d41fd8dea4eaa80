using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrackEditorUI.PointList
{
    /// <summary>
    /// 두개의 panel을 연결해주는 Vertical 바 입니다. 컨텍스트 메뉴가 되기도 합니다.
    /// </summary>
	public class VerticalSplitter : GraphicPanel
	{
		// HotSpot 의 Size 가 될 것이다.
		/// <summary>
		/// Vertical 바의 스플릿을 할 수 있는 사이즈를 설정합니다.
		/// </summary>
		private int splitSize = 50;
		/// <summary>
		/// Hot Spot 에 대한 안쪽 Padding 이 될 것이다.
		/// </summary>
		private int padding = 5;

		/// <summary>
		/// 커서에 의해 바가 선택되어있는지 아닌지의 여부를 판단할 수 있습니다.
		/// </summary>
		private bool foc;

		/// <summary>
		/// 바를 분할하고자 할때 요청하는 이벤트 핸들러입니다.
        /// </summary>
        public event EventHandler onMinimalize;

        /// <summary>
        /// 바의 사이즈를 반환 또는 설정합니다.
        /// </summary>
        public int SplitterSize
		{
			get { return splitSize; }
			set { splitSize = value; Invalidate(); }
		}

		/// <summary>
		/// 바가 Resize 될때 실행됩니다.
		/// </summary>
		/// <param name="eventargs">EventArgs</param>
		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			Invalidate();
		}

		/// <summary>
		/// 마우스가 바의 내부 서큘러 부분에서 움직일때 발생합니다.
		/// </summary>
		/// <param name="e">마우스의 위치를 설명하는 이벤트핸들러</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// The hot spot is a band splitSize tall centred vertically over the full width.
			// Example: Height 300, splitSize 50 gives rows 125 to 175.
			Rectangle circle = new Rectangle(0, Height / 2 - (splitSize / 2), Width, splitSize);
			if (circle.IntersectsWith(new Rectangle(e.X, e.Y, 1, 1)))
			{
				// circle 범위안에 있을때
				Cursor = Cursors.Hand;
				foc = true; Invalidate();
			}
			else
			{
				// Leaving the hot spot while still over the bar is handled like leaving the
				// control, so cursor and highlight reset the same way.
				OnMouseLeave(null);
			}
		}

		/// <summary>
		/// 마우스가 클릭이 되었을때 발생하는 이벤트 핸들러가 됩니다.
		/// </summary>
		/// <param name="e">EventArgs 이벤트 핸들러</param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			// A click raises onMinimalize only while the cursor is over the hot spot; clicks
			// elsewhere on the bar do nothing.
			if (foc && onMinimalize != null)
			{
				onMinimalize(this, null);
			}

		}

		/// <summary>
		/// 마우스가 컨트롤 밖으로 벗어났을때 발생하는 이벤트입니다.
        /// </summary>
        /// <param name="e">EventArgs</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Only resets and repaints when the highlight was on, avoiding a repaint on every move
			// outside the hot spot.
			if (foc)
			{
				Cursor = Cursors.Default;
				foc = false;
				Invalidate();
			}
		}

		/// <summary>
		/// 바가 그려줘야할 때 발생합니다.
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		// 그림을 그려줍니다.
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Color backPenColor = Color.FromArgb(100, Color.White);
			Color foreDotColor = Color.White;
			if (foc) // 마우스가 올라가 있을 때 바꾸어 줄 색상..
			{
				foreDotColor = Color.Gold;
			}
			Graphics g = e.Graphics;
			Pen p = new Pen(foreDotColor);
			Pen b = new Pen(backPenColor);
			// The dim rails stop 4 pixels short of the hot spot on both sides, leaving a gap
			// around the bright middle segment drawn last.
			g.DrawLine(b, new Point(2, padding), new Point(2, Height / 2 - (splitSize / 2) - 4));
			g.DrawLine(b, new Point(Width - 3, padding), new Point(Width - 3, Height / 2 - (splitSize / 2) - 4));
			g.DrawLine(b, new Point(2, Height / 2 + (splitSize / 2) + 4), new Point(2, Height - padding));
			g.DrawLine(b, new Point(Width - 3, Height / 2 + (splitSize / 2) + 4), new Point(Width - 3, Height - padding));
			g.DrawLine(p, new Point(2, Height / 2 - (splitSize / 2)), new Point(2, Height / 2 + (splitSize / 2)));
			g.DrawLine(p, new Point(Width - 3, Height / 2 - (splitSize / 2)), new Point(Width - 3, Height / 2 + (splitSize / 2)));
		}
	}
}
