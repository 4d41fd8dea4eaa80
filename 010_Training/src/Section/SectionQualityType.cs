/*
 * Rates a section as user, certified or system, each with a fixed number.
 */
using System.Xml.Serialization;

namespace Training.Section
{
    public enum SectionQualityType
    {
        user = 1,
        system = 3,
        certified = 2,
    }
}
