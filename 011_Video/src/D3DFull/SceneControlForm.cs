/*
 * Draws a video frame as a textured quad that fills a Direct3D device's viewport, then draws a
 * list of overlay elements on top and forwards mouse input from a WinForms control to those
 * elements. Init must run first: it takes the device, hooks its reset, lost and resizing events,
 * clears out old elements and resources, sets render state, builds the vertex buffer and starts
 * the refresh timer. DrawScene stores the frame texture and renders at once. The timer re-renders
 * that texture when no render has happened for over 100 ms. SetSrcRect rewrites the quad's texture
 * coordinates under the same lock that Render holds, so an upload never overlaps a frame being
 * drawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;

namespace Video.D3DFull
{
    public class SceneControlForm : IVideoScene, IDisposable
    {
        /// <summary>
        /// Generic COM failure HRESULT, returned by Render and Init when the error carries no
        /// DirectX code.
        /// </summary>
        private const int E_FAIL = unchecked((int)(0x80004005));

        protected System.Windows.Forms.Control control;
        protected Microsoft.DirectX.Direct3D.Device device;
        protected Microsoft.DirectX.Direct3D.Texture videoTexture;
        /// <summary>
        /// Render target taken from slot 0 in Init; Render binds it again at the start of every
        /// frame.
        /// </summary>
        protected Microsoft.DirectX.Direct3D.Surface rendetTarget;
        /// <summary>
        /// When false, elements are neither drawn nor sent any mouse events; each mouse handler
        /// returns at once.
        /// </summary>
        protected bool drawElements;

        // Elements
        protected List<SceneControlFormElement> elements = new List<SceneControlFormElement>();
        private System.Windows.Forms.Timer tmrRender;
        /// <summary>
        /// DateTime.MinValue makes timer ticks do nothing, so no timed refresh happens before the
        /// first Render, which sets this to the current time.
        /// </summary>
        private DateTime lastRender = DateTime.MinValue;
        /// <summary>
        /// Elements the pointer is currently over, so MouseMove raises MouseEnter once on entry and
        /// MouseLeave once on exit.
        /// </summary>
        private List<SceneControlFormElement> elementsMouseIn = new List<SceneControlFormElement>();
        /// <summary>
        /// The delegates are kept in fields so Dispose can remove the exact instances that were
        /// added.
        /// </summary>
        private MouseEventHandler handlerMove;
        private MouseEventHandler handlerDown;
        private MouseEventHandler handlerUp;

        // The vertex buffer for the background.
        private Microsoft.DirectX.Direct3D.CustomVertex.PositionColoredTextured[] vertices;
        /// <summary>
        /// Created in Pool.Default by Init and null before that; SetSrcRect skips the upload while
        /// it is null.
        /// </summary>
        private Microsoft.DirectX.Direct3D.VertexBuffer vertexBuffer = null;

        /// <summary>
        /// Raised at most once per Init, the first time the device reports reset, lost or resizing.
        /// </summary>
        public event EventHandler OnDeviceReset;
        /// <summary>
        /// Also serves as a flag: once device_DeviceReset sets it to null, later device events are
        /// ignored.
        /// </summary>
        private EventHandler handlerReset;
        private CancelEventHandler handlerResize;


        public SceneControlForm( Control c )
        {
            control = c;
            handlerMove = new MouseEventHandler( control_MouseMove );
            handlerDown = new MouseEventHandler( control_MouseDown );
            handlerUp = new MouseEventHandler( control_MouseUp );
            control.Resize += new EventHandler( control_Resize );
            control.MouseUp += handlerUp;
            control.MouseMove += handlerMove;
            control.MouseDown += handlerDown;
            tmrRender = new Timer();
            tmrRender.Enabled = false;
            // The timer stays disabled until Init enables it; the first tick that follows a render
            // lowers the interval to 2 ms.
            tmrRender.Interval = 5;
            tmrRender.Tick += new EventHandler( tmrRender_Tick );

            // Corners in triangle-strip order (top-left, bottom-left, top-right, bottom-right)
            // spanning -1..1, which matches the orthographic projection in Render, so the quad
            // fills the target. Texture (0,0) sits at the top-left corner and (1,1) at the
            // bottom-right.
            vertices = new Microsoft.DirectX.Direct3D.CustomVertex.PositionColoredTextured[4];
            // Setup the vertex buffer so it displays the full screen
            vertices[0].Position = new Vector3( -1.0f, 1.0f, 0.0f );
            vertices[1].Position = new Vector3( -1.0f, -1.0f, 0.0f );
            vertices[2].Position = new Vector3( 1.0f, 1.0f, 0.0f );
            vertices[3].Position = new Vector3( 1.0f, -1.0f, 0.0f );
            // White with full alpha, so vertex color adds no tint or transparency to the video.
            vertices[0].Color = unchecked((int)0xffffffff);
            vertices[1].Color = unchecked((int)0xffffffff);
            vertices[2].Color = unchecked((int)0xffffffff);
            vertices[3].Color = unchecked((int)0xffffffff);
            vertices[0].Tu = 0f;
            vertices[0].Tv = 0f;
            vertices[1].Tu = 0f;
            vertices[1].Tv = 1f;
            vertices[2].Tu = 1f;
            vertices[2].Tv = 0f;
            vertices[3].Tu = 1f;
            vertices[3].Tv = 1f;

        }

        private void control_Resize( object sender, EventArgs e )
        {
        }

        private void control_MouseUp( object sender, MouseEventArgs e )
        {
            if( !drawElements )
            {
                return;
            }

            // Maps the pixel position into -1..1 space with the top edge at -1, as a rectangle one
            // pixel in size. For example, width 400 and e.X 300 give 300/400*2-1 = 0.5, and the
            // width is 2/400 = 0.005.
            RectangleF mouseRect = new RectangleF( (float)e.X / (float)control.Width * 2 - 1, (float)e.Y / (float)control.Height * 2 - 1, 1.0f / control.Width * 2, 1.0f / control.Height * 2 );

            foreach( SceneControlFormElement sce in elements )
            {
                if( sce.DrawElementEnabled )
                {
                    RectangleF sceRect = sce.ElementRectangle;
                    if( sceRect.IntersectsWith( mouseRect ) )
                    {
                        // Fraction of the element's width and height measured from its left and
                        // top edges. For example, Left -0.5, Width 1 and a mouse x of 0 give 0.5.
                        PointF relativePoint = new PointF( ( mouseRect.Left - sce.ElementRectangle.Left ) / sce.ElementRectangle.Width,
                            ( mouseRect.Top - sce.ElementRectangle.Top ) / sce.ElementRectangle.Height );

                        sce.MouseUp( relativePoint );
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the display when DrawScene has not been called for over 100 ms, so element
        /// changes still show up without new video frames.
        /// </summary>
        private void tmrRender_Tick( object sender, EventArgs e )
        {
            if( lastRender == DateTime.MinValue )
            {
                return;
            }

            tmrRender.Interval = 2;
            TimeSpan elapsed = DateTime.Now - lastRender;
            if( elapsed.TotalMilliseconds > 100 )
            {
                Render();
            }
        }

        /// <summary>
        /// Returns 0 on success or when the device is already disposed, E_FAIL when Init or
        /// DrawScene has not supplied a device or texture, and otherwise the DirectX error code.
        /// Every call records lastRender first, even one that fails.
        /// </summary>
        private int Render()
        {
            lastRender = DateTime.Now;
            if( this.device != null && this.device.Disposed )
            {
                return 0;
            }

            // The same lock SetSrcRect takes, so the vertex buffer is not rewritten while it is
            // being drawn.
            lock( this )
            {
                if( device == null || videoTexture == null )
                {
                    return E_FAIL;
                }

                // Lets the finally block close the scene if something throws between BeginScene
                // and EndScene. It is cleared right after EndScene, so a failing Present does not
                // call EndScene a second time.
                bool inScene = false;
                try
                {
                    Microsoft.DirectX.Direct3D.Device d = device;
                    Microsoft.DirectX.Direct3D.BaseTexture t = videoTexture;
                    d.SetRenderTarget( 0, rendetTarget );

                    // Place the camera's eye 2 units behind the origin
                    // looking at the origin, the head upwards pointing
                    // along the y-axis
                    Vector3 eye = new Vector3( 0.0f, 0.0f, -2.0f );
                    Vector3 at = new Vector3( 0.0f, 0.0f, 0.0f );
                    Vector3 up = new Vector3( 0.0f, 1.0f, 0.0f );

                    // Set the left, top, right, bottom, at, and eye positions of the camera
                    // By seting up the camera so it's centered around the origin,
                    // it makes it moving to camera to whatever zoom and positions
                    // are needed easier later
                    Matrix viewMatrix = Matrix.LookAtLH( eye, at, up );
                    // Both axes span -1..1, so the vertex coordinates fill the viewport. With the
                    // eye at z -2 looking toward +z, the quad at z 0 lies 2 units away, inside the
                    // 0..100 depth range.
                    Matrix projectionMatrix = Matrix.OrthoOffCenterLH( -1.0f, 1.0f, -1.0f, 1.0f, 0.0f, 100.0f );
                    d.SetTransform( TransformType.Projection, projectionMatrix );
                    d.SetTransform( TransformType.View, viewMatrix );

                    // Clears to white with zero alpha.
                    d.Clear( ClearFlags.Target | ClearFlags.ZBuffer, unchecked((int)0x00ffffff), 1.0f, 0 );

                    // Render the scene
                    d.BeginScene();
                    inScene = true;
                    d.SetTexture( 0, t );
                    // Blend, clamp and point-sampling state is set on every frame and overrides
                    // the linear filtering from Init. Elements drawn later see these states unless
                    // they set their own.
                    d.RenderState.SourceBlend = Blend.SourceAlpha;
                    d.RenderState.DestinationBlend = Blend.InvSourceAlpha;
                    d.RenderState.AlphaBlendEnable = true;
                    d.SetSamplerState( 0, SamplerStageStates.AddressU, ( int )TextureAddress.Clamp );
                    d.SamplerState[0].AddressU = TextureAddress.Clamp;
                    d.SamplerState[0].AddressV = TextureAddress.Clamp;
                    d.SamplerState[0].MagFilter = TextureFilter.None;
                    d.SamplerState[0].MinFilter = TextureFilter.None;
                    d.SamplerState[0].MipFilter = TextureFilter.None;

                    // Draw the video frame
                    d.SetStreamSource( 0, vertexBuffer, 0 );
                    // To display the texture, we draw two triangles (one triangle
                    // strip) and texture map it to the video memory.
                    d.VertexFormat = CustomVertex.PositionColoredTextured.Format;
                    // Four strip vertices make two triangles.
                    d.DrawPrimitives( PrimitiveType.TriangleStrip, 0, 2 );
                    // Unbinds the video texture so elements that draw untextured do not pick it
                    // up.
                    d.SetTexture( 0, null );

                    // Hook for subclasses that runs after the video quad and before the elements;
                    // PostRendering runs after the elements and before EndScene.
                    PreRendering();

                    if( drawElements )
                    {
                        foreach( SceneControlFormElement sce in elements )
                        {
                            // Each element is guarded on its own, so one that throws is reported
                            // through Program.ProgramError and the rest still draw.
                            try
                            {
                                if( sce.DrawElementEnabled )
                                {
                                    sce.Draw();
                                }
                            }
                            catch( Exception e )
                            {
                                Program.ProgramError( e );
                            }
                        }
                    }

                    PostRendering();

                    d.EndScene();
                    inScene = false;
                    d.Present();
                }
                catch( DirectXException d3de )
                {
                    // Any failure, including one from Present, is returned as a code rather than
                    // thrown.
                    return d3de.ErrorCode;
                }
                catch( Exception )
                {
                    return E_FAIL;
                }
                finally
                {
                    if( inScene )
                    {
                        try { device.EndScene(); } catch { }
                    }
                }
            }

            return 0;
        }

        protected virtual void PreRendering()
        {
        }

        protected virtual void PostRendering()
        {
        }
        
        private void control_MouseDown( object sender, MouseEventArgs e )
        {
            if( !drawElements )
            {
                return;
            }

            RectangleF mouseRect = new RectangleF( (float)e.X / (float)control.Width * 2 - 1, (float)e.Y / (float)control.Height * 2 - 1, 1.0f / control.Width * 2, 1.0f / control.Height * 2 );
            // The list is copied first, so an element's MouseDown can add or remove elements
            // without breaking the loop.
            SceneControlFormElement []array = new SceneControlFormElement[elements.Count];
            elements.CopyTo(array, 0);

            foreach( SceneControlFormElement sce in array )
            {
                if( sce.DrawElementEnabled )
                {
                    RectangleF sceRect = sce.ElementRectangle;
                    if( sceRect.IntersectsWith( mouseRect ) )
                    {
                        PointF relativePoint = new PointF( ( mouseRect.Left - sce.ElementRectangle.Left ) / sce.ElementRectangle.Width,
                            ( mouseRect.Top - sce.ElementRectangle.Top ) / sce.ElementRectangle.Height );

                        sce.MouseDown(relativePoint);
                    }
                }
            }
        }

        /// <summary>
        /// An element that is disabled is skipped entirely and gets neither MouseMove nor
        /// MouseLeave until it is enabled again.
        /// </summary>
        private void control_MouseMove( object sender, MouseEventArgs e )
        {
            if( !drawElements )
            {
                return;
            }

            RectangleF mouseRect = new RectangleF( (float)e.X / (float)control.Width * 2 - 1, (float)e.Y / (float)control.Height * 2 - 1, 1.0f / control.Width * 2, 1.0f / control.Height * 2 );

            foreach( SceneControlFormElement sce in elements )
            {
                if( sce.DrawElementEnabled )
                {
                    RectangleF sceRect = sce.ElementRectangle;
                    if( sceRect.IntersectsWith( mouseRect ) )
                    {
                        if( !elementsMouseIn.Contains( sce ) )
                        {
                            elementsMouseIn.Add( sce );
                            sce.MouseEnter();
                        }

                        // This is the relative point, in this element, in terms of the percent
                        PointF relativePoint = new PointF( ( mouseRect.Left - sce.ElementRectangle.Left ) / sce.ElementRectangle.Width,
                            ( mouseRect.Top - sce.ElementRectangle.Top ) / sce.ElementRectangle.Height );

                        sce.MouseMove( relativePoint );
                    }
                    else if( elementsMouseIn.Contains( sce ) )
                    {
                        elementsMouseIn.Remove( sce );
                        sce.MouseLeave();
                    }
                }
            }
        }
        #region IDisposable Members

        /// <summary>
        /// The null check on tmrRender makes a second call do nothing. Elements are disposed and
        /// the list is cleared before the mouse handlers are detached.
        /// </summary>
        public virtual void Dispose()
        {
            if( tmrRender != null )
            {
                tmrRender.Enabled = false;
                tmrRender.Dispose();
                tmrRender = null;
                foreach( SceneControlFormElement element in elements )
                {
                    element.Dispose();
                }

                elements.Clear();

                control.MouseDown -= handlerDown;
                control.MouseMove -= handlerMove;
                control.MouseUp -= handlerUp;

                if( videoTexture != null )
                {
                    videoTexture.Dispose();
                    videoTexture = null;
                }
                if( vertexBuffer != null )
                {
                    vertexBuffer.Dispose();
                    vertexBuffer = null;
                }
            }
        }

        #endregion

        #region IVideoScene Members

        /// <summary>
        /// Returns 0, a DirectX error code, or E_FAIL. Old elements, texture and vertex buffer are
        /// disposed before new ones are built, so calling Init again on a new or reset device
        /// starts clean.
        /// </summary>
        public virtual int Init( Microsoft.DirectX.Direct3D.Device d3dDev )
        {
            device = d3dDev;
            rendetTarget = device.GetRenderTarget( 0 );

            handlerReset = new EventHandler( device_DeviceReset );
            handlerResize = new CancelEventHandler( device_DeviceResizing );
            device.DeviceReset += handlerReset;
            device.DeviceLost += handlerReset;
            device.DeviceResizing += handlerResize;

            try
            {
                foreach( SceneControlFormElement element in elements )
                {
                    element.Dispose();
                }

                elements.Clear();

                if( videoTexture != null )
                {
                    videoTexture.Dispose();
                    videoTexture = null;
                }
                if( vertexBuffer != null )
                {
                    vertexBuffer.Dispose();
                    vertexBuffer = null;
                }

                // Turn off culling, so we see the front and back of the triangle
                d3dDev.RenderState.CullMode = Cull.None;

                // Turn off lighting
                d3dDev.RenderState.Lighting = false;

                d3dDev.RenderState.AlphaBlendEnable = true;
                d3dDev.RenderState.SourceBlend = Blend.SourceAlpha;
                d3dDev.RenderState.DestinationBlend = Blend.InvSourceAlpha;

                d3dDev.RenderState.AlphaTestEnable = true;
                // Together with GreaterEqual, pixels whose alpha is below 0x10 are discarded.
                d3dDev.RenderState.ReferenceAlpha = ( ( int )0x00000010 );
                d3dDev.RenderState.AlphaFunction = Compare.GreaterEqual;

                d3dDev.SamplerState[0].AddressU = TextureAddress.Clamp;
                d3dDev.SamplerState[0].AddressV = TextureAddress.Clamp;

                d3dDev.SamplerState[0].MagFilter = TextureFilter.Linear;
                d3dDev.SamplerState[0].MinFilter = TextureFilter.Linear;
                d3dDev.SamplerState[0].MipFilter = TextureFilter.Linear;

                // Setup vertex buffer
                vertexBuffer = new VertexBuffer(typeof(CustomVertex.PositionColoredTextured),
                    4,
                    d3dDev,
                    Microsoft.DirectX.Direct3D.Usage.WriteOnly,
                    CustomVertex.PositionColoredTextured.Format,
                    Pool.Default);

                // Copies the current vertices into the buffer. Later changes from SetSrcRect are
                // copied in by SetSrcRect itself.
                vertexBuffer.SetData(vertices, 0, LockFlags.None);

                // Enabled last, so ticks start only once the vertex buffer exists; if any earlier
                // step fails, the timer stays off.
                tmrRender.Enabled = true;
            }
            catch( DirectXException d3de )
            {
                return d3de.ErrorCode;
            }
            catch
            {
                return E_FAIL;
            }

            return 0;
        }

        /// <summary>
        /// A resize is handled like a reset. The CancelEventArgs is left alone, so the resize goes
        /// ahead.
        /// </summary>
        private void device_DeviceResizing( object sender, CancelEventArgs e )
        {
            device_DeviceReset( null, null );
        }

        /// <summary>
        /// Detaches all three device handlers before raising OnDeviceReset, so a lost event
        /// followed by a reset or a resize raises it only once. The device events reach this object
        /// again only if Init runs again.
        /// </summary>
        private void device_DeviceReset( object sender, EventArgs e )
        {
            // If we're getting reset multiple times (such as device lost and resizing, etc)...
            if( handlerReset == null )
                return;

            device.DeviceReset -= handlerReset;
            device.DeviceLost -= handlerReset;
            device.DeviceResizing -= handlerResize;
            handlerReset = null;

            if( OnDeviceReset != null )
                OnDeviceReset( this, null );
        }

        // The rendering function.
        public int DrawScene( Microsoft.DirectX.Direct3D.Device d3dDev, Microsoft.DirectX.Direct3D.Texture texture )
        {
            // Kept for the timer's re-renders. Resetting lastRender has no effect here, because
            // Render sets it to the current time straight away.
            videoTexture = texture;
            lastRender = DateTime.MinValue;
            return Render();
        }

        public void SetSrcRectOverlay( float fTU, float fTV )
        {
        }

        /// <summary>
        /// fTU and fTV give how much of the texture holds the frame. For example, a 640x480 frame
        /// in a 1024x512 texture gives 0.625 and 0.9375. The array is updated even before Init, and
        /// Init uploads it when it builds the buffer.
        /// </summary>
        public virtual void SetSrcRect( float fTU, float fTV )
        {
            vertices[0].Tu = 0f;
            vertices[0].Tv = 0f;

            vertices[1].Tu = 0f;
            vertices[1].Tv = fTV;

            vertices[2].Tu = fTU;
            vertices[2].Tv = 0f;

            vertices[3].Tu = fTU;
            vertices[3].Tv = fTV;

            lock( this )
            {
                if( vertexBuffer != null )
                {
                    // LockFlags.None rewrites the four vertices used by the next Render.
                    vertexBuffer.SetData( vertices, 0, LockFlags.None );
                }
            }
        }

        public Microsoft.DirectX.Direct3D.Texture OverlayTexture
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        #endregion
    }
}
