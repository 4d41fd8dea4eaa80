/*
 * Draws a video frame texture onto a full-screen quad with Direct3D, optionally blends an overlay
 * texture on top, and presents the result. Init caches the device and its current render target,
 * sets blending, alpha-test and sampler states, and creates two four-vertex buffers from arrays
 * filled in the constructor. DrawScene records the latest frame texture and calls Render. A 10 ms
 * Windows Forms timer also calls Render whenever more than 500 ms have passed since the last
 * render, so the last frame keeps being shown after frames stop arriving. Subclasses can add
 * drawing through RenderContent before the scene ends.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Video.D3DFull
{
    using Device = Microsoft.DirectX.Direct3D.Device;
public class ViewScene : IVideoScene, IDisposable
{
  #region DLLImports
  /// <summary>
  /// Used only to record a start tick count in time at the end of Init.
  /// </summary>
  [DllImport("kernel32.dll", CharSet=CharSet.Auto)]
  static extern int GetTickCount();
  #endregion
  #region Variables
  // Errors returned by functions
  private const int E_FAIL = -2147467259; 
  // Vertex Buffers
  private CustomVertex.PositionColoredTextured[] vertices;
	/// <summary>
	/// Second quad with the same geometry as vertices, drawn with the overlay texture and with its
	/// own texture coordinates.
	/// </summary>
	private CustomVertex.PositionColoredTextured[] verticesOverlay;
	private VertexBuffer vertexBuffer;
	private VertexBuffer vertexBufferOverlay;
  private DateTime lastRender=DateTime.MinValue;
	/// <summary>
	/// Captured in Init and set again at the start of every Render, so each frame is drawn to that
	/// surface even if another target was set in between.
	/// </summary>
	private Surface renderTarget = null;
  private int time;
	
  System.Windows.Forms.Timer tmrRender;
  #endregion


  public ViewScene()
  {
    tmrRender = new System.Windows.Forms.Timer();
    // Render only runs from a tick once the 500 ms threshold in tmrRender_Tick is passed, so the
    // 10 ms interval only sets how soon after that threshold the redraw happens.
    tmrRender.Interval = 10;
    tmrRender.Tick+=new EventHandler(tmrRender_Tick);
    tmrRender.Enabled = true;
    // Corners go top-left, bottom-left, top-right, bottom-right, which a triangle strip turns into
    // two triangles covering -1..1 in x and y. Vertex colour is opaque white and Tu/Tv span the
    // whole texture, 0..1.
    vertices = new CustomVertex.PositionColoredTextured[4];
    vertices[0].Position = new Vector3(-1f, 1f, 0.0f);
    vertices[1].Position = new Vector3(-1f, -1f, 0.0f);
    vertices[2].Position = new Vector3(1f, 1f, 0.0f);
    vertices[3].Position = new Vector3(1f, -1f, 0.0f);
    vertices[0].Color = unchecked((int)0xffffffff);
    vertices[1].Color = unchecked((int)0xffffffff);
    vertices[2].Color = unchecked((int)0xffffffff);
    vertices[3].Color = unchecked((int)0xffffffff);
    vertices[0].Tu = 0;
    vertices[0].Tv = 0;
    vertices[1].Tu = 0;
    vertices[1].Tv = 1.0f;
    vertices[2].Tu = 1.0f;
    vertices[2].Tv = 0;
    vertices[3].Tu = 1.0f;
    vertices[3].Tv = 1.0f;

	  verticesOverlay = new CustomVertex.PositionColoredTextured[4];
	  verticesOverlay[0].Position = new Vector3(-1f, 1f, 0.0f);
		verticesOverlay[1].Position = new Vector3(-1f, -1f, 0.0f);
		verticesOverlay[2].Position = new Vector3( 1f, 1f, 0.0f);
		verticesOverlay[3].Position = new Vector3( 1f, -1f, 0.0f);
    verticesOverlay[0].Color = unchecked((int)0xffffffff);
    verticesOverlay[1].Color = unchecked((int)0xffffffff);
    verticesOverlay[2].Color = unchecked((int)0xffffffff);
    verticesOverlay[3].Color = unchecked((int)0xffffffff);
    verticesOverlay[0].Tu = 0;
    verticesOverlay[0].Tv = 0;
    verticesOverlay[1].Tu = 0;
    verticesOverlay[1].Tv = 1.0f;
    verticesOverlay[2].Tu = 1.0f;
    verticesOverlay[2].Tv = 0;
    verticesOverlay[3].Tu = 1.0f;
    verticesOverlay[3].Tv = 1.0f;

  }

  void tmrRender_Tick(object sender, EventArgs e)
  {
    // Nothing is redrawn until Render has run once and set lastRender.
    if (lastRender==DateTime.MinValue) return;
    TimeSpan ts=DateTime.Now.Subtract(lastRender);
    // Example: if the last frame was drawn 600 ms ago, the cached texture is drawn again and
    // lastRender resets the 500 ms wait.
    if (ts.TotalMilliseconds>500)
    {
      Render();
    }
  }

  ~ViewScene()
  {
    Dispose();
  }

  #region IDisposable Members
  /// <summary>
  /// Each resource is null-checked and then set to null, so a second call skips what was already
  /// released.
  /// </summary>
  public void Dispose()
  {
    if (tmrRender!=null)
    {
      tmrRender.Enabled=false;
      tmrRender.Dispose();
      tmrRender=null;
    }
    if (vertexBuffer!=null)
    {
      vertexBuffer.Dispose();
      vertexBuffer = null;
    }
    if (vertexBufferOverlay!=null)
    {
      vertexBufferOverlay.Dispose();
      vertexBufferOverlay = null;
    }
  }
  #endregion

  #region IVideoScene Members

  /// <summary>
  /// Initialize the device
  /// </summary>
  /// <param name="d3dDev">Device to use</param>
  /// <returns>S_OK if it succeeds, E_FAIL if it doesn't</returns>
  public int Init(Device d3dDev)
  {
    // Stored before the try, so Render can use this device even when the setup below throws.
    lastDev=d3dDev;
    renderTarget=d3dDev.GetRenderTarget(0);
    try
    {
      // Setup the device state
      d3dDev.RenderState.CullMode = Cull.None; 
      d3dDev.RenderState.Lighting = false;
      d3dDev.RenderState.AlphaBlendEnable = true;
      d3dDev.RenderState.SourceBlend=Blend.SourceAlpha;
      d3dDev.RenderState.DestinationBlend=Blend.InvSourceAlpha;
      d3dDev.RenderState.AlphaTestEnable = true;
      // Pixels with alpha 0x10 or lower are discarded. Higher alpha is blended with what is
      // already there using SourceAlpha/InvSourceAlpha.
      d3dDev.RenderState.ReferenceAlpha = 0x10;
      d3dDev.RenderState.AlphaFunction = Compare.Greater;
      d3dDev.SetSamplerState(0, SamplerStageStates.MaxMipLevel, 0);

      // Use clamping instead of wrapping (removes unwanted thin border around the screen)
      d3dDev.SamplerState[0].AddressU = TextureAddress.Clamp;
      d3dDev.SamplerState[0].AddressV = TextureAddress.Clamp;
      d3dDev.SamplerState[0].MagFilter = TextureFilter.None;
      d3dDev.SamplerState[0].MinFilter = TextureFilter.None;
      d3dDev.SamplerState[0].MipFilter = TextureFilter.None;

      // Managed pool, so Direct3D keeps a system copy of the four vertices.
      vertexBuffer = new VertexBuffer(typeof(CustomVertex.PositionColoredTextured),
                                      4, d3dDev, Usage.WriteOnly,
                                      CustomVertex.PositionColoredTextured.Format,
                                      Pool.Managed);

      // Uploads the array contents, including any coordinates already set by SetSrcRect before
      // Init.
      vertexBuffer.SetData(vertices, 0, 0);

			vertexBufferOverlay = new VertexBuffer(typeof(CustomVertex.PositionColoredTextured),
				4, d3dDev, Usage.WriteOnly,
				CustomVertex.PositionColoredTextured.Format,
				Pool.Managed);

			vertexBufferOverlay.SetData(verticesOverlay, 0, 0);

      // Example: a 640x480 back buffer gives an aspect of 1.333. Render sets its own projection
      // and view on every call, so these transforms only last until the first Render.
      Surface surface=d3dDev.GetBackBuffer(0,0,BackBufferType.Mono);
      SurfaceDescription description=surface.Description;
      float aspect = (float)description.Width / (float)description.Height;
      Matrix viewProj = Matrix.PerspectiveFovLH(0.7853982f, aspect, 1.0f, 100.0f);
      d3dDev.SetTransform(TransformType.Projection, viewProj);
      Vector3 cameraPos = new Vector3(1, 1, -3);
      Vector3 cameraTarget = new Vector3(0, 0, 0);
      Vector3 cameraUp = new Vector3(0, 1, 0);
      Matrix view = Matrix.PerspectiveOffCenterLH(-1f, -1f, -1f, -1f, 1, -1);
      d3dDev.SetTransform(TransformType.View, view);
      time=GetTickCount();
      surface.Dispose();
    }
    catch (DirectXException dxe)
    {
      // Returns the DirectX error code, so a caller can tell which Direct3D failure occurred.
      return dxe.ErrorCode;
    }
    catch
    {
      return E_FAIL;
    }
    return 0; // S_OK
  }

  /// <summary>
  /// The main render function that will do the painting
  /// </summary>
  /// <param name="d3dDev">The device to use to paint the scene</param>
  /// <returns>0 if it succeeds, E_FAIL if it doesn't</returns>
  public int DrawScene(Device d3dDev, Texture texture)
  {
    // Returns E_FAIL until Init has created the buffer. The d3dDev argument is not used, and
    // drawing goes to the device cached by Init.
    if( vertexBuffer == null )
      return E_FAIL;
    // Kept so the timer can redraw the same frame later.
    lastTex=texture;
    return Render();
  }

  #endregion

  /// <summary>
  /// Render
  /// </summary>
  private int Render()
  {
    // Returns -1 before Init or before the first texture has been supplied.
    if (lastDev==null || lastTex==null) return -1;

    // Set before drawing, so even a failed draw delays the next timer redraw by 500 ms.
    lastRender=DateTime.Now;
    Device d3dDev=lastDev;
    Texture texture=lastTex;
    
    d3dDev.SetRenderTarget(0,renderTarget);
    SurfaceDescription desc=renderTarget.Description;
    float aspectRatio = (float)desc.Width / (float)renderTarget.Description.Height;
    aspectRatio=1f;



    Matrix mat=Matrix.PerspectiveFovLH((float)(Math.PI/4), aspectRatio, 0f, 100f);
    d3dDev.SetTransform(TransformType.Projection, mat);
    Vector3 cameraPos = new Vector3(0, 0, -2);
    Vector3 cameraTarget = new Vector3(0, 0, 0);
    Vector3 cameraUp = new Vector3(0, 1, 0);
    Matrix view = Matrix.LookAtLH(cameraPos, cameraTarget, cameraUp); 
    // This orthographic matrix replaces the perspective one set above. It maps x and y from -1..1
    // onto the viewport edges, so the quad fills the target. The camera at z = -2 puts the quad at
    // depth 2, inside the 0..100 range.
    Matrix ortho=Matrix.OrthoOffCenterLH(-1f, 1f, -1f, 1f, 0f, 100f);
    d3dDev.SetTransform(TransformType.Projection, ortho);
    d3dDev.SetTransform(TransformType.View, view);


    bool inScene=false;
    try
    {
      // Clear the backbuffer and post the image
      d3dDev.Clear( ClearFlags.Target, unchecked( (int)0xffffff ), 1.0f, 0);
      d3dDev.BeginScene();
      // Marks that EndScene is still owed. The finally block ends the scene if an exception is
      // thrown before EndScene and ignores errors there, so the first error code is the one
      // returned.
      inScene=true;
      d3dDev.SetTexture(0, texture);

	    // Blend and sampler states are set again here, so this draw does not rely on the states
	    // from Init staying unchanged.
	    d3dDev.RenderState.SourceBlend=Blend.SourceAlpha;
	    d3dDev.RenderState.DestinationBlend=Blend.InvSourceAlpha;
	    d3dDev.RenderState.AlphaBlendEnable=true;


      d3dDev.SetSamplerState(0, SamplerStageStates.MaxMipLevel, 0);
      // Use clamping instead of wrapping (removes unwanted thin border around the screen)
      d3dDev.SamplerState[0].AddressU = TextureAddress.Clamp;
      d3dDev.SamplerState[0].AddressV = TextureAddress.Clamp;
      d3dDev.SamplerState[0].MagFilter = TextureFilter.None;
      d3dDev.SamplerState[0].MinFilter = TextureFilter.None;
      d3dDev.SamplerState[0].MipFilter = TextureFilter.None;




      d3dDev.SetStreamSource(0, vertexBuffer, 0);
      d3dDev.VertexFormat  = CustomVertex.PositionColoredTextured.Format;
      // Four vertices in a strip give two triangles.
      d3dDev.DrawPrimitives( PrimitiveType.TriangleStrip, 0, 2 );

			// The overlay is drawn after the video with the same alpha blend, so where its alpha
			// is low the video shows through.
			if (texOverlay!=null)
			{
				d3dDev.SetStreamSource(0, vertexBufferOverlay, 0);
				d3dDev.VertexFormat  = CustomVertex.PositionColoredTextured.Format;
				d3dDev.SetTexture(0, texOverlay);
				d3dDev.SetTransform(TransformType.World, Matrix.Identity);
				d3dDev.DrawPrimitives( PrimitiveType.TriangleStrip, 0, 2 );
			}

      // Unbinds the texture, so RenderContent overrides start with no texture on stage 0.
      d3dDev.SetTexture(0,null);
      RenderContent();
      d3dDev.EndScene();
      inScene=false;
      // Present comes after EndScene, and inScene is already false, so the finally block does not
      // end the scene a second time.
      d3dDev.Present();
    }
    catch (DirectXException dxe)
    {
      return dxe.ErrorCode;
    }
    catch
    {
      return E_FAIL;
    }
    finally
    {
      if (inScene)
      {
        try { d3dDev.EndScene(); } catch { }
      }
    }
    return 0; // S_OK
  }
  /// <summary>
  /// Sets the texture coordinates.
  /// </summary>
  /// <param name="fTU">The f TU.</param>
  /// <param name="fTV">The f TV.</param>
  public void SetSrcRect(float fTU,float fTV)
{
   // Setup the vertices
  vertices[0].Tu = 0.0f;
  vertices[0].Tv = 0.0f;
  vertices[1].Tu = 0.0f;
  vertices[1].Tv = fTV;
  // Example: fTU = 0.5 and fTV = 0.75 stretch the left half and top three quarters of the texture
  // over the whole quad. Before Init only the array changes, and Init uploads it later.
  vertices[2].Tu = fTU;
  vertices[2].Tv = 0.0f;
  vertices[3].Tu = fTU;
  vertices[3].Tv = fTV;
  if (vertexBuffer!=null)
  {
    vertexBuffer.SetData(vertices, 0, 0);
  }
}
  /// <summary>
  /// Sets the overlay texture coordinates.
  /// </summary>
  /// <param name="fTU">The f TU.</param>
  /// <param name="fTV">The f TV.</param>
  public void SetSrcRectOverlay(float fTU,float fTV)
	{
   // Setup the vertices
    verticesOverlay[0].Tu = 0.0f;
    verticesOverlay[0].Tv = 0.0f;
    verticesOverlay[1].Tu = 0.0f;
    verticesOverlay[1].Tv = fTV;
    // Same as SetSrcRect, but for the overlay quad and its buffer.
    verticesOverlay[2].Tu = fTU;
    verticesOverlay[2].Tv = 0.0f;
    verticesOverlay[3].Tu = fTU;
    verticesOverlay[3].Tv = fTV;
		if (vertexBufferOverlay!=null)
		{
			vertexBufferOverlay.SetData(verticesOverlay, 0, 0);
		}
	}

	/// <summary>
	/// A null value skips the overlay pass in Render.
	/// </summary>
	public Texture OverlayTexture
	{
		get
		{
			return texOverlay;
		}
		set
		{
			texOverlay=value;
		}
	}

  #region overrides



  /// <summary>
  /// Called inside BeginScene/EndScene after both quads are drawn. Exceptions thrown here are
  /// turned into Render's return code.
  /// </summary>
  protected virtual void RenderContent()
  {
  }
  #endregion
  


  public event EventHandler OnDeviceReset;
  private Texture lastTex;
  private Texture texOverlay;
  private Device lastDev;
}
}
