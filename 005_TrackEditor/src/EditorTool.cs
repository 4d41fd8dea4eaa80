/*
 * Base for editor tools: holds the owning controller given at construction, a units setting and an
 * active flag; subclasses override Units and Active to push changes on to their map objects.
 */
using Data;

namespace TrackEditor
{
    public abstract class EditorTool
    {
        protected TrackEditorController editor;
        public TrackEditorController Editor
        {
            get { return editor; }
        }
        public virtual void Dispose()
        {

        }
        protected bool active;

        protected ProgramDataUnits unit;
        public virtual ProgramDataUnits Units
        {
            get { return unit; }
            set { unit = value; }
        }
        public virtual bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public EditorTool(TrackEditorController e)
        {
            editor = e;
        }
    }
}
