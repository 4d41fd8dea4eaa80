/*
 * Two-option mode switch: a Google label and a video label sit inside a middle panel, with a panel
 * on each side. Clicking a label sets GoogleMode, which colours the selected label gold and the
 * other white, then raises OnModeChanged. When the Google layer is visible, three
 * GEControlBackground objects (one per panel) are shown and the side panels' own images are
 * cleared. Otherwise the side panels fall back to bitmap resources. The backgrounds are created in
 * GoogleEarthInitFinish, refreshed by UpdateGoogleRegion, and disposed on termination or Dispose;
 * two methods render the control into a bitmap.
 */
using System;
using System.Collections.Generic;
using SelraNia.UI.GE.Controls;
using SelraNia.UI.Panels;
using System.Drawing;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;
using SelraNia.UI.TrainingUI.Profile.TrainingMultiBody.UserPanel;
using Resource = SelraNia.UI.TrainingUI.Profile.TrainingMultiBody.UserPanel.Resource;
using System.Windows.Forms;

using GoogleEarth.GEObjects.GETraining;

namespace SelraNia.UI.TrainingUI.Profile.TrainingBody
{
    public class singleModePanel:GEControlElement
    {
        #region GoogleControl

        GEControlBackground GEbackR;
        GEControlBackground GEbackL;
        GEControlBackground GEbackM;

        /// <summary>
        /// Releases and nulls all three backgrounds, so the null checks in UpdateGoogleRegion and
        /// the googleLayerVisible setter skip them until GoogleEarthInitFinish builds new ones.
        /// </summary>
        protected override void GoogleControl_GoogleRunningTerminated(object sender, EventArgs e)
        {
            if (GEbackR != null) { GEbackR.Dispose(); GEbackR = null; }
            if (GEbackL != null) { GEbackL.Dispose(); GEbackL = null; }
            if (GEbackM != null) { GEbackM.Dispose(); GEbackM = null; }
        }

        public override void UpdateGoogleRegion()
        {
            base.UpdateGoogleRegion();
            // Only GEbackL is checked because the three fields are always assigned together in
            // GoogleEarthInitFinish and cleared together elsewhere.
            if (GEbackL != null)
            {
                GEbackL.ManualUpdate();
                GEbackM.ManualUpdate();
                GEbackR.ManualUpdate();
            }
        }

        protected override void GoogleEarthInitFinish(object sender, EventArgs e)
        {
            base.GoogleEarthInitFinish(sender, e);

            // The local shadows the method name. It is true only when backgrounds already existed
            // before this call, and only then are the new ones given a region update right after
            // creation.
            bool UpdateGoogleRegion = false;

            if (GEbackR != null) UpdateGoogleRegion = true;

            GEbackR = new GEControlBackground(google.GoogleControl, GEControlBackgroundType.LabelRight, pnlRight, google);
            GEbackL = new GEControlBackground(google.GoogleControl, GEControlBackgroundType.LabelLeft, pmlLeft, google);
            GEbackM = new GEControlBackground(google.GoogleControl, GEControlBackgroundType.LabelMiddle, pnlMiddle, google);

            if (UpdateGoogleRegion) this.UpdateGoogleRegion();

            // New backgrounds take the current layer flag at once, matching what the
            // googleLayerVisible setter would apply.
            GEbackL.Visible = googleLayer;
            GEbackM.Visible = googleLayer;
            GEbackR.Visible = googleLayer;
        }

        #endregion

		#region Events

		/// <summary>
		/// Backing delegate for OnModeChanged; the GoogleMode setter raises it.
		/// </summary>
		event EventHandler hs;
		public event EventHandler OnModeChanged
		{
			// Lock-free add: the handler is combined onto a snapshot and stored only if hs still
			// equals that snapshot. If another thread stored B in between, CompareExchange returns
			// the list with B, and the loop repeats on that list so B is kept.
			add
			{
				EventHandler current, check;
				current = hs;
				do
				{
					check = current;
					EventHandler replacement = (EventHandler)Delegate.Combine(check, value);
					current = System.Threading.Interlocked.CompareExchange(ref hs, replacement, check);
				} while (current != check);
			}
			// Same retry loop using Delegate.Remove; removing a handler that is not subscribed
			// leaves the list unchanged.
			remove
			{
				EventHandler current, check;
				current = hs;
				do
				{
					check = current;
					EventHandler replacement = (EventHandler)Delegate.Remove(check, value);
					current = System.Threading.Interlocked.CompareExchange(ref hs, replacement, check);
				} while (current != check);
			}
		}

		
		
		#endregion

		#region Properties

