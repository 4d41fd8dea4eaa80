using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using SelraNia.UI.CountryList;
using Xunit;

namespace SelraNia.Tests.UI
{
    [Collection("UI")]
    public class CountryTests
    {
        [Fact]
        public void CountryManagerLoadsTheCountriesOfTheLanguageAndTheirFlags()
        {
            // The manager looks for BaseDirectory + "flags\n.png" and loads Path.Combine(BaseDirectory, "flags"):
            // one folder in the program, two here, where the test host's BaseDirectory has no trailing separator.
            string[] flags = { AppDomain.CurrentDomain.BaseDirectory + "flags", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "flags") };
            foreach (string dir in flags)
            {
                Directory.CreateDirectory(dir);
                using (Bitmap b = new Bitmap(24, 24))
                    b.Save(Path.Combine(dir, "12.png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            CultureInfo lang = ProgramSettings.Default.LangCode;
            try
            {
                ProgramSettings.Default.LangCode = new CultureInfo("en");
                CountryManager countries = new CountryManager();

                Assert.Equal("Austria", countries.GetCountryName(12));
                Assert.Equal(12, countries.GetCountryIDByCode(countries.GetCountryShortName(12).ToUpper()));
                Assert.Equal(12, countries.GetCountryByCountryID(12).CountryCode);
                // Entry n is the country whose ISO code the rider's file keeps for n, both ways.
                global::Data.User.User rider = new global::Data.User.User();
                rider.Country = countries.GetCountryByCountryID(12).CountryCode;
                Assert.Equal(40, rider.CountryISO);
                rider.CountryISO = 840;
                Assert.Equal("United States", countries.GetCountryName(rider.Country));
                // Entry 0 is no country, and only the countries with a flag file get an image.
                Assert.Null(countries.GetCountryByCountryID(0));
                Assert.Null(countries.GetCountryName(0));
                Assert.NotNull(countries.GetCountryImage(12));
                Assert.Null(countries.GetCountryImage(1));

                ProgramSettings.Default.LangCode = new CultureInfo("ja");
                Assert.Empty(new CountryManager());
            }
            finally
            {
                ProgramSettings.Default.LangCode = lang;
                foreach (string dir in flags)
                    if (Directory.Exists(dir))
                        Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// A cut-off cache of the server's countries (apiCountries.xml) leaves the server list
        /// empty, so the program starts and fetches it again.
        /// </summary>
        [Fact]
        public void CutOffCacheOfTheServersCountriesLeavesTheirListEmpty()
        {
            string data = TestData.NewDir("Countries").FullName + Path.DirectorySeparatorChar;
            typeof(global::Data.Utils).GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, data);
            File.WriteAllText(data + "apiCountries.xml", "<ArrayOfCountryAPI><Coun");
            Assert.Empty(new CountryManager().CountriesAPI);
        }
    }
}
