// Stand-in for the CustomRangeSelectorControl library (a Windows Forms range slider with two
// thumbs over a list of values): the members the workout filter uses, doing the same work.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomRangeSelectorControl
{
    /// <summary>
    /// A bar over the values of RangeValues (split at DelimiterForRange) with two thumbs; Range1
    /// and Range2 are the values under the left and the right thumb. Dragging moves the nearer
    /// thumb to the nearest value, never past the other thumb.
    /// </summary>
    public class RangeSelectorControl : UserControl
    {
        private string rangeValues = "";
        private string delimiter = ",";
        private int index1;
        private int index2;
        private int dragged = -1;

        public RangeSelectorControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public string DelimiterForRange { get { return delimiter; } set { delimiter = value ?? ","; } }
        public string RangeValues { get { return rangeValues; } set { rangeValues = value ?? ""; Invalidate(); } }
        public string RangeString { get; set; }
        public Color DisabledBarColor { get; set; }
        public Color DisabledRangeLabelColor { get; set; }
        public Color InFocusBarColor { get; set; } = Color.DarkKhaki;
        public Color InFocusRangeLabelColor { get; set; } = Color.Gold;
        public Color OutputStringFontColor { get; set; }
        public Color ThumbColor { get; set; } = Color.Red;
        public uint GapFromLeftMargin { get; set; } = 10;
        public uint GapFromRightMargin { get; set; } = 10;
        public uint MiddleBarWidth { get; set; } = 2;
        public float HeightOfThumb { get; set; } = 15F;
        public float WidthOfThumb { get; set; } = 10F;
        public Font LabelFont { get; set; }
        public string LeftThumbImagePath { get; set; }
        public string RightThumbImagePath { get; set; }
        public string XMLFileName { get; set; }

        private string[] Values
        {
            get { return rangeValues.Split(new string[] { delimiter }, StringSplitOptions.None); }
        }

        public string Range1
        {
            get { return Values[Math.Min(index1, Values.Length - 1)]; }
            set { index1 = Math.Max(0, Array.IndexOf(Values, value)); Invalidate(); }
        }

        public string Range2
        {
            get { return Values[Math.Min(index2, Values.Length - 1)]; }
            set { int i = Array.IndexOf(Values, value); index2 = i < 0 ? Values.Length - 1 : i; Invalidate(); }
        }

        public void QueryRange(out string r1, out string r2)
        {
            r1 = Range1;
            r2 = Range2;
        }

        private float XOf(int index)
        {
            int n = Values.Length;
            float w = Width - GapFromLeftMargin - GapFromRightMargin;
            return GapFromLeftMargin + (n <= 1 ? 0 : w * index / (n - 1));
        }

        private int IndexAt(int x)
        {
            int best = 0;
            for (int i = 1; i < Values.Length; i++)
                if (Math.Abs(XOf(i) - x) < Math.Abs(XOf(best) - x))
                    best = i;
            return best;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragged = Math.Abs(XOf(index1) - e.X) <= Math.Abs(XOf(index2) - e.X) ? 1 : 2;
            OnMouseMove(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragged < 0)
                return;
            int i = IndexAt(e.X);
            if (dragged == 1)
                index1 = Math.Min(i, index2);
            else
                index2 = Math.Max(i, index1);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragged = -1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            float y = HeightOfThumb / 2 + 2;
            using (Pen bar = new Pen(Enabled ? InFocusBarColor : DisabledBarColor, MiddleBarWidth))
                g.DrawLine(bar, XOf(0), y, XOf(Values.Length - 1), y);
            Font f = LabelFont ?? Font;
            using (Brush label = new SolidBrush(Enabled ? InFocusRangeLabelColor : DisabledRangeLabelColor))
            using (Brush thumb = new SolidBrush(ThumbColor))
            {
                string[] v = Values;
                for (int i = 0; i < v.Length; i++)
                {
                    SizeF s = g.MeasureString(v[i], f);
                    g.DrawString(v[i], f, label, XOf(i) - s.Width / 2, HeightOfThumb + 4);
                }
                g.FillRectangle(thumb, XOf(index1) - WidthOfThumb / 2, 2, WidthOfThumb, HeightOfThumb);
                g.FillRectangle(thumb, XOf(index2) - WidthOfThumb / 2, 2, WidthOfThumb, HeightOfThumb);
            }
        }
    }
}
