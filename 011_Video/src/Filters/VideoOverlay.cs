/*
 * Two VMR9 image compositors that DirectShow's video renderer calls once per frame. Each wraps the
 * renderer's native Direct3D device in a managed Device and copies the first video stream's
 * surface onto the render target with StretchRectangle. It then draws on top of the frame inside a
 * scene: TrainingWindowD3D draws a bitmap overlay through a sprite while Active is true, and
 * Compositor draws the stream's start time as text. Both rebuild the managed device and everything
 * created on it whenever the native device pointer passed in changes, and release them on
 * TermCompositionDevice or Dispose. TrainingWindowD3D locks on itself so that replacing the
 * overlay and composing a frame never interleave.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.IO;
using DirectShowLib;
using Training;



namespace Video.Filters
{
    using Device = Microsoft.DirectX.Direct3D.Device;
    /// <summary>
    /// Holds an overlay bitmap plus the texture and sprite made from it; the texture and sprite are
    /// created only while both a bitmap and a managed device exist.
    /// </summary>
    public class TrainingWindowD3D : IVMRImageCompositor9, IDisposable, IvideoOverlay
    {
        /// <summary>
        /// Native pointer wrapped by device; each incoming pointer is compared against it to detect
        /// a new device, and it is reset to IntPtr.Zero on termination so the next call rebuilds.
        /// </summary>
        private IntPtr unmanagedDevice;
        private Device device;
        private Microsoft.DirectX.Direct3D.Sprite sprite;
        private Microsoft.DirectX.Direct3D.Texture texOverLay;

        /// <summary>
        /// Owned by this object: a replaced bitmap is disposed by the setter and the current one by
        /// FreeResources, so callers must not dispose a bitmap after assigning it here.
        /// </summary>
        private Bitmap btmpOverLay = null;
        TrackVideo video = null;
        /// <summary>
        /// Gates overlay drawing in CompositeImage; starts false, so nothing is drawn until a
        /// caller sets Active.
        /// </summary>
        bool active = false;
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public TrainingWindowD3D(TrackVideo v)
        {
            video = v;
            // Turns off Managed DirectX's automatic device event wiring, so resources made on the
            // wrapped device are released only by the explicit Dispose calls in this class.
            Device.IsUsingEventHandlers = (false);
        }



        public Bitmap BitmapOverLay
        {
            get { return btmpOverLay; }
            // Before any device exists, SetTexture does nothing; the bitmap is uploaded later when
            // SetManagedDevice calls RefreshOverlay.
            set
            {
                lock (this)
                {
                    // Without this check, assigning the current bitmap again would dispose the
                    // very bitmap being stored.
                    if (btmpOverLay == value)
                        return;

                    if (btmpOverLay != null)
                    {
                        btmpOverLay.Dispose();
                        DisposeTexture();
                    }

                    btmpOverLay = value;

                    if (btmpOverLay == null)
                        return;

                    SetTexture();
                }
            }
        }

        /// <summary>
        /// The texture is a snapshot taken at upload time, so after drawing into the bitmap a
        /// caller must call this to see the change on screen.
        /// </summary>
        public void RefreshOverlay()
        {
            lock (this)
            {
                DisposeTexture();
                SetTexture();
            }
        }

        private void DisposeTexture()
        {
            if (texOverLay != null)
            {
                texOverLay.Dispose();
                texOverLay = null;
            }

            if (sprite != null)
            {
                sprite.Dispose();
                sprite = null;
            }
        }

        #region IVMRImageCompositor9 Members

        /// <summary>
        /// Runs per frame on the renderer's thread, under the same lock as the overlay setter, so a
        /// texture cannot be disposed while it is being drawn.
        /// </summary>
        public int CompositeImage(System.IntPtr pD3DDevice, IntPtr pddsRenderTarget, AMMediaType pmtRenderTarget, long rtStart, long rtEnd, int dwClrBkGnd, VMR9VideoStreamInfo[] pVideoStreamInfo, int cStreams)
        {
            lock (this)
            {
                try
                {
                    // A changed pointer means a new device, and textures from the old one cannot
                    // be used with it, so everything is rebuilt first.
                    if (unmanagedDevice != pD3DDevice)
                        this.SetManagedDevice(pD3DDevice);

                    // Adds the reference that the Surface wrapper gives back when it is disposed
                    // below, leaving the renderer's count as it was.
                    Marshal.AddRef(pddsRenderTarget);
                    Microsoft.DirectX.Direct3D.Surface surfRenderTarget = new Microsoft.DirectX.Direct3D.Surface(pddsRenderTarget);
                    SurfaceDescription desrenderTarget = surfRenderTarget.Description;
                    Rectangle rectRenderTarget = new Rectangle(0, 0, desrenderTarget.Width, desrenderTarget.Height);

                    // Only stream 0 is composed; any further streams counted by cStreams are
                    // ignored, and an empty array throws and is caught below.
                    Marshal.AddRef(pVideoStreamInfo[0].pddsVideoSurface);
                    Microsoft.DirectX.Direct3D.Surface surfVideoStrean = new Microsoft.DirectX.Direct3D.Surface(pVideoStreamInfo[0].pddsVideoSurface);
                    SurfaceDescription desVideoStrean = surfVideoStrean.Description;
                    Rectangle rectVideoStrean = new Rectangle(0, 0, desVideoStrean.Width, desVideoStrean.Height);

                    TimeSpan tm = TimeSpan.FromTicks(rtStart);

                    device.SetRenderTarget(0, surfRenderTarget);
                    // Scales the whole video frame onto the whole target, e.g. 720x576 onto
                    // 1920x1080, with no filtering and no aspect-ratio correction.
                    device.StretchRectangle(surfVideoStrean, rectVideoStrean, surfRenderTarget, rectRenderTarget, TextureFilter.None);

                    device.BeginScene();

                    if (sprite != null)
                        if (this.active == true)
                        {
                            // AlphaBlend lets transparent bitmap pixels show the video beneath;
                            // the texture is drawn at the top-left at its own size, and the color
                            // -1 (all bits set, opaque white) leaves its colors unchanged.
                            sprite.Begin(SpriteFlags.AlphaBlend | SpriteFlags.DoNotSaveState);
                            sprite.Draw(texOverLay, Vector3.Empty, Vector3.Empty, -1);
                            sprite.Flush();
                            sprite.End();
                        }

                    device.EndScene();


                    // Disposing the wrappers releases the references added above.
                    surfVideoStrean.Dispose();
                    surfVideoStrean = null;
                    surfRenderTarget.Dispose();
                    surfRenderTarget = null;
                }
                catch (Exception e)
                {

                }
            }

            // Any exception in the frame is caught and 0 (S_OK) is returned, so a failed frame
            // does not stop the graph.
            return (0);
        }

        public int InitCompositionDevice(IntPtr pD3DDevice)
        {

            try
            {
                if (unmanagedDevice != pD3DDevice)
                    this.SetManagedDevice(pD3DDevice);
            }
            catch (Exception e)
            {
            }

            return (0);
        }

        /// <summary>
        /// Every media type is accepted; both paths return 0.
        /// </summary>
        public int SetStreamMediaType(int dwStrmID, AMMediaType pmt, bool fTexture)
        {
            if (pmt == null)
            {
                return (0);
            }

            return (0);
        }

        /// <summary>
        /// Frees the device, texture and sprite but hides the bitmap from FreeResources, so the
        /// overlay survives and is uploaded again when the next device arrives. Unlike
        /// CompositeImage, this runs without the lock.
        /// </summary>
        public int TermCompositionDevice(IntPtr pD3DDevice)
        {
            try
            {
                unmanagedDevice = IntPtr.Zero;

                Bitmap old = btmpOverLay;
                btmpOverLay = null;

                this.FreeResources();

                btmpOverLay = old;
            }
            catch (Exception e)
            {
            }

            return (0);
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.FreeResources();
        }
        #endregion

        /// <summary>
        /// Also disposes the bitmap, so callers that want to keep it detach it first, as
        /// TermCompositionDevice and SetManagedDevice do.
        /// </summary>
        private void FreeResources()
        {
            if (btmpOverLay != null)
            {
                btmpOverLay.Dispose();
                btmpOverLay = null;
            }

            this.DisposeTexture();

            if (device != null)
            {
                device.Dispose();
                device = null;
            }
        }

        /// <summary>
        /// Saves the bitmap as PNG into memory and loads it with TextureLoader so its alpha channel
        /// survives; -1 asks D3DX for its default size and mip count, and color key 0 disables
        /// color keying.
        /// </summary>
        private void SetTexture()
        {
            if (btmpOverLay == null)
                return;

            this.DisposeTexture();

            if (device != null)
            {
                sprite = new Microsoft.DirectX.Direct3D.Sprite(device);
                System.IO.MemoryStream m = new System.IO.MemoryStream();
                btmpOverLay.Save(m, System.Drawing.Imaging.ImageFormat.Png);
                m.Seek(0, System.IO.SeekOrigin.Begin);

                // Pool.Default places the texture in device memory tied to this device, which is
                // why it must be recreated whenever the device changes.
                texOverLay = TextureLoader.FromStream(
                        device,
                        m,
                        -1,
                        -1,
                        -1,
                        -1,
                        Usage.None,
                        Format.A8R8G8B8,
                        Pool.Default,
                        Filter.None,
                        Filter.None,
                        0);

            }
        }

        /// <summary>
        /// Releases everything bound to the old device while keeping the bitmap, then AddRefs the
        /// pointer because the Device wrapper releases it on Dispose, and finally uploads the kept
        /// bitmap to the new device.
        /// </summary>
        private void SetManagedDevice(IntPtr unmanagedDevice)
        {
            Bitmap old = btmpOverLay;
            btmpOverLay = null;
            this.FreeResources();
            btmpOverLay = old;

            Marshal.AddRef(unmanagedDevice);
            this.unmanagedDevice = unmanagedDevice;
            device = new Device(unmanagedDevice);

            RefreshOverlay();
        }

    }



    /// <summary>
    /// Same frame path as TrainingWindowD3D without the overlay; draws the stream time in the
    /// top-left corner instead.
    /// </summary>
    public class Compositor : IVMRImageCompositor9, IDisposable
    {
        private IntPtr unmanagedDevice;
        private Device device;
        private Microsoft.DirectX.Direct3D.Sprite sprite;
        private Microsoft.DirectX.Direct3D.Font d3dFont;
        private Microsoft.DirectX.Direct3D.Texture spiderTex;
        private Size spiderSize;
        private System.Drawing.Font gdiFont;

        private Microsoft.DirectX.Vector3 spiderPos = new Vector3(0, 0, 0.5f);
        private Point spiderMove = new Point(1, 1);

        private DateTime tmStart = DateTime.Now;

        public Compositor()
        {
            Device.IsUsingEventHandlers = (false);
        }

        #region IVMRImageCompositor9 Members

        public int CompositeImage(IntPtr pD3DDevice, IntPtr pddsRenderTarget, AMMediaType pmtRenderTarget, long rtStart, long rtEnd, int dwClrBkGnd, VMR9VideoStreamInfo[] pVideoStreamInfo, int cStreams)
        {
            try
            {
                if (unmanagedDevice != pD3DDevice)
                    this.SetManagedDevice(pD3DDevice);

                //render target
                Marshal.AddRef(pddsRenderTarget);
                Microsoft.DirectX.Direct3D.Surface surfRenderTarget = new Microsoft.DirectX.Direct3D.Surface(pddsRenderTarget);
                SurfaceDescription desrenderTarget = surfRenderTarget.Description;
                Rectangle rectRenderTarget = new Rectangle(0, 0, desrenderTarget.Width, desrenderTarget.Height);

                //first stream Rect
                Marshal.AddRef(pVideoStreamInfo[0].pddsVideoSurface);
                Microsoft.DirectX.Direct3D.Surface surfVideoStrean = new Microsoft.DirectX.Direct3D.Surface(pVideoStreamInfo[0].pddsVideoSurface);
                SurfaceDescription desVideoStrean = surfVideoStrean.Description;
                Rectangle rectVideoStrean = new Rectangle(0, 0, desVideoStrean.Width, desVideoStrean.Height);

                // DirectShow reference times and TimeSpan ticks are both 100 ns units, so rtStart
                // 12,345,000,000 becomes 00:20:34.5000000.
                TimeSpan tm = TimeSpan.FromTicks(rtStart);

                device.SetRenderTarget(0, surfRenderTarget);
                device.StretchRectangle(surfVideoStrean, rectVideoStrean, surfRenderTarget, rectRenderTarget, TextureFilter.None);

                device.BeginScene();

                // Draws tm as text at the target's top-left corner, in white.
                d3dFont.DrawText(sprite, tm.ToString(), Point.Empty, Color.White);

                spiderPos.Y += spiderMove.Y;

                device.EndScene();


                surfVideoStrean.Dispose();
                surfVideoStrean = null;
                surfRenderTarget.Dispose();
                surfRenderTarget = null;
            }
            catch (Exception e)
            {

            }

            return (0);
        }

        public int InitCompositionDevice(IntPtr pD3DDevice)
        {

            try
            {
                if (unmanagedDevice != pD3DDevice)
                    this.SetManagedDevice(pD3DDevice);
            }
            catch (Exception e)
            {
            }

            return (0);
        }

        public int SetStreamMediaType(int dwStrmID, AMMediaType pmt, bool fTexture)
        {
            if (pmt == null)
            {
                return (0);
            }

            return (0);
        }

        /// <summary>
        /// Frees the device and both fonts; they are created again when the next device pointer
        /// reaches SetManagedDevice.
        /// </summary>
        public int TermCompositionDevice(IntPtr pD3DDevice)
        {
            try
            {
                unmanagedDevice = IntPtr.Zero;
                this.FreeResources();
            }
            catch (Exception e)
            {
            }

            return (0);
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.FreeResources();
        }
        #endregion

        /// <summary>
        /// The D3D font is disposed before the device it was created on; the GDI font does not
        /// depend on the device.
        /// </summary>
        private void FreeResources()
        {
            if (d3dFont != null)
            {
                d3dFont.Dispose();
                d3dFont = null;
            }

            if (sprite != null)
            {
                sprite.Dispose();
                sprite = null;
            }

            if (device != null)
            {
                device.Dispose();
                device = null;
            }

            if (gdiFont != null)
            {
                gdiFont.Dispose();
                gdiFont = null;
            }
        }

        /// <summary>
        /// Creates a fresh 15-point Tahoma font for each device, because the D3D font is bound to
        /// the device it was created on.
        /// </summary>
        private void SetManagedDevice(IntPtr unmanagedDevice)
        {
            this.FreeResources();

            Marshal.AddRef(unmanagedDevice);
            this.unmanagedDevice = unmanagedDevice;
            device = new Device(unmanagedDevice);

            gdiFont = new System.Drawing.Font("Tahoma", 15);
            d3dFont = new Microsoft.DirectX.Direct3D.Font(device, gdiFont);
        }
    }
}
