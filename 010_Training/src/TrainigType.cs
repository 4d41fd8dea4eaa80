/*
 * Tells a training driven by a profile from one built of sections.
 */
namespace Training
{
    public enum TrainigType
    {
        Profile,
        SectionsTraining,
    }
}
