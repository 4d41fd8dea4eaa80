/*
 * Builds a panel that shows the Resource.PowerBeam_dis image with a gold caption whose text and
 * geometry come from this class's resource file. InitializeComponent creates the caption and image
 * panel, applies resources to them and to the control itself, and adds them in an order that fixes
 * docking. The constructor then installs the image and reads singleGEBody.UISET_ShortInfoPanels
 * once to choose a layout. The short layout hides the caption and fills the control with the
 * image; the other layout docks the image Left with the caption beside it.
 */
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.DisconnectPanels {
	public class DisconnectPowerBeamControl : TrasparencyRegionControl {
		private System.ComponentModel.IContainer components = null;
		private GraphicLabel lbPowerBeamDis;
		private GraphicPanel imgPowerBeamDis;

		public DisconnectPowerBeamControl () {
			InitializeComponent ();
			// This must run after InitializeComponent, which sets this panel's BackgroundImage to
			// null.
			imgPowerBeamDis.BackgroundImage = Resource.PowerBeam_dis;
			// In the short layout the image is the only visible child and is docked Fill;
			// otherwise it is docked Left and the visible caption takes the space that remains.
			if (singleGEBody.UISET_ShortInfoPanels) {
				this.lbPowerBeamDis.Visible = false;
				imgPowerBeamDis.Dock = DockStyle.Fill;
			} else {
				this.lbPowerBeamDis.Visible = true;
				imgPowerBeamDis.Dock = DockStyle.Left;
			}
		}

		/// <summary>
		/// Disposes the components container only on a managed dispose; the base call then disposes
		/// the children held in Controls.
		/// </summary>
		protected override void Dispose (bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent () {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (DisconnectPowerBeamControl));
			this.lbPowerBeamDis = new GraphicLabel ();
			this.imgPowerBeamDis = new GraphicPanel ();
			// Layout is suspended here and resumed without an immediate pass at the end, so
			// docking is worked out once after every child is configured.
			this.SuspendLayout ();
			// 
			// lbPowerBeamDis
			// 
			this.lbPowerBeamDis.AccessibleDescription = null;
			this.lbPowerBeamDis.AccessibleName = null;
			// Applies the resource entries named "lbPowerBeamDis.<Property>" for this type, so the
			// key must match the field's resource name.
			resources.ApplyResources (this.lbPowerBeamDis, "lbPowerBeamDis");
			this.lbPowerBeamDis.BackgroundImage = null;
			this.lbPowerBeamDis.ForeColor = Color.Gold;
			this.lbPowerBeamDis.HorizontalTextAligment = StringAlignment.Center;
			this.lbPowerBeamDis.Name = "lbPowerBeamDis";
			this.lbPowerBeamDis.TextBackColor = Color.Black;
			this.lbPowerBeamDis.TextBackColoring = true;
			this.lbPowerBeamDis.TextBackDown = true;
			this.lbPowerBeamDis.TextBackLeft = true;
			this.lbPowerBeamDis.TextBackRight = true;
			this.lbPowerBeamDis.TextBackTop = true;
			this.lbPowerBeamDis.VerticalStringAligment = StringAlignment.Center;
			// 
			// imgPowerBeamDis
			// 
			this.imgPowerBeamDis.AccessibleDescription = null;
			this.imgPowerBeamDis.AccessibleName = null;
			resources.ApplyResources (this.imgPowerBeamDis, "imgPowerBeamDis");
			this.imgPowerBeamDis.BackgroundImage = null;
			this.imgPowerBeamDis.Font = null;
			this.imgPowerBeamDis.Name = "imgPowerBeamDis";
			// 
			// DisconnectPowerBeamControl
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode = AutoScaleMode.None;
			this.Font = new Font ("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
			this.BackColor = Color.FromArgb (0, 1, 0);
			this.BackgroundImage = null;
			// The caption is added before the image because WinForms docks starting from the last
			// control in the collection, so the image's dock is applied first.
			this.Controls.Add (this.lbPowerBeamDis);
			this.Controls.Add (this.imgPowerBeamDis);
			// Assigning null resets Font to the ambient font of the parent, replacing the Arial
			// font set above.
			this.Font = null;
			this.Name = "DisconnectPowerBeamControl";
			this.ResumeLayout (false);
		}
	}
}
