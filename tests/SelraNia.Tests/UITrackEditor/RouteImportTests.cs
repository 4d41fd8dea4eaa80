using System.Windows.Forms;
using SelraNia.Tests.UIUsersDevices;
using SelraNia.UI.Dialog;
using SelraNia.UI.TrackEditorUI.RouteImport;
using SelraNia.UI.TrainingUI.Wizzard;
using Xunit;

namespace SelraNia.Tests.UITrackEditor
{
    /// <summary>
    /// The first page of a route import: the source chosen makes its importer of 002 and offers
    /// only the interfaces that importer reads.
    /// </summary>
    [Collection("UI")]
    public class RouteImportTests
    {
        [Fact]
        public void ChosenSourceMakesItsImporterAndOffersItsInterfaces()
        {
            using (WizzardHeader header = new WizzardHeader())
            using (pnlDeviceSelect page = new pnlDeviceSelect(header))
            {
                Assert.Null(page.selectedImportObject);
                // No interface can be used before a source is chosen (its handler would have no importer).
                Assert.False(page.Controls.Find("btFileChoose", true)[0].Enabled);
                Assert.False(page.Controls.Find("chkInterfaceFILE", true)[0].Enabled);

                ((RadioButton)page.Controls.Find("chkGPX", true)[0]).Checked = true;
                Assert.IsType<DataImport.Gpx.GPXFile>(page.selectedImportObject);
                Assert.True(page.Controls.Find("chkInterfaceFILE", true)[0].Enabled);
                Assert.True(page.Controls.Find("btFileChoose", true)[0].Enabled);
                Assert.False(page.Controls.Find("chkInterfaceBluetooth", true)[0].Enabled);

                ((RadioButton)page.Controls.Find("chkGarmin", true)[0]).Checked = true;
                Assert.IsType<DataImport.Garmin.Garmin>(page.selectedImportObject);
                Assert.Equal(page.selectedImportObject.CanConnectViaUSB, page.Controls.Find("chkInterfaceUSB", true)[0].Enabled);
                // The file dialog takes the importer's filter and opens.
                using (var answer = new SelraNia.Tests.UIUsersDevices.ModalAnswer(f => true, null))
                {
                    SelraNia.Tests.UIUsersDevices.UiHelp.Click(page.Controls.Find("btFileChoose", true)[0]);
                    Assert.Equal(1, answer.Answered);
                }
            }
        }
        [Fact]
        public void GpxFileBecomesANewRoute()
        {
            // More points than a list sorts stably: the route keeps them in the file's order.
            string gpx = System.IO.Path.Combine(TestData.NewDir("Import").FullName, "Ridge.gpx");
            System.Text.StringBuilder pts = new System.Text.StringBuilder();
            for (int i = 0; i < 20; i++)
                pts.AppendFormat("<trkpt lat=\"50.{0:000}\" lon=\"14.0\"><ele>{1}</ele></trkpt>", i, 200 + i);
            System.IO.File.WriteAllText(gpx, "<gpx creator=\"test\"><trk><trkseg>" + pts + "</trkseg></trk></gpx>");
            using (frmRouteImport import = new frmRouteImport())
            {
                import.Show();
                ((RadioButton)import.Controls.Find("chkGPX", true)[0]).Checked = true;
                ((RadioButton)import.Controls.Find("chkInterfaceFILE", true)[0]).Checked = true;
                pnlDeviceSelect page = (pnlDeviceSelect)import.Controls[0];
                // What the file dialog of the page hands the importer.
                page.selectedImportObject.FilePath = new string[] { gpx };
                ((Button)import.Controls.Find("btnNext", true)[0]).PerformClick();

                Assert.Equal(DialogResult.OK, import.DialogResult);
                global::Data.Track.Track t = import.ImportedTrack;
                Assert.Equal("Ridge", t.Name);
                Assert.Equal(20, t.AltitudePoints.Count);
                for (int i = 0; i < 20; i++)
                    Assert.Equal(200 + i, t.AltitudePoints[i].Altitude, 3);
                Assert.InRange(t.Distance, 2100, 2140);
            }
        }
        // A route file without times (KML) chosen in the "any route file" row still becomes the route.
        [Fact]
        public void AnyRouteFileWithoutTimesBecomesARoute()
        {
            string kml = System.IO.Path.Combine(TestData.NewDir("Import").FullName, "Pass.kml");
            System.IO.File.WriteAllText(kml, "<kml xmlns=\"http://www.opengis.net/kml/2.2\"><Placemark><LineString><coordinates>" +
                "14.0,50.0,200 14.0,50.001,205 14.001,50.002,212</coordinates></LineString></Placemark></kml>");
            using (frmRouteImport import = new frmRouteImport())
            using (UiHelp.Answer<RENVEVIADialogInfo>(null))
            {
                import.Show();
                pnlDeviceSelect page = (pnlDeviceSelect)import.Controls[0];
                // What the row's Choose... hands the page after its file dialog.
                page.selectedImportObject = new DataImport.GeneralFileImport.GeneralFileImport();
                page.selectedImportObject.FilePath = new string[] { kml };
                ((Button)import.Controls.Find("btnNext", true)[0]).PerformClick();

                Assert.Equal(DialogResult.OK, import.DialogResult);
                Assert.Equal("Pass", import.ImportedTrack.Name);
                Assert.Equal(3, import.ImportedTrack.AltitudePoints.Count);
            }
        }
    }
}
