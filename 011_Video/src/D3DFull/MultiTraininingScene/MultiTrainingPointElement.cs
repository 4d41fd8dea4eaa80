/*
 * Draws one training-point panel as a textured quad with Direct3D and writes up to seven text
 * readouts over it. The vertex buffer, its vertex array, the font and the screen rectangle are
 * static, so every instance shares them. The first constructor creates them, ResetSettings moves
 * the shared quad, and Dispose on any instance releases them. Each instance owns its own texture,
 * built from the point definition's background bitmap and rebuilt when that definition raises
 * OnBackgroundChange. Draw shifts the quad vertically by the definition's Transition and scales
 * text rectangles from control pixels to render-target pixels.
 */
namespace Video.D3DFull.MultiTraininingScene
{
    using System;
    using Microsoft.DirectX.Direct3D;
    using System.Drawing;
    using Microsoft.DirectX;
    using Training.Profile;

    public class MultiTrainingPointElement : SceneControlFormElement
    {
        /// <summary>
        /// Background texture of this instance; Draw skips everything while it is null, which is
        /// the case when the definition had no bitmap.
        /// </summary>
        Texture texPoint;
        /// <summary>
        /// Shared by all instances; null until the first constructor runs and again after any
        /// instance is disposed.
        /// </summary>
        static VertexBuffer vertexBuffer = null;
        /// <summary>
        /// Bitmap size the texture coordinates were last computed for; they are recomputed only
        /// when a new bitmap's size differs from it.
        /// </summary>
        Size lastPntSize = Size.Empty;
        static CustomVertex.PositionColoredTextured[] vertices;
        static Microsoft.DirectX.Direct3D.Font d3dFont = null;
        /// <summary>
        /// Control rectangle in pixels, overwritten by each constructor and by ResetSettings; Draw
        /// uses it to scale text positions.
        /// </summary>
        static Rectangle rectScreen = Rectangle.Empty;
        ProfileTrainingPosition pos;
        MultiTrainingSceneDefinition definition;
        MultiTrainingScenePointDefinition pointDef;

