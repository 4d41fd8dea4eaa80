/*
 * Wraps the Earth plugin's view for a GooglePlug: it reads the current LookAt or camera, moves the
 * view to a point, fits a camera over a lat/lng rectangle, and estimates the ground area the
 * screen shows. The constructor copies the plugin and its owning GooglePlug. Each public method
 * guards its plugin calls with try/catch, passes exceptions to control.CallGoogleFail, and returns
 * null, 0 or nothing. GetViewRectagle models the Earth as a sphere: it intersects sight rays from
 * the camera with a meridian circle to find the top and bottom latitudes. It then intersects them
 * with the latitude circles at those two latitudes to find four corner longitudes, and returns
 * them in a ViewRegion whose unset fields stay NaN.
 */
using System;
using GEPlugin;

namespace GoogleEarth.UI
{
	public class GE_Position
	{
		System.Windows.Forms.WebBrowser web;
		/// <summary>
		/// Taken from the GooglePlug at construction. When it is null, most methods return early.
		/// </summary>
		GEPluginCoClass plugin;
        /// <summary>
        /// Receives failure reports from every catch block in this class.
        /// </summary>
        GooglePlug control;

		#region Methods
		/// <summary>
		/// Gets the view area of current screen in lat/lng coordinates
		/// </summary>
		/// <returns>A ViewRegion structure that describes the current map view area in lat/lng coordinates</returns>
		public ViewRegion GetViewRectagle()
		{
            if (plugin == null) return null;
            try
            {
                // The absolute-altitude LookAt supplies the focus point and the range
                // (camera-to-point distance in metres) that seed the geometry below.
                KmlLookAtCoClass look = plugin.getView().copyAsLookAt(plugin.ALTITUDE_ABSOLUTE);
                double range = look.getRange();
                // Angles are converted to radians here, and every angle found below is converted
                // back. The returned values are therefore in the same degree units as the input.
                double lat = look.getLatitude() * Math.PI / 180.0;
                double lon = look.getLongitude() * Math.PI / 180.0;
                double latTop = double.NaN, latDown = double.NaN;
                double lngLeftTop = double.NaN, lngRightTop = double.NaN, lngLeftDown = double.NaN, lngRightDown = double.NaN;

				const double Earthradius = 6378000;
				// The first phase works in the meridian plane through the look-at point, with the
				// camera placed straight above it at distance Earthradius + range from the centre.
				// xMid is the camera's north-south component and yMid is its distance from the
				// axis. yMidStart keeps that distance for the longitude phase.
				double xMid = Math.Sin(lat) * (Earthradius + range);
				double yMid = Math.Sqrt((Math.Pow((Earthradius + range), 2)) - (Math.Pow(xMid, 2)));
				double yMidStart = yMid;
				// This is half of the assumed field of view, 9 degrees. d1 is the half-width of
				// the view on the ground: for range 10,000 m, d1 = tan(9°) × 10,000 ≈ 1,584 m.
				double alfaMid = Math.PI / 180 * 9;
				double d1 = Math.Tan(alfaMid) * range;
				// xC, yC is the ground point under the camera on the sphere of radius Earthradius.
				double xC = Math.Sin(lat) * Earthradius;
				double yC = Math.Sqrt((Math.Pow(Earthradius, 2)) - (Math.Pow(xC, 2)));
				// (x1, y1) = (xMid, -yMid) is perpendicular to the camera's radial direction
				// (yMid, xMid), so it is tangent to the globe. Scaled to length d1, it and its
				// opposite give the offsets to the view's southern and northern edge points.
				double x1 = xMid;
				double y1 = yMid * (-1);
				double x1_opp = x1 * -1;
				double y1_opp = y1 * -1;
				double scale;

				scale = d1 / (Math.Sqrt((Math.Pow(x1, 2)) + (Math.Pow(y1, 2))));
				x1 = x1 * scale;
				y1 = y1 * scale;
				x1_opp *= scale;
				y1_opp *= scale;
				// The B points are the ground point shifted by those offsets. The _opp point lies
				// to the north and yields latTop; the other yields latDown.
				double BchordMidx1 = yC + x1;
				double BchordMidy1 = xC + y1;
				double BchordMidx1_opp = yC + x1_opp;
				double BchordMidy1_opp = xC + y1_opp;
				// This is the direction of the sight ray from the camera through the northern
				// point. The lines below solve |camera + t·dir|² = R² as aa·t² + bb·t + cc = 0,
				// with aa = |dir|², bb = 2·dir·camera and cc = |camera|² − R².
				double AchordEndX1 = BchordMidx1_opp - yMid;
				double AchordEndY1 = BchordMidy1_opp - xMid;
				double cc1 = (Math.Pow(yMid, 2)) + (Math.Pow(xMid, 2)) - (Math.Pow(Earthradius, 2));
				double bb1 = 2 * AchordEndX1 * yMid + 2 * AchordEndY1 * xMid;
				double aa1 = (Math.Pow(AchordEndX1, 2)) + (Math.Pow(AchordEndY1, 2));
				double D1 = (Math.Pow(bb1, 2)) - 4 * aa1 * cc1;
                // A discriminant that is not positive means the ray misses the sphere, and latTop
                // stays NaN.
                if (D1 > 0)
				{
					D1 = Math.Sqrt(D1);
					double t1 = (bb1 * -1 - D1) / (2 * aa1);
					double tp1_x1 = yMid + t1 * (AchordEndX1);
					double tp1_y1 = xMid + t1 * (AchordEndY1);
					double dist11 = Math.Sqrt((Math.Pow((yMid - tp1_x1), 2)) + (Math.Pow((xMid - tp1_y1), 2)));
					double t2 = (bb1 * -1 + D1) / (2 * aa1);
					double tp2_x1 = yMid + t2 * (AchordEndX1);
					double tp2_y1 = xMid + t2 * (AchordEndY1);
					double dist21 = Math.Sqrt((Math.Pow((yMid - tp2_x1), 2)) + (Math.Pow((xMid - tp2_y1), 2)));
					// Of the two intersections, the one nearer the camera is the visible surface
					// point; the other lies on the far side of the globe. Latitude is asin(north
					// component / R). In the example above at latitude 0, the hit lies about 1,584
					// m north, so latTop ≈ 0.014°.
					if (dist11 < dist21)
					{
						latTop = Math.Asin(tp1_y1 / Earthradius);
					}
					else
					{
						latTop = Math.Asin(tp2_y1 / Earthradius);
					}
                    latTop *= 180 / Math.PI;
				}

				// The same ray test through the southern point gives latDown.
				double AchordEndX2 = BchordMidx1 - yMid;
				double AchordEndY2 = BchordMidy1 - xMid;
				cc1 = (Math.Pow(yMid, 2)) + (Math.Pow(xMid, 2)) - (Math.Pow(Earthradius, 2));
				bb1 = 2 * AchordEndX2 * yMid + 2 * AchordEndY2 * xMid;
				aa1 = (Math.Pow(AchordEndX2, 2)) + (Math.Pow(AchordEndY2, 2));
				D1 = (Math.Pow(bb1, 2)) - 4 * aa1 * cc1;
                if (D1 > 0)
				{
					D1 = Math.Sqrt(D1);
					double t3 = (bb1 * -1 - D1) / (2 * aa1);
					double tp3_x2 = yMid + t3 * (AchordEndX2);
					double tp3_y2 = xMid + t3 * (AchordEndY2);
					double dist12 = Math.Sqrt((Math.Pow((yMid - tp3_x2), 2)) + (Math.Pow((xMid - tp3_y2), 2)));
					double t4 = (bb1 * -1 + D1) / (2 * aa1);
					double tp4_x2 = yMid + t4 * (AchordEndX2);
					double tp4_y2 = xMid + t4 * (AchordEndY2);
					double dist22 = Math.Sqrt((Math.Pow((yMid - tp4_x2), 2)) + (Math.Pow((xMid - tp4_y2), 2)));
					if (dist12 < dist22)
					{
						latDown = Math.Asin(tp3_y2 / Earthradius);
					}
					else
					{
						latDown = Math.Asin(tp4_y2 / Earthradius);
					}
                    latDown *= 180 / Math.PI;
				}

				// The longitude phase repeats the construction in the plane of the latitude circle
				// at latTop, whose radius is R·cos(latTop). If latTop is NaN, this radius is NaN
				// and both top longitudes stay NaN.
				double circleRadius = Earthradius * Math.Cos(latTop * Math.PI / 180);
				// xMid and yMid now split the camera's distance from the axis (yMidStart) into
				// sin(lon) and cos(lon) parts. range becomes the camera's height above that
				// circle.
				xMid = Math.Sin(lon) * yMidStart;
				yMid = xMid / Math.Tan(lon);
				range = Math.Sqrt((Math.Pow(yMid, 2)) + (Math.Pow(xMid, 2))) - circleRadius;
				// The half-angle scales with latitude, because 9° is divided by 1 − latTop/180. At
				// latTop = 60 it becomes 13.5°, and at −60 it becomes 6.75°.
				alfaMid = Math.PI / 180 * 9 / (1 - latTop / 180);
				if (alfaMid > Math.PI / 180 * 45)
				{
					alfaMid = Math.PI / 180 * 45;
				}
				d1 = Math.Tan(alfaMid) * range;
				xC = Math.Sin(lon) * circleRadius;
				yC = Math.Sqrt((Math.Pow(circleRadius, 2)) - (Math.Pow(xC, 2)));
				// The tangent offsets are built as before. Here the _opp side gives lngRightTop
				// and the other gives lngLeftTop, each as asin of the hit's sin(lon) component
				// over circleRadius.
				x1 = xMid;
				y1 = yMid * (-1);
				x1_opp = xMid * (-1);
				y1_opp = yMid;
				scale = d1 / (Math.Sqrt((Math.Pow(x1, 2)) + (Math.Pow(y1, 2))));
				x1 = x1 * scale;
				y1 = y1 * scale;
				x1_opp *= scale;
				y1_opp *= scale;
				BchordMidx1 = yC + x1;
				BchordMidy1 = xC + y1;
				BchordMidx1_opp = yC + x1_opp;
				BchordMidy1_opp = xC + y1_opp;
				AchordEndX1 = BchordMidx1_opp - yMid;
				AchordEndY1 = BchordMidy1_opp - xMid;
				cc1 = (Math.Pow(yMid, 2)) + (Math.Pow(xMid, 2)) - (Math.Pow(circleRadius, 2));
				bb1 = 2 * AchordEndX1 * yMid + 2 * AchordEndY1 * xMid;
				aa1 = (Math.Pow(AchordEndX1, 2)) + (Math.Pow(AchordEndY1, 2));
				D1 = (Math.Pow(bb1, 2)) - 4 * aa1 * cc1;
				// As with the latitudes, a discriminant that is not positive leaves the value NaN,
				// and otherwise the nearer of the two hits is used.
				if (D1 > 0)
				{
					D1 = Math.Sqrt(D1);
					double t5 = (bb1 * -1 - D1) / (2 * aa1);
					double tp5_x3 = yMid + t5 * (AchordEndX1);
					double tp5_y3 = xMid + t5 * (AchordEndY1);
					double dist13 = Math.Sqrt((Math.Pow((yMid - tp5_x3), 2)) + (Math.Pow((xMid - tp5_y3), 2)));
					double t6 = (bb1 * -1 + D1) / (2 * aa1);
					double tp6_x3 = yMid + t6 * (AchordEndX1);
					double tp6_y3 = xMid + t6 * (AchordEndY1);
					double dist23 = Math.Sqrt((Math.Pow((yMid - tp6_x3), 2)) + (Math.Pow((xMid - tp6_y3), 2)));
					if (dist13 < dist23)
					{
						lngRightTop = Math.Asin(tp5_y3 / circleRadius);
					}
					else
					{
						lngRightTop = Math.Asin(tp6_y3 / circleRadius);
					}
                    lngRightTop *= 180 / Math.PI;
				}

				AchordEndX2 = BchordMidx1 - yMid;
				AchordEndY2 = BchordMidy1 - xMid;
				cc1 = (Math.Pow(yMid, 2)) + (Math.Pow(xMid, 2)) - (Math.Pow(circleRadius, 2));
				bb1 = 2 * AchordEndX2 * yMid + 2 * AchordEndY2 * xMid;
				aa1 = (Math.Pow(AchordEndX2, 2)) + (Math.Pow(AchordEndY2, 2));
				D1 = (Math.Pow(bb1, 2)) - 4 * aa1 * cc1;
				if (D1 > 0)
				{
					D1 = Math.Sqrt(D1);
					double t7 = (bb1 * -1 - D1) / (2 * aa1);
					double tp7_x4 = yMid + t7 * (AchordEndX2);
					double tp7_y4 = xMid + t7 * (AchordEndY2);
					double dist14 = Math.Sqrt((Math.Pow((yMid - tp7_x4), 2)) + (Math.Pow((xMid - tp7_y4), 2)));
					double t8 = (bb1 * -1 + D1) / (2 * aa1);
					double tp8_x4 = yMid + t8 * (AchordEndX2);
					double tp8_y4 = xMid + t8 * (AchordEndY2);
					double dist24 = Math.Sqrt((Math.Pow((yMid - tp8_x4), 2)) + (Math.Pow((xMid - tp8_y4), 2)));
					if (dist14 < dist24)
					{
						lngLeftTop = Math.Asin(tp7_y4 / circleRadius);
					}
					else
					{
						lngLeftTop = Math.Asin(tp8_y4 / circleRadius);
					}
                    lngLeftTop *= 180 / Math.PI;
				}

				// The bottom corners repeat the same steps on the latitude circle at latDown.
				circleRadius = Earthradius * Math.Cos(latDown * Math.PI / 180);
				xMid = Math.Sin(lon) * yMidStart;
				yMid = xMid / Math.Tan(lon);
				range = Math.Sqrt((Math.Pow(yMid, 2)) + (Math.Pow(xMid, 2))) - circleRadius;
				alfaMid = Math.PI / 180 * 9 / (1 - latDown / 180);
				if (alfaMid > Math.PI / 180 * 45)
				{
					alfaMid = Math.PI / 180 * 45;
				}
				d1 = Math.Tan(alfaMid) * range;
				xC = Math.Sin(lon) * circleRadius;
				yC = Math.Sqrt((Math.Pow(circleRadius, 2)) - (Math.Pow(xC, 2)));
				x1 = xMid;
				y1 = yMid * (-1);
				x1_opp = xMid * (-1);
				y1_opp = yMid;
				scale = d1 / (Math.Sqrt((Math.Pow(x1, 2)) + (Math.Pow(y1, 2))));
				x1 = x1 * scale;
				y1 = y1 * scale;
				x1_opp *= scale;
				y1_opp *= scale;
				BchordMidx1 = yC + x1;
				BchordMidy1 = xC + y1;
				BchordMidx1_opp = yC + x1_opp;
				BchordMidy1_opp = xC + y1_opp;
				AchordEndX1 = BchordMidx1_opp - yMid;
				AchordEndY1 = BchordMidy1_opp - xMid;
				cc1 = (Math.Pow(yMid, 2)) + (Math.Pow(xMid, 2)) - (Math.Pow(circleRadius, 2));
				bb1 = 2 * AchordEndX1 * yMid + 2 * AchordEndY1 * xMid;
				aa1 = (Math.Pow(AchordEndX1, 2)) + (Math.Pow(AchordEndY1, 2));
				D1 = (Math.Pow(bb1, 2)) - 4 * aa1 * cc1;
				if (D1 > 0)
				{
					D1 = Math.Sqrt(D1);
					double t9 = (bb1 * -1 - D1) / (2 * aa1);
					double tp9_x5 = yMid + t9 * (AchordEndX1);
					double tp9_y5 = xMid + t9 * (AchordEndY1);
					double dist15 = Math.Sqrt((Math.Pow((yMid - tp9_x5), 2)) + (Math.Pow((xMid - tp9_y5), 2)));
					double t10 = (bb1 * -1 + D1) / (2 * aa1);
					double tp10_x5 = yMid + t10 * (AchordEndX1);
					double tp10_y5 = xMid + t10 * (AchordEndY1);
					double dist25 = Math.Sqrt((Math.Pow((yMid - tp10_x5), 2)) + (Math.Pow((xMid - tp10_y5), 2)));
					if (dist15 < dist25)
					{
						lngRightDown = Math.Asin(tp9_y5 / circleRadius);
					}
					else
					{
						lngRightDown = Math.Asin(tp10_y5 / circleRadius);
					}
                    lngRightDown *= 180 / Math.PI;
				}

				AchordEndX2 = BchordMidx1 - yMid;
				AchordEndY2 = BchordMidy1 - xMid;
				cc1 = (Math.Pow(yMid, 2)) + (Math.Pow(xMid, 2)) - (Math.Pow(circleRadius, 2));
				bb1 = 2 * AchordEndX2 * yMid + 2 * AchordEndY2 * xMid;
				aa1 = (Math.Pow(AchordEndX2, 2)) + (Math.Pow(AchordEndY2, 2));
				D1 = (Math.Pow(bb1, 2)) - 4 * aa1 * cc1;
				if (D1 > 0)
				{
					D1 = Math.Sqrt(D1);
					double t11 = (bb1 * -1 - D1) / (2 * aa1);
					double tp11_x6 = yMid + t11 * (AchordEndX2);
					double tp11_y6 = xMid + t11 * (AchordEndY2);
					double dist16 = Math.Sqrt((Math.Pow((yMid - tp11_x6), 2)) + (Math.Pow((xMid - tp11_y6), 2)));
					double t12 = (bb1 * -1 + D1) / (2 * aa1);
					double tp12_x6 = yMid + t12 * (AchordEndX2);
					double tp12_y6 = xMid + t12 * (AchordEndY2);
					double dist26 = Math.Sqrt((Math.Pow((yMid - tp12_x6), 2)) + (Math.Pow((xMid - tp12_y6), 2)));
					if (dist16 < dist26)
					{
						lngLeftDown = Math.Asin(tp11_y6 / circleRadius);
					}
					else
					{
						lngLeftDown = Math.Asin(tp12_y6 / circleRadius);
					}
                    lngLeftDown *= 180 / Math.PI;
				}

                // Corners that could not be found stay NaN, so callers need to test each field.
                return new ViewRegion()
                {
                    latDown = latDown,
                    latUp = latTop,
                    lngDownLeft = lngLeftDown,
                    lngDownRight = lngRightDown,
                    lngTopLeft = lngLeftTop,
                    lngTopRight = lngRightTop
                };
            }
            catch (Exception ex)
            {
                if (control != null) control.CallGoogleFail(ex);
                return null;
            }
		}
		#endregion

