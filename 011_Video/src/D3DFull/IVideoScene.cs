/*
 * Contract for a Direct3D video scene that sets up on a device, draws each frame from a texture,
 * adjusts texture coordinates and exposes an overlay texture.
 */
namespace Video.D3DFull
{
    using System;
    using Microsoft.DirectX.Direct3D;

    public interface IVideoScene : IDisposable
    {
        Int32 Init(Device d3dDev);
        Int32 DrawScene(Device d3dDev, Texture texture);
        void SetSrcRect(float fTU, float fTV);
        void SetSrcRectOverlay(float fTU, float fTV);

        Texture OverlayTexture { get; set; }

        event EventHandler OnDeviceReset;
    }
}
