/*
 * Draws a clickable button as one textured quad in a Direct3D scene and raises OnModeChange when
 * it is pressed. The constructor and Reset each turn two Bitmaps into textures and place the
 * quad's four corners from the element rectangle. Draw then picks the texture by the focused flag,
 * which MouseEnter and MouseLeave toggle along with the host control's cursor. Dispose releases
 * the vertex buffer and both textures.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;



namespace Video.D3DFull.SingleTrainingScene
{
    using Device = Microsoft.DirectX.Direct3D.Device;
	public class SceneButtonModeChange : SceneControlFormElement
	{
		#region fields

		/// <summary>
		/// Textures shown when the pointer is outside and inside the button; both are created from
		/// PNG-encoded Bitmaps and replaced together by Reset.
		/// </summary>
		private Texture texButton;
		private Texture texButtonFocused;

		/// <summary>
		/// Host control whose cursor is switched to a hand while the pointer is over the button.
		/// </summary>
		private Control control;

		/// <summary>
		/// Four corners in triangle-strip order: top-left, bottom-left, top-right, bottom-right.
		/// </summary>
		private CustomVertex.PositionColoredTextured[] vertices;
		private VertexBuffer vertexBuffer;
		/// <summary>
		/// Click area in the same -1..1 space as rect, converted by the constructor and by Reset.
		/// </summary>
		private RectangleF rectClick = RectangleF.Empty;

		/// <summary>
		/// Set by MouseEnter and cleared by MouseLeave; Draw reads it to pick the texture.
		/// </summary>
		private bool focused;

		//setup event handler
		public event EventHandler OnModeChange;

		#endregion

		#region event handling


		public override void MouseDown(PointF pnt)
		{
			base.MouseDown (pnt);
			// The event is raised with null EventArgs, so handlers must not read the second
			// argument.
			if(OnModeChange != null)
			{
				OnModeChange(this, null);
			}
		}

		public override void MouseEnter()
		{
			base.MouseEnter ();
			control.Cursor = Cursors.Hand;
			focused = true;
		}

		public override void MouseLeave()
		{
			base.MouseLeave ();
			control.Cursor = Cursors.Default;
			focused = false;
		}
		#endregion

		#region sizing extension
		/// <summary>
		/// Sets texture coordinates so the quad samples only the top-left fTU by fTV part of the
		/// texture, e.g. 0.586 by 1 shows a 300-pixel-wide image inside a 512-wide texture.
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
		/// Replaces both textures and moves the quad. The old textures are disposed first, then the
		/// new rectangles are mapped from 0..1 fractions to -1..1, so Left 0.25 becomes -0.5 and
		/// Width 0.5 becomes 1.0. The vertex buffer is reused, and the texture coordinates set in
		/// the constructor are kept.
		/// </summary>
		public void Reset(RectangleF rNew, RectangleF rNewClick, Bitmap btmpNormal, Bitmap btmpFocused)
		{
			//clean
			if(texButton != null)
				texButton.Dispose();
			if(texButtonFocused != null)
				texButtonFocused.Dispose();

			//control rectangle based coordinates
			rect = new RectangleF(rNew.Left*2 - 1, rNew.Top*2 - 1, rNew.Width*2, rNew.Height*2);

			//control rectangle based click area coordinates
			rectClick = new RectangleF(rNewClick.Left*2 - 1, rNewClick.Top*2 - 1, rNewClick.Width*2, rNewClick.Height*2);


			//load the texture
			Bitmap bmp = btmpNormal;
			Bitmap bmpFocus = btmpFocused;
			// The Bitmap is encoded as PNG into memory and rewound so TextureLoader reads it from
			// the start; the stream can be closed once the texture exists.
			MemoryStream ms = new MemoryStream();
			bmp.Save(ms, ImageFormat.Png);
			ms.Seek(0, SeekOrigin.Begin);
			texButton = TextureLoader.FromStream(device, ms, -1, bmp.Width, bmp.Height, -1, Usage.None,Format.A8R8G8B8,Pool.Default,Filter.None, Filter.None,0);	
			ms.Close();
			ms.Dispose();

			ms = new MemoryStream();
			bmpFocus.Save(ms, ImageFormat.Png);
			ms.Seek(0, SeekOrigin.Begin);
			texButtonFocused = TextureLoader.FromStream(device, ms, -1, bmpFocus.Width, bmpFocus.Height, -1, Usage.None,Format.A8R8G8B8,Pool.Default,Filter.None, Filter.None,0);	
			ms.Close();
			ms.Dispose();

			//reset vertex
			vertices[0].Position = new Vector3( rect.Left, rect.Top*-1, 0.0f );
			// Y is negated because rect grows downward while the quad's y axis grows upward, so
			// Top -0.5 becomes 0.5.
			vertices[1].Position = new Vector3( rect.Left, rect.Bottom*-1 , 0.0f );
			vertices[2].Position = new Vector3( rect.Right, rect.Top*-1, 0.0f );
			vertices[3].Position = new Vector3( rect.Right, rect.Bottom*-1, 0.0f );
			// Copies the updated corners into the vertex buffer so the next Draw uses them.
			vertexBuffer.SetData(vertices,0,0);
		}
		#endregion

		#region ctor,dtor,draw
		/// <summary>
		/// Builds the textures, vertices and vertex buffer once; the quad's position comes from the
		/// inherited rect, which this constructor reads but does not assign.
		/// </summary>
		public SceneButtonModeChange(Control c, Rectangle controlRect, RectangleF elementRect, RectangleF elementRectClick, Device d, Bitmap btmpNormal, Bitmap btmpFocus) : base(controlRect, elementRect, d)
		{
			control = c;

			//control rectangle based click area coordinates
			rectClick = new RectangleF(elementRectClick.Left*2 - 1, elementRectClick.Top*2 - 1, elementRectClick.Width*2, elementRectClick.Height*2);


			//load the texture
			Bitmap bmp = btmpNormal;
			Bitmap bmpFocus = btmpFocus;
			MemoryStream ms = new MemoryStream();
			bmp.Save(ms, ImageFormat.Png);
			ms.Seek(0, SeekOrigin.Begin);
			texButton = TextureLoader.FromStream(device, ms, -1, bmp.Width, bmp.Height, -1, Usage.None,Format.A8R8G8B8,Pool.Default,Filter.None, Filter.None,0);	
			ms.Close();
			ms.Dispose();

			ms = new MemoryStream();
			bmpFocus.Save(ms, ImageFormat.Png);
			ms.Seek(0, SeekOrigin.Begin);
			texButtonFocused = TextureLoader.FromStream(device, ms, -1, bmpFocus.Width, bmpFocus.Height, -1, Usage.None,Format.A8R8G8B8,Pool.Default,Filter.None, Filter.None,0);	
			ms.Close();
			ms.Dispose();

			// A white vertex color leaves the texture colors unchanged, and the texture
			// coordinates start at the full 0..1 range.
			vertices = new CustomVertex.PositionColoredTextured[4];
			vertices[0].Position = new Vector3( rect.Left, rect.Top*-1, 0.0f );
			vertices[1].Position = new Vector3( rect.Left, rect.Bottom*-1 , 0.0f );
			vertices[2].Position = new Vector3( rect.Right, rect.Top*-1, 0.0f );
			vertices[3].Position = new Vector3( rect.Right, rect.Bottom*-1, 0.0f );
			vertices[0].Color = Color.White.ToArgb();
			vertices[1].Color = Color.White.ToArgb();
			vertices[2].Color = Color.White.ToArgb();
			vertices[3].Color = Color.White.ToArgb();
			vertices[0].Tu = 0;
			vertices[0].Tv = 0;
			vertices[1].Tu = 0;
			vertices[1].Tv = 1;
			vertices[2].Tu = 1;
			vertices[2].Tv = 0;
			vertices[3].Tu = 1;
			vertices[3].Tv = 1;	
			vertexBuffer = new VertexBuffer(typeof(CustomVertex.PositionColoredTextured),4,device,Usage.WriteOnly,CustomVertex.PositionColoredTextured.Format,Pool.Managed);

			// check for power-of-2 support
			if (device.DeviceCaps.TextureCaps.SupportsPower2)
			{
				// When the device needs power-of-two texture sizes, the smallest power of two from
				// 2 up is found for each side, e.g. 300 pixels gives 512, and U becomes 300/512 ≈
				// 0.586. Only the focused Bitmap's size is used, and it applies to both textures.
				int textureWidth, textureHeight;
				for(textureWidth = 2; textureWidth < bmpFocus.Width; textureWidth <<= 1);
				for(textureHeight = 2; textureHeight < bmpFocus.Height; textureHeight <<= 1);
				float fTxtCoordU = (float)bmpFocus.Width / (float)textureWidth;
				float fTxtCoordV = (float)bmpFocus.Height / (float)textureHeight;
				SetSrcRect(fTxtCoordU, fTxtCoordV);
			}
			vertexBuffer.SetData(vertices,0,0);
		}
		
		public override void Draw()
		{
			// base.Draw runs first; then the quad is drawn as two triangles from the four strip
			// vertices.
			base.Draw ();
			if(focused)
				device.SetTexture(0, texButtonFocused );
			else
				device.SetTexture(0, texButton );
			device.SetStreamSource(0, vertexBuffer, 0);
			device.VertexFormat = CustomVertex.PositionColoredTextured.Format;
			device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
		}

		public override void Dispose()
		{
			base.Dispose ();

			// Each resource is set to null after disposal, so a second Dispose call skips it.
			if(vertexBuffer != null)
			{
				vertexBuffer.Dispose();
				vertexBuffer = null;
			}

			if(texButton != null)
			{
				texButton.Dispose();
				texButton = null;
			}

			if(texButtonFocused != null)
			{
				texButtonFocused.Dispose();
				texButtonFocused = null;
			}
		}
		#endregion
	}
}
