/*
 * Shows a video point as a draggable marker on the globe and keeps it on a track. The constructor
 * places the marker from the point's own latitude and longitude. When the point has none, it uses
 * the point's distance along the track instead. The constructor then subscribes to the screen
 * window's mouse-move and mouse-up events and to the point's change event. A mouse-down starts a
 * drag. Later moves and the release set the point to the nearest track point. point_onChange moves
 * the marker, relabels it and restyles it when the point reports a change. Dispose detaches the
 * handlers.
 */
namespace GoogleEarth.GEObjects.Editor
{
  #region Using

  using System;
  using GoogleEarth.UI;
  using GEPlugin;
  using Data.Track;
  using System.Drawing;

  #endregion

  /// <summary>
  /// Draggable globe marker for a video point, kept on the track.
  /// </summary>
  public class GeEditorVideoPos : GewinBasicPoint
  {
    /// <summary>
    /// The shown video point. It is set to null by Dispose, and InternalMouseDown and
    /// point_onChange return early when it is null.
    /// </summary>
    VideoPoint point;
    /// <summary>
    /// Stored so that Dispose can detach the same delegate from the point's change event.
    /// </summary>
    Data.Track.TrackPoint.TrackPointAction changeHandler;

    /// <summary>
    /// True from an accepted mouse-down until the next mouse-up. Both screen handlers do nothing
    /// while it is false.
    /// </summary>
    protected bool moving = false;
    /// <summary>
    /// Screen position of the mouse-down, then of each accepted move. It is the reference for the
    /// 5-pixel move threshold and the 2-pixel release threshold.
    /// </summary>
    private System.Drawing.Point lstMovePoint;
    GoogleEarth.GEObjects.GEMouseEvent screenMoveHandler;
    GoogleEarth.GEObjects.GEMouseEvent screenUpHandler;
    /// <summary>
    /// Set once a mouse move has actually moved the point during the current drag. Mouse-up then
    /// snaps to the track even if the release lands within 2 pixels of the last accepted position.
    /// </summary>
    bool updateConfirmed = false;
    /// <summary>
    /// Selection state that the current style was built for. point_onChange rebuilds the style only
    /// when point.Selected differs from it.
    /// </summary>
    bool lastSelected = false;
    Track track;
    public VideoPoint Point
    {
      get
      {
        return point;
      }
    }


    /// <summary>
    /// If any step throws, the error goes to CallGoogleFail and plugin is cleared. Members assigned
    /// after the failing step keep their defaults, so point may stay null and the null checks
    /// elsewhere skip work.
    /// </summary>
    public GeEditorVideoPos(Track t, VideoPoint pnt, GooglePlug p)
      : base(p)
    {
      lstMovePoint = System.Drawing.Point.Empty;
      track = t;
      try
      {
        // Without its own latitude, the point is placed from its distance along the track. The
        // altitude that GetLatLonFromDest returns is discarded.
        if (pnt.LatitudeSpecified == false)
        {
          double lat = 0;
          double lon = 0;
          double alt = 0;
          track.GetLatLonFromDest(pnt.Distance, out lat, out lon, out alt);
          SetCoordinates(lat, lon);
        }
        else
          SetCoordinates(pnt.Latitude, pnt.Longitude);

        // The handlers listen on the whole screen window rather than on this marker alone, so
        // moves and the release anywhere on the window reach the drag logic.
        screenMoveHandler = new GoogleEarth.GEObjects.GEMouseEvent(ScreenWin_mouseMove);
        screenUpHandler = new GoogleEarth.GEObjects.GEMouseEvent(ScreenWin_mouseUp);
        plugin.ScreenWin.mouseMove += screenMoveHandler;
        plugin.ScreenWin.mouseUp += screenUpHandler;

        point = pnt;
        changeHandler = new Data.Track.TrackPoint.TrackPointAction(point_onChange);
        point.onChange += changeHandler;
        // Label is the video time as hours, minutes, seconds and tenths, e.g. 01:02:03.4.
        Text = point.VideoTimeDateTime.ToString("HH:mm:ss.f");
        SetStyle();
        MouseDownEnabled = true;
      }
      catch (Exception ex)
      {
        if (plugin != null)
          plugin.CallGoogleFail(ex);
        // Once plugin is null, later failures are no longer reported, because every catch block
        // checks it first.
        plugin = null;
      }
    }

