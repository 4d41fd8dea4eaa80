using System;
using System.Windows.Forms;
using SelraNia.UI.Dialog;
using SelraNia.UI.Settings.FirstRun;

namespace SelraNia.UI
{
    /// <summary>
    /// The program's first start: the first-run wizard, before the window's other start
    /// messages.
    /// </summary>
    public partial class frmMain
    {
        partial void ShowFirstRun()
        {
            if (!Program.UserUIFirstStart)
                return;
            using (frmFirstRun frm = new frmFirstRun())
            {
                frm.ActivationClick += delegate { ActivateFromFirstRun(); };
                frm.ShowDialog(this);
            }
        }

        /// <summary>
        /// The activation: the serial number is kept in the settings and the program certifies
        /// again with it (the main window's activation entry, when it comes, takes this place).
        /// </summary>
        private void ActivateFromFirstRun()
        {
            using (RENVEVIADialogTextInput dlg = new RENVEVIADialogTextInput())
            {
                dlg.DialogTitle = Resource.menuActivation;
                dlg.DialogText = Resource.TrainingActivationNeedHelp;
                dlg.DialogButtonsFormat = RENVEVIADialogButton.OK | RENVEVIADialogButton.Cancel;
                if (dlg.ShowDialog(this) != DialogResult.OK || String.IsNullOrEmpty(dlg.DialogInputText))
                    return;
                ProgramSettings.Default.SerialNumber = dlg.DialogInputText.Trim();
                ProgramSettings.Default.Save();
            }
            Data.PCIdentificator.CurrentID = Data.PCIdentificator.GetPCIdentificator(ProgramSettings.Default.SerialNumber, ProgramSettings.Default.SerialNumberMail, ProgramSettings.Default.GeneratedFingerPrint);
            Program.NetControl.Recertificate();
        }
    }
}
