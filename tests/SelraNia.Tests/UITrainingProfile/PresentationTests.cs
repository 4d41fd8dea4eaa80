/*
 * Checks that the presentation control window writes its track bars straight into the demo device,
 * and that closing it is refused until ExitEnabled is set.
 */
using System.Linq;
using System.Windows.Forms;
using Device.TestDevice;
using SelraNia.UI.TrainingUI.Profile.Presentation;
using Xunit;

namespace SelraNia.Tests.UITrainingProfile
{
    [Collection("UI")]
    public class PresentationTests
    {
        [Fact]
        public void ControlWindowDrivesTheDemoTrainerAndClosesOnlyWhenAllowed()
        {
            PresentationDevice dev = new PresentationDevice();
            using (frmPresentationControl f = new frmPresentationControl(dev))
            {
                TrackBar[] bars = f.Controls.OfType<TrackBar>().ToArray(); // speed, power, cadence, heart rate
                bars[0].Value = 36;
                bars[1].Value = 321;
                // The speed bar is in km/h while the device holds m/s, so 36 gives 10 (36 / 3.6).
                Assert.Equal(10f, dev.Speed, 3);
                Assert.Equal(321, dev.RealWat);

                f.Show();
                // While ExitEnabled is false, Close leaves the form visible and undisposed.
                f.Close();
                Assert.False(f.IsDisposed);
                Assert.True(f.Visible);
                f.ExitEnabled = true;
                f.Close();
                Assert.True(f.IsDisposed);
            }
        }
    }
}
