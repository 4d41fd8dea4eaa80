/*
 * Hooks a DirectShow sample grabber so that subscribers can draw on each video frame. The
 * constructor asks for RGB24 video and registers this object for buffer callbacks. GetStride must
 * run once the pin is connected, to compute the row size and turn rendering on. Until then, or
 * when no media description was given, BufferCB returns at once. Each enabled frame is wrapped in
 * a Bitmap over the grabber's buffer, and FramePaint receives a Graphics for it.
 */
namespace Video.Filters
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	using DirectShowLib;

	public class TrainingVindowFilter : ISampleGrabberCB
	{

        ISampleGrabber filter;
        Video.INF.MediaDescription videoInfo;
        bool renderEnabled;
        int videoStride;

        public TrainingVindowFilter(ISampleGrabber sampGrabber, Video.INF.MediaDescription inf)
        {
            filter = sampGrabber;
            videoInfo = inf;
            if (videoInfo == null) return;

            AMMediaType media = new AMMediaType();
            media.majorType = MediaType.Video;
            media.subType = MediaSubType.RGB24;
            media.formatType = FormatType.VideoInfo;
            sampGrabber.SetMediaType(media);
            DsUtils.FreeAMMediaType(media);
            media = null;
            // Mode 1 selects BufferCB rather than SampleCB as the callback.
            sampGrabber.SetCallback(this, 1);
        }

        public int SampleCB(double SampleTime, IMediaSample pSample)
        {
            return 0;
        }

        public event PaintEventHandler FramePaint;

        public int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            if (!renderEnabled)
            {
                return 0;
            }
            try
            {
                // The Bitmap uses pBuffer directly, so anything a handler draws lands in the frame
                // itself.
                using (Bitmap b = new Bitmap(videoInfo.resolution.Width, videoInfo.resolution.Height, videoStride, PixelFormat.Format24bppRgb, pBuffer))
                using (Graphics g = Graphics.FromImage(b))
                {
                    if (FramePaint != null)
                    {
                        FramePaint.Invoke(this, new PaintEventArgs(g, new System.Drawing.Rectangle(0, 0, b.Width, b.Height)));
                    }
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        public void GetStride()
        {
            if (videoInfo == null)
            {
                renderEnabled = false;
                return;
            }
            AMMediaType video = new AMMediaType();
            filter.GetConnectedMediaType(video);

            // Compute the stride
            if (video.formatType == FormatType.VideoInfo && video.formatPtr != IntPtr.Zero)
            {
                VideoInfoHeader vi = (VideoInfoHeader)Marshal.PtrToStructure(video.formatPtr, typeof(VideoInfoHeader));
                // Rows are padded to multiples of 4 bytes: a width of 350 at 24 bits needs 1050
                // bytes, which rounds up to 1052.
                videoStride = ((vi.BmiHeader.Width * vi.BmiHeader.BitCount + 31) / 32) * 4;
            }
            else
            {
                renderEnabled = false;
                return;
            }
            DsUtils.FreeAMMediaType(video);
            video = null;

            renderEnabled = true;

        }
	}
}