        /// <summary>
        /// Moves the shared quad to the definition's TrainingPointRect within controlRect. A
        /// constructor must have run first, because vertices and vertexBuffer are only created
        /// there. Example: a control 800 wide with a point at left 200 and width 400 gives 0.25 and
        /// 0.5 as fractions, then -0.5 and 1.0 in clip space, so the quad spans x from -0.5 to 0.5.
        /// </summary>
        public static void ResetSettings(Rectangle controlRect, MultiTrainingSceneDefinition def)
        {
            rectScreen = controlRect;
            RectangleF rPoint;
            rPoint = new RectangleF((float)def.TrainingPointRect.Left / (float)controlRect.Width,
                (float)def.TrainingPointRect.Top / (float)controlRect.Height,
                (float)def.TrainingPointRect.Width/ (float)controlRect.Width,
                (float)def.TrainingPointRect.Height / (float)controlRect.Height);

            RectangleF rNew;
            // Maps the 0..1 range to clip space -1..1; the Y values are negated below because
            // clip-space Y grows upward while the rectangle's Top grows downward.
            rNew = new RectangleF(rPoint.Left * 2 - 1, rPoint.Top * 2 - 1, rPoint.Width * 2, rPoint.Height * 2);
            vertices[0].Position = new Vector3(rNew.Left, (rNew.Top) * -1, 0);
            vertices[1].Position = new Vector3(rNew.Left, (rNew.Bottom) * -1, 0);
            vertices[2].Position = new Vector3(rNew.Right, (rNew.Top) * -1, 0);
            vertices[3].Position = new Vector3(rNew.Right, (rNew.Bottom) * -1, 0);
            // Texture coordinates keep their last values; only the positions change before the
            // array is copied to the buffer.
            vertexBuffer.SetData(vertices, 0, LockFlags.None);
        }
        /// <summary>
        /// Resolves the point definition for pos, subscribes to its background changes, loads the
        /// texture, creates the shared resources if none exist, then fits the texture coordinates
        /// to the bitmap.
        /// </summary>
        public MultiTrainingPointElement(ProfileTrainingPosition pos, Rectangle controlRect, RectangleF elementRect,
            Device d,
            MultiTrainingSceneDefinition def)
            : base(controlRect, elementRect, d)
        {
            rectScreen = controlRect;
            this.pos = pos;
            this.definition = def;
            pointDef = definition.GetPointDefinition(pos);
            pointDef.OnBackgroundChange += new EventHandler(pointDef_OnBackgroundChange);
            Bitmap b = pointDef.BackgroundBitmap;
            if (b != null)
            {
                //Convert our bitmap to a byte stream, which we can then give to the texture class to create an actual texture
                System.IO.MemoryStream textureStream = new System.IO.MemoryStream();
                b.Save(textureStream, System.Drawing.Imaging.ImageFormat.Png);
                // Rewinding is required so the loader reads the encoded image from its first byte.
                textureStream.Seek(0, System.IO.SeekOrigin.Begin);

                texPoint =
                    TextureLoader.FromStream(
                    device, //device
                    textureStream, //stream
                    -1, //size
                    b.Width, //width
                    b.Height, //height
                    -1, //miplevels
                    Usage.None, //usage type, this is for vertex processing, none specified
                    Format.A8R8G8B8, // we want a video format
                    Pool.Default, //memory location, we want default
                    Filter.None, //filtering
                    Filter.None, //mipfiltering
                    0);
                textureStream.Close();
                textureStream.Dispose();
            }

            // Only the first element, or the first one after a Dispose, builds the font, vertex
            // array and buffer; later elements reuse them with whatever positions and texture
            // coordinates they already hold.
            if (vertexBuffer == null)
            {
                d3dFont = new Microsoft.DirectX.Direct3D.Font(device, new System.Drawing.Font("Arial", 22, FontStyle.Bold));
                vertices = new CustomVertex.PositionColoredTextured[4];

                RectangleF rPoint;
                rPoint = new RectangleF((float)def.TrainingPointRect.Left / (float)controlRect.Width,
                    (float)def.TrainingPointRect.Top / (float)controlRect.Height,
                    (float)def.TrainingPointRect.Width / (float)controlRect.Width,
                    (float)def.TrainingPointRect.Height / (float)controlRect.Height);

                RectangleF rNew = new RectangleF(rPoint.Left * 2 - 1, rPoint.Top * 2 - 1, rPoint.Width * 2, rPoint.Height * 2);
                // Corners come from the inherited rect in the order top-left, bottom-left,
                // top-right, bottom-right, which a two-triangle strip needs to cover the
                // rectangle.
                vertices[0].Position = new Vector3(rect.Left, (rect.Top) * -1, 0);
                vertices[1].Position = new Vector3(rect.Left, (rect.Bottom) * -1, 0);
                vertices[2].Position = new Vector3(rect.Right, (rect.Top) * -1, 0);
                vertices[3].Position = new Vector3(rect.Right, (rect.Bottom) * -1, 0);

                // -1 has all bits set, which is opaque white in ARGB and leaves texel colors
                // unchanged when they are modulated with the diffuse color.
                vertices[0].Color = (int)-1;
                vertices[1].Color = (int)-1;
                vertices[2].Color = (int)-1;
                vertices[3].Color = (int)-1;
                // Full 0..1 coordinates show the whole texture; the power-of-two branch below may
                // shrink them.
                vertices[0].Tu = 0;
                vertices[0].Tv = 0;
                vertices[1].Tu = 0;
                vertices[1].Tv = 1;
                vertices[2].Tu = 1;
                vertices[2].Tv = 0;
                vertices[3].Tu = 1;
                vertices[3].Tv = 1;

                // The managed pool keeps the buffer through device resets; WriteOnly fits because
                // the buffer is only ever filled with SetData.
                vertexBuffer = new VertexBuffer(typeof(CustomVertex.PositionColoredTextured),
                    4, device, Usage.WriteOnly, VertexFormats.Position | VertexFormats.Texture1 | VertexFormats.Diffuse, Pool.Managed);
                vertexBuffer.SetData(vertices, 0, LockFlags.None);
            }

            //Set the texture srcRect
            if (vertexBuffer != null && b != null && b.Size != lastPntSize)
            {
                // When the device needs power-of-two texture sizes, the loaded texture is larger
                // than the bitmap, so the coordinates are cut to the bitmap's share. Example: a
                // 300x200 bitmap rounds up to 512x256, giving fTU 0.586 and fTV 0.781.
                if (device.DeviceCaps.TextureCaps.SupportsPower2)
                {
                    // Starting at 2 makes the smallest padded size 2, even for a 1-pixel bitmap.
                    int nTexWidth = 2;
                    int nTexHeight = 2;
                    while (nTexWidth < b.Width) nTexWidth <<= 1;
                    while (nTexHeight < b.Height) nTexHeight <<= 1;

                    float fTU = ((float)b.Width) / ((float)nTexWidth);
                    float fTV = ((float)b.Height) / ((float)nTexHeight);

                    // This writes the shared vertex array, so it changes the coordinates every
                    // instance draws with; the buffer is updated right after.
                    SetSrcRect(fTU, fTV);
                    lastPntSize = b.Size;


                    vertexBuffer.SetData(vertices, 0, LockFlags.None);

                }
            }


        }

