/*
 * Holds one workout profile in the old format: name, description, lock flag, a single control
 * mode, media entries and its section list. Every part is exposed to XML serialisation. The
 * control mode is also pushed into the section list.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Net.Json;
using Data;

namespace Training.Section
{
    /// <summary>
    /// Callback type that takes an old-format profile.
    /// </summary>
    public delegate void SectionsProfileOldAction(SectionsProfile_Old p);

    /// <summary>
    /// Workout profile of the old workouts file (SectionsProfiles.xml): one target kind per
    /// section field; read at start-up and turned into SectionsProfile by
    /// SectionsProfileList_Old.ConvertToNew.
    /// </summary>
    public class SectionsProfile_Old
    {
        private string name;
        private string description;
        private bool locked;
        private SectionControlType type;
        /// <summary>
        /// Created with the profile and never replaced, so Sections and Media have only getters;
        /// XmlSerializer fills such collections by adding to the existing instances.
        /// </summary>
        protected SectionsList_Old sections = new SectionsList_Old();
        private System.Collections.Generic.List<SectionProfileMediaInfo> media = new System.Collections.Generic.List<SectionProfileMediaInfo>();

        public SectionsProfile_Old()
        {
        }

        /// <summary>
        /// Goes through the SectionsMode setter so that the section list gets the same mode.
        /// </summary>
        public SectionsProfile_Old(SectionControlType t)
        {
            SectionsMode = t;
        }

        [XmlElement]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [XmlElement]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        [XmlElement]
        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        [XmlElement]
        public SectionControlType SectionsMode
        {
            get { return type; }
            // Keeps the list's Type in step with the profile's mode; the list is updated before
            // the field.
            set { sections.Type = value; type = value; }
        }

        [XmlArray]
        public System.Collections.Generic.List<SectionProfileMediaInfo> Media
        {
            get { return media; }
        }

        [XmlArray]
        public SectionsList_Old Sections
        {
            get { return sections; }
        }
    }
}
