/*
 * Draws the stretch of a track that belongs to the current video time and redraws it as VideoTime
 * moves. The segment runs from the last video point at or before that time to the next one after
 * it, filled with the altitude points lying between their distances. Events from both the altitude
 * and video point collections share three handlers that rebuild the line or move one vertex. The
 * colour switches between red and green according to whether the track reports the video as
 * synchronized.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Data.Track;
using GEPlugin;

namespace GoogleEarth.GEObjects.Editor
{
	/// <summary>
	/// Výkreslování dynamické čáry podle segmentu trati pro video. 
	/// Čára se dynamicky mění s časem videa
	/// </summary>
	public class GeEditorVideoSegment:GEwinObject
	{
	Data.Track.Track track;
	IKmlLineString geo;
	KmlPlacemarkCoClass plc;

	TrackPoint.TrackPointAction handlerAdd;
	TrackPoint.TrackPointAction handlerDelete;
	TrackPoint.TrackPointAction handlerChange;

	/// <summary>
	/// Points in vertex order: an index here equals the vertex index in geo, and the first and last
	/// give the drawn distance range.
	/// </summary>
	List<TrackPoint> linePoints = new List<TrackPoint>();
	double videoTime;

	public bool Visible
		{get
			{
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
		/// čára pro časový segment videa
		/// </summary>
		/// <param name="p"></param>
		/// <param name="t"></param>
		public GeEditorVideoSegment(UI.GooglePlug p, Data.Track.Track t, double initTime) : base(p)
			{
			videoTime = initTime;

			try
				{
				track = t;
				StringWriter sw = new StringWriter();
				// Starts with empty coordinates; the SetAllCordinates call at the end of the
				// constructor fills them.
				sw.Write("<Placemark><name>" + System.Security.SecurityElement.Escape(t.Name) + "</name><Style><LineStyle><color>FF0000FF</color><width>10</width><outline>1</outline></LineStyle><BalloonStyle><textColor>ff000000</textColor><displayMode>hide</displayMode></BalloonStyle></Style><LineString><extrude>0</extrude><tessellate>1</tessellate><altitudeMode>clampToGround</altitudeMode><coordinates></coordinates></LineString></Placemark>");

				plc = (KmlPlacemarkCoClass)plugin.Plugin.parseKml(sw.ToString());
				plugin.Plugin.getFeatures().appendChild(plc);
				soucasti.Add((GEEventEmitterCoClass)(object)plc);
				sw.Close();
				sw.Dispose();
				geo = (IKmlLineString)plc.getGeometry();

				
				//přidám eventy
				handlerAdd = new TrackPoint. TrackPointAction(PointAdded);
				handlerDelete = new TrackPoint.TrackPointAction(PointDeleted);
				handlerChange = new TrackPoint.TrackPointAction(PointChanged);

				track.AltitudePoints.PointDeleted += handlerDelete;
				track.AltitudePoints.PointGeometryChange += handlerChange;
				track.AltitudePoints.PointAdded += handlerAdd;
				track.VideoPoints.PointAdded += handlerAdd;
				track.VideoPoints.PointDeleted += handlerDelete;
				track.VideoPoints.PointChanged += handlerChange;

				SetAllCordinates();
				}
			catch (Exception ex)
				{
				plugin?.CallGoogleFail(ex);
				}
			}

		/// <summary>
		/// čas videa pro aktualizaci segmentu
		/// </summary>
		/// 
		public double VideoTime
			{
			get
				{
				return videoTime;
				}
			set
				{
				// track is null after Dispose, so setting the time then does nothing.
				if (videoTime == value) return;
				if (track == null) return;
				videoTime = value;
				if (track.AltitudePoints.Count < 2) return;

				// If the distance returned for videoTime still lies between the first and last
				// line points, the drawn segment is kept.
				if (linePoints.Count > 1)
					{
					//zkontroluji jestli nepotřebuji již překreslit objekt
					double pd = track.GetDistanceFromVideoTime(videoTime, videoTime + 10);
					if ((linePoints[0].Distance <= pd) && (linePoints[linePoints.Count - 1].Distance >= pd)) return;
					}
				
				SetAllCordinates();
				}
			}

		private void SetAllCordinates()
			{
			if (track.AltitudePoints.Count < 2) return;
			VideoPoint pt1 = null;
			VideoPoint pt2 = null;
			linePoints.Clear();

			// With VideoPoints ordered by time, pt1 ends as the last point at or before videoTime
			// and the loop stops at the first after it; points at 0 s, 30 s and 60 s with
			// videoTime 40 give pt1 = 30 s, pt2 = 60 s.
			foreach (VideoPoint p in track.VideoPoints)
				{
				if (p.VideoTime <= videoTime) pt1 = p;
				if (p.VideoTime > videoTime) {pt2 = p;break;}
				}

			// Without pt1 the segment starts at distance 0; without pt2 it runs to track.Distance.
			double d1 = 0;
			double d2 = track.Distance;
			if (pt1 != null) {d1 = pt1.Distance;linePoints.Add(pt1);}
			if (pt2 != null) d2 = pt2.Distance;
			foreach (AltitudePoint p in track.AltitudePoints)
				{
				// Bounds are inclusive, so an altitude point at exactly d1 or d2 is kept.
				if (p.Distance < d1) continue;
				if (p.Distance > d2) continue;
				linePoints.Add(p);
				}
			//ukončení čáry
			if (pt2 != null) 
			{
				linePoints.Add(pt2);
			}

			StringWriter sw = new StringWriter();
			try
				{
				sw.Write("<LineString><extrude>0</extrude><tessellate>1</tessellate><altitudeMode>clampToGround</altitudeMode><coordinates>");
				foreach (TrackPoint p in linePoints)
					{
					sw.Write(p.Longitude.ToString().Replace(",", "."));
					sw.Write("," + p.Latitude.ToString().Replace(",", "."));
					sw.Write(",0 ");
					}

				sw.Write("</coordinates></LineString>");
				IKmlLineString newgeo = (IKmlLineString)plugin.Plugin.parseKml(sw.ToString());
				IKmlLineString oldgeo = geo;
				plc.setGeometry(newgeo);
				oldgeo.release();
				geo = newgeo;
				// Opaque red when the track is not synchronized just after videoTime, translucent
				// green when it is; colours are KML aabbggrr.
				if (!track.IsVideoSynchronizedInTime(videoTime+0.0001)) 
					((IKmlStyle)plc.getStyleSelector()).getLineStyle().getColor().set("FF0000FF");
				else ((IKmlStyle)plc.getStyleSelector()).getLineStyle().getColor().set("A000FF00");
			}
			catch (Exception ex)
				{
				plugin?.CallGoogleFail(ex);
				}
			}

		public override void Dispose()
			{
			if (track != null)
				{
				track.AltitudePoints.PointDeleted -= handlerDelete;
				track.AltitudePoints.PointGeometryChange -= handlerChange;
				track.AltitudePoints.PointAdded -= handlerAdd;
				track.VideoPoints.PointAdded -= handlerAdd;
				track.VideoPoints.PointDeleted -= handlerDelete;
				track.VideoPoints.PointChanged -= handlerChange;
				track = null;
				}
			base.Dispose();
			}


	void PointAdded(TrackPoint p)
		{
		// Ignored until a segment of at least two points has been drawn.
		if (linePoints.Count < 2) return;
		// A new video point can move the segment ends, so it always rebuilds; an altitude point
		// matters only inside the current distance range.
		if (p is VideoPoint) 
			{
			SetAllCordinates();
			return;
			}
		if ((p.Distance < linePoints[0].Distance) || (p.Distance > linePoints[linePoints.Count - 1].Distance)) return;
		SetAllCordinates();
		}

	void PointChanged(TrackPoint p) 
		{
		if (!linePoints.Contains(p)) return;
		// A changed video point can shift the segment bounds, so the line is rebuilt.
		if (p is VideoPoint) 
			{
			SetAllCordinates();
			return;
			}
		try
			{
			//bod je v lince, jen mu upravím souřadnice
			int index = linePoints.IndexOf(p);
			geo.getCoordinates().setLatLngAlt(index, p.Latitude, p.Longitude, 0);
			}
		catch (Exception ex)
			{
			plugin?.CallGoogleFail(ex);
			}
		}

	void PointDeleted(TrackPoint p)
	{
		if (linePoints.Count < 2) return;
		// Deletions outside the drawn distance range are ignored, video points included.
		if ((p.Distance < linePoints[0].Distance) || (p.Distance > linePoints[linePoints.Count - 1].Distance)) return;
		SetAllCordinates();
	}
	}
}
