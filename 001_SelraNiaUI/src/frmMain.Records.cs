/*
 * Lists every record file of the out box, sent items and error items in one multi-select list, and
 * shows the values of one chosen record in a message box. The Records button refills the list from
 * disk each time before it shows the screen, so the list matches the folders at that moment. The
 * Detail button and a double-click both go through ShowRecordDetail, which reloads the record file
 * to build its text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Data.Record;
using SelraNia.UI.Dialog;
using SelraNia.UI.GraphicList;
using SelraNia.UI.GraphicList.GraphicTextList;
using SelraNia.UI.Settings.RecordsManager;

namespace SelraNia.UI
{
    /// <summary>
    /// The records of the main window: one row for each record file kept, to send, sent or failed,
    /// with its rider, time, state, size and send error; Detail shows the one record chosen.
    /// </summary>
    public partial class frmMain
    {
        private Panel pnlRecords;
        private GraphicTextList lstRecords;

        partial void InitRecords()
        {
            this.lstRecords = new GraphicTextList();
            this.lstRecords.Dock = DockStyle.Fill;
            this.lstRecords.ForeColor = Color.White;
            this.lstRecords.Painter.MultiSelect = true;
            // Double-click and the Detail button share one path, so both keep the one-selection
            // rule.
            this.lstRecords.Painter.ItemDoubleClick += delegate { ShowRecordDetail(); };
            string[] columns = { "User", "Date", "State", "Size", "Error" };
            // These are percent widths for the first four columns. The last column has 0 and
            // AutoFillToEnd, so Error takes whatever width is left.
            float[] sizes = { 20f, 20f, 12f, 10f, 0f };
            for (int i = 0; i < columns.Length; i++)
            {
                GraphicListColumn col = new GraphicListColumn();
                col.ColumnText = columns[i];
                col.ColumnIndex = i;
                col.Height = 26;
                col.PercentSize = sizes[i];
                col.AutoFillToEnd = i == columns.Length - 1;
                this.lstRecords.Columns.Add(col);
            }

            FlowLayoutPanel pnlActions = new FlowLayoutPanel();
            pnlActions.AutoSize = true;
            pnlActions.Dock = DockStyle.Top;
            pnlActions.Padding = new Padding(4);
            Button btnDetail = new Button();
            btnDetail.AutoSize = true;
            btnDetail.FlatStyle = FlatStyle.Flat;
            btnDetail.ForeColor = Color.White;
            btnDetail.Text = "Detail";
            btnDetail.Click += delegate { ShowRecordDetail(); };
            pnlActions.Controls.Add(btnDetail);

            this.pnlRecords = new Panel();
            this.pnlRecords.Controls.Add(this.lstRecords);
            this.pnlRecords.Controls.Add(pnlActions);

            // The list is rebuilt on every press rather than once here, so files added or moved
            // between folders since the last visit show up.
            AddScreenButton("Records", delegate
            {
                FillRecords();
                ShowScreen(this.pnlRecords);
            });
        }

        private void FillRecords()
        {
            // Clearing first keeps rows from an earlier visit from being listed twice.
            this.lstRecords.Items.Clear();
            // Rows come out grouped by store in this order: out box, then sent items, then error
            // items.
            AddRecords(TrainingRecord.TrainingRecordStoreType.OutBox);
            AddRecords(TrainingRecord.TrainingRecordStoreType.SentItems);
            AddRecords(TrainingRecord.TrainingRecordStoreType.ErrorItems);
        }

        private void AddRecords(TrainingRecord.TrainingRecordStoreType store)
        {
            DirectoryInfo dir = new DirectoryInfo(TrainingRecord.GetRecordFolder(store));
            // A store whose folder does not exist adds no rows, so GetFiles is never called on a
            // missing folder.
            if (!dir.Exists)
                return;
            foreach (FileInfo file in dir.GetFiles("*.xml"))
            {
                RecordItem item = new RecordItem(file, store);
                // Files for which RecordItem reports CorrectRecord as false are left out without
                // any message.
                if (item.CorrectRecord)
                    this.lstRecords.Items.Add(item);
            }
        }

        /// <summary>
        /// The detail of the one record chosen: its values, state and send error.
        /// </summary>
        private void ShowRecordDetail()
        {
            GraphicListItem[] chosen = this.lstRecords.SelectedItems;
            // With zero or several rows selected, a message is shown and nothing is loaded.
            if (chosen.Length != 1)
            {
                ShowMessage(Settings.RecordsManager.Resource.DetailOnlyOneSelectTitle, Settings.RecordsManager.Resource.DetailOnlyOneSelectText,
                    Settings.RecordsManager.Resource.DetailOnlyOneSelectHelp, RENVEVIADialogButton.OK);
                return;
            }
            RecordItem item = (RecordItem)chosen[0];
            // The file is read again here. When the load returns null, an error message is shown
            // instead of the detail.
            TrainingRecord rec = TrainingRecord.LoadTrainingRecordFromFile(item.File.FullName);
            if (rec == null)
            {
                ShowMessage(Settings.RecordsManager.Resource.ErrorTitle, Settings.RecordsManager.Resource.ErrorText,
                    Settings.RecordsManager.Resource.ErrorHelp, RENVEVIADialogButton.OK);
                return;
            }
            // RecordLengh is formatted as hours, minutes and seconds with escaped colons. Distance
            // and ascent are formatted with the program's unit setting.
            string detail = "Start: " + rec.RecordStart.ToShortDateString() + " " + rec.RecordStart.ToShortTimeString() + ", time: " + rec.RecordLengh.ToString(@"hh\:mm\:ss")
                + "\nDistance: " + Data.Utils.FormatDistance(rec.RecordDistance, Program.Units) + ", ascent: " + Data.Utils.FormatHeight(rec.RecordAscent, Program.Units)
                + "\nEnergy: " + rec.Energy + " kJ, device: " + rec.DeviceName;
            // The indexes 1, 2 and 4 match the positions of Date, State and Error in the column
            // list of InitRecords.
            ShowMessage(item.RecordUserName + ", " + item[1].Text, detail, item[2].Text + " " + item[4].Text, RENVEVIADialogButton.OK);
        }
    }
}