		/// <summary>
		/// Font for TextFont
		/// </summary>
		public Font TextFont { get { return lbVideo.Font; } 
			// Setting the font applies it to both labels so they match; the getter reads lbVideo
			// only.
			set 
				{ 
					lbVideo.Font = value;
					lbGoogle.Font = value;
				}
			}

		public override bool googleLayerVisible
		{
			get
			{
				return base.googleLayerVisible;
			}
			set
			{
				// If the flag already matches, nothing happens: no images are reassigned and no
				// transparency update runs.
				if (googleLayer == value) return;
				base.googleLayerVisible = value;
				if (GEbackL != null)
				{
					GEbackL.Visible = googleLayer;
					GEbackM.Visible = googleLayer;
					GEbackR.Visible = googleLayer;
				}
				// With the Google layer on, the side panels drop their images and the GE
				// backgrounds stand in for them; with it off, the resource images come back.
				// UpdateRegionTransparency(true) then runs for the new state.
				if (this.googleLayer)
				{
					this.pmlLeft.BackgroundImage = null;
					this.pnlRight.BackgroundImage = null;
				}
				else
				{
					this.pmlLeft.BackgroundImage = global::SelraNia.UI.GE.Controls.Resource.ButtonBackLeft;
                    this.pnlRight.BackgroundImage = global::SelraNia.UI.GE.Controls.Resource.ButtonBackRight;
				}
				this.UpdateRegionTransparency(true);
			}
		}

		/// <summary>
		/// Starts true, which matches the designer colours (lbGoogle gold, lbVideo white).
		/// </summary>
		bool googleMode = true;
		public bool GoogleMode
		{
			get
			{
				return googleMode;
			}
			set
			{
				// Setting the same value again raises no event.
				if (googleMode == value) return;
				googleMode = value;
				if (googleMode)
				{
					lbGoogle.ForeColor = Color.Gold;
					lbVideo.ForeColor = Color.White;
				}
				else
				{
					lbGoogle.ForeColor = Color.White;
					lbVideo.ForeColor = Color.Gold;
				}
				// Handlers get null EventArgs and must read the state from GoogleMode on the
				// sender.
				if (hs != null) hs(this, null);
			}
		}
		/// <summary>
		/// The bounds are relative to pnlMiddle, the label's parent, not to this control; the image
		/// methods add pnlMiddle.Left for the same reason.
		/// </summary>
		public Rectangle RectGoogleButton
		{
			get
			{
				return lbGoogle.Bounds;
			}
		}

		#endregion

		#region Constructor

		public singleModePanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Draws into a new Width x Height bitmap that the caller owns: backgrounds first, then
		/// both labels with black text backing. Video is drawn gold and Google white.
		/// </summary>
		public Bitmap CreateVideoImageNormal()
		{
			Bitmap bmp = new Bitmap(Width, Height);
			Graphics gr = Graphics.FromImage(bmp);
			// The source is one pixel wide, so that single column is stretched across the whole
			// middle panel, for example 1 px to 200 px.
			gr.DrawImage(TrainingMultiBody.UserPanel.Resource.backLabelMiddle,
				pnlMiddle.Bounds,
				new Rectangle(0, 0, 1, TrainingMultiBody.UserPanel.Resource.backLabelMiddle.Height),
				GraphicsUnit.Pixel);

			gr.DrawImage(TrainingMultiBody.UserPanel.Resource.backLabelLeft, pmlLeft.Bounds, new Rectangle(0, 0,
				TrainingMultiBody.UserPanel.Resource.backLabelLeft.Width, TrainingMultiBody.UserPanel.Resource.backLabelLeft.Height), GraphicsUnit.Pixel);

			gr.DrawImage(TrainingMultiBody.UserPanel.Resource.backLabelRight, pnlRight.Bounds, new Rectangle(0, 0,
				TrainingMultiBody.UserPanel.Resource.backLabelRight.Width, TrainingMultiBody.UserPanel.Resource.backLabelRight.Height), GraphicsUnit.Pixel);

			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = StringAlignment.Center;

			// The x of each label rectangle is shifted by pnlMiddle.Left to move it from pnlMiddle
			// coordinates into bitmap coordinates; y is used as is.
			GraphicLabel.DrawInto(new PaintEventArgs(gr, new Rectangle(pnlMiddle.Left + lbVideo.Left, lbVideo.Top,
				lbVideo.Width, lbVideo.Height)), lbVideo.LabelText, lbVideo.Font, (GraphicLabelBackTextFormat.TOP | GraphicLabelBackTextFormat.DOWN) | (GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.RIGHT),
				true, Color.Gold, Color.Black, sf);

			GraphicLabel.DrawInto(new PaintEventArgs(gr, new Rectangle(pnlMiddle.Left + lbGoogle.Left, lbGoogle.Top,
				lbGoogle.Width, lbGoogle.Height)), lbGoogle.LabelText, lbGoogle.Font, (GraphicLabelBackTextFormat.TOP | GraphicLabelBackTextFormat.DOWN) | (GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.RIGHT),
				true, Color.White, Color.Black, sf);

			gr.Dispose();

			return bmp;
		}

