using System;
using System.Drawing;

namespace Video.D3DFull
{
    using Device = Microsoft.DirectX.Direct3D.Device;

    /// <summary>
    /// Base of the elements drawn over the video in a SceneControlForm. The element's rectangle is
    /// given in 0..1 fractions of the control and kept in the -1..1 space the scene draws and
    /// hit-tests in (top is -1).
    /// </summary>
    public class SceneControlFormElement : IDisposable
    {
        protected RectangleF rect;
        protected Device device;
        private bool drawElementEnabled = true;

        public SceneControlFormElement(Rectangle controlRect, RectangleF elementRect, Device d)
        {
            device = d;
            rect = new RectangleF(elementRect.Left * 2 - 1, elementRect.Top * 2 - 1, elementRect.Width * 2, elementRect.Height * 2);
        }

        /// <summary>
        /// A disabled element is neither drawn nor given mouse events.
        /// </summary>
        public bool DrawElementEnabled
        {
            get { return drawElementEnabled; }
            set { drawElementEnabled = value; }
        }

        public RectangleF ElementRectangle
        {
            get { return rect; }
        }

        public virtual void Draw() { }
        public virtual void Dispose() { }
        public virtual void MouseDown(PointF pnt) { }
        public virtual void MouseUp(PointF pnt) { }
        public virtual void MouseMove(PointF pnt) { }
        public virtual void MouseEnter() { }
        public virtual void MouseLeave() { }
    }
}
