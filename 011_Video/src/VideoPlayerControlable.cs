using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Video.Filters;
using Video.INF;

namespace Video
{
    /// <summary>
    /// Plays a workout's video file at normal speed from the start, with the current instruction
    /// written over it; raises OnFinish at the end. Its time runs on a ClockClass; frames are not
    /// decoded here (no media library).
    /// </summary>
    public class VideoPlayerControlable : UserControl
    {
        private ClockClass clock = new ClockClass();
        private MediaDescription media;
        private Timer tmrEnd;
        private string instructionText = "";

        public event EventHandler OnFinish;

        public VideoPlayerControlable(string path)
        {
            BackColor = Color.Black;
            try
            {
                media = MediaDescription.Read(path);
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
            }
            if (media == null)
                Program.ProgramError(Resource.TrackVideoLoadError + " " + path);

            tmrEnd = new Timer();
            tmrEnd.Interval = 200;
            tmrEnd.Tick += new EventHandler(tmrEnd_Tick);
            tmrEnd.Enabled = true;
            clock.Speed = 1;
        }

        private double VideoDuration
        {
            get { return media == null ? 0 : media.duration; }
        }

        /// <summary>
        /// Moves the video to the time (seconds) given.
        /// </summary>
        public void Skip(double time)
        {
            clock.Time = Math.Max(0, time);
        }

        /// <summary>
        /// Stops the video's clock where it is.
        /// </summary>
        public void Pause()
        {
            clock.Speed = 0;
        }

        /// <summary>
        /// Runs the video's clock on at normal speed.
        /// </summary>
        public void Play()
        {
            clock.Speed = 1;
        }

        public string InstructionText
        {
            get { return instructionText; }
            set
            {
                instructionText = value ?? "";
                Invalidate();
            }
        }

        private void tmrEnd_Tick(object sender, EventArgs e)
        {
            if (clock.Time < VideoDuration) return;
            tmrEnd.Enabled = false;
            clock.Speed = 0;
            if (OnFinish != null)
                OnFinish(this, null);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (instructionText.Length == 0) return;
            using (Font f = new Font("Arial", 18, FontStyle.Bold))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Near;
                e.Graphics.DrawString(instructionText, f, Brushes.White, ClientRectangle, format);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (tmrEnd != null)
            {
                tmrEnd.Dispose();
                tmrEnd = null;
            }
            if (clock != null)
            {
                clock.Dispose();
                clock = null;
            }
            base.Dispose(disposing);
        }
    }
}
