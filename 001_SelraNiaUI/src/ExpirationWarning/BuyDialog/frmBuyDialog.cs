/*
 * Shows a one-step buy page with the licence type and the prices of a licence extension, fetched
 * in the background. The constructor builds the header and the info panel, then creates the price
 * request, hooks its Finished event, paints the page once and queues the request on
 * Program.NetControl. ShowPrices is the only place the texts are built. It runs once at start and
 * again when the request finishes, and each time it reads the request's current state. Continue
 * ends the dialog with DialogResult OK, and leaving the page only closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NetSync;
using NetSync.Operations;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.ExpirationWarning.BuyDialog
{
    /// <summary>
    /// The buy page (pnlInfoWizzardPanel): this program's licence with the prices of a licence for
    /// 6, 12 and 24 months as the web service gives them (NetLicenceExtensionInfoOperation), and
    /// the demo days of the certification. Continue goes on to the activation of a bought serial
    /// number (DialogResult OK); nothing is bought or unlocked here.
    /// </summary>
    public class frmBuyDialog : Form
    {
        private BuyInfoPanel pnlInfo;
        private NetLicenceExtensionInfoOperation opPrices;

        public frmBuyDialog()
        {
            this.Text = SelraNia.UI.Resource.MnuButtonBuy;
            this.Icon = SelraNia.Resource.univetsystem3;
            this.BackColor = Color.FromArgb(47, 79, 79);
            this.ClientSize = new Size(663, 353);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);

            WizzardHeader header = new WizzardHeader();
            WizzardButton b = new WizzardButton();
            b.Text = SelraNia.UI.Resource.MnuButtonBuy;
            b.StepPosition = 0;
            header.Controls.Add(b);

            pnlInfo = new BuyInfoPanel(header);
            // Setting DialogResult on a modally shown form closes it, so Continue hands OK back to
            // the caller.
            pnlInfo.WizzardStepNext += delegate { this.DialogResult = DialogResult.OK; };
            pnlInfo.WizzardEnd += delegate { Close(); };
            pnlInfo.Dock = DockStyle.Fill;
            this.Controls.Add(pnlInfo);
            header.WizzardSteps[0].StepEnabled = true;
            header.WizzardSteps[0].StepActive = true;
            pnlInfo.Activate();

            // The distribution asked for follows Program.Distribution: PROFI for the PROFI
            // distribution, HOME for any other.
            opPrices = new NetLicenceExtensionInfoOperation(ProgramSettings.Default.SerialNumber,
                Program.Distribution == ProgramDistribution.PROFI
                ? NetLicenceExtensionInfoOperation.ExtensionDistributionInfo.PROFI
                : NetLicenceExtensionInfoOperation.ExtensionDistributionInfo.HOME);
            // Finished is hooked and the page drawn before the request is queued, so even a
            // request that finishes at once still reaches ShowPrices.
            opPrices.Finished += new NetOperationAction(opPrices_Finished);
            ShowPrices();
            Program.NetControl.Operations.Add(opPrices);
        }

        /// <summary>The prices asked of the web service.</summary>
        public NetLicenceExtensionInfoOperation PricesOperation
        {
            get { return opPrices; }
        }

        private void opPrices_Finished(NetOperation op)
        {
            // The request can finish after the form is gone, and then nothing on it is touched.
            if (IsDisposed)
                return;
            // The request may finish on another thread. BeginInvoke runs this handler again on the
            // form's UI thread, where the labels may be changed.
            if (InvokeRequired)
            {
                BeginInvoke(new NetOperationAction(opPrices_Finished), op);
                return;
            }
            ShowPrices();
        }

        /// <summary>
        /// Without the certified connection the service is not asked: the page says why.
        /// </summary>
        private void ShowPrices()
        {
            NetLicenceExtensionInfoOperation.ExtensionDistributionInfo d = opPrices.Distribution;
            string title = (opPrices.TestLicence ? Resource.LicenceTypeTest : Resource.LicenceTypeNormal) + " "
                + (d == NetLicenceExtensionInfoOperation.ExtensionDistributionInfo.PROFI ? Resource.DistributionProfi : Resource.DistributionHome);
            string text;
            // Until the request reports IsFinished, the price area shows the connecting status. On
            // error it shows the service's own description when the connection is certified, and
            // otherwise the main window's connection status.
            if (!opPrices.IsFinished)
                text = SelraNia.UI.Resource.ConnectStatusProgress;
            else if (opPrices.IsError)
                text = Program.NetControl.Certificated ? opPrices.ErrorDescription : frmMain.GetConnectStatus();
            else
            {
                NetLicenceExtensionInfoOperation.ExtensionCurrencyInfo c = NetLicenceExtensionInfoOperation.ExtensionCurrencyInfo.EUR;
                // Prices are asked for in CZK when the program's language is Czech ("cs") and in
                // EUR otherwise.
                if (ProgramSettings.Default.LangCode.TwoLetterISOLanguageName.ToLower() == "cs")
                    c = NetLicenceExtensionInfoOperation.ExtensionCurrencyInfo.CZK;
                text = "";
                string[] periods = { Resource.Period6, Resource.Period12, Resource.Period24 };
                // The index i is cast to ExtensionPeriodInfo, so the three labels must stay in the
                // order of that enum's first three values. A price of 49 prints as "49.00"
                // followed by the currency's enum name, one line per period.
                for (int i = 0; i < periods.Length; i++)
                    text += String.Format("{0}: {1:0.00} {2}\n", periods[i],
                        opPrices.GetPrice(c, (NetLicenceExtensionInfoOperation.ExtensionPeriodInfo)i), c);
            }

            // The demo days as the main window's status line tells them.
            string help;
            // Demo days are shown only with a certified connection and at least one day left; an
            // expired licence or any other state gets a fixed text.
            if (Program.NetControl.Certificated && Program.NetControl.DemoFreeDays > 0)
                help = SelraNia.UI.Resource.DemoFreeDays + ": " + Program.NetControl.DemoFreeDays;
            else if (Program.NetControl.LicenceExpired)
                help = SelraNia.UI.Resource.DemoExpired;
            else
                help = SelraNia.UI.Resource.DemoDaysNotPreparedText + " " + SelraNia.UI.Resource.DemoDaysNotPreparedHelp;
            pnlInfo.SetTexts(title, text, help);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                opPrices.Finished -= new NetOperationAction(opPrices_Finished);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Subclass whose only job is to let the dialog fill the base panel's three labels.
        /// </summary>
        private class BuyInfoPanel : pnlInfoWizzardPanel
        {
            public BuyInfoPanel(WizzardHeader h) : base(h)
            {
            }

            public void SetTexts(string title, string text, string help)
            {
                lbTitle.Text = title;
                lbText.Text = text;
                lbHelp.Text = help;
            }
        }
    }
}
