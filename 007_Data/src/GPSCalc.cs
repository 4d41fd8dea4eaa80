using System;

namespace Data
{
    /// <summary>
    /// Provide some methods to solve elliptic triangle
    /// </summary>
    public static class GPSCalc
    {
        /// <summary>
        /// Radius Země [km]
        /// </summary>
        const double R = 6371;

        /// <summary>
        /// Vzdáenost mezi dvěma body
        /// </summary>
        /// <param name="lat1">[deg]</param>
        /// <param name="lon1">[deg]</param>
        /// <param name="lat2">[deg]</param>
        /// <param name="lon2">[deg]</param>
        /// <returns>[km]</returns>
        public static double GetDistance( double lat1 , double lon1 , double lat2 , double lon2 )
        {
            // Inputs come in degrees and are converted to radians here, whereas GetBearing and
            // GetPointByBearing expect radians.
            lat1 = lat1 / 180.0 * Math.PI;
            lat2 = lat2 / 180.0 * Math.PI;
            lon1 = lon1 / 180.0 * Math.PI;
            lon2 = lon2 / 180.0 * Math.PI;

            double dLat = lat2 - lat1;
            double dLon = lon2 - lon1;

            double a = Math.Sin( dLat / 2 ) * Math.Sin( dLat / 2 ) +
                   Math.Cos( lat1 ) * Math.Cos( lat2 ) *
                   Math.Sin( dLon / 2 ) * Math.Sin( dLon / 2 );

            // Haversine formula on a sphere of radius R, so the result is in kilometres; one
            // degree of latitude gives about 111.2 km.
            double c = 2 * Math.Atan2( Math.Sqrt( a ) , Math.Sqrt( 1 - a ) );
            double d = R * c;
            return d;
        }

        /// <summary>
        /// Calculates distance from stright line between two AltitudePoints to point
        /// However result is distance itself from one of stright line point
        /// </summary>
        /// <param name="pBefore">prev point</param>
        /// <param name="pAfter">next point</param>
        /// <param name="lat">lat of point to calc </param>
        /// <param name="lon">lon of point to calc </param>
        /// <param name="crsLat">out intersect coordinates</param>
        /// <param name="crsLon">out intersect coordinates</param>
        /// <param name="crsDest">out intersect coordinates dest </param>
        /// <returns>distance [km]</returns>
        public static double GetLineDest( Track.AltitudePoint pBefore , Track.AltitudePoint pAfter , double lat , double lon , out double crsLat , out double crsLon , out double crsDest )
        {
            // délka úsečky
            double dist = Math.Sqrt( Math.Pow( ( pBefore.Latitude - pAfter.Latitude ) , 2 ) + Math.Pow( ( pBefore.Longitude - pAfter.Longitude ) , 2 ) );

            // hodnoty pro intersect
            double n;

            // když má úsečka nulovou délku
            if (dist == 0)
            {
                // A zero-length segment collapses to its first point, which also avoids dividing
                // by zero below.
                crsLat = pBefore.Latitude;
                crsLon = pBefore.Longitude;
                crsDest = pBefore.Distance;
                return GetDistance( crsLat , crsLon , lat , lon );
            }

            // hodnota průsečíku
            n = ( ( lat - pBefore.Latitude ) * ( pAfter.Latitude - pBefore.Latitude ) + ( lon - pBefore.Longitude ) * ( pAfter.Longitude - pBefore.Longitude ) ) / Math.Pow( dist , 2 );

            // n is the projection of the point onto the segment in raw degree coordinates; values
            // outside 0 to 1 are clamped to the nearer endpoint.
            if (n <= 0.0)
            {
                crsLat = pBefore.Latitude;
                crsLon = pBefore.Longitude;
                crsDest = pBefore.Distance;
            }
            else if (n >= 1.0)
            {
                crsLat = pAfter.Latitude;
                crsLon = pAfter.Longitude;
                crsDest = pAfter.Distance;
            }
            else
            {
                crsLat = pBefore.Latitude + n * ( pAfter.Latitude - pBefore.Latitude );
                crsLon = pBefore.Longitude + n * ( pAfter.Longitude - pBefore.Longitude );
                // The route distance of the foot point is interpolated linearly, e.g. n = 0.25
                // between 1000 and 2000 gives 1250.
                crsDest = pBefore.Distance + n * ( pAfter.Distance - pBefore.Distance );
            }

            return GetDistance( crsLat , crsLon , lat , lon );
        }

        /// <summary>
        /// Calculates the initial bearing from the first point to the second point
        /// </summary>
        /// <param name="lat1">[rad]</param>
        /// <param name="lon1">[rad]</param>
        /// <param name="lat2">[rad]</param>
        /// <param name="lon2">[rad]</param>
        /// <returns>Bearing [rad]</returns>
        public static double GetBearing( double lat1 , double lon1 , double lat2 , double lon2 )
        {
            double dLon = lon2 - lon1;

            double y = Math.Sin( dLon ) * Math.Cos( lat2 );
            double x = Math.Cos( lat1 ) * Math.Sin( lat2 ) - Math.Sin( lat1 ) * Math.Cos( lat2 ) * Math.Cos( dLon );

            // Atan2 returns a bearing between -pi and pi, measured from north.
            double brng = Math.Atan2( y , x );
            return brng;
        }

