// Stand-in for Managed DirectX 1.1 (Microsoft.DirectX, Microsoft.DirectX.Direct3D and .Direct3DX,
// not served here): the members the video part calls. Values set are kept (matrices do their maths,
// textures keep their size, vertex buffers their data), but nothing is drawn: a renderer is not rebuilt.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Microsoft.DirectX
{
    public class DirectXException : Exception
    {
        public DirectXException(string message) : base(message) { }

        /// <summary>
        /// Only the message constructor exists here and nothing sets HResult, so ErrorCode gives
        /// the default HResult of Exception, unlike Managed DirectX, where it carries the failing
        /// call's error code.
        /// </summary>
        public int ErrorCode { get { return HResult; } }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Empty { get { return new Vector3(); } }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }

        public static Vector3 Normalize(Vector3 v)
        {
            float l = (float)Math.Sqrt(Dot(v, v));
            return l == 0 ? v : new Vector3(v.X / l, v.Y / l, v.Z / l);
        }
    }

    /// <summary>A row-major 4x4 matrix in the Direct3D (left-handed) conventions.</summary>
    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Identity
        {
            get { Matrix m = new Matrix(); m.M11 = m.M22 = m.M33 = m.M44 = 1; return m; }
        }

        public static Matrix Translation(float x, float y, float z)
        {
            Matrix m = Identity; m.M41 = x; m.M42 = y; m.M43 = z; return m;
        }

        public static Matrix LookAtLH(Vector3 eye, Vector3 at, Vector3 up)
        {
            Vector3 z = Vector3.Normalize(at - eye);
            Vector3 x = Vector3.Normalize(Vector3.Cross(up, z));
            Vector3 y = Vector3.Cross(z, x);
            Matrix m = Identity;
            m.M11 = x.X; m.M12 = y.X; m.M13 = z.X;
            m.M21 = x.Y; m.M22 = y.Y; m.M23 = z.Y;
            m.M31 = x.Z; m.M32 = y.Z; m.M33 = z.Z;
            m.M41 = -Vector3.Dot(x, eye); m.M42 = -Vector3.Dot(y, eye); m.M43 = -Vector3.Dot(z, eye);
            return m;
        }

        public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znear, float zfar)
        {
            float h = 1f / (float)Math.Tan(fieldOfViewY / 2);
            Matrix m = new Matrix();
            m.M11 = h / aspectRatio; m.M22 = h; m.M33 = zfar / (zfar - znear); m.M34 = 1; m.M43 = -znear * zfar / (zfar - znear);
            return m;
        }

        public static Matrix PerspectiveOffCenterLH(float left, float right, float bottom, float top, float znear, float zfar)
        {
            Matrix m = new Matrix();
            m.M11 = 2 * znear / (right - left); m.M22 = 2 * znear / (top - bottom);
            m.M31 = (left + right) / (left - right); m.M32 = (top + bottom) / (bottom - top);
            m.M33 = zfar / (zfar - znear); m.M34 = 1; m.M43 = znear * zfar / (znear - zfar);
            return m;
        }

        public static Matrix OrthoOffCenterLH(float left, float right, float bottom, float top, float znear, float zfar)
        {
            Matrix m = Identity;
            m.M11 = 2 / (right - left); m.M22 = 2 / (top - bottom); m.M33 = 1 / (zfar - znear);
            m.M41 = (left + right) / (left - right); m.M42 = (top + bottom) / (bottom - top); m.M43 = znear / (znear - zfar);
            return m;
        }

    }
}

