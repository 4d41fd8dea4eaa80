using System.Xml.Serialization;

namespace Training.Section
{
    public delegate void SectionProfileMediaInfoAction(SectionProfileMediaInfo s);

    /// <summary>
    /// Media kinds attached to a profile.
    /// </summary>
    public enum SectionMediaType
    {
        Video,
        Sound,
    }
}