        /// <summary>
        /// computes a point from a known point with a known
        /// bearing and distance
        /// </summary>
        /// <param name="lat1">[rad]</param>
        /// <param name="lon1">[rad]</param>
        /// <param name="brng">[rad]</param>
        /// <param name="d">[km]</param>
        /// <param name="lat2">out [rad]</param>
        /// <param name="lon2">out [rad]</param>
        public static void GetPointByBearing( double lat1 , double lon1 , double brng , double d , out double lat2 , out double lon2 )
        {
            // d / R is the angular distance, so d must be in kilometres to match R.
            lat2 = Math.Asin( Math.Sin( lat1 ) * Math.Cos( d / R ) + Math.Cos( lat1 ) * Math.Sin( d / R ) * Math.Cos( brng ) );
            lon2 = lon1 + Math.Atan2( Math.Sin( brng ) * Math.Sin( d / R ) * Math.Cos( lat1 ) , Math.Cos( d / R ) - Math.Sin( lat1 ) * Math.Sin( lat2 ) );
        }
        #region RDP 
        #region Douglases Peuckera algoritmus
        /// <summary>
        /// Returns distance in meters from stright line
        /// </summary>
        /// <param name="p"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        private static double findPerpendicularDistance( Track.AltitudePoint p  , Track.AltitudePoint p1 , Track.AltitudePoint p2 )
        {
            double rt;

            if (p1.Latitude == p2.Latitude && p1.Longitude == p2.Longitude) // Same point - distance to that point
            {
                rt = GetDistance( p.Latitude , p.Longitude , p1.Latitude , p1.Longitude );
            }
            else if (p1.Latitude == p2.Latitude) // Same latitude - calculate with dependence of lon
            {
                rt = GetDistance( p.Latitude , p.Longitude , p1.Latitude , p.Longitude );
            }
            else if (p1.Longitude == p2.Longitude)  // Same longitude - calculate with dependence of lat
            {
                rt = GetDistance( p.Latitude , p.Longitude , p.Latitude , p1.Longitude );
            }
            else // free case
            {
                double dUm1, dUm2, dUm3;
                rt = GetLineDest( p1 , p2 , p.Latitude , p.Longitude , out dUm1 , out dUm2 , out dUm3 );
            }

            // GetDistance returns kilometres, so this converts to metres to be compared with
            // epsilon.
            return rt * 1000;
        }



        public static Track.AltitudePoint[] ReduceByDouglesPeucker( Track.AltitudePoint[] points , double epsilon)
        {
            // Fewer than three points cannot be simplified and the same array is returned.
            if (points == null || points.Length < 3) return points;

            Track.AltitudePoint p1 = points[0];
            Track.AltitudePoint p2 = points[points.Length - 1];

            int index = -1;
            double dist = 0;

            // Only inner points are checked; the first and last points are always kept.
            for (int i = 1 ; i < points.Length - 1 ; i++)
            {
                double cDist = findPerpendicularDistance( points[i] , p1 , p2 );
                if (cDist > dist)
                {
                    dist = cDist;
                    index = i;
                }
            }

            // Epsilon is in metres because findPerpendicularDistance returns metres.
            if (dist > epsilon)
            {
                // compute recursive by left and right part of 
                Track.AltitudePoint[] pl = new Track.AltitudePoint[index + 1];
                for (int i = 0 ; i < index + 1 ; i++) pl[i] = points[i];

                // The farthest point is shared by both halves, so it appears in each recursive
                // call.
                Track.AltitudePoint[] pr = new Track.AltitudePoint[points.Length - index];
                for (int i = index ; i < points.Length ; i++) pr[i - index] = points[i];

                Track.AltitudePoint[] resultLeft = ReduceByDouglesPeucker( pl , epsilon );
                Track.AltitudePoint[] resultRight = ReduceByDouglesPeucker( pr , epsilon );

                // The last element of the left result duplicates the first of the right one and is
                // skipped, e.g. left 3 and right 4 points give 6.
                Track.AltitudePoint[] result = new Track.AltitudePoint[resultLeft.Length - 1 + resultRight.Length];
                for (int i = 0 ; i < resultLeft.Length - 1 ; i++) result[i] = resultLeft[i];
                for (int i = 0 ; i < resultRight.Length ; i++) result[i + resultLeft.Length - 1] = resultRight[i];

                return result;
            }
            else
            {
                Track.AltitudePoint[] result = new Track.AltitudePoint[2];
                result[0] = p1;
                result[1] = p2;
                return result;
            }
        }
        #endregion
        #endregion
    }
}