		/// <summary>
		/// Identical to CreateVideoImageNormal, except that the Google label is also drawn gold.
		/// </summary>
		public Bitmap CreateVideoImageFocused()
		{
			Bitmap bmp = new Bitmap(Width, Height);
			Graphics gr = Graphics.FromImage(bmp);
			gr.DrawImage(TrainingMultiBody.UserPanel.Resource.backLabelMiddle,
				pnlMiddle.Bounds,
				new Rectangle(0, 0, 1, TrainingMultiBody.UserPanel.Resource.backLabelMiddle.Height),
				GraphicsUnit.Pixel);

			gr.DrawImage(TrainingMultiBody.UserPanel.Resource.backLabelLeft, pmlLeft.Bounds, new Rectangle(0, 0,
				TrainingMultiBody.UserPanel.Resource.backLabelLeft.Width, TrainingMultiBody.UserPanel.Resource.backLabelLeft.Height), GraphicsUnit.Pixel);

			gr.DrawImage(TrainingMultiBody.UserPanel.Resource.backLabelRight, pnlRight.Bounds, new Rectangle(0, 0,
				TrainingMultiBody.UserPanel.Resource.backLabelRight.Width, TrainingMultiBody.UserPanel.Resource.backLabelRight.Height), GraphicsUnit.Pixel);

			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = StringAlignment.Center;

			GraphicLabel.DrawInto(new PaintEventArgs(gr, new Rectangle(pnlMiddle.Left + lbVideo.Left, lbVideo.Top,
				lbVideo.Width, lbVideo.Height)), lbVideo.LabelText, lbVideo.Font, (GraphicLabelBackTextFormat.TOP | GraphicLabelBackTextFormat.DOWN) | (GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.RIGHT),
				true,Color.Gold, Color.Black, sf );

			GraphicLabel.DrawInto(new PaintEventArgs(gr, new Rectangle(pnlMiddle.Left + lbGoogle.Left, lbGoogle.Top,
				lbGoogle.Width, lbGoogle.Height)), lbGoogle.LabelText, lbGoogle.Font, (GraphicLabelBackTextFormat.TOP | GraphicLabelBackTextFormat.DOWN) | (GraphicLabelBackTextFormat.LEFT | GraphicLabelBackTextFormat.RIGHT),
				true, Color.Gold, Color.Black, sf);

			gr.Dispose();

			return bmp;
		}

		#endregion

		#region Events

		/// <summary>
		/// Hover turns a label gold; on leave, it returns to white only if it is not the selected
		/// mode, so the selected label stays gold.
		/// </summary>
		private void lbGoogle_MouseEnter(object sender, EventArgs e)
		{
			lbGoogle.ForeColor = Color.Gold;
		}

		private void lbGoogle_MouseLeave(object sender, EventArgs e)
		{
			if(!googleMode) lbGoogle.ForeColor = Color.White;
		}

		private void lbVideo_MouseEnter(object sender, EventArgs e)
		{
			lbVideo.ForeColor = Color.Gold;
		}

		private void lbVideo_MouseLeave(object sender, EventArgs e)
		{
			if(googleMode) lbVideo.ForeColor = Color.White;
		}

		/// <summary>
		/// Clicking the label that is already selected does nothing, so the event is not raised.
		/// </summary>
		private void lbGoogle_Click(object sender, EventArgs e)
		{
			if (googleMode) return;
			GoogleMode = true;
		}

		private void lbVideo_Click(object sender, EventArgs e)
		{
			if (!googleMode) return;
			GoogleMode = false;
		}
		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private GraphicPanel pnlMiddle;
		protected GraphicLabel lbGoogle;
		private GraphicPanel pnlRight;
		private GraphicPanel pmlLeft;
		protected GraphicLabel lbVideo;
		private GraphicPanel graphicPanel1;

