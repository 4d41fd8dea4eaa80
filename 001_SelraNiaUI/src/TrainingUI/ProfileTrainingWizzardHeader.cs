using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI
{
    /// <summary>
    /// The steps of the route training wizard: route, devices, riders, then calibration (one
    /// device that needs it) or pairing riders to devices (several devices), the virtual partner
    /// and the mode. The optional steps are shown or hidden by their properties; the shown ones
    /// are WizzardSteps in this order.
    /// </summary>
    public class ProfileTrainingWizzardHeader : WizzardHeader
    {
        protected WizzardButton btnTrack;
        protected WizzardButton btnDevSel;
        protected WizzardButton btnUserSel;
        protected WizzardButton btnCalibrate;
        protected WizzardButton btnPairing;
        protected WizzardButton btnPartner;
        protected WizzardButton btnMode;

        public ProfileTrainingWizzardHeader()
        {
            btnTrack = AddStep("Route", 1);
            btnDevSel = AddStep("Devices", 2);
            btnUserSel = AddStep("Riders", 3);
            btnCalibrate = AddStep("Calibration", 4);
            btnPairing = AddStep("Pairing", 5);
            btnPartner = AddStep("Partner", 6);
            btnMode = AddStep("Mode", 7);
            btnTrack.StepActive = true;
        }

        private WizzardButton AddStep(string text, int position)
        {
            WizzardButton b = new WizzardButton();
            b.Text = text;
            b.StepPosition = position;
            b.BackColor = System.Drawing.Color.Transparent;
            Controls.Add(b);
            return b;
        }

        public bool CalibrationStep
        {
            get { return btnCalibrate.StepVisible; }
            set { btnCalibrate.Visible = value; }
        }

        public bool UserPairing
        {
            get { return btnPairing.StepVisible; }
            set { btnPairing.Visible = value; }
        }

        public bool VirtualPartnerStep
        {
            get { return btnPartner.StepVisible; }
            set { btnPartner.Visible = value; }
        }
    }
}
