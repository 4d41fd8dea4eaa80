/*
 * Shows the results of one network training race in a dialog: a result list of participants plus
 * read-only details about the race and its track. The constructor builds the controls with
 * InitializeComponent, then fills them. The list is filled from the race by
 * raceFinishResultList.DisplayData. Track details come from Program.InternetTracks, looked up by
 * the race's TrackID. Race name, capacity, start time and owner are read straight from the race.
 * The Close button ends the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.UI.Tracks.LocalDetail.GraphicBoxes;
using SelraNia.UI.Panels;

namespace SelraNia.UI.TrainingUI.Profile.NetTraining.ResultList
{
	public class frmResultList : Form
	{
		/// <summary>
		/// The race passed to the constructor; its ride data is read through a cast to
		/// NetProfileRide.
		/// </summary>
		private Data.NetTraining.NetProfileRide.NetProfileRace race;

		private IContainer components;

		protected SelraNia.UI.Panels.ImagePanel pnlTabBody;

		protected SelraNia.UI.Panels.ImagePanel imagePanel1;

		private SelraNia.UI.Panels.GraphicLabel lbTrackName;

		private GraphicBoxCheck chkTrackErgo;

		private GraphicBoxCheck chkTrackVideo;

		protected Label lbDiffVal;

		protected Label lbDiff;

		protected Label lbAscent;

		protected Label lbAscentTit;

		protected Label lbTrackLenght;

		protected Label lbTrackLenghtTit;

		protected Label lbTrackOwner;

		protected Label lbTrackOwnerTit;

		protected Label lbTrackNameTit;

		protected SelraNia.UI.Panels.ImagePanel pnlBody;

		private SelraNia.UI.Panels.GraphicLabel lbTrainingName;

		protected Label lbCapacity;

		protected Label lbCapacityTit;

		protected Label lbTrnDate;

		protected Label lbTrnDateTit;

		protected Label lbTrnOwner;

		protected Label lbTrnOwnerTit;

		protected Label lbTrainingNameTit;

		protected GraphicPanel imgHelp;

		protected Label lbHelp;

		private raceFinishResultList list;

        private GraphicFlowPanel pnlButtonsFlow;

		private Button btnClose;

		private Button btnUserDetail;

		public frmResultList(Data.NetTraining.NetProfileRide.NetProfileRace race)
		{
            // The background is loaded from the imgs folder under the application base directory;
            // Image.FromFile throws if that file is absent.
            this.BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "imgs\\background_bellelio.jpg");
			base.Icon = global::SelraNia.Resource.univetsystem3;
			this.race = race;
			// Must run before the next lines, because the list, the buttons and the labels they
			// use are created here.
			this.InitializeComponent();
			this.list.Items.ItemSelectChange += new GraphicList.GraphicListItemAction(this.Items_ItemSelectChange);
			this.btnUserDetail.Visible = false;
			this.list.DisplayData(race);
			Data.Track.TrackNetInfo trackByID = Program.InternetTracks.GetTrackByID(((Data.NetTraining.NetProfileRide.NetProfileRide)this.race).TrackID);
			// When the track is not found, the track labels are blanked and both check boxes
			// hidden, so no designer default text is left showing.
			if (trackByID == null)
			{
				this.lbTrackLenght.Text = "";
				this.lbTrackName.LabelText = "";
				this.lbTrackOwner.Text = "";
				this.lbDiffVal.Text = "";
				this.lbAscent.Text = "";
				this.chkTrackErgo.Visible = false;
				this.chkTrackVideo.Visible = false;
			}
			else
			{
				this.chkTrackErgo.Visible = true;
				this.chkTrackVideo.Visible = true;
				this.chkTrackErgo.CheckValue = trackByID.ErgoTrack;
				this.chkTrackVideo.CheckValue = trackByID.VideoTrack;
				// Length and ascent are formatted for the current Program.Units setting.
				this.lbTrackLenght.Text = Data.Utils.FormatDistance(trackByID.Lenght, Program.Units);
				this.lbTrackName.LabelText = trackByID.Name;
				this.lbTrackOwner.Text = trackByID.TrackOwnerUserName;
				this.lbAscent.Text = Data.Utils.FormatHeight(trackByID.Ascent, Program.Units);
				this.lbDiffVal.Text = Tracks.Lang.Translate.GetDifficulityName(trackByID.Difficulity);
			}
			this.lbCapacity.Text = ((Data.NetTraining.NetProfileRide.NetProfileRide)this.race).MaxUsersCount.ToString();
			this.lbTrainingName.LabelText = ((Data.NetTraining.NetProfileRide.NetProfileRide)this.race).Name;
			// StartTime is converted to local time, then shown as the short date and short time
			// joined by a space.
			DateTime dateTime = ((Data.NetTraining.NetProfileRide.NetProfileRide)this.race).StartTime.ToLocalTime();
			this.lbTrnDate.Text = dateTime.ToShortDateString() + " " + dateTime.ToShortTimeString();
			this.lbTrnOwner.Text = ((Data.NetTraining.NetProfileRide.NetProfileRide)this.race).OwnerUserName;
		}

		private void Items_ItemSelectChange(GraphicList.GraphicListItem item)
		{
		}

		private void btnUserDetail_Click(object sender, EventArgs e)
		{
			int selectedCount = this.list.SelectedItems.Length;
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit dispose, not when called from
			// the finalizer.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Each control's layout and text are applied from the form's resources by control name,
		/// inside matching SuspendLayout and ResumeLayout calls.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmResultList));
			this.pnlTabBody = new SelraNia.UI.Panels.ImagePanel();
			this.pnlButtonsFlow = new SelraNia.UI.Panels.GraphicFlowPanel();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnUserDetail = new System.Windows.Forms.Button();
			this.list = new raceFinishResultList();
			this.imagePanel1 = new SelraNia.UI.Panels.ImagePanel();
			this.lbTrackName = new SelraNia.UI.Panels.GraphicLabel();
			this.chkTrackErgo = new SelraNia.UI.Tracks.LocalDetail.GraphicBoxes.GraphicBoxCheck();
			this.chkTrackVideo = new SelraNia.UI.Tracks.LocalDetail.GraphicBoxes.GraphicBoxCheck();
			this.lbDiffVal = new System.Windows.Forms.Label();
			this.lbDiff = new System.Windows.Forms.Label();
			this.lbAscent = new System.Windows.Forms.Label();
			this.lbAscentTit = new System.Windows.Forms.Label();
			this.lbTrackLenght = new System.Windows.Forms.Label();
			this.lbTrackLenghtTit = new System.Windows.Forms.Label();
			this.lbTrackOwner = new System.Windows.Forms.Label();
			this.lbTrackOwnerTit = new System.Windows.Forms.Label();
			this.lbTrackNameTit = new System.Windows.Forms.Label();
			this.pnlBody = new SelraNia.UI.Panels.ImagePanel();
			this.lbTrainingName = new SelraNia.UI.Panels.GraphicLabel();
			this.lbCapacity = new System.Windows.Forms.Label();
			this.lbCapacityTit = new System.Windows.Forms.Label();
			this.lbTrnDate = new System.Windows.Forms.Label();
			this.lbTrnDateTit = new System.Windows.Forms.Label();
			this.lbTrnOwner = new System.Windows.Forms.Label();
			this.lbTrnOwnerTit = new System.Windows.Forms.Label();
			this.lbTrainingNameTit = new System.Windows.Forms.Label();
			this.imgHelp = new SelraNia.UI.Panels.GraphicPanel();
			this.lbHelp = new System.Windows.Forms.Label();
			this.pnlTabBody.SuspendLayout();
			this.pnlButtonsFlow.SuspendLayout();
			this.imagePanel1.SuspendLayout();
			this.pnlBody.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.pnlTabBody, "pnlTabBody");
			this.pnlTabBody.BackColor = System.Drawing.Color.Transparent;
			this.pnlTabBody.Controls.Add(this.pnlButtonsFlow);
			this.pnlTabBody.Controls.Add(this.list);
			this.pnlTabBody.Controls.Add(this.imagePanel1);
			this.pnlTabBody.Controls.Add(this.pnlBody);
			this.pnlTabBody.Controls.Add(this.imgHelp);
			this.pnlTabBody.Controls.Add(this.lbHelp);
			this.pnlTabBody.ImageDown = null;
			this.pnlTabBody.ImageFill = (Image)componentResourceManager.GetObject("pnlTabBody.ImageFill");
			this.pnlTabBody.ImageFillColor = System.Drawing.Color.Transparent;
			this.pnlTabBody.ImageLeft = null;
			this.pnlTabBody.ImageLeftDownCorner = (Image)componentResourceManager.GetObject("pnlTabBody.ImageLeftDownCorner");
			this.pnlTabBody.ImageLeftTopCorner = (Image)componentResourceManager.GetObject("pnlTabBody.ImageLeftTopCorner");
			this.pnlTabBody.ImageRight = null;
			this.pnlTabBody.ImageRightDownCorner = (Image)componentResourceManager.GetObject("pnlTabBody.ImageRightDownCorner");
			this.pnlTabBody.ImageRightTopCorner = (Image)componentResourceManager.GetObject("pnlTabBody.ImageRightTopCorner");
			this.pnlTabBody.ImageTop = null;
			this.pnlTabBody.Name = "pnlTabBody";
			componentResourceManager.ApplyResources(this.pnlButtonsFlow, "pnlButtonsFlow");
			this.pnlButtonsFlow.Controls.Add(this.btnClose);
			this.pnlButtonsFlow.Controls.Add(this.btnUserDetail);
			this.pnlButtonsFlow.Name = "pnlButtonsFlow";
			componentResourceManager.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.BackColor = System.Drawing.Color.WhiteSmoke;
			this.btnClose.ForeColor = System.Drawing.Color.Black;
			this.btnClose.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = false;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			componentResourceManager.ApplyResources(this.btnUserDetail, "btnUserDetail");
			this.btnUserDetail.BackColor = System.Drawing.Color.WhiteSmoke;
			this.btnUserDetail.ForeColor = System.Drawing.Color.Black;
			this.btnUserDetail.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.btnUserDetail.Name = "btnUserDetail";
			this.btnUserDetail.UseVisualStyleBackColor = false;
			this.btnUserDetail.Click += new System.EventHandler(this.btnUserDetail_Click);
			componentResourceManager.ApplyResources(this.list, "list");
			this.list.BackColor = System.Drawing.Color.Transparent;
			this.list.Name = "list";
			componentResourceManager.ApplyResources(this.imagePanel1, "imagePanel1");
			this.imagePanel1.Controls.Add(this.lbTrackName);
			this.imagePanel1.Controls.Add(this.chkTrackErgo);
			this.imagePanel1.Controls.Add(this.chkTrackVideo);
			this.imagePanel1.Controls.Add(this.lbDiffVal);
			this.imagePanel1.Controls.Add(this.lbDiff);
			this.imagePanel1.Controls.Add(this.lbAscent);
			this.imagePanel1.Controls.Add(this.lbAscentTit);
			this.imagePanel1.Controls.Add(this.lbTrackLenght);
			this.imagePanel1.Controls.Add(this.lbTrackLenghtTit);
			this.imagePanel1.Controls.Add(this.lbTrackOwner);
			this.imagePanel1.Controls.Add(this.lbTrackOwnerTit);
			this.imagePanel1.Controls.Add(this.lbTrackNameTit);
			this.imagePanel1.ImageDown = null;
			this.imagePanel1.ImageFill = (Image)componentResourceManager.GetObject("imagePanel1.ImageFill");
			this.imagePanel1.ImageFillColor = System.Drawing.Color.Transparent;
			this.imagePanel1.ImageLeft = null;
			this.imagePanel1.ImageLeftDownCorner = (Image)componentResourceManager.GetObject("imagePanel1.ImageLeftDownCorner");
			this.imagePanel1.ImageLeftTopCorner = (Image)componentResourceManager.GetObject("imagePanel1.ImageLeftTopCorner");
			this.imagePanel1.ImageRight = null;
			this.imagePanel1.ImageRightDownCorner = (Image)componentResourceManager.GetObject("imagePanel1.ImageRightDownCorner");
			this.imagePanel1.ImageRightTopCorner = (Image)componentResourceManager.GetObject("imagePanel1.ImageRightTopCorner");
			this.imagePanel1.ImageTop = null;
			this.imagePanel1.Name = "imagePanel1";
			componentResourceManager.ApplyResources(this.lbTrackName, "lbTrackName");
			this.lbTrackName.ForeColor = System.Drawing.Color.White;
			this.lbTrackName.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
			this.lbTrackName.Name = "lbTrackName";
			this.lbTrackName.TextBackColor = System.Drawing.Color.Black;
			this.lbTrackName.TextBackColoring = true;
			this.lbTrackName.TextBackDown = true;
			this.lbTrackName.TextBackLeft = true;
			this.lbTrackName.TextBackRight = true;
			this.lbTrackName.TextBackTop = true;
			this.lbTrackName.VerticalStringAligment = System.Drawing.StringAlignment.Near;
			componentResourceManager.ApplyResources(this.chkTrackErgo, "chkTrackErgo");
			this.chkTrackErgo.CheckValue = false;
			this.chkTrackErgo.ImageDown = (Image)componentResourceManager.GetObject("chkTrackErgo.ImageDown");
			this.chkTrackErgo.ImageFill = (Image)componentResourceManager.GetObject("chkTrackErgo.ImageFill");
			this.chkTrackErgo.ImageFillColor = System.Drawing.Color.Transparent;
			this.chkTrackErgo.ImageLeft = (Image)componentResourceManager.GetObject("chkTrackErgo.ImageLeft");
			this.chkTrackErgo.ImageLeftDownCorner = (Image)componentResourceManager.GetObject("chkTrackErgo.ImageLeftDownCorner");
			this.chkTrackErgo.ImageLeftTopCorner = (Image)componentResourceManager.GetObject("chkTrackErgo.ImageLeftTopCorner");
			this.chkTrackErgo.ImageRight = (Image)componentResourceManager.GetObject("chkTrackErgo.ImageRight");
			this.chkTrackErgo.ImageRightDownCorner = (Image)componentResourceManager.GetObject("chkTrackErgo.ImageRightDownCorner");
			this.chkTrackErgo.ImageRightTopCorner = (Image)componentResourceManager.GetObject("chkTrackErgo.ImageRightTopCorner");
			this.chkTrackErgo.ImageTop = (Image)componentResourceManager.GetObject("chkTrackErgo.ImageTop");
			this.chkTrackErgo.Name = "chkTrackErgo";
			componentResourceManager.ApplyResources(this.chkTrackVideo, "chkTrackVideo");
			this.chkTrackVideo.CheckValue = false;
			this.chkTrackVideo.ImageDown = (Image)componentResourceManager.GetObject("chkTrackVideo.ImageDown");
			this.chkTrackVideo.ImageFill = (Image)componentResourceManager.GetObject("chkTrackVideo.ImageFill");
			this.chkTrackVideo.ImageFillColor = System.Drawing.Color.Transparent;
			this.chkTrackVideo.ImageLeft = (Image)componentResourceManager.GetObject("chkTrackVideo.ImageLeft");
			this.chkTrackVideo.ImageLeftDownCorner = (Image)componentResourceManager.GetObject("chkTrackVideo.ImageLeftDownCorner");
			this.chkTrackVideo.ImageLeftTopCorner = (Image)componentResourceManager.GetObject("chkTrackVideo.ImageLeftTopCorner");
			this.chkTrackVideo.ImageRight = (Image)componentResourceManager.GetObject("chkTrackVideo.ImageRight");
			this.chkTrackVideo.ImageRightDownCorner = (Image)componentResourceManager.GetObject("chkTrackVideo.ImageRightDownCorner");
			this.chkTrackVideo.ImageRightTopCorner = (Image)componentResourceManager.GetObject("chkTrackVideo.ImageRightTopCorner");
			this.chkTrackVideo.ImageTop = (Image)componentResourceManager.GetObject("chkTrackVideo.ImageTop");
			this.chkTrackVideo.Name = "chkTrackVideo";
			componentResourceManager.ApplyResources(this.lbDiffVal, "lbDiffVal");
			this.lbDiffVal.ForeColor = System.Drawing.Color.White;
			this.lbDiffVal.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbDiffVal.Name = "lbDiffVal";
			componentResourceManager.ApplyResources(this.lbDiff, "lbDiff");
			this.lbDiff.ForeColor = System.Drawing.Color.Gold;
			this.lbDiff.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbDiff.Name = "lbDiff";
			componentResourceManager.ApplyResources(this.lbAscent, "lbAscent");
			this.lbAscent.ForeColor = System.Drawing.Color.White;
			this.lbAscent.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbAscent.Name = "lbAscent";
			componentResourceManager.ApplyResources(this.lbAscentTit, "lbAscentTit");
			this.lbAscentTit.ForeColor = System.Drawing.Color.Gold;
			this.lbAscentTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbAscentTit.Name = "lbAscentTit";
			componentResourceManager.ApplyResources(this.lbTrackLenght, "lbTrackLenght");
			this.lbTrackLenght.ForeColor = System.Drawing.Color.White;
			this.lbTrackLenght.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbTrackLenght.Name = "lbTrackLenght";
			componentResourceManager.ApplyResources(this.lbTrackLenghtTit, "lbTrackLenghtTit");
			this.lbTrackLenghtTit.ForeColor = System.Drawing.Color.Gold;
			this.lbTrackLenghtTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbTrackLenghtTit.Name = "lbTrackLenghtTit";
			componentResourceManager.ApplyResources(this.lbTrackOwner, "lbTrackOwner");
			this.lbTrackOwner.ForeColor = System.Drawing.Color.White;
			this.lbTrackOwner.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbTrackOwner.Name = "lbTrackOwner";
			componentResourceManager.ApplyResources(this.lbTrackOwnerTit, "lbTrackOwnerTit");
			this.lbTrackOwnerTit.ForeColor = System.Drawing.Color.Gold;
			this.lbTrackOwnerTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbTrackOwnerTit.Name = "lbTrackOwnerTit";
			componentResourceManager.ApplyResources(this.lbTrackNameTit, "lbTrackNameTit");
			this.lbTrackNameTit.ForeColor = System.Drawing.Color.Gold;
			this.lbTrackNameTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbTrackNameTit.Name = "lbTrackNameTit";
			componentResourceManager.ApplyResources(this.pnlBody, "pnlBody");
			this.pnlBody.Controls.Add(this.lbTrainingName);
			this.pnlBody.Controls.Add(this.lbCapacity);
			this.pnlBody.Controls.Add(this.lbCapacityTit);
			this.pnlBody.Controls.Add(this.lbTrnDate);
			this.pnlBody.Controls.Add(this.lbTrnDateTit);
			this.pnlBody.Controls.Add(this.lbTrnOwner);
			this.pnlBody.Controls.Add(this.lbTrnOwnerTit);
			this.pnlBody.Controls.Add(this.lbTrainingNameTit);
			this.pnlBody.ImageDown = null;
			this.pnlBody.ImageFill = (Image)componentResourceManager.GetObject("pnlBody.ImageFill");
			this.pnlBody.ImageFillColor = System.Drawing.Color.Transparent;
			this.pnlBody.ImageLeft = null;
			this.pnlBody.ImageLeftDownCorner = (Image)componentResourceManager.GetObject("pnlBody.ImageLeftDownCorner");
			this.pnlBody.ImageLeftTopCorner = (Image)componentResourceManager.GetObject("pnlBody.ImageLeftTopCorner");
			this.pnlBody.ImageRight = null;
			this.pnlBody.ImageRightDownCorner = (Image)componentResourceManager.GetObject("pnlBody.ImageRightDownCorner");
			this.pnlBody.ImageRightTopCorner = (Image)componentResourceManager.GetObject("pnlBody.ImageRightTopCorner");
			this.pnlBody.ImageTop = null;
			this.pnlBody.Name = "pnlBody";
			componentResourceManager.ApplyResources(this.lbTrainingName, "lbTrainingName");
			this.lbTrainingName.ForeColor = System.Drawing.Color.White;
			this.lbTrainingName.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
			this.lbTrainingName.Name = "lbTrainingName";
			this.lbTrainingName.TextBackColor = System.Drawing.Color.Black;
			this.lbTrainingName.TextBackColoring = true;
			this.lbTrainingName.TextBackDown = true;
			this.lbTrainingName.TextBackLeft = true;
			this.lbTrainingName.TextBackRight = true;
			this.lbTrainingName.TextBackTop = true;
			this.lbTrainingName.VerticalStringAligment = System.Drawing.StringAlignment.Near;
			componentResourceManager.ApplyResources(this.lbCapacity, "lbCapacity");
			this.lbCapacity.ForeColor = System.Drawing.Color.White;
			this.lbCapacity.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbCapacity.Name = "lbCapacity";
			componentResourceManager.ApplyResources(this.lbCapacityTit, "lbCapacityTit");
			this.lbCapacityTit.ForeColor = System.Drawing.Color.Gold;
			this.lbCapacityTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbCapacityTit.Name = "lbCapacityTit";
			componentResourceManager.ApplyResources(this.lbTrnDate, "lbTrnDate");
			this.lbTrnDate.ForeColor = System.Drawing.Color.White;
			this.lbTrnDate.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbTrnDate.Name = "lbTrnDate";
			componentResourceManager.ApplyResources(this.lbTrnDateTit, "lbTrnDateTit");
			this.lbTrnDateTit.ForeColor = System.Drawing.Color.Gold;
			this.lbTrnDateTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbTrnDateTit.Name = "lbTrnDateTit";
			componentResourceManager.ApplyResources(this.lbTrnOwner, "lbTrnOwner");
			this.lbTrnOwner.ForeColor = System.Drawing.Color.White;
			this.lbTrnOwner.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbTrnOwner.Name = "lbTrnOwner";
			componentResourceManager.ApplyResources(this.lbTrnOwnerTit, "lbTrnOwnerTit");
			this.lbTrnOwnerTit.ForeColor = System.Drawing.Color.Gold;
			this.lbTrnOwnerTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbTrnOwnerTit.Name = "lbTrnOwnerTit";
			componentResourceManager.ApplyResources(this.lbTrainingNameTit, "lbTrainingNameTit");
			this.lbTrainingNameTit.ForeColor = System.Drawing.Color.Gold;
			this.lbTrainingNameTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbTrainingNameTit.Name = "lbTrainingNameTit";
			componentResourceManager.ApplyResources(this.imgHelp, "imgHelp");
			this.imgHelp.Name = "imgHelp";
			componentResourceManager.ApplyResources(this.lbHelp, "lbHelp");
			this.lbHelp.ForeColor = System.Drawing.Color.White;
			this.lbHelp.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
			this.lbHelp.Name = "lbHelp";
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Font = new System.Drawing.Font("Arial", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			base.Controls.Add(this.pnlTabBody);
			this.MinimizeBox = false;
			base.Name = "frmResultList";
			this.pnlTabBody.ResumeLayout(false);
			this.pnlButtonsFlow.ResumeLayout(false);
			this.imagePanel1.ResumeLayout(false);
			this.pnlBody.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