		#region Properties
		/// <summary>
		/// Returns the camera's altitude above the ground in metres, which differs from the LookAt
		/// range. Any failure, including a null plugin, ends in the catch and returns 0.
		/// </summary>
		public double ActualRange
		{
            get
            {
                try
                {
                    return plugin.getView().copyAsCamera(plugin.ALTITUDE_RELATIVE_TO_GROUND).getAltitude();
                }
                catch (Exception ex)
                {
                    if (control != null) control.CallGoogleFail(ex);
                    return 0;
                }
            }
		}
		#endregion
        #region LookAt

        /// <summary>
        /// Returns the current view as a LookAt with absolute altitude mode, which can be edited
        /// and passed back to LookAtSet.
        /// </summary>
        public GEPlugin.KmlLookAtCoClass LookAtGetAbsolute()
        {
            if (plugin == null) return null;
            try
            {
                return plugin.getView().copyAsLookAt(plugin.ALTITUDE_ABSOLUTE);
            }
            catch (Exception ex)
            {
                if (control != null) control.CallGoogleFail(ex);
                return null;
            }
        }

        public void LookAtSet(GEPlugin.KmlLookAtCoClass look)
        {
            try
            {
                // A null plugin or LookAt is ignored without a report.
                if (plugin == null || look == null) return;
                plugin.getView().setAbstractView(look);
            }
            catch (Exception ex)
            {
                if (control != null) control.CallGoogleFail(ex);
            }
        }

