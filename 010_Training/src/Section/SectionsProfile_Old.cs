using System.Windows.Forms;
using System.Xml.Serialization;
using System.Net.Json;
using Data;

namespace Training.Section
{
    public delegate void SectionsProfileOldAction(SectionsProfile_Old p);
}
