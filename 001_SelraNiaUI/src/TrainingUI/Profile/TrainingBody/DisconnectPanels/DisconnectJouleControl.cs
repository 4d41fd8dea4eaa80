/*
 * Builds a panel showing the Resource.JOULE_DISCONNECTED image together with a gold, black-backed
 * caption whose text and layout come from this class's resource file. The constructor must call
 * InitializeComponent before anything else, because the later steps use the child fields that it
 * creates. It then reads singleGEBody.UISET_ShortInfoPanels once: true gives an image-only panel
 * filling the control, false docks the image Left beside the visible caption.
 */
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.DisconnectPanels {
	public class DisconnectJouleControl : TrasparencyRegionControl {
		private System.ComponentModel.IContainer components = null;
		private GraphicLabel lbJoule;
		private GraphicPanel imgJoule;

		public DisconnectJouleControl () {
			InitializeComponent ();
			// This comes after InitializeComponent because that method sets
			// imgJoule.BackgroundImage to null; reversing the two would blank the image.
			imgJoule.BackgroundImage = Resource.JOULE_DISCONNECTED;
			// For example, when the setting is true the caption is hidden and the Fill-docked
			// image takes the full area; when it is false the image keeps its resource width at
			// the left and the caption uses the rest.
			if (singleGEBody.UISET_ShortInfoPanels) {
				this.lbJoule.Visible = false;
				imgJoule.Dock = DockStyle.Fill;
			} else {
				this.lbJoule.Visible = true;
				imgJoule.Dock = DockStyle.Left;
			}
		}

		/// <summary>
		/// Disposes the components container only on a managed dispose; the base call disposes the
		/// child controls.
		/// </summary>
		protected override void Dispose (bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent () {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (DisconnectJouleControl));
			this.lbJoule = new GraphicLabel ();
			this.imgJoule = new GraphicPanel ();
			this.SuspendLayout ();
			// 
			// lbJoule
			// 
			this.lbJoule.AccessibleDescription = null;
			this.lbJoule.AccessibleName = null;
			// Pulls the caption's resource-stored properties by the key "lbJoule", which has to
			// match the resource file.
			resources.ApplyResources (this.lbJoule, "lbJoule");
			this.lbJoule.BackgroundImage = null;
			this.lbJoule.ForeColor = Color.Gold;
			this.lbJoule.HorizontalTextAligment = StringAlignment.Center;
			this.lbJoule.Name = "lbJoule";
			this.lbJoule.TextBackColor = Color.Black;
			this.lbJoule.TextBackColoring = true;
			this.lbJoule.TextBackDown = true;
			this.lbJoule.TextBackLeft = true;
			this.lbJoule.TextBackRight = true;
			this.lbJoule.TextBackTop = true;
			this.lbJoule.VerticalStringAligment = StringAlignment.Center;
			// 
			// imgJoule
			// 
			this.imgJoule.AccessibleDescription = null;
			this.imgJoule.AccessibleName = null;
			resources.ApplyResources (this.imgJoule, "imgJoule");
			this.imgJoule.BackgroundImage = null;
			this.imgJoule.Font = null;
			this.imgJoule.Name = "imgJoule";
			// 
			// DisconnectJouleControl
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode = AutoScaleMode.None;
			this.Font = new Font ("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
			this.BackColor = Color.FromArgb (0, 1, 0);
			this.BackgroundImage = null;
			// Because WinForms docks from the end of the Controls collection, adding imgJoule last
			// makes its Left or Fill dock apply before the caption's.
			this.Controls.Add (this.lbJoule);
			this.Controls.Add (this.imgJoule);
			// Assigning null resets Font to the ambient value from the parent, so the Arial font
			// assigned above does not persist.
			this.Font = null;
			this.Name = "DisconnectJouleControl";
			this.ResumeLayout (false);
		}
	}
}
