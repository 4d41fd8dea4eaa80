/*
 * Checks how route videos follow the rider, using hand-built AVI files that hold only the main
 * header, so frame count and size are known without real footage. TrackVideo maps between distance
 * and video time and clamps to the video's length. TrainingPosVideo moves a rider out of
 * unsynchronised stretches, VideoPlayerControlable reports the end of a video, and TrackVideoShot
 * writes one snapshot per route in the background, marking unreadable videos broken. Files go into
 * fresh temporary folders with a "Video" subfolder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using Data.Track;
using Data.User;
using Device;
using Device.TestDevice;
using SelraNia.UI.VideoUI;
using Training.Profile;
using Video;
using SelraNia.Tests.GE;
using Xunit;

namespace SelraNia.Tests.Video
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time, so these never overlap the other tests in
    /// the PluginHost collection.
    /// </summary>
    [Collection(PluginHost.Collection)]
    public class VideoTests
    {
        /// <summary>The headers of an AVI file: 25 frames a second, the given frame count and size.</summary>
        static void WriteAvi(string path, int frames, int width, int height)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // The RIFF size counts everything after it: "AVI " (4), the LIST header (8),
                // "hdrl" (4), the avih header (8) and its 56 bytes, which is 4 + 12 + 8 + 56 = 80.
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(4 + 12 + 8 + 56);
                w.Write(Encoding.ASCII.GetBytes("AVI "));
                w.Write(Encoding.ASCII.GetBytes("LIST")); w.Write(4 + 8 + 56);
                w.Write(Encoding.ASCII.GetBytes("hdrl"));
                w.Write(Encoding.ASCII.GetBytes("avih")); w.Write(56);
                w.Write(40000);      // microseconds a frame
                // The fields follow the AVI main header order: maximum byte rate, padding and
                // flags as zero, then the total frames, no initial frames, one stream, no buffer
                // size, width, height and four reserved words.
                w.Write(0); w.Write(0); w.Write(0);
                // At 40000 µs a frame, 250 frames make 10 s and 100 frames make 4 s.
                w.Write(frames);
                w.Write(0); w.Write(1); w.Write(0);
                w.Write(width); w.Write(height);
                w.Write(new byte[16]);
            }
        }

        static string TempDir()
        {
            // A GUID in the name keeps every call's folder separate; the returned path ends in a
            // separator.
            string dir = Path.Combine(Path.GetTempPath(), "selrania-video-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Video"));
            return dir + Path.DirectorySeparatorChar;
        }

        /// <summary>200 m with a 10 s video: 0 m at 0 s, 100 m at 4 s, 200 m at 10 s.</summary>
        static Track RouteWithVideo(string dir)
        {
            Track t = new Track();
            // 0.0009 degrees of latitude is about 100 m, so the positions agree with the 100 m
            // steps of the altitude points.
            t.AltitudePoints.Add(new AltitudePoint(0, 100) { Latitude = 50.0, Longitude = 14.0 });
            t.AltitudePoints.Add(new AltitudePoint(100, 100) { Latitude = 50.0009, Longitude = 14.0 });
            t.AltitudePoints.Add(new AltitudePoint(200, 100) { Latitude = 50.0018, Longitude = 14.0 });
            t.VideoPoints.Add(new VideoPoint(0, 0));
            t.VideoPoints.Add(new VideoPoint(100, 4));
            t.VideoPoints.Add(new VideoPoint(200, 10));
            t.Dir = dir;
            t.Video = "ride.avi";
            WriteAvi(Path.Combine(dir, "Video", "ride.avi"), 250, 320, 240);
            return t;
        }

        [Fact]
        public void TrackVideoTimeFollowsRiderDistance()
        {
            string dir = TempDir();
            Track t = RouteWithVideo(dir);
            using (TrackVideo video = new TrackVideo())
            {
                video.Track = t;
                Assert.False(video.VideoError);
                // Duration and size come from the written header: 250 frames at 25 a second, and
                // 320x240.
                Assert.Equal(10.0, video.VideoDuration, 6);
                Assert.Equal(new Size(320, 240), video.VideoSize);

                // The rider at 150 m: half way between the 4 s and 10 s video points.
                video.VideoDistance = 150;
                Assert.Equal(7.0, video.VideoTime, 6);
                Assert.Equal(150.0, video.VideoDistance, 6);

                // Played at double speed for about half a second the video moves about one second on.
                video.VideoSpeed = 2;
                Thread.Sleep(500);
                video.VideoSpeed = 0;
                // About 8 s maps to 100 + (8 - 4) / 6 × 100 ≈ 167 m. The ranges allow for sleep
                // timing: 7.8 s to 8.4 s spans roughly 163 m to 173 m.
                Assert.InRange(video.VideoTime, 7.8, 8.4);
                Assert.InRange(video.VideoDistance, 163, 174);

                // The time stays within the video.
                video.VideoTime = 30;
                // 30 s is held to the 10 s length, which is the last video point at 200 m.
                Assert.Equal(10.0, video.VideoTime, 6);
                Assert.Equal(200.0, video.VideoDistance, 6);
            }
        }

        [Fact]
        public void VideoSkipMovesRiderOnToTheNextPartInSync()
        {
            Track t = RouteWithVideo(TempDir());
            t.VideoPoints[1].VideoTime = 1; // 0-100 m in 1 s (360 km/h): out of sync; 100-200 m in 9 s: in sync
            User u = new User();
            // One rider, driven by a PresentationDevice; the training is disposed in finally,
            // after the view.
            ProfileTrainingLocal training = new ProfileTrainingLocal(t, new Dictionary<User, GeneralDevice> { { u, new PresentationDevice() } }, false);
            ProfileTrainingPosition pos = training.GetUserProfilePoint(u);
            try
            {
                using (TrainingPosVideo view = new TrainingPosVideo(training, pos))
                {
                    view.SkipVideoAsyncParts = true;
                    pos.Distance = 50;
                    // 50 m lies in the 360 km/h stretch, so with skipping on the rider is pushed
                    // forward to its end at 100 m.
                    Assert.Equal(100, pos.Distance, 6); // on to the synchronised part, not back to 0 m
                }
            }
            finally
            {
                training.Dispose();
            }
        }

        [Fact]
        public void TrackVideoWithoutFileReportsError()
        {
            string dir = TempDir();
            Track t = RouteWithVideo(dir);
            t.Video = "missing.avi";
            using (TrackVideo video = new TrackVideo())
            {
                bool changed = false;
                video.OnVideoChanged += (s, e) => changed = true;
                video.Track = t;
                // A missing file still raises OnVideoChanged when the track is set, and leaves an
                // error with a description and a zero duration.
                Assert.True(changed);
                Assert.True(video.VideoError);
                Assert.False(string.IsNullOrEmpty(video.VideoErrorDescription));
                Assert.Equal(0, video.VideoDuration);
            }
        }

        [Fact]
        public void WorkoutVideoPlaysFromSkipToFinish()
        {
            string dir = TempDir();
            string path = Path.Combine(dir, "Video", "workout.avi");
            WriteAvi(path, 100, 160, 120); // 4 s
            using (VideoPlayerControlable player = new VideoPlayerControlable(path))
            {
                bool finished = false;
                player.OnFinish += (s, e) => finished = true;
                // 3.5 s on, half a second of the 4 s video is left.
                player.Skip(3.5);

                // The loop pumps Windows Forms messages while waiting and gives up after 5 s.
                // About 0.5 s is expected, and 0.3 to 1.5 s allows for start-up and timer slack.
                Stopwatch sw = Stopwatch.StartNew();
                while (!finished && sw.Elapsed.TotalSeconds < 5)
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.True(finished);
                Assert.InRange(sw.Elapsed.TotalSeconds, 0.3, 1.5);
            }
        }

        [Fact]
        public void TrackVideoShotWritesSnapshotOrMarksBroken()
        {
            string dir = TempDir();
            Track good = RouteWithVideo(dir);
            string dir2 = TempDir();
            Track broken = RouteWithVideo(dir2);
            // Overwriting the second route's file with text makes its video unreadable.
            File.WriteAllText(Path.Combine(dir2, "Video", "ride.avi"), "not a video");

            TrackVideoShot shot = new TrackVideoShot();
            shot.TracksToSnapShot.Add(good);
            shot.TracksToSnapShot.Add(broken);
            shot.Start();

            string goodShot = Path.Combine(dir, "Video", "snapshot.jpg");
            string brokenShot = Path.Combine(dir2, "Video", "snapshot.jpg");
            Stopwatch sw = Stopwatch.StartNew();
            // The routes are done one after the other, so the second marked broken means both are done.
            while (!broken.VideoBroken && sw.Elapsed.TotalSeconds < 10)
                Thread.Sleep(20);

            // After up to 10 s of waiting, the good route's snapshot is an image at the video's
            // 320x240 size, while the broken route gets an empty snapshot file.
            using (FileStream fs = File.OpenRead(goodShot))
            using (Image img = Image.FromStream(fs))
            {
                Assert.Equal(new Size(320, 240), img.Size);
            }
            Assert.False(good.VideoBroken);
            Assert.Equal(0, new FileInfo(brokenShot).Length);
        }
    }
}
