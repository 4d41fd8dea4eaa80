/*
 * Enumerates two video scene kinds: PlaneTest and View.
 */
namespace Video.D3DFull
{
    using Microsoft.DirectX.Direct3D;

    public enum VideoSceneType
    {
        PlaneTest,
        View,
    }
}
