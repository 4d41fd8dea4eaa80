using System.Text;
using System.Globalization;

namespace Data.Track
{
    /// <summary>
    /// Obsahuje metody pro generování hashů tras 
    /// </summary>
    public static class TrackHash
    {
        /// <summary>
        /// Vrací hash geometrie trasy
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static string GetTrackGeometryHash( Track t )
        {
            // The string concatenates every point's altitude, longitude, latitude and distance, so
            // two tracks hash alike only when all points match in order after rounding.
            StringBuilder sb = new StringBuilder();
            foreach (AltitudePoint p in t.AltitudePoints)
            {
                // Invariant culture keeps the decimal separator a dot, so the hash does not change
                // with the user's regional settings.
                sb.Append( p.Altitude.ToString( "0.00", CultureInfo.InvariantCulture ) );
                sb.Append( p.Longitude.ToString( "0.000", CultureInfo.InvariantCulture ) );
                sb.Append( p.Latitude.ToString( "0.000", CultureInfo.InvariantCulture ) );
                sb.Append( p.Distance.ToString( "0.0", CultureInfo.InvariantCulture ) );
            }

            return Data.Utils.GetHashStringFormatMD5( sb.ToString() );
        }

        /// <summary>
        /// Vrací hash maintu
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static string GetTrackMainHash(Track t)
        {
            // Vyrobim si kopii stopy 
            string xxx = t.SaveToString();
            // The hash is computed on a copy so that clearing the version below never alters the
            // caller's track.
            Track tc = Track.LoadFromString( xxx , false);

            // Hash je počítán z verze stopy s verzí 0
            tc.Verze = 0;
            xxx = tc.SaveToString();

            // Because the version was zeroed, tracks that differ only in version produce the same
            // main hash.
            return Data.Utils.GetHashStringFormatMD5( xxx );
        }
    }
}
