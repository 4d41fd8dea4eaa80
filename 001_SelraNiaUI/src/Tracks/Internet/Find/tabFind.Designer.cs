namespace SelraNia.UI.Tracks.Internet.Find
{
    partial class tabFind
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(tabFind));
            this.pnlTrackBody = new SelraNia.UI.Panels.GraphicPanel();
            this.imagePanel1 = new SelraNia.UI.Panels.ImagePanel();
            this.pnlTracksList = new SelraNia.UI.Panels.GraphicPanel();
            this.resultList = new NetFindResultList();
            this.graphicPanel2 = new SelraNia.UI.Panels.GraphicPanel();
            this.pnlFilters = new SelraNia.UI.Panels.GraphicTablePanel();
            this.pnlFIlterCountryVal = new SelraNia.UI.Panels.ImagePanel();
            this.cmbFilterCountry = new System.Windows.Forms.ComboBox();
            this.pnlFilterCountry = new SelraNia.UI.Panels.ImagePanel();
            this.lbFilterCountry = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlFilteAuthorLeft = new SelraNia.UI.Panels.ImagePanel();
            this.lbFilterAuthor = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlFilterAuthorRight = new SelraNia.UI.Panels.ImagePanel();
            this.txtFilterAuthor = new System.Windows.Forms.TextBox();
            this.pnlFilterMaxSlopeLeft = new SelraNia.UI.Panels.ImagePanel();
            this.lbMaxSlope = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlFilterMaxSlopeRight = new SelraNia.UI.Panels.ImagePanel();
            this.txtFilterMaxSlopeTo = new System.Windows.Forms.TextBox();
            this.txtFilterMaxSlopeFrom = new System.Windows.Forms.TextBox();
            this.filterCertificated = new SelraNia.UI.FilterPanel.ImagePanelCheck();
            this.filterFoto = new SelraNia.UI.FilterPanel.ImagePanelCheck();
            this.filterVideo = new SelraNia.UI.FilterPanel.ImagePanelCheck();
            this.pnlFilterFavouriteRight = new SelraNia.UI.Panels.ImagePanel();
            this.pnlRating = new SelraNia.UI.Tracks.LocalDetail.GraphicBoxes.GraphicBoxRatio();
            this.pnlFilterFavouriteLeft = new SelraNia.UI.Panels.ImagePanel();
            this.lbFilterRate = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlFilterAvgSlopeLeft = new SelraNia.UI.Panels.ImagePanel();
            this.lbAvgSlope = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlFilterNameLeft = new SelraNia.UI.Panels.ImagePanel();
            this.lbFilterName = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlFilterNameRight = new SelraNia.UI.Panels.ImagePanel();
            this.txtFilterName = new System.Windows.Forms.TextBox();
            this.pnlFilterAvgSlopeRight = new SelraNia.UI.Panels.ImagePanel();
            this.txtFilterAvgSlopeTo = new System.Windows.Forms.TextBox();
            this.txtFilterAvgSlopeFrom = new System.Windows.Forms.TextBox();
            this.pnlFilterLenghtLeft = new SelraNia.UI.Panels.ImagePanel();
            this.lbFilterLenght = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlFilterAscentLeft = new SelraNia.UI.Panels.ImagePanel();
            this.lbFilterAscent = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlFilterLenghtRight = new SelraNia.UI.Panels.ImagePanel();
            this.txtFilterLenghtTo = new System.Windows.Forms.TextBox();
            this.txtFilterLenghtFrom = new System.Windows.Forms.TextBox();
            this.pnlFilterAscentRight = new SelraNia.UI.Panels.ImagePanel();
            this.txtFilterAscentTo = new System.Windows.Forms.TextBox();
            this.txtFilterAscentFrom = new System.Windows.Forms.TextBox();
            this.filterErgo = new SelraNia.UI.FilterPanel.ImagePanelCheck();
            this.pnlFilterButton = new SelraNia.UI.Panels.GraphicPanel();
            this.btnClearFilters = new System.Windows.Forms.Button();
            this.btnFilter = new System.Windows.Forms.Button();
            this.pnlTabBody.SuspendLayout();
            this.pnlTrackBody.SuspendLayout();
            this.imagePanel1.SuspendLayout();
            this.pnlTracksList.SuspendLayout();
            this.graphicPanel2.SuspendLayout();
            this.pnlFilters.SuspendLayout();
            this.pnlFIlterCountryVal.SuspendLayout();
            this.pnlFilterCountry.SuspendLayout();
            this.pnlFilteAuthorLeft.SuspendLayout();
            this.pnlFilterAuthorRight.SuspendLayout();
            this.pnlFilterMaxSlopeLeft.SuspendLayout();
            this.pnlFilterMaxSlopeRight.SuspendLayout();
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
            // pnlTabBody
            // 
            this.pnlTabBody.Controls.Add(this.pnlTrackBody);
            this.pnlTabBody.ImageFill = null;
            this.pnlTabBody.ImageLeftDownCorner = null;
            this.pnlTabBody.ImageLeftTopCorner = null;
            this.pnlTabBody.ImageRightDownCorner = null;
            this.pnlTabBody.ImageRightTopCorner = null;
            resources.ApplyResources(this.pnlTabBody, "pnlTabBody");
            // 
            // pnlTrackBody
            // 
            this.pnlTrackBody.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.pnlTrackBody.Controls.Add(this.imagePanel1);
            resources.ApplyResources(this.pnlTrackBody, "pnlTrackBody");
            this.pnlTrackBody.Name = "pnlTrackBody";
            // 
            // imagePanel1
            // 
            this.imagePanel1.BackColor = System.Drawing.Color.Transparent;
            this.imagePanel1.Controls.Add(this.pnlTracksList);
            this.imagePanel1.Controls.Add(this.graphicPanel2);
            resources.ApplyResources(this.imagePanel1, "imagePanel1");
            this.imagePanel1.ImageDown = null;
            this.imagePanel1.ImageFill = null;
            this.imagePanel1.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(67)))), ((int)(((byte)(67)))));
            this.imagePanel1.ImageLeft = null;
            this.imagePanel1.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel1.ImageLeftDownCorner")));
            this.imagePanel1.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel1.ImageLeftTopCorner")));
            this.imagePanel1.ImageRight = null;
            this.imagePanel1.ImageRightDownCorner = null;
            this.imagePanel1.ImageRightTopCorner = null;
            this.imagePanel1.ImageTop = null;
            this.imagePanel1.Name = "imagePanel1";
            // 
            // pnlTracksList
            // 
            this.pnlTracksList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.pnlTracksList.Controls.Add(this.resultList);
            resources.ApplyResources(this.pnlTracksList, "pnlTracksList");
            this.pnlTracksList.Name = "pnlTracksList";
            // 
            // resultList
            // 
            this.resultList.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.resultList, "resultList");
            this.resultList.Name = "resultList";
            this.resultList.TooMany = false;
            // 
            // graphicPanel2
            // 
            this.graphicPanel2.BackColor = System.Drawing.Color.Transparent;
            this.graphicPanel2.Controls.Add(this.pnlFilters);
            resources.ApplyResources(this.graphicPanel2, "graphicPanel2");
            this.graphicPanel2.Name = "graphicPanel2";
            // 
            // pnlFilters
            // 
            resources.ApplyResources(this.pnlFilters, "pnlFilters");
            this.pnlFilters.Controls.Add(this.pnlFIlterCountryVal, 1, 2);
            this.pnlFilters.Controls.Add(this.pnlFilterCountry, 0, 2);
            this.pnlFilters.Controls.Add(this.pnlFilteAuthorLeft, 0, 1);
            this.pnlFilters.Controls.Add(this.pnlFilterAuthorRight, 1, 1);
            this.pnlFilters.Controls.Add(this.pnlFilterMaxSlopeLeft, 0, 6);
            this.pnlFilters.Controls.Add(this.pnlFilterMaxSlopeRight, 1, 6);
            this.pnlFilters.Controls.Add(this.filterCertificated, 1, 7);
            this.pnlFilters.Controls.Add(this.filterFoto, 0, 10);
            this.pnlFilters.Controls.Add(this.filterVideo, 0, 7);
            this.pnlFilters.Controls.Add(this.pnlFilterFavouriteRight, 1, 8);
            this.pnlFilters.Controls.Add(this.pnlFilterFavouriteLeft, 0, 8);
            this.pnlFilters.Controls.Add(this.pnlFilterAvgSlopeLeft, 0, 5);
            this.pnlFilters.Controls.Add(this.pnlFilterNameLeft, 0, 0);
            this.pnlFilters.Controls.Add(this.pnlFilterNameRight, 1, 0);
            this.pnlFilters.Controls.Add(this.pnlFilterAvgSlopeRight, 1, 5);
            this.pnlFilters.Controls.Add(this.pnlFilterLenghtLeft, 0, 3);
            this.pnlFilters.Controls.Add(this.pnlFilterAscentLeft, 0, 4);
            this.pnlFilters.Controls.Add(this.pnlFilterLenghtRight, 1, 3);
            this.pnlFilters.Controls.Add(this.pnlFilterAscentRight, 1, 4);
            this.pnlFilters.Controls.Add(this.filterErgo, 1, 10);
            this.pnlFilters.Controls.Add(this.pnlFilterButton, 0, 9);
            this.pnlFilters.Name = "pnlFilters";
            // 
            // pnlFIlterCountryVal
            // 
            this.pnlFIlterCountryVal.Controls.Add(this.cmbFilterCountry);
            resources.ApplyResources(this.pnlFIlterCountryVal, "pnlFIlterCountryVal");
            this.pnlFIlterCountryVal.ImageDown = ((System.Drawing.Image)(resources.GetObject("pnlFIlterCountryVal.ImageDown")));
            this.pnlFIlterCountryVal.ImageFill = null;
            this.pnlFIlterCountryVal.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.pnlFIlterCountryVal.ImageLeft = null;
            this.pnlFIlterCountryVal.ImageLeftDownCorner = null;
            this.pnlFIlterCountryVal.ImageLeftTopCorner = null;
            this.pnlFIlterCountryVal.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFIlterCountryVal.ImageRight")));
            this.pnlFIlterCountryVal.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFIlterCountryVal.ImageRightDownCorner")));
            this.pnlFIlterCountryVal.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFIlterCountryVal.ImageRightTopCorner")));
            this.pnlFIlterCountryVal.ImageTop = ((System.Drawing.Image)(resources.GetObject("pnlFIlterCountryVal.ImageTop")));
            this.pnlFIlterCountryVal.Name = "pnlFIlterCountryVal";
            // 
            // cmbFilterCountry
            // 
            resources.ApplyResources(this.cmbFilterCountry, "cmbFilterCountry");
            this.cmbFilterCountry.FormattingEnabled = true;
            this.cmbFilterCountry.Name = "cmbFilterCountry";
            // 
            // pnlFilterCountry
            // 
            this.pnlFilterCountry.Controls.Add(this.lbFilterCountry);
            resources.ApplyResources(this.pnlFilterCountry, "pnlFilterCountry");
            this.pnlFilterCountry.ImageDown = null;
            this.pnlFilterCountry.ImageFill = null;
            this.pnlFilterCountry.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilterCountry.ImageLeft = ((System.Drawing.Image)(resources.GetObject("pnlFilterCountry.ImageLeft")));
            this.pnlFilterCountry.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterCountry.ImageLeftDownCorner")));
            this.pnlFilterCountry.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterCountry.ImageLeftTopCorner")));
            this.pnlFilterCountry.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterCountry.ImageRight")));
            this.pnlFilterCountry.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterCountry.ImageRightDownCorner")));
            this.pnlFilterCountry.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterCountry.ImageRightTopCorner")));
            this.pnlFilterCountry.ImageTop = null;
            this.pnlFilterCountry.Name = "pnlFilterCountry";
            // 
            // lbFilterCountry
            // 
            resources.ApplyResources(this.lbFilterCountry, "lbFilterCountry");
            this.lbFilterCountry.ForeColor = System.Drawing.Color.White;
            this.lbFilterCountry.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbFilterCountry.Name = "lbFilterCountry";
            this.lbFilterCountry.TextBackColor = System.Drawing.Color.Black;
            this.lbFilterCountry.TextBackColoring = false;
            this.lbFilterCountry.TextBackDown = true;
            this.lbFilterCountry.TextBackLeft = true;
            this.lbFilterCountry.TextBackRight = true;
            this.lbFilterCountry.TextBackTop = true;
            this.lbFilterCountry.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlFilteAuthorLeft
            // 
            this.pnlFilteAuthorLeft.Controls.Add(this.lbFilterAuthor);
            resources.ApplyResources(this.pnlFilteAuthorLeft, "pnlFilteAuthorLeft");
            this.pnlFilteAuthorLeft.ImageDown = null;
            this.pnlFilteAuthorLeft.ImageFill = null;
            this.pnlFilteAuthorLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilteAuthorLeft.ImageLeft = ((System.Drawing.Image)(resources.GetObject("pnlFilteAuthorLeft.ImageLeft")));
            this.pnlFilteAuthorLeft.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilteAuthorLeft.ImageLeftDownCorner")));
            this.pnlFilteAuthorLeft.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilteAuthorLeft.ImageLeftTopCorner")));
            this.pnlFilteAuthorLeft.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilteAuthorLeft.ImageRight")));
            this.pnlFilteAuthorLeft.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilteAuthorLeft.ImageRightDownCorner")));
            this.pnlFilteAuthorLeft.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilteAuthorLeft.ImageRightTopCorner")));
            this.pnlFilteAuthorLeft.ImageTop = null;
            this.pnlFilteAuthorLeft.Name = "pnlFilteAuthorLeft";
            // 
            // lbFilterAuthor
            // 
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
            this.pnlFilterAuthorRight.ImageDown = ((System.Drawing.Image)(resources.GetObject("pnlFilterAuthorRight.ImageDown")));
            this.pnlFilterAuthorRight.ImageFill = null;
            this.pnlFilterAuthorRight.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.pnlFilterAuthorRight.ImageLeft = null;
            this.pnlFilterAuthorRight.ImageLeftDownCorner = null;
            this.pnlFilterAuthorRight.ImageLeftTopCorner = null;
            this.pnlFilterAuthorRight.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterAuthorRight.ImageRight")));
            this.pnlFilterAuthorRight.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAuthorRight.ImageRightDownCorner")));
            this.pnlFilterAuthorRight.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAuthorRight.ImageRightTopCorner")));
            this.pnlFilterAuthorRight.ImageTop = ((System.Drawing.Image)(resources.GetObject("pnlFilterAuthorRight.ImageTop")));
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
            // pnlFilterMaxSlopeLeft
            // 
            this.pnlFilterMaxSlopeLeft.Controls.Add(this.lbMaxSlope);
            resources.ApplyResources(this.pnlFilterMaxSlopeLeft, "pnlFilterMaxSlopeLeft");
            this.pnlFilterMaxSlopeLeft.ImageDown = null;
            this.pnlFilterMaxSlopeLeft.ImageFill = null;
            this.pnlFilterMaxSlopeLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilterMaxSlopeLeft.ImageLeft = ((System.Drawing.Image)(resources.GetObject("pnlFilterMaxSlopeLeft.ImageLeft")));
            this.pnlFilterMaxSlopeLeft.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterMaxSlopeLeft.ImageLeftDownCorner")));
            this.pnlFilterMaxSlopeLeft.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterMaxSlopeLeft.ImageLeftTopCorner")));
            this.pnlFilterMaxSlopeLeft.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterMaxSlopeLeft.ImageRight")));
            this.pnlFilterMaxSlopeLeft.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterMaxSlopeLeft.ImageRightDownCorner")));
            this.pnlFilterMaxSlopeLeft.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterMaxSlopeLeft.ImageRightTopCorner")));
            this.pnlFilterMaxSlopeLeft.ImageTop = null;
            this.pnlFilterMaxSlopeLeft.Name = "pnlFilterMaxSlopeLeft";
            // 
            // lbMaxSlope
            // 
            resources.ApplyResources(this.lbMaxSlope, "lbMaxSlope");
            this.lbMaxSlope.ForeColor = System.Drawing.Color.White;
            this.lbMaxSlope.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbMaxSlope.Name = "lbMaxSlope";
            this.lbMaxSlope.TextBackColor = System.Drawing.Color.Black;
            this.lbMaxSlope.TextBackColoring = false;
            this.lbMaxSlope.TextBackDown = true;
            this.lbMaxSlope.TextBackLeft = true;
            this.lbMaxSlope.TextBackRight = true;
            this.lbMaxSlope.TextBackTop = true;
            this.lbMaxSlope.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlFilterMaxSlopeRight
            // 
            this.pnlFilterMaxSlopeRight.Controls.Add(this.txtFilterMaxSlopeTo);
            this.pnlFilterMaxSlopeRight.Controls.Add(this.txtFilterMaxSlopeFrom);
            resources.ApplyResources(this.pnlFilterMaxSlopeRight, "pnlFilterMaxSlopeRight");
            this.pnlFilterMaxSlopeRight.ImageDown = ((System.Drawing.Image)(resources.GetObject("pnlFilterMaxSlopeRight.ImageDown")));
            this.pnlFilterMaxSlopeRight.ImageFill = null;
            this.pnlFilterMaxSlopeRight.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.pnlFilterMaxSlopeRight.ImageLeft = null;
            this.pnlFilterMaxSlopeRight.ImageLeftDownCorner = null;
            this.pnlFilterMaxSlopeRight.ImageLeftTopCorner = null;
            this.pnlFilterMaxSlopeRight.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterMaxSlopeRight.ImageRight")));
            this.pnlFilterMaxSlopeRight.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterMaxSlopeRight.ImageRightDownCorner")));
            this.pnlFilterMaxSlopeRight.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterMaxSlopeRight.ImageRightTopCorner")));
            this.pnlFilterMaxSlopeRight.ImageTop = ((System.Drawing.Image)(resources.GetObject("pnlFilterMaxSlopeRight.ImageTop")));
            this.pnlFilterMaxSlopeRight.Name = "pnlFilterMaxSlopeRight";
            // 
            // txtFilterMaxSlopeTo
            // 
            this.txtFilterMaxSlopeTo.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtFilterMaxSlopeTo, "txtFilterMaxSlopeTo");
            this.txtFilterMaxSlopeTo.ForeColor = System.Drawing.Color.Silver;
            this.txtFilterMaxSlopeTo.Name = "txtFilterMaxSlopeTo";
            this.txtFilterMaxSlopeTo.Enter += new System.EventHandler(this.txtFilter_Enter);
            this.txtFilterMaxSlopeTo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyDown);
            this.txtFilterMaxSlopeTo.Leave += new System.EventHandler(this.txtFilter_Leave);
            // 
            // txtFilterMaxSlopeFrom
            // 
            this.txtFilterMaxSlopeFrom.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtFilterMaxSlopeFrom, "txtFilterMaxSlopeFrom");
            this.txtFilterMaxSlopeFrom.ForeColor = System.Drawing.Color.Silver;
            this.txtFilterMaxSlopeFrom.Name = "txtFilterMaxSlopeFrom";
            this.txtFilterMaxSlopeFrom.Enter += new System.EventHandler(this.txtFilter_Enter);
            this.txtFilterMaxSlopeFrom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyDown);
            this.txtFilterMaxSlopeFrom.Leave += new System.EventHandler(this.txtFilter_Leave);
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
            // filterFoto
            // 
            this.filterFoto.Checked = false;
            resources.ApplyResources(this.filterFoto, "filterFoto");
            this.filterFoto.ForeColor = System.Drawing.Color.White;
            this.filterFoto.ImageDown = null;
            this.filterFoto.ImageFill = null;
            this.filterFoto.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.filterFoto.ImageLeft = ((System.Drawing.Image)(resources.GetObject("filterFoto.ImageLeft")));
            this.filterFoto.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("filterFoto.ImageLeftDownCorner")));
            this.filterFoto.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("filterFoto.ImageLeftTopCorner")));
            this.filterFoto.ImageRight = ((System.Drawing.Image)(resources.GetObject("filterFoto.ImageRight")));
            this.filterFoto.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("filterFoto.ImageRightDownCorner")));
            this.filterFoto.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("filterFoto.ImageRightTopCorner")));
            this.filterFoto.ImageTop = null;
            this.filterFoto.Name = "filterFoto";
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
            this.pnlFilterFavouriteRight.ImageDown = ((System.Drawing.Image)(resources.GetObject("pnlFilterFavouriteRight.ImageDown")));
            this.pnlFilterFavouriteRight.ImageFill = null;
            this.pnlFilterFavouriteRight.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.pnlFilterFavouriteRight.ImageLeft = null;
            this.pnlFilterFavouriteRight.ImageLeftDownCorner = null;
            this.pnlFilterFavouriteRight.ImageLeftTopCorner = null;
            this.pnlFilterFavouriteRight.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterFavouriteRight.ImageRight")));
            this.pnlFilterFavouriteRight.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterFavouriteRight.ImageRightDownCorner")));
            this.pnlFilterFavouriteRight.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterFavouriteRight.ImageRightTopCorner")));
            this.pnlFilterFavouriteRight.ImageTop = ((System.Drawing.Image)(resources.GetObject("pnlFilterFavouriteRight.ImageTop")));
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
            this.pnlRating.RateVale = 1;
            this.pnlRating.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlRating_MouseDown);
            // 
            // pnlFilterFavouriteLeft
            // 
            this.pnlFilterFavouriteLeft.Controls.Add(this.lbFilterRate);
            resources.ApplyResources(this.pnlFilterFavouriteLeft, "pnlFilterFavouriteLeft");
            this.pnlFilterFavouriteLeft.ImageDown = null;
            this.pnlFilterFavouriteLeft.ImageFill = null;
            this.pnlFilterFavouriteLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilterFavouriteLeft.ImageLeft = ((System.Drawing.Image)(resources.GetObject("pnlFilterFavouriteLeft.ImageLeft")));
            this.pnlFilterFavouriteLeft.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterFavouriteLeft.ImageLeftDownCorner")));
            this.pnlFilterFavouriteLeft.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterFavouriteLeft.ImageLeftTopCorner")));
            this.pnlFilterFavouriteLeft.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterFavouriteLeft.ImageRight")));
            this.pnlFilterFavouriteLeft.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterFavouriteLeft.ImageRightDownCorner")));
            this.pnlFilterFavouriteLeft.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterFavouriteLeft.ImageRightTopCorner")));
            this.pnlFilterFavouriteLeft.ImageTop = null;
            this.pnlFilterFavouriteLeft.Name = "pnlFilterFavouriteLeft";
            // 
            // lbFilterRate
            // 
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
            this.pnlFilterAvgSlopeLeft.Controls.Add(this.lbAvgSlope);
            resources.ApplyResources(this.pnlFilterAvgSlopeLeft, "pnlFilterAvgSlopeLeft");
            this.pnlFilterAvgSlopeLeft.ImageDown = null;
            this.pnlFilterAvgSlopeLeft.ImageFill = null;
            this.pnlFilterAvgSlopeLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilterAvgSlopeLeft.ImageLeft = ((System.Drawing.Image)(resources.GetObject("pnlFilterAvgSlopeLeft.ImageLeft")));
            this.pnlFilterAvgSlopeLeft.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAvgSlopeLeft.ImageLeftDownCorner")));
            this.pnlFilterAvgSlopeLeft.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAvgSlopeLeft.ImageLeftTopCorner")));
            this.pnlFilterAvgSlopeLeft.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterAvgSlopeLeft.ImageRight")));
            this.pnlFilterAvgSlopeLeft.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAvgSlopeLeft.ImageRightDownCorner")));
            this.pnlFilterAvgSlopeLeft.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAvgSlopeLeft.ImageRightTopCorner")));
            this.pnlFilterAvgSlopeLeft.ImageTop = null;
            this.pnlFilterAvgSlopeLeft.Name = "pnlFilterAvgSlopeLeft";
            // 
            // lbAvgSlope
            // 
            resources.ApplyResources(this.lbAvgSlope, "lbAvgSlope");
            this.lbAvgSlope.ForeColor = System.Drawing.Color.White;
            this.lbAvgSlope.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbAvgSlope.Name = "lbAvgSlope";
            this.lbAvgSlope.TextBackColor = System.Drawing.Color.Black;
            this.lbAvgSlope.TextBackColoring = false;
            this.lbAvgSlope.TextBackDown = true;
            this.lbAvgSlope.TextBackLeft = true;
            this.lbAvgSlope.TextBackRight = true;
            this.lbAvgSlope.TextBackTop = true;
            this.lbAvgSlope.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlFilterNameLeft
            // 
            this.pnlFilterNameLeft.Controls.Add(this.lbFilterName);
            resources.ApplyResources(this.pnlFilterNameLeft, "pnlFilterNameLeft");
            this.pnlFilterNameLeft.ImageDown = null;
            this.pnlFilterNameLeft.ImageFill = null;
            this.pnlFilterNameLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilterNameLeft.ImageLeft = ((System.Drawing.Image)(resources.GetObject("pnlFilterNameLeft.ImageLeft")));
            this.pnlFilterNameLeft.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterNameLeft.ImageLeftDownCorner")));
            this.pnlFilterNameLeft.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterNameLeft.ImageLeftTopCorner")));
            this.pnlFilterNameLeft.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterNameLeft.ImageRight")));
            this.pnlFilterNameLeft.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterNameLeft.ImageRightDownCorner")));
            this.pnlFilterNameLeft.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterNameLeft.ImageRightTopCorner")));
            this.pnlFilterNameLeft.ImageTop = null;
            this.pnlFilterNameLeft.Name = "pnlFilterNameLeft";
            // 
            // lbFilterName
            // 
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
            this.pnlFilterNameRight.ImageDown = ((System.Drawing.Image)(resources.GetObject("pnlFilterNameRight.ImageDown")));
            this.pnlFilterNameRight.ImageFill = null;
            this.pnlFilterNameRight.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.pnlFilterNameRight.ImageLeft = null;
            this.pnlFilterNameRight.ImageLeftDownCorner = null;
            this.pnlFilterNameRight.ImageLeftTopCorner = null;
            this.pnlFilterNameRight.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterNameRight.ImageRight")));
            this.pnlFilterNameRight.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterNameRight.ImageRightDownCorner")));
            this.pnlFilterNameRight.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterNameRight.ImageRightTopCorner")));
            this.pnlFilterNameRight.ImageTop = ((System.Drawing.Image)(resources.GetObject("pnlFilterNameRight.ImageTop")));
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
            this.pnlFilterAvgSlopeRight.Controls.Add(this.txtFilterAvgSlopeTo);
            this.pnlFilterAvgSlopeRight.Controls.Add(this.txtFilterAvgSlopeFrom);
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
            // txtFilterAvgSlopeTo
            // 
            this.txtFilterAvgSlopeTo.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtFilterAvgSlopeTo, "txtFilterAvgSlopeTo");
            this.txtFilterAvgSlopeTo.ForeColor = System.Drawing.Color.Silver;
            this.txtFilterAvgSlopeTo.Name = "txtFilterAvgSlopeTo";
            this.txtFilterAvgSlopeTo.Enter += new System.EventHandler(this.txtFilter_Enter);
            this.txtFilterAvgSlopeTo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyDown);
            this.txtFilterAvgSlopeTo.Leave += new System.EventHandler(this.txtFilter_Leave);
            // 
            // txtFilterAvgSlopeFrom
            // 
            this.txtFilterAvgSlopeFrom.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtFilterAvgSlopeFrom, "txtFilterAvgSlopeFrom");
            this.txtFilterAvgSlopeFrom.ForeColor = System.Drawing.Color.Silver;
            this.txtFilterAvgSlopeFrom.Name = "txtFilterAvgSlopeFrom";
            this.txtFilterAvgSlopeFrom.Enter += new System.EventHandler(this.txtFilter_Enter);
            this.txtFilterAvgSlopeFrom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyDown);
            this.txtFilterAvgSlopeFrom.Leave += new System.EventHandler(this.txtFilter_Leave);
            // 
            // pnlFilterLenghtLeft
            // 
            this.pnlFilterLenghtLeft.Controls.Add(this.lbFilterLenght);
            resources.ApplyResources(this.pnlFilterLenghtLeft, "pnlFilterLenghtLeft");
            this.pnlFilterLenghtLeft.ImageDown = null;
            this.pnlFilterLenghtLeft.ImageFill = null;
            this.pnlFilterLenghtLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilterLenghtLeft.ImageLeft = ((System.Drawing.Image)(resources.GetObject("pnlFilterLenghtLeft.ImageLeft")));
            this.pnlFilterLenghtLeft.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterLenghtLeft.ImageLeftDownCorner")));
            this.pnlFilterLenghtLeft.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterLenghtLeft.ImageLeftTopCorner")));
            this.pnlFilterLenghtLeft.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterLenghtLeft.ImageRight")));
            this.pnlFilterLenghtLeft.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterLenghtLeft.ImageRightDownCorner")));
            this.pnlFilterLenghtLeft.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterLenghtLeft.ImageRightTopCorner")));
            this.pnlFilterLenghtLeft.ImageTop = null;
            this.pnlFilterLenghtLeft.Name = "pnlFilterLenghtLeft";
            // 
            // lbFilterLenght
            // 
            resources.ApplyResources(this.lbFilterLenght, "lbFilterLenght");
            this.lbFilterLenght.ForeColor = System.Drawing.Color.White;
            this.lbFilterLenght.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbFilterLenght.Name = "lbFilterLenght";
            this.lbFilterLenght.TextBackColor = System.Drawing.Color.Black;
            this.lbFilterLenght.TextBackColoring = false;
            this.lbFilterLenght.TextBackDown = true;
            this.lbFilterLenght.TextBackLeft = true;
            this.lbFilterLenght.TextBackRight = true;
            this.lbFilterLenght.TextBackTop = true;
            this.lbFilterLenght.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlFilterAscentLeft
            // 
            this.pnlFilterAscentLeft.Controls.Add(this.lbFilterAscent);
            resources.ApplyResources(this.pnlFilterAscentLeft, "pnlFilterAscentLeft");
            this.pnlFilterAscentLeft.ImageDown = null;
            this.pnlFilterAscentLeft.ImageFill = null;
            this.pnlFilterAscentLeft.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.pnlFilterAscentLeft.ImageLeft = ((System.Drawing.Image)(resources.GetObject("pnlFilterAscentLeft.ImageLeft")));
            this.pnlFilterAscentLeft.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAscentLeft.ImageLeftDownCorner")));
            this.pnlFilterAscentLeft.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAscentLeft.ImageLeftTopCorner")));
            this.pnlFilterAscentLeft.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterAscentLeft.ImageRight")));
            this.pnlFilterAscentLeft.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAscentLeft.ImageRightDownCorner")));
            this.pnlFilterAscentLeft.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterAscentLeft.ImageRightTopCorner")));
            this.pnlFilterAscentLeft.ImageTop = null;
            this.pnlFilterAscentLeft.Name = "pnlFilterAscentLeft";
            // 
            // lbFilterAscent
            // 
            resources.ApplyResources(this.lbFilterAscent, "lbFilterAscent");
            this.lbFilterAscent.ForeColor = System.Drawing.Color.White;
            this.lbFilterAscent.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbFilterAscent.Name = "lbFilterAscent";
            this.lbFilterAscent.TextBackColor = System.Drawing.Color.Black;
            this.lbFilterAscent.TextBackColoring = false;
            this.lbFilterAscent.TextBackDown = true;
            this.lbFilterAscent.TextBackLeft = true;
            this.lbFilterAscent.TextBackRight = true;
            this.lbFilterAscent.TextBackTop = true;
            this.lbFilterAscent.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlFilterLenghtRight
            // 
            this.pnlFilterLenghtRight.Controls.Add(this.txtFilterLenghtTo);
            this.pnlFilterLenghtRight.Controls.Add(this.txtFilterLenghtFrom);
            resources.ApplyResources(this.pnlFilterLenghtRight, "pnlFilterLenghtRight");
            this.pnlFilterLenghtRight.ImageDown = ((System.Drawing.Image)(resources.GetObject("pnlFilterLenghtRight.ImageDown")));
            this.pnlFilterLenghtRight.ImageFill = null;
            this.pnlFilterLenghtRight.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.pnlFilterLenghtRight.ImageLeft = null;
            this.pnlFilterLenghtRight.ImageLeftDownCorner = null;
            this.pnlFilterLenghtRight.ImageLeftTopCorner = null;
            this.pnlFilterLenghtRight.ImageRight = ((System.Drawing.Image)(resources.GetObject("pnlFilterLenghtRight.ImageRight")));
            this.pnlFilterLenghtRight.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterLenghtRight.ImageRightDownCorner")));
            this.pnlFilterLenghtRight.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlFilterLenghtRight.ImageRightTopCorner")));
            this.pnlFilterLenghtRight.ImageTop = ((System.Drawing.Image)(resources.GetObject("pnlFilterLenghtRight.ImageTop")));
            this.pnlFilterLenghtRight.Name = "pnlFilterLenghtRight";
            // 
            // txtFilterLenghtTo
            // 
            this.txtFilterLenghtTo.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtFilterLenghtTo, "txtFilterLenghtTo");
            this.txtFilterLenghtTo.ForeColor = System.Drawing.Color.Silver;
            this.txtFilterLenghtTo.Name = "txtFilterLenghtTo";
            this.txtFilterLenghtTo.Enter += new System.EventHandler(this.txtFilter_Enter);
            this.txtFilterLenghtTo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyDown);
            this.txtFilterLenghtTo.Leave += new System.EventHandler(this.txtFilter_Leave);
            // 
            // txtFilterLenghtFrom
            // 
            this.txtFilterLenghtFrom.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtFilterLenghtFrom, "txtFilterLenghtFrom");
            this.txtFilterLenghtFrom.ForeColor = System.Drawing.Color.Silver;
            this.txtFilterLenghtFrom.Name = "txtFilterLenghtFrom";
            this.txtFilterLenghtFrom.Enter += new System.EventHandler(this.txtFilter_Enter);
            this.txtFilterLenghtFrom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyDown);
            this.txtFilterLenghtFrom.Leave += new System.EventHandler(this.txtFilter_Leave);
            // 
            // pnlFilterAscentRight
            // 
            this.pnlFilterAscentRight.Controls.Add(this.txtFilterAscentTo);
            this.pnlFilterAscentRight.Controls.Add(this.txtFilterAscentFrom);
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
            // txtFilterAscentTo
            // 
            this.txtFilterAscentTo.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtFilterAscentTo, "txtFilterAscentTo");
            this.txtFilterAscentTo.ForeColor = System.Drawing.Color.Silver;
            this.txtFilterAscentTo.Name = "txtFilterAscentTo";
            this.txtFilterAscentTo.Enter += new System.EventHandler(this.txtFilter_Enter);
            this.txtFilterAscentTo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyDown);
            this.txtFilterAscentTo.Leave += new System.EventHandler(this.txtFilter_Leave);
            // 
            // txtFilterAscentFrom
            // 
            this.txtFilterAscentFrom.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txtFilterAscentFrom, "txtFilterAscentFrom");
            this.txtFilterAscentFrom.ForeColor = System.Drawing.Color.Silver;
            this.txtFilterAscentFrom.Name = "txtFilterAscentFrom";
            this.txtFilterAscentFrom.Enter += new System.EventHandler(this.txtFilter_Enter);
            this.txtFilterAscentFrom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyDown);
            this.txtFilterAscentFrom.Leave += new System.EventHandler(this.txtFilter_Leave);
            // 
            // filterErgo
            // 
            this.filterErgo.Checked = false;
            resources.ApplyResources(this.filterErgo, "filterErgo");
            this.filterErgo.ForeColor = System.Drawing.Color.White;
            this.filterErgo.ImageDown = null;
            this.filterErgo.ImageFill = null;
            this.filterErgo.ImageFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.filterErgo.ImageLeft = ((System.Drawing.Image)(resources.GetObject("filterErgo.ImageLeft")));
            this.filterErgo.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("filterErgo.ImageLeftDownCorner")));
            this.filterErgo.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("filterErgo.ImageLeftTopCorner")));
            this.filterErgo.ImageRight = ((System.Drawing.Image)(resources.GetObject("filterErgo.ImageRight")));
            this.filterErgo.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("filterErgo.ImageRightDownCorner")));
            this.filterErgo.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("filterErgo.ImageRightTopCorner")));
            this.filterErgo.ImageTop = null;
            this.filterErgo.Name = "filterErgo";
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
            // tabFind
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            resources.ApplyResources(this, "$this");
            this.MinimumSize = new System.Drawing.Size(416, 10);
            this.Name = "tabFind";
            this.pnlTabBody.ResumeLayout(false);
            this.pnlTrackBody.ResumeLayout(false);
            this.imagePanel1.ResumeLayout(false);
            this.pnlTracksList.ResumeLayout(false);
            this.graphicPanel2.ResumeLayout(false);
            this.pnlFilters.ResumeLayout(false);
            this.pnlFIlterCountryVal.ResumeLayout(false);
            this.pnlFilterCountry.ResumeLayout(false);
            this.pnlFilteAuthorLeft.ResumeLayout(false);
            this.pnlFilterAuthorRight.ResumeLayout(false);
            this.pnlFilterAuthorRight.PerformLayout();
            this.pnlFilterMaxSlopeLeft.ResumeLayout(false);
            this.pnlFilterMaxSlopeRight.ResumeLayout(false);
            this.pnlFilterMaxSlopeRight.PerformLayout();
            this.pnlFilterFavouriteRight.ResumeLayout(false);
            this.pnlFilterFavouriteLeft.ResumeLayout(false);
            this.pnlFilterAvgSlopeLeft.ResumeLayout(false);
            this.pnlFilterNameLeft.ResumeLayout(false);
            this.pnlFilterNameRight.ResumeLayout(false);
            this.pnlFilterNameRight.PerformLayout();
            this.pnlFilterAvgSlopeRight.ResumeLayout(false);
            this.pnlFilterAvgSlopeRight.PerformLayout();
            this.pnlFilterLenghtLeft.ResumeLayout(false);
            this.pnlFilterAscentLeft.ResumeLayout(false);
            this.pnlFilterLenghtRight.ResumeLayout(false);
            this.pnlFilterLenghtRight.PerformLayout();
            this.pnlFilterAscentRight.ResumeLayout(false);
            this.pnlFilterAscentRight.PerformLayout();
            this.pnlFilterButton.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected UI.Panels.GraphicPanel pnlTrackBody;
        private UI.Panels.ImagePanel imagePanel1;
        private UI.Panels.GraphicPanel pnlTracksList;
        private UI.Panels.GraphicPanel graphicPanel2;
        private UI.Panels.ImagePanel pnlFilterNameLeft;
        private UI.Panels.GraphicLabel lbFilterName;
        private UI.Panels.ImagePanel pnlFilterNameRight;
        private System.Windows.Forms.TextBox txtFilterName;
        private UI.Panels.GraphicTablePanel pnlFilters;
        private UI.Panels.ImagePanel pnlFilterAvgSlopeRight;
        private UI.Panels.ImagePanel pnlFilterAvgSlopeLeft;
        private UI.Panels.GraphicLabel lbAvgSlope;
        private UI.Panels.ImagePanel pnlFilterLenghtLeft;
        private UI.Panels.GraphicLabel lbFilterLenght;
        private UI.Panels.ImagePanel pnlFilterAscentRight;
        private System.Windows.Forms.TextBox txtFilterAscentTo;
        private System.Windows.Forms.TextBox txtFilterAscentFrom;
        private UI.Panels.ImagePanel pnlFilterAscentLeft;
        private UI.Panels.GraphicLabel lbFilterAscent;
        private UI.Panels.ImagePanel pnlFilterLenghtRight;
        private System.Windows.Forms.TextBox txtFilterLenghtTo;
        private System.Windows.Forms.TextBox txtFilterLenghtFrom;
        private UI.Panels.ImagePanel pnlFilterFavouriteRight;
        private Tracks.LocalDetail.GraphicBoxes.GraphicBoxRatio pnlRating;
        private UI.Panels.ImagePanel pnlFilterFavouriteLeft;
        private UI.Panels.GraphicLabel lbFilterRate;
        private FilterPanel.ImagePanelCheck filterErgo;
        private FilterPanel.ImagePanelCheck filterVideo;
        private UI.Panels.GraphicPanel pnlFilterButton;
        private System.Windows.Forms.Button btnFilter;
        private NetFindResultList resultList;
        private System.Windows.Forms.Button btnClearFilters;
        private FilterPanel.ImagePanelCheck filterCertificated;
        private FilterPanel.ImagePanelCheck filterFoto;
        private System.Windows.Forms.TextBox txtFilterAvgSlopeTo;
        private System.Windows.Forms.TextBox txtFilterAvgSlopeFrom;
        private UI.Panels.ImagePanel pnlFilterMaxSlopeLeft;
        private UI.Panels.GraphicLabel lbMaxSlope;
        private UI.Panels.ImagePanel pnlFilterMaxSlopeRight;
        private System.Windows.Forms.TextBox txtFilterMaxSlopeTo;
        private System.Windows.Forms.TextBox txtFilterMaxSlopeFrom;
        private UI.Panels.ImagePanel pnlFilteAuthorLeft;
        private UI.Panels.GraphicLabel lbFilterAuthor;
        private UI.Panels.ImagePanel pnlFilterAuthorRight;
        private System.Windows.Forms.TextBox txtFilterAuthor;
        private UI.Panels.ImagePanel pnlFilterCountry;
        private UI.Panels.GraphicLabel lbFilterCountry;
        private UI.Panels.ImagePanel pnlFIlterCountryVal;
        private System.Windows.Forms.ComboBox cmbFilterCountry;
    }
}
