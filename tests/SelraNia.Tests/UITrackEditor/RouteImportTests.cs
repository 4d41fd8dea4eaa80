using System.Windows.Forms;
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

                ((RadioButton)page.Controls.Find("chkGPX", true)[0]).Checked = true;
                Assert.IsType<DataImport.Gpx.GPXFile>(page.selectedImportObject);
                Assert.True(page.Controls.Find("chkInterfaceFILE", true)[0].Enabled);
                Assert.True(page.Controls.Find("btFileChoose", true)[0].Enabled);
                Assert.False(page.Controls.Find("chkInterfaceBluetooth", true)[0].Enabled);

                ((RadioButton)page.Controls.Find("chkGarmin", true)[0]).Checked = true;
                Assert.IsType<DataImport.Garmin.Garmin>(page.selectedImportObject);
                Assert.Equal(page.selectedImportObject.CanConnectViaUSB, page.Controls.Find("chkInterfaceUSB", true)[0].Enabled);
            }
        }
    }
}
