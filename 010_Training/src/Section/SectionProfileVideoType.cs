/*
 * Sorts a section profile's video by its source, each with a fixed number from 1.
 */
namespace Training.Section
{
    public enum SectionProfileVideoType
    {
        SufferFest = 1,
        RealRides = 2,
        CycleFilm = 3,
        EpicRides = 4,
        RideFit = 5,
        Other = 6,        
    }
}