    /// <summary>
    /// Starts a drag unless Ctrl or Shift is held; those flags equal 1 when pressed. The base
    /// handling runs first in every case. A drag records the start screen position, selects the
    /// point, clears updateConfirmed and turns off globe mouse navigation so the view stays still
    /// while dragging. ScreenWin_mouseUp turns navigation back on.
    /// </summary>
    protected internal override void InternalMouseDown(GEMouseEventArgs e)
    {
      try
      {
        base.InternalMouseDown(e);

        if (point == null)
          return;

        if (e.cntrlKey == 1 || e.shiftKey == 1)
        {
          return;
        }
        moving = true;
        lstMovePoint = new System.Drawing.Point(e.screenX, e.screenY);
        // point_onChange rebuilds the style when it runs and finds Selected different from
        // lastSelected.
        point.Selected = true;
        updateConfirmed = false;
        plugin.Plugin.getOptions().setMouseNavigationEnabled(GEPlugin.ENABLED.ENABLED_DISABLED);
      }
      catch (Exception ex)
      {
        if (plugin != null)
          plugin.CallGoogleFail(ex);
      }

    }



    /// <summary>
    /// Builds a normal and a highlight style for the marker. Both hide the balloon and anchor the
    /// icon at x 0.5, y 0 in fractional icon units. When unselected, the normal style uses scale 1
    /// and the highlight style uses 1.5. When selected, both use 1.5 and a fixed label colour. The
    /// pair goes to the base SetStyle overload, and lastSelected records which state was drawn.
    /// </summary>
    private void SetStyle()
    {
      try
      {
        // Both icons always get the same image for a given state, so the two styles differ only in
        // scale and colour.
        GEPlugin.IKmlIcon icon = plugin.Plugin.createIcon("");
        GEPlugin.IKmlIcon iconSel = plugin.Plugin.createIcon("");
        if (!point.Selected)
        {
          icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/video_point.png");
          iconSel.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/video_point.png");
        }
        else
        {
          icon.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/video_point_sel.png");
          iconSel.setHref(Program.AADR_WEBSERVICE + "/imgs/bellelio3/video_point_sel.png");
        }
        GEPlugin.KmlStyleCoClass style = plugin.Plugin.createStyle("");
        GEPlugin.KmlStyleCoClass styleSel = plugin.Plugin.createStyle("");
        style.getBalloonStyle().setDisplayMode(plugin.Plugin.DISPLAY_HIDE);
        styleSel.getBalloonStyle().setDisplayMode(plugin.Plugin.DISPLAY_HIDE);
        style.getIconStyle().getHotSpot().setX(.5);
        style.getIconStyle().getHotSpot().setY(0);
        style.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
        style.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);
        styleSel.getIconStyle().getHotSpot().setX(.5);
        styleSel.getIconStyle().getHotSpot().setY(0);
        styleSel.getIconStyle().getHotSpot().setXUnits(plugin.Plugin.UNITS_FRACTION);
        styleSel.getIconStyle().getHotSpot().setYUnits(plugin.Plugin.UNITS_FRACTION);
        if (!point.Selected)
        {
          style.getLabelStyle().setScale(1);
          styleSel.getLabelStyle().setScale(1.5f);
          style.getIconStyle().setIcon(icon);
          styleSel.getIconStyle().setIcon(iconSel);
          style.getIconStyle().setScale(1);
          styleSel.getIconStyle().setScale(1.5f);
        }
        else
        {
          style.getLabelStyle().setScale(1.5f);
          styleSel.getLabelStyle().setScale(1.5f);
          style.getIconStyle().setIcon(icon);
          styleSel.getIconStyle().setIcon(iconSel);
          style.getIconStyle().setScale(1.5f);
          styleSel.getIconStyle().setScale(1.5f);
          styleSel.getLabelStyle().getColor().set("ff00ddd5");
          style.getLabelStyle().getColor().set("ff00ddd5");
        }

        SetStyle(style, styleSel);
        lastSelected = point.Selected;
      }
      catch (Exception ex)
      {
        if (plugin != null)
          plugin.CallGoogleFail(ex);
        plugin = null;
      }

    }

