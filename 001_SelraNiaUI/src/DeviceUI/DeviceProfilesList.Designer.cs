namespace SelraNia.UI.DeviceUI
{
    public partial class DeviceProfilesList
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceProfilesList));
            this.clmDeviceStatus = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmDeviceType = new SelraNia.UI.GraphicList.GraphicListColumn();
            this.clmDeviceName = new SelraNia.UI.GraphicList.GraphicListColumn();

            this.pnlBody.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.SuspendLayout();

            this.pnlTop.Controls.Add(this.clmDeviceStatus);
            this.pnlTop.Controls.Add(this.clmDeviceType);
            this.pnlTop.Controls.Add(this.clmDeviceName);
            // clmDeviceStatus
            this.clmDeviceStatus.AllowSizing = true;
            this.clmDeviceStatus.AutoFillToEnd = false;
            this.clmDeviceStatus.BackColor = System.Drawing.Color.Transparent;
            this.clmDeviceStatus.ColumnFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
            this.clmDeviceStatus.ColumnIndex = 2;
            this.clmDeviceStatus.ColumnSortIndex = 0;
            resources.ApplyResources(this.clmDeviceStatus, "clmDeviceStatus");
            this.clmDeviceStatus.Name = "clmDeviceStatus";
            this.clmDeviceStatus.PercentSize = 33F;
            
            // clmDeviceType
            this.clmDeviceType.AllowSizing = true;
            this.clmDeviceType.AutoFillToEnd = false;
            this.clmDeviceType.BackColor = System.Drawing.Color.Transparent;
            this.clmDeviceType.ColumnFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
            this.clmDeviceType.ColumnIndex = 1;
            this.clmDeviceType.ColumnSortIndex = 0;
            resources.ApplyResources(this.clmDeviceType, "clmDeviceType");
            this.clmDeviceType.Name = "clmDeviceType";
            this.clmDeviceType.PercentSize = 33F;
            // clmDeviceName 
            this.clmDeviceName.AllowSizing = true;
            this.clmDeviceName.AutoFillToEnd = false;
            this.clmDeviceName.BackColor = System.Drawing.Color.Transparent;
            this.clmDeviceName.ColumnFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
            this.clmDeviceName.ColumnIndex = 0;
            this.clmDeviceName.ColumnSortIndex = 0;
            resources.ApplyResources(this.clmDeviceName, "clmDeviceName");
            this.clmDeviceName.Name = "clmDeviceName";
            this.clmDeviceName.PercentSize = 33F;

            // DeviceProfilesList
            resources.ApplyResources(this, "$this");
            this.Name = "DeviceProfilesList";

            this.pnlBody.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
