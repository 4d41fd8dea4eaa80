using System;
using System.Collections.Generic;
using System.Text;

using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using SelraNia.UI.GraphicCombo;

namespace SelraNia.UI.CountryList
{
    /// <summary>
    /// List manager for countries
    /// </summary>
    public class CountryManager : List<Country>
    {
        /// <summary>
        /// Flag images
        /// </summary>
        private ImageList lstImages = new System.Windows.Forms.ImageList();

        /// <summary>
        /// List of countries acording to application language
        /// </summary>
        private List<string> names = new List<string>();

        /// <summary>
        /// List of shorter country names
        /// </summary>
        private List<string> namesShort = new List<string>();

        /// <summary>
        /// Image list for flags
        /// </summary>
        public ImageList Images
        {
            get
            {
                return lstImages;
            }
        }

        /// <summary>
        /// Countries available on Talrodor api server
        /// </summary>
        private List<Data.Track.CountryAPI> apiCountries = new List<Data.Track.CountryAPI>();
        public List<Data.Track.CountryAPI> CountriesAPI
        {
            get
            {
                return apiCountries;
            }
        }

        /// <summary>
        /// Application country names
        /// </summary>
        public string[] CountryNames
        {
            get
            {
                string[] result = new string[names.Count];
                names.CopyTo(result, 0);
                return result;
            }
        }

        /// <summary>
        /// Hide Add from List to protect list usage from external use
        /// </summary>
        /// <param name="c">country to add</param>
        public new void Add(Country c)
        {
        }
        /// <summary>
        /// Remove and Clear do nothing, so the list built in the constructor cannot be changed from
        /// outside.
        /// </summary>
        public new bool Remove(Country c)
        {
            return false;
        }
        new public void Clear()
        {
        }

        /// <summary>
        /// Create from Application localization countries
        /// </summary>
        public CountryManager()
            : base()
        {
            XmlDocument xDoc = new XmlDocument();
            StringReader rData = new StringReader(Resource.countries);
            xDoc.Load(rData);
            rData.Close();

            // Fixed 24x24, 32-bit size: every flag is scaled to this when added, so picker rows
            // stay uniform.
            lstImages.ImageSize = new System.Drawing.Size(24, 24);
            lstImages.ColorDepth = ColorDepth.Depth32Bit;

            // Only the LangType block whose first attribute matches this two-letter code,
            // lower-cased, fills the lists; with no match the manager stays empty.
            string lang = ProgramSettings.Default.LangCode.TwoLetterISOLanguageName;
            XmlNodeList l = xDoc.FirstChild.SelectNodes("LangType");
            foreach (XmlNode lx in l)
            {
                // Every matching block appends, so a second block for the same language would
                // append its entries after the first and shift nothing back.
                if (lx.Attributes[0].InnerText.ToLower().CompareTo(lang) == 0)
                {
                    XmlNode nName = lx.SelectSingleNode("CountryName_" + 0.ToString());
                    XmlNode nCode = lx.SelectSingleNode("CountryCode_" + 0.ToString());
                    // piCount is both the list index and the flag file name, so names[i],
                    // namesShort[i] and flags\i.png stay aligned as long as entries are numbered
                    // without gaps.
                    int piCount = 0;
                    // Stops at the first index missing either a name or a code; later numbered
                    // entries are ignored.
                    while ((nName != null) && (nCode != null))
                    {
                        names.Add(nName.InnerText);
                        namesShort.Add(nCode.InnerText.ToLower());
                        // A missing flag only leaves that id without an image; GetCountryImage
                        // then returns null.
                        if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"flags\" + piCount.ToString()+".png"))
                        {
                            try
                            {
                                Image img = Image.FromFile(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "flags"), piCount.ToString() + ".png"));
                                lstImages.Images.Add(piCount.ToString(), img);
                            }
                            catch
                            {
                                //image is locked or it's not an image
                            }
                        }
                        // Entry 0 is loaded into the name lists but never becomes a Country, so
                        // pickers never list it and the name lookups reject id 0.
                        if(piCount>0)
                            base.Add(new Country(piCount));
                        piCount++;
                        nName = lx.SelectSingleNode("CountryName_" + piCount.ToString());
                        nCode = lx.SelectSingleNode("CountryCode_" + piCount.ToString());
                    }
                }
            }

