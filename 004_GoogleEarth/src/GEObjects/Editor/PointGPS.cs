/*
 * Holds a single latitude and longitude pair as two public double fields.
 */
namespace GoogleEarth.GEObjects.Editor
{
    struct PointGPS
    {
        // variables
        public double Latitude;
        public double Longitude;

        // constructor
        public PointGPS(double lat, double lon)
        {
            this.Latitude = lat;
            this.Longitude = lon;
        }
    }
}
