/*
 * Builds a fixed-layout panel with a gold "Trainer Disconnected" caption on a black text
 * background, optionally next to an 84-pixel-wide image strip at the left. The constructor runs
 * InitializeComponent first, which creates and docks both children. It then reads
 * singleGEBody.UISET_ShortInfoPanels once to decide whether the strip is shown, so a later change
 * to that setting does not affect an instance that already exists.
 */
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody.DisconnectPanels {
	public class DisconectErgoControl : TrasparencyRegionControl {
		private System.ComponentModel.IContainer components = null;
		private GraphicLabel lbErgoDis;
		private GraphicPanel imgCadDis;

		public DisconectErgoControl () {
			InitializeComponent ();
			// In the short layout the strip is hidden, so the Fill-docked caption covers the whole
			// control instead of the width left over beside the strip.
			if (singleGEBody.UISET_ShortInfoPanels) {
				imgCadDis.Visible = false;
			} else {
				imgCadDis.Visible = true;
			}
		}

		/// <summary>
		/// Disposes the components container only on a managed dispose; the base call then disposes
		/// the child controls held in Controls.
		/// </summary>
		protected override void Dispose (bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent () {
			this.lbErgoDis = new GraphicLabel ();
			this.imgCadDis = new GraphicPanel ();
			// Layout stays suspended until ResumeLayout(false) at the end, so docking is not
			// recalculated after every property assignment.
			this.SuspendLayout ();
			// 
			// lbErgoDis
			// 
			this.lbErgoDis.Dock = DockStyle.Fill;
			this.lbErgoDis.Font = new Font ("Arial", 12F, FontStyle.Bold);
			this.lbErgoDis.ForeColor = Color.Gold;
			this.lbErgoDis.HorizontalTextAligment = StringAlignment.Center;
			this.lbErgoDis.LabelText = "Trainer Disconnected";
			// Fill docking replaces this Location and Size at layout time; the x offset of 84
			// equals the width of the strip docked to its left.
			this.lbErgoDis.Location = new Point (84, 0);
			this.lbErgoDis.Name = "lbErgoDis";
			this.lbErgoDis.Size = new Size (142, 134);
			this.lbErgoDis.TabIndex = 23;
			this.lbErgoDis.TextBackColor = Color.Black;
			this.lbErgoDis.TextBackColoring = true;
			this.lbErgoDis.TextBackDown = true;
			this.lbErgoDis.TextBackLeft = true;
			this.lbErgoDis.TextBackRight = true;
			this.lbErgoDis.TextBackTop = true;
			this.lbErgoDis.VerticalStringAligment = StringAlignment.Center;
			// 
			// imgCadDis
			// 
			this.imgCadDis.BackgroundImageLayout = ImageLayout.Zoom;
			this.imgCadDis.Dock = DockStyle.Left;
			this.imgCadDis.Location = new Point (0, 0);
			this.imgCadDis.Name = "imgCadDis";
			this.imgCadDis.Size = new Size (84, 134);
			this.imgCadDis.TabIndex = 22;
			// 
			// DisconectErgoControl
			// 
			this.AutoScaleDimensions = new SizeF (6F, 13F);
			this.AutoScaleMode = AutoScaleMode.None;
			this.Font = new Font ("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
			this.BackColor = Color.FromArgb (0, 1, 0);
			// The order of adding matters: WinForms docks starting from the last control in the
			// collection, so imgCadDis claims its Left strip first and the Fill caption gets what
			// remains.
			this.Controls.Add (this.lbErgoDis);
			this.Controls.Add (this.imgCadDis);
			this.Name = "DisconectErgoControl";
			this.ResumeLayout (false);
		}
	}
}
