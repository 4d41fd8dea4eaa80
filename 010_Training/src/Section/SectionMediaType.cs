using System.Xml.Serialization;

namespace Training.Section
{
    /// <summary>
    /// Media kinds attached to a profile.
    /// </summary>
    public enum SectionMediaType
    {
        Video,
        Sound,
    }
}
