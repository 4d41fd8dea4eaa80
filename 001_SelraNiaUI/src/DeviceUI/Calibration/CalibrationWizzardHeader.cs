using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.DeviceUI.Calibration
{
    /// <summary>
    /// The five steps of the PowerBeam calibration in the order frmPowerBeamCalibration indexes
    /// them: 0 prepare, 1 start, 2 progress, 3 coast down, 4 result. Only the first step is enabled
    /// until the wizard reaches the others.
    /// </summary>
    public class CalibrationWizzardHeader : WizzardHeader
    {
        public CalibrationWizzardHeader()
        {
            string[] steps = { "Prepare", "Start", "Speed up", "Coast down", "Result" };
            for (int i = 0; i < steps.Length; i++)
            {
                WizzardButton b = new WizzardButton();
                b.Text = steps[i];
                b.Name = "btnStep" + i;
                b.StepPosition = i;
                b.StepEnabled = i == 0;
                this.Controls.Add(b);
            }
        }
    }
}
