/*
 * Shows one training section as a row of a graphic list: its length, its target value or values
 * formatted for the profile's section mode, its text and its media skip position. The constructor
 * creates the cells, fills them through RefreshData, and only then adds them to the row in column
 * order. RefreshData can be called again later to redraw the row from the same section object, for
 * example after the section has been edited.
 */
using System;
using SelraNia.UI.GraphicList;
using Training.Section;
using Data;
using System.Globalization;

namespace SelraNia.UI.TrainingUI.Section.Editor
{
    public class SectionsListItem : GraphicListItem
    {
        /// <summary>
        /// The profile supplies the section mode and the section list whose index is used as the
        /// sort key.
        /// </summary>
        SectionsProfile  prof;
        Training.Section.SectionsListItem item;

        GraphicListSubItem subLen;
        GraphicListSubItem subVal1;
        GraphicListSubItem subVal2;
        GraphicListSubItem subText;
        GraphicListSubItem subSkip;

        public Training.Section.SectionsListItem Section
        {
            get
            {
                return this.item;
            }
        }

        public SectionsListItem(SectionsProfile prof, Training.Section.SectionsListItem itm)
        {
            this.prof = prof;
            this.item = itm;

            // Only running mode has a second value column; RefreshData touches subVal2 only in the
            // running case, so it is never used while null.
            if (prof.SectionsMode == SectionControlType.running)
            {
                subVal2 = new GraphicListSubItem();
            }

            subVal1 = new GraphicListSubItem();
            subLen = new GraphicListSubItem();
            subText = new GraphicListSubItem();
            subSkip = new GraphicListSubItem();

            RefreshData();

            // The order of these Add calls sets the column order: length, value, optional second
            // value, text, skip.
            Add(subLen);
            Add(subVal1);
            if(subVal2 != null)
                Add(subVal2);
            Add(subText);
            Add(subSkip);
        }

        public void RefreshData()
        {
            // Every sortable cell gets the section's position in the profile list, so sorting on
            // any of these columns keeps the list order.
            this.subVal1.SortValue = prof.Sections.IndexOf(this.item);
            this.subLen.SortValue = this.subVal1.SortValue;

            // Seconds are added to a fixed date and only the time of day is printed, so 3725
            // seconds shows as 01:02:05.
            this.subLen.Text = new DateTime(1900, 1, 1).Add(TimeSpan.FromSeconds(this.item.Lenght)).ToString("HH:mm:ss");

            switch (prof.SectionsMode)
            {
                case SectionControlType.cardio:              // Zone by Heart Rate       
                    subVal1.Text = string.Format("{0:0} {1}", this.item.Value1, Resource.ColumnHrmUnit);
                    break;
                case SectionControlType.ftp:              // Zone by FTP percent      
                    subVal1.Text = string.Format("{0:0} % FTP", this.item.Value1);
                    break;
                case SectionControlType.slope:                     // Zone by Slope percent    
                    subVal1.Text = string.Format("{0:0.0} %", this.item.Value1);
                    break;
                case SectionControlType.power:                    // Optimum Power zone    
                    subVal1.Text = string.Format("{0:0} W", this.item.Value1);
                    break;
                case SectionControlType.powerWeight:                  // Optimum PowerKg zone  
                    subVal1.Text = string.Format("{0:0.00} W/kg", this.item.Value1);
                    break;
                // In running mode Value2 is the speed, shown in the first value column, and Value1
                // is the slope in percent.
                case SectionControlType.running:       // Velosity and slope zone 
                    
                    if (Program.Units == ProgramDataUnits.Metric)
                    {
                        subVal1.Text = string.Format("{0:0.0} km/h ", this.item.Value2);
                    }
                    else
                    {
                        // Value2 is stored in metric units, so for English units it is converted
                        // from metric before being shown in mph.
                        subVal1.Text = string.Format("{0:0.0} mph", Data.ProgramDataUnit.ConvertLenghtUnit(
                            (float)this.item.Value2, ProgramDataUnits.Metric, ProgramDataUnits.English));
                    }

                    subVal2.Text = string.Format("{0:0.0} %", this.item.Value1);
                    subVal2.SortValue = subVal1.SortValue;

                    break;
            }

            // A negative MediaTime means there is no skip position, so the cell is left blank; 75
            // shows as 00:01:15.
            if (this.item.MediaTime >= 0)
            {
                DateTime pos = DateTime.Parse(
                    "00:00:00",
                    CultureInfo.InvariantCulture).AddSeconds(this.item.MediaTime);

                this.subSkip.Text = pos.ToString("HH:mm:ss",
                    System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                this.subSkip.Text = "";
            }

            this.subText.Text = this.item.Text;
        }
    }
}
