using System.Collections.Generic;
using Data.Track;

namespace TrackEditor
{
    /// <summary>
    /// One undoable step of the route editor: the route's points as they are after the change,
    /// with the name of the change.
    /// </summary>
    public class EditStep
    {
        private readonly TrackEditorController editor;
        private readonly string name;
        private readonly List<AltitudePoint> altitudePoints = new List<AltitudePoint>();
        private readonly List<InterestingPoint> interestingPoints = new List<InterestingPoint>();
        private readonly List<VideoPoint> videoPoints = new List<VideoPoint>();

        public EditStep(TrackEditorController e, string stepName)
        {
            editor = e;
            name = stepName;
            Data.Track.Track t = e.Track;
            foreach (AltitudePoint p in t.AltitudePoints)
                altitudePoints.Add((AltitudePoint)p.Clone());
            foreach (InterestingPoint p in t.InterestingPoints)
                interestingPoints.Add((InterestingPoint)p.Clone());
            foreach (VideoPoint p in t.VideoPoints)
                videoPoints.Add((VideoPoint)p.Clone());
        }

        /// <summary>
        /// Puts the route's points back as they were in this step (copies, so the step stays as it is).
        /// </summary>
        internal void Restore()
        {
            Data.Track.Track t = editor.Track;

            t.AltitudePoints.BeginEdit();
            t.AltitudePoints.Clear();
            t.AltitudePoints.AddRange(altitudePoints);
            t.AltitudePoints.EndEdit();

            foreach (InterestingPoint p in t.InterestingPoints.ToArray())
                t.InterestingPoints.Remove(p);
            foreach (InterestingPoint p in interestingPoints)
                t.InterestingPoints.Add((InterestingPoint)p.Clone());

            t.VideoPoints.BeginEdit();
            foreach (VideoPoint p in t.VideoPoints.ToArray())
                t.VideoPoints.Remove(p);
            foreach (VideoPoint p in videoPoints)
                t.VideoPoints.Add((VideoPoint)p.Clone());
            t.VideoPoints.EndEdit();
        }
    }
}
