/*
 * Tests the importer that hands each listed file to a format reader chosen by the file's extension
 * and gathers all records in file order. Its preview status code reports partial success or
 * failure, and an unknown extension throws instead.
 */
using System;
using System.Linq;
using DataImport;
using Xunit;

namespace SelraNia.Tests.Import
{
    public class GeneralFileImportTests
    {
        // Each file goes to the reader its extension names; the KML route has no start time, so
        // it is left out and the result says so.
        [Fact]
        public void FilesAreReadByExtension()
        {
            using (TempDir dir = new TempDir())
            {
                string bin = System.IO.Path.Combine(dir.Path, "ride.bin");
                // The binary ride is written by the matching writer, so the reader is given a file
                // in exactly the form that writer produces.
                new DataImport.TalroDor.TalroDor().SaveToFile(bin, TalroDorTests.Ride("anna"), 1);
                string gpx = dir.Write("ride.gpx",
                    "<gpx creator=\"test\"><trk><trkseg><trkpt lat=\"50.0\" lon=\"14.0\"><time>2024-05-02T10:00:00Z</time></trkpt>" +
                    "<trkpt lat=\"50.001\" lon=\"14.0\"><time>2024-05-02T10:00:05Z</time></trkpt></trkseg></trk></gpx>");
                string kml = dir.Write("route.kml",
                    "<kml><Placemark><LineString><coordinates>14.0,50.0 14.0,50.001</coordinates></LineString></Placemark></kml>");

                DataImport.GeneralFileImport.GeneralFileImport import = new DataImport.GeneralFileImport.GeneralFileImport();
                import.ClearFiles();
                import.FilePath = new string[] { bin, gpx, kml };

                // Two of the three files give records and the KML one gives none, so the code is
                // −2 rather than 0.
                Assert.Equal(-2, import.PreviewRecords(false));
                Assert.Equal(2, import.Records.Count);
                Assert.Equal(global::Data.DeviceBrands.talrodor, import.Records[0].DeviceTypeId);
                Assert.Equal(3, import.Records[0].Samples.Count);
                // The GPX record takes its device name from the creator attribute.
                Assert.Equal("test", import.Records[1].DeviceName);
                Assert.Equal(2, import.Records[1].Samples.Count);
            }
        }

        [Fact]
        public void UnknownExtensionStopsThePreview()
        {
            using (TempDir dir = new TempDir())
            {
                DataImport.GeneralFileImport.GeneralFileImport import = new DataImport.GeneralFileImport.GeneralFileImport();
                import.FilePath = new string[] { dir.Write("notes.txt", "x") };
                Assert.ThrowsAny<Exception>(() => import.PreviewRecords(false));

                import.ClearFiles();
                import.comm_interface = enumCommInterface.USB;
                // With no files but a USB interface set, the preview returns −1 instead of
                // throwing.
                Assert.Equal(-1, import.PreviewRecords(false));
            }
        }
    }
}