namespace Microsoft.DirectX.Direct3D
{
    public enum Format { Unknown = 0, A8R8G8B8 = 21, X8R8G8B8 = 22 }
    [Flags] public enum Usage { None = 0, RenderTarget = 1, WriteOnly = 8, Dynamic = 512 }
    public enum Pool { Default = 0, Managed = 1, SystemMemory = 2 }
    [Flags] public enum Filter { None = 1, Point = 2, Linear = 3 }
    [Flags] public enum LockFlags { None = 0, Discard = 8192 }
    public enum Blend { Zero = 1, One = 2, SourceAlpha = 5, InvSourceAlpha = 6 }
    public enum Cull { None = 1, Clockwise = 2, CounterClockwise = 3 }
    public enum Compare { Never = 1, Less = 2, Equal = 3, LessEqual = 4, Greater = 5, NotEqual = 6, GreaterEqual = 7, Always = 8 }
    public enum TextureFilter { None = 0, Point = 1, Linear = 2 }
    public enum TextureAddress { Wrap = 1, Mirror = 2, Clamp = 3 }
    public enum SamplerStageStates { AddressU = 1, AddressV = 2, MagFilter = 5, MinFilter = 6, MipFilter = 7, MaxMipLevel = 9 }
    public enum TransformType { View = 2, Projection = 3, World = 256 }
    public enum BackBufferType { Mono = 0 }
    public enum PrimitiveType { PointList = 1, LineList = 2, LineStrip = 3, TriangleList = 4, TriangleStrip = 5, TriangleFan = 6 }
    [Flags] public enum VertexFormats { None = 0, Position = 2, Diffuse = 64, Texture1 = 256 }
    [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
    [Flags] public enum DrawTextFormat { None = 0, Center = 1, VerticalCenter = 4, Right = 2 }
    [Flags] public enum SpriteFlags { None = 0, AlphaBlend = 16, DoNotSaveState = 1 }

    public class GraphicsException : DirectXException
    {
        public GraphicsException(string message) : base(message) { }
    }

    public class TextureCaps
    {
        /// <summary>
        /// Always false in this stub, whatever the device, while the real caps report what the
        /// hardware supports.
        /// </summary>
        public bool SupportsPower2 { get { return false; } }
    }

    public class Caps
    {
        private readonly TextureCaps textureCaps = new TextureCaps();
        public TextureCaps TextureCaps { get { return textureCaps; } }
    }

    public class RenderStates
    {
        public Cull CullMode { get; set; }
        public bool Lighting { get; set; }
        public bool AlphaBlendEnable { get; set; }
        public bool AlphaTestEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
        public int ReferenceAlpha { get; set; }
        public Compare AlphaFunction { get; set; }
    }

    public class Sampler
    {
        public TextureAddress AddressU { get; set; }
        public TextureAddress AddressV { get; set; }
        public TextureFilter MagFilter { get; set; }
        public TextureFilter MinFilter { get; set; }
        public TextureFilter MipFilter { get; set; }
    }

    public class SamplerStateManagerCollection
    {
        private readonly Sampler[] samplers = { new Sampler(), new Sampler(), new Sampler(), new Sampler() };
        public Sampler this[int index] { get { return samplers[index]; } }
    }

    public class Transforms
    {
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
    }

    public struct SurfaceDescription
    {
        public int Width;
        public int Height;
        public Format Format;
    }

    public class Resource : IDisposable
    {
        public bool Disposed { get; private set; }
        public virtual void Dispose() { Disposed = true; }
    }

    public class Surface : Resource
    {
        private readonly SurfaceDescription description;

        /// <summary>Wraps a surface handed over as a native pointer; its size is not known here.</summary>
        public Surface(IntPtr unmanagedObject) { }

        internal Surface(int width, int height)
        {
            // The format is fixed to A8R8G8B8 and the requested format, levels, usage and pool are
            // dropped, while a real texture is created with the format it was asked for.
            description.Width = width; description.Height = height; description.Format = Format.A8R8G8B8;
        }

        public SurfaceDescription Description { get { return description; } }
    }

    public class BaseTexture : Resource { }

    public class Texture : BaseTexture
    {
        private readonly Surface level0;

        public Texture(Device device, int width, int height, int numLevels, Usage usage, Format format, Pool pool)
        {
            level0 = new Surface(width, height);
        }

    }

    public class VertexBuffer : Resource
    {
        private Array data;

        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool) { }

        /// <summary>
        /// Only an array is kept, and a non-array argument leaves null. The offset and lock flags
        /// are ignored, while the real buffer writes the data at lockAtOffset.
        /// </summary>
        public void SetData(object data, int lockAtOffset, LockFlags flags) { this.data = data as Array; }
    }

    public static class CustomVertex
    {
        public struct PositionColoredTextured
        {
            public float X, Y, Z;
            public int Color;
            public float Tu, Tv;

            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse | VertexFormats.Texture1;

            public PositionColoredTextured(float x, float y, float z, int c, float u, float v)
            {
                X = x; Y = y; Z = z; Color = c; Tu = u; Tv = v;
            }

            public PositionColoredTextured(Vector3 value, int c, float u, float v) : this(value.X, value.Y, value.Z, c, u, v) { }

            public Vector3 Position
            {
                get { return new Vector3(X, Y, Z); }
                set { X = value.X; Y = value.Y; Z = value.Z; }
            }
        }
    }