        /// <summary>
        /// Place lookat at some position
        /// </summary>
        public void LookAtPlace(double latitude, double longitude, bool origRange)
        {
            if (plugin == null) return;
            try
            {
                // NaN coordinates leave the view unchanged.
                if (double.IsNaN(latitude) || double.IsNaN(longitude)) return;
                // Starting from the current view keeps its range when origRange is true. Altitude,
                // tilt and heading are reset, so the view looks straight down with north up.
                KmlLookAtCoClass look = plugin.getView().copyAsLookAt(plugin.ALTITUDE_RELATIVE_TO_GROUND);
                look.setLatitude(latitude);
                look.setLongitude(longitude);
                look.setAltitude(0);
                look.setTilt(0);
                look.setHeading(0);
                if (!origRange)
                {
                    // Otherwise the range is fixed at 4000, which is what the two-argument
                    // overload always uses.
                    look.setRange(4000);
                }
                plugin.getView().setAbstractView(look);
            }
            catch (Exception ex)
            {
                if (control != null) control.CallGoogleFail(ex);
            }
        }

        /// <summary>
        /// Place lookat at some position
        /// </summary>
        public void LookAtPlace(double latitude, double longitude)
        {
            // Always moves to the fixed 4000 range.
            LookAtPlace(latitude, longitude, false);
        }
		#endregion

