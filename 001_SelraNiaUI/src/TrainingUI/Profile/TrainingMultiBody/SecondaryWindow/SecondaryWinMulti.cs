/*
 * Replaces the base window's menu with a SecondaryWinMultiMenu and pins it across the top of the
 * middle panel.
 */
using System.Windows.Forms;
using System.Drawing;
using SelraNia.UI.Utilities;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;
using SelraNia.UI.Panels;
using SelraNia.UI.FilterPanel;

namespace SelraNia.UI.TrainingUI.Profile.TrainingMultiBody.SecondaryWindow
{
	public class SecondaryWinMulti : SingleSecondaryWindow
	{
		public SecondaryWinMulti()
			: base()
		{
		}

		protected override void SetUpMenu()
		{
			menu = new SecondaryWinMultiMenu();

			pnlFillMiddle.Controls.Add(menu.MenuControl);
			menu.MenuControl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			menu.MenuControl.Location = new Point(7, 7);
			// Subtracting 14 leaves 7 pixels on each side to match the 7-pixel left offset, and
			// the left/right anchors keep those margins when the panel resizes.
			menu.MenuControl.Size = new Size(pnlFillMiddle.Width - 14, 26);
			menu.MenuControl.BringToFront();
		}
	}
}
