/*
 * Draws one button of the training scene as a textured quad and tracks hover and press. The
 * constructor builds a four-vertex buffer and calls Reset. Reset maps the element rectangle into
 * -1..1 device space, loads the normal and hot bitmaps of the button type as textures and writes
 * the corners into the buffer. MouseEnter and MouseLeave set the cursor and the focused flag that
 * Draw uses to pick a texture. Reset may be called again to move or retype the button.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Video.D3DFull.SingleTrainingScene
{
    using Device = Microsoft.DirectX.Direct3D.Device;

    /// <summary>
    /// A scene button (end, settings, play, pause) drawn as a textured quad from the normal and
    /// hot bitmaps of its type; raises OnClick when pressed.
    /// </summary>
    public class SceneButtonElement : SceneControlFormElement
    {
        private Texture texButton;
        private Texture texButtonFocused;
        private Control control;
        private CustomVertex.PositionColoredTextured[] vertices;
        private VertexBuffer vertexBuffer;
        private bool focused;

        public event EventHandler OnClick;

        public SceneButtonElement(Control c, Rectangle controlRect, RectangleF elementRect, Device d, SceneButtonType t)
            : base(controlRect, elementRect, d)
        {
            control = c;
            vertices = new CustomVertex.PositionColoredTextured[4];
            // Every corner is white so the quad does not tint the texture.
            for (int i = 0; i < 4; i++)
                vertices[i].Color = Color.White.ToArgb();
            // Corner order is 0 top-left, 1 bottom-left, 2 top-right, 3 bottom-right, as the
            // triangle strip needs; texture coordinates are fixed here, and Reset only changes
            // positions.
            vertices[1].Tv = 1;
            vertices[2].Tu = 1;
            vertices[3].Tu = 1;
            vertices[3].Tv = 1;
            // The buffer must exist before Reset, which writes the corner positions into it.
            vertexBuffer = new VertexBuffer(typeof(CustomVertex.PositionColoredTextured), 4, device, Usage.WriteOnly, CustomVertex.PositionColoredTextured.Format, Pool.Managed);
            Reset(elementRect, t);
        }

        /// <summary>
        /// Moves the button (rNew in 0..1 control fractions) and loads the bitmaps of the type.
        /// </summary>
        public void Reset(RectangleF rNew, SceneButtonType t)
        {
            // Textures from an earlier call are freed before new ones replace them, so repeated
            // Reset calls do not leak them.
            if (texButton != null)
                texButton.Dispose();
            if (texButtonFocused != null)
                texButtonFocused.Dispose();

            // Maps 0..1 fractions to -1..1: Left 0.25 gives 0.25*2-1 = -0.5, and Width 0.1 gives
            // 0.2.
            rect = new RectangleF(rNew.Left * 2 - 1, rNew.Top * 2 - 1, rNew.Width * 2, rNew.Height * 2);

            Bitmap normal, hot;
            switch (t)
            {
                case SceneButtonType.End: normal = Resource.cross_normal; hot = Resource.cross_hot; break;
                case SceneButtonType.Settings: normal = Resource.options_normal; hot = Resource.options_hot; break;
                case SceneButtonType.Play: normal = Resource.play_normal; hot = Resource.play_hot; break;
                default: normal = Resource.pause_normal; hot = Resource.pause_hot; break;
            }
            texButton = LoadTexture(normal);
            texButtonFocused = LoadTexture(hot);

            // Y is negated because device space grows upward while control fractions grow
            // downward: Top 0.1 becomes -0.8 in rect and 0.8 here.
            vertices[0].Position = new Vector3(rect.Left, rect.Top * -1, 0.0f);
            vertices[1].Position = new Vector3(rect.Left, rect.Bottom * -1, 0.0f);
            vertices[2].Position = new Vector3(rect.Right, rect.Top * -1, 0.0f);
            vertices[3].Position = new Vector3(rect.Right, rect.Bottom * -1, 0.0f);
            vertexBuffer.SetData(vertices, 0, LockFlags.None);
        }

        private Texture LoadTexture(Bitmap bmp)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                // The stream is rewound so the loader reads the PNG from its first byte.
                ms.Seek(0, SeekOrigin.Begin);
                // The texture keeps the bitmap's own width and height and uses a format with an
                // alpha channel.
                return TextureLoader.FromStream(device, ms, -1, bmp.Width, bmp.Height, -1, Usage.None, Format.A8R8G8B8, Pool.Default, Filter.None, Filter.None, 0);
            }
        }

        public override void MouseDown(PointF pnt)
        {
            base.MouseDown(pnt);
            // Handlers receive null instead of an EventArgs object.
            if (OnClick != null)
                OnClick(this, null);
        }

        public override void MouseEnter()
        {
            base.MouseEnter();
            control.Cursor = Cursors.Hand;
            focused = true;
        }

        public override void MouseLeave()
        {
            base.MouseLeave();
            control.Cursor = Cursors.Default;
            focused = false;
        }

        public override void Draw()
        {
            base.Draw();
            // The hot bitmap shows while the pointer is over the button.
            device.SetTexture(0, focused ? texButtonFocused : texButton);
            device.SetStreamSource(0, vertexBuffer, 0);
            device.VertexFormat = CustomVertex.PositionColoredTextured.Format;
            // The four strip vertices make the two triangles of the quad.
            device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
        }

        public override void Dispose()
        {
            base.Dispose();
            // Fields are set to null after being freed, so a second Dispose skips them.
            if (vertexBuffer != null)
            {
                vertexBuffer.Dispose();
                vertexBuffer = null;
            }
            if (texButton != null)
            {
                texButton.Dispose();
                texButton = null;
            }
            if (texButtonFocused != null)
            {
                texButtonFocused.Dispose();
                texButtonFocused = null;
            }
        }
    }
}
