/*
 * Shows a bottom row of image buttons for play, stop, pause and an optional separate-window
 * button, with a help-text label above them. Hovering a button shows its help text, and clicking
 * it raises the matching public event. Each change to label text or to button visibility is
 * followed by the base class's UpdateRegionTransparency(true). The separate-window button starts
 * hidden and is toggled through FullScreenButton. Only the play button swaps to a hot image; stop
 * and pause change only the text.
 */
namespace SelraNia.UI.VideoUI
{
	using System;
	using System.Windows.Forms;
	using SelraNia.UI.Panels;
	using System.Drawing;
	using System.ComponentModel;
	
	public class VideoPlayController : TrasparencyRegionControl
	{
		private System.ComponentModel.IContainer components;
		private SelraNia.UI.Panels.ImagePanel imgStop;
		private SelraNia.UI.Panels.ImagePanel imgPlay;
		private SelraNia.UI.Panels.ImagePanel imgPause;
		private SelraNia.UI.Panels.GraphicLabel lbHelpText;
		private SelraNia.UI.Panels.ImagePanel imgFullScreen;
		
		public event EventHandler VideoPlay;
		
		public event EventHandler VideoPause;
		
		public event EventHandler VideoStop;
		
		public event EventHandler VideoMaximize;
		
		
		public bool FullScreenButton
		{
			get
			{
				return this.imgFullScreen.Visible;
			}
			set
			{
				// An unchanged value returns early, so no region update runs.
				if (value == this.imgFullScreen.Visible) return ;
				this.imgFullScreen.Visible = value;
				this.UpdateRegionTransparency(true);
			}
		}
		
		
		public VideoPlayController()
		{
			this.InitializeComponent();
			this.imgPause.BackgroundImage = Resource.pause_normal;
			this.imgPlay.BackgroundImage = Resource.play_normal;
			this.imgStop.BackgroundImage = Resource.stop_normal;
			this.imgFullScreen.BackgroundImage = Resource.editor_enlarge;
			this.lbHelpText.LabelText = "";
			// Hidden by default; callers show it by setting FullScreenButton to true.
			this.imgFullScreen.Visible = false;
			this.UpdateRegionTransparency(true);
		}
		
		
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Unlike the hover handlers, a resize calls the overload without the true argument.
			this.UpdateRegionTransparency();
		}
		
		private void imgPlay_MouseEnter(Object sender, EventArgs e)
		{
			this.imgPlay.BackgroundImage = Resource.play_hot;
			this.lbHelpText.LabelText = Resource.HelpTextPlay;
			this.UpdateRegionTransparency(true);
		}
		
		private void imgPlay_MouseLeave(Object sender, EventArgs e)
		{
			this.imgPlay.BackgroundImage = Resource.play_normal;
			this.lbHelpText.LabelText = "";
			this.UpdateRegionTransparency(true);
		}
		
		private void imgStop_MouseEnter(Object sender, EventArgs e)
		{
			this.lbHelpText.LabelText = Resource.HelpTextStop;
			this.UpdateRegionTransparency(true);
		}
		
		private void imgStop_MouseLeave(Object sender, EventArgs e)
		{
			this.lbHelpText.LabelText = "";
			this.UpdateRegionTransparency(true);
		}
		
		private void imgPause_MouseEnter(Object sender, EventArgs e)
		{
			this.lbHelpText.LabelText = Resource.HelpTextPause;
			this.UpdateRegionTransparency(true);
		}
		
		private void imgPause_MouseLeave(Object sender, EventArgs e)
		{
			this.lbHelpText.LabelText = "";
			this.UpdateRegionTransparency(true);
		}
		
		private void imgPlay_Click(Object sender, EventArgs e)
		{
			// Events are raised with null EventArgs, so handlers must not read e; with no
			// subscriber the click does nothing.
			if (null != this.VideoPlay) this.VideoPlay.Invoke(this, null);
		}
		
		private void imgStop_Click(Object sender, EventArgs e)
		{
			if (null != this.VideoStop) this.VideoStop.Invoke(this, null);
		}
		
