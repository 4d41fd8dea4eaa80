using System.Xml.Serialization;

namespace Training.Section
{
    public delegate void SectionsListItemOldAction(SectionsListItem_Old i);
}