        /// <summary>
        /// Rebuilds this instance's texture from the definition's current background bitmap and
        /// refits the texture coordinates when the bitmap size changed. When the new bitmap is
        /// null, the previous texture stays in use.
        /// </summary>
        void pointDef_OnBackgroundChange(object sender, EventArgs e)
        {
            Bitmap b = pointDef.BackgroundBitmap;
            if (b != null)
            {
                //Convert our bitmap to a byte stream, which we can then give to the texture class to create an actual texture
                System.IO.MemoryStream textureStream = new System.IO.MemoryStream();
                b.Save(textureStream, System.Drawing.Imaging.ImageFormat.Bmp);
                textureStream.Seek(0, System.IO.SeekOrigin.Begin);

                texPoint =
                    TextureLoader.FromStream(
                    device, //device
                    textureStream, //stream
                    (int)textureStream.Length, //size
                    b.Width, //width
                    b.Height, //height
                    0, //miplevels
                    Usage.None, //usage type, this is for vertex processing, none specified
                    Format.A8R8G8B8, // we want a video format
                    Pool.Default, //memory location, we want default
                    Filter.None, //filtering
                    Filter.None, //mipfiltering
                    0);
                textureStream.Close();
                textureStream.Dispose();
            }

            //Set the texture srcRect
            if (vertexBuffer != null && b != null && b.Size != lastPntSize)
            {
                if (device.DeviceCaps.TextureCaps.SupportsPower2)
                {
                    int nTexWidth = 2;
                    int nTexHeight = 2;
                    while (nTexWidth < b.Width) nTexWidth <<= 1;
                    while (nTexHeight < b.Height) nTexHeight <<= 1;

                    float fTU = ((float)b.Width) / ((float)nTexWidth);
                    float fTV = ((float)b.Height) / ((float)nTexHeight);

                    SetSrcRect(fTU, fTV);
                    lastPntSize = b.Size;


                    vertexBuffer.SetData(vertices, 0, LockFlags.None);

                }
            }
        }

        /// <summary>
        /// Sets the texture coordinates so the quad shows only the top-left fTU by fTV part of the
        /// texture; callers must call SetData afterwards for the change to reach the buffer.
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

