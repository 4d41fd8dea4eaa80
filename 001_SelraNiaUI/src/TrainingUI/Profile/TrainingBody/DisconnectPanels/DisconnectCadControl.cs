/*
 * Builds a panel that pairs a gold caption with a panel showing the Resource.cad_dis image; the
 * caption's text and geometry come from this class's resource file. InitializeComponent loads both
 * children from resource entries keyed by their field names and by "$this". The constructor then
 * assigns the image and chooses the layout from singleGEBody.UISET_ShortInfoPanels: in the short
 * layout only the caption shows, otherwise the image is docked Left beside it.
 */
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.DisconnectPanels {
	public class DisconnectCadControl : TrasparencyRegionControl {
		private System.ComponentModel.IContainer components = null;
		private GraphicLabel lbCadDis;
		private GraphicPanel imgCadDis;

		public DisconnectCadControl () {
			InitializeComponent ();
			// This must come after InitializeComponent, which sets this panel's BackgroundImage to
			// null; swapping the two would leave the panel without its image.
			imgCadDis.BackgroundImage = Resource.cad_dis;
			// The caption is made visible in both branches, so only the image panel differs; in
			// the short branch its Dock stays whatever the resources gave it.
			if (singleGEBody.UISET_ShortInfoPanels) {
				this.lbCadDis.Visible = true;				
				this.imgCadDis.Visible = false;
			} else {
				this.lbCadDis.Visible = true;
				imgCadDis.Dock = DockStyle.Left;				
			}
		}

		protected override void Dispose (bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent () {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (DisconnectCadControl));
			this.lbCadDis = new GraphicLabel ();
			this.imgCadDis = new GraphicPanel ();
			this.SuspendLayout ();
			// 
			// lbCadDis
			// 
			this.lbCadDis.AccessibleDescription = null;
			this.lbCadDis.AccessibleName = null;
			// ApplyResources looks up entries named "lbCadDis.<Property>" for this type, so
			// renaming the field or the key without changing the resource file silently drops
			// those values.
			resources.ApplyResources (this.lbCadDis, "lbCadDis");
			this.lbCadDis.BackgroundImage = null;
			this.lbCadDis.ForeColor = Color.Gold;
			this.lbCadDis.HorizontalTextAligment = StringAlignment.Center;
			this.lbCadDis.Name = "lbCadDis";
			this.lbCadDis.TextBackColor = Color.Black;
			this.lbCadDis.TextBackColoring = true;
			this.lbCadDis.TextBackDown = true;
			this.lbCadDis.TextBackLeft = true;
			this.lbCadDis.TextBackRight = true;
			this.lbCadDis.TextBackTop = true;
			this.lbCadDis.VerticalStringAligment = StringAlignment.Center;
			// 
			// imgCadDis
			// 
			this.imgCadDis.AccessibleDescription = null;
			this.imgCadDis.AccessibleName = null;
			resources.ApplyResources (this.imgCadDis, "imgCadDis");
			this.imgCadDis.BackgroundImage = null;
			this.imgCadDis.Font = null;
			this.imgCadDis.Name = "imgCadDis";
			// 
			// DisconnectCadControl
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode = AutoScaleMode.None;
			this.Font = new Font ("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
			this.BackColor = Color.FromArgb (0, 1, 0);
			this.BackgroundImage = null;
			// The caption is added before the image panel so that, because WinForms docks from the
			// end of the collection, the image's Left dock is applied first.
			this.Controls.Add (this.lbCadDis);
			this.Controls.Add (this.imgCadDis);
			// Assigning null resets Font to the ambient value inherited from the parent, so the
			// Arial font assigned a few lines above does not stay on this control.
			this.Font = null;
			this.Name = "DisconnectCadControl";
			this.ResumeLayout (false);
		}
	}
}
