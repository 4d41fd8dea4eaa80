/*
 * A menu bar with video, splits and values buttons and a close icon. Each button click raises
 * ModeChange with its display mode, unless that button's enabled flag is off; the close icon
 * raises OnClose. Clicking does not change the highlighting: only SetMode recolours and activates
 * the buttons for a given mode. The videoEnabled and splitsEnabled flags are shared between the
 * property setters, the click handlers and SetMode, and SetMode can switch them back on.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using SelraNia.UI.Panels;
using SelraNia.UI.FilterPanel;
using SelraNia.UI.TrainingUI.Profile.TrainingBody;

namespace SelraNia.UI.TrainingUI.Profile.TrainingMultiBody.SecondaryWindow
{
	public class SecondaryWinMultiMenu : GraphicControl, ISecondarWinMenu
	{
		/// <summary>
		/// Backing delegates for the OnClose and ModeChange events, reached through explicit
		/// add/remove accessors.
		/// </summary>
		EventHandler closeHandler;
		SecWindowMenu.ModeAction modeChangeHandler;

		private IContainer components = null;
		private FilterButton btnValues;
		private FilterButton btnSplit;
		private FilterButton btnVideo;
		private GraphicPanel pnlClose;

		#region BaseSecondarWinMenu Members

		public event EventHandler OnClose
		{
			add { closeHandler += value; }
			remove { closeHandler -= value; }
		}

		/// <summary>
		/// All three flags start true, so the first GoogleMode set to true changes nothing and the
		/// title from resources stays.
		/// </summary>
		bool videoEnabled = true,
					splitsEnabled = true,
					googleMode = true;

		public bool GoogleMode
		{
			get { return googleMode; }
			set
			{
				// Returns early when unchanged, so the video button's title is rewritten only on a
				// real switch.
				if (value == googleMode)
					return;

				googleMode = value;

				if (googleMode)
					btnVideo.MenuButtonTitle = Resource.ViewTitleGoogle;
				else
					btnVideo.MenuButtonTitle = Resource.ViewTitleVideo;
			}
		}

		public UserControl MenuControl
		{
			get { return this; }
		}

		public event SecWindowMenu.ModeAction ModeChange
		{
			add { modeChangeHandler += value; }
			remove { modeChangeHandler -= value; }
		}

		public bool VideoEnabled
		{
			get { return videoEnabled; }
			set
			{
				videoEnabled = value;
				btnVideo.Enabled = value;
				if (value)
					btnVideo.ForeColor = Color.White;
				else
					btnVideo.ForeColor = Color.Gray;
			}
		}

		/// <summary>
		/// This menu offers neither results nor interest points: both read false and ignore writes.
		/// </summary>
		public bool ResultsEnabled
		{
			get { return false; }
			set { }
		}

		public bool InterestPointsEnabled
		{
			get { return false; }
			set { }
		}

		public bool SplitsEnabled
		{
			get { return splitsEnabled; }
			set
			{
				splitsEnabled = value;

				btnSplit.Enabled = value;

				if (value)
					btnSplit.ForeColor = Color.White;
				else
					btnSplit.ForeColor = Color.Gray;
			}
		}
		#endregion

		public SecondaryWinMultiMenu()
			: base()
		{
			InitializeComponent();

			btnValues.MenuButtonClick += new EventHandler(btnValues_MenuButtonClick);
			btnVideo.MenuButtonClick += new EventHandler(btnVideo_MenuButtonClick);
			btnSplit.MenuButtonClick += new EventHandler(btnSplit_MenuButtonClick);

			btnVideo.Activated = true;

			pnlClose.BackgroundImage = Resource.cross_normal;
			pnlClose.MouseEnter +=new EventHandler(pnlClose_MouseEnter);
			pnlClose.MouseLeave +=new EventHandler(pnlClose_MouseLeave);
			pnlClose.Click += new EventHandler(pnlClose_Click);
		}

		void pnlClose_Click(object sender, EventArgs e)
		{
			// Raises with null event args, so handlers must not read e.
			if (closeHandler != null)
				closeHandler(this, null);
		}

		void pnlClose_MouseLeave(object sender, EventArgs e)
		{
			pnlClose.BackgroundImage = Resource.cross_normal;
		}

		void pnlClose_MouseEnter(object sender, EventArgs e)
		{
			pnlClose.BackgroundImage = Resource.cross_hot;			
		}

		void btnSplit_MenuButtonClick(object sender, EventArgs e)
		{
			// Clicks are dropped while splits are disabled, on top of btnSplit.Enabled being
			// cleared by the setter.
			if (!splitsEnabled)
				return;

			if (modeChangeHandler != null)
				modeChangeHandler(SingleSecondaryWindow.DisplayMode.Splits);
		}

		void btnVideo_MenuButtonClick(object sender, EventArgs e)
		{
			if (!videoEnabled)
				return;

			if (modeChangeHandler != null)
				modeChangeHandler(SingleSecondaryWindow.DisplayMode.SecondaryView);
		}

		/// <summary>
		/// Values has no enabled flag, so it raises ModeChange whenever a handler is attached.
		/// </summary>
		void btnValues_MenuButtonClick(object sender, EventArgs e)
		{
			if (modeChangeHandler != null)
				modeChangeHandler(SingleSecondaryWindow.DisplayMode.Values);
		}

		public void SetMode(SingleSecondaryWindow.DisplayMode m)
		{
			// A mode outside these cases matches nothing and leaves every button as it was.
			switch (m)
			{
				// These four modes all highlight the video button, so Photos or a net list shows
				// as video selected.
				case SingleSecondaryWindow.DisplayMode.SecondaryView:
				case SingleSecondaryWindow.DisplayMode.Photos:
				case SingleSecondaryWindow.DisplayMode.NetList:
				case SingleSecondaryWindow.DisplayMode.NetResultList:
					if(splitsEnabled)
						btnSplit.ForeColor = Color.White;
					else
						btnSplit.ForeColor = Color.Gray;
					btnValues.ForeColor = Color.White;
					// Sets the flag back on without touching btnVideo.Enabled, so later video
					// clicks pass the check in btnVideo_MenuButtonClick.
					videoEnabled = true;
					btnVideo.ForeColor = Color.Gold;
					btnVideo.Activated = true;
					btnSplit.Activated = btnValues.Activated = false;
					break;

				case SingleSecondaryWindow.DisplayMode.Splits:
					btnSplit.ForeColor = Color.Gold;
					btnValues.ForeColor = Color.White;
					if (videoEnabled)
						btnVideo.ForeColor = Color.White;
					else
						btnVideo.ForeColor = Color.Gray;
					// Likewise turns splits back on for btnSplit_MenuButtonClick while leaving
					// btnSplit.Enabled alone.
					splitsEnabled = true;
					btnSplit.Activated = true;
					btnVideo.Activated = btnValues.Activated = false;
					break;

				case SingleSecondaryWindow.DisplayMode.Values:
					if (splitsEnabled)
						btnSplit.ForeColor = Color.White;
					else
						btnSplit.ForeColor = Color.Gray;
					btnValues.ForeColor = Color.Gold;
					if (videoEnabled)
						btnVideo.ForeColor = Color.White;
					else
						btnVideo.ForeColor = Color.Gray;
					btnValues.Activated = true;
					btnVideo.Activated = btnSplit.Activated = false;
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the buttons and close panel with layout from the resources. Event wiring and the
		/// initial video activation happen in the constructor after this returns.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SecondaryWinMultiMenu));
			this.btnValues = new FilterButton();
			this.btnSplit = new FilterButton();
			this.btnVideo = new FilterButton();
			this.pnlClose = new GraphicPanel();
			this.SuspendLayout();
			// 
			// btnValues
			// 
			this.btnValues.AccessibleDescription = null;
			this.btnValues.AccessibleName = null;
			this.btnValues.Activated = false;
			resources.ApplyResources(this.btnValues, "btnValues");
			this.btnValues.BackColor = Color.Transparent;
			this.btnValues.BackgroundImage = null;
			this.btnValues.FocusedColor = Color.Gold;
			this.btnValues.Font = null;
			this.btnValues.MenuButtonImage = (Image)resources.GetObject("btnValues.MenuButtonImage");
			this.btnValues.MenuButtonIndex = 3;
			this.btnValues.Name = "btnValues";
			this.btnValues.NormalColor = Color.White;
			this.btnValues.PanelMarginOthers = 5;
			this.btnValues.PanelMarginSelf = 5;
			// 
			// btnSplit
			// 
			this.btnSplit.AccessibleDescription = null;
			this.btnSplit.AccessibleName = null;
			this.btnSplit.Activated = false;
			resources.ApplyResources(this.btnSplit, "btnSplit");
			this.btnSplit.BackColor = Color.Transparent;
			this.btnSplit.BackgroundImage = null;
			this.btnSplit.FocusedColor = Color.Gold;
			this.btnSplit.Font = null;
			this.btnSplit.MenuButtonImage = (Image)resources.GetObject("btnSplit.MenuButtonImage");
			this.btnSplit.MenuButtonIndex = 1;
			this.btnSplit.Name = "btnSplit";
			this.btnSplit.NormalColor = Color.White;
			this.btnSplit.PanelMarginOthers = 5;
			this.btnSplit.PanelMarginSelf = 5;
			// 
			// btnVideo
			// 
			this.btnVideo.AccessibleDescription = null;
			this.btnVideo.AccessibleName = null;
			this.btnVideo.Activated = false;
			resources.ApplyResources(this.btnVideo, "btnVideo");
			this.btnVideo.BackColor = Color.Transparent;
			this.btnVideo.BackgroundImage = null;
			this.btnVideo.FocusedColor = Color.Gold;
			this.btnVideo.Font = null;
			this.btnVideo.MenuButtonImage = (Image)resources.GetObject("btnVideo.MenuButtonImage");
			this.btnVideo.MenuButtonIndex = 0;
			this.btnVideo.Name = "btnVideo";
			this.btnVideo.NormalColor = Color.White;
			this.btnVideo.PanelMarginOthers = 5;
			this.btnVideo.PanelMarginSelf = 5;
			// 
			// pnlClose
			// 
			this.pnlClose.AccessibleDescription = null;
			this.pnlClose.AccessibleName = null;
			resources.ApplyResources(this.pnlClose, "pnlClose");
			this.pnlClose.BackgroundImage = null;
			this.pnlClose.Cursor = Cursors.Hand;
			this.pnlClose.Font = null;
			this.pnlClose.Name = "pnlClose";
			// 
			// SecondaryWinMultiMenu
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.None;
			this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
			this.BackColor = Color.Black;
			this.BackgroundImage = null;
			this.Controls.Add(this.pnlClose);
			this.Controls.Add(this.btnValues);
			this.Controls.Add(this.btnSplit);
			this.Controls.Add(this.btnVideo);
			this.Font = null;
			this.Name = "SecondaryWinMultiMenu";
			this.ResumeLayout(false);
		}
	}
}
