/*
 * Declares the callback type that receives a single SectionsListItem.
 */
using System.Xml.Serialization;
using System.Net.Json;

namespace Training.Section
{
    public delegate void SectionsListItemAction(SectionsListItem i);
}
