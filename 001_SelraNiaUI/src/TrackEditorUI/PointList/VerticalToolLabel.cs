using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrackEditorUI.PointList
{
	/// <summary>
	/// 도구 레이블을 세로로 그려주는 패널입니다.
	/// </summary>
	public class VerticalToolLabel : GraphicPanel
	{
		private bool focused;

		/// <summary>
		/// 마우스가 개체에 마우스가 올라가 있는지 여부를 나타냅니다.
		/// </summary>
		public bool Focused
		{
			get { return focused; }
			// Setting Focused repaints so the label colour follows the mouse.
			set { focused = value; Invalidate();}
		}

		/// <summary>
		/// 마우스가 개체에 올라가 있으면 호출됩니다.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			Focused = true;
		}

		/// <summary>
		/// 마우스가 개체에서 벗어나면 호출됩니다.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			Focused = false;
		}
		// 랜더링이 되면 호출됩니다.
		/// <summary>
		/// 랜더링이 되면 호출됩니다.
		/// </summary>
		/// <param name="e">그래픽 도구모음 핸들러</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			Graphics g = e.Graphics;
			StringFormat fmt = new StringFormat();
			fmt.FormatFlags = StringFormatFlags.DirectionVertical;
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Center;
            Color foreColor = Color.White;
			if (focused)
			{
				foreColor = Color.Gold;
			}
			// Rotating 180 degrees then shifting by the clip size flips the vertical text so it
			// reads bottom to top; the shift uses the clip rectangle, so it lines up only when the
			// whole control is repainted.
			g.RotateTransform(180);
			g.TranslateTransform(e.ClipRectangle.Width * -1, e.ClipRectangle.Height * -1);

			GraphicLabel.DrawInto(e
				, Resource.ToolLabel
				, new Font("Arial", 10, FontStyle.Bold)
				, GraphicLabelBackTextFormat.RIGHT|GraphicLabelBackTextFormat.TOP
				, true, foreColor, Color.Black
				, fmt);	
		}
	}
}
