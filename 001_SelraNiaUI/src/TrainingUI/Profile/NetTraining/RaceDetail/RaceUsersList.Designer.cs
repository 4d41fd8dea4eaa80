using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.UI.TrainingUI.Profile.NetTraining.RaceDetail {
    [SuppressMessage("Microsoft.Maintainability",
                     "CA1506:AvoidExcessiveClassCoupling",
                     Justification = "Designer File. IT IS OK!")]
    public class RaceUsersList : UI.GraphicList.GraphicTextList.GraphicTextList {
        
        #region Contructors
        
        public RaceUsersList() {
            InitializeComponent();

            this.Painter.RowBackColorNormal = Color.FromArgb(20, Color.LightGray);
            this.Painter.RowBackColorNormalEven = Color.FromArgb(20, Color.LightBlue);
            this.Painter.RowBackColorFocused = Color.FromArgb(50, Color.Gold);
            this.Painter.RowBackColorSelected = Color.FromArgb(100, Color.Green);

            this.Painter.Font = new Font("Arial", 12.0f, FontStyle.Regular);
            this.Painter.ForeColor = Color.White;

            this.Painter.MultiSelect = false;
            this.Painter.Selecting = false;
            this.Painter.Focusing = false;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code   (NEVER EDIT!)

        /// <summary>Required method for Designer support - do not modify
        /// the contents of this method with the code editor.</summary>
        [SuppressMessage("Microsoft.Maintainability",
                         "CA1502:AvoidExcessiveComplexity",
                         Justification = "Designer File. IT IS OK!")]
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelraNia.UI.TrainingUI.Profile.NetTraining.RaceDetail.RaceUsersList));
            this.clmMessage = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmDevice = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmUserSpeed = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmUserCadence = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmUserWat = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmUserHrm = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmUserTime = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmUserDistReal = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmUserName = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmRaceNo = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmStatus = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.pnlBody.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            resources.ApplyResources(this.pnlBody, "pnlBody");
            // 
            // pnlTop
            // 
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Controls.Add(this.clmStatus);
            this.pnlTop.Controls.Add(this.clmRaceNo);
            this.pnlTop.Controls.Add(this.clmMessage);
            this.pnlTop.Controls.Add(this.clmDevice);
            this.pnlTop.Controls.Add(this.clmUserSpeed);
            this.pnlTop.Controls.Add(this.clmUserCadence);
            this.pnlTop.Controls.Add(this.clmUserWat);
            this.pnlTop.Controls.Add(this.clmUserHrm);
            this.pnlTop.Controls.Add(this.clmUserTime);
            this.pnlTop.Controls.Add(this.clmUserDistReal);
            this.pnlTop.Controls.Add(this.clmUserName);
            // 
            // ScrollBar
            // 
            resources.ApplyResources(this.ScrollBar, "ScrollBar");
            // 
            // pnlList
            // 
            resources.ApplyResources(this.pnlList, "pnlList");
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            // 
            // pnlLeft
            // 
            resources.ApplyResources(this.pnlLeft, "pnlLeft");
            // 
            // clmMessage
            // 
            resources.ApplyResources(this.clmMessage, "clmMessage");
            this.clmMessage.AllowSizing = true;
            this.clmMessage.AutoFillToEnd = true;
            this.clmMessage.BackColor = Color.Transparent;
            this.clmMessage.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clmMessage.ColumnIndex = 8;
            this.clmMessage.ColumnSortIndex = 0;
            this.clmMessage.Name = "clmMessage";
            this.clmMessage.PercentSize = 0F;
            // 
            // clmDevice
            // 
            resources.ApplyResources(this.clmDevice, "clmDevice");
            this.clmDevice.AllowSizing = true;
            this.clmDevice.AutoFillToEnd = false;
            this.clmDevice.BackColor = Color.Transparent;
            this.clmDevice.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clmDevice.ColumnIndex = 0;
            this.clmDevice.ColumnSortIndex = 0;
            this.clmDevice.Name = "clmDevice";
            this.clmDevice.PercentSize = 0F;
            // 
            // clmUserSpeed
            // 
            resources.ApplyResources(this.clmUserSpeed, "clmUserSpeed");
            this.clmUserSpeed.AllowSizing = true;
            this.clmUserSpeed.AutoFillToEnd = false;
            this.clmUserSpeed.BackColor = Color.Transparent;
            this.clmUserSpeed.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clmUserSpeed.ColumnIndex = 4;
            this.clmUserSpeed.ColumnSortIndex = 0;
            this.clmUserSpeed.Name = "clmUserSpeed";
            this.clmUserSpeed.PercentSize = 0F;
            // 
            // clmUserCadence
            // 
            resources.ApplyResources(this.clmUserCadence, "clmUserCadence");
            this.clmUserCadence.AllowSizing = true;
            this.clmUserCadence.AutoFillToEnd = false;
            this.clmUserCadence.BackColor = Color.Transparent;
            this.clmUserCadence.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clmUserCadence.ColumnIndex = 7;
            this.clmUserCadence.ColumnSortIndex = 0;
            this.clmUserCadence.Name = "clmUserCadence";
            this.clmUserCadence.PercentSize = 0F;
            // 
            // clmUserWat
            // 
            resources.ApplyResources(this.clmUserWat, "clmUserWat");
            this.clmUserWat.AllowSizing = true;
            this.clmUserWat.AutoFillToEnd = false;
            this.clmUserWat.BackColor = Color.Transparent;
            this.clmUserWat.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clmUserWat.ColumnIndex = 6;
            this.clmUserWat.ColumnSortIndex = 0;
            this.clmUserWat.Name = "clmUserWat";
            this.clmUserWat.PercentSize = 0F;
            // 
            // clmUserHrm
            // 
            resources.ApplyResources(this.clmUserHrm, "clmUserHrm");
            this.clmUserHrm.AllowSizing = true;
            this.clmUserHrm.AutoFillToEnd = false;
            this.clmUserHrm.BackColor = Color.Transparent;
            this.clmUserHrm.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clmUserHrm.ColumnIndex = 5;
            this.clmUserHrm.ColumnSortIndex = 0;
            this.clmUserHrm.Name = "clmUserHrm";
            this.clmUserHrm.PercentSize = 0F;
            // 
            // clmUserTime
            // 
            resources.ApplyResources(this.clmUserTime, "clmUserTime");
            this.clmUserTime.AllowSizing = true;
            this.clmUserTime.AutoFillToEnd = false;
            this.clmUserTime.BackColor = Color.Transparent;
            this.clmUserTime.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clmUserTime.ColumnIndex = 2;
            this.clmUserTime.ColumnSortIndex = 0;
            this.clmUserTime.Name = "clmUserTime";
            this.clmUserTime.PercentSize = 0F;
            // 
            // clmUserDistReal
            // 
            resources.ApplyResources(this.clmUserDistReal, "clmUserDistReal");
            this.clmUserDistReal.AllowSizing = true;
            this.clmUserDistReal.AutoFillToEnd = false;
            this.clmUserDistReal.BackColor = Color.Transparent;
            this.clmUserDistReal.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clmUserDistReal.ColumnIndex = 1;
            this.clmUserDistReal.ColumnSortIndex = 0;
            this.clmUserDistReal.Name = "clmUserDistReal";
            this.clmUserDistReal.PercentSize = 0F;
            // 
            // clmUserName
            // 
            resources.ApplyResources(this.clmUserName, "clmUserName");
            this.clmUserName.AllowSizing = true;
            this.clmUserName.AutoFillToEnd = false;
            this.clmUserName.BackColor = Color.Transparent;
            this.clmUserName.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clmUserName.ColumnIndex = -3;
            this.clmUserName.ColumnSortIndex = 0;
            this.clmUserName.Name = "clmUserName";
            this.clmUserName.PercentSize = 0F;
            // 
            // clmRaceNo
            // 
            resources.ApplyResources(this.clmRaceNo, "clmRaceNo");
            this.clmRaceNo.AllowSizing = true;
            this.clmRaceNo.AutoFillToEnd = false;
            this.clmRaceNo.BackColor = Color.Transparent;
            this.clmRaceNo.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clmRaceNo.ColumnIndex = -2;
            this.clmRaceNo.ColumnSortIndex = 0;
            this.clmRaceNo.Name = "clmRaceNo";
            this.clmRaceNo.PercentSize = 0F;
            // 
            // clmStatus
            // 
            resources.ApplyResources(this.clmStatus, "clmStatus");
            this.clmStatus.AllowSizing = true;
            this.clmStatus.AutoFillToEnd = false;
            this.clmStatus.BackColor = Color.Transparent;
            this.clmStatus.ColumnFont = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clmStatus.ColumnIndex = -1;
            this.clmStatus.ColumnSortIndex = 0;
            this.clmStatus.Name = "clmStatus";
            this.clmStatus.PercentSize = 0F;
            // 
            // RaceUsersList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "RaceUsersList";
            this.pnlBody.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Private Variables

        private IContainer components;
        private GraphicList.GraphicListColumn clmMessage;
        private GraphicList.GraphicListColumn clmDevice;
        private GraphicList.GraphicListColumn clmUserSpeed;
        private GraphicList.GraphicListColumn clmUserCadence;
        private GraphicList.GraphicListColumn clmUserWat;
        private GraphicList.GraphicListColumn clmUserHrm;
        private GraphicList.GraphicListColumn clmUserTime;
        private GraphicList.GraphicListColumn clmUserDistReal;
        private GraphicList.GraphicListColumn clmUserName;
        private GraphicList.GraphicListColumn clmRaceNo;
        private GraphicList.GraphicListColumn clmStatus;

        #endregion
    }
}
