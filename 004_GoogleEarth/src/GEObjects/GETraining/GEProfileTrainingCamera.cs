/*
 * Drives the Google Earth camera during a profile training so that it follows the selected
 * position along the track. It subscribes to the training's start, resume, pause and time-changed
 * events. Start and resume aim the camera along the track at that position, and pause frames the
 * whole track rectangle. Time changes move the camera only when more than 3 seconds of running
 * time have passed since the last move. Range and tilt are stored in application settings and
 * exposed as 0–1 fractions. After the first two camera updates, they are read back from the live
 * view, so user zooming and tilting carry over.
 */
using System;
using GEPlugin;
using Training;
using Training.Profile;
using Data;
namespace GoogleEarth.GEObjects.GETraining
{
    public class GEProfileTrainingCamera
    {

        /// <summary>
        /// Bounds for range and tilt: the Range and Tilt properties map 0–1 onto these spans, and
        /// SetCameraOnPoint clamps to them.
        /// </summary>
        public const double CAMERA_RANGE_MAX = 30000;
        public const double CAMERA_RANGE_MIN = 100;
        public const double CAMERA_TILT_MAX = 85;
        public const double CAMERA_TILT_MIN = 0;


        protected UI.GooglePlug plugin;
        protected ProfileTraining training;

        /// <summary>
        /// Points to the most recently constructed camera, because each constructor overwrites it.
        /// </summary>
        static GEProfileTrainingCamera mainCamera;
        public static GEProfileTrainingCamera MainCamera
        {
            get { return mainCamera; }
        }

        double usrBeraing = 0;

        /// <summary>
        /// Running time of the last camera move. The time-changed handler only moves the camera
        /// again once RunningTime is more than 3 seconds past this value.
        /// </summary>
        System.TimeSpan lstCameraChange = System.TimeSpan.Zero;

        double range = Settings.Default.GE_Training_Camera_Range;
        double tilt = Settings.Default.GE_Training_Camera_Tilt;
        /// <summary>
        /// Counts camera updates up to 2. Until it reaches 2, the range and tilt fields are used as
        /// stored; after that they are taken from the current view. Setting Range or Tilt, or
        /// pausing, resets it to 0.
        /// </summary>
        int initRange = 0;

        protected ProfileTrainingPosition cameraPosition=null;
        /// <summary>
        /// Setting a different position moves the camera right away through the time-changed
        /// handler, while setting the same position does nothing.
        /// </summary>
        public ProfileTrainingPosition SelectedPosition
        {
            get { return cameraPosition; }
            set 
            {
                if (cameraPosition == value)
                    return;
                cameraPosition = value;
                // With -1 s, the 3-second throttle passes as soon as RunningTime is over 2
                // seconds.
                lstCameraChange = System.TimeSpan.FromSeconds(-1);
                training_onTrainingTimeChanged(training);


            }
        }

        /// <summary>
        /// Kept in fields so that Dispose can detach exactly the delegates attached in the
        /// constructor.
        /// </summary>
        Training.Training.TrainingAction handlerStart;
        Training.Training.TrainingAction handlerResume;
        Training.Training.TrainingAction handlerPause;
        Training.Training.TrainingAction handlerTimeChange;

        /// <summary>
        /// Detaches from the training and drops both references, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (training != null)
            {
                training.onStarted -= handlerStart;
                training.onResume -= handlerResume;
                training.onPause -= handlerPause;
                training.onTrainingTimeChanged -= handlerTimeChange;
                training = null;
                plugin = null;
            }
        }