    /// <summary>A device over a native one handed over by the video renderer; it keeps its state only.</summary>
    public class Device : IDisposable
    {
        public static bool IsUsingEventHandlers { get; set; }

        public event EventHandler DeviceLost;
        public event EventHandler DeviceReset;
        public event System.ComponentModel.CancelEventHandler DeviceResizing;
        public event EventHandler Disposing;

        private readonly RenderStates renderState = new RenderStates();
        private readonly SamplerStateManagerCollection samplerState = new SamplerStateManagerCollection();
        private readonly Transforms transform = new Transforms();
        private readonly Caps caps = new Caps();
        private readonly Dictionary<int, Surface> renderTargets = new Dictionary<int, Surface>();
        private readonly Dictionary<int, Resource> textures = new Dictionary<int, Resource>();

        public Device(IntPtr unmanagedObject)
        {
            // Render target 0 starts as a 0 by 0 surface, while on a real device it is the back
            // buffer at its actual size.
            renderTargets[0] = new Surface(0, 0);
        }

        public bool Disposed { get; private set; }
        public RenderStates RenderState { get { return renderState; } }
        public SamplerStateManagerCollection SamplerState { get { return samplerState; } }
        public Transforms Transform { get { return transform; } }
        public Caps DeviceCaps { get { return caps; } }
        public VertexFormats VertexFormat { get; set; }

        public Surface GetRenderTarget(int renderTargetIndex) { return renderTargets[renderTargetIndex]; }
        public void SetRenderTarget(int renderTargetIndex, Surface renderTarget) { renderTargets[renderTargetIndex] = renderTarget; }
        /// <summary>
        /// Always returns render target 0, so after SetRenderTarget(0, …) this gives the new
        /// target. The real call returns the swap chain's back buffer whatever the current target
        /// is.
        /// </summary>
        public Surface GetBackBuffer(int swapChain, int backBuffer, BackBufferType type) { return renderTargets[0]; }
        public void SetTexture(int stage, BaseTexture texture) { textures[stage] = texture; }
        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes) { }
        public void SetTransform(TransformType state, Matrix matrix)
        {
            if (state == TransformType.World) transform.World = matrix;
            else if (state == TransformType.View) transform.View = matrix;
            else transform.Projection = matrix;
        }
        /// <summary>
        /// Ignored here, and the SamplerState collection is not updated either, while the real
        /// device applies the value to that sampler stage.
        /// </summary>
        public void SetSamplerState(int stage, SamplerStageStates state, int value) { }
        public void StretchRectangle(Surface sourceSurface, Rectangle sourceRectangle, Surface destSurface, Rectangle destRectangle, TextureFilter filter) { }
        public void Clear(ClearFlags flags, int color, float zdepth, int stencil) { }
        public void BeginScene() { }
        public void EndScene() { }
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) { }
        public void Present() { }

        public void Dispose()
        {
            if (Disposed) return;
            Disposed = true;
            if (Disposing != null) Disposing(this, EventArgs.Empty);
        }
    }

    public class Sprite : IDisposable
    {
        public Sprite(Device device) { }
        public void Begin(SpriteFlags flags) { }
        public void Draw(Texture srcTexture, Vector3 center, Vector3 position, int color) { }
        public void Flush() { }
        public void End() { }
        public void Dispose() { }
    }

    public class Font : IDisposable
    {
        public Font(Device device, System.Drawing.Font font) { }
        /// <summary>
        /// Always returns 0 and draws nothing, while the real call returns the height of the drawn
        /// text.
        /// </summary>
        public int DrawText(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color color) { return 0; }
        public int DrawText(Sprite sprite, string text, Point pos, Color color) { return 0; }
        public void Dispose() { }
    }

    public static class TextureLoader
    {
        /// <summary>Reads the image to learn its size; the texture holds no pixels.</summary>
        public static Texture FromStream(Device device, Stream stream, int width, int height, int mipLevels, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            if (width <= 0 || height <= 0)
            {
                using (Image img = Image.FromStream(stream))
                {
                    if (width <= 0) width = img.Width;
                    if (height <= 0) height = img.Height;
                }
            }
            return new Texture(device, width, height, mipLevels, usage, format, pool);
        }

        public static Texture FromStream(Device device, Stream stream, int size, int width, int height, int mipLevels, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            // The size argument is ignored and the image is read from the stream's current
            // position, while the real overload reads only that many bytes.
            return FromStream(device, stream, width, height, mipLevels, usage, format, pool, filter, mipFilter, colorKey);
        }
    }
}
