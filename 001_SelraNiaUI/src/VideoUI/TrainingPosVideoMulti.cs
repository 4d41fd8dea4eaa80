/*
 * Multi-training variant of the video panel that only swaps the video control for a multi-training
 * scene built from a scene definition.
 */
using Training.Profile;
using Video.D3DFull.MultiTraininingScene;
using Video;
using Training;

namespace SelraNia.UI.VideoUI
{
    public class TrainingPosVideoMulti : TrainingPosVideo
    {
        private MultiTrainingSceneDefinition definition;
        /// <summary>
        /// Stores the definition before InitializeLocal, because CreateVideoControl reads it from
        /// there.
        /// </summary>
        public TrainingPosVideoMulti(ProfileTraining training, ProfileTrainingPosition p, MultiTrainingSceneDefinition definition)
            :
            base()
        {
            this.definition = definition;
            this.training = training;
            track = training.Track;
            pos = p;

            InitializeLocal();


        }

        protected override void CreateVideoControl()
        {
            video = new TrackVideoTrainingMulti(training, definition);
        }

    }
}
