/*
 * Contract for an overlay that holds a bitmap and an on/off flag and can be refreshed.
 */
using System;
using System.Drawing;

namespace Video.Filters
{
    public interface IvideoOverlay
    {
        Bitmap BitmapOverLay { get; set; }
        void RefreshOverlay();
        Boolean Active { get; set; }
    }
}
