/*
 * Three distribution values, HOME, Lite and PROFI, with the default underlying values 0, 1 and 2.
 */
namespace SelraNia

{
    public enum ProgramDistribution
    {
        HOME,
        Lite,
        PROFI
    }
}
