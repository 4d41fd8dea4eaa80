using Training.Profile;
using Video.D3DFull.MultiTraininingScene;

namespace Video
{
    /// <summary>
    /// A route's video with the multi-training scene over it: the riders' boxes and the scene's
    /// buttons, laid out by the definition. The scene is drawn by the video renderer once it
    /// hands its device over (Init); none does here.
    /// </summary>
    public class TrackVideoTrainingMulti : TrackVideo
    {
        private MultiTrainingScene scene;

        public TrackVideoTrainingMulti(ProfileTraining training, MultiTrainingSceneDefinition definition)
        {
            scene = new MultiTrainingScene(this, training, definition);
        }

        protected override void Dispose(bool disposing)
        {
            if (scene != null)
            {
                scene.Dispose();
                scene = null;
            }
            base.Dispose(disposing);
        }
    }
}