		/// <summary>
		/// The backgrounds are disposed whatever the disposing flag is, after the designer
		/// components and before the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (GEbackR != null) { GEbackR.Dispose(); GEbackR = null; }
			if (GEbackL != null) { GEbackL.Dispose(); GEbackL = null; }
			if (GEbackM != null) { GEbackM.Dispose(); GEbackM = null; }
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(singleModePanel));
			this.pnlMiddle = new GraphicPanel();
			this.graphicPanel1 = new GraphicPanel();
			this.lbVideo = new GraphicLabel();
			this.lbGoogle = new GraphicLabel();
			this.pnlRight = new GraphicPanel();
			this.pmlLeft = new GraphicPanel();
			this.pnlMiddle.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMiddle
			// 
			this.pnlMiddle.AccessibleDescription = null;
			this.pnlMiddle.AccessibleName = null;
			resources.ApplyResources(this.pnlMiddle, "pnlMiddle");
			this.pnlMiddle.Controls.Add(this.graphicPanel1);
			this.pnlMiddle.Controls.Add(this.lbVideo);
			this.pnlMiddle.Controls.Add(this.lbGoogle);
			this.pnlMiddle.Font = null;
			this.pnlMiddle.Name = "pnlMiddle";
			// 
			// graphicPanel1
			// 
			this.graphicPanel1.AccessibleDescription = null;
			this.graphicPanel1.AccessibleName = null;
			resources.ApplyResources(this.graphicPanel1, "graphicPanel1");
			this.graphicPanel1.BackColor = Color.Transparent;
			this.graphicPanel1.Font = null;
			this.graphicPanel1.Name = "graphicPanel1";
			// 
			// lbVideo
			// 
			this.lbVideo.AccessibleDescription = null;
			this.lbVideo.AccessibleName = null;
			resources.ApplyResources(this.lbVideo, "lbVideo");
			this.lbVideo.BackColor = Color.Transparent;
			this.lbVideo.BackgroundImage = null;
			this.lbVideo.Cursor = Cursors.Hand;
			this.lbVideo.ForeColor = Color.White;
			this.lbVideo.HorizontalTextAligment = StringAlignment.Center;
			this.lbVideo.Name = "lbVideo";
			this.lbVideo.TextBackColor = Color.Black;
			this.lbVideo.TextBackColoring = true;
			this.lbVideo.TextBackDown = true;
			this.lbVideo.TextBackLeft = true;
			this.lbVideo.TextBackRight = true;
			this.lbVideo.TextBackTop = true;
			this.lbVideo.VerticalStringAligment = StringAlignment.Center;
			this.lbVideo.MouseLeave += new EventHandler(this.lbVideo_MouseLeave);
			this.lbVideo.Click += new EventHandler(this.lbVideo_Click);
			this.lbVideo.MouseEnter += new EventHandler(this.lbVideo_MouseEnter);
			// 
			// lbGoogle
			// 
			this.lbGoogle.AccessibleDescription = null;
			this.lbGoogle.AccessibleName = null;
			resources.ApplyResources(this.lbGoogle, "lbGoogle");
			this.lbGoogle.BackColor = Color.Transparent;
			this.lbGoogle.BackgroundImage = null;
			this.lbGoogle.Cursor = Cursors.Hand;
			this.lbGoogle.ForeColor = Color.Gold;
			this.lbGoogle.HorizontalTextAligment = StringAlignment.Center;
			this.lbGoogle.Name = "lbGoogle";
			this.lbGoogle.TextBackColor = Color.Black;
			this.lbGoogle.TextBackColoring = true;
			this.lbGoogle.TextBackDown = true;
			this.lbGoogle.TextBackLeft = true;
			this.lbGoogle.TextBackRight = true;
			this.lbGoogle.TextBackTop = true;
			this.lbGoogle.VerticalStringAligment = StringAlignment.Center;
			this.lbGoogle.MouseLeave += new EventHandler(this.lbGoogle_MouseLeave);
			this.lbGoogle.Click += new EventHandler(this.lbGoogle_Click);
			this.lbGoogle.MouseEnter += new EventHandler(this.lbGoogle_MouseEnter);
			// 
			// pnlRight
			// 
			this.pnlRight.AccessibleDescription = null;
			this.pnlRight.AccessibleName = null;
			resources.ApplyResources(this.pnlRight, "pnlRight");
			this.pnlRight.BackgroundImage = null;
			this.pnlRight.Font = null;
			this.pnlRight.Name = "pnlRight";
			// 
			// pmlLeft
			// 
			this.pmlLeft.AccessibleDescription = null;
			this.pmlLeft.AccessibleName = null;
			resources.ApplyResources(this.pmlLeft, "pmlLeft");
			this.pmlLeft.BackgroundImage = null;
			this.pmlLeft.Font = null;
			this.pmlLeft.Name = "pmlLeft";
			// 
			// singleModePanel
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.None;
			this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
			this.BackColor = Color.FromArgb(0, 1, 0);
			this.BackgroundImage = null;
			this.Controls.Add(this.pnlMiddle);
			this.Controls.Add(this.pnlRight);
			this.Controls.Add(this.pmlLeft);
			this.Font = null;
			this.Name = "singleModePanel";
			this.pnlMiddle.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
