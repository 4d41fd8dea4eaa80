/*
 * Writes a JPEG thumbnail whose longer side is 300 pixels, keeping the aspect ratio.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Data.Track
{
    public static class TrackImage
    {

        /// <summary>
        /// Takes ownership of img and disposes it, so the caller must not use img after this call;
        /// a null image writes nothing.
        /// </summary>
        public static void MakeSmallTrackImage(Image img , string sPath)
        {
            if (img == null) return;

            int iWidth, iHeight;
            float fProc;

            // The scale factor maps the longer side to 300; for example, 1200×800 gives 0.25 and a
            // 300×200 result.
            if (img.Width < img.Height) fProc = 300f / (float)img.Height;
            else fProc = 300f / (float)img.Width;


            iWidth = (int)(img.Width * fProc);
            iHeight = (int)(img.Height * fProc);

            Bitmap finalImage = new Bitmap(iWidth, iHeight, PixelFormat.Format24bppRgb);
            Graphics grap = Graphics.FromImage(finalImage);

            grap.InterpolationMode = InterpolationMode.HighQualityBicubic;
            grap.DrawImage(img, 0, 0, iWidth, iHeight);
            grap.Dispose();
            img.Dispose();

            finalImage.Save(sPath, System.Drawing.Imaging.ImageFormat.Jpeg);
            finalImage.Dispose();
        }
    }
}