        /// <summary>
        /// Draws the base element, then the quad, then each enabled readout. It returns before
        /// drawing anything of its own when the texture or the shared buffer is missing.
        /// </summary>
        public override void Draw()
        {
            base.Draw();
            
            if (texPoint == null || vertexBuffer == null) return;
            device.SetTexture(0, texPoint);
            device.SetStreamSource(0, vertexBuffer, 0);
            device.VertexFormat = VertexFormats.Position | VertexFormats.Texture1 | VertexFormats.Diffuse;
            float transy =pointDef.Transition;

            // Clip space is 2 units tall, so Transition is doubled and negated: a Transition of
            // 0.25 moves the quad down by 0.5, a quarter of the view height.
            Matrix _transMatrix = Matrix.Translation(0, transy* -2, 0);
            device.Transform.World = _transMatrix;

            device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
            // Restored so that elements drawn after this one are not shifted.
            device.Transform.World = Matrix.Identity;
            // The render target is read every frame to get the back-buffer size, and the surface
            // reference is released at once.
            Surface srfDevice = device.GetRenderTarget(0);
            Size szDevice = new Size(srfDevice.Description.Width, srfDevice.Description.Height);
            srfDevice.Dispose();
            // Ratio of control size to back-buffer size; text rectangles are divided by it.
            // Example: a control 800 wide with a back buffer 1600 wide gives 0.5, so a left of 100
            // becomes 200.
            float nWidth = (float)rectScreen.Width / (float)szDevice.Width;
            float nHeight = (float)rectScreen.Height / (float)szDevice.Height;

            // Each readout is drawn only when its flag is set, in white, with a fixed height of 50
            // pixels; the text does not follow the quad's Transition offset.
            if (pointDef.DrawCad)
            {
                d3dFont.DrawText(null, pointDef.DrawCadText, new Rectangle(
                    (int)(pointDef.DrawCadRect.Left / nWidth),
                    (int)(pointDef.DrawCadRect.Top / nHeight),
                    (int)(pointDef.DrawCadRect.Width / nWidth),
                    50), DrawTextFormat.None, System.Drawing.Color.White);
            }
            if (pointDef.DrawPower)
            {
                d3dFont.DrawText(null, pointDef.DrawPowerText, new Rectangle(
                    (int)(pointDef.DrawRectPower.Left / nWidth),
                    (int)(pointDef.DrawRectPower.Top / nHeight),
                    (int)(pointDef.DrawRectPower.Width / nWidth),
                    50), DrawTextFormat.None, System.Drawing.Color.White);
            }
            if (pointDef.DrawDest)
            {
                d3dFont.DrawText(null, pointDef.DrawDestText, new Rectangle(
                    (int)(pointDef.DrawDestRect.Left / nWidth),
                    (int)(pointDef.DrawDestRect.Top / nHeight),
                    (int)(pointDef.DrawDestRect.Width / nWidth),
                    50), DrawTextFormat.None, System.Drawing.Color.White);
            }
            if (pointDef.DrawHRM)
            {
                d3dFont.DrawText(null, pointDef.DrawHRMText, new Rectangle(
                    (int)(pointDef.DrawHRMRect.Left / nWidth),
                    (int)(pointDef.DrawHRMRect.Top / nHeight),
                    (int)(pointDef.DrawHRMRect.Width / nWidth),
                    50), DrawTextFormat.None, System.Drawing.Color.White);
            }
            if (pointDef.DrawSlope)
            {
                d3dFont.DrawText(null, pointDef.DrawSlopeText, new Rectangle(
                    (int)(pointDef.DrawSlopeRect.Left / nWidth),
                    (int)(pointDef.DrawSlopeRect.Top / nHeight),
                    (int)(pointDef.DrawSlopeRect.Width / nWidth),
                    50), DrawTextFormat.None, System.Drawing.Color.White);
            }
            if (pointDef.DrawSpeed)
            {
                d3dFont.DrawText(null, pointDef.DrawSpeedText, new Rectangle(
                    (int)(pointDef.DrawSpeedRect.Left / nWidth),
                    (int)(pointDef.DrawSpeedRect.Top / nHeight),
                    (int)(pointDef.DrawSpeedRect.Width / nWidth),
                    50), DrawTextFormat.None, System.Drawing.Color.White);
            }
            if (pointDef.DrawGear)
            {
                d3dFont.DrawText(null, pointDef.DrawGearText, new Rectangle(
                    (int)(pointDef.DrawGearRect.Left / nWidth),
                    (int)(pointDef.DrawGearRect.Top / nHeight),
                    (int)(pointDef.DrawGearRect.Width / nWidth),
                    50), DrawTextFormat.None, System.Drawing.Color.White);
            }

        }

        /// <summary>
        /// The buffer and font are static, so disposing any one element frees them for all of them.
        /// The other elements' Draw then returns early until a new constructor recreates them.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (vertexBuffer != null)
            {
                vertexBuffer.Dispose();
                vertexBuffer = null;
            }
            if (texPoint != null)
            {
                texPoint.Dispose();
                texPoint = null;
            }
            if (d3dFont != null)
            {
                d3dFont.Dispose();
                d3dFont = null;
            }
        }
    }
}
