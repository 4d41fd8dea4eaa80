/*
 * Shows the device profiles held by a TalroDorDeviceManager as rows of a graphic text list, with
 * one row per profile and columns for name, type and status. The constructor loads the existing
 * profiles and subscribes to the manager's add, change and remove events, so the rows stay in step
 * with the collection. Each row keeps its profile in Tag, which is how the change and remove
 * handlers find it. Dispose detaches the same handler instances.
 */
using System.Collections.Generic;
using System.Drawing;

using Device.TalroDor;

namespace SelraNia.UI.DeviceUI
{
    public partial class DeviceProfilesList : SelraNia.UI.GraphicList.GraphicTextList.GraphicTextList
    {
        TalroDorDeviceManager manager;

        GraphicList.GraphicListColumn clmDeviceStatus;
        GraphicList.GraphicListColumn clmDeviceType;
        GraphicList.GraphicListColumn clmDeviceName;

        /// <summary>
        /// The delegates are kept in fields so Dispose can unsubscribe the exact instances that
        /// were attached.
        /// </summary>
        TalroDorDeviceProfileAction handlerAdd;
        TalroDorDeviceProfileAction handlerRemove;
        TalroDorDeviceProfileAction handlerChange;

        public DeviceProfilesList(TalroDorDeviceManager m)
        {
            manager = m;
            InitializeComponent();

            // The first argument is alpha out of 255, so normal rows are mostly transparent (20)
            // and selected rows are more opaque (100).
            Painter.RowBackColorNormal = Color.FromArgb(20, Color.LightGray);
            Painter.RowBackColorNormalEven = Color.FromArgb(20, Color.LightBlue);
            Painter.RowBackColorFocused = Color.FromArgb(50, Color.Gold);
            Painter.RowBackColorSelected = Color.FromArgb(100, Color.Green);
            Painter.Font = new Font("Arial", 12F, FontStyle.Regular); ;           
            Painter.ForeColor = Color.White;

            Painter.MultiSelect = false;

            handlerAdd = new TalroDorDeviceProfileAction(Profiles_ProfileAdded);
            handlerChange = new TalroDorDeviceProfileAction(Profiles_ProfileChanged);
            handlerRemove = new TalroDorDeviceProfileAction(Profiles_ProfileRemoved);

            // Subscribing before the initial load means no profile event is ignored while the loop
            // fills the list.
            manager.Profiles.ProfileAdded += handlerAdd;
            manager.Profiles.ProfileChanged += handlerChange;
            manager.Profiles.ProfileRemoved += handlerRemove;

            foreach (TalroDorDeviceProfile prof in m.Profiles)
            {
                    AddProfileItem(prof); 
            }

        }

        /// <summary>
        /// Sub-items are added as name, type, status, matching ColumnIndex 0, 1 and 2 set on the
        /// columns, and ai[0], ai[1], ai[2] in the change handler.
        /// </summary>
        private void AddProfileItem (TalroDorDeviceProfile p)
        {
            // LowEndTrainer profiles never get a row, so later change or remove events for them
            // find no matching Tag and do nothing.
            if (p.ProfileType == TalroDorDeviceProfileType.LowEndTrainer) return;

            GraphicList.GraphicListItem gli = new GraphicList.GraphicListItem();

            GraphicList.GraphicListSubItem s1 = new GraphicList.GraphicListSubItem();
            s1.Text = p.ToString();
            s1.SortValue = s1.Text;
            gli.Add(s1);

            GraphicList.GraphicListSubItem s2 = new GraphicList.GraphicListSubItem();
            // Only these five types set a label; any other type keeps whatever text a new sub-item
            // starts with.
            switch (p.ProfileType)
            {
                case TalroDorDeviceProfileType.Cadence:
                    s2.Text = Resource.deviceCadence;
                    break;
                case TalroDorDeviceProfileType.HeartRate:
                    s2.Text = Resource.deviceHeartRate;
                    break;
                case TalroDorDeviceProfileType.Joule:
                    s2.Text = Resource.deviceJoule;
                    break;
                case TalroDorDeviceProfileType.RU_CRU:
                    s2.Text = Resource.deviceRU_CRU;
                    break;
                case TalroDorDeviceProfileType.RU_PowerBeam:
                    s2.Text = Resource.deviceRU_PowerBeam;
                    break;
            }
            // Sorting uses the enum value rather than the localized label, so order by type does
            // not depend on the language.
            s2.SortValue = p.ProfileType;
            gli.Add(s2);

            GraphicList.GraphicListSubItem s3 = new GraphicList.GraphicListSubItem();
            if (p.Active)
            {
                s3.Text = Resource.deviceActive;
            }
            else
            {
                s3.Text = Resource.deviceSearch;
            }
            s3.SortValue = p.Active;
            gli.Add(s3);


            // Tag links the row back to its profile; the change and remove handlers search for
            // rows by this value.
            gli.Tag = p;
            items.Add(gli);        
        }

        protected override void Dispose(bool disposing)
        {
            // All three handlers are assigned together in the constructor, so checking handlerAdd
            // alone tells whether they were attached.
            if (manager != null && handlerAdd != null)
            {
                manager.Profiles.ProfileAdded -= handlerAdd;
                manager.Profiles.ProfileChanged -= handlerChange;
                manager.Profiles.ProfileRemoved -= handlerRemove;
            }
            base.Dispose(disposing);
        }        

        /// <summary>
        /// Removes the first row whose Tag is this profile; the loop stops right after the removal.
        /// </summary>
        private void Profiles_ProfileRemoved(TalroDorDeviceProfile p)
        {
            foreach (SelraNia.UI.GraphicList.GraphicListItem ai in items)
            {
                if (ai.Tag == p)
                {
                    this.Items.Remove(ai);
                    break;
                }
            }
        }

        /// <summary>
        /// Rewrites all three cells of the matching row in place, using the same text and sort
        /// rules as AddProfileItem, so a change never adds or reorders rows.
        /// </summary>
        private void Profiles_ProfileChanged(TalroDorDeviceProfile p)
        {
            foreach (SelraNia.UI.GraphicList.GraphicListItem ai in items)
            {
                if (ai.Tag == p)
                {
                    ai[0].Text = p.ToString();
                    ai[0].SortValue = p.ToString();

                    switch (p.ProfileType)
                    {
                        case TalroDorDeviceProfileType.Cadence:
                            ai[1].Text = Resource.deviceCadence;
                            break;
                        case TalroDorDeviceProfileType.HeartRate:
                            ai[1].Text = Resource.deviceHeartRate;
                            break;
                        case TalroDorDeviceProfileType.Joule:
                            ai[1].Text = Resource.deviceJoule;
                            break;
                        case TalroDorDeviceProfileType.RU_CRU:
                            ai[1].Text = Resource.deviceRU_CRU;
                            break;
                        case TalroDorDeviceProfileType.RU_PowerBeam:
                            ai[1].Text = Resource.deviceRU_PowerBeam;
                            break;
                    }
                    ai[1].SortValue = p.ProfileType;

                    if (p.Active)
                    {
                        ai[2].Text = Resource.deviceActive;
                    }
                    else
                    {
                        ai[2].Text = Resource.deviceSearch;
                    }
                    ai[2].SortValue = p.Active;

                    // Each profile has at most one row, so searching stops at the first match.
                    break;
                }
            }
        }

        /// <summary>
        /// Routes new profiles through AddProfileItem so the LowEndTrainer filter applies to them
        /// as well.
        /// </summary>
        private void Profiles_ProfileAdded(TalroDorDeviceProfile p)
        {
            AddProfileItem(p);
        }

    }
}