		private void imgPause_Click(Object sender, EventArgs e)
		{
			if (null != this.VideoPause) this.VideoPause.Invoke(this, null);
		}
		
		private void imgFullScreen_MouseEnter(Object sender, EventArgs e)
		{
			// This text is a literal, while the other buttons take theirs from Resource.
			this.lbHelpText.LabelText = "show video in separate window";
			this.UpdateRegionTransparency(true);
		}
		
		private void imgFullScreen_MouseLeave(Object sender, EventArgs e)
		{
			this.lbHelpText.LabelText = "";
			this.UpdateRegionTransparency(true);
		}
		
		private void imgFullScreen_Click(Object sender, EventArgs e)
		{
			if (null != this.VideoMaximize) this.VideoMaximize.Invoke(this, null);
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (null != components) components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// The buttons are 32x30 at y=77 with x 96 (play), 135 (stop), 174 (pause) and 224
		/// (separate window) in a 302x110 control. The 296x68 label is anchored on all sides and
		/// stretches with the control.
		/// </summary>
		private void InitializeComponent()
		{
			this.imgStop = new SelraNia.UI.Panels.ImagePanel();
			this.imgPlay = new SelraNia.UI.Panels.ImagePanel();
			this.imgPause = new SelraNia.UI.Panels.ImagePanel();
			this.lbHelpText = new SelraNia.UI.Panels.GraphicLabel();
			this.imgFullScreen = new SelraNia.UI.Panels.ImagePanel();
			this.SuspendLayout();
			// 
			// imgStop
			// 
			this.imgStop.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom));
			this.imgStop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.imgStop.Cursor = System.Windows.Forms.Cursors.Hand;
			this.imgStop.ImageDown = null;
			this.imgStop.ImageFill = null;
			this.imgStop.ImageFillColor = System.Drawing.Color.Transparent;
			this.imgStop.ImageLeft = null;
			this.imgStop.ImageLeftDownCorner = null;
			this.imgStop.ImageLeftTopCorner = null;
			this.imgStop.ImageRight = null;
			this.imgStop.ImageRightDownCorner = null;
			this.imgStop.ImageRightTopCorner = null;
			this.imgStop.ImageTop = null;
			this.imgStop.Location = new System.Drawing.Point(135,77);
			this.imgStop.Name = "imgStop";
			this.imgStop.Size = new System.Drawing.Size(32,30);
			this.imgStop.TabIndex = 0;
			this.imgStop.Click += new System.EventHandler(this.imgStop_Click);
			this.imgStop.MouseEnter += new System.EventHandler(this.imgStop_MouseEnter);
			this.imgStop.MouseLeave += new System.EventHandler(this.imgStop_MouseLeave);
			// 
			// imgPlay
			// 
			this.imgPlay.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom));
			this.imgPlay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.imgPlay.Cursor = System.Windows.Forms.Cursors.Hand;
			this.imgPlay.ImageDown = null;
			this.imgPlay.ImageFill = null;
			this.imgPlay.ImageFillColor = System.Drawing.Color.Transparent;
			this.imgPlay.ImageLeft = null;
			this.imgPlay.ImageLeftDownCorner = null;
			this.imgPlay.ImageLeftTopCorner = null;
			this.imgPlay.ImageRight = null;
			this.imgPlay.ImageRightDownCorner = null;
			this.imgPlay.ImageRightTopCorner = null;
			this.imgPlay.ImageTop = null;
			this.imgPlay.Location = new System.Drawing.Point(96,77);
			this.imgPlay.Name = "imgPlay";
			this.imgPlay.Size = new System.Drawing.Size(32,30);
			this.imgPlay.TabIndex = 1;
			this.imgPlay.Click += new System.EventHandler(this.imgPlay_Click);
			this.imgPlay.MouseEnter += new System.EventHandler(this.imgPlay_MouseEnter);
			this.imgPlay.MouseLeave += new System.EventHandler(this.imgPlay_MouseLeave);
			// 
			// imgPause
			// 
			this.imgPause.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Bottom));
			this.imgPause.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.imgPause.Cursor = System.Windows.Forms.Cursors.Hand;
			this.imgPause.ImageDown = null;
			this.imgPause.ImageFill = null;
			this.imgPause.ImageFillColor = System.Drawing.Color.Transparent;
			this.imgPause.ImageLeft = null;
			this.imgPause.ImageLeftDownCorner = null;
			this.imgPause.ImageLeftTopCorner = null;
			this.imgPause.ImageRight = null;
			this.imgPause.ImageRightDownCorner = null;
			this.imgPause.ImageRightTopCorner = null;
			this.imgPause.ImageTop = null;
			this.imgPause.Location = new System.Drawing.Point(174,77);
			this.imgPause.Name = "imgPause";
			this.imgPause.Size = new System.Drawing.Size(32,30);
			this.imgPause.TabIndex = 2;
			this.imgPause.Click += new System.EventHandler(this.imgPause_Click);
			this.imgPause.MouseEnter += new System.EventHandler(this.imgPause_MouseEnter);
			this.imgPause.MouseLeave += new System.EventHandler(this.imgPause_MouseLeave);
			// 
			// lbHelpText
			// 
			this.lbHelpText.Anchor = ((System.Windows.Forms.AnchorStyles) (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))));
			this.lbHelpText.Font = new System.Drawing.Font("Arial",14.25F,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Pixel,((byte) (238)));
			this.lbHelpText.ForeColor = System.Drawing.Color.White;
			this.lbHelpText.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
			this.lbHelpText.LabelText = "";
			this.lbHelpText.Location = new System.Drawing.Point(3,3);
			this.lbHelpText.Name = "lbHelpText";
			this.lbHelpText.Size = new System.Drawing.Size(296,68);
			this.lbHelpText.TabIndex = 3;
			this.lbHelpText.TextBackColor = System.Drawing.Color.Black;
			this.lbHelpText.TextBackColoring = true;
			this.lbHelpText.TextBackDown = true;
			this.lbHelpText.TextBackLeft = true;
			this.lbHelpText.TextBackRight = true;
			this.lbHelpText.TextBackTop = true;
			this.lbHelpText.VerticalStringAligment = System.Drawing.StringAlignment.Far;
			// 
			// imgFullScreen
			// 
			this.imgFullScreen.Anchor = ((System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Right|System.Windows.Forms.AnchorStyles.Bottom));
			this.imgFullScreen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.imgFullScreen.Cursor = System.Windows.Forms.Cursors.Hand;
			this.imgFullScreen.ImageDown = null;
			this.imgFullScreen.ImageFill = null;
			this.imgFullScreen.ImageFillColor = System.Drawing.Color.Transparent;
			this.imgFullScreen.ImageLeft = null;
			this.imgFullScreen.ImageLeftDownCorner = null;
			this.imgFullScreen.ImageLeftTopCorner = null;
			this.imgFullScreen.ImageRight = null;
			this.imgFullScreen.ImageRightDownCorner = null;
			this.imgFullScreen.ImageRightTopCorner = null;
			this.imgFullScreen.ImageTop = null;
			this.imgFullScreen.Location = new System.Drawing.Point(224,77);
			this.imgFullScreen.Name = "imgFullScreen";
			this.imgFullScreen.Size = new System.Drawing.Size(32,30);
			this.imgFullScreen.TabIndex = 4;
			this.imgFullScreen.Click += new System.EventHandler(this.imgFullScreen_Click);
			this.imgFullScreen.MouseEnter += new System.EventHandler(this.imgFullScreen_MouseEnter);
			this.imgFullScreen.MouseLeave += new System.EventHandler(this.imgFullScreen_MouseLeave);
			// 
			// VideoPlayController
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Font = new System.Drawing.Font("Arial",10F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Pixel);
			this.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (0)))),((int) (((byte) (1)))),((int) (((byte) (0)))));
			this.Controls.Add(this.imgFullScreen);
			this.Controls.Add(this.lbHelpText);
			this.Controls.Add(this.imgPause);
			this.Controls.Add(this.imgPlay);
			this.Controls.Add(this.imgStop);
			this.Name = "VideoPlayController";
			this.Size = new System.Drawing.Size(302,110);
			this.ResumeLayout(false);
		}
	}
}