        /// <summary>
        /// If the training is already running, it zooms straight onto the first point; otherwise it
        /// frames the track's bounding rectangle. A failure is reported and plugin is cleared.
        /// </summary>
        public GEProfileTrainingCamera(UI.GooglePlug p, ProfileTraining t)
        {
            try
            {
                training = t;
                plugin = p;
                mainCamera = this;

                handlerPause = training_onPause;
                handlerResume = training_onResume;
                handlerStart = training_onStarted;
                handlerTimeChange = training_onTrainingTimeChanged;

                training.onStarted += handlerStart;
                training.onResume += handlerResume;
                training.onPause += handlerPause;
                training.onTrainingTimeChanged += handlerTimeChange;

                // Starts on the first training point when one exists; otherwise cameraPosition
                // stays null and the camera methods return early.
                if (training.Points.Length > 0)
                    cameraPosition = training.Points[0];

                // zkontrolovat zda je trenink v behu
                if (training.IsRunning)
                    ZoomOnPoint();
                else
                    p.PositionControl.CreateCameraFromRectangle(training.Track.LeftUpLatitude, training.Track.LeftUpLongitude,
                        training.Track.RightDownLatitude, training.Track.RightDownLongitude);
            }
            catch (Exception f)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(f);
                plugin = null;
            }
        }


        // metoda vypocita uhel z bodu do bodu
        private double GetAngle(double bodZ_X, double bodZ_Y, double bodDo_X, double bodDo_Y)
        {
            // Nudges the target by one degree on an equal axis. This keeps the logarithm below
            // from being zero and the longitude difference from being zero.
            if (bodDo_X == bodZ_X)
                bodDo_X++;
            if (bodDo_Y == bodZ_Y)
                bodDo_Y++;
            // Rhumb-line bearing: atan of the longitude difference in radians over the Mercator
            // latitude difference ln(tan(lat/2+π/4)), converted to degrees. From (lon 0, lat 0) to
            // (1, 1) the ratio is about 1, giving about 45°.
            double Angle = (Math.Atan((bodDo_X - bodZ_X) / 180 * Math.PI /
                Math.Log(Math.Tan((bodDo_Y / 2) / 180 * Math.PI + Math.PI / 4) / Math.Tan((bodZ_Y / 2) / 180 * Math.PI + Math.PI / 4))) / Math.PI) * 180;

            // Maps the ±90° atan result onto 0–360 by quadrant. For example, from (0, 0) to (−1,
            // 1) atan gives −45; the target is further north, so 360 is added, giving 315.
            if (Angle > 0)
            {
                if (bodZ_Y > bodDo_Y)
                    Angle += 180;
            }
            else
            {
                if (bodZ_Y > bodDo_Y)
                    Angle += 180;
                else
                    Angle += 360;
            }
            return (Angle);
        }

        public double Range
        {
            // Normalizes to 0–1. For example, a range of 15050 gives (15050−100)/29900 = 0.5.
            get { return (range - CAMERA_RANGE_MIN) / (CAMERA_RANGE_MAX - CAMERA_RANGE_MIN); }
            set
            {
                if (value < 0) value = 0;
                if (value > 1) value = 1;
                initRange = 0;
                lstCameraChange = System.TimeSpan.FromSeconds(-10);
                // Clamped input is mapped back onto metres, so 0.5 gives 100 + 29900×0.5 = 15050.
                // The value is saved to settings at once.
                range = CAMERA_RANGE_MIN + (CAMERA_RANGE_MAX - CAMERA_RANGE_MIN) * value;
                Settings.Default.GE_Training_Camera_Range = range;
                Settings.Default.Save();
                // Moves the camera immediately only during active training. The −10 s stamp above
                // makes the throttle pass right away.
                if (!training.Paused && training.Running)
                {
                    training_onTrainingTimeChanged(training);
                }
            }
        }

        public double Tilt
        {
            // Same mapping as Range over 0–85°, so a tilt of 42.5 reads as 0.5 and setting 0.5
            // gives 42.5.
            get { return (tilt - CAMERA_TILT_MIN) / (CAMERA_TILT_MAX - CAMERA_TILT_MIN); }
            set
            {
                if (value < 0) value = 0;
                if (value > 1) value = 1;
                initRange = 0;
                lstCameraChange = System.TimeSpan.FromSeconds(-10);
                tilt = CAMERA_TILT_MIN + (CAMERA_TILT_MAX - CAMERA_TILT_MIN) * value;
                Settings.Default.GE_Training_Camera_Tilt = tilt;
                Settings.Default.Save();
                if (!training.Paused && training.Running)
                {
                    training_onTrainingTimeChanged(training);
                }
            }
        }


        // metoda nastavuje kameru na bod
        private void SetCameraOnPoint()
        {
            // Looks at the track point at the selected distance, with a heading from the previous
            // track point to the next one plus usrBeraing. Any failed track lookup leaves the
            // camera unchanged.
            if (SelectedPosition == null)
                return;
            try
            {
                double leadPosLat = 0.0;
                double leadPosLon = 0.0;
                double leadPosAlt = 0;

                double poinPosLat = 0;
                double poinPosLon = 0.0;
               
                double cameraLat = 0.0;
                double cameraLon = 0.0;

                if (!training.Track.GetLatLonFromDest(cameraPosition.Distance, out poinPosLat, out poinPosLon, out leadPosAlt))
                    return;
                if (!training.Track.GetLatLonOfNextTrackPoint(cameraPosition.Distance, out leadPosLat, out leadPosLon, out leadPosAlt))
                    return;
                if (!training.Track.GetLatLonOfPrevTrackPoint(cameraPosition.Distance, out cameraLat, out cameraLon, out leadPosAlt))
                    return;

                // The heading comes from the neighbouring track points, not from the target
                // itself, so it follows the local direction of the track.
                double beraing = GetAngle(cameraLon, cameraLat, leadPosLon, leadPosLat);

				KmlLookAt lookAt = plugin.Plugin.getView().copyAsLookAt(plugin.Plugin.ALTITUDE_RELATIVE_TO_GROUND);
				leadPosAlt = lookAt.getAltitude();
                beraing += usrBeraing;

                // The first two calls keep the stored range and tilt; later calls adopt whatever
                // the user has set in the view.
                if (initRange >= 2)
                {
					range = lookAt.getRange();
					tilt = lookAt.getTilt();
                }
                if (initRange < 2)
                    initRange++;
				// Clamps and saves only when the values differ from the stored settings, which
				// avoids a settings write on every update.
				if (range != Settings.Default.GE_Training_Camera_Range || tilt != Settings.Default.GE_Training_Camera_Tilt)
				{
					if (range > CAMERA_RANGE_MAX)
						range = CAMERA_RANGE_MAX;
					if (range < CAMERA_RANGE_MIN)
						range = CAMERA_RANGE_MIN;
					if (tilt > CAMERA_TILT_MAX)
						tilt = CAMERA_TILT_MAX;
					if (tilt < 0)
						tilt = 0;
					Settings.Default.GE_Training_Camera_Tilt = tilt;
					Settings.Default.GE_Training_Camera_Range = range;
					Settings.Default.Save();
				}
                // Aims at the point at zero altitude, relative to ground, using the computed
                // heading, tilt and range.
                lookAt.set(poinPosLat, poinPosLon, 0, plugin.Plugin.ALTITUDE_RELATIVE_TO_GROUND, beraing, tilt, range);

				plugin.Plugin.getView().setAbstractView(lookAt);
				}
			catch (Exception f)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(f);
                plugin = null;
            }
        }

        /// <summary>
        /// Used at distance 0 and on start: the heading points toward the track position one
        /// distance unit further on, and the camera looks at that lead point at the view's current
        /// altitude.
        /// </summary>
        private void ZoomOnPoint()
        {
            if (SelectedPosition == null)
                return;
            try
            {
                double leadPosLat = 0.0;
                double leadPosLon = 0.0; 


                double poinPosLat = 0;
                double poinPosLon = 0.0;
                double curPosAlt = 0.0;

                if (!training.Track.GetLatLonFromDest(cameraPosition.Distance + 1, out leadPosLat, out leadPosLon, out curPosAlt))
                    return;
                if (!training.Track.GetLatLonFromDest(cameraPosition.Distance, out poinPosLat, out poinPosLon, out curPosAlt))
                    return;

				KmlLookAt lookAt = plugin.Plugin.getView().copyAsLookAt(plugin.Plugin.ALTITUDE_RELATIVE_TO_GROUND);
				// The tiny offset keeps GetAngle from applying its whole-degree nudge when the two
				// positions share a coordinate.
				if (poinPosLat == leadPosLat)
                    leadPosLat = poinPosLat + 0.000001;
                if (poinPosLon == leadPosLon)
                    leadPosLon = poinPosLon + 0.000001;

                double beraing = GetAngle(poinPosLon, poinPosLat, leadPosLon, leadPosLat);
                // pokud nebyla provedena zadna upravy ovladani tak se pouziji de default
                if (initRange >= 2)
                {
					range = lookAt.getRange();
					tilt = lookAt.getTilt();
                }
                if (initRange < 2)
                    initRange++;

				// Unlike SetCameraOnPoint, this saves the values without clamping them to the
				// camera bounds.
				if (range != Settings.Default.GE_Training_Camera_Range || tilt != Settings.Default.GE_Training_Camera_Tilt)
				{
					Settings.Default.GE_Training_Camera_Tilt = tilt;
					Settings.Default.GE_Training_Camera_Range = range;
					Settings.Default.Save();
				}

				curPosAlt = lookAt.getAltitude();
				lookAt.set(leadPosLat, leadPosLon, curPosAlt, plugin.Plugin.ALTITUDE_RELATIVE_TO_GROUND, beraing, tilt, range);

				plugin.Plugin.getView().setAbstractView(lookAt);
			}
			catch (Exception f)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(f);
                plugin = null;
            }
        }
        
        /// <summary>
        /// Throttles camera moves to one per 3 seconds of running time. Distance 0 uses
        /// ZoomOnPoint, and any other distance uses SetCameraOnPoint.
        /// </summary>
        void training_onTrainingTimeChanged(Training.Training t)
        {
            if (cameraPosition == null)
                return;
            if (t == null)
                return;
            TimeSpan diff = t.RunningTime.Subtract(lstCameraChange);
            if (diff.TotalSeconds > 3.0)
            {
                if (SelectedPosition.Distance == 0)
                    ZoomOnPoint();
                else
                    SetCameraOnPoint();
                lstCameraChange = t.RunningTime;
            }
        }

        void training_onPause(Training.Training t)
        {
            try
            {
                GEPlugin.KmlLookAt lookAt = plugin.Plugin.getView().copyAsLookAt(plugin.Plugin.ALTITUDE_RELATIVE_TO_GROUND);
                // Resetting the counter makes the next two updates use the stored range and tilt
                // again, rather than the wide track view set here.
                initRange = 0;
                this.plugin.PositionControl.CreateCameraFromRectangle(training.Track.LeftUpLatitude, training.Track.LeftUpLongitude,
                            training.Track.RightDownLatitude, training.Track.RightDownLongitude);
            }
            catch (Exception f)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(f);
                plugin = null;
            }
        }
        /// <summary>
        /// Re-aims at once on resume without waiting for the throttle, using the same distance-0
        /// choice as the time handler.
        /// </summary>
        void training_onResume(Training.Training t)
        {
            if (SelectedPosition == null)
                return;
            if (SelectedPosition.Distance==0)
                ZoomOnPoint();
            else
                SetCameraOnPoint();
        }
        /// <summary>
        /// Start always zooms onto the selected position, whatever its distance.
        /// </summary>
        void training_onStarted(Training.Training t)
        {
            ZoomOnPoint();
        }
        
        
    }
}
