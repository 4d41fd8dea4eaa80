/*
 * Draws a track as a translucent blue line in the Earth plugin and keeps it in step with the
 * track's altitude points. The constructor writes every point into a KML Placemark, parses it,
 * appends it to the plugin features and subscribes to the point collection's events. Adding or
 * deleting a point rebuilds the whole line geometry, while a geometry change of one point rewrites
 * only that vertex. Dispose detaches the handlers from the track.
 */
using System;
using System.IO;
using GEPlugin;
using Data.Track;

namespace GoogleEarth.GEObjects.Editor
{
	/// <summary>
	/// Výkreslování dynamické čáry podle bodu v dráze
	/// </summary>
	public class GeEditorDynamicLine: GEwinObject
	{
        protected Data.Track.Track track;
		/// <summary>
		/// Line geometry currently set on plc; SetAllCordinates swaps it for a new one and updates
		/// this field.
		/// </summary>
		IKmlLineString geo;
		KmlPlacemarkCoClass plc;

		TrackPoint.TrackPointAction handlerAdd;
		TrackPoint.TrackPointAction handlerDelete;
		TrackPoint.TrackPointAction handlerChange;

		public bool Visible
		{get
			{
			// A visibility of 1 counts as shown; any plugin error is reported through
			// CallGoogleFail and the line counts as hidden.
			try
				{return (plc.getVisibility() == 1);}
			catch (Exception ex)
				{
				plugin?.CallGoogleFail(ex);
				return false;
				}
			}
		set
			{
			try
				{
				if (value) plc.setVisibility(1); else plc.setVisibility(0);
				}
			catch(Exception ex)
				{
				plugin?.CallGoogleFail(ex);
				}
			}
		}

		/// <summary>
		/// vytvoří objekt čáry na základě bodu v dráze
		/// </summary>
		/// <param name="p"></param>
		/// <param name="t"></param>
        public GeEditorDynamicLine(UI.GooglePlug p, Data.Track.Track t) : base(p)
        {
			try
				{
				track = t;
				StringWriter sw = new StringWriter();
				// The track name goes into the KML text XML-escaped, and the colour is KML aabbggrr,
				// so 66FF0000 is a translucent blue line.
				sw.Write("<Placemark><name>" + System.Security.SecurityElement.Escape(t.Name) + "</name><Style><LineStyle><color>66FF0000</color><width>10</width><outline>1</outline></LineStyle><BalloonStyle><textColor>ff000000</textColor><displayMode>hide</displayMode></BalloonStyle></Style><LineString><extrude>0</extrude><tessellate>1</tessellate><altitudeMode>clampToGround</altitudeMode><coordinates>");
				// KML expects space-separated longitude,latitude,altitude triples; the replace
				// turns a culture decimal comma such as 49,5 into 49.5 so it is not read as a
				// separator.
				foreach (AltitudePoint tp in track.AltitudePoints)
					{
					sw.Write(tp.Longitude.ToString().Replace(",", "."));
					sw.Write("," + tp.Latitude.ToString().Replace(",", "."));
					sw.Write("," + tp.Altitude.ToString().Replace(",", ".") + " ");
					}

				sw.Write("</coordinates></LineString></Placemark>");

				plc = (KmlPlacemarkCoClass)plugin.Plugin.parseKml(sw.ToString());
				plugin.Plugin.getFeatures().appendChild(plc);
				soucasti.Add((GEEventEmitterCoClass)(object)plc);
				sw.Close();
				sw.Dispose();
				// geo comes from the parsed placemark so later edits reach its coordinate list.
				geo = (IKmlLineString)plc.getGeometry();

				
				//přidám eventy
				handlerAdd = new TrackPoint.TrackPointAction(AltitudePoints_PointAdded);
				handlerDelete = new TrackPoint.TrackPointAction(AltitudePoints_PointDeleted);
				handlerChange = new TrackPoint.TrackPointAction(AltitudePoints_PointChanged);

				track.AltitudePoints.PointDeleted += handlerDelete;
				track.AltitudePoints.PointGeometryChange += handlerChange;
				track.AltitudePoints.PointAdded += handlerAdd;
				}
			catch (Exception ex)
				{
				plugin?.CallGoogleFail(ex);
				}
			}

		private void SetAllCordinates()
		{
		try
			{
			StringWriter sw = new StringWriter();
			sw.Write("<LineString><extrude>0</extrude><tessellate>1</tessellate><altitudeMode>clampToGround</altitudeMode><coordinates>");
			foreach (AltitudePoint tp in track.AltitudePoints)
				{
				sw.Write(tp.Longitude.ToString().Replace(",", "."));
				sw.Write("," + tp.Latitude.ToString().Replace(",", "."));
				sw.Write("," + tp.Altitude.ToString().Replace(",", ".") + " ");
				}

			sw.Write("</coordinates></LineString>");
			// The new geometry is set on plc before the old one is released, and geo is updated
			// last so PointChanged indexes the new coordinates.
			IKmlLineString newgeo = (IKmlLineString)plugin.Plugin.parseKml(sw.ToString());
			IKmlLineString oldgeo = geo;
			plc.setGeometry(newgeo);
			oldgeo.release();
			geo = newgeo;
			}
		catch (Exception ex)
			{
			plugin?.CallGoogleFail(ex);
			}
		}

		public override void Dispose()
			{
			// track is nulled after unhooking, so a second Dispose goes straight to the base.
			if (track != null)
				{
				track.AltitudePoints.PointDeleted -= handlerDelete;
				track.AltitudePoints.PointGeometryChange -= handlerChange;
				track.AltitudePoints.PointAdded -= handlerAdd;
				track = null;
				}
			base.Dispose();
			}


		void AltitudePoints_PointAdded(TrackPoint p)
		{
		SetAllCordinates();
		}

		void AltitudePoints_PointChanged(TrackPoint p) 
		{
		try
			{
			//bodu jen upravím souřadnice
			AltitudePoint a = (AltitudePoint)p;
			int index = track.AltitudePoints.IndexOf(a);
			// The vertex index equals the point's position in AltitudePoints because the line was
			// written in that order; altitude is written as 0 here, unlike the full rebuild.
			geo.getCoordinates().setLatLngAlt(index, a.Latitude, a.Longitude, 0);
			}
		catch (Exception ex)
			{
			plugin?.CallGoogleFail(ex);
			}
		}

		void AltitudePoints_PointDeleted(TrackPoint p)
		{
		SetAllCordinates();
		}
	}
}
