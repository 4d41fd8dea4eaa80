/*
 * Track line that also reacts to mouse clicks: on a click it records the Distance of the track
 * point nearest the clicked position and raises onLineClick.
 */
using System;
using Data.Track;
using GEPlugin;

namespace GoogleEarth.GEObjects.Editor
{
	/// <summary>
	/// čára zobrazující synchronizovanou cestu s videem
	/// </summary>
	public class GeEditorSyncTrackLine: GeEditorDynamicLine
	{
		double clickDistance;
		public event EventHandler onLineClick;

		public GeEditorSyncTrackLine(UI.GooglePlug p, Data.Track.Track t) : base (p, t)
			{
			MouseClickEnabled = true;
			}

		public double ClickDistance
		{get
			{
			return this.clickDistance;
			}}

		protected internal override void InternalMouseDown(GEMouseEventArgs e)
		{
			base.InternalMouseDown(e);
		}

		protected internal override void InternalClick(GEMouseEventArgs e)
		{
			base.InternalClick(e);
			// Stored before the event fires, so onLineClick handlers can read ClickDistance.
			this.clickDistance = ((Data.Track.Track)track).GetNearestPoint(e.latitude,e.longitude).Distance;
			onLineClick?.Invoke(this, null);
		}
	}
}
