/*
 * Wraps one Google Earth plugin placemark with a ground-clamped point geometry so callers can
 * move, label, restyle and show or hide it. The public constructor builds a new hidden placemark
 * at 0,0 under a fresh id and appends it to the plugin's features, while the internal constructor
 * adopts an existing placemark and reads its point. Most accessors catch plugin exceptions, report
 * them through CallGoogleFail and return a neutral value such as 0, false or null. Dispose
 * releases the style map, point and placemark, then clears the placemark reference.
 */
using System;
using GEPlugin;
using GoogleEarth.UI;

namespace GoogleEarth.GEObjects
{
	public class GewinBasicPoint : GEwinObject
	{

		/// <summary>
		/// Shared id counter: each new placemark takes the current value and then increments it, so
		/// the first gets "id111" and the next "id112".
		/// </summary>
		private static Int32 statID = 111;

		protected KmlPlacemarkCoClass place;
		protected KmlPointCoClass pnt;
		protected KmlStyleMapCoClass stl;

		public Object TAG;

		public KmlPlacemarkCoClass placemarkObject
		{
			get { return place; }
		}

		public override void Dispose()
		{
			base.Dispose();
			if (place!=null)
			{
				try
				{
					// Release errors are swallowed so that place is still cleared below.
					if (stl != null) stl.release();
					pnt.release();
					place.release();
				}
				catch {}
				// With place null, SetStyle, the Text setter and the two-argument SetCoordinates
				// return early; the other accessors still call through and fall into their catch.
				place = null;
			}
		}

		public void SetStyle(KmlStyleCoClass styleNormal, KmlStyleCoClass styleHighlight)
		{
			try
			{
				if (place == null) return;

				// The previous style map is released before a new one is made, so repeated calls
				// keep only one.
				if (stl != null) stl.release();
				stl = plugin.Plugin.createStyleMap("");
				stl.setNormalStyle(styleNormal);
				stl.setHighlightStyle(styleHighlight);
				place.setStyleSelector(stl);
			}
			catch (Exception ex)
			{
				if (plugin != null) plugin.CallGoogleFail(ex);
			}
		}

		public Boolean Visible
		{
			get 
			{
				try
				{
					Int32 val = place.getVisibility();
					 
					// Any nonzero visibility value counts as visible.
					return (val != 0);
				}
				catch (Exception ex)
				{
					if (plugin != null) plugin.CallGoogleFail(ex);
					return false;
				}
			}
			set
			{
				try
				{
					// The plugin takes visibility as a 16-bit flag, 1 or 0.
					Int16 val = (Int16)((value == true) ? 1 : 0);
					place.setVisibility(val);
				}
				catch (Exception ex)
				{
					if (plugin != null) plugin.CallGoogleFail(ex);
				}
			}
		}

		public void Show()
		{
			place.setVisibility(1);
		}

		public void Hide()
		{
			place.setVisibility(0);
		}

		public GewinBasicPoint(GooglePlug p)
			: base(p)
		{
			try
			{
				// This local shadows the stl field, which stays null until SetStyle runs; normal
				// and highlight share one style, so hovering does not change the look.
				KmlStyleMapCoClass stl = plugin.Plugin.createStyleMap("");
				stl.setNormalStyle(plugin.styleBasicPointNormal);
				stl.setHighlightStyle(plugin.styleBasicPointNormal);

				place = plugin.Plugin.createPlacemark("id" + statID.ToString());
				statID++;
				plugin.Plugin.getFeatures().appendChild(place);
				place.setStyleSelector(stl);
				
				pnt = plugin.Plugin.createPoint("");
				pnt.setAltitudeMode(plugin.Plugin.ALTITUDE_CLAMP_TO_GROUND);
				pnt.setLatitude(0);
				pnt.setLongitude(0);
				pnt.setAltitude(0);

				place.setGeometry(pnt);
				// New points start hidden; callers position them and then show them.
				place.setVisibility(0);

				// Registers the placemark in the inherited soucasti collection as an event
				// emitter.
				soucasti.Add((GEEventEmitterCoClass)place);
			}
			catch (Exception ex)
			{
				if (plugin != null) plugin.CallGoogleFail(ex);
			}
		}

		internal KmlPlacemarkCoClass Placemark
		{
			get { return place; }
		}

		internal GewinBasicPoint(GooglePlug p, KmlPlacemarkCoClass o)
			: base(p)
		{
			try
			{
				place = o;
				// If the geometry is not a point, the cast throws, the failure is reported, and
				// pnt stays null.
				pnt = (KmlPointCoClass)place.getGeometry();

				soucasti.Add((GEEventEmitterCoClass)place);
			}
			catch (Exception ex)
			{
				if (plugin != null) plugin.CallGoogleFail(ex);
			}
		}


		public Double Altitude
		{
			get 
			{
				try
				{
					return pnt.getAltitude();
				}
				catch (Exception ex)
				{
					if (plugin != null) plugin.CallGoogleFail(ex);
					return 0;
				}
			}
			set
			{
				try
				{
					pnt.setAltitude(value);
				}
				catch (Exception ex)
				{
					if (plugin != null) plugin.CallGoogleFail(ex);
				}
			}
		}

		public void SetCoordinates(Double latitutude, Double longitude, Double altitude)
		{
			try
			{
				pnt.setLatLngAlt(latitutude, longitude, altitude);
			}
			catch (Exception ex)
			{
				if (plugin != null) plugin.CallGoogleFail(ex);
			}
		}

		public void SetCoordinates(double latitude, double longitude)
		{
			if (place == null) return;
			try
			{
				pnt.setLatLng(latitude, longitude);
			}
			catch (Exception ex)
			{
				if (plugin != null) plugin.CallGoogleFail(ex);
				// After a failure here plugin is cleared, so later errors on this object are no
				// longer reported.
				plugin = null;
			}
		}

		public Double Longitude
		{
			get
			{
				try
				{
					return pnt.getLongitude();
				}
				catch (Exception ex)
				{
					if (plugin != null) plugin.CallGoogleFail(ex);
					return 0;
				}
			}
			set
			{
				try
				{
					pnt.setLongitude(value);
				}
				catch (Exception ex)
				{
					if (plugin != null) plugin.CallGoogleFail(ex);
				}
			}
		}

		public String Text
		{
			get
			{
				try
				{
					return place.getName();
				}
				catch (Exception ex)
				{
					if (plugin != null) plugin.CallGoogleFail(ex);
					return null;
				}
			}
			set
			{
				try
				{
					if (place == null) return;
					place.setName(value);
				}
				catch (Exception ex)
				{
					if (plugin != null) plugin.CallGoogleFail(ex);
				}
			}
		
		}


		public Double Latitude
		{
			get
			{
				try
				{
					return pnt.getLatitude();
				}
				catch (Exception ex)
				{
					if (plugin != null) plugin.CallGoogleFail(ex);
					return 0;
				}
			}
			set
			{
				try
				{
					pnt.setLatitude(value);
				}
				catch (Exception ex)
				{
					if (plugin != null) plugin.CallGoogleFail(ex);
				}
			}
		}


	}
}
