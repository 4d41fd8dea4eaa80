/*
 * Builds a panel showing the Resource.chest_strap_dis image next to a gold caption whose text and
 * layout come from this class's resource file. After InitializeComponent creates both children,
 * the constructor assigns the image and reads singleGEBody.UISET_ShortInfoPanels once. With that
 * setting true the caption is hidden and the image fills the control; with it false the image is
 * docked Left and the caption sits beside it.
 */
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.DisconnectPanels {
	public class DisconnectHrmControl : TrasparencyRegionControl {
		private System.ComponentModel.IContainer components = null;
		private GraphicLabel lbHrmDis;
		private GraphicPanel imgHemDis;

		public DisconnectHrmControl () {
			InitializeComponent ();
			// This is done after InitializeComponent because that method sets this panel's
			// BackgroundImage to null.
			imgHemDis.BackgroundImage = Resource.chest_strap_dis;
			// With the setting true the image is the only visible child and covers the whole
			// control; with it false the image keeps only the resource-defined width at the left
			// edge.
			if (singleGEBody.UISET_ShortInfoPanels) {
				this.lbHrmDis.Visible = false;
				imgHemDis.Dock = DockStyle.Fill;
			} else {
				this.lbHrmDis.Visible = true;
				imgHemDis.Dock = DockStyle.Left;
			}
		}

		/// <summary>
		/// Disposes the components container only on a managed dispose; the base call disposes the
		/// children in Controls.
		/// </summary>
		protected override void Dispose (bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent () {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (DisconnectHrmControl));
			this.lbHrmDis = new GraphicLabel ();
			this.imgHemDis = new GraphicPanel ();
			this.SuspendLayout ();
			// 
			// lbHrmDis
			// 
			this.lbHrmDis.AccessibleDescription = null;
			this.lbHrmDis.AccessibleName = null;
			// Reads the entries keyed "lbHrmDis" from this type's resources, so the key has to
			// match the names in the resource file.
			resources.ApplyResources (this.lbHrmDis, "lbHrmDis");
			this.lbHrmDis.BackgroundImage = null;
			this.lbHrmDis.ForeColor = Color.Gold;
			this.lbHrmDis.HorizontalTextAligment = StringAlignment.Center;
			this.lbHrmDis.Name = "lbHrmDis";
			this.lbHrmDis.TextBackColor = Color.Black;
			this.lbHrmDis.TextBackColoring = true;
			this.lbHrmDis.TextBackDown = true;
			this.lbHrmDis.TextBackLeft = true;
			this.lbHrmDis.TextBackRight = true;
			this.lbHrmDis.TextBackTop = true;
			this.lbHrmDis.VerticalStringAligment = StringAlignment.Center;
			// 
			// imgHemDis
			// 
			this.imgHemDis.AccessibleDescription = null;
			this.imgHemDis.AccessibleName = null;
			resources.ApplyResources (this.imgHemDis, "imgHemDis");
			this.imgHemDis.BackgroundImage = null;
			this.imgHemDis.Font = null;
			this.imgHemDis.Name = "imgHemDis";
			// 
			// DisconnectHrmControl
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode = AutoScaleMode.None;
			this.Font = new Font ("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
			this.BackColor = Color.FromArgb (0, 1, 0);
			this.BackgroundImage = null;
			// The order of adding decides docking: WinForms docks from the end of the collection,
			// so the image's Left or Fill dock is applied before the caption's.
			this.Controls.Add (this.lbHrmDis);
			this.Controls.Add (this.imgHemDis);
			// Assigning null resets Font to the ambient font from the parent, which replaces the
			// Arial font assigned above.
			this.Font = null;
			this.Name = "DisconnectHrmControl";
			this.ResumeLayout (false);
		}
	}
}
