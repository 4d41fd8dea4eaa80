using System;

namespace DataImport.Garmin
{
    /// <summary>
    /// Activity recorded in a TCX file: the file's Sport attribute, Biking or Running.
    /// </summary>
    enum Sport_t
    {
        Biking,
        Running
    }

    /// <summary>
    /// One Trackpoint of a TCX track: time, position and the sensor values recorded with it.
    /// Speed is kept in km/h.
    /// </summary>
    class TrackPoint
    {
        public enum sensorStateEnum
        {
            Present,
            Absent
        }

        private DateTime dtTime = DateTime.MinValue;
        private Position position = new Position();
        private double dAltitudeMeters = 0;
        private double dDistanceMeters = 0;
        private int nHeartRateBpm = 0;
        private int nCadence = 0;
        private double dSpeed = 0;
        private double dWatts = 0;
        private sensorStateEnum enumSensorState = sensorStateEnum.Absent;

        public DateTime Time
        {
            get { return dtTime; }
            set { dtTime = value; }
        }

        /// <summary>
        /// Longitude first, as in CoursePoint.
        /// </summary>
        public void SetPosition(double dLongitude, double dLatitude)
        {
            position.LongitudeDegress = dLongitude;
            position.LatitudeDegress = dLatitude;
        }

        public Position GetPosition()
        {
            return position;
        }

        public double AltitudeMeters
        {
            get { return dAltitudeMeters; }
            set { dAltitudeMeters = value; }
        }

        public double DistanceMeters
        {
            get { return dDistanceMeters; }
            set { dDistanceMeters = value; }
        }

        public int HeartRateBpm
        {
            get { return nHeartRateBpm; }
            set { nHeartRateBpm = value; }
        }

        public int Cadence
        {
            get { return nCadence; }
            set { nCadence = value; }
        }

        public double Speed
        {
            get { return dSpeed; }
            set { dSpeed = value; }
        }

        public double Watts
        {
            get { return dWatts; }
            set { dWatts = value; }
        }

        public sensorStateEnum SensorState
        {
            get { return enumSensorState; }
            set { enumSensorState = value; }
        }
    }
}
