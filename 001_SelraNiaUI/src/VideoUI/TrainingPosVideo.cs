/*
 * Hosts a track video inside a panel and keeps its playback in step with one rider's position on a
 * training's track. The training's pause and resume events freeze and restore the video speed.
 * Each position change checks whether the video is synchronized at that distance, then seeks,
 * jumps or scales the playback speed to follow the rider. While the video is repairing, failing or
 * desynchronized it is hidden and the panel paints a message instead, with a codec help button on
 * errors. Constructors must set the training, track and position before InitializeLocal wires up
 * events and creates the video control.
 */
using System;
using SelraNia.UI.Panels;
using System.Drawing;
using System.Windows.Forms;
using Training;
using Training.Profile;
using Data.Track;
using Video;

namespace SelraNia.UI.VideoUI
{
    /// <summary>
    /// Class that hosts a track video in a control
    /// </summary>
    public class TrainingPosVideo : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Created by CreateVideoControl, so subclasses can supply a different video type; owned
        /// and disposed by this panel.
        /// </summary>
        protected TrackVideo video;

        protected Track track;
        protected ProfileTrainingPosition pos;
        protected ProfileTraining training;
        protected bool skipVideoAsync = false;

        /// <summary>
        /// Built once in InitializeLocal so the same delegate instance can later be removed from a
        /// position; stays null when only the parameterless constructor runs.
        /// </summary>
        private ProfileTrainingPosition.ProfileTrainingPositionAction changeHandler;

        public ProfileTrainingPosition TrainingPosition
        {
            get
            {
                return pos;
            }
            set
            {
                if (pos == value)
                {
                    return;
                }

                // Unsubscribe from the old position first so it no longer drives this video after
                // being replaced.
                if (pos != null)
                {
                    pos.onChange -= changeHandler;
                    pos = null;

                }
                pos = value;
                if (pos != null)
                {
                    pos.onChange += changeHandler;

                }
            }
        }

        public bool SkipVideoAsyncParts
        {
            get { return skipVideoAsync; }
            set { skipVideoAsync = value; }
        }

        /// <summary>
        /// Leaves training, track and video unset; a subclass using it must assign them and call
        /// InitializeLocal itself, as TrainingPosVideoMulti does.
        /// </summary>
        public TrainingPosVideo()
            :
            base()
        {

        }

        /// <summary>
        /// Overriden Dispose method to free up any additional disposable objects
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // After the base panel is disposed, the video and every event subscription are
            // released so neither the position nor the training keeps calling into this panel.
            base.Dispose(disposing);

            if (video != null)
            {
                video.Dispose();
                video = null;
            }

            if (pos != null)
            {
                pos.onChange -= changeHandler;
                pos = null;
            }