		#region Constructor
		/// <summary>
		/// p must be non-null. Its Plugin may be null, which the methods test for.
		/// </summary>
		public GE_Position(GooglePlug p)
		{
            web = p.Browser;
            plugin = p.Plugin;
            control = p;
		}
        #endregion

        public void CreateCameraFromRectangle(double lat1, double lng1, double lat2, double lng2)
        {
            try
            {
                if (plugin == null)
                    return;
                // Fits the larger of the two spans into a 10° half-angle: half the span, seen from
                // the globe's centre, gives a tangent distance, which is then divided by tan(10°).
                // For a 1° × 0.5° rectangle, angleExtent is 1°, tangentDistance = 6,378,700 ×
                // tan(0.5°) ≈ 55,666 m, and the altitude ≈ 55,666 / 0.1763 ≈ 315,700 m.
                const double Earthradius = 6378700;
                const double Viewangle = 10.0;
                // Spans are taken as max − min, so the corners may be given in any order.
                double latDiff = Math.Max(lat1, lat2) - Math.Min(lat1, lat2);
                double lngDiff = Math.Max(lng1, lng2) - Math.Min(lng1, lng2);
                double angleExtent = Math.Max(latDiff, lngDiff);

                angleExtent = angleExtent * Math.PI / 180;
                double tangentDistance = Earthradius * Math.Tan(angleExtent / 2.0);
                double distanceFromObject = tangentDistance / (Math.Tan(Viewangle * Math.PI / 180));

                // set the camera properties
                KmlCameraCoClass camera = plugin.createCamera("");
                camera.setAltitudeMode(plugin.ALTITUDE_RELATIVE_TO_GROUND);
                camera.setAltitude(distanceFromObject);
                camera.setHeading(0);
                camera.setTilt(0);
                // The camera is centred on the plain average of the corner coordinates.
                camera.setLatitude((lat1 + lat2) / 2);
                camera.setLongitude((lng1 + lng2) / 2);

                // update the camera view
                plugin.getView().setAbstractView(camera);
            }
            catch (Exception ex)
            {
                if (control != null) control.CallGoogleFail(ex);
            }
        }

        #region FOV stuctka
        /// <summary>
        /// Result of GetViewRectagle. All fields start as NaN, which marks an edge that could not
        /// be computed.
        /// </summary>
        public class ViewRegion
		{
			public double latUp = double.NaN;
			public double latDown = double.NaN;
			public double lngTopLeft = double.NaN;
			public double lngTopRight = double.NaN;
			public double lngDownLeft = double.NaN;
			public double lngDownRight = double.NaN;
		}
		#endregion
	}
}
