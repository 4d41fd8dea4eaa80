using System;
using System.Globalization;

namespace GoogleEarth.UI
{
    /// <summary>
    /// One place found by GE_Finder (geocoding) or by the page's nearest-road lookup.
    /// </summary>
    public class FindResult
    {
        public double Latitude;
        public double Longitude;
        public string Address;
        public string Country;
        public string Kraj;
        public string Mesto;

        /// <summary>
        /// Reads the page's point text "(lat, lng)" into Latitude and Longitude.
        /// </summary>
        public void ParseSouradnice(string souradnice)
        {
            GE_Finder.GPSPolyLinePoint p = ParseSouradniceToPoint(souradnice);
            Latitude = p.Latitude;
            Longitude = p.Longitude;
        }

        public static GE_Finder.GPSPolyLinePoint ParseSouradniceToPoint(string souradnice)
        {
            string[] parts = souradnice.Trim().Trim('(', ')').Split(',');
            GE_Finder.GPSPolyLinePoint p = new GE_Finder.GPSPolyLinePoint();
            p.Latitude = double.Parse(parts[0].Trim(), CultureInfo.InvariantCulture);
            p.Longitude = double.Parse(parts[1].Trim(), CultureInfo.InvariantCulture);
            return p;
        }
    }
}
