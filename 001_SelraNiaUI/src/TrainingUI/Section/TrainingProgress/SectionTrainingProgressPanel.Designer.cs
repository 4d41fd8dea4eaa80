namespace SelraNia.UI.TrainingUI.Section.TrainingProgress
{
    partial class SectionTrainingProgressPanel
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SectionTrainingProgressPanel));
            this.splitter = new SelraNia.UI.Panels.GraphicSplitContainer();
            this.box = new SelraNia.UI.TrainingUI.Section.Editor.ProfilesEditorProfileBox();
            this.boxSlope = new SelraNia.UI.TrainingUI.Section.Editor.ProfilesEditorProfileBox();
            this.tmrMediaCheck = new System.Windows.Forms.Timer(this.components);
            this.pnlGraphsBounding = new SelraNia.UI.Panels.ImagePanel();
            this.pnlGraphs = new SelraNia.UI.Panels.GraphicPanel();
            this.imagePanel3 = new SelraNia.UI.Panels.ImagePanel();
            this.btnKeyFocus = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.lbCalVal = new SelraNia.UI.Panels.GraphicLabel();
            this.lbCalTit = new System.Windows.Forms.Label();
            this.pnlStat = new SelraNia.UI.Panels.GraphicPanel();
            this.pnlSlopeStat = new SelraNia.UI.Panels.GraphicPanel();
            this.lbSlopeStatMax = new SelraNia.UI.Panels.GraphicLabel();
            this.lbSlopeStatAvg = new SelraNia.UI.Panels.GraphicLabel();
            this.lbSlopeStatMin = new SelraNia.UI.Panels.GraphicLabel();
            this.lbSlopeStatTit = new System.Windows.Forms.Label();
            this.pnlSpeedStat = new SelraNia.UI.Panels.GraphicPanel();
            this.lbSpeedStatMax = new SelraNia.UI.Panels.GraphicLabel();
            this.lbSpeedStatAvg = new SelraNia.UI.Panels.GraphicLabel();
            this.lbSpeedStatMin = new SelraNia.UI.Panels.GraphicLabel();
            this.lbSpeedStatTit = new System.Windows.Forms.Label();
            this.pnlPowerStat = new SelraNia.UI.Panels.GraphicPanel();
            this.lbPowerStatMax = new SelraNia.UI.Panels.GraphicLabel();
            this.lbPowerStatAvg = new SelraNia.UI.Panels.GraphicLabel();
            this.lbPowerStatTit = new System.Windows.Forms.Label();
            this.pnlPowerKgStat = new SelraNia.UI.Panels.GraphicPanel();
            this.lbPowerKgStatMax = new SelraNia.UI.Panels.GraphicLabel();
            this.lbPowerKgStatAvg = new SelraNia.UI.Panels.GraphicLabel();
            this.lbPowerKgStatTit = new System.Windows.Forms.Label();
            this.pnlHrmStat = new SelraNia.UI.Panels.GraphicPanel();
            this.lbHrmStatMax = new SelraNia.UI.Panels.GraphicLabel();
            this.lbHrmStatAvg = new SelraNia.UI.Panels.GraphicLabel();
            this.lbHrmStatTit = new System.Windows.Forms.Label();
            this.pnlCadStat = new SelraNia.UI.Panels.GraphicPanel();
            this.lbCadStatMax = new SelraNia.UI.Panels.GraphicLabel();
            this.lbCadStatAvg = new SelraNia.UI.Panels.GraphicLabel();
            this.lbCadStatTit = new System.Windows.Forms.Label();
            this.lbStatMaxTit = new System.Windows.Forms.Label();
            this.lbStatAvgTit = new System.Windows.Forms.Label();
            this.pnlTopValues = new SelraNia.UI.Panels.GraphicPanel();
            this.pnLVideo = new SelraNia.UI.Panels.GraphicPanel();
            this.pnlMedia = new SelraNia.UI.Panels.GraphicPanel();
            this.btnAddMedia = new System.Windows.Forms.Button();
            this.btnRemoveMedia = new System.Windows.Forms.Button();
            this.listMedia = new SelraNia.UI.TrainingUI.Section.Editor.MediaList();
            this.pnlTopValsInner = new SelraNia.UI.Panels.ImagePanel();
            this.pnlSlope = new SelraNia.UI.Panels.GraphicPanel();
            this.lbSlopeVal = new SelraNia.UI.Panels.GraphicLabel();
            this.lbSlopeTit = new System.Windows.Forms.Label();
            this.pnlCad = new SelraNia.UI.Panels.GraphicPanel();
            this.lbCadVal = new SelraNia.UI.Panels.GraphicLabel();
            this.lbCadTit = new System.Windows.Forms.Label();
            this.pnlHrm = new SelraNia.UI.Panels.GraphicPanel();
            this.lbHrmZone = new System.Windows.Forms.Label();
            this.lbHrmVal = new SelraNia.UI.Panels.GraphicLabel();
            this.lbHrmTit = new System.Windows.Forms.Label();
            this.pnlWatKg = new SelraNia.UI.Panels.GraphicPanel();
            this.lbWatKgVal = new SelraNia.UI.Panels.GraphicLabel();
            this.lbWatKgTit = new System.Windows.Forms.Label();
            this.pnlWat = new SelraNia.UI.Panels.GraphicPanel();
            this.lbWatZone = new System.Windows.Forms.Label();
            this.lbWatVal = new SelraNia.UI.Panels.GraphicLabel();
            this.lbWatTit = new System.Windows.Forms.Label();
            this.pnlSpeed = new SelraNia.UI.Panels.GraphicPanel();
            this.lbSpeedVal = new SelraNia.UI.Panels.GraphicLabel();
            this.lbSpeedTit = new System.Windows.Forms.Label();
            this.cmbScale = new System.Windows.Forms.ComboBox();
            this.pnlTabBody = new SelraNia.UI.Panels.ImagePanel();
            this.pnlDown = new SelraNia.UI.Panels.GraphicPanel();
            this.pnlMinmizeContent = new SelraNia.UI.Panels.GraphicPanel();
            this.lblGear = new SelraNia.UI.Panels.GraphicLabel();
            this.btnGearDown = new System.Windows.Forms.Button();
            this.graphicPanel1 = new SelraNia.UI.Panels.GraphicPanel();
            this.btnMinimalize = new System.Windows.Forms.Button();
            this.btnVideo = new System.Windows.Forms.Button();
            this.pnlSection = new SelraNia.UI.Panels.GraphicPanel();
            this.btnSkipSection = new System.Windows.Forms.Button();
            this.pnlSectionProgress = new SelraNia.UI.Panels.GraphicPanel();
            this.lbSectionProgress = new SelraNia.UI.Panels.GraphicLabel();
            this.lbSectionName = new SelraNia.UI.Panels.GraphicLabel();
            this.btnGearUp = new System.Windows.Forms.Button();
            this.btnAction = new System.Windows.Forms.Button();
            this.btnEnd = new System.Windows.Forms.Button();
            this.imgWatEquel = new SelraNia.UI.Panels.GraphicPanel();
            this.imagePanel2 = new SelraNia.UI.Panels.ImagePanel();
            this.label4 = new System.Windows.Forms.Label();
            this.lbWatMe = new SelraNia.UI.Panels.GraphicLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.imagePanel1 = new SelraNia.UI.Panels.ImagePanel();
            this.label3 = new System.Windows.Forms.Label();
            this.lbWatProf = new SelraNia.UI.Panels.GraphicLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.imgDeviceDisconnected = new SelraNia.UI.Panels.GraphicPanel();
            this.lbDeviceDisconnected = new SelraNia.UI.Panels.GraphicLabel();
            this.pnlBody = new SelraNia.UI.Panels.ImagePanel();
            this.label6 = new System.Windows.Forms.Label();
            this.lbTrainingToEndVal = new SelraNia.UI.Panels.GraphicLabel();
            this.lbTrainingToEndTit = new System.Windows.Forms.Label();
            this.lbTrainingTimeVal = new SelraNia.UI.Panels.GraphicLabel();
            this.lbTrainingTimeTit = new System.Windows.Forms.Label();
            this.lbDownValues = new SelraNia.UI.Panels.ImagePanel();
            this.lbDownCadenceVal = new SelraNia.UI.Panels.GraphicLabel();
            this.lbDownHeartRateVal = new SelraNia.UI.Panels.GraphicLabel();
            this.lbDownHeartrate = new System.Windows.Forms.Label();
            this.lbDownCadence = new System.Windows.Forms.Label();
            this.lbScale = new SelraNia.UI.Panels.GraphicLabel();
            this.splitter.Panel1.SuspendLayout();
            this.splitter.Panel2.SuspendLayout();
            this.splitter.SuspendLayout();
            this.pnlGraphsBounding.SuspendLayout();
            this.pnlGraphs.SuspendLayout();
            this.imagePanel3.SuspendLayout();
            this.pnlStat.SuspendLayout();
            this.pnlSlopeStat.SuspendLayout();
            this.pnlSpeedStat.SuspendLayout();
            this.pnlPowerStat.SuspendLayout();
            this.pnlPowerKgStat.SuspendLayout();
            this.pnlHrmStat.SuspendLayout();
            this.pnlCadStat.SuspendLayout();
            this.pnlTopValues.SuspendLayout();
            this.pnLVideo.SuspendLayout();
            this.pnlMedia.SuspendLayout();
            this.pnlTopValsInner.SuspendLayout();
            this.pnlSlope.SuspendLayout();
            this.pnlCad.SuspendLayout();
            this.pnlHrm.SuspendLayout();
            this.pnlWatKg.SuspendLayout();
            this.pnlWat.SuspendLayout();
            this.pnlSpeed.SuspendLayout();
            this.pnlTabBody.SuspendLayout();
            this.pnlDown.SuspendLayout();
            this.pnlMinmizeContent.SuspendLayout();
            this.graphicPanel1.SuspendLayout();
            this.pnlSection.SuspendLayout();
            this.pnlSectionProgress.SuspendLayout();
            this.imagePanel2.SuspendLayout();
            this.imagePanel1.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.lbDownValues.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.Name = "splitter";
            // 
            // splitter.Panel1
            // 
            this.splitter.Panel1.Controls.Add(this.box);
            // 
            // splitter.Panel2
            // 
            this.splitter.Panel2.Controls.Add(this.boxSlope);
            // 
            // box
            // 
            this.box.DisplaySpeed = true;
            resources.ApplyResources(this.box, "box");
            this.box.Name = "box";
            this.box.OffSet = 0;
            this.box.Profile = null;
            this.box.Record = null;
            this.box.Scale = 1800;
            this.box.TrainingDisplay = null;
            this.box.UserZoneDraw = null;
            // 
            // boxSlope
            // 
            this.boxSlope.DisplaySpeed = true;
            resources.ApplyResources(this.boxSlope, "boxSlope");
            this.boxSlope.Name = "boxSlope";
            this.boxSlope.OffSet = 0;
            this.boxSlope.Profile = null;
            this.boxSlope.Record = null;
            this.boxSlope.Scale = 1800;
            this.boxSlope.TrainingDisplay = null;
            this.boxSlope.UserZoneDraw = null;
            // 
            // tmrMediaCheck
            // 
            this.tmrMediaCheck.Enabled = true;
            this.tmrMediaCheck.Interval = 1000;
            this.tmrMediaCheck.Tick += new System.EventHandler(this.tmrMediaCheck_Tick);
            // 
            // pnlGraphsBounding
            // 
            resources.ApplyResources(this.pnlGraphsBounding, "pnlGraphsBounding");
            this.pnlGraphsBounding.Controls.Add(this.pnlGraphs);
            this.pnlGraphsBounding.ImageDown = null;
            this.pnlGraphsBounding.ImageFill = ((System.Drawing.Image)(resources.GetObject("pnlGraphsBounding.ImageFill")));
            this.pnlGraphsBounding.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlGraphsBounding.ImageLeft = null;
            this.pnlGraphsBounding.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlGraphsBounding.ImageLeftDownCorner")));
            this.pnlGraphsBounding.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlGraphsBounding.ImageLeftTopCorner")));
            this.pnlGraphsBounding.ImageRight = null;
            this.pnlGraphsBounding.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlGraphsBounding.ImageRightDownCorner")));
            this.pnlGraphsBounding.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlGraphsBounding.ImageRightTopCorner")));
            this.pnlGraphsBounding.ImageTop = null;
            this.pnlGraphsBounding.Name = "pnlGraphsBounding";
            // 
            // pnlGraphs
            // 
            this.pnlGraphs.Controls.Add(this.splitter);
            resources.ApplyResources(this.pnlGraphs, "pnlGraphs");
            this.pnlGraphs.Name = "pnlGraphs";
            // 
            // imagePanel3
            // 
            this.imagePanel3.Controls.Add(this.btnKeyFocus);
            this.imagePanel3.Controls.Add(this.label5);
            this.imagePanel3.Controls.Add(this.lbCalVal);
            this.imagePanel3.Controls.Add(this.lbCalTit);
            this.imagePanel3.Controls.Add(this.pnlStat);
            this.imagePanel3.Controls.Add(this.lbStatMaxTit);
            this.imagePanel3.Controls.Add(this.lbStatAvgTit);
            this.imagePanel3.ImageDown = null;
            this.imagePanel3.ImageFill = ((System.Drawing.Image)(resources.GetObject("imagePanel3.ImageFill")));
            this.imagePanel3.ImageFillColor = System.Drawing.Color.Transparent;
            this.imagePanel3.ImageLeft = null;
            this.imagePanel3.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel3.ImageLeftDownCorner")));
            this.imagePanel3.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel3.ImageLeftTopCorner")));
            this.imagePanel3.ImageRight = null;
            this.imagePanel3.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel3.ImageRightDownCorner")));
            this.imagePanel3.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel3.ImageRightTopCorner")));
            this.imagePanel3.ImageTop = null;
            resources.ApplyResources(this.imagePanel3, "imagePanel3");
            this.imagePanel3.Name = "imagePanel3";
            // 
            // btnKeyFocus
            // 
            resources.ApplyResources(this.btnKeyFocus, "btnKeyFocus");
            this.btnKeyFocus.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnKeyFocus.ForeColor = System.Drawing.Color.Black;
            this.btnKeyFocus.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnKeyFocus.Name = "btnKeyFocus";
            this.btnKeyFocus.UseVisualStyleBackColor = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Gold;
            this.label5.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.label5.Name = "label5";
            // 
            // lbCalVal
            // 
            resources.ApplyResources(this.lbCalVal, "lbCalVal");
            this.lbCalVal.ForeColor = System.Drawing.Color.White;
            this.lbCalVal.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbCalVal.Name = "lbCalVal";
            this.lbCalVal.TextBackColor = System.Drawing.Color.Black;
            this.lbCalVal.TextBackColoring = true;
            this.lbCalVal.TextBackDown = true;
            this.lbCalVal.TextBackLeft = true;
            this.lbCalVal.TextBackRight = true;
            this.lbCalVal.TextBackTop = true;
            this.lbCalVal.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbCalTit
            // 
            resources.ApplyResources(this.lbCalTit, "lbCalTit");
            this.lbCalTit.ForeColor = System.Drawing.Color.Gold;
            this.lbCalTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbCalTit.Name = "lbCalTit";
            // 
            // pnlStat
            // 
            this.pnlStat.Controls.Add(this.pnlSlopeStat);
            this.pnlStat.Controls.Add(this.pnlSpeedStat);
            this.pnlStat.Controls.Add(this.pnlPowerStat);
            this.pnlStat.Controls.Add(this.pnlPowerKgStat);
            this.pnlStat.Controls.Add(this.pnlHrmStat);
            this.pnlStat.Controls.Add(this.pnlCadStat);
            resources.ApplyResources(this.pnlStat, "pnlStat");
            this.pnlStat.Name = "pnlStat";
            // 
            // pnlSlopeStat
            // 
            this.pnlSlopeStat.Controls.Add(this.lbSlopeStatMax);
            this.pnlSlopeStat.Controls.Add(this.lbSlopeStatAvg);
            this.pnlSlopeStat.Controls.Add(this.lbSlopeStatMin);
            this.pnlSlopeStat.Controls.Add(this.lbSlopeStatTit);
            resources.ApplyResources(this.pnlSlopeStat, "pnlSlopeStat");
            this.pnlSlopeStat.Name = "pnlSlopeStat";
            // 
            // lbSlopeStatMax
            // 
            resources.ApplyResources(this.lbSlopeStatMax, "lbSlopeStatMax");
            this.lbSlopeStatMax.ForeColor = System.Drawing.Color.White;
            this.lbSlopeStatMax.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbSlopeStatMax.Name = "lbSlopeStatMax";
            this.lbSlopeStatMax.TextBackColor = System.Drawing.Color.Black;
            this.lbSlopeStatMax.TextBackColoring = true;
            this.lbSlopeStatMax.TextBackDown = true;
            this.lbSlopeStatMax.TextBackLeft = true;
            this.lbSlopeStatMax.TextBackRight = true;
            this.lbSlopeStatMax.TextBackTop = true;
            this.lbSlopeStatMax.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbSlopeStatAvg
            // 
            resources.ApplyResources(this.lbSlopeStatAvg, "lbSlopeStatAvg");
            this.lbSlopeStatAvg.ForeColor = System.Drawing.Color.White;
            this.lbSlopeStatAvg.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbSlopeStatAvg.Name = "lbSlopeStatAvg";
            this.lbSlopeStatAvg.TextBackColor = System.Drawing.Color.Black;
            this.lbSlopeStatAvg.TextBackColoring = true;
            this.lbSlopeStatAvg.TextBackDown = true;
            this.lbSlopeStatAvg.TextBackLeft = true;
            this.lbSlopeStatAvg.TextBackRight = true;
            this.lbSlopeStatAvg.TextBackTop = true;
            this.lbSlopeStatAvg.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbSlopeStatMin
            // 
            resources.ApplyResources(this.lbSlopeStatMin, "lbSlopeStatMin");
            this.lbSlopeStatMin.ForeColor = System.Drawing.Color.White;
            this.lbSlopeStatMin.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbSlopeStatMin.Name = "lbSlopeStatMin";
            this.lbSlopeStatMin.TextBackColor = System.Drawing.Color.Black;
            this.lbSlopeStatMin.TextBackColoring = true;
            this.lbSlopeStatMin.TextBackDown = true;
            this.lbSlopeStatMin.TextBackLeft = true;
            this.lbSlopeStatMin.TextBackRight = true;
            this.lbSlopeStatMin.TextBackTop = true;
            this.lbSlopeStatMin.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbSlopeStatTit
            // 
            resources.ApplyResources(this.lbSlopeStatTit, "lbSlopeStatTit");
            this.lbSlopeStatTit.ForeColor = System.Drawing.Color.Gold;
            this.lbSlopeStatTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbSlopeStatTit.Name = "lbSlopeStatTit";
            // 
            // pnlSpeedStat
            // 
            this.pnlSpeedStat.Controls.Add(this.lbSpeedStatMax);
            this.pnlSpeedStat.Controls.Add(this.lbSpeedStatAvg);
            this.pnlSpeedStat.Controls.Add(this.lbSpeedStatMin);
            this.pnlSpeedStat.Controls.Add(this.lbSpeedStatTit);
            resources.ApplyResources(this.pnlSpeedStat, "pnlSpeedStat");
            this.pnlSpeedStat.Name = "pnlSpeedStat";
            // 
            // lbSpeedStatMax
            // 
            resources.ApplyResources(this.lbSpeedStatMax, "lbSpeedStatMax");
            this.lbSpeedStatMax.ForeColor = System.Drawing.Color.White;
            this.lbSpeedStatMax.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbSpeedStatMax.Name = "lbSpeedStatMax";
            this.lbSpeedStatMax.TextBackColor = System.Drawing.Color.Black;
            this.lbSpeedStatMax.TextBackColoring = true;
            this.lbSpeedStatMax.TextBackDown = true;
            this.lbSpeedStatMax.TextBackLeft = true;
            this.lbSpeedStatMax.TextBackRight = true;
            this.lbSpeedStatMax.TextBackTop = true;
            this.lbSpeedStatMax.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbSpeedStatAvg
            // 
            resources.ApplyResources(this.lbSpeedStatAvg, "lbSpeedStatAvg");
            this.lbSpeedStatAvg.ForeColor = System.Drawing.Color.White;
            this.lbSpeedStatAvg.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbSpeedStatAvg.Name = "lbSpeedStatAvg";
            this.lbSpeedStatAvg.TextBackColor = System.Drawing.Color.Black;
            this.lbSpeedStatAvg.TextBackColoring = true;
            this.lbSpeedStatAvg.TextBackDown = true;
            this.lbSpeedStatAvg.TextBackLeft = true;
            this.lbSpeedStatAvg.TextBackRight = true;
            this.lbSpeedStatAvg.TextBackTop = true;
            this.lbSpeedStatAvg.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbSpeedStatMin
            // 
            resources.ApplyResources(this.lbSpeedStatMin, "lbSpeedStatMin");
            this.lbSpeedStatMin.ForeColor = System.Drawing.Color.White;
            this.lbSpeedStatMin.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbSpeedStatMin.Name = "lbSpeedStatMin";
            this.lbSpeedStatMin.TextBackColor = System.Drawing.Color.Black;
            this.lbSpeedStatMin.TextBackColoring = true;
            this.lbSpeedStatMin.TextBackDown = true;
            this.lbSpeedStatMin.TextBackLeft = true;
            this.lbSpeedStatMin.TextBackRight = true;
            this.lbSpeedStatMin.TextBackTop = true;
            this.lbSpeedStatMin.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbSpeedStatTit
            // 
            resources.ApplyResources(this.lbSpeedStatTit, "lbSpeedStatTit");
            this.lbSpeedStatTit.ForeColor = System.Drawing.Color.Gold;
            this.lbSpeedStatTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbSpeedStatTit.Name = "lbSpeedStatTit";
            // 
            // pnlPowerStat
            // 
            this.pnlPowerStat.Controls.Add(this.lbPowerStatMax);
            this.pnlPowerStat.Controls.Add(this.lbPowerStatAvg);
            this.pnlPowerStat.Controls.Add(this.lbPowerStatTit);
            resources.ApplyResources(this.pnlPowerStat, "pnlPowerStat");
            this.pnlPowerStat.Name = "pnlPowerStat";
            // 
            // lbPowerStatMax
            // 
            resources.ApplyResources(this.lbPowerStatMax, "lbPowerStatMax");
            this.lbPowerStatMax.ForeColor = System.Drawing.Color.White;
            this.lbPowerStatMax.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbPowerStatMax.Name = "lbPowerStatMax";
            this.lbPowerStatMax.TextBackColor = System.Drawing.Color.Black;
            this.lbPowerStatMax.TextBackColoring = true;
            this.lbPowerStatMax.TextBackDown = true;
            this.lbPowerStatMax.TextBackLeft = true;
            this.lbPowerStatMax.TextBackRight = true;
            this.lbPowerStatMax.TextBackTop = true;
            this.lbPowerStatMax.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbPowerStatAvg
            // 
            resources.ApplyResources(this.lbPowerStatAvg, "lbPowerStatAvg");
            this.lbPowerStatAvg.ForeColor = System.Drawing.Color.White;
            this.lbPowerStatAvg.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbPowerStatAvg.Name = "lbPowerStatAvg";
            this.lbPowerStatAvg.TextBackColor = System.Drawing.Color.Black;
            this.lbPowerStatAvg.TextBackColoring = true;
            this.lbPowerStatAvg.TextBackDown = true;
            this.lbPowerStatAvg.TextBackLeft = true;
            this.lbPowerStatAvg.TextBackRight = true;
            this.lbPowerStatAvg.TextBackTop = true;
            this.lbPowerStatAvg.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbPowerStatTit
            // 
            resources.ApplyResources(this.lbPowerStatTit, "lbPowerStatTit");
            this.lbPowerStatTit.ForeColor = System.Drawing.Color.Gold;
            this.lbPowerStatTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbPowerStatTit.Name = "lbPowerStatTit";
            // 
            // pnlPowerKgStat
            // 
            this.pnlPowerKgStat.Controls.Add(this.lbPowerKgStatMax);
            this.pnlPowerKgStat.Controls.Add(this.lbPowerKgStatAvg);
            this.pnlPowerKgStat.Controls.Add(this.lbPowerKgStatTit);
            resources.ApplyResources(this.pnlPowerKgStat, "pnlPowerKgStat");
            this.pnlPowerKgStat.Name = "pnlPowerKgStat";
            // 
            // lbPowerKgStatMax
            // 
            resources.ApplyResources(this.lbPowerKgStatMax, "lbPowerKgStatMax");
            this.lbPowerKgStatMax.ForeColor = System.Drawing.Color.White;
            this.lbPowerKgStatMax.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbPowerKgStatMax.Name = "lbPowerKgStatMax";
            this.lbPowerKgStatMax.TextBackColor = System.Drawing.Color.Black;
            this.lbPowerKgStatMax.TextBackColoring = true;
            this.lbPowerKgStatMax.TextBackDown = true;
            this.lbPowerKgStatMax.TextBackLeft = true;
            this.lbPowerKgStatMax.TextBackRight = true;
            this.lbPowerKgStatMax.TextBackTop = true;
            this.lbPowerKgStatMax.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbPowerKgStatAvg
            // 
            resources.ApplyResources(this.lbPowerKgStatAvg, "lbPowerKgStatAvg");
            this.lbPowerKgStatAvg.ForeColor = System.Drawing.Color.White;
            this.lbPowerKgStatAvg.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbPowerKgStatAvg.Name = "lbPowerKgStatAvg";
            this.lbPowerKgStatAvg.TextBackColor = System.Drawing.Color.Black;
            this.lbPowerKgStatAvg.TextBackColoring = true;
            this.lbPowerKgStatAvg.TextBackDown = true;
            this.lbPowerKgStatAvg.TextBackLeft = true;
            this.lbPowerKgStatAvg.TextBackRight = true;
            this.lbPowerKgStatAvg.TextBackTop = true;
            this.lbPowerKgStatAvg.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbPowerKgStatTit
            // 
            resources.ApplyResources(this.lbPowerKgStatTit, "lbPowerKgStatTit");
            this.lbPowerKgStatTit.ForeColor = System.Drawing.Color.Gold;
            this.lbPowerKgStatTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbPowerKgStatTit.Name = "lbPowerKgStatTit";
            // 
            // pnlHrmStat
            // 
            this.pnlHrmStat.Controls.Add(this.lbHrmStatMax);
            this.pnlHrmStat.Controls.Add(this.lbHrmStatAvg);
            this.pnlHrmStat.Controls.Add(this.lbHrmStatTit);
            resources.ApplyResources(this.pnlHrmStat, "pnlHrmStat");
            this.pnlHrmStat.Name = "pnlHrmStat";
            // 
            // lbHrmStatMax
            // 
            resources.ApplyResources(this.lbHrmStatMax, "lbHrmStatMax");
            this.lbHrmStatMax.ForeColor = System.Drawing.Color.White;
            this.lbHrmStatMax.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbHrmStatMax.Name = "lbHrmStatMax";
            this.lbHrmStatMax.TextBackColor = System.Drawing.Color.Black;
            this.lbHrmStatMax.TextBackColoring = true;
            this.lbHrmStatMax.TextBackDown = true;
            this.lbHrmStatMax.TextBackLeft = true;
            this.lbHrmStatMax.TextBackRight = true;
            this.lbHrmStatMax.TextBackTop = true;
            this.lbHrmStatMax.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbHrmStatAvg
            // 
            resources.ApplyResources(this.lbHrmStatAvg, "lbHrmStatAvg");
            this.lbHrmStatAvg.ForeColor = System.Drawing.Color.White;
            this.lbHrmStatAvg.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbHrmStatAvg.Name = "lbHrmStatAvg";
            this.lbHrmStatAvg.TextBackColor = System.Drawing.Color.Black;
            this.lbHrmStatAvg.TextBackColoring = true;
            this.lbHrmStatAvg.TextBackDown = true;
            this.lbHrmStatAvg.TextBackLeft = true;
            this.lbHrmStatAvg.TextBackRight = true;
            this.lbHrmStatAvg.TextBackTop = true;
            this.lbHrmStatAvg.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbHrmStatTit
            // 
            resources.ApplyResources(this.lbHrmStatTit, "lbHrmStatTit");
            this.lbHrmStatTit.ForeColor = System.Drawing.Color.Gold;
            this.lbHrmStatTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbHrmStatTit.Name = "lbHrmStatTit";
            // 
            // pnlCadStat
            // 
            this.pnlCadStat.Controls.Add(this.lbCadStatMax);
            this.pnlCadStat.Controls.Add(this.lbCadStatAvg);
            this.pnlCadStat.Controls.Add(this.lbCadStatTit);
            resources.ApplyResources(this.pnlCadStat, "pnlCadStat");
            this.pnlCadStat.Name = "pnlCadStat";
            // 
            // lbCadStatMax
            // 
            resources.ApplyResources(this.lbCadStatMax, "lbCadStatMax");
            this.lbCadStatMax.ForeColor = System.Drawing.Color.White;
            this.lbCadStatMax.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbCadStatMax.Name = "lbCadStatMax";
            this.lbCadStatMax.TextBackColor = System.Drawing.Color.Black;
            this.lbCadStatMax.TextBackColoring = true;
            this.lbCadStatMax.TextBackDown = true;
            this.lbCadStatMax.TextBackLeft = true;
            this.lbCadStatMax.TextBackRight = true;
            this.lbCadStatMax.TextBackTop = true;
            this.lbCadStatMax.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbCadStatAvg
            // 
            resources.ApplyResources(this.lbCadStatAvg, "lbCadStatAvg");
            this.lbCadStatAvg.ForeColor = System.Drawing.Color.White;
            this.lbCadStatAvg.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbCadStatAvg.Name = "lbCadStatAvg";
            this.lbCadStatAvg.TextBackColor = System.Drawing.Color.Black;
            this.lbCadStatAvg.TextBackColoring = true;
            this.lbCadStatAvg.TextBackDown = true;
            this.lbCadStatAvg.TextBackLeft = true;
            this.lbCadStatAvg.TextBackRight = true;
            this.lbCadStatAvg.TextBackTop = true;
            this.lbCadStatAvg.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbCadStatTit
            // 
            resources.ApplyResources(this.lbCadStatTit, "lbCadStatTit");
            this.lbCadStatTit.ForeColor = System.Drawing.Color.Gold;
            this.lbCadStatTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbCadStatTit.Name = "lbCadStatTit";
            // 
            // lbStatMaxTit
            // 
            resources.ApplyResources(this.lbStatMaxTit, "lbStatMaxTit");
            this.lbStatMaxTit.ForeColor = System.Drawing.Color.Gold;
            this.lbStatMaxTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbStatMaxTit.Name = "lbStatMaxTit";
            // 
            // lbStatAvgTit
            // 
            resources.ApplyResources(this.lbStatAvgTit, "lbStatAvgTit");
            this.lbStatAvgTit.ForeColor = System.Drawing.Color.Gold;
            this.lbStatAvgTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbStatAvgTit.Name = "lbStatAvgTit";
            // 
            // pnlTopValues
            // 
            resources.ApplyResources(this.pnlTopValues, "pnlTopValues");
            this.pnlTopValues.Controls.Add(this.pnLVideo);
            this.pnlTopValues.Name = "pnlTopValues";
            // 
            // pnLVideo
            // 
            this.pnLVideo.Controls.Add(this.pnlMedia);
            resources.ApplyResources(this.pnLVideo, "pnLVideo");
            this.pnLVideo.Name = "pnLVideo";
            // 
            // pnlMedia
            // 
            this.pnlMedia.Controls.Add(this.btnAddMedia);
            this.pnlMedia.Controls.Add(this.btnRemoveMedia);
            this.pnlMedia.Controls.Add(this.listMedia);
            resources.ApplyResources(this.pnlMedia, "pnlMedia");
            this.pnlMedia.Name = "pnlMedia";
            // 
            // btnAddMedia
            // 
            resources.ApplyResources(this.btnAddMedia, "btnAddMedia");
            this.btnAddMedia.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnAddMedia.ForeColor = System.Drawing.Color.Black;
            this.btnAddMedia.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnAddMedia.Name = "btnAddMedia";
            this.btnAddMedia.UseVisualStyleBackColor = false;
            this.btnAddMedia.Click += new System.EventHandler(this.btnAddMedia_Click);
            // 
            // btnRemoveMedia
            // 
            resources.ApplyResources(this.btnRemoveMedia, "btnRemoveMedia");
            this.btnRemoveMedia.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnRemoveMedia.ForeColor = System.Drawing.Color.Black;
            this.btnRemoveMedia.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnRemoveMedia.Name = "btnRemoveMedia";
            this.btnRemoveMedia.UseVisualStyleBackColor = false;
            this.btnRemoveMedia.Click += new System.EventHandler(this.btnRemoveMedia_Click);
            // 
            // listMedia
            // 
            resources.ApplyResources(this.listMedia, "listMedia");
            this.listMedia.BackColor = System.Drawing.Color.Transparent;
            this.listMedia.Name = "listMedia";
            // 
            // pnlTopValsInner
            // 
            this.pnlTopValsInner.Controls.Add(this.pnlSlope);
            this.pnlTopValsInner.Controls.Add(this.pnlCad);
            this.pnlTopValsInner.Controls.Add(this.pnlHrm);
            this.pnlTopValsInner.Controls.Add(this.pnlWatKg);
            this.pnlTopValsInner.Controls.Add(this.pnlWat);
            this.pnlTopValsInner.Controls.Add(this.pnlSpeed);
            this.pnlTopValsInner.ImageDown = null;
            this.pnlTopValsInner.ImageFill = ((System.Drawing.Image)(resources.GetObject("pnlTopValsInner.ImageFill")));
            this.pnlTopValsInner.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlTopValsInner.ImageLeft = null;
            this.pnlTopValsInner.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlTopValsInner.ImageLeftDownCorner")));
            this.pnlTopValsInner.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlTopValsInner.ImageLeftTopCorner")));
            this.pnlTopValsInner.ImageRight = null;
            this.pnlTopValsInner.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlTopValsInner.ImageRightDownCorner")));
            this.pnlTopValsInner.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlTopValsInner.ImageRightTopCorner")));
            this.pnlTopValsInner.ImageTop = null;
            resources.ApplyResources(this.pnlTopValsInner, "pnlTopValsInner");
            this.pnlTopValsInner.Name = "pnlTopValsInner";
            // 
            // pnlSlope
            // 
            this.pnlSlope.Controls.Add(this.lbSlopeVal);
            this.pnlSlope.Controls.Add(this.lbSlopeTit);
            resources.ApplyResources(this.pnlSlope, "pnlSlope");
            this.pnlSlope.Name = "pnlSlope";
            // 
            // lbSlopeVal
            // 
            resources.ApplyResources(this.lbSlopeVal, "lbSlopeVal");
            this.lbSlopeVal.ForeColor = System.Drawing.Color.White;
            this.lbSlopeVal.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbSlopeVal.Name = "lbSlopeVal";
            this.lbSlopeVal.TextBackColor = System.Drawing.Color.Black;
            this.lbSlopeVal.TextBackColoring = true;
            this.lbSlopeVal.TextBackDown = true;
            this.lbSlopeVal.TextBackLeft = true;
            this.lbSlopeVal.TextBackRight = true;
            this.lbSlopeVal.TextBackTop = true;
            this.lbSlopeVal.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbSlopeTit
            // 
            resources.ApplyResources(this.lbSlopeTit, "lbSlopeTit");
            this.lbSlopeTit.ForeColor = System.Drawing.Color.Gold;
            this.lbSlopeTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbSlopeTit.Name = "lbSlopeTit";
            // 
            // pnlCad
            // 
            this.pnlCad.Controls.Add(this.lbCadVal);
            this.pnlCad.Controls.Add(this.lbCadTit);
            resources.ApplyResources(this.pnlCad, "pnlCad");
            this.pnlCad.Name = "pnlCad";
            // 
            // lbCadVal
            // 
            resources.ApplyResources(this.lbCadVal, "lbCadVal");
            this.lbCadVal.ForeColor = System.Drawing.Color.White;
            this.lbCadVal.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbCadVal.Name = "lbCadVal";
            this.lbCadVal.TextBackColor = System.Drawing.Color.Black;
            this.lbCadVal.TextBackColoring = true;
            this.lbCadVal.TextBackDown = true;
            this.lbCadVal.TextBackLeft = true;
            this.lbCadVal.TextBackRight = true;
            this.lbCadVal.TextBackTop = true;
            this.lbCadVal.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbCadTit
            // 
            resources.ApplyResources(this.lbCadTit, "lbCadTit");
            this.lbCadTit.ForeColor = System.Drawing.Color.Gold;
            this.lbCadTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbCadTit.Name = "lbCadTit";
            // 
            // pnlHrm
            // 
            this.pnlHrm.Controls.Add(this.lbHrmZone);
            this.pnlHrm.Controls.Add(this.lbHrmVal);
            this.pnlHrm.Controls.Add(this.lbHrmTit);
            resources.ApplyResources(this.pnlHrm, "pnlHrm");
            this.pnlHrm.Name = "pnlHrm";
            // 
            // lbHrmZone
            // 
            resources.ApplyResources(this.lbHrmZone, "lbHrmZone");
            this.lbHrmZone.ForeColor = System.Drawing.Color.Gold;
            this.lbHrmZone.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbHrmZone.Name = "lbHrmZone";
            // 
            // lbHrmVal
            // 
            resources.ApplyResources(this.lbHrmVal, "lbHrmVal");
            this.lbHrmVal.ForeColor = System.Drawing.Color.White;
            this.lbHrmVal.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbHrmVal.Name = "lbHrmVal";
            this.lbHrmVal.TextBackColor = System.Drawing.Color.Black;
            this.lbHrmVal.TextBackColoring = true;
            this.lbHrmVal.TextBackDown = true;
            this.lbHrmVal.TextBackLeft = true;
            this.lbHrmVal.TextBackRight = true;
            this.lbHrmVal.TextBackTop = true;
            this.lbHrmVal.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbHrmTit
            // 
            resources.ApplyResources(this.lbHrmTit, "lbHrmTit");
            this.lbHrmTit.ForeColor = System.Drawing.Color.Gold;
            this.lbHrmTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbHrmTit.Name = "lbHrmTit";
            // 
            // pnlWatKg
            // 
            this.pnlWatKg.Controls.Add(this.lbWatKgVal);
            this.pnlWatKg.Controls.Add(this.lbWatKgTit);
            resources.ApplyResources(this.pnlWatKg, "pnlWatKg");
            this.pnlWatKg.Name = "pnlWatKg";
            // 
            // lbWatKgVal
            // 
            resources.ApplyResources(this.lbWatKgVal, "lbWatKgVal");
            this.lbWatKgVal.ForeColor = System.Drawing.Color.White;
            this.lbWatKgVal.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbWatKgVal.Name = "lbWatKgVal";
            this.lbWatKgVal.TextBackColor = System.Drawing.Color.Black;
            this.lbWatKgVal.TextBackColoring = true;
            this.lbWatKgVal.TextBackDown = true;
            this.lbWatKgVal.TextBackLeft = true;
            this.lbWatKgVal.TextBackRight = true;
            this.lbWatKgVal.TextBackTop = true;
            this.lbWatKgVal.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbWatKgTit
            // 
            resources.ApplyResources(this.lbWatKgTit, "lbWatKgTit");
            this.lbWatKgTit.ForeColor = System.Drawing.Color.Gold;
            this.lbWatKgTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbWatKgTit.Name = "lbWatKgTit";
            // 
            // pnlWat
            // 
            this.pnlWat.Controls.Add(this.lbWatZone);
            this.pnlWat.Controls.Add(this.lbWatVal);
            this.pnlWat.Controls.Add(this.lbWatTit);
            resources.ApplyResources(this.pnlWat, "pnlWat");
            this.pnlWat.Name = "pnlWat";
            // 
            // lbWatZone
            // 
            resources.ApplyResources(this.lbWatZone, "lbWatZone");
            this.lbWatZone.ForeColor = System.Drawing.Color.Gold;
            this.lbWatZone.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbWatZone.Name = "lbWatZone";
            // 
            // lbWatVal
            // 
            resources.ApplyResources(this.lbWatVal, "lbWatVal");
            this.lbWatVal.ForeColor = System.Drawing.Color.White;
            this.lbWatVal.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbWatVal.Name = "lbWatVal";
            this.lbWatVal.TextBackColor = System.Drawing.Color.Black;
            this.lbWatVal.TextBackColoring = true;
            this.lbWatVal.TextBackDown = true;
            this.lbWatVal.TextBackLeft = true;
            this.lbWatVal.TextBackRight = true;
            this.lbWatVal.TextBackTop = true;
            this.lbWatVal.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbWatTit
            // 
            resources.ApplyResources(this.lbWatTit, "lbWatTit");
            this.lbWatTit.ForeColor = System.Drawing.Color.Gold;
            this.lbWatTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbWatTit.Name = "lbWatTit";
            // 
            // pnlSpeed
            // 
            this.pnlSpeed.Controls.Add(this.lbSpeedVal);
            this.pnlSpeed.Controls.Add(this.lbSpeedTit);
            resources.ApplyResources(this.pnlSpeed, "pnlSpeed");
            this.pnlSpeed.Name = "pnlSpeed";
            // 
            // lbSpeedVal
            // 
            resources.ApplyResources(this.lbSpeedVal, "lbSpeedVal");
            this.lbSpeedVal.ForeColor = System.Drawing.Color.White;
            this.lbSpeedVal.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbSpeedVal.Name = "lbSpeedVal";
            this.lbSpeedVal.TextBackColor = System.Drawing.Color.Black;
            this.lbSpeedVal.TextBackColoring = true;
            this.lbSpeedVal.TextBackDown = true;
            this.lbSpeedVal.TextBackLeft = true;
            this.lbSpeedVal.TextBackRight = true;
            this.lbSpeedVal.TextBackTop = true;
            this.lbSpeedVal.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // lbSpeedTit
            // 
            resources.ApplyResources(this.lbSpeedTit, "lbSpeedTit");
            this.lbSpeedTit.ForeColor = System.Drawing.Color.Gold;
            this.lbSpeedTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbSpeedTit.Name = "lbSpeedTit";
            // 
            // cmbScale
            // 
            resources.ApplyResources(this.cmbScale, "cmbScale");
            this.cmbScale.FormattingEnabled = true;
            this.cmbScale.Name = "cmbScale";
            this.cmbScale.SelectedIndexChanged += new System.EventHandler(this.cmbScale_SelectedIndexChanged);
            // 
            // pnlTabBody
            // 
            this.pnlTabBody.BackColor = System.Drawing.Color.Transparent;
            this.pnlTabBody.Controls.Add(this.pnlDown);
            this.pnlTabBody.Controls.Add(this.lbScale);
            this.pnlTabBody.Controls.Add(this.cmbScale);
            this.pnlTabBody.Controls.Add(this.pnlTopValsInner);
            this.pnlTabBody.Controls.Add(this.pnlTopValues);
            this.pnlTabBody.Controls.Add(this.imagePanel3);
            this.pnlTabBody.Controls.Add(this.pnlGraphsBounding);
            resources.ApplyResources(this.pnlTabBody, "pnlTabBody");
            this.pnlTabBody.ImageDown = null;
            this.pnlTabBody.ImageFill = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageFill")));
            this.pnlTabBody.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlTabBody.ImageLeft = null;
            this.pnlTabBody.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageLeftDownCorner")));
            this.pnlTabBody.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageLeftTopCorner")));
            this.pnlTabBody.ImageRight = null;
            this.pnlTabBody.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageRightDownCorner")));
            this.pnlTabBody.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlTabBody.ImageRightTopCorner")));
            this.pnlTabBody.ImageTop = null;
            this.pnlTabBody.Name = "pnlTabBody";
            // 
            // pnlDown
            // 
            resources.ApplyResources(this.pnlDown, "pnlDown");
            this.pnlDown.Controls.Add(this.pnlMinmizeContent);
            this.pnlDown.Name = "pnlDown";
            // 
            // pnlMinmizeContent
            // 
            this.pnlMinmizeContent.Controls.Add(this.lblGear);
            this.pnlMinmizeContent.Controls.Add(this.btnGearDown);
            this.pnlMinmizeContent.Controls.Add(this.graphicPanel1);
            this.pnlMinmizeContent.Controls.Add(this.btnGearUp);
            this.pnlMinmizeContent.Controls.Add(this.btnAction);
            this.pnlMinmizeContent.Controls.Add(this.btnEnd);
            this.pnlMinmizeContent.Controls.Add(this.imgWatEquel);
            this.pnlMinmizeContent.Controls.Add(this.imagePanel2);
            this.pnlMinmizeContent.Controls.Add(this.imagePanel1);
            this.pnlMinmizeContent.Controls.Add(this.imgDeviceDisconnected);
            this.pnlMinmizeContent.Controls.Add(this.lbDeviceDisconnected);
            this.pnlMinmizeContent.Controls.Add(this.pnlBody);
            this.pnlMinmizeContent.Controls.Add(this.lbDownValues);
            resources.ApplyResources(this.pnlMinmizeContent, "pnlMinmizeContent");
            this.pnlMinmizeContent.Name = "pnlMinmizeContent";
            // 
            // lblGear
            // 
            resources.ApplyResources(this.lblGear, "lblGear");
            this.lblGear.BackColor = System.Drawing.Color.Transparent;
            this.lblGear.ForeColor = System.Drawing.Color.White;
            this.lblGear.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lblGear.Name = "lblGear";
            this.lblGear.TextBackColor = System.Drawing.Color.Black;
            this.lblGear.TextBackColoring = true;
            this.lblGear.TextBackDown = true;
            this.lblGear.TextBackLeft = true;
            this.lblGear.TextBackRight = true;
            this.lblGear.TextBackTop = true;
            this.lblGear.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // btnGearDown
            // 
            resources.ApplyResources(this.btnGearDown, "btnGearDown");
            this.btnGearDown.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnGearDown.ForeColor = System.Drawing.Color.Black;
            this.btnGearDown.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnGearDown.Name = "btnGearDown";
            this.btnGearDown.UseVisualStyleBackColor = false;
            this.btnGearDown.Click += new System.EventHandler(this.btnGearDown_Click);
            // 
            // graphicPanel1
            // 
            resources.ApplyResources(this.graphicPanel1, "graphicPanel1");
            this.graphicPanel1.Controls.Add(this.btnMinimalize);
            this.graphicPanel1.Controls.Add(this.btnVideo);
            this.graphicPanel1.Controls.Add(this.pnlSection);
            this.graphicPanel1.Name = "graphicPanel1";
            // 
            // btnMinimalize
            // 
            resources.ApplyResources(this.btnMinimalize, "btnMinimalize");
            this.btnMinimalize.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnMinimalize.ForeColor = System.Drawing.Color.Black;
            this.btnMinimalize.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnMinimalize.Name = "btnMinimalize";
            this.btnMinimalize.UseVisualStyleBackColor = false;
            this.btnMinimalize.Click += new System.EventHandler(this.btnMinimalize_Click);
            // 
            // btnVideo
            // 
            resources.ApplyResources(this.btnVideo, "btnVideo");
            this.btnVideo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnVideo.ForeColor = System.Drawing.Color.Black;
            this.btnVideo.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnVideo.Name = "btnVideo";
            this.btnVideo.UseVisualStyleBackColor = false;
            this.btnVideo.Click += new System.EventHandler(this.btnVideo_Click);
            // 
            // pnlSection
            // 
            resources.ApplyResources(this.pnlSection, "pnlSection");
            this.pnlSection.Controls.Add(this.btnSkipSection);
            this.pnlSection.Controls.Add(this.pnlSectionProgress);
            this.pnlSection.Controls.Add(this.lbSectionName);
            this.pnlSection.Name = "pnlSection";
            // 
            // btnSkipSection
            // 
            resources.ApplyResources(this.btnSkipSection, "btnSkipSection");
            this.btnSkipSection.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSkipSection.ForeColor = System.Drawing.Color.Black;
            this.btnSkipSection.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnSkipSection.Name = "btnSkipSection";
            this.btnSkipSection.UseVisualStyleBackColor = false;
            this.btnSkipSection.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSkipSection_MouseDown);
            // 
            // pnlSectionProgress
            // 
            resources.ApplyResources(this.pnlSectionProgress, "pnlSectionProgress");
            this.pnlSectionProgress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.pnlSectionProgress.Controls.Add(this.lbSectionProgress);
            this.pnlSectionProgress.Name = "pnlSectionProgress";
            // 
            // lbSectionProgress
            // 
            this.lbSectionProgress.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbSectionProgress, "lbSectionProgress");
            this.lbSectionProgress.ForeColor = System.Drawing.Color.White;
            this.lbSectionProgress.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbSectionProgress.Name = "lbSectionProgress";
            this.lbSectionProgress.TextBackColor = System.Drawing.Color.Black;
            this.lbSectionProgress.TextBackColoring = true;
            this.lbSectionProgress.TextBackDown = true;
            this.lbSectionProgress.TextBackLeft = true;
            this.lbSectionProgress.TextBackRight = true;
            this.lbSectionProgress.TextBackTop = true;
            this.lbSectionProgress.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbSectionName
            // 
            this.lbSectionName.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbSectionName, "lbSectionName");
            this.lbSectionName.ForeColor = System.Drawing.Color.Gold;
            this.lbSectionName.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbSectionName.Name = "lbSectionName";
            this.lbSectionName.TextBackColor = System.Drawing.Color.Black;
            this.lbSectionName.TextBackColoring = true;
            this.lbSectionName.TextBackDown = true;
            this.lbSectionName.TextBackLeft = true;
            this.lbSectionName.TextBackRight = true;
            this.lbSectionName.TextBackTop = true;
            this.lbSectionName.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // btnGearUp
            // 
            resources.ApplyResources(this.btnGearUp, "btnGearUp");
            this.btnGearUp.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnGearUp.ForeColor = System.Drawing.Color.Black;
            this.btnGearUp.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnGearUp.Name = "btnGearUp";
            this.btnGearUp.UseVisualStyleBackColor = false;
            this.btnGearUp.Click += new System.EventHandler(this.btnGearUp_Click);
            // 
            // btnAction
            // 
            resources.ApplyResources(this.btnAction, "btnAction");
            this.btnAction.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnAction.ForeColor = System.Drawing.Color.Black;
            this.btnAction.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnAction.Name = "btnAction";
            this.btnAction.UseVisualStyleBackColor = false;
            this.btnAction.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnAction_MouseDown);
            // 
            // btnEnd
            // 
            resources.ApplyResources(this.btnEnd, "btnEnd");
            this.btnEnd.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnEnd.ForeColor = System.Drawing.Color.Black;
            this.btnEnd.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.btnEnd.Name = "btnEnd";
            this.btnEnd.UseVisualStyleBackColor = false;
            this.btnEnd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnEnd_MouseDown);
            // 
            // imgWatEquel
            // 
            resources.ApplyResources(this.imgWatEquel, "imgWatEquel");
            this.imgWatEquel.Name = "imgWatEquel";
            // 
            // imagePanel2
            // 
            this.imagePanel2.Controls.Add(this.label4);
            this.imagePanel2.Controls.Add(this.lbWatMe);
            this.imagePanel2.Controls.Add(this.label1);
            this.imagePanel2.ImageDown = null;
            this.imagePanel2.ImageFill = ((System.Drawing.Image)(resources.GetObject("imagePanel2.ImageFill")));
            this.imagePanel2.ImageFillColor = System.Drawing.Color.Transparent;
            this.imagePanel2.ImageLeft = null;
            this.imagePanel2.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel2.ImageLeftDownCorner")));
            this.imagePanel2.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel2.ImageLeftTopCorner")));
            this.imagePanel2.ImageRight = null;
            this.imagePanel2.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel2.ImageRightDownCorner")));
            this.imagePanel2.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel2.ImageRightTopCorner")));
            this.imagePanel2.ImageTop = null;
            resources.ApplyResources(this.imagePanel2, "imagePanel2");
            this.imagePanel2.Name = "imagePanel2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Gold;
            this.label4.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.label4.Name = "label4";
            // 
            // lbWatMe
            // 
            resources.ApplyResources(this.lbWatMe, "lbWatMe");
            this.lbWatMe.ForeColor = System.Drawing.Color.White;
            this.lbWatMe.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbWatMe.Name = "lbWatMe";
            this.lbWatMe.TextBackColor = System.Drawing.Color.Black;
            this.lbWatMe.TextBackColoring = true;
            this.lbWatMe.TextBackDown = true;
            this.lbWatMe.TextBackLeft = true;
            this.lbWatMe.TextBackRight = true;
            this.lbWatMe.TextBackTop = true;
            this.lbWatMe.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Gold;
            this.label1.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.label1.Name = "label1";
            // 
            // imagePanel1
            // 
            this.imagePanel1.Controls.Add(this.label3);
            this.imagePanel1.Controls.Add(this.lbWatProf);
            this.imagePanel1.Controls.Add(this.label2);
            this.imagePanel1.ImageDown = null;
            this.imagePanel1.ImageFill = ((System.Drawing.Image)(resources.GetObject("imagePanel1.ImageFill")));
            this.imagePanel1.ImageFillColor = System.Drawing.Color.Transparent;
            this.imagePanel1.ImageLeft = null;
            this.imagePanel1.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel1.ImageLeftDownCorner")));
            this.imagePanel1.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel1.ImageLeftTopCorner")));
            this.imagePanel1.ImageRight = null;
            this.imagePanel1.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel1.ImageRightDownCorner")));
            this.imagePanel1.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("imagePanel1.ImageRightTopCorner")));
            this.imagePanel1.ImageTop = null;
            resources.ApplyResources(this.imagePanel1, "imagePanel1");
            this.imagePanel1.Name = "imagePanel1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Gold;
            this.label3.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.label3.Name = "label3";
            // 
            // lbWatProf
            // 
            resources.ApplyResources(this.lbWatProf, "lbWatProf");
            this.lbWatProf.ForeColor = System.Drawing.Color.White;
            this.lbWatProf.HorizontalTextAligment = System.Drawing.StringAlignment.Center;
            this.lbWatProf.Name = "lbWatProf";
            this.lbWatProf.TextBackColor = System.Drawing.Color.Black;
            this.lbWatProf.TextBackColoring = true;
            this.lbWatProf.TextBackDown = true;
            this.lbWatProf.TextBackLeft = true;
            this.lbWatProf.TextBackRight = true;
            this.lbWatProf.TextBackTop = true;
            this.lbWatProf.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Gold;
            this.label2.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.label2.Name = "label2";
            // 
            // imgDeviceDisconnected
            // 
            resources.ApplyResources(this.imgDeviceDisconnected, "imgDeviceDisconnected");
            this.imgDeviceDisconnected.Name = "imgDeviceDisconnected";
            // 
            // lbDeviceDisconnected
            // 
            this.lbDeviceDisconnected.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbDeviceDisconnected, "lbDeviceDisconnected");
            this.lbDeviceDisconnected.ForeColor = System.Drawing.Color.White;
            this.lbDeviceDisconnected.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbDeviceDisconnected.Name = "lbDeviceDisconnected";
            this.lbDeviceDisconnected.TextBackColor = System.Drawing.Color.Black;
            this.lbDeviceDisconnected.TextBackColoring = true;
            this.lbDeviceDisconnected.TextBackDown = true;
            this.lbDeviceDisconnected.TextBackLeft = true;
            this.lbDeviceDisconnected.TextBackRight = true;
            this.lbDeviceDisconnected.TextBackTop = true;
            this.lbDeviceDisconnected.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // pnlBody
            // 
            resources.ApplyResources(this.pnlBody, "pnlBody");
            this.pnlBody.Controls.Add(this.label6);
            this.pnlBody.Controls.Add(this.lbTrainingToEndVal);
            this.pnlBody.Controls.Add(this.lbTrainingToEndTit);
            this.pnlBody.Controls.Add(this.lbTrainingTimeVal);
            this.pnlBody.Controls.Add(this.lbTrainingTimeTit);
            this.pnlBody.ImageDown = null;
            this.pnlBody.ImageFill = ((System.Drawing.Image)(resources.GetObject("pnlBody.ImageFill")));
            this.pnlBody.ImageFillColor = System.Drawing.Color.Transparent;
            this.pnlBody.ImageLeft = null;
            this.pnlBody.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlBody.ImageLeftDownCorner")));
            this.pnlBody.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlBody.ImageLeftTopCorner")));
            this.pnlBody.ImageRight = null;
            this.pnlBody.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("pnlBody.ImageRightDownCorner")));
            this.pnlBody.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("pnlBody.ImageRightTopCorner")));
            this.pnlBody.ImageTop = null;
            this.pnlBody.Name = "pnlBody";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Gold;
            this.label6.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.label6.Name = "label6";
            // 
            // lbTrainingToEndVal
            // 
            resources.ApplyResources(this.lbTrainingToEndVal, "lbTrainingToEndVal");
            this.lbTrainingToEndVal.ForeColor = System.Drawing.Color.White;
            this.lbTrainingToEndVal.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbTrainingToEndVal.Name = "lbTrainingToEndVal";
            this.lbTrainingToEndVal.TextBackColor = System.Drawing.Color.Black;
            this.lbTrainingToEndVal.TextBackColoring = true;
            this.lbTrainingToEndVal.TextBackDown = true;
            this.lbTrainingToEndVal.TextBackLeft = true;
            this.lbTrainingToEndVal.TextBackRight = true;
            this.lbTrainingToEndVal.TextBackTop = true;
            this.lbTrainingToEndVal.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbTrainingToEndTit
            // 
            resources.ApplyResources(this.lbTrainingToEndTit, "lbTrainingToEndTit");
            this.lbTrainingToEndTit.ForeColor = System.Drawing.Color.Gold;
            this.lbTrainingToEndTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbTrainingToEndTit.Name = "lbTrainingToEndTit";
            // 
            // lbTrainingTimeVal
            // 
            resources.ApplyResources(this.lbTrainingTimeVal, "lbTrainingTimeVal");
            this.lbTrainingTimeVal.ForeColor = System.Drawing.Color.White;
            this.lbTrainingTimeVal.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbTrainingTimeVal.Name = "lbTrainingTimeVal";
            this.lbTrainingTimeVal.TextBackColor = System.Drawing.Color.Black;
            this.lbTrainingTimeVal.TextBackColoring = true;
            this.lbTrainingTimeVal.TextBackDown = true;
            this.lbTrainingTimeVal.TextBackLeft = true;
            this.lbTrainingTimeVal.TextBackRight = true;
            this.lbTrainingTimeVal.TextBackTop = true;
            this.lbTrainingTimeVal.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbTrainingTimeTit
            // 
            resources.ApplyResources(this.lbTrainingTimeTit, "lbTrainingTimeTit");
            this.lbTrainingTimeTit.ForeColor = System.Drawing.Color.Gold;
            this.lbTrainingTimeTit.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbTrainingTimeTit.Name = "lbTrainingTimeTit";
            // 
            // lbDownValues
            // 
            resources.ApplyResources(this.lbDownValues, "lbDownValues");
            this.lbDownValues.Controls.Add(this.lbDownCadenceVal);
            this.lbDownValues.Controls.Add(this.lbDownHeartRateVal);
            this.lbDownValues.Controls.Add(this.lbDownHeartrate);
            this.lbDownValues.Controls.Add(this.lbDownCadence);
            this.lbDownValues.ImageDown = null;
            this.lbDownValues.ImageFill = ((System.Drawing.Image)(resources.GetObject("lbDownValues.ImageFill")));
            this.lbDownValues.ImageFillColor = System.Drawing.Color.Transparent;
            this.lbDownValues.ImageLeft = null;
            this.lbDownValues.ImageLeftDownCorner = ((System.Drawing.Image)(resources.GetObject("lbDownValues.ImageLeftDownCorner")));
            this.lbDownValues.ImageLeftTopCorner = ((System.Drawing.Image)(resources.GetObject("lbDownValues.ImageLeftTopCorner")));
            this.lbDownValues.ImageRight = null;
            this.lbDownValues.ImageRightDownCorner = ((System.Drawing.Image)(resources.GetObject("lbDownValues.ImageRightDownCorner")));
            this.lbDownValues.ImageRightTopCorner = ((System.Drawing.Image)(resources.GetObject("lbDownValues.ImageRightTopCorner")));
            this.lbDownValues.ImageTop = null;
            this.lbDownValues.Name = "lbDownValues";
            // 
            // lbDownCadenceVal
            // 
            resources.ApplyResources(this.lbDownCadenceVal, "lbDownCadenceVal");
            this.lbDownCadenceVal.ForeColor = System.Drawing.Color.White;
            this.lbDownCadenceVal.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbDownCadenceVal.Name = "lbDownCadenceVal";
            this.lbDownCadenceVal.TextBackColor = System.Drawing.Color.Black;
            this.lbDownCadenceVal.TextBackColoring = true;
            this.lbDownCadenceVal.TextBackDown = true;
            this.lbDownCadenceVal.TextBackLeft = true;
            this.lbDownCadenceVal.TextBackRight = true;
            this.lbDownCadenceVal.TextBackTop = true;
            this.lbDownCadenceVal.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbDownHeartRateVal
            // 
            resources.ApplyResources(this.lbDownHeartRateVal, "lbDownHeartRateVal");
            this.lbDownHeartRateVal.ForeColor = System.Drawing.Color.White;
            this.lbDownHeartRateVal.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbDownHeartRateVal.Name = "lbDownHeartRateVal";
            this.lbDownHeartRateVal.TextBackColor = System.Drawing.Color.Black;
            this.lbDownHeartRateVal.TextBackColoring = true;
            this.lbDownHeartRateVal.TextBackDown = true;
            this.lbDownHeartRateVal.TextBackLeft = true;
            this.lbDownHeartRateVal.TextBackRight = true;
            this.lbDownHeartRateVal.TextBackTop = true;
            this.lbDownHeartRateVal.VerticalStringAligment = System.Drawing.StringAlignment.Near;
            // 
            // lbDownHeartrate
            // 
            resources.ApplyResources(this.lbDownHeartrate, "lbDownHeartrate");
            this.lbDownHeartrate.ForeColor = System.Drawing.Color.Gold;
            this.lbDownHeartrate.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbDownHeartrate.Name = "lbDownHeartrate";
            // 
            // lbDownCadence
            // 
            resources.ApplyResources(this.lbDownCadence, "lbDownCadence");
            this.lbDownCadence.ForeColor = System.Drawing.Color.Gold;
            this.lbDownCadence.ImageKey = global::SelraNia.UI.TrainingUI.Profile.Resource.NoDeviceSelectedHelpText;
            this.lbDownCadence.Name = "lbDownCadence";
            // 
            // lbScale
            // 
            resources.ApplyResources(this.lbScale, "lbScale");
            this.lbScale.ForeColor = System.Drawing.Color.Gold;
            this.lbScale.HorizontalTextAligment = System.Drawing.StringAlignment.Near;
            this.lbScale.Name = "lbScale";
            this.lbScale.TextBackColor = System.Drawing.Color.Black;
            this.lbScale.TextBackColoring = true;
            this.lbScale.TextBackDown = true;
            this.lbScale.TextBackLeft = true;
            this.lbScale.TextBackRight = true;
            this.lbScale.TextBackTop = true;
            this.lbScale.VerticalStringAligment = System.Drawing.StringAlignment.Center;
            // 
            // SectionTrainingProgressPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlTabBody);
            resources.ApplyResources(this, "$this");
            this.Name = "SectionTrainingProgressPanel";
            this.splitter.Panel1.ResumeLayout(false);
            this.splitter.Panel2.ResumeLayout(false);
            this.splitter.ResumeLayout(false);
            this.pnlGraphsBounding.ResumeLayout(false);
            this.pnlGraphs.ResumeLayout(false);
            this.imagePanel3.ResumeLayout(false);
            this.pnlStat.ResumeLayout(false);
            this.pnlSlopeStat.ResumeLayout(false);
            this.pnlSpeedStat.ResumeLayout(false);
            this.pnlPowerStat.ResumeLayout(false);
            this.pnlPowerKgStat.ResumeLayout(false);
            this.pnlHrmStat.ResumeLayout(false);
            this.pnlCadStat.ResumeLayout(false);
            this.pnlTopValues.ResumeLayout(false);
            this.pnLVideo.ResumeLayout(false);
            this.pnlMedia.ResumeLayout(false);
            this.pnlTopValsInner.ResumeLayout(false);
            this.pnlSlope.ResumeLayout(false);
            this.pnlCad.ResumeLayout(false);
            this.pnlHrm.ResumeLayout(false);
            this.pnlWatKg.ResumeLayout(false);
            this.pnlWat.ResumeLayout(false);
            this.pnlSpeed.ResumeLayout(false);
            this.pnlTabBody.ResumeLayout(false);
            this.pnlDown.ResumeLayout(false);
            this.pnlMinmizeContent.ResumeLayout(false);
            this.graphicPanel1.ResumeLayout(false);
            this.pnlSection.ResumeLayout(false);
            this.pnlSectionProgress.ResumeLayout(false);
            this.imagePanel2.ResumeLayout(false);
            this.imagePanel1.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.lbDownValues.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Panels.GraphicSplitContainer splitter;
        private Editor.ProfilesEditorProfileBox box;
        private Editor.ProfilesEditorProfileBox boxSlope;
        
        private System.Windows.Forms.Timer tmrMediaCheck;
        protected SelraNia.UI.Panels.ImagePanel pnlGraphsBounding;
        private SelraNia.UI.Panels.GraphicPanel pnlGraphs;
        protected SelraNia.UI.Panels.ImagePanel imagePanel3;
        private System.Windows.Forms.Button btnKeyFocus;
        protected System.Windows.Forms.Label label5;
        private SelraNia.UI.Panels.GraphicLabel lbCalVal;
        protected System.Windows.Forms.Label lbCalTit;
        private SelraNia.UI.Panels.GraphicPanel pnlStat;
        private SelraNia.UI.Panels.GraphicPanel pnlSlopeStat;
        private SelraNia.UI.Panels.GraphicLabel lbSlopeStatMax;
        private SelraNia.UI.Panels.GraphicLabel lbSlopeStatAvg;
        private SelraNia.UI.Panels.GraphicLabel lbSlopeStatMin;
        protected System.Windows.Forms.Label lbSlopeStatTit;
        private SelraNia.UI.Panels.GraphicPanel pnlSpeedStat;
        private SelraNia.UI.Panels.GraphicLabel lbSpeedStatMax;
        private SelraNia.UI.Panels.GraphicLabel lbSpeedStatAvg;
        private SelraNia.UI.Panels.GraphicLabel lbSpeedStatMin;
        protected System.Windows.Forms.Label lbSpeedStatTit;
        private SelraNia.UI.Panels.GraphicPanel pnlPowerStat;
        private SelraNia.UI.Panels.GraphicLabel lbPowerStatMax;
        private SelraNia.UI.Panels.GraphicLabel lbPowerStatAvg;
        protected System.Windows.Forms.Label lbPowerStatTit;
        private SelraNia.UI.Panels.GraphicPanel pnlPowerKgStat;
        private SelraNia.UI.Panels.GraphicLabel lbPowerKgStatMax;
        private SelraNia.UI.Panels.GraphicLabel lbPowerKgStatAvg;
        protected System.Windows.Forms.Label lbPowerKgStatTit;
        private SelraNia.UI.Panels.GraphicPanel pnlHrmStat;
        private SelraNia.UI.Panels.GraphicLabel lbHrmStatMax;
        private SelraNia.UI.Panels.GraphicLabel lbHrmStatAvg;
        protected System.Windows.Forms.Label lbHrmStatTit;
        private SelraNia.UI.Panels.GraphicPanel pnlCadStat;
        private SelraNia.UI.Panels.GraphicLabel lbCadStatMax;
        private SelraNia.UI.Panels.GraphicLabel lbCadStatAvg;
        protected System.Windows.Forms.Label lbCadStatTit;
        protected System.Windows.Forms.Label lbStatMaxTit;
        protected System.Windows.Forms.Label lbStatAvgTit;
        private SelraNia.UI.Panels.GraphicPanel pnlTopValues;
        private SelraNia.UI.Panels.GraphicPanel pnLVideo;
        private SelraNia.UI.Panels.GraphicPanel pnlMedia;
        private System.Windows.Forms.Button btnAddMedia;
        private System.Windows.Forms.Button btnRemoveMedia;
        private Editor.MediaList listMedia;
        protected SelraNia.UI.Panels.ImagePanel pnlTopValsInner;
        private SelraNia.UI.Panels.GraphicPanel pnlSlope;
        private SelraNia.UI.Panels.GraphicLabel lbSlopeVal;
        protected System.Windows.Forms.Label lbSlopeTit;
        private SelraNia.UI.Panels.GraphicPanel pnlCad;
        private SelraNia.UI.Panels.GraphicLabel lbCadVal;
        protected System.Windows.Forms.Label lbCadTit;
        private SelraNia.UI.Panels.GraphicPanel pnlHrm;
        protected System.Windows.Forms.Label lbHrmZone;
        private SelraNia.UI.Panels.GraphicLabel lbHrmVal;
        protected System.Windows.Forms.Label lbHrmTit;
        private SelraNia.UI.Panels.GraphicPanel pnlWatKg;
        private SelraNia.UI.Panels.GraphicLabel lbWatKgVal;
        protected System.Windows.Forms.Label lbWatKgTit;
        private SelraNia.UI.Panels.GraphicPanel pnlWat;
        protected System.Windows.Forms.Label lbWatZone;
        private SelraNia.UI.Panels.GraphicLabel lbWatVal;
        protected System.Windows.Forms.Label lbWatTit;
        private SelraNia.UI.Panels.GraphicPanel pnlSpeed;
        private SelraNia.UI.Panels.GraphicLabel lbSpeedVal;
        protected System.Windows.Forms.Label lbSpeedTit;
        private System.Windows.Forms.ComboBox cmbScale;
        protected SelraNia.UI.Panels.ImagePanel pnlTabBody;
        private SelraNia.UI.Panels.GraphicLabel lbScale;
        private SelraNia.UI.Panels.GraphicPanel pnlDown;
        private SelraNia.UI.Panels.GraphicPanel pnlMinmizeContent;
        private SelraNia.UI.Panels.GraphicPanel graphicPanel1;
        private System.Windows.Forms.Button btnMinimalize;
        private System.Windows.Forms.Button btnVideo;
        private SelraNia.UI.Panels.GraphicPanel pnlSection;
        private System.Windows.Forms.Button btnSkipSection;
        private SelraNia.UI.Panels.GraphicPanel pnlSectionProgress;
        private SelraNia.UI.Panels.GraphicLabel lbSectionProgress;
        private SelraNia.UI.Panels.GraphicLabel lbSectionName;
        private System.Windows.Forms.Button btnAction;
        private System.Windows.Forms.Button btnEnd;
        private SelraNia.UI.Panels.GraphicPanel imgWatEquel;
        protected SelraNia.UI.Panels.ImagePanel imagePanel2;
        protected System.Windows.Forms.Label label4;
        private SelraNia.UI.Panels.GraphicLabel lbWatMe;
        protected System.Windows.Forms.Label label1;
        protected SelraNia.UI.Panels.ImagePanel imagePanel1;
        protected System.Windows.Forms.Label label3;
        private SelraNia.UI.Panels.GraphicLabel lbWatProf;
        protected System.Windows.Forms.Label label2;
        private SelraNia.UI.Panels.GraphicPanel imgDeviceDisconnected;
        private SelraNia.UI.Panels.GraphicLabel lbDeviceDisconnected;
        protected SelraNia.UI.Panels.ImagePanel pnlBody;
        private SelraNia.UI.Panels.GraphicLabel lbTrainingToEndVal;
        protected System.Windows.Forms.Label lbTrainingToEndTit;
        private SelraNia.UI.Panels.GraphicLabel lbTrainingTimeVal;
        protected System.Windows.Forms.Label lbTrainingTimeTit;
        protected System.Windows.Forms.Label label6;
        private SelraNia.UI.Panels.GraphicLabel lblGear;
        private System.Windows.Forms.Button btnGearDown;
        private System.Windows.Forms.Button btnGearUp;
        protected SelraNia.UI.Panels.ImagePanel lbDownValues;
        private SelraNia.UI.Panels.GraphicLabel lbDownCadenceVal;
        private SelraNia.UI.Panels.GraphicLabel lbDownHeartRateVal;
        protected System.Windows.Forms.Label lbDownHeartrate;
        protected System.Windows.Forms.Label lbDownCadence;
    }
}
