/*
 * Says who may see a section, from public to private, numbered 1 to 4.
 */
using System.Xml.Serialization;

namespace Training.Section
{
    public enum SectionSharingType
    {
        publicShare = 1,
        friendsShare = 2,
        ListOfUsersShare = 3,
        privateShare = 4,
    }
}
