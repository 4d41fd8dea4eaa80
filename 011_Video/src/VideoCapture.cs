using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Video
{
    /// <summary>
    /// Pictures of the rider from the computer's camera for online rides. Cameras are reached
    /// through DirectShow capture devices, which this build has not: no camera is found, so no
    /// picture is snapped and the Get methods return null.
    /// </summary>
    public class VideoCapture : IDisposable
    {
        private const int SmallSide = 64;

        private Image snappedImage;

        public Image SnappedImage
        {
            get { return snappedImage; }
        }

        /// <summary>The last picture as JPEG, or null when none was snapped.</summary>
        public byte[] GetSnapData()
        {
            return snappedImage == null ? null : Encode(snappedImage);
        }

        /// <summary>The last picture scaled down to SmallSide pixels on its longer side, as JPEG.</summary>
        public byte[] GetSnapDataSmall()
        {
            if (snappedImage == null) return null;
            double scale = (double)SmallSide / Math.Max(snappedImage.Width, snappedImage.Height);
            using (Bitmap b = new Bitmap(Math.Max(1, (int)(snappedImage.Width * scale)), Math.Max(1, (int)(snappedImage.Height * scale))))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(snappedImage, 0, 0, b.Width, b.Height);
                }
                return Encode(b);
            }
        }

        private static byte[] Encode(Image img)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                img.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        public void Dispose()
        {
            if (snappedImage != null)
            {
                snappedImage.Dispose();
                snappedImage = null;
            }
        }
    }
}
