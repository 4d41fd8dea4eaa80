/*
 * Shows a training wizard header whose step buttons come from the designer code, and lets callers
 * show or hide the calibration step while keeping the user selection step's number in line.
 */
using System.Windows.Forms;
using System.Resources;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.Section.TrainingProgress
{
    /// <summary>
    /// Represents the header displayed in the training section progress wizzard.
    /// </summary>
    public partial class SectionTrainingWizzardHeader : SelraNia.UI.TrainingUI.Wizzard.WizzardHeader
    {
        public SectionTrainingWizzardHeader()
        {
            InitializeComponent();
        }

        public bool CalibrationStep
        {
            get
            {
                return btnCalibrate.StepVisible;
            }
            set
            {
                // Setting the same value again changes nothing.
                if (value == btnCalibrate.StepVisible)
                    return;

                btnCalibrate.Visible = value;
                // Example: device selection is 1 and calibration is 2, so user selection is 3;
                // without calibration it becomes 2.
                if (value)
                {
                    btnUserSel.StepPosition = 3;
                }
                else
                {
                    btnUserSel.StepPosition = 2;
                }
            }
        }
    }
}