            // The cached server list from an earlier UpdateApiCountries is read at start-up, so
            // the list is available offline.
            if (File.Exists(Data.Utils.GetDataPath() + "apiCountries.xml"))
            {
                using (StringReader r = new StringReader(File.ReadAllText(Data.Utils.GetDataPath() + "apiCountries.xml")))
                {
                    System.Xml.Serialization.XmlSerializer sx = new System.Xml.Serialization.XmlSerializer(typeof(List<Data.Track.CountryAPI>));

                    try
                    {
                        object o = sx.Deserialize(r);

                        // If the file cannot be read as this list, the empty list stays in place.
                        apiCountries = (o as List<Data.Track.CountryAPI>) ?? apiCountries;
                    }
                    catch { }
                }                          
            }            
        }

        /// <summary>
        /// Update api Countries from the server
        /// </summary>
        public void UpdateApiCountries()
        {
            NetSync.OAuth.OAuthGetCountriesList op = new NetSync.OAuth.OAuthGetCountriesList();
            op.onFinish += new NetSync.OAuth.OAuthOperation.OAuthOperationAction(opCountries_onFinish);
            // Asynchronous: CountriesAPI keeps the old list until opCountries_onFinish runs.
            op.Start();
        }

        void opCountries_onFinish(NetSync.OAuth.OAuthOperation op)
        {
            NetSync.OAuth.OAuthGetCountriesList op2 = (NetSync.OAuth.OAuthGetCountriesList)op;
            // On failure both the cached file and the in-memory list stay unchanged.
            if (op.SuccessFinished)
            {
                try
                {
                    // A failed delete is ignored; WriteAllText below overwrites the file anyway.
                    File.Delete(Data.Utils.GetDataPath() + "apiCountries.xml");
                }
                catch { }

                apiCountries = op2.Countries;

                StringBuilder sb = new StringBuilder();
                using (StringWriter w = new StringWriter(sb))
                {
                    System.Xml.Serialization.XmlSerializer sx = new System.Xml.Serialization.XmlSerializer(typeof(List<Data.Track.CountryAPI>));
                    sx.Serialize(w, apiCountries);
                }

                File.WriteAllText(Data.Utils.GetDataPath() + "apiCountries.xml", sb.ToString());
            }
        }

        /// <summary>
        /// Get application country id from app country shortcut
        /// </summary>
        /// <param name="code">Application country shortcut</param>
        /// <returns>Country id</returns>
        public int GetCountryIDByCode(string code)
        {
            // Codes are stored lower-case, so the lookup ignores case; a null code throws.
            if (namesShort.Contains(code.ToLower()))
                return namesShort.IndexOf(code.ToLower());

            return -1;
        }

        /// <summary>
        /// Get country flag image by country id
        /// </summary>
        /// <param name="cID">country id</param>
        /// <returns>Image or null .. if no image for country id</returns>
        public Image GetCountryImage(int cID)
        {
            // Images are keyed by the id as text, matching the key used when loading flags.
            if (!lstImages.Images.ContainsKey(cID.ToString()))
                return null;
            return lstImages.Images[cID.ToString()];
        }

        /// <summary>
        /// Get application country name from app country id
        /// </summary>
        /// <param name="cID">country id</param>
        /// <returns>Country name or null</returns>
        public string GetCountryName(int cID)
        {
            // Id 0 and out-of-range ids give null instead of throwing.
            if (cID < 1 || cID > names.Count-1)
                return null;
            return names[cID];
        }

        /// <summary>
        /// Get Country by country id
        /// </summary>
        /// <param name="cID">Country id</param>
        /// <returns>Country</returns>
        public Country GetCountryByCountryID(int cID)
        {
            // Linear scan; returns null for id 0 because no Country exists for it.
            foreach (Country c in this)
            {
                if (c.CountryCode == cID)
                    return c;
            }
            return null;
        }

        /// <summary>
        /// Get application country shortcut from app country name
        /// </summary>
        /// <param name="cID">country id</param>
        /// <returns>Country shrtcut or null</returns>
        public string GetCountryShortName(int cID)
        {
            if (cID < 1 || cID > names.Count - 1)
                return null;
            return namesShort[cID];
        }
    }

    /// <summary>
    /// Compare method for country list sorting
    /// </summary>
    public class CountrySorter : IComparer<Country>
    {
        public int Compare(Country a, Country b)
        {
            // Ordinal of the culture-sensitive CompareTo; a null LongName on a throws.
            return a.LongName.CompareTo(b.LongName);
        }
    }
}
