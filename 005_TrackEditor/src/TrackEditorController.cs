using System.Collections.Generic;
using System.Windows.Forms;
using Data;
using GoogleEarth.UI;

namespace TrackEditor
{
    /// <summary>
    /// The route editor's state: the route being edited, the globe it is drawn on, the position
    /// tool and the undo/redo steps. The first step is the route as the editor got it.
    /// </summary>
    public class TrackEditorController
    {
        public delegate void TrackEdiorControllerAction(TrackEditorController e);

        /// <summary>
        /// Raised after a step is added, undone, redone or the steps are reset.
        /// </summary>
        public event TrackEdiorControllerAction EditStepsChange;

        private readonly GooglePlug google;
        private readonly Data.Track.Track track;
        private readonly PositionTool.PositionTool gpsTool;
        private readonly List<EditStep> steps = new List<EditStep>();
        private int current;

        public TrackEditorController(GooglePlug g, Data.Track.Track t, ProgramDataUnits units, ContextMenuStrip menu)
        {
            google = g;
            track = t;
            steps.Add(new EditStep(this, ""));
            gpsTool = new PositionTool.PositionTool(this, units, menu);
        }

        public GooglePlug Google
        {
            get { return google; }
        }

        public Data.Track.Track Track
        {
            get { return track; }
        }

        public PositionTool.PositionTool GPSTool
        {
            get { return gpsTool; }
        }

        public bool EditUndoEnabled
        {
            get { return current > 0; }
        }

        public bool EditRedoEnabled
        {
            get { return current < steps.Count - 1; }
        }

        /// <summary>
        /// Records a finished change; the steps undone before it can no longer be redone.
        /// </summary>
        public void EditAddStep(EditStep step)
        {
            steps.RemoveRange(current + 1, steps.Count - current - 1);
            steps.Add(step);
            current = steps.Count - 1;
            CallStepsChange();
        }

        public void EditUndo()
        {
            if (!EditUndoEnabled) return;
            current--;
            steps[current].Restore();
            CallStepsChange();
        }

        public void EditRedo()
        {
            if (!EditRedoEnabled) return;
            current++;
            steps[current].Restore();
            CallStepsChange();
        }

        /// <summary>
        /// Returns the route to the state the editor got it in and drops all steps.
        /// </summary>
        public void EditReset()
        {
            EditStep first = steps[0];
            first.Restore();
            steps.Clear();
            steps.Add(first);
            current = 0;
            CallStepsChange();
        }

        private void CallStepsChange()
        {
            if (EditStepsChange != null)
                EditStepsChange(this);
        }
    }
}
