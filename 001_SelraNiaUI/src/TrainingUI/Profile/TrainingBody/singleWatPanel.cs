/*
 * Shows one number, rounded to a whole value, in a Google-backed label next to a gold title label.
 * Setting Wat writes the formatted text into that label. The label gets its Google reference only
 * once the base class reports that Google setup has finished. Visibility and region updates on the
 * panel are passed on to the label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Utilities;
using SelraNia.UI.GE.Controls;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
	public class singleWatPanel : GEControlElement
	{
		private float wat;

		private IContainer components = null;
		private LabelStructured geLabelWat;
		private GraphicLabel lbWat;

		public singleWatPanel()
		{
			InitializeComponent();
		}

		protected override void GoogleEarthInitFinish(object sender, EventArgs e)
		{
			base.GoogleEarthInitFinish(sender, e);
			// geLabelWat is created with Google set to null, so it needs the reference passed on
			// here after base initialization completes.
			geLabelWat.Google = this.google;
		}

		public void SetResolutionSettings()
		{
			lbWat.Font = singleGEBody.UISET_LeftTitleFont;
			lbWat.Height = singleGEBody.UISET_LeftTitleHeight;
			geLabelWat.Height = singleGEBody.UISET_LeftBodyHeight;
			geLabelWat.LabelFont = singleGEBody.UISET_LeftBodyFont;
		}

		public override bool googleLayerVisible
		{
			get
			{
				return base.googleLayerVisible;
			}
			set
			{
				if (this.googleLayer == value)
					return;

				base.googleLayerVisible = value;

				if (geLabelWat != null)
					geLabelWat.googleLayerVisible = value;
			}
		}

		public override void UpdateGoogleRegion()
		{
			base.UpdateGoogleRegion();

			geLabelWat.UpdateGoogleRegion();

			UpdateRegionTransparency(true);
		}

		public float Wat
		{
			get { return wat; }
			set
			{
				wat = value;
				// The "0" format drops decimals with rounding, so 152.6 shows as "153".
				geLabelWat.LabelText = wat.ToString("0");
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(singleWatPanel));
			this.geLabelWat = new LabelStructured();
			this.lbWat = new GraphicLabel();
			this.SuspendLayout();
			// 
			// geLabelWat
			// 
			this.geLabelWat.AccessibleDescription = null;
			this.geLabelWat.AccessibleName = null;
			resources.ApplyResources(this.geLabelWat, "geLabelWat");
			this.geLabelWat.BackColor = Color.FromArgb(0, 1, 0);
			this.geLabelWat.BackgroundImage = null;
			this.geLabelWat.Font = null;
			this.geLabelWat.Google = null;
			this.geLabelWat.googleLayerVisible = true;
			this.geLabelWat.LabelColor = Color.White;
			this.geLabelWat.Name = "geLabelWat";
			// 
			// lbWat
			// 
			this.lbWat.AccessibleDescription = null;
			this.lbWat.AccessibleName = null;
			resources.ApplyResources(this.lbWat, "lbWat");
			this.lbWat.BackgroundImage = null;
			this.lbWat.ForeColor = Color.Gold;
			this.lbWat.HorizontalTextAligment = StringAlignment.Center;
			this.lbWat.Name = "lbWat";
			this.lbWat.TextBackColor = Color.Black;
			this.lbWat.TextBackColoring = true;
			this.lbWat.TextBackDown = true;
			this.lbWat.TextBackLeft = true;
			this.lbWat.TextBackRight = true;
			this.lbWat.TextBackTop = true;
			this.lbWat.VerticalStringAligment = StringAlignment.Far;
			// 
			// singleWatPanel
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.None;
			this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
			this.BackgroundImage = null;
			this.Controls.Add(this.geLabelWat);
			this.Controls.Add(this.lbWat);
			this.Font = null;
			this.Name = "singleWatPanel";
			this.ResumeLayout(false);
		}
	}
}
