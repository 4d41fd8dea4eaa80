/*
 * Lists the option profiles: user, profile training and track editor.
 */
namespace GoogleEarth.UI
{
    public enum GE_OptionsProfile
    {
        User,
        ProfileTraining,
        TrackEditor
    };
}
