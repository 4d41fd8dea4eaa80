/*
 * Shows a track's altitude points as clickable placemarks in the Google Earth plugin and lets the
 * user add points with an Alt-click or a right-click menu. The constructor builds one KML document
 * holding a placemark per existing point. It then subscribes to the track's add, delete and
 * geometry-change events, which keep pointMap, that document and plugin.objectsIDTable in step
 * with the track. Screen mouse-down records where an Alt-click began, and mouse-up passes the
 * click to InsertPoint. InsertPoint adds the point to the track and may ask plugin.FindControl to
 * move it onto a road; the answer arrives in OnPointRoadFound or OnPointRoadPolylineFound.
 * BeginEdit removes all markers and EndEdit rebuilds them, so a bulk change made between the two
 * calls creates no markers one by one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using GEPlugin;
using Data;
using GoogleEarth.UI;

namespace GoogleEarth.GEObjects.Editor
{
	/// <summary>
	/// Объекты для работы с путевыми точками трека 
	/// </summary>
	public class GeEditorPosToolLayer:GEwinObject
	{
		/// <summary>
		/// Counter appended to "npedt" to build the placemark id of each point added after
		/// construction; being static it is shared by every layer and is never reset, so the ids do
		/// not repeat.
		/// </summary>
		private static int pntNew = 0;
		/// <summary>
		/// Marker for each track point, used by PointDeleted, selection and Units to reach a
		/// point's placemark; Dictionary.Add throws on a point that is already present.
		/// </summary>
		private Dictionary<Data.Track.AltitudePoint, GeEditorPosToolPoint> pointMap = new Dictionary<Data.Track.AltitudePoint, GeEditorPosToolPoint>();
		private Data.ProgramDataUnits unit;
		/// <summary>
		/// KML document holding every marker; it is null between BeginEdit and EndEdit and after
		/// Dispose, and while null PointAdded and PointDeleted ignore track changes.
		/// </summary>
		private IKmlDocument docPoints = null;
        private ContextMenuStrip menuStrip;
        /// <summary>
        /// The delegates are kept in fields so Dispose can unsubscribe the very instances that were
        /// subscribed.
        /// </summary>
        private Data.Track.TrackPoint.TrackPointAction handlerAdd;
        private Data.Track.TrackPoint.TrackPointAction handlerDel;
        private Data.Track.TrackPoint.TrackPointAction handlerChange;
        private GEMouseEvent handlerPointDown;
		public event Data.Track.AltitudePointAction OnAltitudePointSelection;
		public event EventHandler OnStepCreatedAction;
		public event EventHandler OnPolyLineConstructStart;
		public event EventHandler OnPolyLineConstructEnd;
		/// <summary>
		/// Time of the last mouse-down on a marker; ScreenWin_mouseDown compares the screen event
		/// against it so one click on a marker is not also treated as a click on the map.
		/// </summary>
		private DateTime pPointClick = DateTime.MinValue;
        /// <summary>
        /// Set when a drag may have moved a point and OnStepCreatedAction is still owed; cleared
        /// once the event is raised.
        /// </summary>
        private bool movingNewStep = false;
        /// <summary>
        /// When true the step event is deferred to screen mouse-up; when false the first geometry
        /// change raises it. ConstructDoc sets it true for 1000 points or fewer.
        /// </summary>
        private bool movingChange = true;
        private bool selCntrl = false;
        private bool selShift = false;
		/// <summary>
		/// Нажата кнопка Ctrl при активации путевой точки путевой точки
		/// </summary>
		public bool SelectingKeyControl
		{
			get
			{
				return selCntrl;
			}
		}
		/// <summary>
		/// Нажата кнопка Shift при активации путевой точки
		/// </summary>
		public bool SelectingKeyShift
		{
			get
			{
				return selShift;
			}
		}
		private ContextMenuStrip menuScreen;
		private ToolStripMenuItem menuEnd;
		private ToolStripMenuItem menuStart;
		private ToolStripMenuItem menuTrack;
		private ToolStripSeparator menuSeparator;
		private ToolStripMenuItem menuStorno;
		/// <summary>
		/// Screen position of a mouse-down made with Alt held, otherwise Point.Empty;
		/// ScreenWin_mouseUp inserts a point only when the release lies within 10 pixels of it.
		/// </summary>
		private Point pClick = Point.Empty;
		/// <summary>
		/// Mouse arguments of the right-click that opened menuScreen; each menu item inserts at
		/// this spot and then clears it, so the same spot is used once.
		/// </summary>
		private GEMouseEventArgs menuPoint = null;
		private Data.Track.Track track;
		/// <summary>
		/// Fraction reported through onProgress while road points are added by
		/// OnPointRoadPolylineFound; it is set to 1 when that work ends.
		/// </summary>
		private double progress = 0;
		/// <summary>
		/// Прогресс изменения координат путевых точек при их добавлении с переносом на объекты
		/// </summary>
		public double Progress
		{
			get
			{
				return progress;
			}
		}
		/// <summary>
		/// Изменение Progress
		/// </summary>
		public event EventHandler onProgress;
		/// <summary>
		/// Единицы измерения
		/// </summary>
		public Data.ProgramDataUnits Units
		{
			get
			{
				return unit;
			}
			set
			{
				// An unchanged value returns early, so markers are relabelled only on a real
				// change.
				if (unit == value) return;
				unit = value;
				// The marker values are copied to an array and the loop runs over the copy rather
				// than over the dictionary itself.
				GeEditorPosToolPoint[] vals = new GeEditorPosToolPoint[pointMap.Count];
				pointMap.Values.CopyTo(vals, 0);
				foreach (GeEditorPosToolPoint p in vals)
				{
					p.Units = unit;
				}
			}
		}
		private GEMouseEvent screenDownHandler;
		private GEMouseEvent screenUpHandler;
		/// <summary>
		/// Draws the existing points through ConstructDoc before subscribing to the track, so those
		/// points are drawn once there and later points by AltitudePoints_PointAdded. Any exception
		/// goes to plugin.CallGoogleFail and does not leave the constructor, so the layer may be
		/// left only partly built.
		/// </summary>
		public GeEditorPosToolLayer(UI.GooglePlug p, Data.Track.Track track, Data.ProgramDataUnits u, ContextMenuStrip menu) : base(p)
		{
			try
			{
				menuStrip = menu;
				unit = u;
				this.track = track;
				ConstructDoc();
				this.handlerAdd = new Data.Track.TrackPoint.TrackPointAction(AltitudePoints_PointAdded);
				this.handlerDel = new Data.Track.TrackPoint.TrackPointAction(AltitudePoints_PointDeleted);
				this.handlerChange = new Data.Track.TrackPoint.TrackPointAction(AltitudePoints_PointGeometryChange);
				this.handlerPointDown = new GEMouseEvent(pGE_mouseDown);
				// Marker creation, removal and the step logic are driven by these three track
				// events.
				track.AltitudePoints.PointAdded += handlerAdd;
				track.AltitudePoints.PointDeleted += handlerDel;
				track.AltitudePoints.PointGeometryChange += handlerChange;
				screenDownHandler = new GEMouseEvent(ScreenWin_mouseDown);
				screenUpHandler = new GEMouseEvent(ScreenWin_mouseUp);
				// Screen mouse events carry the Alt-click and right-click insertion; marker clicks
				// arrive separately through handlerPointDown.
				plugin.ScreenWin.mouseUp += screenUpHandler;
				plugin.ScreenWin.mouseDown += screenDownHandler;
				menuScreen = new ContextMenuStrip();
				menuEnd = new ToolStripMenuItem(Resource.InsertGPSPointAtEnd);
				menuEnd.Click += new EventHandler(menuEnd_Click);
				menuTrack = new ToolStripMenuItem(Resource.InsertGPSPointOnTrack);
				menuTrack.Click += new EventHandler(menuTrack_Click);
				menuStart = new ToolStripMenuItem(Resource.InsertGPSPointAtStart);
				menuStart.Click += new EventHandler(menuStart_Click);
				menuSeparator = new ToolStripSeparator();
				// menuStorno gets no Click handler, so choosing it only closes the menu and leaves
				// menuPoint as it was.
				menuStorno = new ToolStripMenuItem(Resource.InsertGPSPointStorno);
				menuScreen.Items.Add(menuEnd);
				menuScreen.Items.Add(menuTrack);
				menuScreen.Items.Add(menuStart);
				menuScreen.Items.Add(menuSeparator);
				menuScreen.Items.Add(menuStorno);
			}
			catch (Exception ex)
			{
				if (plugin != null)
					plugin.CallGoogleFail(ex);
			}
		}

		/// <summary>
		/// Освобождение ресурсов слоя
		/// </summary>
		public override void Dispose()
		{
			// Unsubscribes from the screen and the track first, so no handler runs on a layer
			// whose document and markers are already gone.
			if (screenUpHandler != null && plugin.ScreenWin != null)
			{
				plugin.ScreenWin.mouseUp -= screenUpHandler;
				plugin.ScreenWin.mouseDown -= screenDownHandler;
				screenUpHandler = null;
			}
			if (track != null)
			{
				track.AltitudePoints.PointAdded -= handlerAdd;
				track.AltitudePoints.PointDeleted -= handlerDel;
				track.AltitudePoints.PointGeometryChange -= handlerChange;
				track = null;
			}
			if (menuScreen != null)
			{
				menuScreen.Dispose();
				menuEnd.Dispose();
				menuSeparator.Dispose();
				menuStart.Dispose();
				menuStorno.Dispose();
				menuTrack.Dispose();
				menuScreen = null;
			}
			if (docPoints != null)
			{
				try
				{
					// Failures while detaching or releasing the document are swallowed, so the
					// rest of Dispose still runs.
					plugin.Plugin.getFeatures().removeChild(docPoints);
					docPoints.release();
				}
				catch
				{
				}
				docPoints = null;
			}
			if (pointMap.Count > 0)
			{
				GeEditorPosToolPoint[] vals = new GeEditorPosToolPoint[pointMap.Count];
				pointMap.Values.CopyTo(vals, 0);
				// The map is emptied before the markers are disposed; the loop then works only on
				// the copied array.
				pointMap.Clear();
				foreach (GeEditorPosToolPoint pp in vals)
				{
					// Each marker is taken out of the plugin's id table and loses its mouse
					// handler before its own Dispose(false).
					plugin.objectsIDTable.Remove(pp.GooglePointID);
					pp.mouseDown -= handlerPointDown;
					pp.Dispose(false);
				}
			}
			base.Dispose();
		}

		/// <summary>
		/// Mode used when a point is inserted by Alt-click; with none, InsertPoint returns without
		/// changing the track.
		/// </summary>
		public AltitudePointsInsertingMode InsertingMode
		{
            get
			{
                return insertMode;
			}
            set
			{
                insertMode = value;
			}
		}

		/// <summary>
		/// When true, InsertPoint sends each new point to plugin.FindControl and moves it onto a
		/// road before the step event is raised.
		/// </summary>
		public bool InsertingToRoads
		{
            get
			{
                return this.insertRoadPin;
			}
            set
			{
                insertRoadPin = value;
			}
        }

        public bool InsertingToRoadsWithPolyline {
            get {
                return insertRoadPolyLine;
            }
            set {
                // FindControl.PrepareFinder is called only when the value switches to true, not
                // again for a repeated true.
                if (insertRoadPolyLine == value) return;
                insertRoadPolyLine = value;
                if (value) this.plugin.FindControl.PrepareFinder();
            }
        }

        private AltitudePointsInsertingMode insertMode = AltitudePointsInsertingMode.none;
        private bool insertRoadPin = false;
        private bool insertRoadPolyLine = false;
        /// <summary>
        /// roadFinding stays true from the road request until its callback runs, and
        /// ScreenWin_mouseUp inserts nothing in that time; pntRoad is the point the callback moves.
        /// </summary>
        private bool roadFinding = false;
        private Data.Track.AltitudePoint pntRoad = null;

		/// <summary>
		/// With movingChange false, the first geometry change after a screen mouse-down raises
		/// OnStepCreatedAction once; with movingChange true it only marks movingNewStep, and
		/// ScreenWin_mouseUp raises the event on release.
		/// </summary>
		private void AltitudePoints_PointGeometryChange(Data.Track.TrackPoint p)
		{
			if (!movingChange)
			{
				if (movingNewStep)
				{
					if (OnStepCreatedAction != null) OnStepCreatedAction(this, null);
					movingNewStep = false;
				}
			}
			else
			{
				movingNewStep = true;
			}
		}

		/// <summary>
		/// Обработчик добавления путевой точки
		/// </summary>
		private void AltitudePoints_PointAdded(Data.Track.TrackPoint p)
		{
			// Points added while docPoints is null, as between BeginEdit and EndEdit, get no
			// marker here; EndEdit draws them all.
			if (docPoints == null) return;
			try
			{
				Data.Track.AltitudePoint ap = (Data.Track.AltitudePoint)p;
				String str = null;
				// Key points get the key icon and other points the normal icon; a new point always
				// starts unselected, so no selected icon is chosen here.
				if (!ap.KeyPoint)
				{
					// The label is "distance , height" in the current units. Replacing the comma
					// turns coordinates written in a comma-decimal culture, such as 37,6173, into
					// the 37.6173 form that KML parses.
					str = String.Format(Resource.EditorPointLocPlacemark, string.Format("{0} , {1}", Data.Utils.FormatDistance(ap.Distance, unit), Data.Utils.FormatHeight(ap.Altitude, unit)), Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_normal.png", Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_normal.png", ap.Longitude.ToString().Replace(",", "."), ap.Latitude.ToString().Replace(",", "."), "npedt" + pntNew.ToString());
				}
				else
				{
					str = String.Format(Resource.EditorPointLocPlacemark, string.Format("{0} , {1}", Data.Utils.FormatDistance(ap.Distance, unit), Data.Utils.FormatHeight(ap.Altitude, unit)), Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_key.png", Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_key.png", ap.Longitude.ToString().Replace(",", "."), ap.Latitude.ToString().Replace(",", "."), "npedt" + pntNew.ToString());
				}
				KmlPlacemarkCoClass pm = (KmlPlacemarkCoClass)plugin.Plugin.parseKml(str);
				// The same "npedt" id is given to the KML and to the marker, so GooglePointID
				// matches the placemark.
				GeEditorPosToolPoint pmObj = new GeEditorPosToolPoint(plugin, pm, ap, unit, menuStrip, "npedt" + pntNew.ToString());
				pmObj.OnPointSelectChange += new Data.Track.AltitudePointAction(pGE_OnPointSelectChange);
				pmObj.mouseDown += (handlerPointDown);
				pointMap.Add(ap, pmObj);
				plugin.objectsIDTable.Add(pmObj.GooglePointID, pmObj);
				// The marker is taken out of plugin.winObjects and listed in objectsIDTable under
				// its GooglePointID instead.
				plugin.winObjects.Remove(pmObj);
				pntNew++;
				// Above 1000 points every marker's MovingOnCHange is turned off and movingChange
				// set true; at 1000 or fewer the reverse. The whole map is walked only when
				// movingChange must flip; otherwise only the new marker is given the matching
				// flag.
				if (track.AltitudePoints.Count > 1000)
				{
					if (!movingChange)
					{
						GeEditorPosToolPoint[] vals = new GeEditorPosToolPoint[pointMap.Count];
						pointMap.Values.CopyTo(vals, 0);
						foreach (GeEditorPosToolPoint g in vals)
						{
							g.MovingOnCHange = false;
						}
						movingChange = true;
					}
					else
					{
						pmObj.MovingOnCHange = false;
					}
				}
				else
				{
					if (movingChange)
					{
						GeEditorPosToolPoint[] vals = new GeEditorPosToolPoint[pointMap.Count];
						pointMap.Values.CopyTo(vals, 0);
						foreach (GeEditorPosToolPoint g in vals)
						{
							g.MovingOnCHange = true;
						}
						movingChange = false;
					}
					else
					{
						pmObj.MovingOnCHange = true;
					}
				}
				// The placemark is shown only after it is registered in pointMap and the id table.
				docPoints.getFeatures().appendChild(pm);
			}
			catch (Exception ex)
			{
				if (plugin != null)
					plugin.CallGoogleFail(ex);
			}
		}

		private void AltitudePoints_PointDeleted(Data.Track.TrackPoint p)
		{
			if (docPoints == null) return;
			// A point without a marker is ignored, so a second delete of the same point does
			// nothing.
			if (!pointMap.ContainsKey((Data.Track.AltitudePoint)p)) return;
			Data.Track.AltitudePoint curr = (Data.Track.AltitudePoint)p;
			GeEditorPosToolPoint pm = pointMap[curr];
			pm.mouseDown -= handlerPointDown;
			// The placemark leaves the document and the id table before the marker is disposed,
			// and the map entry goes last.
			docPoints.getFeatures().removeChild(pm.placemarkObject);
			plugin.objectsIDTable.Remove(pm.GooglePointID);
			pm.Dispose();
			pointMap.Remove(curr);
			// The same 1000-point threshold as in PointAdded, so a deletion that brings the count
			// back to 1000 flips every marker's flag back.
			if (track.AltitudePoints.Count > 1000)
			{
				if (!movingChange)
				{
					GeEditorPosToolPoint[] vals = new GeEditorPosToolPoint[pointMap.Count];
					pointMap.Values.CopyTo(vals, 0);
					foreach (GeEditorPosToolPoint g in vals)
					{
						g.MovingOnCHange = false;
					}
					movingChange = true;
				}
			}
			else
			{
				if (movingChange)
				{
					GeEditorPosToolPoint[] vals = new GeEditorPosToolPoint[pointMap.Count];
					pointMap.Values.CopyTo(vals, 0);
					foreach (GeEditorPosToolPoint g in vals)
					{
						g.MovingOnCHange = true;
					}
					movingChange = false;
				}
			}
		}

		/// <summary>
		/// Конструирование документа
		/// </summary>
		private void ConstructDoc()
		{
			try
			{
				StringBuilder kml = new StringBuilder();
				// Sets movingChange from the point count before any marker is built, so each
				// marker below receives the same value.
				movingChange = track.AltitudePoints.Count <= 1000;
				// Document header with a line style, followed by one placemark per point.
				kml.Append("<Document><name>nettracks.kml</name><open>1</open><Style id=\"linestyleExample\"><LineStyle><color>66FF0000</color><width>10</width><outline>1</outline></LineStyle></Style>");
				for (int i = 0; i < track.AltitudePoints.Count; i++)
				{
					Data.Track.AltitudePoint ap = track.AltitudePoints[i];
					if (!ap.KeyPoint)
					{
						// Four icon variants: normal or key point, each plain or selected;
						// selected points use the EditorPointLocPlacemarkSelected resource.
						if (!ap.Selected)
							kml.Append(String.Format(Resource.EditorPointLocPlacemark, string.Format("{0} , {1}", Data.Utils.FormatDistance(ap.Distance, unit), Data.Utils.FormatHeight(ap.Altitude, unit)), Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_normal.png", Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_normal.png", ap.Longitude.ToString().Replace(",", "."), ap.Latitude.ToString().Replace(",", "."), "edtp" + i.ToString()));
						else
							kml.Append(String.Format(Resource.EditorPointLocPlacemarkSelected, string.Format("{0} , {1}", Data.Utils.FormatDistance(ap.Distance, unit), Data.Utils.FormatHeight(ap.Altitude, unit)), Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_normal_sel.png", Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_normal_sel.png", ap.Longitude.ToString().Replace(",", "."), ap.Latitude.ToString().Replace(",", "."), "edtp" + i.ToString()));
					}
					else
					{
						if (!ap.Selected)
							kml.Append(String.Format(Resource.EditorPointLocPlacemark, string.Format("{0} , {1}", Data.Utils.FormatDistance(ap.Distance, unit), Data.Utils.FormatHeight(ap.Altitude, unit)), Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_key.png", Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_key.png", ap.Longitude.ToString().Replace(",", "."), ap.Latitude.ToString().Replace(",", "."), "edtp" + i.ToString()));
						else
							kml.Append(String.Format(Resource.EditorPointLocPlacemarkSelected, string.Format("{0} , {1}", Data.Utils.FormatDistance(ap.Distance, unit), Data.Utils.FormatHeight(ap.Altitude, unit)), Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_key_sel.png", Program.AADR_WEBSERVICE + "/imgs/bellelio3/editor_altpoint_key_sel.png", ap.Longitude.ToString().Replace(",", "."), ap.Latitude.ToString().Replace(",", "."), "edtp" + i.ToString()));
					}
				}
				kml.Append("</Document>");
				// The whole document is parsed in one parseKml call; each placemark carries the id
				// "edtp" plus its index, which the second loop uses to find it.
				docPoints = (IKmlDocument)plugin.Plugin.parseKml(kml.ToString());
				if (visible)
					docPoints.setVisibility((short)1);
				else
					docPoints.setVisibility((short)0);
				for (int i = 0; i < track.AltitudePoints.Count; i++)
				{
					Data.Track.AltitudePoint ap = track.AltitudePoints[i];
					// Index i here must match the i used when the KML was written, so both loops
					// walk AltitudePoints in the same order.
					KmlPlacemarkCoClass pm = (KmlPlacemarkCoClass)docPoints.getElementById("edtp" + i.ToString());
					GeEditorPosToolPoint pmObj = new GeEditorPosToolPoint(plugin, pm, ap, unit, menuStrip, "edtp" + i.ToString());
					pmObj.OnPointSelectChange += new Data.Track.AltitudePointAction(pGE_OnPointSelectChange);
					pmObj.mouseDown += (handlerPointDown);
					pointMap.Add(ap, pmObj);
					plugin.winObjects.Remove(pmObj);
					plugin.objectsIDTable.Add(pmObj.GooglePointID, pmObj);
					// Every marker built here gets the same movingChange value computed above.
					pmObj.MovingOnCHange = movingChange;
				}
				// The document is attached to the plugin only after all markers are registered.
				plugin.Plugin.getFeatures().appendChild(docPoints);
			}
			catch (Exception ex)
			{
				if (plugin != null)
					plugin.CallGoogleFail(ex);
			}
		}

		/// <summary>
		/// Событие нажатия кнопки мыши
		/// </summary>
		/// <param name="TargetObject">Целевой объект</param>
		/// <param name="r">Параметры мыши</param>
		private void pGE_mouseDown(GEwinObject TargetObject, GEMouseEventArgs r)
		{
			// Records the time of the marker click and clears pClick, so a mouse-up ending this
			// click inserts no point.
			pPointClick = DateTime.Now;
			pClick = Point.Empty;
		}

		/// <summary>
		/// Начать редактирование путевых точек
		/// </summary>
		public void BeginEdit()
		{
			// Only the markers are removed; the track subscriptions stay, and PointAdded ignores
			// new points until EndEdit because docPoints becomes null.
			if (docPoints == null) return;
			try
			{
				GeEditorPosToolPoint[] vals = new GeEditorPosToolPoint[pointMap.Count];
				pointMap.Values.CopyTo(vals, 0);
				plugin.Plugin.getFeatures().removeChild(docPoints);
				docPoints.release();
				pointMap.Clear();
				docPoints = null;
				foreach (GeEditorPosToolPoint pp in vals)
				{
					// Each marker leaves the id table and loses its mouse handler before
					// Dispose(false), as in Dispose.
					plugin.objectsIDTable.Remove(pp.GooglePointID);
					pp.mouseDown -= handlerPointDown;
					pp.Dispose(false);
				}
			}
			catch (Exception ex)
			{
				if (plugin != null)
					plugin.CallGoogleFail(ex);
			}
		}
		/// <summary>
		/// Завершить редактирование путевых точек
		/// </summary>
		public void EndEdit()
		{
			// Rebuilds every marker from the current track. It must follow BeginEdit: otherwise
			// pointMap.Add throws on a point that is already present, and ConstructDoc reports
			// that through CallGoogleFail.
			ConstructDoc();
		}
		private void pGE_OnPointSelectChange(Data.Track.AltitudePoint p)
		{
			// Clearing pClick keeps the mouse-up of this selection click from inserting a point;
			// the Ctrl and Shift state is copied from the marker before listeners are told.
			pClick = Point.Empty;
			selCntrl = pointMap[p].SelectingKeyControl;
			selShift = pointMap[p].SelectingKeyShift;
			if (OnAltitudePointSelection != null)
			{
				OnAltitudePointSelection(p);
			}
		}
		/// <summary>
		/// Слои отображаются
		/// </summary>
		private bool visible = true;
		/// <summary>
		/// Слой с путевыми точками виден
		/// </summary>
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				// An unchanged value returns early; otherwise the document's visibility is set,
				// and a failure, for example while docPoints is null, goes to CallGoogleFail.
				if (visible == value) return;
				visible = value;
				try
				{
					if (visible)
					{
						docPoints.setVisibility((short)1);
                   }
                    else
                    {
                        docPoints.setVisibility((short)0);
                    }
                }
                catch (Exception ex)
                {
                    if (plugin != null)
                        plugin.CallGoogleFail(ex);
                }
            }
        }

        #region экранные события создания новых точек
        private void menuStart_Click(object sender, EventArgs e)
        {
            // Each menu item inserts at the right-click spot with its own mode, whatever
            // InsertingMode is, and clears menuPoint so a repeated click does nothing.
            if (menuPoint == null) return;
            InsertPoint(menuPoint, AltitudePointsInsertingMode.onStart);
            menuPoint = null;
        }

        private void menuTrack_Click(object sender, EventArgs e)
        {
            if (menuPoint == null) return;
            InsertPoint(menuPoint, AltitudePointsInsertingMode.onTrack);
            menuPoint = null;
        }

        private void menuEnd_Click(object sender, EventArgs e)
        {
            if (menuPoint == null) return;
            InsertPoint(menuPoint, AltitudePointsInsertingMode.onEnd);
            menuPoint = null;
        }

        /// <summary>
        /// Обработчик нажатия кнопки мыши на экране
        /// </summary>
        /// <param name="TargetObject">целевой объект</param>
        /// <param name="r">координаты</param>
        protected virtual void ScreenWin_mouseDown(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            // While hidden, screen clicks neither insert points nor change the step flags.
            if (!visible) return;
            // With movingChange false, movingNewStep is armed so the next geometry change raises
            // the step event; with movingChange true it is cleared.
            if (movingChange)
            {
                movingNewStep = false;
            }
            else
            {
                movingNewStep = true;
            }
            double mlsec = 0;
            DateTime now = DateTime.Now;
            TimeSpan span = now.Subtract(pPointClick);
            mlsec = span.TotalMilliseconds;
            // A screen mouse-down within 10 ms of a marker mouse-down belongs to the same click
            // and is ignored. Example: marker down at t and screen down at t+4 ms gives mlsec 4,
            // so the method returns.
            if (mlsec < 10 && mlsec >= 0) return;
            if (r.button == MouseButtons.Right)
            {
                // Right-click opens the insertion menu at the client coordinates and keeps the
                // event for the menu handlers; pClick is not updated.
                menuScreen.Show(plugin.GoogleWin, new System.Drawing.Point(r.clientX, r.clientY));
                menuPoint = r;
                return;
            }
            // Only an Alt-press records pClick; any other press sets it to Point.Empty.
            if (r.altKey == 1)
            {
                if (DateTime.Now.Subtract(pPointClick).TotalMilliseconds < 10)
                {
                    pClick = Point.Empty;
                    return;
                }
                pClick = new Point(r.screenX, r.screenY);
            }
            else
            {
                pClick = Point.Empty;
            }
        }

        /// <summary>
        /// Обработчик отпускания кнопки мыши на экране
        /// </summary>
        /// <param name="TargetObject">целевой объект</param>
        /// <param name="r">координаты</param>
        protected virtual void ScreenWin_mouseUp(GEwinObject TargetObject, GEMouseEventArgs r)
        {
            if (!visible) return;
            // The deferred step event for movingChange true is raised on release, before any
            // insertion check.
            if (movingNewStep && movingChange)
            {
                movingNewStep = false;
                if (OnStepCreatedAction != null)
                {
                    OnStepCreatedAction(this, null);
                }
            }
            // The release must be within 10 pixels on both axes. Example: press at (500,300) and
            // release at (505,308) gives 5 and 8, so a point is inserted; release at (512,300)
            // gives 12, so nothing happens.
            if (Math.Abs(r.screenX - pClick.X) > 10 || Math.Abs(r.screenY - pClick.Y) > 10) return;
            // No new point is inserted while a road search for the previous one is still pending.
            if (this.roadFinding) return;

            InsertPoint(r, this.insertMode);
        }

        private void InsertPoint(GEMouseEventArgs r, AltitudePointsInsertingMode iMode)
        {
            Data.Track.AltitudePoint nap = null;
            // dist is the value passed to AltitudePoint as the new point's Distance, built from
            // GPSCalc.GetDistance multiplied by 1000.
            double dist = 0;
            switch (iMode)
            {
                case AltitudePointsInsertingMode.none:
                    return;
                case AltitudePointsInsertingMode.onEnd:
                    // In every mode an empty track gets a first point at distance 0.
                    if (track.AltitudePoints.Count == 0)
                    {
                        nap = new Data.Track.AltitudePoint(0, r.altitude);
                        nap.SetLanLon(r.latitude, r.longitude, r.altitude);
                        track.AltitudePoints.Add(nap);
                    }
                    else
                    {
                        Data.Track.AltitudePoint last = track.AltitudePoints[track.AltitudePoints.Count - 1];
                        // Example: last Distance 1500 and GetDistance 0.25 give dist 1500 + 250 =
                        // 1750 for the new point.
                        dist = last.Distance + Data.GPSCalc.GetDistance(last.Latitude, last.Longitude, r.latitude, r.longitude) * 1000;
                        nap = new Data.Track.AltitudePoint(dist, r.altitude);
                        nap.SetLanLon(r.latitude, r.longitude, r.altitude);
                        track.AltitudePoints.Add(nap);
                    }
                    break;
                case AltitudePointsInsertingMode.onStart:
                    if (track.AltitudePoints.Count == 0)
                    {
                        nap = new Data.Track.AltitudePoint(0, r.altitude);
                        nap.SetLanLon(r.latitude, r.longitude, r.altitude);
                        track.AltitudePoints.Add(nap);
                    }
                    else
                    {
                        Data.Track.AltitudePoint last = track.AltitudePoints[0];
                        // The new point gets distance 0 and every other point is moved by the
                        // first point's distance plus the gap. Example: first at 0 and gap 0.2
                        // make each existing Distance grow by 200.
                        dist = last.Distance + Data.GPSCalc.GetDistance(last.Latitude, last.Longitude, r.latitude, r.longitude) * 1000;
                        nap = new Data.Track.AltitudePoint(0, r.altitude);
                        nap.SetLanLon(r.latitude, r.longitude, r.altitude);
                        track.AltitudePoints.Add(nap);
                        foreach (Data.Track.AltitudePoint p in track.AltitudePoints)
                        {
                            if (p != nap) p.Distance = p.Distance + dist;
                        }
                    }
                    break;
                case AltitudePointsInsertingMode.onTrack:
                    if (track.AltitudePoints.Count == 0)
                    {
                        nap = new Data.Track.AltitudePoint(0, r.altitude);
                        nap.SetLanLon(r.latitude, r.longitude, r.altitude);
                        track.AltitudePoints.Add(nap);
                    }
                    else if (track.AltitudePoints.Count == 1)
                    {
                        Data.Track.AltitudePoint last = track.AltitudePoints[track.AltitudePoints.Count - 1];
                        dist = last.Distance + Data.GPSCalc.GetDistance(last.Latitude, last.Longitude, r.latitude, r.longitude) * 1000;
                        nap = new Data.Track.AltitudePoint(dist, r.altitude);
                        nap.SetLanLon(r.latitude, r.longitude, r.altitude);
                        track.AltitudePoints.Add(nap);
                    }
                    else
                    {
                        // With two or more points the track supplies the nearest point for the
                        // click, which takes the clicked altitude and is then added.
                        nap = track.GetNearestPoint(r.latitude, r.longitude, true);
                        nap.Altitude = r.altitude;
                        track.AltitudePoints.Add(nap);
                    }
                    // onTrack raises the step event and returns here, so road snapping never
                    // applies to this mode.
                    if (OnStepCreatedAction != null)
                    {
                        OnStepCreatedAction(this, null);
                    }
                    return;
            }
            // With road snapping the step event waits for the FindControl callback; without it, it
            // is raised at once.
            if (this.insertRoadPin)
            {
                int index = track.AltitudePoints.IndexOf(nap);
                if (this.insertRoadPolyLine) {
                    // A lone point has no neighbour to route from, so only the nearest road point
                    // is requested.
                    if (track.AltitudePoints.Count == 1) {
                        plugin.FindControl.GetNearestRoadPoint(nap.Latitude, nap.Longitude, new EventHandler(OnPointRoadFound));
                    } else {
                        // A point that is not first is routed from its predecessor; a point at
                        // index 0 is routed to the second point.
                        if (index > 0) {
                            Data.Track.AltitudePoint prev = track.AltitudePoints[index - 1];
                            plugin.FindControl.GetRoadLine(prev.Latitude, prev.Longitude, nap.Latitude, nap.Longitude, new EventHandler(OnPointRoadPolylineFound));
                        } else {
                            Data.Track.AltitudePoint next = track.AltitudePoints[1];
                            plugin.FindControl.GetRoadLine(nap.Latitude, nap.Longitude, next.Latitude, next.Longitude, new EventHandler(OnPointRoadPolylineFound));
                        }
                    }
                } else {
                    plugin.FindControl.GetNearestRoadPoint(nap.Latitude, nap.Longitude, new EventHandler(OnPointRoadFound));
                }
                // The point and the pending flag are stored for the callback, which clears both
                // when it finishes.
                this.pntRoad = nap;
                this.roadFinding = true;
            } else {
                if (OnStepCreatedAction != null) OnStepCreatedAction(this, null);
            }
        }

        /// <summary>
        /// Replaces the straight segment between the new point and its neighbour with the road
        /// route, giving each route vertex ground altitude and a cumulative distance. All work
        /// happens between BeginEdit and EndEdit of both the layer and AltitudePoints, so the
        /// markers are rebuilt once at the end.
        /// </summary>
        private void OnPointRoadPolylineFound(object sender, EventArgs e)
        {
            try
            {
                // A null or empty route only clears the pending state; the point stays where it
                // was clicked.
                if (plugin.FindControl.RoadPolyLine == null)
                {
                    this.pntRoad = null;
                    this.roadFinding = false;
                    return;
                }
                if (plugin.FindControl.RoadPolyLine.Length == 0)
                {
                    this.pntRoad = null;
                    this.roadFinding = false;
                    return;
                }
                // index greater than 0 means the point was routed from its predecessor; otherwise
                // it was routed to the second point.
                int index = track.AltitudePoints.IndexOf(pntRoad);
                List<Data.Track.AltitudePoint> points = new List<Data.Track.AltitudePoint>();
                if (index > 0)
                {
                    if (OnPolyLineConstructStart != null) OnPolyLineConstructStart(this, null);
                    Data.Track.AltitudePoint prev = track.AltitudePoints[index - 1];
                    double dist = prev.Distance;
                    foreach (UI.GE_Finder.GPSPolyLinePoint p in plugin.FindControl.RoadPolyLine)
                    {
                        // Route vertices equal to either end point are skipped, so no duplicate
                        // point is created at the ends.
                        if (p.Latitude == prev.Latitude && p.Longitude == prev.Longitude) continue;
                        if (p.Latitude == pntRoad.Latitude && p.Longitude == pntRoad.Longitude) continue;
                        // Distances add up along the route: each vertex is measured from the
                        // previous one and prev moves forward each step.
                        dist = dist + Data.GPSCalc.GetDistance(prev.Latitude, prev.Longitude, p.Latitude, p.Longitude) * 1000;
                        Data.Track.AltitudePoint np = new Data.Track.AltitudePoint(dist, plugin.Globe.GEGlobe.getGroundAltitude(p.Latitude, p.Longitude));
                        np.SetLanLon(p.Latitude, p.Longitude, np.Altitude);
                        prev = np;
                        points.Add(np);
                    }
                    // The last route vertex becomes the new point's place and distance and is
                    // taken off the list, so only the inner vertices are added as new points.
                    Data.Track.AltitudePoint last = points[points.Count - 1];
                    points.Remove(last);
                    pntRoad.SetLanLon(last.Latitude, last.Longitude, last.Altitude);
                    this.pntRoad.Distance = last.Distance;
                    BeginEdit();
                    track.AltitudePoints.BeginEdit();
                    for (int i = 0; i < points.Count; i++)
                    {
                        Data.Track.AltitudePoint np = points[i];
                        track.AltitudePoints.Add(np);
                        // progress is i/(Count-1) - 0.05, so with 5 points it runs -0.05, 0.2,
                        // 0.45, 0.7, 0.95 before being set to 1.
                        this.progress = (double)i / (double)(points.Count - 1) - 0.05;
                        if (onProgress != null) onProgress(this, null);
                    }
                    track.AltitudePoints.EndEdit();
                    EndEdit();
                    this.progress = 1;
                    if (onProgress != null) onProgress(this, null);
                    if (OnPolyLineConstructEnd != null) OnPolyLineConstructEnd(this, null);
                }
                else
                {
                    if (OnPolyLineConstructStart != null) OnPolyLineConstructStart(this, null);
                    // Here the new point is first and the route runs from it to the current second
                    // point, which is not copied.
                    Data.Track.AltitudePoint next = track.AltitudePoints[1];
                    Data.Track.AltitudePoint prev = pntRoad;
                    double dist = prev.Distance;
                    foreach (UI.GE_Finder.GPSPolyLinePoint p in plugin.FindControl.RoadPolyLine)
                    {
                        if (p.Latitude == next.Latitude && p.Longitude == next.Longitude) continue;
                        if (p.Latitude == prev.Latitude && p.Longitude == prev.Longitude) continue;
                        dist = dist + Data.GPSCalc.GetDistance(prev.Latitude, prev.Longitude, p.Latitude, p.Longitude) * 1000;
                        Data.Track.AltitudePoint np = new Data.Track.AltitudePoint(dist, plugin.Globe.GEGlobe.getGroundAltitude(p.Latitude, p.Longitude));
                        np.SetLanLon(p.Latitude, p.Longitude, np.Altitude);
                        prev = np;
                        points.Add(np);
                    }
                    // The first route vertex becomes the new point's place; its Distance is left
                    // as it was.
                    Data.Track.AltitudePoint first = points[0];
                    points.Remove(first);
                    pntRoad.SetLanLon(first.Latitude, first.Longitude, first.Altitude);
                    BeginEdit();
                    track.AltitudePoints.BeginEdit();
                    if (points.Count > 0)
                    {
                        Data.Track.AltitudePoint last = points[points.Count - 1];
                        // Points after the inserted route are moved so the second point follows
                        // the last route vertex. Example: last vertex at 800 and gap 0.1 give 900;
                        // with the second point at 500 the offset is 400.
                        double lastDistance = last.Distance + Data.GPSCalc.GetDistance(last.Latitude, last.Longitude, track.AltitudePoints[1].Latitude, track.AltitudePoints[1].Longitude) * 1000;
                        double offset = lastDistance - track.AltitudePoints[1].Distance;
                        this.progress = 0;
                        // Each point except the new one is moved by offset, and progress grows by
                        // 0.95 divided by the point count per point.
                        foreach (Data.Track.AltitudePoint p in track.AltitudePoints)
                        {
                            if (p != pntRoad) p.Distance = p.Distance + offset;
                            progress = progress + 0.95 / track.AltitudePoints.Count;
                            if (onProgress != null) onProgress(progress, null);
                        }
                        for (int i = 0; i < points.Count; i++)
                        {
                            Data.Track.AltitudePoint np = points[i];
                            track.AltitudePoints.Add(np);
                            this.progress = (double)i / (double)(points.Count - 1) - 0.05;
                            if (onProgress != null) onProgress(this.progress, null);
                        }
                    }
                    track.AltitudePoints.EndEdit();
                    EndEdit();
                    this.progress = 1;
                    if (onProgress != null) onProgress(this, null);
                    if (OnPolyLineConstructEnd != null) OnPolyLineConstructEnd(this, null);
                }
                // The step event is raised only after the route has been applied without an
                // exception.
                if (OnStepCreatedAction != null) OnStepCreatedAction(this, null);
            }
            catch (Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }
            // The pending state is cleared after the try block, so it is reset even when the work
            // failed.
            this.pntRoad = null;
            this.roadFinding = false;
        }

        /// <summary>
        /// Moves the pending point to the closest of the FindControl results and gives it the
        /// ground altitude there; with no results the point stays where it was clicked.
        /// </summary>
        private void OnPointRoadFound(object sender, EventArgs e)
        {
            try
            {
                if (plugin.FindControl.FindResults.Count > 0)
                {
                    double lat = plugin.FindControl.FindResults[0].Latitude;
                    double lan = plugin.FindControl.FindResults[0].Longitude;
                    double dist = Data.GPSCalc.GetDistance(lat, lan, this.pntRoad.Latitude, this.pntRoad.Longitude);
                    // Linear search for the minimum distance; result 0 wins unless a later one is
                    // strictly closer.
                    for (int i = 1; i < plugin.FindControl.FindResults.Count; i++)
                    {
                        double d = Data.GPSCalc.GetDistance(plugin.FindControl.FindResults[i].Latitude, plugin.FindControl.FindResults[i].Longitude, this.pntRoad.Latitude, this.pntRoad.Longitude);
                        if (d < dist)
                        {
                            lat = plugin.FindControl.FindResults[i].Latitude;
                            lan = plugin.FindControl.FindResults[i].Longitude;
                            dist = d;
                        }
                    }
                    this.pntRoad.SetLanLon(lat, lan, plugin.Globe.GEGlobe.getGroundAltitude(lat, lan));
                    if (OnStepCreatedAction != null) OnStepCreatedAction(this, null);
                }
            }
            catch (Exception ex)
            {
                if (plugin != null)
                    plugin.CallGoogleFail(ex);
            }
            // Cleared outside the try block, so a failed search does not keep blocking mouse-up
            // insertions.
            this.pntRoad = null;
            this.roadFinding = false;
        }

        #endregion
    }
}