            if (training != null)
            {
                training.onPause -= new Training.Training.TrainingAction(training_onPause);
                training.onResume -= new Training.Training.TrainingAction(training_onResume);
            }
        }

        /// <summary>
        /// User Control for the video that represents this control
        /// </summary>
        public TrackVideo VideoObject
        {
            get
            {
                return video;
            }
        }

        /// <summary>
        /// Hook for subclasses to supply their own TrackVideo; it must assign video, because
        /// InitializeLocal uses it immediately afterwards.
        /// </summary>
        protected virtual void CreateVideoControl()
        {
            video = new TrackVideo();
        }

        public TrainingPosVideo(ProfileTraining training, ProfileTrainingPosition p)
            : base()
        {
            this.training = training;
            track = training.Track;
            pos = p;

            InitializeLocal();
        }

        protected void InitializeLocal()
        {
            // These subscriptions are removed again in Dispose.
            training.onPause += new Training.Training.TrainingAction(training_onPause);
            training.onResume += new Training.Training.TrainingAction(training_onResume);
            // The handler is created here but attached to the position only at the end, once the
            // video exists and has its track and distance.
            changeHandler = new ProfileTrainingPosition.ProfileTrainingPositionAction(position_Change);

            CreateVideoControl();

            this.Controls.Add(video);
            // fill the space
            video.Dock = DockStyle.Fill;

            // Start stopped; position changes raise the speed once the training is running.
            video.VideoSpeed = 0;
            video.Track = track;

            video.OnVideoChanged += new EventHandler(video_OnVideoChanged);
            // hide the video while it is repairing or in error
            video.Visible = (!video.VideoRepairing && !video.VideoError);
            BackColor = Color.FromArgb(85, 85, 85);



            if (pos != null)
            {
                pos.onChange += changeHandler;
                // Seek straight to the rider's current distance so the first frame matches before
                // any change event arrives.
                video.VideoDistance = pos.Distance;

            }

        }

        /// <summary>
        /// Speed saved at pause and restored unchanged at resume, even if the position changed
        /// meanwhile.
        /// </summary>
        float spdPause;
        private void training_onResume(Training.Training t)
        {
            video.VideoSpeed = spdPause;
        }

        private void training_onPause(Training.Training t)
        {
            spdPause = video.VideoSpeed;
            video.VideoSpeed = 0;
        }

        /// <summary>
        /// Repaint so OnPaint shows or clears the repair or error message for the new video state.
        /// </summary>
        private void video_OnVideoChanged(object sender, EventArgs e)
        {
            Invalidate();
            video.Visible = (!video.VideoRepairing && !video.VideoError);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // draw something with the correct size of text after the track has loaded
            e.Graphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, Width - 1, Height - 1));
            Font f = new Font("Arial", 18, FontStyle.Bold);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // Only one message is drawn: repairing takes priority over error, and the desync
            // message shows only when neither applies.
            if (video.VideoRepairing)
            {
                if (btnCodecs != null)
                    btnCodecs.Visible = false;

                GraphicLabel.DrawInto(e, Resource.TrainingVideoRepairing, f, GraphicLabelBackTextFormat.TOP | GraphicLabelBackTextFormat.DOWN | GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.RIGHT,
                    true, Color.White, Color.Black, format);
            }
            else if (video.VideoError)
            {
                GraphicLabel.DrawInto(e, video.VideoErrorDescription, f, GraphicLabelBackTextFormat.TOP | GraphicLabelBackTextFormat.DOWN | GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.RIGHT,
                    true, Color.White, Color.Black, format);

                // The codec button is created lazily on the first error paint, then reused; it
                // sits 25 from each side and 10 above the bottom, and stays anchored as the panel
                // resizes.
                if (btnCodecs == null)
                {
                    btnCodecs = new Button();
                    Controls.Add(btnCodecs);
                    btnCodecs.Width = this.Width - 50;
                    btnCodecs.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
                    btnCodecs.Height = 50;
                    btnCodecs.Top = Height - btnCodecs.Height - 10;
                    btnCodecs.Left = 25;
                    btnCodecs.Font = new Font("Arial", 9f, FontStyle.Bold);
                    btnCodecs.Text = Resource.InstallCodecs;
                    btnCodecs.BackColor = SystemColors.Control;
                    btnCodecs.Click += new EventHandler(btnCodecs_Click);
                }
                btnCodecs.Visible = true;
                btnCodecs.BringToFront();
            }
            else
            {
                if (lastDeSync)
                {
                    if (btnCodecs != null)
                        btnCodecs.Visible = false;

                    GraphicLabel.DrawInto(e, Resource.VideoDeSync, f, GraphicLabelBackTextFormat.TOP | GraphicLabelBackTextFormat.DOWN | GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.RIGHT,
                        true, Color.White, Color.Black, format);
                }
            }
        }

        private Button btnCodecs;
        private void btnCodecs_Click(object sender, EventArgs e)
        {
            SelraNia.UI.Dialog.RENVEVIADialogInfo sci = new SelraNia.UI.Dialog.RENVEVIADialogInfo();

            sci.DialogTitle = Resource.InstallCodecTitle;
            sci.Text = Resource.InstallCodecTitle;
            sci.DialogText = Resource.InstallCodecText;
            sci.DialogHelpText = Resource.InstallCodecHelp;
            sci.ShowDialog(Program.MainForm);
            Program.MainForm.Focus();
            Program.MainForm.BringToFront();
            Program.MainForm.Activate();

            // After the dialog closes, the default shell handler opens the codec download page.
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.FileName = "http://www.free-codecs.com/k_lite_codec_pack_download.htm";

            p.Start();
        }

        /// <summary>
        /// Desync state from the previous position change, so visibility and the paint message only
        /// change on a transition.
        /// </summary>
        private bool lastDeSync = false;
        private void position_Change(ProfileTrainingPosition p)
        {
            if (video == null)
            {
                return;
            }

            bool deSync = !track.IsDistanceVideoSynchronized(pos.Distance, video.VideoDuration);

            // The position is pushed to the next synchronized part only on the first change into
            // desync, and only when skipping is enabled; if no such part exists, the normal desync
            // handling follows.
            if (deSync && !lastDeSync && skipVideoAsync)
            {
                // move the distance over to the start of the video
                double newDist = 0;
                bool canMove = track.GetNextVideoSyncPartStart(pos.Distance, video.VideoDuration, out newDist);

                if (canMove)
                {
                    pos.Distance = newDist;
                    return; // will recall the method
                }
            }

            if (deSync != lastDeSync)
            {
                // Hide the video while desynchronized so the painted message is visible, and show
                // it again on resync.
                video.Visible = !deSync;

                lastDeSync = deSync;

                // desynchronized...
                if (deSync)
                {
                    VideoObject.VideoSpeed = 0;
                    Invalidate()
                        ;
                    return;
                }
            }

            // A stopped training keeps the video frozen, and the seek and catch-up steps below are
            // skipped.
            if (!training.IsRunning)
            {
                VideoObject.VideoSpeed = 0;
                return;
            }

            // if slow, speed up or speed down
            if (Math.Abs(pos.Distance - video.VideoDistance) > 100) // don't bother for small rubberband lags, sure to change all the time
            {
                // A gap of over 100 is closed by a direct seek instead of speeding up; for
                // example, position 1500 against video 1350 differ by 150.
                video.VideoDistance = pos.Distance;
            }
            else
            {
                // Within that gap, when the video time computed for the position runs more than 5
                // past the video's own time, the video time is set directly; a video that is ahead
                // falls through to the catch-up below.
                if (track.GetVideoTimeFromDistance(pos.Distance, video.VideoDuration) - video.VideoTime > 5)
                {
                    video.VideoTime = track.GetVideoTimeFromDistance(pos.Distance, video.VideoDuration);
                }
                else
                {

                    // increase or decrease to align videos together, 
                    double desiredCatchupSpeed = 0;
                    // Both branches give (pos.Distance - video.VideoDistance) / 5: a rider 20
                    // ahead yields +4, and 20 behind yields -4.
                    if (pos.Distance > video.VideoDistance)
                    {
                        desiredCatchupSpeed = (pos.Distance - video.VideoDistance) / 5;
                    }
                    else
                    {
                        desiredCatchupSpeed = (video.VideoDistance - pos.Distance) / -5;
                    }
                    double desiredspeed = p.Speed;
                    // Catch-up is added only while the rider moves, so a stopped rider does not
                    // drag the video; for example, speed 10 with catch-up +4 gives 14.
                    if (p.Speed > 0)
                    {
                        desiredspeed += desiredCatchupSpeed;
                    }

                    // A negative result is raised to 0.1 so the video keeps creeping forward
                    // instead of running backward.
                    if (desiredspeed < 0)
                    {
                        desiredspeed = 0.1;
                    }

                    // The track's speed for this distance is the divisor that turns rider speed
                    // into a playback rate; 14 over 7 plays at 2.0, and zero stops the video
                    // rather than dividing.
                    double destspeed = track.GetVideoSpeedFromDest(p.Distance, video.VideoDuration);

                    if (!training.Paused)
                    {

                        // A finished position pins the video at the track's full distance and
                        // stops it.
                        if (pos.Finished)
                        {
                            video.VideoDistance = track.Distance; // force the finish, just in case it didn't get there
                            video.VideoSpeed = 0;
                        }
                        else
                        {
                            if (destspeed == 0)
                            {
                                video.VideoSpeed = 0;
                            }
                            else
                            {
                                video.VideoSpeed = (float)(desiredspeed / destspeed);
                            }
                        }
                    }

                }

            }
        }


        public float VideoSizeRatio
        {
            get
            {
                // Falls back to 1 when no track is set or the video cannot show a frame; otherwise
                // returns width over height, so 1280 by 720 gives about 1.78.
                if (track == null || video.VideoError || video.VideoRepairing)
                {
                    return 1f;
                }

                Size s = video.VideoSize;

                return (float)(s.Width) / (float)(s.Height);

            }

        }

        public Track Track
        {
            get
            {
                return track;
            }
        }

    }
}
