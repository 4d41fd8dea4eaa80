using System;
using System.Collections.Generic;
using Data.Track;
using Data.User;

namespace Training.Profile
{
    /// <summary>
    /// A ride along a route: each rider (or partner) is a ProfileTrainingPosition on the route.
    /// Every tick of the training clock drives each position's TrainingTimerTick; the training
    /// ends once every rider on a device has finished.
    /// </summary>
    public abstract class ProfileTraining : Training
    {
        public event ProfileTrainingPosition.ProfileTrainingPositionAction PositionAdded;
        public event ProfileTrainingPosition.ProfileTrainingPositionAction PositionRemoved;

        protected Track track;
        protected Track trackOptimalized;
        protected ProfileTrainingType type;
        protected List<ProfileTrainingPosition> points = new List<ProfileTrainingPosition>();
        protected Dictionary<User, ProfileTrainingPosition> userPoints = new Dictionary<User, ProfileTrainingPosition>();
        private bool videoStreamAllowed;

        /// <summary>
        /// The positions ride on TrackOptimalized: the route itself when its slopes are within the
        /// allowed maximum, otherwise a copy with a smoothed altitude profile.
        /// </summary>
        protected ProfileTraining(Track t, ProfileTrainingType type)
        {
            this.track = t;
            this.type = type;
            if (t.CheckOptimalization())
                trackOptimalized = t;
            else
            {
                double maxSlope, minSlope, avgSlope, asc, desc;
                trackOptimalized = SmoothTool.OptimalizeAuto(t, out maxSlope, out minSlope, out avgSlope, out asc, out desc);
            }
        }

        public Track Track
        {
            get { return track; }
        }

        public Track TrackOptimalized
        {
            get { return trackOptimalized; }
        }

        public ProfileTrainingType ProfileTrainingType
        {
            get { return type; }
        }

        public bool VideoStreamAllowed
        {
            get { return videoStreamAllowed; }
            set { videoStreamAllowed = value; }
        }

        public ProfileTrainingPosition[] Points
        {
            get { return points.ToArray(); }
        }

        public ProfileTrainingPosition GetUserProfilePoint(User u)
        {
            ProfileTrainingPosition p;
            if (u != null && userPoints.TryGetValue(u, out p))
                return p;
            return null;
        }

        public void AddPosition(ProfileTrainingPosition p)
        {
            if (points.Contains(p)) return;
            points.Add(p);
            if (PositionAdded != null) PositionAdded(p);
        }

        public void RemovePosition(ProfileTrainingPosition p)
        {
            if (!points.Remove(p)) return;
            if (PositionRemoved != null) PositionRemoved(p);
        }

        /// <summary>
        /// Setting the clock (a late joiner of an internet race) also tells every position, so they
        /// do not make up the skipped seconds.
        /// </summary>
        public override TimeSpan RunningTime
        {
            get { return base.RunningTime; }
            set
            {
                base.RunningTime = value;
                foreach (ProfileTrainingPosition p in Points)
                    p.TimerClockChangedManually();
            }
        }

        /// <summary>
        /// The finish is checked after the time-change handlers have run and before the positions
        /// move, so a handler may still send a finished rider back onto the route.
        /// </summary>
        protected override void tmrRefresh_Tick(object sender, EventArgs e)
        {
            base.tmrRefresh_Tick(sender, e);
            if (running && !finished)
            {
                bool riders = false, allFinished = true;
                foreach (ProfileTrainingPosition p in points)
                {
                    if (!(p is ProfileTrainingPositionDevice)) continue;
                    riders = true;
                    if (!p.Finished) allFinished = false;
                }
                if (riders && allFinished)
                    End();
            }
            foreach (ProfileTrainingPosition p in Points)
                p.TrainingTimerTick();
        }

        public override void Dispose()
        {
            base.Dispose();
            foreach (ProfileTrainingPosition p in Points)
                p.Dispose();
        }
    }
}
