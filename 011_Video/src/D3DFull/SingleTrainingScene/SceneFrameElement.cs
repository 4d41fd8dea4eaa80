/*
 * Draws one bitmap stretched over a rectangular region of the scene as a textured quad. The
 * constructor loads the bitmap into a texture, builds four vertices from the inherited rect and
 * fills a vertex buffer. Reset later swaps in a new bitmap and region by the same steps, Draw
 * binds the texture and buffer and draws the strip, and Dispose releases both. Every resource here
 * belongs to the instance.
 */
namespace Video.D3DFull.SingleTrainingScene
{
    using Microsoft.DirectX.Direct3D;
    using System.Drawing;
    using Microsoft.DirectX;
    using System.IO;
    using System.Drawing.Drawing2D;

    public class SceneFrameElement : SceneControlFormElement
    {

        Texture texProfile;
        CustomVertex.PositionColoredTextured[] vertices;
        VertexBuffer vertexBuffer;
        /// <summary>
        /// Bitmap size the current texture coordinates fit; Reset recomputes them only when this
        /// size changes.
        /// </summary>
        Size lastSize = Size.Empty;

        /// <summary>
        /// Replaces the texture and the position. rNew is given in 0..1 fractions of the control:
        /// for example (0.25, 0.1, 0.5, 0.2) becomes rect (-0.5, -0.8, 1.0, 0.4), so vertex Y runs
        /// from 0.8 at the top to 0.4 at the bottom. btmpNew must not be null, since it is saved
        /// before any check.
        /// </summary>
        public void Reset(RectangleF rNew, Bitmap btmpNew)
        {
            // The old texture is freed before the new one is loaded, because each load allocates a
            // new texture in the default pool.
            if (texProfile != null)
            {
                texProfile.Dispose();
            }
            rect = new RectangleF(rNew.Left * 2 - 1, rNew.Top * 2 - 1, rNew.Width * 2, rNew.Height * 2);
            System.IO.MemoryStream textureStream = new System.IO.MemoryStream();
            btmpNew.Save(textureStream, System.Drawing.Imaging.ImageFormat.Png);
            textureStream.Seek(0, System.IO.SeekOrigin.Begin);

            texProfile =
                TextureLoader.FromStream(
                device, //device
                textureStream, //stream
               -1, //size
                btmpNew.Width, //width
                btmpNew.Height, //height
               -1, //miplevels
                Usage.None, //usage type, this is for vertex processing, none specified
                Format.A8R8G8B8, // we want a video format
                Pool.Default, //memory location, we want default
                Filter.None, //filtering
                Filter.None, //mipfiltering
                0);
            textureStream.Close();
            textureStream.Dispose();

            vertices[0].Position = new Vector3(rect.Left, (rect.Top) * -1, 0);
            vertices[1].Position = new Vector3(rect.Left, (rect.Bottom) * -1, 0);
            vertices[2].Position = new Vector3(rect.Right, (rect.Top) * -1, 0);
            vertices[3].Position = new Vector3(rect.Right, (rect.Bottom) * -1, 0);


            // With an unchanged size, the previous coordinates still fit the padded texture, so
            // they are kept.
            if (device.DeviceCaps.TextureCaps.SupportsPower2 && lastSize != btmpNew.Size)
            {
                int nTexWidth = 2;
                int nTexHeight = 2;
                while (nTexWidth < btmpNew.Width) nTexWidth <<= 1;
                while (nTexHeight < btmpNew.Height) nTexHeight <<= 1;

                float fTU = ((float)btmpNew.Width) / ((float)nTexWidth);
                float fTV = ((float)btmpNew.Height) / ((float)nTexHeight);

                SetSrcRect(fTU, fTV);
                lastSize = btmpNew.Size;
            }
            // The upload happens in every case, because the positions changed even when the
            // texture coordinates did not.
            vertexBuffer.SetData(vertices, 0, LockFlags.None);
        }
        /// <summary>
        /// Loads the texture, builds the quad from the inherited rect with full texture
        /// coordinates, and narrows them when power-of-two textures are required.
        /// </summary>
        public SceneFrameElement(Rectangle controlRect, RectangleF elementRect,
            Device d,
            Bitmap btmpProfile)
            : base(controlRect, elementRect, d)
        {
            System.IO.MemoryStream textureStream = new System.IO.MemoryStream();
            btmpProfile.Save(textureStream, System.Drawing.Imaging.ImageFormat.Bmp);
            textureStream.Seek(0, System.IO.SeekOrigin.Begin);

            texProfile =
                TextureLoader.FromStream(
                device, //device
                textureStream, //stream
                (int)textureStream.Length, //size
                btmpProfile.Width, //width
                btmpProfile.Height, //height
                -1, //miplevels
                Usage.None, //usage type, this is for vertex processing, none specified
                Format.A8R8G8B8, // we want a video format
                Pool.Default, //memory location, we want default
                Filter.None, //filtering
                Filter.None, //mipfiltering
                0);
            textureStream.Close();
            textureStream.Dispose();

            vertices = new CustomVertex.PositionColoredTextured[4];

            // The corner order top-left, bottom-left, top-right, bottom-right lets a two-triangle
            // strip cover the rectangle; Y is negated so that larger rect values go downward on
            // screen.
            vertices[0].Position = new Vector3(rect.Left, (rect.Top) * -1, 0);
            vertices[1].Position = new Vector3(rect.Left, (rect.Bottom) * -1, 0);
            vertices[2].Position = new Vector3(rect.Right, (rect.Top) * -1, 0);
            vertices[3].Position = new Vector3(rect.Right, (rect.Bottom) * -1, 0);

            // -1 is opaque white in ARGB, which leaves texel colors unchanged when modulated.
            vertices[0].Color = (int)-1;
            vertices[1].Color = (int)-1;
            vertices[2].Color = (int)-1;
            vertices[3].Color = (int)-1;
            vertices[0].Tu = 0;
            vertices[0].Tv = 0;
            vertices[1].Tu = 0;
            vertices[1].Tv = 1;
            vertices[2].Tu = 1;
            vertices[2].Tv = 0;
            vertices[3].Tu = 1;
            vertices[3].Tv = 1;

            vertexBuffer = new VertexBuffer(typeof(CustomVertex.PositionColoredTextured),
                4, device, Usage.WriteOnly, VertexFormats.Position | VertexFormats.Texture1 | VertexFormats.Diffuse, Pool.Managed);

            // Padded texture example: 640x480 rounds up to 1024x512, giving fTU 0.625 and fTV
            // 0.9375.
            if (device.DeviceCaps.TextureCaps.SupportsPower2)
            {
                int nTexWidth = 2;
                int nTexHeight = 2;
                while (nTexWidth < btmpProfile.Width) nTexWidth <<= 1;
                while (nTexHeight < btmpProfile.Height) nTexHeight <<= 1;

                float fTU = ((float)btmpProfile.Width) / ((float)nTexWidth);
                float fTV = ((float)btmpProfile.Height) / ((float)nTexHeight);

                SetSrcRect(fTU, fTV);
                lastSize = btmpProfile.Size;
            }
            vertexBuffer.SetData(vertices, 0, LockFlags.None);


        }

        /// <summary>
        /// Limits sampling to the top-left fTU by fTV part of the texture so the padding is never
        /// shown; the caller then uploads the array with SetData.
        /// </summary>
        private void SetSrcRect(float fTU, float fTV)
        {
            vertices[0].Tu = 0;
            vertices[0].Tv = 0;
            vertices[1].Tu = 0;
            vertices[1].Tv = fTV;
            vertices[2].Tu = fTU;
            vertices[2].Tv = 0;
            vertices[3].Tu = fTU;
            vertices[3].Tv = fTV;
        }


        public override void Draw()
        {
            base.Draw();

            device.SetTexture(0, texProfile);
            device.SetStreamSource(0, vertexBuffer, 0);
            device.VertexFormat = VertexFormats.Position | VertexFormats.Texture1 | VertexFormats.Diffuse;

            // Four vertices drawn as a strip give two triangles.
            device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
        }

        /// <summary>
        /// The fields are set to null so that a second Dispose skips them.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (vertexBuffer != null)
            {
                vertexBuffer.Dispose();
                vertexBuffer = null;
            }
            if (texProfile != null)
            {
                texProfile.Dispose();
                texProfile = null;
            }


        }
    }
}
