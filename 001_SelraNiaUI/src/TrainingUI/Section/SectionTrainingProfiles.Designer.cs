namespace SelraNia.UI.TrainingUI.Section
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using SelraNia.UI.Panels;
    using CustomRangeSelectorControl;
    using SelraNia.UI.FilterPanel;

    partial class SectionTrainingProfiles
    {
        private System.ComponentModel.IContainer components = null;

        private GraphicPanel pnlBody;
        private ImagePanel pnlTrackDetail;
        private GraphicPanel pnlLeft;
        private ImagePanel pnlUsers;
        private ImagePanel pnlSelProfile;
        private Button btnProfStart;
        private Button btnProfCopy;
        private GraphicPanel graphicPanel1;
        private GraphicLabel lbProfileName;
        private Button btnProfEdit;
        private Button btnProfDelete;
        private ImagePanel pnlMenu;
        private Button btnSyncNow;
        private Button btnProfAdd;
        protected Label lbFilter;
        private GraphicPanel pnlLineFilters;
        private GraphicPanel pnkSplitter;
        private ComboBox cmbSelUser;
        private ImagePanel pnlFind;
        private GraphicTablePanel pnlFilters;
        private ImagePanel pnlFilteAuthorLeft;
        private GraphicLabel lbFilterAuthor;
        private ImagePanel pnlFilterAuthorRight;
        private TextBox txtFilterAuthor;
        private ImagePanelCheck filterCertificated;
        private ImagePanelCheck filterVideo;
        private ImagePanel pnlFilterFavouriteRight;
        private SelraNia.UI.Tracks.LocalDetail.GraphicBoxes.GraphicBoxRatio pnlRating;
        private ImagePanel pnlFilterFavouriteLeft;
        private GraphicLabel lbFilterRate;
        private ImagePanel pnlFilterAvgSlopeLeft;
        private ImagePanel pnlFilterNameLeft;
        private GraphicLabel lbFilterName;
        private ImagePanel pnlFilterNameRight;
        private TextBox txtFilterName;
        private ImagePanel pnlFilterAvgSlopeRight;
        private ImagePanel pnlFilterLenghtLeft;
        private GraphicLabel lbFilterType;
        private ImagePanel pnlFilterAscentLeft;
        private GraphicLabel lbFilterLen;
        private ImagePanel pnlFilterLenghtRight;
        private ImagePanel pnlFilterAscentRight;
        private GraphicPanel pnlFilterButton;
        private Button btnClearFilters;
        private Button btnFilter;
        private ImagePanelCheck filterMy;
        private GraphicLabel lbFilterDiff;
        private ComboBox cmbFilterType;
        private SelraNia.UI.Tab.GraphicTab tab;
        private RangeSelectorControl rangeDiff;
        private RangeSelectorControl rangeLen;
        private ImagePanel imagePanel1;
        private GraphicLabel lbFound;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SectionTrainingProfiles));
            this.pnlBody = new GraphicPanel();
            this.pnlTrackDetail = new ImagePanel();
            this.cmbSelUser = new ComboBox();
            this.pnlLeft = new GraphicPanel();
            this.pnlUsers = new ImagePanel();
            this.pnlSelProfile = new ImagePanel();
            this.btnProfStart = new Button();
            this.btnProfCopy = new Button();
            this.graphicPanel1 = new GraphicPanel();
            this.lbProfileName = new GraphicLabel();
            this.btnProfEdit = new Button();
            this.btnProfDelete = new Button();
            this.pnkSplitter = new GraphicPanel();
            this.pnlMenu = new ImagePanel();
            this.btnSyncNow = new Button();
            this.btnProfAdd = new Button();
            this.lbFilter = new Label();
            this.pnlLineFilters = new GraphicPanel();
            this.pnlFind = new ImagePanel();
            this.pnlFilters = new GraphicTablePanel();
            this.imagePanel1 = new ImagePanel();
            this.lbFound = new GraphicLabel();
            this.filterMy = new ImagePanelCheck();
            this.pnlFilteAuthorLeft = new ImagePanel();
            this.lbFilterAuthor = new GraphicLabel();
            this.pnlFilterAuthorRight = new ImagePanel();
            this.txtFilterAuthor = new TextBox();
            this.filterCertificated = new ImagePanelCheck();
            this.filterVideo = new ImagePanelCheck();
            this.pnlFilterFavouriteRight = new ImagePanel();
            this.pnlRating = new SelraNia.UI.Tracks.LocalDetail.GraphicBoxes.GraphicBoxRatio();
            this.pnlFilterFavouriteLeft = new ImagePanel();
            this.lbFilterRate = new GraphicLabel();
            this.pnlFilterAvgSlopeLeft = new ImagePanel();
            this.lbFilterDiff = new GraphicLabel();
            this.pnlFilterNameLeft = new ImagePanel();
            this.lbFilterName = new GraphicLabel();
            this.pnlFilterNameRight = new ImagePanel();
            this.txtFilterName = new TextBox();
            this.pnlFilterAvgSlopeRight = new ImagePanel();
            this.rangeDiff = new RangeSelectorControl();
            this.pnlFilterLenghtLeft = new ImagePanel();
            this.lbFilterType = new GraphicLabel();
            this.pnlFilterAscentLeft = new ImagePanel();
            this.lbFilterLen = new GraphicLabel();
            this.pnlFilterLenghtRight = new ImagePanel();
            this.cmbFilterType = new ComboBox();
            this.pnlFilterAscentRight = new ImagePanel();
            this.rangeLen = new RangeSelectorControl();
            this.pnlFilterButton = new GraphicPanel();
            this.btnClearFilters = new Button();
            this.btnFilter = new Button();
            this.tab = new SelraNia.UI.Tab.GraphicTab();
            this.pnlBody.SuspendLayout();
            this.pnlTrackDetail.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.pnlUsers.SuspendLayout();
            this.pnlSelProfile.SuspendLayout();
            this.pnlMenu.SuspendLayout();
            this.pnlFind.SuspendLayout();
            this.pnlFilters.SuspendLayout();
            this.imagePanel1.SuspendLayout();
            this.pnlFilteAuthorLeft.SuspendLayout();
            this.pnlFilterAuthorRight.SuspendLayout();
            this.pnlFilterFavouriteRight.SuspendLayout();
            this.pnlFilterFavouriteLeft.SuspendLayout();
            this.pnlFilterAvgSlopeLeft.SuspendLayout();
            this.pnlFilterNameLeft.SuspendLayout();
            this.pnlFilterNameRight.SuspendLayout();
            this.pnlFilterAvgSlopeRight.SuspendLayout();
            this.pnlFilterLenghtLeft.SuspendLayout();
            this.pnlFilterAscentLeft.SuspendLayout();
            this.pnlFilterLenghtRight.SuspendLayout();
            this.pnlFilterAscentRight.SuspendLayout();
            this.pnlFilterButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.pnlTrackDetail);
            resources.ApplyResources(this.pnlBody, "pnlBody");
            this.pnlBody.Name = "pnlBody";
            // 
            // pnlTrackDetail
            // 
            this.pnlTrackDetail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.pnlTrackDetail.Controls.Add(this.cmbSelUser);
            this.pnlTrackDetail.Controls.Add(this.pnlLeft);
            this.pnlTrackDetail.Controls.Add(this.tab);
            resources.ApplyResources(this.pnlTrackDetail, "pnlTrackDetail");
            this.pnlTrackDetail.ImageDown = null;
            this.pnlTrackDetail.ImageFill = null;
            this.pnlTrackDetail.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlTrackDetail.ImageLeft = null;
            this.pnlTrackDetail.ImageLeftDownCorner = null;
            this.pnlTrackDetail.ImageLeftTopCorner = null;
            this.pnlTrackDetail.ImageRight = null;
            this.pnlTrackDetail.ImageRightDownCorner = null;
            this.pnlTrackDetail.ImageRightTopCorner = null;
            this.pnlTrackDetail.ImageTop = ((System.Drawing.Image)(resources.GetObject("pnlTrackDetail.ImageTop")));
            this.pnlTrackDetail.Name = "pnlTrackDetail";
            // 
            // cmbSelUser
            // 
            resources.ApplyResources(this.cmbSelUser, "cmbSelUser");
            this.cmbSelUser.FormattingEnabled = true;
            this.cmbSelUser.Name = "cmbSelUser";
            // 
            // pnlLeft
            // 
            resources.ApplyResources(this.pnlLeft, "pnlLeft");
            this.pnlLeft.BackColor = System.Drawing.Color.Transparent;
            this.pnlLeft.Controls.Add(this.pnlUsers);
            this.pnlLeft.Name = "pnlLeft";
            // 
            // pnlUsers
            // 
            this.pnlUsers.BackColor = System.Drawing.Color.Transparent;
            this.pnlUsers.Controls.Add(this.pnlSelProfile);
            this.pnlUsers.Controls.Add(this.pnkSplitter);
            this.pnlUsers.Controls.Add(this.pnlMenu);
            this.pnlUsers.Controls.Add(this.pnlFind);
            resources.ApplyResources(this.pnlUsers, "pnlUsers");
            this.pnlUsers.ImageDown = null;
            this.pnlUsers.ImageFill = null;
            this.pnlUsers.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlUsers.ImageLeft = null;
            this.pnlUsers.ImageLeftDownCorner = null;
            this.pnlUsers.ImageLeftTopCorner = null;
            this.pnlUsers.ImageRight = null;
            this.pnlUsers.ImageRightDownCorner = null;
            this.pnlUsers.ImageRightTopCorner = null;
            this.pnlUsers.ImageTop = null;
            this.pnlUsers.Name = "pnlUsers";
            // 
            // pnlSelProfile
            // 
            this.pnlSelProfile.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.pnlSelProfile.Controls.Add(this.btnProfStart);
            this.pnlSelProfile.Controls.Add(this.btnProfCopy);
            this.pnlSelProfile.Controls.Add(this.graphicPanel1);
            this.pnlSelProfile.Controls.Add(this.lbProfileName);
            this.pnlSelProfile.Controls.Add(this.btnProfEdit);
            this.pnlSelProfile.Controls.Add(this.btnProfDelete);
            resources.ApplyResources(this.pnlSelProfile, "pnlSelProfile");
            this.pnlSelProfile.ImageDown = null;
            this.pnlSelProfile.ImageFill = ((System.Drawing.Image)(resources.GetObject("pnlSelProfile.ImageFill")));
            this.pnlSelProfile.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlSelProfile.ImageLeft = null;
            this.pnlSelProfile.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlSelProfile.ImageLeftDownCorner")));
            this.pnlSelProfile.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlSelProfile.ImageLeftTopCorner")));
            this.pnlSelProfile.ImageRight = null;
            this.pnlSelProfile.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlSelProfile.ImageRightDownCorner")));
            this.pnlSelProfile.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlSelProfile.ImageRightTopCorner")));
            this.pnlSelProfile.ImageTop = null;
            this.pnlSelProfile.Name = "pnlSelProfile";
            // 
            // btnProfStart
            // 
            resources.ApplyResources(this.btnProfStart, "btnProfStart");
            this.btnProfStart.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnProfStart.ForeColor = System.Drawing.Color.Black;
            this.btnProfStart.Name = "btnProfStart";
            this.btnProfStart.UseVisualStyleBackColor = false;
            this.btnProfStart.Click += new System.EventHandler(this.btnProfStart_Click);
            // 
            // btnProfCopy
            // 
            resources.ApplyResources(this.btnProfCopy, "btnProfCopy");
            this.btnProfCopy.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnProfCopy.ForeColor = System.Drawing.Color.Black;
            this.btnProfCopy.Name = "btnProfCopy";
            this.btnProfCopy.UseVisualStyleBackColor = false;
            this.btnProfCopy.Click += new System.EventHandler(this.btnProfCopy_Click);
            // 
            // graphicPanel1
            // 
            resources.ApplyResources(this.graphicPanel1, "graphicPanel1");
            this.graphicPanel1.Name = "graphicPanel1";
            // 
            // lbProfileName
            // 
            resources.ApplyResources(this.lbProfileName, "lbProfileName");
            this.lbProfileName.BackColor = System.Drawing.Color.Transparent;
            this.lbProfileName.ForeColor = System.Drawing.Color.White;
            this.lbProfileName.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbProfileName.Name = "lbProfileName";
            this.lbProfileName.TextBackColor = System.Drawing.Color.Black;
            this.lbProfileName.TextBackColoring = true;
            this.lbProfileName.TextBackDown = true;
            this.lbProfileName.TextBackLeft = true;
            this.lbProfileName.TextBackRight = true;
            this.lbProfileName.TextBackTop = true;
            this.lbProfileName.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // btnProfEdit
            // 
            resources.ApplyResources(this.btnProfEdit, "btnProfEdit");
            this.btnProfEdit.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnProfEdit.ForeColor = System.Drawing.Color.Black;
            this.btnProfEdit.Name = "btnProfEdit";
            this.btnProfEdit.UseVisualStyleBackColor = false;
            this.btnProfEdit.Click += new System.EventHandler(this.btnProfEdit_Click);
            // 
            // btnProfDelete
            // 
            resources.ApplyResources(this.btnProfDelete, "btnProfDelete");
            this.btnProfDelete.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnProfDelete.ForeColor = System.Drawing.Color.Black;
            this.btnProfDelete.Name = "btnProfDelete";
            this.btnProfDelete.UseVisualStyleBackColor = false;
            this.btnProfDelete.Click += new System.EventHandler(this.btnProfDelete_Click);
            // 
            // pnkSplitter
            // 
            resources.ApplyResources(this.pnkSplitter, "pnkSplitter");
            this.pnkSplitter.Name = "pnkSplitter";
            // 
            // pnlMenu
            // 
            this.pnlMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.pnlMenu.Controls.Add(this.btnSyncNow);
            this.pnlMenu.Controls.Add(this.btnProfAdd);
            this.pnlMenu.Controls.Add(this.lbFilter);
            this.pnlMenu.Controls.Add(this.pnlLineFilters);
            resources.ApplyResources(this.pnlMenu, "pnlMenu");
            this.pnlMenu.ImageDown = null;
            this.pnlMenu.ImageFill = ((System.Drawing.Image)(resources.GetObject("pnlMenu.ImageFill")));
            this.pnlMenu.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlMenu.ImageLeft = null;
            this.pnlMenu.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlMenu.ImageLeftDownCorner")));
            this.pnlMenu.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlMenu.ImageLeftTopCorner")));
            this.pnlMenu.ImageRight = null;
            this.pnlMenu.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlMenu.ImageRightDownCorner")));
            this.pnlMenu.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlMenu.ImageRightTopCorner")));
            this.pnlMenu.ImageTop = null;
            this.pnlMenu.Name = "pnlMenu";
            // 
            // btnSyncNow
            // 
            resources.ApplyResources(this.btnSyncNow, "btnSyncNow");
            this.btnSyncNow.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSyncNow.ForeColor = System.Drawing.Color.Black;
            this.btnSyncNow.Name = "btnSyncNow";
            this.btnSyncNow.UseVisualStyleBackColor = false;
            this.btnSyncNow.Click += new System.EventHandler(this.btnSyncNow_Click);
            // 
            // btnProfAdd
            // 
            resources.ApplyResources(this.btnProfAdd, "btnProfAdd");
            this.btnProfAdd.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnProfAdd.ForeColor = System.Drawing.Color.Black;
            this.btnProfAdd.Name = "btnProfAdd";
            this.btnProfAdd.UseVisualStyleBackColor = false;
            this.btnProfAdd.Click += new System.EventHandler(this.btnProfAdd_Click);
            // 
            // lbFilter
            // 
            resources.ApplyResources(this.lbFilter, "lbFilter");
            this.lbFilter.BackColor = System.Drawing.Color.Transparent;
            this.lbFilter.ForeColor = System.Drawing.Color.Gold;
            this.lbFilter.Name = "lbFilter";
            // 
            // pnlLineFilters
            // 
            resources.ApplyResources(this.pnlLineFilters, "pnlLineFilters");
            this.pnlLineFilters.Name = "pnlLineFilters";
            // 
            // pnlFind
            // 
            this.pnlFind.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(107)))));
            this.pnlFind.Controls.Add(this.pnlFilters);
            resources.ApplyResources(this.pnlFind, "pnlFind");
            this.pnlFind.ImageDown = null;
            this.pnlFind.ImageFill = ((System.Drawing.Image)(resources.GetObject("pnlFind.ImageFill")));
            this.pnlFind.ImageFillColor = System.Drawing.Color.White;
            this.pnlFind.ImageLeft = null;
            this.pnlFind.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFind.ImageLeftDownCorner")));
            this.pnlFind.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFind.ImageLeftTopCorner")));
            this.pnlFind.ImageRight = null;
            this.pnlFind.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFind.ImageRightDownCorner")));
            this.pnlFind.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFind.ImageRightTopCorner")));
            this.pnlFind.ImageTop = null;
            this.pnlFind.Name = "pnlFind";
            // 
            // pnlFilters
            // 
            resources.ApplyResources(this.pnlFilters, "pnlFilters");
            this.pnlFilters.Controls.Add(this.imagePanel1, 0, 9);
            this.pnlFilters.Controls.Add(this.filterMy, 0, 5);
            this.pnlFilters.Controls.Add(this.pnlFilteAuthorLeft, 0, 1);
            this.pnlFilters.Controls.Add(this.pnlFilterAuthorRight, 1, 1);
            this.pnlFilters.Controls.Add(this.filterCertificated, 1, 6);
            this.pnlFilters.Controls.Add(this.filterVideo, 0, 6);
            this.pnlFilters.Controls.Add(this.pnlFilterFavouriteRight, 1, 7);
            this.pnlFilters.Controls.Add(this.pnlFilterFavouriteLeft, 0, 7);
            this.pnlFilters.Controls.Add(this.pnlFilterAvgSlopeLeft, 0, 4);
            this.pnlFilters.Controls.Add(this.pnlFilterNameLeft, 0, 0);
            this.pnlFilters.Controls.Add(this.pnlFilterNameRight, 1, 0);
            this.pnlFilters.Controls.Add(this.pnlFilterAvgSlopeRight, 1, 4);
            this.pnlFilters.Controls.Add(this.pnlFilterLenghtLeft, 0, 2);
            this.pnlFilters.Controls.Add(this.pnlFilterAscentLeft, 0, 3);
            this.pnlFilters.Controls.Add(this.pnlFilterLenghtRight, 1, 2);
            this.pnlFilters.Controls.Add(this.pnlFilterAscentRight, 1, 3);
            this.pnlFilters.Controls.Add(this.pnlFilterButton, 0, 8);
            this.pnlFilters.Name = "pnlFilters";
            // 
            // imagePanel1
            // 
            this.pnlFilters.SetColumnSpan(this.imagePanel1, 2);
            this.imagePanel1.Controls.Add(this.lbFound);
            resources.ApplyResources(this.imagePanel1, "imagePanel1");
            this.imagePanel1.ImageDown = null;
            this.imagePanel1.ImageFill = null;
            this.imagePanel1.ImageFillColor = System.Drawing.Color.Transparent;
            this.imagePanel1.ImageLeft = null;
            this.imagePanel1.ImageLeftDownCorner = null;
            this.imagePanel1.ImageLeftTopCorner = null;
            this.imagePanel1.ImageRight = null;
            this.imagePanel1.ImageRightDownCorner = null;
            this.imagePanel1.ImageRightTopCorner = null;
            this.imagePanel1.ImageTop = null;
            this.imagePanel1.Name = "imagePanel1";
            // 
            // lbFound
            // 
            this.lbFound.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbFound, "lbFound");
            this.lbFound.ForeColor = System.Drawing.Color.White;
            this.lbFound.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbFound.Name = "lbFound";
            this.lbFound.TextBackColor = System.Drawing.Color.Black;
            this.lbFound.TextBackColoring = false;
            this.lbFound.TextBackDown = true;
            this.lbFound.TextBackLeft = true;
            this.lbFound.TextBackRight = true;
            this.lbFound.TextBackTop = true;
            this.lbFound.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // filterMy
            // 
            this.filterMy.Checked = false;
            this.pnlFilters.SetColumnSpan(this.filterMy, 2);
            resources.ApplyResources(this.filterMy, "filterMy");
            this.filterMy.ForeColor = System.Drawing.Color.White;
            this.filterMy.ImageDown = null;
            this.filterMy.ImageFill = null;
            this.filterMy.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.filterMy.ImageLeft = ((System.Drawing.Image)(resources.GetObject("filterMy.ImageLeft")));
            this.filterMy.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("filterMy.ImageLeftDownCorner")));
            this.filterMy.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("filterMy.ImageLeftTopCorner")));
            this.filterMy.ImageRight = ((System.Drawing.Image)(resources.GetObject("filterMy.ImageRight")));
            this.filterMy.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("filterMy.ImageRightDownCorner")));
            this.filterMy.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("filterMy.ImageRightTopCorner")));
            this.filterMy.ImageTop = null;
            this.filterMy.Name = "filterMy";
            // 
            // pnlFilteAuthorLeft
            // 
            this.pnlFilteAuthorLeft.Controls.Add(this.lbFilterAuthor);
            resources.ApplyResources(this.pnlFilteAuthorLeft, "pnlFilteAuthorLeft");
            this.pnlFilteAuthorLeft.ImageDown = null;
            this.pnlFilteAuthorLeft.ImageFill = null;
            this.pnlFilteAuthorLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilteAuthorLeft.ImageLeft = null;
            this.pnlFilteAuthorLeft.ImageLeftDownCorner = null;
            this.pnlFilteAuthorLeft.ImageLeftTopCorner = null;
            this.pnlFilteAuthorLeft.ImageRight = null;
            this.pnlFilteAuthorLeft.ImageRightDownCorner = null;
            this.pnlFilteAuthorLeft.ImageRightTopCorner = null;
            this.pnlFilteAuthorLeft.ImageTop = null;
            this.pnlFilteAuthorLeft.Name = "pnlFilteAuthorLeft";
            // 
            // lbFilterAuthor
            // 
            this.lbFilterAuthor.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbFilterAuthor, "lbFilterAuthor");
            this.lbFilterAuthor.ForeColor = System.Drawing.Color.White;
            this.lbFilterAuthor.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbFilterAuthor.Name = "lbFilterAuthor";
            this.lbFilterAuthor.TextBackColor = System.Drawing.Color.Black;
            this.lbFilterAuthor.TextBackColoring = false;
            this.lbFilterAuthor.TextBackDown = true;
            this.lbFilterAuthor.TextBackLeft = true;
            this.lbFilterAuthor.TextBackRight = true;
            this.lbFilterAuthor.TextBackTop = true;
            this.lbFilterAuthor.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlFilterAuthorRight
            // 
            this.pnlFilterAuthorRight.Controls.Add(this.txtFilterAuthor);
            resources.ApplyResources(this.pnlFilterAuthorRight, "pnlFilterAuthorRight");
            this.pnlFilterAuthorRight.ImageDown = null;
            this.pnlFilterAuthorRight.ImageFill = null;
            this.pnlFilterAuthorRight.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(107)))));
            this.pnlFilterAuthorRight.ImageLeft = null;
            this.pnlFilterAuthorRight.ImageLeftDownCorner = null;
            this.pnlFilterAuthorRight.ImageLeftTopCorner = null;
            this.pnlFilterAuthorRight.ImageRight = null;
            this.pnlFilterAuthorRight.ImageRightDownCorner = null;
            this.pnlFilterAuthorRight.ImageRightTopCorner = null;
            this.pnlFilterAuthorRight.ImageTop = null;
            this.pnlFilterAuthorRight.Name = "pnlFilterAuthorRight";
            // 
            // txtFilterAuthor
            // 
            this.txtFilterAuthor.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtFilterAuthor, "txtFilterAuthor");
            this.txtFilterAuthor.ForeColor = System.Drawing.Color.Black;
            this.txtFilterAuthor.Name = "txtFilterAuthor";
            this.txtFilterAuthor.Enter += new System.EventHandler(this.txtFilter_Enter);
            this.txtFilterAuthor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyDown);
            this.txtFilterAuthor.Leave += new System.EventHandler(this.txtFilter_Leave);
            // 
            // filterCertificated
            // 
            this.filterCertificated.Checked = false;
            resources.ApplyResources(this.filterCertificated, "filterCertificated");
            this.filterCertificated.ForeColor = System.Drawing.Color.White;
            this.filterCertificated.ImageDown = null;
            this.filterCertificated.ImageFill = null;
            this.filterCertificated.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.filterCertificated.ImageLeft = ((System.Drawing.Image)(resources.GetObject("filterCertificated.ImageLeft")));
            this.filterCertificated.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("filterCertificated.ImageLeftDownCorner")));
            this.filterCertificated.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("filterCertificated.ImageLeftTopCorner")));
            this.filterCertificated.ImageRight = ((System.Drawing.Image)(resources.GetObject("filterCertificated.ImageRight")));
            this.filterCertificated.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("filterCertificated.ImageRightDownCorner")));
            this.filterCertificated.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("filterCertificated.ImageRightTopCorner")));
            this.filterCertificated.ImageTop = null;
            this.filterCertificated.Name = "filterCertificated";
            // 
            // filterVideo
            // 
            this.filterVideo.Checked = false;
            resources.ApplyResources(this.filterVideo, "filterVideo");
            this.filterVideo.ForeColor = System.Drawing.Color.White;
            this.filterVideo.ImageDown = null;
            this.filterVideo.ImageFill = null;
            this.filterVideo.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.filterVideo.ImageLeft = ((System.Drawing.Image)(resources.GetObject("filterVideo.ImageLeft")));
            this.filterVideo.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("filterVideo.ImageLeftDownCorner")));
            this.filterVideo.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("filterVideo.ImageLeftTopCorner")));
            this.filterVideo.ImageRight = ((System.Drawing.Image)(resources.GetObject("filterVideo.ImageRight")));
            this.filterVideo.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("filterVideo.ImageRightDownCorner")));
            this.filterVideo.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("filterVideo.ImageRightTopCorner")));
            this.filterVideo.ImageTop = null;
            this.filterVideo.Name = "filterVideo";
            // 
            // pnlFilterFavouriteRight
            // 
            this.pnlFilterFavouriteRight.Controls.Add(this.pnlRating);
            resources.ApplyResources(this.pnlFilterFavouriteRight, "pnlFilterFavouriteRight");
            this.pnlFilterFavouriteRight.ImageDown = null;
            this.pnlFilterFavouriteRight.ImageFill = null;
            this.pnlFilterFavouriteRight.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(107)))));
            this.pnlFilterFavouriteRight.ImageLeft = null;
            this.pnlFilterFavouriteRight.ImageLeftDownCorner = null;
            this.pnlFilterFavouriteRight.ImageLeftTopCorner = null;
            this.pnlFilterFavouriteRight.ImageRight = null;
            this.pnlFilterFavouriteRight.ImageRightDownCorner = null;
            this.pnlFilterFavouriteRight.ImageRightTopCorner = null;
            this.pnlFilterFavouriteRight.ImageTop = null;
            this.pnlFilterFavouriteRight.Name = "pnlFilterFavouriteRight";
            // 
            // pnlRating
            // 
            this.pnlRating.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pnlRating, "pnlRating");
            this.pnlRating.ImageDown = null;
            this.pnlRating.ImageFill = null;
            this.pnlRating.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlRating.ImageLeft = null;
            this.pnlRating.ImageLeftDownCorner = null;
            this.pnlRating.ImageLeftTopCorner = null;
            this.pnlRating.ImageRight = null;
            this.pnlRating.ImageRightDownCorner = null;
            this.pnlRating.ImageRightTopCorner = null;
            this.pnlRating.ImageTop = null;
            this.pnlRating.Name = "pnlRating";
            this.pnlRating.RateVale = 1F;
            this.pnlRating.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlRating_MouseDown);
            // 
            // pnlFilterFavouriteLeft
            // 
            this.pnlFilterFavouriteLeft.Controls.Add(this.lbFilterRate);
            resources.ApplyResources(this.pnlFilterFavouriteLeft, "pnlFilterFavouriteLeft");
            this.pnlFilterFavouriteLeft.ImageDown = null;
            this.pnlFilterFavouriteLeft.ImageFill = null;
            this.pnlFilterFavouriteLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilterFavouriteLeft.ImageLeft = null;
            this.pnlFilterFavouriteLeft.ImageLeftDownCorner = null;
            this.pnlFilterFavouriteLeft.ImageLeftTopCorner = null;
            this.pnlFilterFavouriteLeft.ImageRight = null;
            this.pnlFilterFavouriteLeft.ImageRightDownCorner = null;
            this.pnlFilterFavouriteLeft.ImageRightTopCorner = null;
            this.pnlFilterFavouriteLeft.ImageTop = null;
            this.pnlFilterFavouriteLeft.Name = "pnlFilterFavouriteLeft";
            // 
            // lbFilterRate
            // 
            this.lbFilterRate.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbFilterRate, "lbFilterRate");
            this.lbFilterRate.ForeColor = System.Drawing.Color.White;
            this.lbFilterRate.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbFilterRate.Name = "lbFilterRate";
            this.lbFilterRate.TextBackColor = System.Drawing.Color.Black;
            this.lbFilterRate.TextBackColoring = false;
            this.lbFilterRate.TextBackDown = true;
            this.lbFilterRate.TextBackLeft = true;
            this.lbFilterRate.TextBackRight = true;
            this.lbFilterRate.TextBackTop = true;
            this.lbFilterRate.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlFilterAvgSlopeLeft
            // 
            this.pnlFilterAvgSlopeLeft.Controls.Add(this.lbFilterDiff);
            resources.ApplyResources(this.pnlFilterAvgSlopeLeft, "pnlFilterAvgSlopeLeft");
            this.pnlFilterAvgSlopeLeft.ImageDown = null;
            this.pnlFilterAvgSlopeLeft.ImageFill = null;
            this.pnlFilterAvgSlopeLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilterAvgSlopeLeft.ImageLeft = null;
            this.pnlFilterAvgSlopeLeft.ImageLeftDownCorner = null;
            this.pnlFilterAvgSlopeLeft.ImageLeftTopCorner = null;
            this.pnlFilterAvgSlopeLeft.ImageRight = null;
            this.pnlFilterAvgSlopeLeft.ImageRightDownCorner = null;
            this.pnlFilterAvgSlopeLeft.ImageRightTopCorner = null;
            this.pnlFilterAvgSlopeLeft.ImageTop = null;
            this.pnlFilterAvgSlopeLeft.Name = "pnlFilterAvgSlopeLeft";
            // 
            // lbFilterDiff
            // 
            this.lbFilterDiff.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbFilterDiff, "lbFilterDiff");
            this.lbFilterDiff.ForeColor = System.Drawing.Color.White;
            this.lbFilterDiff.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbFilterDiff.Name = "lbFilterDiff";
            this.lbFilterDiff.TextBackColor = System.Drawing.Color.Black;
            this.lbFilterDiff.TextBackColoring = false;
            this.lbFilterDiff.TextBackDown = true;
            this.lbFilterDiff.TextBackLeft = true;
            this.lbFilterDiff.TextBackRight = true;
            this.lbFilterDiff.TextBackTop = true;
            this.lbFilterDiff.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlFilterNameLeft
            // 
            this.pnlFilterNameLeft.Controls.Add(this.lbFilterName);
            resources.ApplyResources(this.pnlFilterNameLeft, "pnlFilterNameLeft");
            this.pnlFilterNameLeft.ImageDown = null;
            this.pnlFilterNameLeft.ImageFill = null;
            this.pnlFilterNameLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilterNameLeft.ImageLeft = null;
            this.pnlFilterNameLeft.ImageLeftDownCorner = null;
            this.pnlFilterNameLeft.ImageLeftTopCorner = null;
            this.pnlFilterNameLeft.ImageRight = null;
            this.pnlFilterNameLeft.ImageRightDownCorner = null;
            this.pnlFilterNameLeft.ImageRightTopCorner = null;
            this.pnlFilterNameLeft.ImageTop = null;
            this.pnlFilterNameLeft.Name = "pnlFilterNameLeft";
            // 
            // lbFilterName
            // 
            this.lbFilterName.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbFilterName, "lbFilterName");
            this.lbFilterName.ForeColor = System.Drawing.Color.White;
            this.lbFilterName.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbFilterName.Name = "lbFilterName";
            this.lbFilterName.TextBackColor = System.Drawing.Color.Black;
            this.lbFilterName.TextBackColoring = false;
            this.lbFilterName.TextBackDown = true;
            this.lbFilterName.TextBackLeft = true;
            this.lbFilterName.TextBackRight = true;
            this.lbFilterName.TextBackTop = true;
            this.lbFilterName.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlFilterNameRight
            // 
            this.pnlFilterNameRight.Controls.Add(this.txtFilterName);
            resources.ApplyResources(this.pnlFilterNameRight, "pnlFilterNameRight");
            this.pnlFilterNameRight.ImageDown = null;
            this.pnlFilterNameRight.ImageFill = null;
            this.pnlFilterNameRight.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(107)))));
            this.pnlFilterNameRight.ImageLeft = null;
            this.pnlFilterNameRight.ImageLeftDownCorner = null;
            this.pnlFilterNameRight.ImageLeftTopCorner = null;
            this.pnlFilterNameRight.ImageRight = null;
            this.pnlFilterNameRight.ImageRightDownCorner = null;
            this.pnlFilterNameRight.ImageRightTopCorner = null;
            this.pnlFilterNameRight.ImageTop = null;
            this.pnlFilterNameRight.Name = "pnlFilterNameRight";
            // 
            // txtFilterName
            // 
            this.txtFilterName.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtFilterName, "txtFilterName");
            this.txtFilterName.ForeColor = System.Drawing.Color.Black;
            this.txtFilterName.Name = "txtFilterName";
            this.txtFilterName.Enter += new System.EventHandler(this.txtFilter_Enter);
            this.txtFilterName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyDown);
            this.txtFilterName.Leave += new System.EventHandler(this.txtFilter_Leave);
            // 
            // pnlFilterAvgSlopeRight
            // 
            this.pnlFilterAvgSlopeRight.Controls.Add(this.rangeDiff);
            resources.ApplyResources(this.pnlFilterAvgSlopeRight, "pnlFilterAvgSlopeRight");
            this.pnlFilterAvgSlopeRight.ImageDown = ((System.Drawing.Image)(resources.GetObject("pnlFilterAvgSlopeRight.ImageDown")));
            this.pnlFilterAvgSlopeRight.ImageFill = null;
            this.pnlFilterAvgSlopeRight.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.pnlFilterAvgSlopeRight.ImageLeft = null;
            this.pnlFilterAvgSlopeRight.ImageLeftDownCorner = null;
            this.pnlFilterAvgSlopeRight.ImageLeftTopCorner = null;
            this.pnlFilterAvgSlopeRight.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterAvgSlopeRight.ImageRight")));
            this.pnlFilterAvgSlopeRight.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAvgSlopeRight.ImageRightDownCorner")));
            this.pnlFilterAvgSlopeRight.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAvgSlopeRight.ImageRightTopCorner")));
            this.pnlFilterAvgSlopeRight.ImageTop = ((System.Drawing.Image)(resources.GetObject("pnlFilterAvgSlopeRight.ImageTop")));
            this.pnlFilterAvgSlopeRight.Name = "pnlFilterAvgSlopeRight";
            // 
            // rangeDiff
            // 
            this.rangeDiff.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(107)))));
            this.rangeDiff.DelimiterForRange = ",";
            this.rangeDiff.DisabledBarColor = System.Drawing.Color.Olive;
            this.rangeDiff.DisabledRangeLabelColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.rangeDiff, "rangeDiff");
            this.rangeDiff.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.rangeDiff.GapFromLeftMargin = ((uint)(20u));
            this.rangeDiff.GapFromRightMargin = ((uint)(20u));
            this.rangeDiff.HeightOfThumb = 15F;
            this.rangeDiff.InFocusBarColor = System.Drawing.Color.DarkKhaki;
            this.rangeDiff.InFocusRangeLabelColor = System.Drawing.Color.Gold;
            this.rangeDiff.LabelFont = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rangeDiff.LeftThumbImagePath = null;
            this.rangeDiff.MiddleBarWidth = ((uint)(2u));
            this.rangeDiff.Name = "rangeDiff";
            this.rangeDiff.OutputStringFontColor = System.Drawing.Color.Black;
            this.rangeDiff.Range1 = "1";
            this.rangeDiff.Range2 = "10";
            this.rangeDiff.RangeString = " ";
            this.rangeDiff.RangeValues = "1,2,3,4,5,6,7,8,9,10";
            this.rangeDiff.RightThumbImagePath = null;
            this.rangeDiff.ThumbColor = System.Drawing.Color.Red;
            this.rangeDiff.WidthOfThumb = 10F;
            this.rangeDiff.XMLFileName = null;
            // 
            // pnlFilterLenghtLeft
            // 
            this.pnlFilterLenghtLeft.Controls.Add(this.lbFilterType);
            resources.ApplyResources(this.pnlFilterLenghtLeft, "pnlFilterLenghtLeft");
            this.pnlFilterLenghtLeft.ImageDown = null;
            this.pnlFilterLenghtLeft.ImageFill = null;
            this.pnlFilterLenghtLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilterLenghtLeft.ImageLeft = null;
            this.pnlFilterLenghtLeft.ImageLeftDownCorner = null;
            this.pnlFilterLenghtLeft.ImageLeftTopCorner = null;
            this.pnlFilterLenghtLeft.ImageRight = null;
            this.pnlFilterLenghtLeft.ImageRightDownCorner = null;
            this.pnlFilterLenghtLeft.ImageRightTopCorner = null;
            this.pnlFilterLenghtLeft.ImageTop = null;
            this.pnlFilterLenghtLeft.Name = "pnlFilterLenghtLeft";
            // 
            // lbFilterType
            // 
            this.lbFilterType.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbFilterType, "lbFilterType");
            this.lbFilterType.ForeColor = System.Drawing.Color.White;
            this.lbFilterType.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbFilterType.Name = "lbFilterType";
            this.lbFilterType.TextBackColor = System.Drawing.Color.Black;
            this.lbFilterType.TextBackColoring = false;
            this.lbFilterType.TextBackDown = true;
            this.lbFilterType.TextBackLeft = true;
            this.lbFilterType.TextBackRight = true;
            this.lbFilterType.TextBackTop = true;
            this.lbFilterType.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlFilterAscentLeft
            // 
            this.pnlFilterAscentLeft.Controls.Add(this.lbFilterLen);
            resources.ApplyResources(this.pnlFilterAscentLeft, "pnlFilterAscentLeft");
            this.pnlFilterAscentLeft.ImageDown = null;
            this.pnlFilterAscentLeft.ImageFill = null;
            this.pnlFilterAscentLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilterAscentLeft.ImageLeft = null;
            this.pnlFilterAscentLeft.ImageLeftDownCorner = null;
            this.pnlFilterAscentLeft.ImageLeftTopCorner = null;
            this.pnlFilterAscentLeft.ImageRight = null;
            this.pnlFilterAscentLeft.ImageRightDownCorner = null;
            this.pnlFilterAscentLeft.ImageRightTopCorner = null;
            this.pnlFilterAscentLeft.ImageTop = null;
            this.pnlFilterAscentLeft.Name = "pnlFilterAscentLeft";
            // 
            // lbFilterLen
            // 
            this.lbFilterLen.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbFilterLen, "lbFilterLen");
            this.lbFilterLen.ForeColor = System.Drawing.Color.White;
            this.lbFilterLen.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbFilterLen.Name = "lbFilterLen";
            this.lbFilterLen.TextBackColor = System.Drawing.Color.Black;
            this.lbFilterLen.TextBackColoring = false;
            this.lbFilterLen.TextBackDown = true;
            this.lbFilterLen.TextBackLeft = true;
            this.lbFilterLen.TextBackRight = true;
            this.lbFilterLen.TextBackTop = true;
            this.lbFilterLen.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlFilterLenghtRight
            // 
            this.pnlFilterLenghtRight.Controls.Add(this.cmbFilterType);
            resources.ApplyResources(this.pnlFilterLenghtRight, "pnlFilterLenghtRight");
            this.pnlFilterLenghtRight.ImageDown = null;
            this.pnlFilterLenghtRight.ImageFill = null;
            this.pnlFilterLenghtRight.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(107)))));
            this.pnlFilterLenghtRight.ImageLeft = null;
            this.pnlFilterLenghtRight.ImageLeftDownCorner = null;
            this.pnlFilterLenghtRight.ImageLeftTopCorner = null;
            this.pnlFilterLenghtRight.ImageRight = null;
            this.pnlFilterLenghtRight.ImageRightDownCorner = null;
            this.pnlFilterLenghtRight.ImageRightTopCorner = null;
            this.pnlFilterLenghtRight.ImageTop = null;
            this.pnlFilterLenghtRight.Name = "pnlFilterLenghtRight";
            // 
            // cmbFilterType
            // 
            resources.ApplyResources(this.cmbFilterType, "cmbFilterType");
            this.cmbFilterType.FormattingEnabled = true;
            this.cmbFilterType.Name = "cmbFilterType";
            // 
            // pnlFilterAscentRight
            // 
            this.pnlFilterAscentRight.Controls.Add(this.rangeLen);
            resources.ApplyResources(this.pnlFilterAscentRight, "pnlFilterAscentRight");
            this.pnlFilterAscentRight.ImageDown = ((System.Drawing.Image)(resources.GetObject("pnlFilterAscentRight.ImageDown")));
            this.pnlFilterAscentRight.ImageFill = null;
            this.pnlFilterAscentRight.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.pnlFilterAscentRight.ImageLeft = null;
            this.pnlFilterAscentRight.ImageLeftDownCorner = null;
            this.pnlFilterAscentRight.ImageLeftTopCorner = null;
            this.pnlFilterAscentRight.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterAscentRight.ImageRight")));
            this.pnlFilterAscentRight.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAscentRight.ImageRightDownCorner")));
            this.pnlFilterAscentRight.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAscentRight.ImageRightTopCorner")));
            this.pnlFilterAscentRight.ImageTop = ((System.Drawing.Image)(resources.GetObject("pnlFilterAscentRight.ImageTop")));
            this.pnlFilterAscentRight.Name = "pnlFilterAscentRight";
            // 
            // rangeLen
            // 
            this.rangeLen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(107)))));
            this.rangeLen.DelimiterForRange = ",";
            this.rangeLen.DisabledBarColor = System.Drawing.Color.Olive;
            this.rangeLen.DisabledRangeLabelColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.rangeLen, "rangeLen");
            this.rangeLen.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.rangeLen.GapFromLeftMargin = ((uint)(20u));
            this.rangeLen.GapFromRightMargin = ((uint)(20u));
            this.rangeLen.HeightOfThumb = 15F;
            this.rangeLen.InFocusBarColor = System.Drawing.Color.DarkKhaki;
            this.rangeLen.InFocusRangeLabelColor = System.Drawing.Color.Gold;
            this.rangeLen.LabelFont = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rangeLen.LeftThumbImagePath = null;
            this.rangeLen.MiddleBarWidth = ((uint)(2u));
            this.rangeLen.Name = "rangeLen";
            this.rangeLen.OutputStringFontColor = System.Drawing.Color.Black;
            this.rangeLen.Range1 = "1";
            this.rangeLen.Range2 = "10";
            this.rangeLen.RangeString = " ";
            this.rangeLen.RangeValues = "0,30m,1h,2h,3h,max";
            this.rangeLen.RightThumbImagePath = null;
            this.rangeLen.ThumbColor = System.Drawing.Color.Red;
            this.rangeLen.WidthOfThumb = 10F;
            this.rangeLen.XMLFileName = null;
            // 
            // pnlFilterButton
            // 
            this.pnlFilters.SetColumnSpan(this.pnlFilterButton, 2);
            this.pnlFilterButton.Controls.Add(this.btnClearFilters);
            this.pnlFilterButton.Controls.Add(this.btnFilter);
            resources.ApplyResources(this.pnlFilterButton, "pnlFilterButton");
            this.pnlFilterButton.Name = "pnlFilterButton";
            // 
            // btnClearFilters
            // 
            resources.ApplyResources(this.btnClearFilters, "btnClearFilters");
            this.btnClearFilters.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnClearFilters.ForeColor = System.Drawing.Color.Black;
            this.btnClearFilters.Name = "btnClearFilters";
            this.btnClearFilters.UseVisualStyleBackColor = false;
            this.btnClearFilters.Click += new System.EventHandler(this.btnClearFilters_Click);
            // 
            // btnFilter
            // 
            resources.ApplyResources(this.btnFilter, "btnFilter");
            this.btnFilter.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnFilter.ForeColor = System.Drawing.Color.Black;
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.UseVisualStyleBackColor = false;
            this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
            // 
            // tab
            // 
            resources.ApplyResources(this.tab, "tab");
            this.tab.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.tab.Name = "tab";
            // 
            // SectionTrainingProfiles
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlBody);
            resources.ApplyResources(this, "$this");
            this.Name = "SectionTrainingProfiles";
            this.pnlBody.ResumeLayout(false);
            this.pnlTrackDetail.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.pnlUsers.ResumeLayout(false);
            this.pnlSelProfile.ResumeLayout(false);
            this.pnlMenu.ResumeLayout(false);
            this.pnlMenu.PerformLayout();
            this.pnlFind.ResumeLayout(false);
            this.pnlFilters.ResumeLayout(false);
            this.imagePanel1.ResumeLayout(false);
            this.pnlFilteAuthorLeft.ResumeLayout(false);
            this.pnlFilterAuthorRight.ResumeLayout(false);
            this.pnlFilterAuthorRight.PerformLayout();
            this.pnlFilterFavouriteRight.ResumeLayout(false);
            this.pnlFilterFavouriteLeft.ResumeLayout(false);
            this.pnlFilterAvgSlopeLeft.ResumeLayout(false);
            this.pnlFilterNameLeft.ResumeLayout(false);
            this.pnlFilterNameRight.ResumeLayout(false);
            this.pnlFilterNameRight.PerformLayout();
            this.pnlFilterAvgSlopeRight.ResumeLayout(false);
            this.pnlFilterLenghtLeft.ResumeLayout(false);
            this.pnlFilterAscentLeft.ResumeLayout(false);
            this.pnlFilterLenghtRight.ResumeLayout(false);
            this.pnlFilterAscentRight.ResumeLayout(false);
            this.pnlFilterButton.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
