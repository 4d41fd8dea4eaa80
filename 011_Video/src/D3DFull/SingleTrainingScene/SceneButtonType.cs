/*
 * Enumerates four scene button kinds: End, Settings, Play and Pause.
 */
namespace Video.D3DFull.SingleTrainingScene
{
    public enum SceneButtonType
    {
        End,
        Settings,
        Play,
        Pause,
    }
}
