/*
 * Shows ANT device profiles from an AntDevicesManager as rows in a three-column graphic list of
 * name, device type and search status. The constructor builds the columns, styles the rows,
 * subscribes to the manager's profile add, change and remove events, and then loads the profiles
 * already present. Each row keeps its profile in Tag, which the change and remove handlers use to
 * find it again. Dispose unsubscribes the same handlers.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicTextList;
using Device.TalroDor;
using Device.ANTDevice;


namespace SelraNia.UI.DeviceUI
{
    public class DeviceProfilesListANT : GraphicTextList
    {
        private GraphicListColumn clmDeviceStatus;
        private GraphicListColumn clmDeviceType;
        private GraphicListColumn clmDeviceName;
        /// <summary>
        /// Delegates are kept in fields so Dispose can detach exactly the instances that were
        /// attached.
        /// </summary>
        private TalroDorDeviceProfileAction handlerAdd;
        private TalroDorDeviceProfileAction handlerRemove;
        private TalroDorDeviceProfileAction handlerChange;
        private AntDevicesManager manager;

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
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.clmDeviceStatus);
            this.pnlTop.Controls.Add(this.clmDeviceType);
            this.pnlTop.Controls.Add(this.clmDeviceName);
            // 
            // clmDeviceStatus
            // 
            this.clmDeviceStatus.AllowSizing = true;
            this.clmDeviceStatus.AutoFillToEnd = false;
            this.clmDeviceStatus.BackColor = System.Drawing.Color.Transparent;
            this.clmDeviceStatus.ColumnFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.clmDeviceStatus.ColumnIndex = 2;
            this.clmDeviceStatus.ColumnSortIndex = 0;
            resources.ApplyResources(this.clmDeviceStatus, "clmDeviceStatus");
            this.clmDeviceStatus.Name = "clmDeviceStatus";
            this.clmDeviceStatus.PercentSize = 33F;
            // 
            // clmDeviceType
            // 
            this.clmDeviceType.AllowSizing = true;
            this.clmDeviceType.AutoFillToEnd = false;
            this.clmDeviceType.BackColor = System.Drawing.Color.Transparent;
            this.clmDeviceType.ColumnFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.clmDeviceType.ColumnIndex = 1;
            this.clmDeviceType.ColumnSortIndex = 0;
            resources.ApplyResources(this.clmDeviceType, "clmDeviceType");
            this.clmDeviceType.Name = "clmDeviceType";
            this.clmDeviceType.PercentSize = 33F;
            // 
            // clmDeviceName
            // 
            this.clmDeviceName.AllowSizing = true;
            this.clmDeviceName.AutoFillToEnd = false;
            this.clmDeviceName.BackColor = System.Drawing.Color.Transparent;
            this.clmDeviceName.ColumnFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.clmDeviceName.ColumnIndex = 0;
            this.clmDeviceName.ColumnSortIndex = 0;
            resources.ApplyResources(this.clmDeviceName, "clmDeviceName");
            this.clmDeviceName.Name = "clmDeviceName";
            this.clmDeviceName.PercentSize = 33F;
            // 
            // DeviceProfilesList
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "DeviceProfilesList";
            this.pnlBody.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();


        }

        public DeviceProfilesListANT(AntDevicesManager m)
        {
            manager = m;

            // The columns must exist before Painter styling and row loading below.
            InitializeComponent();

            // The alpha value 20 out of 255 gives only a faint tint, and Gold at 50 or Green at
            // 100 give stronger focus and selection highlights.
            Painter.RowBackColorNormal = Color.FromArgb(20, Color.LightGray);
            Painter.RowBackColorNormalEven = Color.FromArgb(20, Color.LightBlue);
            Painter.RowBackColorFocused = Color.FromArgb(50, Color.Gold);
            Painter.RowBackColorSelected = Color.FromArgb(100, Color.Green);
            Painter.Font = new Font("Arial", 12, FontStyle.Regular);
            Painter.ForeColor = Color.White;
            Painter.MultiSelect = false;


            handlerAdd = new TalroDorDeviceProfileAction(Profiles_ProfileAdded);
            handlerChange = new TalroDorDeviceProfileAction(Profiles_ProfileChanged);
            handlerRemove = new TalroDorDeviceProfileAction(Profiles_ProfileRemoved);

            manager.Profiles.ProfileAdded += handlerAdd;
            manager.Profiles.ProfileChanged += handlerChange;
            manager.Profiles.ProfileRemoved += handlerRemove;

            // Rows are loaded after subscribing, so profiles the manager already holds appear
            // alongside later additions.
            foreach (TalroDorDeviceProfile p in m.Profiles)
            {
                AddProfileItem(p);
            }
        }

        private void AddProfileItem(TalroDorDeviceProfile p)
        {
            GraphicListItem gli = new GraphicListItem();

            GraphicListSubItem glsi = new GraphicListSubItem();
            glsi.Text = p.ToString();
            glsi.SortValue = glsi.Text;
            gli.Add(glsi);

            GraphicListSubItem glDevType = new GraphicListSubItem();
            // Any other profile type leaves Text at its default while SortValue still carries the
            // type.
            switch (p.ProfileType)
            {
                case TalroDorDeviceProfileType.Cadence:
                    glDevType.Text = Resource.DevTypeAntCad;
                    break;
                case TalroDorDeviceProfileType.HeartRate:
                    glDevType.Text = Resource.DevTypeAntHrm;
                    break;
                case TalroDorDeviceProfileType.PowerTap:
                    glDevType.Text = Resource.DevTypeAntPowerTap;
                    break;
            }
            // Sorting uses the enum and the bool rather than the localized text.
            glDevType.SortValue = p.ProfileType;
            gli.Add(glDevType);

            GraphicListSubItem glStatus = new GraphicListSubItem();
            if (p.Active)
            {
                glStatus.Text = Resource.deviceActive;
            }
            else
            {
                glStatus.Text = Resource.deviceSearch;
            }
            glStatus.SortValue = p.Active;
            gli.Add(glStatus);
            // Tag links the row to its profile, and the handlers below search for rows by this
            // reference.
            gli.Tag = p;
            this.items.Add(gli);
        }

        protected override void Dispose(bool disposing)
        {
            // The null check covers a Dispose that runs before the constructor has attached the
            // handlers.
            if (manager != null && handlerAdd != null)
            {
                manager.Profiles.ProfileAdded -= handlerAdd;
                manager.Profiles.ProfileChanged -= handlerChange;
                manager.Profiles.ProfileRemoved -= handlerRemove;
            }

            base.Dispose(disposing);
        }

        private void Profiles_ProfileRemoved(TalroDorDeviceProfile p)
        {
            foreach (GraphicListItem gli in this.items)
            {
                // Tag is typed object, so == is reference equality and only the same profile
                // instance matches.
                if (gli.Tag == p)
                {
                    this.Items.Remove(gli);
                    break;
                }
            }
        }

        private void Profiles_ProfileChanged(TalroDorDeviceProfile p)
        {
            foreach (GraphicListItem gli in this.items)
            {
                if (gli.Tag == p)
                {
                    //update name
                    gli[0].Text = p.ToString();
                    gli[0].SortValue = p.ToString();

                    //device type
                    switch (p.ProfileType)
                    {
                        case TalroDorDeviceProfileType.Cadence:
                            gli[1].Text = Resource.DevTypeAntCad;
                            break;
                        case TalroDorDeviceProfileType.HeartRate:
                            gli[1].Text = Resource.DevTypeAntHrm;
                            break;
                        case TalroDorDeviceProfileType.PowerTap:
                            gli[1].Text = Resource.DevTypeAntPowerTap;
                            break;
                    }
                    gli[1].SortValue = p.ProfileType;

                    //status
                    if (p.Active)
                    {
                        gli[2].Text = Resource.deviceActive;
                    }
                    else
                    {
                        gli[2].Text = Resource.deviceSearch;
                    }
                    gli[2].SortValue = p.Active;
                    // Stops after the first match, since each profile is expected in at most one
                    // row.
                    break;
                }
            }
        }

        private void Profiles_ProfileAdded(TalroDorDeviceProfile p)
        {
            AddProfileItem(p);
        }
    }
}
