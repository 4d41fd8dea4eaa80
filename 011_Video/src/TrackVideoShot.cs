using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Data.Track;
using Video.INF;

namespace Video
{
    /// <summary>
    /// Makes the snapshot image (VideoSnapShotPath) of each route's video, one route after the
    /// other on a background thread. A video that cannot be read gets an empty snapshot file and
    /// the route is marked VideoBroken, on the main window's thread (the route's change event
    /// reaches the windows). Frames are not decoded here (no media library): the snapshot is a
    /// blank frame of the video's size.
    /// </summary>
    public class TrackVideoShot
    {
        private const int MaxSnapShotSide = 640;

        private readonly List<Track> tracksToSnapShot = new List<Track>();

        public List<Track> TracksToSnapShot
        {
            get { return tracksToSnapShot; }
        }

        public void Start()
        {
            Track[] tracks = tracksToSnapShot.ToArray();
            Thread th = new Thread(delegate ()
            {
                foreach (Track t in tracks)
                {
                    try
                    {
                        SnapShot(t);
                    }
                    catch (Exception ex)
                    {
                        Program.ProgramError(ex);
                    }
                }
            });
            th.IsBackground = true;
            th.Start();
        }

        private static void SnapShot(Track t)
        {
            MediaDescription media = null;
            try
            {
                if (File.Exists(t.VideoPath))
                    media = MediaDescription.Read(t.VideoPath);
            }
            catch (IOException)
            {
            }

            if (media == null)
            {
                File.WriteAllBytes(t.VideoSnapShotPath, new byte[0]);
                MethodInvoker markBroken = delegate { t.VideoBroken = true; };
                Form main = Program.MainForm;
                if (main != null && main.IsHandleCreated && main.InvokeRequired)
                    main.Invoke(markBroken);
                else
                    markBroken();
                return;
            }

            Size s = media.resolution;
            double scale = Math.Min(1.0, (double)MaxSnapShotSide / Math.Max(s.Width, s.Height));
            using (Bitmap b = new Bitmap(Math.Max(1, (int)(s.Width * scale)), Math.Max(1, (int)(s.Height * scale))))
            {
                using (Graphics g = Graphics.FromImage(b))
                    g.Clear(Color.Black);
                using (FileStream fs = File.Create(t.VideoSnapShotPath))
                    b.Save(fs, ImageFormat.Jpeg);
            }
        }
    }
}
