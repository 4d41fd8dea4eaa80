/*
 * Wizard step page whose two buttons drive the base wizard: exit ends it through CallEnd, continue
 * advances through CallNextStep.
 */
using System;
using System.Windows.Forms;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.ExpirationWarning.BuyDialog
{
	public partial class pnlInfoWizzardPanel : WizzardPanel
	{
		public pnlInfoWizzardPanel(WizzardHeader h) : base(h)
		{
			// Runs after the base constructor, because the layout code fills base panels such as
			// pnlContent and pnlDown.
			InitializeComponent();
		}
 
		private void btnExit_Click(object sender, EventArgs e)
		{
			CallEnd();
		}
		private void btnContinue_Click(object sender, EventArgs e)
		{
			CallNextStep();
		}
		private void lbText_Click(object sender, EventArgs e)
		{
	 
		}
	}
}
