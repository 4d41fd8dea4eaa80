/*
 * Builds a panel showing the Resource.IC400_dis image beside a gold caption whose text and
 * geometry come from this class's resource file. InitializeComponent loads both children and the
 * control itself from resource entries. The constructor then sets the image and uses
 * singleGEBody.UISET_ShortInfoPanels to choose between an image-only layout that fills the control
 * and a layout with the image docked Left and the caption next to it.
 */
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.DisconnectPanels {
	public class DisconnectICControl : TrasparencyRegionControl {
		private System.ComponentModel.IContainer components = null;
		private GraphicLabel lbPowerBeamDis;
		private GraphicPanel imgPowerBeamDis;

		public DisconnectICControl () {
			InitializeComponent ();
			// This follows InitializeComponent so that nothing that method applies from resources
			// can override the image.
			imgPowerBeamDis.BackgroundImage = Resource.IC400_dis;
			// The short layout hides the caption and docks the image Fill, so the image alone
			// covers the control.
			if (singleGEBody.UISET_ShortInfoPanels) {
				this.lbPowerBeamDis.Visible = false;
				imgPowerBeamDis.Dock = DockStyle.Fill;
			} else {
				this.lbPowerBeamDis.Visible = true;
				imgPowerBeamDis.Dock = DockStyle.Left;
			}
		}

		protected override void Dispose (bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent () {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (DisconnectICControl));
			this.lbPowerBeamDis = new GraphicLabel ();
			this.imgPowerBeamDis = new GraphicPanel ();
			this.SuspendLayout ();
			// 
			// lbPowerBeamDis
			// 
			resources.ApplyResources (this.lbPowerBeamDis, "lbPowerBeamDis");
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
			resources.ApplyResources (this.imgPowerBeamDis, "imgPowerBeamDis");
			this.imgPowerBeamDis.Name = "imgPowerBeamDis";
			// 
			// DisconnectICControl
			// 
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode = AutoScaleMode.None;
			// Nothing later in this method resets Font, so this Arial 10-pixel font stays on the
			// control and is inherited by any child that does not set its own.
			this.Font = new Font ("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
			this.BackColor = Color.FromArgb (0, 1, 0);
			// The caption is added first because WinForms docks from the end of the collection;
			// this way the image's dock is settled before the caption's.
			this.Controls.Add (this.lbPowerBeamDis);
			this.Controls.Add (this.imgPowerBeamDis);
			this.Name = "DisconnectICControl";
			this.ResumeLayout (false);
		}
	}
}
