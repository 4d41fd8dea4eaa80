/*
 * Drives the upgrade dialog through its info page and licence entry while the program's "netSync"
 * slot holds a NetSynchronization made without running any constructor. It then checks that the
 * upgrade ends on the result page with nothing unlocked.
 */
using System.Windows.Forms;
using SelraNia.UI.ExpirationWarning.BuyDialog;
using SelraNia.UI.ExpirationWarning.UpgradeDialog;
using Xunit;

namespace SelraNia.Tests.UIUsersDevices
{
    /// <summary>
    /// The upgrade dialog the subscription gates open: it stays unpaid without the certified
    /// connection and unlocks nothing.
    /// </summary>
    [Collection("UI")]
    public class UpgradeTests
    {
        [Fact]
        public void UpgradeWithoutTheCertifiedConnectionFailsAndUnlocksNothing()
        {
            // GetUninitializedObject gives an instance with all fields at their defaults, so no
            // connection setup runs. SetProgram returns the previous value, and the finally block
            // puts it back.
            object sync = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(global::NetSync.NetSynchronization));
            object old = UiHelp.SetProgram("netSync", sync);
            try
            {
                using (frmUpgradeDialog dlg = new frmUpgradeDialog())
                {
                    dlg.Show();
                    pnlInfoWizzardPanel info = UiHelp.Get<pnlInfoWizzardPanel>(dlg, "pnlInfo");
                    UiHelp.Get<Button>(info, "btnContinue").PerformClick();
                    UiHelp.Get<TextBox>(dlg, "txtLicence").Text = "SUB-0001";
                    UiHelp.Get<Button>(dlg, "btnUpgrade").PerformClick();

                    // "SUB-0001" is only typed text: the result panel shows, while Upgraded and
                    // the saved subscription flag both stay false.
                    Assert.Equal(false, dlg.Upgraded);
                    Assert.True(UiHelp.Get<SelraNia.UI.TrainingUI.Wizzard.WizzardPanel>(dlg, "pnlResult").Visible);
                    Assert.False(ProgramSettings.Default.SubscriptionActive);
                }
            }
            finally
            {
                UiHelp.SetProgram("netSync", old);
            }
        }
    }
}
