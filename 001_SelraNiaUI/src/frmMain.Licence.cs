using System;
using System.Windows.Forms;
using NetSync;
using NetSync.Operations;
using SelraNia.UI.Dialog;
using SelraNia.UI.ExpirationWarning.BuyDialog;
using SelraNia.UI.TrainingUI.Demo;
using SelraNia.UI.TrainingUI.Profile;
using SelraNia.UI.TrainingUI.Profile.Presentation;

namespace SelraNia.UI
{
    /// <summary>
    /// The licence of the main window: its entries Activation, Deactivation and Buy, and the demo
    /// dialog (frmDemo) that comes instead of a training while the program is not activated. The
    /// licence is the web service's certification's alone: nothing here unlocks anything.
    /// </summary>
    public partial class frmMain
    {
        private NetCertification activation;

        partial void InitLicence()
        {
            AddScreenButton(Resource.menuActivation, delegate { Activation(); });
            AddScreenButton(Resource.menuDeactivation, delegate { Deactivation(); });
            AddScreenButton(Resource.MnuButtonBuy, delegate { Buy(); });
        }

        /// <summary>
        /// The certification refused the licence (or it expired): the demo dialog comes instead of
        /// the training and its choice is followed. True when the training is not to start.
        /// </summary>
        private bool TrainingActivationNeed()
        {
            if (!Program.NetControl.ActivationFailed && !Program.NetControl.LicenceExpired)
                return false;
            frmDemo dlg = new frmDemo();
            dlg.Text = Resource.TrainingActivationNeedTitle;
            dlg.DialogTitle = Resource.TrainingActivationNeedTitle;
            dlg.DialogText = Resource.TrainingActivationNeedText;
            dlg.DialogHelpText = Resource.TrainingActivationNeedHelp;
            dlg.ShowDialog(this);
            dlg.Dispose();
            switch (dlg.Result)
            {
                case frmDemo.DemoDialogresult.DemoTraining:
                    Data.Track.Track demo = dlg.DemoTrack;
                    ShowTraining(delegate { return new ProfileTrainingPanel(Program.Devices.TalroDorManager, demo); });
                    break;
                case frmDemo.DemoDialogresult.Interval:
                    ShowTraining(delegate { return new PresentationProfileTrainingPanel(Program.Devices.TalroDorManager); });
                    break;
                case frmDemo.DemoDialogresult.Buy:
                    Buy();
                    break;
                case frmDemo.DemoDialogresult.Activation:
                    Activation();
                    break;
                default:
                    ShowScreen(this.pnlTrainingSelect);
                    break;
            }
            return true;
        }

        /// <summary>
        /// The serial number is kept (SerialNumber) and the licence certified again; the
        /// certification's answer is told when it comes.
        /// </summary>
        private void Activation()
        {
            using (RENVEVIADialogTextInput dlg = new RENVEVIADialogTextInput())
            {
                dlg.DialogTitle = Resource.menuActivation;
                dlg.Text = Resource.menuActivation;
                dlg.DialogText = Resource.TrainingActivationNeedHelp;
                dlg.DialogHelpText = GetConnectStatus();
                dlg.DialogButtonsFormat = RENVEVIADialogButton.OK | RENVEVIADialogButton.Cancel;
                dlg.DialogInputText = ProgramSettings.Default.SerialNumber;
                if (dlg.ShowDialog(this) != DialogResult.OK || String.IsNullOrEmpty(dlg.DialogInputText))
                    return;
                ProgramSettings.Default.SerialNumber = dlg.DialogInputText.Trim();
                ProgramSettings.Default.Save();
                if (Data.PCIdentificator.CurrentID != null)
                    Data.PCIdentificator.CurrentID.SerialNumber = ProgramSettings.Default.SerialNumber;
            }
            this.activation = Program.NetControl.Recertificate();
            this.activation.Finished += new NetOperationAction(activation_Finished);
            UpdateStatus();
        }

        private void activation_Finished(NetOperation op)
        {
            if (this.IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NetOperationAction(activation_Finished), op);
                return;
            }
            if (op != this.activation)
                return;
            this.activation = null;
            UpdateStatus();
            ShowMessage(Resource.menuActivation, Program.NetControl.Certificated ? Resource.ConnectStatusFinished : op.ErrorDescription,
                GetConnectStatus(), RENVEVIADialogButton.OK);
        }

        /// <summary>
        /// Asks the web service to free the licence of this computer; without the certification
        /// the service is not asked and the status says why.
        /// </summary>
        private void Deactivation()
        {
            NetLicenceDeactivation op = new NetLicenceDeactivation();
            op.Finished += new NetOperationAction(deactivation_Finished);
            Program.NetControl.Operations.Add(op);
        }

        private void deactivation_Finished(NetOperation op)
        {
            if (this.IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NetOperationAction(deactivation_Finished), op);
                return;
            }
            if (!op.IsError)
                Program.NetControl.Recertificate();
            UpdateStatus();
            ShowMessage(Resource.menuDeactivation, op.IsError && Program.NetControl.Certificated ? op.ErrorDescription : GetConnectStatus(),
                op.IsError ? Resource.TrainingActivationNeedHelp : "", RENVEVIADialogButton.OK);
        }

        /// <summary>
        /// The buy page; its Continue goes on to the activation of the bought serial number.
        /// </summary>
        private void Buy()
        {
            bool activate;
            using (frmBuyDialog dlg = new frmBuyDialog())
                activate = dlg.ShowDialog(this) == DialogResult.OK;
            if (activate)
                Activation();
        }
    }
}