    /// <summary>
    /// Ends a drag and snaps the point to the nearest track point if the release is at least 2
    /// pixels from the last recorded position on either axis, or if a move was already applied.
    /// Example: down at (100,100) and release at (101,101) with no applied move leaves the position
    /// unchanged, so a plain click only selects. Mouse navigation is turned back on after every
    /// drag.
    /// </summary>
    void ScreenWin_mouseUp(GoogleEarth.GEObjects.GEwinObject TargetObject, GoogleEarth.GEObjects.GEMouseEventArgs r)
    {
      try
      {
        if (moving)
        {
          if (Math.Abs(r.screenX - lstMovePoint.X) >= 2 ||
              Math.Abs(r.screenY - lstMovePoint.Y) >= 2 ||
            updateConfirmed)
          {
            AltitudePoint np = track.GetNearestPoint(r.latitude, r.longitude, true);
            // A null result means no track point was found, and the point keeps its current
            // position.
            if (np != null)
            {
              point.SetLatLon(np.Latitude, np.Longitude);
              point.Distance = np.Distance;
            }
          }
          moving = false;
          plugin.Plugin.getOptions().setMouseNavigationEnabled(GEPlugin.ENABLED.ENABLED_ENABLED);
        }
      }
      catch (Exception ex)
      {
        if (plugin != null)
          plugin.CallGoogleFail(ex);
      }
    }
    /// <summary>
    /// While dragging, finds the track point nearest the cursor's globe position. The move is
    /// ignored when it is under 5 pixels from the last accepted position on both axes. Example:
    /// last (100,100); the cursor at (104,103) is ignored, and the cursor at (105,100) moves the
    /// point and becomes the new reference. The nearest-point lookup runs before the threshold
    /// check.
    /// </summary>
    protected virtual void ScreenWin_mouseMove(GoogleEarth.GEObjects.GEwinObject TargetObject, GoogleEarth.GEObjects.GEMouseEventArgs r)
    {
      if (moving)
      {
        AltitudePoint ap = track.GetNearestPoint(r.latitude, r.longitude, true);
        if (ap != null)
        {
          if (Math.Abs(r.screenX - lstMovePoint.X) < 5 && Math.Abs(r.screenY - lstMovePoint.Y) < 5)
            return;
          updateConfirmed = true;
          lstMovePoint = new System.Drawing.Point(r.screenX, r.screenY);
          point.SetLatLon(ap.Latitude, ap.Longitude);
          point.Distance = ap.Distance;
        }
      }
    }
    /// <summary>
    /// Hides the marker and detaches the change and screen handlers, then clears point so a second
    /// Dispose skips this block. base.Dispose runs even when detaching throws.
    /// </summary>
    public override void Dispose()
    {
      try
      {
        if (point != null)
        {
          this.Visible = false;
          point.onChange -= changeHandler;
          point = null;
          if (plugin != null)
          {
            plugin.ScreenWin.mouseMove -= screenMoveHandler;
            plugin.ScreenWin.mouseUp -= screenUpHandler;
          }
        }
      }
      catch (Exception ex)
      {
        if (plugin != null)
          plugin.CallGoogleFail(ex);
        plugin = null;
      }
      base.Dispose();
    }

    /// <summary>
    /// Repositions the marker by the same rule as the constructor: its own coordinates if set,
    /// otherwise its distance along the track. It then refreshes the time label and rebuilds the
    /// style only when the selection has changed since the last build.
    /// </summary>
    private void point_onChange(Data.Track.TrackPoint p)
    {
      try
      {
        if (point == null)
          return;
        if (point.LatitudeSpecified == false)
        {
          double lat = 0;
          double lon = 0;
          double alt = 0;
          track.GetLatLonFromDest(point.Distance, out lat, out lon, out alt);
          SetCoordinates(lat, lon);
        }
        else
          SetCoordinates(point.Latitude, point.Longitude);
        Text = point.VideoTimeDateTime.ToString("HH:mm:ss.f");
        if (lastSelected != point.Selected)
          SetStyle();
      }
      catch (Exception ex)
      {
        if (plugin != null)
          plugin.CallGoogleFail(ex);
      }
    }
  }
}
