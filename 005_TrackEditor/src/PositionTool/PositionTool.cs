/*
 * Wraps a GeEditorPosToolLayer, which does the map-side editing of track points, and exposes it to
 * the editor. The constructor builds the layer from the controller's Google and Track objects and
 * subscribes to its events. This tool re-raises the layer's progress, polyline start and end, and
 * altitude-point selection events, and hands each step the layer creates to the controller as an
 * EditStep. Editing starts with BeginPointEdit and stops with EndEdit, and Active and Units are
 * passed down to the layer whenever they are set.
 */
using System;
using System.Windows.Forms;
using GoogleEarth.GEObjects;
using GoogleEarth.GEObjects.Editor;
using GoogleEarth;
using Data;
using Data.Track;

namespace TrackEditor.PositionTool
{
    public class PositionTool: EditorTool
    {
        private GeEditorPosToolLayer layer;

        public event EventHandler OnProgress;
        public event EventHandler OnPolyLineConstructStart;
        public event EventHandler OnPolyLineConstructEnd;

        public event AltitudePointAction OnAltitudePointSelection;

        /// <summary>
        /// The units and context menu go straight to the layer; unit is set first so the Units
        /// getter matches what the layer was built with.
        /// </summary>
        public PositionTool(TrackEditorController e, ProgramDataUnits u, ContextMenuStrip menu) : base(e)
        {
            unit = u;
            layer = new GeEditorPosToolLayer(editor.Google, editor.Track, u, menu);
            layer.onProgress += new EventHandler(layer_onProgress);
            layer.OnPolyLineConstructStart += new EventHandler(layer_OnPolyLineConstructStart);
            layer.OnPolyLineConstructEnd += new EventHandler(layer_OnPolyLineConstructEnd);
            layer.OnAltitudePointSelection += new AltitudePointAction(layer_OnAltitudePointSingleSelect);
            layer.OnStepCreatedAction += new EventHandler(layer_OnStepCreatedAction);
        }

        /// <summary>
        /// Each step the layer reports goes to the controller's EditAddStep as an EditStep labelled
        /// with the insert-step menu text.
        /// </summary>
        void layer_OnStepCreatedAction(object sender, EventArgs e)
        {
            editor.EditAddStep(new EditStep(editor, Resource.MenuInsertStep));
        }

        void layer_OnAltitudePointSingleSelect(AltitudePoint p)
        {
            if (OnAltitudePointSelection != null)
                OnAltitudePointSelection(p);
        }

        /// <summary>
        /// Starts editing on the layer, then raises OnPolyLineConstructStart with this tool as
        /// sender; with no layer nothing happens.
        /// </summary>
        public void BeginPointEdit()
        {
            if (layer != null)
            {
                layer.BeginEdit();

                if (OnPolyLineConstructStart != null)
                {
                    OnPolyLineConstructStart(this, null);
                }
            }
        }

        public bool SelectingKeyControl
        {
            get { return layer != null && layer.SelectingKeyControl; }
        }

        public bool SelectingKeyShift
        {
            get { return layer != null && layer.SelectingKeyShift; }
        }

        /// <summary>
        /// Ends the layer's edit, then raises OnPolyLineConstructEnd directly from this tool with
        /// this tool as sender.
        /// </summary>
        public void EndEdit()
        {
            if (layer != null)
            {
                layer.EndEdit();
                if (OnPolyLineConstructEnd != null)
                {
                    OnPolyLineConstructEnd(this, null);
                }
            }
        }

        void layer_OnPolyLineConstructEnd(object sender, EventArgs e)
        {
            if (OnPolyLineConstructEnd != null)
            {
                OnPolyLineConstructEnd(this, null);
            }
        }
        void layer_OnPolyLineConstructStart(object sender, EventArgs e)
        {
            if (OnPolyLineConstructStart != null)
            {
                OnPolyLineConstructStart(this, null);
            }
        }

        /// <summary>
        /// Unlike the other relays, progress passes on the layer's own sender and arguments, so
        /// handlers see the layer as sender.
        /// </summary>
        void layer_onProgress(object sender, EventArgs e)
        {
            if (OnProgress != null)
            {
                OnProgress(sender, e);
            }
        }

        public double Progress
        {
            get
            {
                return layer.Progress;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            layer.Dispose();
        }

        public AltitudePointsInsertingMode InsertingMode
        {
            get { return layer.InsertingMode; }
            set
            {
                layer.InsertingMode = value;
            }
        }

        public bool InsertingToRoads
        {
            get { return layer.InsertingToRoads; }
            set { layer.InsertingToRoads = value; }
        }

        public bool InsertingToRoadsWithPolyline
        {
            get { return layer.InsertingToRoadsWithPolyline; }
            set { layer.InsertingToRoadsWithPolyline = value; }
        }

        /// <summary>
        /// Setting Active also shows or hides the layer's map objects to match.
        /// </summary>
        public override bool Active
        {
            get
            {
                return base.Active;
            }
            set
            {
                
                base.Active = value;
                layer.Visible = active;
            }
        }
        public override ProgramDataUnits Units
        {
            get
            {
                return base.Units;
            }
            set
            {
                base.Units = value;
                layer.Units = unit;
            }
        }
    }
}
