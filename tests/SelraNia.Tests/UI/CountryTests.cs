using System;
using System.Drawing;
using System.Globalization;
using System.IO;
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
                    b.Save(Path.Combine(dir, "5.png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            CultureInfo lang = ProgramSettings.Default.LangCode;
            try
            {
                ProgramSettings.Default.LangCode = new CultureInfo("en");
                CountryManager countries = new CountryManager();

                Assert.Equal("Australia", countries.GetCountryName(5));
                Assert.Equal(5, countries.GetCountryIDByCode(countries.GetCountryShortName(5).ToUpper()));
                Assert.Equal(5, countries.GetCountryByCountryID(5).CountryCode);
                // Entry 0 is no country, and only the countries with a flag file get an image.
                Assert.Null(countries.GetCountryByCountryID(0));
                Assert.Null(countries.GetCountryName(0));
                Assert.NotNull(countries.GetCountryImage(5));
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
    }
}
