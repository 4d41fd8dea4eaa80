using System;
using System.Drawing;
using SelraNia.UI.GraphicCombo;

namespace SelraNia.UI.CountryList
{
    /// <summary>
    /// Country id and flag image
    /// </summary>
    public class Country : IGraphicComboItem
    {
        /// <summary>
        /// Country id is the index into the CountryManager name lists; index 0 has no Country, so
        /// valid ids start at 1.
        /// </summary>
        private int cID;

        /// <summary>
        /// Create from country id in appication
        /// </summary>
        /// <param name="cid">country id</param>
        public Country(int cid)
        {
            cID = cid;
        }

        /// <summary>
        /// Application country code
        /// </summary>
        public int CountryCode
        {
            get
            {
                return cID;
            }
        }
        /// <summary>
        /// Country flag image
        /// </summary>
        public Image CountryImage
        {
            get
            {
                // Resolved on every call through Program.Countries; returns null when no flag file
                // was loaded for this id.
                return Program.Countries.GetCountryImage(cID);
            }
        }
        /// <summary>
        /// Long country name acording to application language
        /// </summary>
        public string LongName
        {
            get
            {
                // Null for an id outside 1..names.Count-1, so ToString and DrawString can return
                // null too.
                return Program.Countries.GetCountryName(cID);               
            }
        }
        /// <summary>
        /// Short country name acording to application language
        /// </summary>
        public string ShortName
        {
            get
            {
                return Program.Countries.GetCountryShortName(cID);
            }
        }
        /// <summary>
        /// String conversion return long country name
        /// </summary>
        /// <returns>Long country name</returns>
        public override string ToString()
        {
            // Lets list and combo controls that call ToString show the localized long name.
            return LongName;
        }


        /// <summary>
        /// Image that is shown in the combo control
        /// </summary>
        public Image DrawImage { get { return CountryImage; } }

        /// <summary>
        /// Short user string that is shown in the combo control
        /// </summary>
        public string DrawString { get { return LongName; } }
    }
}
